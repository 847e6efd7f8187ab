/*
 * Sets up Google Play Games as Unity's active social platform in a static constructor, then drives
 * sign-in, achievements, leaderboards and quests through it. SignIn authenticates the local
 * platform user, then either opens the main menu or shows the ThisObvador login stage and starts
 * that login. Failed attempts open popups whose button retries the same step. The Show methods
 * authenticate first when needed and then call themselves again, so the UI opens on the second
 * pass. Claimed quest milestones carry JSON reward data, which is decoded and added as currency
 * once game data is available.
 */
using System;
using UnityEngine;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Quests;
using Newtonsoft.Json;
using ValdaRix;
using ValdaRix.Enums;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Console = System.Console;

public class SocialPlatformRootController : SocialPlatformRootControllerBase {

    /// <summary>
    /// Being static readonly, this can only be assigned in the static constructor, which itself
    /// runs once per type.
    /// </summary>
    private static readonly bool isInitialized;

    static SocialPlatformRootController()
    {
        if (!isInitialized)
        {
            // The builder is used with no options set, so the client gets the default
            // configuration.
            var config = new PlayGamesClientConfiguration.Builder();
            PlayGamesPlatform.InitializeInstance(config.Build());
            // NOW build up the PlayGamesClient and activate
            PlayGamesPlatform.Activate();

            isInitialized = true;
        }
    }

    public override void InitializeSocialPlatformRoot(SocialPlatformRootViewModel socialPlatformRoot)
    {
        
    }

    public override void SignIn(SocialPlatformRootViewModel socialPlatformRoot)
    {
        if (!Social.localUser.authenticated)
        {
            // When ThisObvador is not logged in, the platform result is replaced by null, and null
            // counts as a go-ahead. So only a player already logged in to ThisObvador can reach
            // the sign-in retry popup. For example, not logged in plus a failed platform sign-in
            // gives null, which goes to the ObvadorLogin menu stage.
            Social.localUser.Authenticate(isSocialSignedIn => OnSocialLoginFinished(ThisObvador.Instance.IsLoggedIn ? isSocialSignedIn : (bool?) null));
        }
        else
        {
            OnSocialLoginFinished(true);
        }
    }

    private void OnSocialLoginFinished(bool? isAuthTrySuccess = null)
    {
        // Goes ahead on null, on success, or in the editor whatever the result. Only a real false
        // outside the editor reaches the retry popup.
        if (isAuthTrySuccess.HasValue == false || isAuthTrySuccess.Value || Application.isEditor)
        {
            // A player logged in through the device, or not logged in at all, is sent through the
            // ObvadorLogin stage and Login. Only a player logged in some other way goes straight
            // to the main menu.
            if (ThisObvador.Instance.IsLoggedIn && ThisObvador.Instance.IsLoggedInWithDevice == false)
            {
                GoToMainMenu();
            }
            else
            {
                ExecuteCommand(MainMenuRoot.ShowMenu, MenuStages.ObvadorLogin);
                // Passes GoToMainMenu and OnLoginError as the callbacks.
                ThisObvador.Instance.Login(null,GoToMainMenu,OnLoginError);
            }
        }
        else
        {
            var popUp = FireLinerPopUp.ShowSimplePopUp("Sign-in Failed!", "Could not sign-in at this time", "Try again",
                () =>
                {
                    // Retries the whole flow, including platform authentication. It uses the
                    // SocialPlatformRoot property because this method has no view model parameter.
                    SignIn(SocialPlatformRoot);
                }, null);
            // With overlay dismissal turned off, the button is the way out of the popup.
            popUp.AutoDismissByOverlay = false;
        }
    }

    private void GoToMainMenu()
    {
        ExecuteCommand(MainMenuRoot.ShowMenu, MenuStages.Main);
    }
    private void OnLoginError(Exception ex)
    {
        var popUp = FireLinerPopUp.ShowSimplePopUp("Login Failed!", "Could not login to game server","Try again", () =>
        {
            // Called with no argument, so the value is null. The retry skips platform sign-in and
            // repeats only the ThisObvador login check.
            OnSocialLoginFinished();
        },null);
        popUp.AutoDismissByOverlay = false;
    }

    public override void SignOut(SocialPlatformRootViewModel socialPlatformRoot)
    {
        // Does nothing when the active platform is not PlayGamesPlatform.
        var playgames = Social.Active as PlayGamesPlatform;
        if (playgames != null)
        {
            playgames.SignOut();
        }
    }

    private void Log(string message)
    {
        // Messages are printed only at the Verbose log level.
        if (ThisObvador.Instance.LogLevel == LogLevel.Verbose)
        {
            Debug.Log(message);
        }
    }

    public override void UnlockAchievement(SocialPlatformRootViewModel socialPlatformRoot, AchievementID achievementId)
    {
        Log("UnlockAchievement: " + achievementId.Name + " - " + achievementId.PlatformId);
        ThisObvador.Instance.DoWhenGotGameData(this, gameData =>
        {
            // The name goes into UnlockedAchievementIDs only after a successful platform report.
            // Until then, every call reports again. This includes the Lootsie call, which does not
            // wait for the platform result.
            if (!gameData.LoggedInUser.UserData.UnlockedAchievementIDs.Contains(achievementId.Name))
            {
                // The platform report is skipped in the editor and when the local user is not
                // authenticated, so the name is not recorded in those cases.
                if (!Application.isEditor && Social.localUser.authenticated)
                {
                    // A progress of 100 marks the achievement fully complete.
                    GKAchievementReporter.ReportProgress(achievementId.PlatformId, 100, success =>
                    {
                        Log("Success: " + success);
                        if (success)
                        {
                            gameData.LoggedInUser.UserData.UnlockedAchievementIDs.Add(achievementId.Name);
                        }
                    });
                }
                if (Lootsie.instance.getSdkEnabled())
                {
                    // The exception is logged rather than thrown out of the game-data callback.
                    try
                    {
                        Lootsie.AchievementReached(achievementId.Name); 
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        },true);
    }
    public override void ShowAchievements(SocialPlatformRootViewModel socialPlatformRoot)
    {
        base.ShowAchievements(socialPlatformRoot);

        // If the user is not authenticated, the method authenticates and then calls itself. On
        // success it takes this branch. On failure a popup's Sign-in button calls it again, which
        // tries authentication once more.
        if (Social.localUser.authenticated)
        {
            ThisObvador.Instance.ReportEvent("ShowAchievements");
            Social.ShowAchievementsUI();
        }
        else
        {
            Social.localUser.Authenticate(isSignedIn =>
            {
                if (isSignedIn == false)
                {
                    FireLinerPopUp.ShowSimplePopUp(PlatformName, String.Format("You need to sign-in to {0} in order to see your achievements", PlatformName), "Sign-in", () =>
                    {
                        ShowAchievements(socialPlatformRoot);
                    },null);
                }
                else
                {
                    ShowAchievements(socialPlatformRoot);
                }
            });
        }
    }

    /// <summary>
    /// Used as the popup title and inside the sign-in prompts.
    /// </summary>
    public string PlatformName { get { return "Google Play Games"; } }
    public override void PostLevelToLeaderboard(SocialPlatformRootViewModel socialPlatformRoot, int level)
    {
        base.PostLevelToLeaderboard(socialPlatformRoot, level);

        // Scores are sent only when the user is already authenticated. Otherwise the score is
        // dropped, and unlike the Show methods no sign-in is attempted.
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(level, "YOUR_LEVEL_LEADERBOARD_ID", isSuccess => 
            { 
                Debug.Log("Posted level score - isSuccess: " + isSuccess);    
            });
        }
    }
    public override void PostKillsToLeaderboard(SocialPlatformRootViewModel socialPlatformRoot, int kills)
    {
        base.PostKillsToLeaderboard(socialPlatformRoot, kills);

        if (Social.localUser.authenticated)
        {
            Social.ReportScore(kills, "YOUR_KILLS_LEADERBOARD_ID", isSuccess => 
            { 
                Debug.Log("Posted kills score - isSuccess: " + isSuccess);
            });
        }
    }

    public override void ShowLeaderboard( SocialPlatformRootViewModel socialPlatformRoot)
    {
        base.ShowLeaderboard(socialPlatformRoot);

        // Follows the same authenticate-then-call-again pattern as ShowAchievements.
        if (Social.localUser.authenticated)
        {
            ThisObvador.Instance.ReportEvent("ShowLeaderboards");
            Social.ShowLeaderboardUI();
        }
        else
        {
            Social.localUser.Authenticate(isSignedIn =>
            {
                if (isSignedIn == false)
                {
                    FireLinerPopUp.ShowSimplePopUp(PlatformName, String.Format("You need to sign-in to {0} in order to see the leaderboards", PlatformName), "Sign-in", () =>
                    {
                        ShowLeaderboard(socialPlatformRoot);
                    },null);
                }
                else
                {
                    ShowLeaderboard(socialPlatformRoot);
                }
            });
        }
    }

    public override void ShowQuests( SocialPlatformRootViewModel socialPlatformRoot)
    {
        // Does nothing unless the active platform is PlayGamesPlatform. It checks
        // playgames.IsAuthenticated rather than Social.localUser.
        var playgames = Social.Active as PlayGamesPlatform;
        if (playgames != null)
        {
            if (playgames.IsAuthenticated())
            {
                ThisObvador.Instance.ReportEvent("ShowQuests");
                playgames.Quests.ShowAllQuestsUI((result, quest, milestone) =>
                {
                    // Logs the UI result only in debug builds, adding the quest and milestone when
                    // present.
                    if (Debug.isDebugBuild)
                    {
                        var logMessage = "Result: " + result;
                        if (quest != null)
                        {
                            logMessage += ", Quest: " + quest.Name;
                        }
                        if (milestone != null)
                        {
                            logMessage += ", MileStone: " + milestone.Id;
                        }
                        Debug.Log(logMessage);
                    }

                    // Only quest acceptance and milestone claiming lead to action. Any other
                    // result from the quest UI is ignored.
                    switch (result)
                    {
                        case QuestUiResult.UserRequestsQuestAcceptance:
                            AcceptQuest(quest);
                            break;
                        case QuestUiResult.UserRequestsMilestoneClaiming:
                            ClaimMilestone(milestone);
                            break;
                    }
                });
            }
            else
            {
                playgames.Authenticate(isSignedIn =>
                {
                    if (isSignedIn == false)
                    {
                        FireLinerPopUp.ShowSimplePopUp(PlatformName, String.Format("You need to sign-in to {0} in order to see quests", PlatformName), "Sign-in", () =>
                        {
                            ShowQuests(socialPlatformRoot);
                        },null);
                    }
                    else
                    {
                        ShowQuests(socialPlatformRoot);
                    }
                });
            }
        }
    }

    private void AcceptQuest(IQuest toAccept)
    {
        // Goes through PlayGamesPlatform.Instance rather than Social.Active.
        PlayGamesPlatform.Instance.Quests.Accept(toAccept, (status, quest) =>
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log((quest != null ? quest.Name : "Quest") + ": " + status);
            }

            // quest.Name is read only on the Success branch. Any other status shows the generic
            // problem message.
            FireLinerPopUp.ShowSimplePopUp("Quest", status == QuestAcceptStatus.Success
                ? "Accepted quest: " + quest.Name
                : "There was a problem accepting the quest, please try again later",
                "OK", null, null);
        });
    }

    private void ClaimMilestone(IQuestMilestone toClaim)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(String.Format("Claim {0} ({1})", toClaim.QuestId, toClaim.State));
        }
        PlayGamesPlatform.Instance.Quests.ClaimMilestone(toClaim, (status, quest, milestone) =>
        {
            if (Debug.isDebugBuild)
            {
                var logMessage = "Status: " + status;
                if (quest != null)
                {
                    logMessage += ", Quest: " + quest.Name;
                }
                if (milestone != null)
                {
                    logMessage += ", MileStone: " + milestone.Id;
                }
                Debug.Log(logMessage);
            }

            // The reward is granted only when the claim succeeded and both quest and milestone
            // came back.
            if (status == QuestClaimMilestoneStatus.Success && quest != null && milestone != null) // quest completed, can reward player
            {
                // The milestone's reward bytes are read as UTF-8 text and then parsed as JSON into
                // a QuestRewardModel.
                var eventData = System.Text.Encoding.UTF8.GetString(milestone.CompletionRewardData);

                if (Debug.isDebugBuild)
                {
                    Debug.Log(String.Format("Claim Result: {0} - {1}", status, eventData));
                }

                var questReward = JsonConvert.DeserializeObject<QuestRewardModel>(eventData);
                // The currency is added inside the game-data callback, so it waits until game data
                // is available.
                ThisObvador.Instance.DoWhenGotGameData(this, _ =>
                {
                    ThisObvador.Instance.AddCurrency(questReward.Currencies);

                    FireLinerPopUp.ShowSimplePopUp("Quest Completed",
                        String.Format("{0}: Completed!\nYour reward is {1:N0} crystals", quest.Name,
                            questReward.Currencies), "OK", null, null);
                },true);
                   
            }
        });
    }
}
