using Invert.StateMachine;

/// <summary>
/// Stunned by a hit: the targeter neither moves nor fires until it recovers.
/// </summary>
public class GettingHit : State {

		private StateTransition _LockOn;

		private StateTransition _Relax;

		private StateTransition _Die;

		public virtual StateTransition LockOn {
			get { return _LockOn; }
			set { _LockOn = value; }
		}

		public virtual StateTransition Relax {
			get { return _Relax; }
			set { _Relax = value; }
		}

		public virtual StateTransition Die {
			get { return _Die; }
			set { _Die = value; }
		}

		public override string Name {
			get { return "GettingHit"; }
		}
}
