using Invert.StateMachine;

/// <summary>
/// Only Respawn leaves Dead.
/// </summary>
public class Dead : State {

		private StateTransition _Respawn;

		public virtual StateTransition Respawn {
			get { return _Respawn; }
			set { _Respawn = value; }
		}

		public override string Name {
			get { return "Dead"; }
		}
}
