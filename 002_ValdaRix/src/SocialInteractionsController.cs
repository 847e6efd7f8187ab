/*
 * Reports each social action to ThisObvador and lets a player share a message to Facebook, Twitter
 * or Google. A static constructor hooks the four Soomla profile action events and initializes
 * SoomlaProfile once, before the type is first used. Share first maps the view model's provider to
 * a Soomla provider. If the player is already logged in, it posts right away. If not, it sets a
 * one-off login callback that runs the Share command again and then starts the login, so the post
 * happens on that second pass.
 */
using System;
using UnityEngine;
using ValdaRix;
using Soomla;
using Soomla.Profile;

public class SocialInteractionsController : SocialInteractionsControllerBase
{

    /// <summary>
    /// The handlers are static, so the four events get one subscription each for the whole type
    /// rather than one per controller instance.
    /// </summary>
    static SocialInteractionsController()
    {
        ProfileEvents.OnSocialActionStarted += OnSocialActionStarted;
        ProfileEvents.OnSocialActionCancelled += OnSocialActionCancelled;
        ProfileEvents.OnSocialActionFailed += OnSocialActionFailed;
        ProfileEvents.OnSocialActionFinished += OnSocialActionFinished;

        SoomlaProfile.Initialize();
    }

    public override void InitializeSocialInteractions(SocialInteractionsViewModel socialInteractions)
    {
        
    }

    private static void OnSocialActionStarted(Provider provider, SocialActionType action, string payload)
    {
        // Started, cancelled and finished all report the same event name, so the event alone
        // doesn't tell these stages apart. Only the failed handler also passes the error text.
        ThisObvador.Instance.ReportEvent(provider + "_" + action.name);
    }
    private static void OnSocialActionCancelled(Provider provider, SocialActionType action, string payload)
    {
        ThisObvador.Instance.ReportEvent(provider + "_" + action.name);
    }
    private static void OnSocialActionFailed(Provider provider, SocialActionType action, string error, string payload)
    {
        ThisObvador.Instance.ReportEvent(provider + "_" + action.name, error);
    }
    private static void OnSocialActionFinished(Provider provider, SocialActionType action, string payload)
    {
        ThisObvador.Instance.ReportEvent(provider + "_" + action.name);
    }

    public override void Share(SocialInteractionsViewModel socialInteractions, string message)
    {
        // The base call runs before the provider mapping, so it still runs when GetSoomlaProvider
        // throws for an unknown provider.
        base.Share(socialInteractions,message);
        var provider = GetSoomlaProvider(socialInteractions.Provider);
        if (SoomlaProfile.IsLoggedIn(provider))
        {
            Debug.Log("Already logged in");
            // Clears any login callback left by an earlier attempt, so it can't run Share again on
            // a later login.
            ProfileEvents.OnLoginFinished = null;
            // Twitter gets a plain status update with the message. Every other provider gets an
            // upload of the current screenshot with the message.
            if (socialInteractions.Provider == SocialProvider.Twitter)
            {
                SoomlaProfile.UpdateStatus(Provider.TWITTER, message, string.Empty);
            }
            else
            {
                SoomlaProfile.UploadCurrentScreenShot(GameManager.Instance, provider, "FireLiner", message, string.Empty);
            }
        }
        else
        {
            Debug.Log("Logging in now..");
            // After login finishes, Share runs again through the command; this time the logged-in
            // branch does the posting. Set, not added, so a retry left by a cancelled or failed
            // login is replaced rather than run too.
            ProfileEvents.OnLoginFinished = (userProfile, s) =>
            {
                ExecuteCommand(socialInteractions.Share, message);
            };
            SoomlaProfile.Login(provider, String.Empty);
        }
    }

    private Provider GetSoomlaProvider(SocialProvider provider)
    {
        switch (provider)
        {
            case SocialProvider.Facebook:
                return Provider.FACEBOOK;
            case SocialProvider.Twitter:
                return Provider.TWITTER;
            case SocialProvider.Google:
                return Provider.GOOGLE;
            default:
                // Any provider other than the three listed throws here, before Share tries to log
                // in or post.
                throw new ArgumentOutOfRangeException("provider");
        }
    }

}
