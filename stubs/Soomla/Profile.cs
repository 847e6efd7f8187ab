// Stand-in for the Soomla Profile SDK: signs a local player in to each provider with no network; shares are printed, recorded and answered done.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Profile
{
    public class Provider
    {
        public static readonly Provider FACEBOOK = new Provider("FACEBOOK");
        public static readonly Provider TWITTER = new Provider("TWITTER");
        public static readonly Provider GOOGLE = new Provider("GOOGLE");

        private readonly string name;

        private Provider(string name) { this.name = name; }

        public override string ToString() => name;
    }

    public class SocialActionType
    {
        public static readonly SocialActionType UPDATE_STATUS = new SocialActionType("UPDATE_STATUS");
        public static readonly SocialActionType UPLOAD_IMAGE = new SocialActionType("UPLOAD_IMAGE");

        public readonly string name;

        private SocialActionType(string name) { this.name = name; }
    }

    public class UserProfile
    {
        public Provider Provider;
        public string ProfileId;
    }

    public static class ProfileEvents
    {
        public static Action<UserProfile, string> OnLoginFinished;
        public static Action<Provider, SocialActionType, string> OnSocialActionStarted;
        public static Action<Provider, SocialActionType, string> OnSocialActionCancelled;
        public static Action<Provider, SocialActionType, string, string> OnSocialActionFailed;
        public static Action<Provider, SocialActionType, string> OnSocialActionFinished;
    }

    public static class SoomlaProfile
    {
        /// <summary>What was posted, one line each ("TWITTER UPDATE_STATUS: text").</summary>
        public static readonly List<string> Posts = new List<string>();

        private static readonly HashSet<Provider> loggedIn = new HashSet<Provider>();

        static SoomlaProfile() => EngineHost.ResetDone += () => { Posts.Clear(); loggedIn.Clear(); };

        public static void Initialize() { }

        public static bool IsLoggedIn(Provider provider) => loggedIn.Contains(provider);

        /// <summary>
        /// Sign-in succeeds at once, with the fixed profile id local-player and no sign-in screen;
        /// Soomla Profile runs the provider's own sign-in, which can fail or be cancelled.
        /// </summary>
        public static void Login(Provider provider, string payload)
        {
            Debug.Log("Soomla Profile: " + provider + " sign-in as the local player");
            loggedIn.Add(provider);
            ProfileEvents.OnLoginFinished?.Invoke(new UserProfile { Provider = provider, ProfileId = "local-player" }, payload);
        }

        public static void UpdateStatus(Provider provider, string status, string payload) => Post(provider, SocialActionType.UPDATE_STATUS, status, payload);

        /// <summary>
        /// The MonoBehaviour and the title are ignored and no screenshot is taken, so only the
        /// message is posted; Soomla Profile captures the screen and uploads the image.
        /// </summary>
        public static void UploadCurrentScreenShot(MonoBehaviour mb, Provider provider, string title, string message, string payload) => Post(provider, SocialActionType.UPLOAD_IMAGE, message, payload);

        private static void Post(Provider provider, SocialActionType action, string text, string payload)
        {
            ProfileEvents.OnSocialActionStarted?.Invoke(provider, action, payload);
            Debug.Log("Soomla Profile: " + provider + " " + action.name + " posted: " + text);
            Posts.Add(provider + " " + action.name + ": " + text);
            ProfileEvents.OnSocialActionFinished?.Invoke(provider, action, payload);
        }
    }
}
