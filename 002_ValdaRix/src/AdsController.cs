/*
 * Runs a Unity Ads video through the view model's ad state. LoadAd starts a give-up timer and
 * polls Advertisement.IsReady every 0.1 s while the state is LoadingAd. Once an ad is ready, it
 * runs GetReadyToShowAd, and the subscription made in InitializeAds runs ShowAd whenever the state
 * becomes ReadyToShowAd. ShowAd stops both timers and plays the ad. OnAdResult reports the result,
 * disposes the timers and the state subscription, and runs CompleteAdWatch or SkipAd. All three
 * disposables are shared fields that are also tied to the view model's lifetime.
 */
using Invert.StateMachine;
using UniRx;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsController : AdsControllerBase {
    private const string gameId = "YOUR_UNITY_ADS_GAME_ID";
    private SingleAssignmentDisposable timeoutTimer;
    private SingleAssignmentDisposable checkTimer;
    private SingleAssignmentDisposable adStateSubscription;

    public override void InitializeAds(AdsViewModel ads) {
        if (!Advertisement.isInitialized) {
            Advertisement.debugLevel = Advertisement.DebugLevel.ERROR;
            // Test mode follows Debug.isDebugBuild, so only debug builds request test ads.
            Advertisement.Initialize(gameId, Debug.isDebugBuild);
        }

        // Any state change cancels a pending give-up timer, so the no-ad popup cannot appear after
        // the flow has moved on.
        adStateSubscription = ads.AdStateProperty.Subscribe(s => {
            if (timeoutTimer != null) {
                timeoutTimer.Dispose();
            }
            if (s is ReadyToShowAd) {
                ExecuteCommand(ads.ShowAd);
            }
        }).DisposeWith(ads) as SingleAssignmentDisposable;
    }

    private void ShowNoAdMessage(AdsViewModel ads) {
        // The guard means a timer already disposed by a state change or a ready ad shows nothing;
        // otherwise the user sees the popup and the ad is skipped.
        if (timeoutTimer != null && !timeoutTimer.IsDisposed) {
            FireLinerPopUp.ShowSimplePopUp("Video", "Can't show video at this time, please try again later...", "OK");
            ExecuteCommand(ads.SkipAd);
        }
    }

    public override void LoadAd(AdsViewModel ads) {
        base.LoadAd(ads);

        // Gives up after 10 seconds on a device, or 3 seconds in the editor. Set before the check,
        // so an ad that is ready at once disposes it before it shows.
        timeoutTimer = Observable.Timer(System.TimeSpan.FromSeconds(Application.isEditor ? 3 : 10))
            .Subscribe(_ => {
                ShowNoAdMessage(ads);
            })
            .DisposeWhenChanged(ads.AdStateProperty)
            .DisposeWith(ads) as SingleAssignmentDisposable;

        CheckIfAdIsReadyToShow(ads);
    }

    private void CheckIfAdIsReadyToShow(AdsViewModel ads) {
        // Each miss schedules one more check 0.1 s later on the main thread, ignoring time scale,
        // so polling continues when the game is paused. Any state change disposes the pending
        // check and ends the loop.
        if (ads.AdState is LoadingAd) {
            if (Advertisement.IsReady()) {
                if (timeoutTimer != null) {
                    // The give-up timer is cleared before changing state, so a late timeout cannot
                    // skip an ad that is about to play.
                    timeoutTimer.Dispose();
                }

                ExecuteCommand(ads.GetReadyToShowAd);
            }
            else {
                checkTimer = Observable.Timer(System.TimeSpan.FromSeconds(0.1), Scheduler.MainThreadIgnoreTimeScale)
                .Subscribe(_ => {
                    CheckIfAdIsReadyToShow(ads);
                })
                .DisposeWhenChanged(ads.AdStateProperty)
                .DisposeWith(ads) as SingleAssignmentDisposable;
            }
        }
    }

    public override void ShowAd(AdsViewModel ads) {
        base.ShowAd(ads);

        if (timeoutTimer != null) {
            timeoutTimer.Dispose();
        }
        if (checkTimer != null) {
            checkTimer.Dispose();
        }

        ThisObvador.Instance.ReportEvent("ShowAd", null);

        var show = new ShowOptions {
            resultCallback = result => OnAdResult(ads, result)
        };

        // A null placement id asks Unity Ads for its default placement.
        Advertisement.Show(null, show);
    }

    private void OnAdResult(AdsViewModel ads, ShowResult result) {
        ThisObvador.Instance.ReportEvent("AdResult", result.ToString());

        if (timeoutTimer != null) {
            timeoutTimer.Dispose();
        }
        if (checkTimer != null) {
            checkTimer.Dispose();
        }
        // After a result, state changes no longer trigger ShowAd until InitializeAds subscribes
        // again.
        if (adStateSubscription != null) {
            adStateSubscription.Dispose();
        }

        // Finished always completes the watch. Skipped completes it only when
        // AreJoysticksExistAndConfigured is true, so Skipped without joysticks gives SkipAd. Any
        // other result, such as Failed, also skips.
        var command =
            result == ShowResult.Finished || (result == ShowResult.Skipped && JoystickManager.AreJoysticksExistAndConfigured)
                ? ads.CompleteAdWatch
                : ads.SkipAd;
        ExecuteCommand(command);
    }
}
