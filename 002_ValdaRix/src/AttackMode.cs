using Invert.StateMachine;

/// <summary>
/// Locked on a target. A hit stuns it, Relax drops back to Idle.
/// </summary>
public class AttackMode : State {

		private StateTransition _GetHit;

		private StateTransition _Relax;

		private StateTransition _Die;

		public virtual StateTransition GetHit {
			get { return _GetHit; }
			set { _GetHit = value; }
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
			get { return "AttackMode"; }
		}
}
