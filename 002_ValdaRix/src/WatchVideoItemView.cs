/*
 * Turns a shop item into a button that plays a rewarded video. Each tap creates a fresh ads model
 * and subscribes to its state. The calculated video bonus in currency is added only when an ad is
 * fully watched. The ads model and its subscription are both released when the shop stage changes.
 */
using System;
using ValdaRix.Extensions;
using UniRx;
using UnityEngine;

public class WatchVideoItemView : WatchVideoItemViewViewBase
{
	private AdsViewModel ads;
	private SingleAssignmentDisposable adChange = null;

	/// <summary>
	/// The button is always reset to be interactable. The bonus is formatted with N0, so 1500 shows
	/// as "1,500". Listeners are replaced so one tap starts one video.
	/// </summary>
	public override void UpdateVisibilityByGameData(ThisGameDataModel gameData)
	{
		base.UpdateVisibilityByGameData(gameData);
		IsBuyButtonInteractable = true;
		BuyButton.interactable = true;
		BuyButton.image.enabled = true;
		ButtonText.color = NormalTextColor;
		ItemNameLabel.text = "Watch a video";
		ItemPriceLabel.text = string.Format("Get <color=lime>{0:N0}</color> crystals for <color=lime>FREE</color>",
			ThisObvador.Instance.UserCalculatedVideoBonus);

		BuyButton.onClick.RemoveAllListeners();
		BuyButton.onClick.AddListener(WatchVideo);
	}

	/// <summary>
	/// Each shop stage change drops any live ad subscription and refreshes visibility. The
	/// subscription itself ends with this game object.
	/// </summary>
	public override void Start()
	{
		base.Start();
		if (WatchVideoItem.ParentShopRoot != null)
		{
			WatchVideoItem.ParentShopRoot.ShopStageProperty
			.Subscribe(_ =>
			{
				if ((adChange != null) && (!adChange.IsDisposed))
				{
					adChange.Dispose();
				}
				
				UpdateVisibility();
				
			}).DisposeWith(gameObject);
		}

		BuyButton.onClick.RemoveAllListeners();
		BuyButton.onClick.AddListener(WatchVideo);
	}

	private void WatchVideo()
	{
		BuyButton.interactable = false;
		ButtonText.color = Color.gray;
		ItemPriceLabel.text = "Loading video...";
		// Every tap creates a new ads root; the previous subscription is disposed first so only
		// one ad reward can be paid. The previous ads root is released too.
		if (ads != null)
		{
			ads.Dispose();
		}
		ads = new AdsController().CreateAds();
		if ((adChange != null) && (!adChange.IsDisposed))
		{
			adChange.Dispose();
			adChange = null;
		}
		// Every ad state change refreshes visibility, and only AdFullyWatched pays out. The payout
		// also waits for game data to be available.
		adChange = ads.AdStateProperty
			.Subscribe(adState =>
			{
				if (adState is AdFullyWatched)
				{
					ThisObvador.Instance.DoWhenGotGameData(this, _ =>
					{
						ThisObvador.Instance.AddCurrency(ThisObvador.Instance.UserCalculatedVideoBonus);
					});
				}
				UpdateVisibility();
			}).DisposeWith(ads) as SingleAssignmentDisposable;
		if (WatchVideoItem.ParentShopRoot != null)
		{
			ads.DisposeWhenChanged(WatchVideoItem.ParentShopRoot.ShopStageProperty);
			adChange.DisposeWhenChanged(WatchVideoItem.ParentShopRoot.ShopStageProperty);
		}
		ads.LoadAd.Execute();
	}
}
