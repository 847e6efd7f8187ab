using Invert.StateMachine;

/// <summary>
/// The power-up is working on its affected targeter until DeActivate.
/// </summary>
public class Active : State {

		private StateTransition _DeActivate;

		public virtual StateTransition DeActivate {
			get { return _DeActivate; }
			set { _DeActivate = value; }
		}

		public override string Name {
			get { return "Active"; }
		}
}
