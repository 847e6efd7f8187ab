/*
 * End-of-round screen for both a failed level and a completed stage, filling in the title, sound
 * and session statistics each time it is shown. Retry restarts at once when the level streak is
 * zero. With a positive streak and ad support, it loads an ad and restarts only after the ad state
 * reports the ad as fully watched. The button's colours are saved once before it switches to a
 * loading look. ResetRetryButton restores them on every show and every ad state change, and Quit
 * disposes the current ad and its subscription.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Invert.MVP;
using ValdaRix;
using ValdaRix.Extensions;
using UniRx;
using Invert.StateMachine;

/// <summary>
/// Extends the GameOverView to provide extended behaviour.
/// </summary>
public class GameOverView : GameOverViewViewBase
{
	public Color RetryLoadingTextColor = Color.black;

    private Color? originalColor;
    private Color? originalVideoColor;
    private AdsViewModel ads;
    private IDisposable adChanged;

    public Button RetryButton;
    public Text RetryButtonText;
    public Image RetryVideoImage;
    public RectTransform RetryToolTip;

    public Text LevelsCompletedLabel;
    public Text EnemiesKilledLabel;
    public Text CurrencyCollectedLabel;
    public Text ComboBonusLabel;

    public Button ReplayButton;

    public RectTransform Share;

    public Text TitleLabel;


    /// <summary>
    /// The back button does not close this screen.
    /// </summary>
    protected override bool HideByBackButton
    {
        get { return false; }
    }

    public override void Start()
    {
        base.Start();
        if (ReplayButton)
        {
            ReplayButton.onClick.AddListener(PlayLastRecording);
            ReplayButton.gameObject.SetActive(false);
        }
    }

    public void OnAnimationEdge()
    {
        base.OnAnimationEdge();
    }

    /// <summary>
    /// The empty body makes any base-class call to this method do nothing for this view.
    /// </summary>
    protected override void SetTimeScale(float targetTime, float speed, float delay = 0)
    {
    }

    public override void Show()
    {
        base.Show();
            
        // Only the GameOver state counts as a loss. Any other state shown here gets the
        // stage-completed title and the unlock sound.
        bool isLose = GameRoot.GameState is GameOver;
        AudioPlayer.Instance.PlaySound(isLose ? AudioPlayer.Instance.GameOver : AudioPlayer.Instance.Unlock);
        TitleLabel.text = isLose ? string.Format("LEVEL {0} FAILED!", GameRoot.CurrentLevelNumber)
            : "STAGE COMPLETED!";
        EnemiesKilledLabel.text = GameRoot.SessionStats.EnemiesKilled.ToString("N0");
        CurrencyCollectedLabel.text = GameRoot.SessionStats.CurrencyCollected.ToString("N0");
        ComboBonusLabel.text = GameRoot.SessionStats.ComboBonus.ToString("N0");

        if (LevelsCompletedLabel)
        {
            LevelsCompletedLabel.text = GameSessionStats.LevelStreak.ToString("N0");
        }

        // The combo bonus row is visible only while the level streak is above zero.
        ComboBonusLabel.transform.parent.gameObject.SetActive(GameSessionStats.LevelStreak > 0);

        ResetRetryButton();

        if (isReplaysEnabled)
        {
            ReplayButton.gameObject.SetActive(true);
        }

        // Without ad support, the video icon and tooltip are hidden and the button's listeners are
        // left as they are. With support, the listeners are replaced by ShowAdToRetry, so repeated
        // shows do not stack handlers.
        if (!Advertisement.isSupported)
        {
            RetryVideoImage.gameObject.SetActive(false);
            RetryToolTip.gameObject.SetActive(false);
        }
        else if (RetryButton)
        {
            RetryButton.onClick.RemoveAllListeners();
            RetryButton.onClick.AddListener(ShowAdToRetry);
        }
        if (Share)
        {
            // Runs once game data is available. Share appears only when the data allows it and no
            // joysticks are configured.
            ThisObvador.Instance.DoWhenGotGameData(this,
                gameData => Share.gameObject.SetActive(gameData.AllowShare && 
                                                       !JoystickManager.AreJoysticksExistAndConfigured));
        }
    }

    private void ResetRetryButton()
    {
        if (RetryButton)
        {
            if (originalColor.HasValue)
            {
                RetryButtonText.color = originalColor.Value;
                RetryVideoImage.color = originalVideoColor.Value;
            }
            RetryButtonText.text = "Retry";
            RetryButton.interactable = true;
        }
    }

    private void ShowAdToRetry()
    {
        Debug.LogWarning("ShowAdToRetry");
        // Retry is only valid from the GameOver state. From any other state it logs an error and
        // does nothing.
        if (!(GameRoot.GameState is GameOver))
        {
            Debug.LogError("False retry!");
            return;
        }
        AudioPlayer.Instance.PlaySound(AudioPlayer.Instance.Click);
        if (GameSessionStats.LevelStreak > 0)
        {
            ThisObvador.Instance.ReportEvent("ShowAdToRetry", GameRoot.CurrentLevelNumber);
            // Captures the colours only once, so a second attempt does not save the loading colour
            // as the original.
            if (originalColor == null)
            {
                originalColor = RetryButtonText.color;
                originalVideoColor = RetryVideoImage.color;
            }
            RetryButtonText.text = "Loading Video";
            RetryButtonText.color = RetryLoadingTextColor;
            RetryVideoImage.color = RetryLoadingTextColor;
            RetryButton.interactable = false;
            // A retry after an ad state reset the button drops the earlier ad and its subscription.
            if (adChanged != null)
            {
                adChanged.Dispose();
            }
            if (ads != null)
            {
                ads.Dispose();
            }
            // Each attempt builds a fresh ads model.
            ads = new AdsController().CreateAds();
            // A fully watched ad disposes timeUpdate, if set, and restarts the game. Every state
            // change resets the button. The subscription is also disposed along with the ads
            // model, or when the game state changes.
            adChanged = ads.AdStateProperty
                .Subscribe(adState =>
                {
                    if (adState is AdFullyWatched)
                    {
                        if (timeUpdate != null)
                        {
                            timeUpdate.Dispose();
                        }
                        GameRoot.RestartGame.Execute();
                    }
                    ResetRetryButton();
                }).DisposeWith(ads).DisposeWhenChanged(GameRoot.GameStateProperty);

            // The load starts only after the subscription exists, so state changes raised by
            // loading reach the handler.
            ads.LoadAd.Execute();
        }
        else
        {
            GameRoot.RestartGame.Execute();
        }
    }

    public override void Quit()
    {
        base.Quit();
        if (adChanged != null)
        {
            adChanged.Dispose();
        }
        if (ads != null)
        {
            ads.Dispose();
        }
    }

    private void PlayLastRecording()
    {
        ThisObvador.Instance.ReportEvent("PlayReplay");
        // The event is reported even when replays are disabled, but playback happens only when
        // they are enabled.
        if (isReplaysEnabled)
        {
            Everyplay.PlayLastRecording();
        }
    }
}
