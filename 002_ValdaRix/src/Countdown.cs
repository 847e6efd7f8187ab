using Invert.StateMachine;

/// <summary>
/// The countdown animation runs in this state; StartGame (Play) ends it.
/// </summary>
public class Countdown : State {

		private StateTransition _Play;

		public virtual StateTransition Play {
			get { return _Play; }
			set { _Play = value; }
		}

		public override string Name {
			get { return "Countdown"; }
		}
}
