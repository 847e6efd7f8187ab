using Invert.StateMachine;

/// <summary>
/// Start state of GameState: InitGame's StartCountdown leaves it for Countdown.
/// </summary>
public class GameInit : State {

		private StateTransition _StartCountdown;

		public virtual StateTransition StartCountdown {
			get { return _StartCountdown; }
			set { _StartCountdown = value; }
		}

		public override string Name {
			get { return "GameInit"; }
		}
}
