/*
 * Defines the states of a state machine as subclasses of State, one class per state. Each state
 * keeps one private StateTransition field per outgoing edge and exposes it through a virtual
 * property that outside code assigns. Each state also names itself with a fixed string. A private
 * method per edge hands the matching property to the inherited Transition call, reading it at call
 * time, so whatever was last assigned is what gets passed.
 */
using Invert.StateMachine;
using UnityEngine;

public class Idle : State {

		/// <summary>
		/// Holds null until something assigns it through GetHit; nothing in this class sets it.
		/// </summary>
		private StateTransition _GetHit;

		private StateTransition _LockOn;

		/// <summary>
		/// Virtual, so a subclass can override the getter and supply a transition without touching
		/// the backing field.
		/// </summary>
		public virtual StateTransition GetHit {
			get { return _GetHit; }
			set { _GetHit = value; }
		}

		public virtual StateTransition LockOn {
			get { return _LockOn; }
			set { _LockOn = value; }
		}

		/// <summary>
		/// Returns a constant, so every Idle instance reports the same name.
		/// </summary>
		public override string Name {
			get { return "Idle"; }
		}
		
		/// <summary>
		/// Reads the GetHit property rather than the field, so an overriding getter decides which
		/// transition is passed.
		/// </summary>
		private void GetHitTransition() {
			Transition(GetHit);
		}
		
		private void LockOnTransition() {
			Transition(LockOn);
		}
}

/// <summary>
/// Has four outgoing transitions. Win and CompleteLevel share names with edges in LevelComplete and
/// Paused but are separate fields per instance, so assigning one state's Win leaves the others
/// untouched.
/// </summary>
public class Playing : State {

		private StateTransition _CompleteLevel;

		private StateTransition _Lose;

		private StateTransition _Pause;

		private StateTransition _Win;

		public virtual StateTransition CompleteLevel {
			get { return _CompleteLevel; }
			set { _CompleteLevel = value; }
		}

		public virtual StateTransition Lose {
			get { return _Lose; }
			set { _Lose = value; }
		}

		public virtual StateTransition Pause {
			get { return _Pause; }
			set { _Pause = value; }
		}

		public virtual StateTransition Win {
			get { return _Win; }
			set { _Win = value; }
		}

		public override string Name {
			get { return "Playing"; }
		}
		
		private void CompleteLevelTransition() {
			Transition(CompleteLevel);
		}
		
		private void LoseTransition() {
			Transition(Lose);
		}
		
		private void PauseTransition() {
			Transition(Pause);
		}
		
		private void WinTransition() {
			Transition(Win);
		}
}

public class LevelComplete : State {

		private StateTransition _StartCountdown;

		private StateTransition _Win;

		public virtual StateTransition StartCountdown {
			get { return _StartCountdown; }
			set { _StartCountdown = value; }
		}

		public virtual StateTransition Win {
			get { return _Win; }
			set { _Win = value; }
		}

		public override string Name {
			get { return "LevelComplete"; }
		}
		
		private void StartCountdownTransition() {
			Transition(StartCountdown);
		}
		
		private void WinTransition() {
			Transition(Win);
		}
}

/// <summary>
/// Has six exits, the most of these states. Besides Resume and Quit, it repeats the Win, Lose and
/// CompleteLevel edges that Playing has, so a paused state can move straight to a result.
/// </summary>
public class Paused : State {

		private StateTransition _Resume;

		private StateTransition _StartCountdown;

		private StateTransition _Quit;

		private StateTransition _CompleteLevel;

		private StateTransition _Win;

		private StateTransition _Lose;

		public virtual StateTransition Resume {
			get { return _Resume; }
			set { _Resume = value; }
		}

		public virtual StateTransition StartCountdown {
			get { return _StartCountdown; }
			set { _StartCountdown = value; }
		}

		public virtual StateTransition Quit {
			get { return _Quit; }
			set { _Quit = value; }
		}

		public virtual StateTransition CompleteLevel {
			get { return _CompleteLevel; }
			set { _CompleteLevel = value; }
		}

		public virtual StateTransition Win {
			get { return _Win; }
			set { _Win = value; }
		}

		public virtual StateTransition Lose {
			get { return _Lose; }
			set { _Lose = value; }
		}

		public override string Name {
			get { return "Paused"; }
		}
		
		private void ResumeTransition() {
			Transition(Resume);
		}
		
		private void StartCountdownTransition() {
			Transition(StartCountdown);
		}
		
		private void QuitTransition() {
			Transition(Quit);
		}
		
		private void CompleteLevelTransition() {
			Transition(CompleteLevel);
		}
		
		private void WinTransition() {
			Transition(Win);
		}
		
		private void LoseTransition() {
			Transition(Lose);
		}
}

/// <summary>
/// Has a single edge, so ShowLoadedAd is the only transition it can hand to Transition.
/// </summary>
public class ReadyToShowAd : State {

		private StateTransition _ShowLoadedAd;

		public virtual StateTransition ShowLoadedAd {
			get { return _ShowLoadedAd; }
			set { _ShowLoadedAd = value; }
		}

		public override string Name {
			get { return "ReadyToShowAd"; }
		}
		
		private void ShowLoadedAdTransition() {
			Transition(ShowLoadedAd);
		}
}

public class ShowingAd : State {

		private StateTransition _SkipAd;

		private StateTransition _CompleteAdWatch;

		public virtual StateTransition SkipAd {
			get { return _SkipAd; }
			set { _SkipAd = value; }
		}

		public virtual StateTransition CompleteAdWatch {
			get { return _CompleteAdWatch; }
			set { _CompleteAdWatch = value; }
		}

		public override string Name {
			get { return "ShowingAd"; }
		}
		
		private void SkipAdTransition() {
			Transition(SkipAd);
		}
		
		private void CompleteAdWatchTransition() {
			Transition(CompleteAdWatch);
		}
}

/// <summary>
/// SkipAd here and SkipAd in ShowingAd are distinct fields, so each must be assigned on its own
/// instance.
/// </summary>
public class LoadingAd : State {

		private StateTransition _GetReadyToShowAd;

		private StateTransition _SkipAd;

		public virtual StateTransition GetReadyToShowAd {
			get { return _GetReadyToShowAd; }
			set { _GetReadyToShowAd = value; }
		}

		public virtual StateTransition SkipAd {
			get { return _SkipAd; }
			set { _SkipAd = value; }
		}

		public override string Name {
			get { return "LoadingAd"; }
		}
		
		private void GetReadyToShowAdTransition() {
			Transition(GetReadyToShowAd);
		}
		
		private void SkipAdTransition() {
			Transition(SkipAd);
		}
}
