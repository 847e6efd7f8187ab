using Invert.StateMachine;

/// <summary>
/// Where a skipped or unavailable ad ends; callers treat it as "no reward".
/// </summary>
public class AdSkipped : State {

		public override string Name {
			get { return "AdSkipped"; }
		}
}
