/*
 * Results screen built on the pause-menu base. Show pools every player view and its tag, clears
 * the old kill rows, then adds one pooled PlayerKillsRow per player and names the winner. Row
 * animators start off and are turned on by staggered timers. The back button never hides this
 * screen.
 */
using ValdaRix.Extensions;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class GameWonView : GameWonViewViewBase {
	public Text WinnerLabel;
	public VerticalLayoutGroup PlayerKills;
	public Button ReplayButton;

	protected override bool HideByBackButton {
		get { return false; }
	}

	public override void Start() {
		base.Start();

		if (ReplayButton) {
			ReplayButton.onClick.AddListener(PlayLastRecording);
			ReplayButton.gameObject.SetActive(false);
		}
	}

	public override void Show() {
		SetButtonsNavigation(true);

		PoolPlayers();

		if (isReplaysEnabled) {
			ReplayButton.gameObject.SetActive(true);
		}

		// Time runs at normal speed here, and base.Show at the end of this method then eases it
		// toward zero.
		Time.timeScale = 1;

		foreach (GameObject gObj in PlayerKills.gameObject.GetChildrenObjets()) {
			ObjectPooler.Instance.PoolObject(gObj);
		}

		foreach (PlayerViewModel player in GameRoot.Players) {
			int playerNumber = player.PlayerNumber;

			// The label ends up naming the last player in the list whose targeter is alive. If no
			// targeter is alive, the label keeps its previous text.
			if (!player.IsTargeterDead) {
				WinnerLabel.text = "Player " + playerNumber;
			}

			GameObject rowObject = ObjectPooler.Instance.InstantiateOrGetPooledObject("PlayerKillsRow", Vector3.zero, Quaternion.identity);
			rowObject.transform.SetParent(PlayerKills.transform, false);

			PlayerKillsRow playerKillsRow = rowObject.GetComponent<PlayerKillsRow>();
			playerKillsRow.Animator.enabled = false;
			playerKillsRow.PlayerLabel.text = "Player " + playerNumber;
			playerKillsRow.KillsLabel.text = player.Kills.ToString();

			// Player 1 starts after 0.4 s and player 2 after 0.6 s. The timer ignores time scale,
			// which base.Show is easing toward zero.
			Observable.Timer(TimeSpan.FromSeconds(0.2f * (playerNumber + 1)), Scheduler.MainThreadIgnoreTimeScale)
				.Subscribe(_ => playerKillsRow.Animator.enabled = true);
		}

		base.Show();
	}

	private void PoolPlayers() {
		PlayerView[] playerViews = FindObjectsOfType<PlayerView>();
		foreach (PlayerView playerView in playerViews) {
			ObjectPooler.Instance.PoolObject(playerView.gameObject, "Players");

			if (playerView.PlayerTag && playerView.PlayerTag.gameObject) {
				ObjectPooler.Instance.PoolObject(playerView.PlayerTag.gameObject);
			}
		}
	}

	private void PlayLastRecording() {
		if (isReplaysEnabled) {
			Everyplay.PlayLastRecording();
		}
	}
}
