/*
 * Shop item that rewards a like. While the user has not liked, the button opens the page and sets
 * hasOpenedLikeLink. When the app regains focus or resumes, RewardCoins grants LikeBonus, marks
 * the user liked, syncs data, shows a thank-you popup and redraws the item as LIKED!.
 */
using ValdaRix.Extensions;
using ValdaRix.Singletons;
using UnityEngine;

public class LikeItemView : LikeItemViewViewBase {
	private bool hasOpenedLikeLink;
	private bool isRewarding;

	public override void UpdateVisibilityByGameData(ThisGameDataModel gameData) {
		base.UpdateVisibilityByGameData(gameData);

		ItemNameLabel.text = "Like us!";
		ItemPriceLabel.text = string.Format("Get <color=lime>{0:N0}</color> crystals for <color=lime>FREE</color>", gameData.LikeBonus);

		// Listeners are cleared on each refresh so repeated calls do not stack click handlers.
		BuyButton.onClick.RemoveAllListeners();

		if (!gameData.LoggedInUser.UserData.IsLiked) {
			BuyButton.onClick.AddListener(() => {
				hasOpenedLikeLink = true;
				Application.OpenURL("https://social.example/game-page");
			});

			IsBuyButtonInteractable = true;
			ButtonText.text = "LIKE";
			ButtonText.color = NormalTextColor;
			OutlineColor = Color.clear;
		} else {
			ButtonText.text = "LIKED!";
			ButtonText.color = FacebookTextColor;
			OutlineColor = FacebookTextColor;
		}
	}

	private void RewardCoins() {
		ThisObvador.Instance.DoWhenGotGameData(this, gameData => {
			if (hasOpenedLikeLink && !isRewarding && !gameData.LoggedInUser.UserData.IsLiked) {
				// isRewarding is never reset, so when focus and unpause both fire on return, only
				// one reward is granted.
				isRewarding = true;

				ThisObvador.Instance.LoggedInUser.UserData.IsLiked = true;
				ThisObvador.Instance.AddCurrency(gameData.LikeBonus);
				ThisObvador.Instance.SyncData(true);

				FireLinerPopUp.ShowSimplePopUp("Like!", string.Format("Thank you for liking our page, you have been rewarded with {0:N0} crystals!", gameData.LikeBonus), "THANKS");

				UpdateVisibilityByGameData(gameData);
			}
		});
	}

	public void OnApplicationFocus(bool focus) {
		if (focus) {
			RewardCoins();
		}
	}

	public void OnApplicationPause(bool pause) {
		if (!pause) {
			RewardCoins();
		}
	}
}
