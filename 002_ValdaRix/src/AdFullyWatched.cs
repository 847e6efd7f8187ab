using Invert.StateMachine;

/// <summary>
/// The ad was watched to the end; callers grant the reward on this state.
/// </summary>
public class AdFullyWatched : State {

		public override string Name {
			get { return "AdFullyWatched"; }
		}
}
