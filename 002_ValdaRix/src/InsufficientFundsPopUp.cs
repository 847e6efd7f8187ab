/*
 * Pop-up telling the player an item costs more game currency than they hold, with a buy-currency
 * button and, where ads are supported, a video button offering a bonus. Show fills the message and
 * wires the video button once per instance. A click creates an ad model, subscribes to its state
 * and runs its load command. A fully watched ad adds the bonus and dismisses the pop-up.
 */
using System;
using ValdaRix;
using ValdaRix.Extensions;
using UniRx;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using UnityEngine.UI;

public class InsufficientFundsPopUp : FireLinerPopUp {

	/// <summary>
	/// Set after the video button is wired, so a reused instance does not stack a second click
	/// listener on a later Show.
	/// </summary>
	private bool isClickListenerSet = false;
	/// <summary>
	/// Static, so one ad and one subscription exist at a time across all pop-ups; a new tap and
	/// Dismiss both dispose them.
	/// </summary>
	private static IDisposable adChanged;
	private static AdsViewModel ads;

	public Button VideoButton;
	public RectTransform VideoTooltip;
	public Text VideoTooltipText;

	/// <summary>
	/// Singular or plural currency name follows each amount, e.g. 1 gives "crystal", 0 gives "no
	/// crystals".
	/// </summary>
	public static void Show(string itemName, int itemPrice, int currencyBalance, UnityAction buyCurrency) {
		// With price 1500 and balance 0 the text reads "... costs 1,500 <currency>s but you have
		// no <currency>s."
		var popUp = Show<InsufficientFundsPopUp>(
			"Insufficient Funds!",
			string.Format("{0} costs {1:N0} {3}{5} but you have {2} {3}{4}. Get some more {3}s and try again...", itemName, itemPrice, currencyBalance > 0 ? currencyBalance.ToString("N0") : "no", FireLinerStoreAssets.GameCurrency.Name.ToLower(), currencyBalance == 1 ? string.Empty : "s", itemPrice == 1 ? string.Empty : "s"),
			"BUY CRYSTALS",
			null,
			null,
			buyCurrency,
			null,
			null).AddDismissActionToYesButton<InsufficientFundsPopUp>();

		// Reset on every Show, because the click handler disables the button until an ad state
		// arrives.
		popUp.VideoButton.interactable = true;
		if (!popUp.isClickListenerSet) {
			if (!Advertisement.isSupported) {
				popUp.VideoButton.gameObject.SetActive(false);
				popUp.VideoTooltip.gameObject.SetActive(false);
			} else {
				popUp.VideoTooltipText.text = string.Format("Watch a video to get {0:N0} free crystals!", ThisObvador.Instance.UserCalculatedVideoBonus);
				popUp.VideoButton.onClick.AddListener(() => {
					popUp.VideoButton.interactable = false;

					var previousText = popUp.Message.text;
					popUp.Message.text = "Loading video...";

					// A tap after an ad state re-enabled the button drops the earlier ad and its subscription.
					if (adChanged != null) {
						adChanged.Dispose();
					}
					if (ads != null) {
						ads.Dispose();
					}
					ads = new AdsController().CreateAds();
					adChanged = ads.AdStateProperty.Subscribe(adState => {
						if (adState is AdFullyWatched) {
							ThisObvador.Instance.DoWhenGotGameData(popUp, _ => ThisObvador.Instance.AddCurrency(ThisObvador.Instance.UserCalculatedVideoBonus));
							popUp.Dismiss();
						}

						// Runs for every ad state, not only a full watch, so the button and the
						// original message come back after any state change.
						popUp.VideoButton.interactable = true;
						popUp.Message.text = previousText;
					});
					ads.LoadAd.Execute();
				});
			}

			popUp.isClickListenerSet = true;
		}
	}

	/// <summary>
	/// Disposing after the base dismissal stops later ad states from reaching this pop-up.
	/// </summary>
	public override void Dismiss() {
		base.Dismiss();

		if (adChanged != null) {
			adChanged.Dispose();
		}

		if (ads != null) {
			ads.Dispose();
		}
	}

	protected override void OnDismissed() {
		base.OnDismissed();
		// Gives focus back to an AutoFocuser in the scene, if there is one.
		var focuser = FindObjectOfType<AutoFocuser>();
		if (focuser) {
			focuser.Focus();
		}
	}

	protected override void AddToCanvas() {
		gameObject.AddToCanvas(RenderMode.ScreenSpaceCamera);
	}

	public void OnAnimationEdge() {
		base.OnAnimationEdge();
	}
}
