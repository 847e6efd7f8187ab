/*
 * Puts the Animator back into a known state on enable and on any listed button click: it clears
 * one trigger, sets one bool false and fires a reset trigger, skipping steps with empty names. It
 * also toggles the buttons' navigation and forwards show or hide end calls to events.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ValdaRix.Extensions;

[RequireComponent (typeof (Animator))]
public class AnimatorReseter : MonoBehaviour {

	public string BooleanToReset;
	public string TriggerToReset = "Toggle";
	public string ResetTriggerToSet = "Reset";

	public Button[] Buttons;

	private Animator thisAnimator;

	Animator Animator 
	{
		get { return thisAnimator ?? (thisAnimator = GetComponent<Animator>());}
	}

	protected void Start()
	{
		foreach(Button button in Buttons)
		{
			// Removing first means a button that already holds this listener still calls Reset
			// only once per click.
			button.onClick.RemoveListener(Reset);
			button.onClick.AddListener(Reset);
		}
	}

	protected void OnEnable()
	{
		Reset ();
	}

	public void Reset()
	{
		if (!string.IsNullOrEmpty(TriggerToReset))
		{
			// Clearing the pending trigger before setting the reset one keeps a queued toggle from
			// firing afterwards.
			Animator.ResetTrigger(TriggerToReset);
		}

		if (!string.IsNullOrEmpty(BooleanToReset))
		{
			Animator.SetBool(BooleanToReset, false);
		}

		if (!string.IsNullOrEmpty(ResetTriggerToSet))
		{
			Animator.SetTrigger(ResetTriggerToSet);
		}
	}


	void SetButtonsNavigation (bool isAvailable)
	{
		foreach (Button button in Buttons)
		{
			button.SetNavigation(isAvailable);	
		}
	}

	public void EnableButtonNavigation ()
	{
		SetButtonsNavigation(true);
	}

	public void DisableButtonNavigation ()
	{
		SetButtonsNavigation(false);
	}

	public Button.ButtonClickedEvent OnShowAnimationEndEvent;
	public Button.ButtonClickedEvent OnHideAnimationEndEvent;

	public void OnShowAnimationEnd()
	{
		if(OnShowAnimationEndEvent != null)
		{
			OnShowAnimationEndEvent.Invoke();
		}
	}

	public void OnHideAnimationEnd()
	{
		if(OnHideAnimationEndEvent != null)
		{
			OnHideAnimationEndEvent.Invoke();
		}
	}
}
