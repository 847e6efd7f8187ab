// Stand-in for Google Play Games (PlayGamesPlatform, the Social platform it activates): a local player signs in with no network (sign-in and sign-out are printed); scores and events are recorded and answered done, events count for quests; a reset forgets them.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; }

        /// <summary>Every score report, one line each ("board score").</summary>
        public readonly List<string> Scores = new List<string>();

        private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        public QuestsClient Quests { get; } = new QuestsClient();
        public EventsClient Events { get; }

        public PlayGamesPlatform()
        {
            Events = new EventsClient(Quests);
            // The local player stays signed in, as the device keeps its Play Games account.
            EngineHost.ResetDone += () => { Scores.Clear(); Quests.Offered.Clear(); Events.Increments.Clear(); };
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();

        /// <summary>Makes this the active Social platform.</summary>
        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => user;

        public void Authenticate(Action<bool> callback, bool silent = false) => user.Authenticate(callback);

        public bool IsAuthenticated() => user.authenticated;

        public void SignOut()
        {
            Debug.Log("Google Play Games: signed out");
            user.authenticated = false;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Scores.Add(board + " " + score);
            callback?.Invoke(true);
        }

        public void ShowAchievementsUI() => Debug.Log("Google Play Games: achievements");

        public void ShowLeaderboardUI() => Debug.Log("Google Play Games: leaderboards");
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        public string userName => "Local Player";
        public string id => "local-player";
        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            Debug.Log("Google Play Games: sign-in as the local player");
            authenticated = true;
            callback?.Invoke(true);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }

    public class EventsClient
    {
        /// <summary>Every increment, one line each ("eventId steps").</summary>
        public readonly List<string> Increments = new List<string>();

        private readonly QuestsClient quests;

        internal EventsClient(QuestsClient quests) => this.quests = quests;

        public void IncrementEvent(string eventId, uint stepsToIncrement)
        {
            Increments.Add(eventId + " " + stepsToIncrement);
            quests.Count(eventId, stepsToIncrement);
        }
    }
}
