/*
 * Shows the items just unlocked in a horizontal strip. The strip grows by one slot width per item,
 * and there are light, fireworks and an optional share button. Leaving the screen clears the list,
 * and dismissing it also starts the next level.
 */
using ValdaRix.Extensions;
using UnityEngine;
using UnityEngine.UI;

public class UnlockedItemsView : UnlockedItemsViewViewBase
{
	public int ItemsOnScreen = 3;
	public GameObject FireWorks;
	public Light Light;
	public RectTransform Share;
	private float singleItemWidth = 0f;
	private RectTransform itemContainerRect;

	private RectTransform ItemContainerRect
	{
		get { return itemContainerRect ?? (itemContainerRect = _UnlockedItemsContainer.GetComponent<RectTransform>()); }
	}

	/// <summary>
	/// The slot width is measured once, from the container's first width divided by ItemsOnScreen.
	/// Example: 900 / 3 gives 300, so five items make a strip 1500 wide.
	/// </summary>
	public override void UnlockedItemsAdded(ViewBase item)
	{
		base.UnlockedItemsAdded(item);
		if (singleItemWidth <= 0)
		{
			singleItemWidth = ItemContainerRect.rect.width/ItemsOnScreen;
			ItemContainerRect.CenterAnchorsAndPivot();
		}
		ItemContainerRect.sizeDelta = Vector2.right*(GameRoot.UnlockedItems.Count*singleItemWidth);
	}

	public override void UnlockedItemsRemoved(ViewBase item)
	{
		base.UnlockedItemsRemoved(item);
		if (item.gameObject)
		{
			Destroy(item.gameObject);
		}
    }

	/// <summary>
	/// The light, sound and fireworks start 0.1 s after the show animation begins. Share appears
	/// only if game data allows sharing and no joystick is configured.
	/// </summary>
	public override void Show()
	{
		SetButtonsNavigation(true);
		ThisAnimator.SetBool(ANIMATOR_IS_SHOWN, true);
		
		this.WaitAndDo(0.1f, () =>
		{
			Light.gameObject.SetActive(true);
			AudioPlayer.Instance.PlaySound(AudioPlayer.Instance.Unlock, false);
			FireWorks.SetActive(true);
		});
		
		ThisObvador.Instance.DoWhenGotGameData(this, gameData => Share.gameObject.SetActive(gameData.AllowShare && !JoystickManager.AreJoysticksExistAndConfigured));
	}

	public override void Hide()
	{
		ThisObvador.Instance.ReportEvent("UnlockAction", "Continue");
		base.Hide();
	}

	public override void Quit()
	{
		ThisObvador.Instance.ReportEvent("UnlockAction", "Quit");
		GameRoot.UnlockedItems.Clear();
		base.Quit();
	}

	/// <summary>
	/// The list is cleared before the next level starts.
	/// </summary>
	protected override void OnDismissed()
	{
		Light.gameObject.SetActive(false);
		FireWorks.SetActive(false);
        GameRoot.UnlockedItems.Clear();

		ExecuteStartNextLevel();
    }

	public void OnAnimationEdge()
	{
		base.OnAnimationEdge();
	}
}
