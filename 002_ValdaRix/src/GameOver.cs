using Invert.StateMachine;

/// <summary>
/// Entered by Lose. RestartGame counts down again; Quit leaves the game.
/// </summary>
public class GameOver : State {

		private StateTransition _StartCountdown;

		private StateTransition _Quit;

		public virtual StateTransition StartCountdown {
			get { return _StartCountdown; }
			set { _StartCountdown = value; }
		}

		public virtual StateTransition Quit {
			get { return _Quit; }
			set { _Quit = value; }
		}

		public override string Name {
			get { return "GameOver"; }
		}
}
