/*
 * Base pause screen. Show eases Time.timeScale toward 0 and plays the show animation, and Hide
 * reverses it. When the animation event OnAnimationEdge fires with IsShown false, the screen
 * deactivates and OnDismissed eases time back to 1 after 0.5 s and resumes the game. All easing
 * runs through a single timeUpdate subscription that each call replaces.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PauseMenuView : PauseMenuViewViewBase {
	protected const string ANIMATOR_IS_SHOWN = "IsShown";

	protected bool isReplaysEnabled;
	protected IDisposable timeUpdate;

	public Text LevelLabel;
	public float PauseSpeed = 4;
	public float ResumeSpeed = 1;

	private Transform thisTransform;
	private Animator thisAnimator;
	private Button[] buttons;

	protected Transform ThisTransform {
		get { return thisTransform ?? (thisTransform = transform); }
	}
	protected Animator ThisAnimator {
		get { return thisAnimator ?? (thisAnimator = GetComponent<Animator>()); }
	}
	private Button[] Buttons {
		get { return buttons ?? (buttons = GetComponentsInChildren<Button>(true)); }
	}

	protected virtual bool HideByBackButton {
		get { return true; }
	}

	public override void Awake() {
		base.Awake();
		isReplaysEnabled = JoystickManager.AreJoysticksExistAndConfigured;
	}

	public override void Update() {
		base.Update();

		if (HideByBackButton) {
			if (Input.GetButtonDown("Cancel")) {
				Hide();
			}
		}
	}

	public virtual void Show() {
		SetTimeScale(0, PauseSpeed);

		SetButtonsNavigation(true);

		ThisAnimator.SetBool(ANIMATOR_IS_SHOWN, true);

		if (LevelLabel) {
			LevelLabel.text = !GameRoot.IsPartyMode ? GameRoot.CurrentLevelString : "Party Mode";
		}
	}

	public virtual void Hide() {
		SetButtonsNavigation(false);

		ThisAnimator.SetBool(ANIMATOR_IS_SHOWN, false);

		EventSystem.current.SetSelectedGameObject(null);
	}

	protected void SetButtonsNavigation(bool isActive) {
		foreach (Button button in Buttons) {
			button.SetNavigation(isActive);
		}
	}

	public void OnAnimationEdge() {
		if (!ThisAnimator.GetBool(ANIMATOR_IS_SHOWN)) {
			gameObject.SetActive(false);

			OnDismissed();
		}
	}

	protected virtual void OnDismissed() {
		SetTimeScale(1, ResumeSpeed, 0.5f);
		GameRoot.ResumeGame.Execute();
	}

	protected virtual void SetTimeScale(float targetTime, float speed, float delay = 0) {
		// Disposing the old subscription keeps two easings from fighting over the time scale.
		if (timeUpdate != null) {
			timeUpdate.Dispose();
		}

		// The delay ignores time scale, so it still elapses while the game is slowed or paused.
		timeUpdate = Observable.EveryUpdate().Delay(TimeSpan.FromSeconds(delay), Scheduler.MainThreadIgnoreTimeScale).Subscribe(_ => SmoothChangeTimeScale(targetTime, speed));
	}

	private void SmoothChangeTimeScale(float targetTime, float speed) {
		if (Mathf.Abs(Time.timeScale - targetTime) > 0.1f) {
			// Unscaled time is used because scaled time shrinks along with the value being eased.
			// Example: pausing at speed 4 and 60 fps keeps about 93% of the gap each frame, so the
			// scale falls below 0.1 after 34 frames and the next frame snaps it to 0.
			Time.timeScale = Mathf.Lerp(Time.timeScale, targetTime, Time.unscaledDeltaTime * speed);
		} else {
			Time.timeScale = targetTime;

			if (timeUpdate != null) {
				timeUpdate.Dispose();
				timeUpdate = null;
			}
		}
	}

	public virtual void Quit() {
		// Stops any easing and sets directly, so quitting from pause does not leave the game frozen.
		if (timeUpdate != null) {
			timeUpdate.Dispose();
		}
		Time.timeScale = 1;
		GameRoot.QuitGame.Execute();
	}
}
