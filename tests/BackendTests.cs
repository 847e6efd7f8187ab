using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Soomla.Store;
using UnityEngine;
using ValdaRix.Enums;
using Xunit;

public class BackendTests : GameTest
{
    // The player's own start: the splash, the log-in scene, then the menu.
    public BackendTests() : base(Scenes.Loading, 300) { }

    private static string Token => PlayerPrefs.GetString("obvador_token");

    private static Newtonsoft.Json.Linq.JObject ServerUser => GameServer.Server.GetUser(Token);

    [Fact]
    public void LogsInByDeviceAddsGoogleAndLogsInByGoogle()
    {
        // Started with no Play Games sign-in, the game logs in by device.
        Type("click Canvas/SocialPlatformRoot/SignOutButton");
        Game.Start(Scenes.Loading);
        EngineHost.Run(300);
        var id = (string)ServerUser["_id"];
        Assert.NotNull((string)ServerUser["providerIds"]["device"]);
        Assert.Null(ServerUser["providerIds"]["google"]);

        // Signed in to Play Games (the achievements screen asks for it), Google is added to that user.
        Type("click Canvas/SocialPlatformRoot/AchievementsButton");
        ThisObvador.Instance.Login(ObvadorProvider.Google);
        Type("frames 30");
        Assert.Equal("local-player", (string)ServerUser["providerIds"]["google"]);

        // Logged out, the Google log-in finds the same user.
        ThisObvador.Instance.Logout();
        ThisObvador.Instance.Login(ObvadorProvider.Google);
        Type("frames 30");
        Assert.Equal(id, ThisObvador.Instance.LoggedInUser._id);
        Assert.Equal(id, (string)ServerUser["_id"]);
        Assert.Single(GameServer.Server.Users);
    }

    [Fact]
    public void GameDataIsSanitisedCachedAndUsedWhenOffline()
    {
        // The server's user had no user data; the defaults gave it the starting ship and currency.
        var data = ThisObvador.Instance.GameData;
        ThisObvador.Instance.SyncData();
        Type("frames 10");
        Assert.Equal(data.StartingCurrency, (int)ServerUser["UserData"]["Currency"]);
        Assert.NotEmpty(data.LoggedInUser.UserData.OwnedShips);
        Assert.Contains("\"StartingCurrency\"", PlayerPrefs.GetString("game_data"));

        // Restarted with no server: the cached data is loaded.
        UnityEngine.Object.Destroy(ThisObvador.Instance.gameObject);
        GameServer.Server.Stop();
        EngineHost.LoadScene(Scenes.MainMenu, false);
        EngineHost.Run(60);
        Assert.NotSame(data, ThisObvador.Instance.GameData);
        Assert.Equal(data.LoggedInUser._id, ThisObvador.Instance.GameData.LoggedInUser._id);
        Assert.Equal(data.StartingCurrency, ThisObvador.Instance.CurrencyBalance);
    }

    [Fact]
    public void UserDataSyncsOnPauseEveryIntervalAfterReLoginAndOnQuit()
    {
        // On pause, every 7 s once AutoSync is on, after a re-login, and on quit.
        var obvador = ThisObvador.Instance;
        obvador.AddCurrency(5);
        obvador.OnApplicationPause(true);
        Type("frames 10");
        Assert.Equal(obvador.CurrencyBalance, (int)ServerUser["UserData"]["Currency"]);

        obvador.AutoSync = true;
        obvador.SyncData();
        Type("frames 10");
        obvador.AddCurrency(7);
        Type("seconds 7.5");
        Assert.Equal(obvador.CurrencyBalance, (int)ServerUser["UserData"]["Currency"]);

        // A token the server no longer knows: log in again and sync once more.
        PlayerPrefs.SetString("obvador_token", "stale");
        obvador.AddCurrency(11);
        obvador.SyncData();
        Type("frames 30");
        Assert.NotEqual("stale", Token);
        Assert.Equal(obvador.CurrencyBalance, (int)ServerUser["UserData"]["Currency"]);

        obvador.AddCurrency(13);
        Type("quit");
        EngineHost.Run(10);
        Assert.Equal(obvador.CurrencyBalance, (int)ServerUser["UserData"]["Currency"]);
    }

    [Fact]
    public void StartAndEventsReachAppManFacebookPushAndHighway()
    {
        // What the start and one event report (ThisObvador sets no Flurry key, so Flurry hears nothing).
        Type("click Canvas/SocialPlatformRoot/AchievementsButton", "frames 10");
        var calls = GameServer.Server.AppManCalls;
        Assert.Single(calls, c => c.StartsWith("POST users/public/install"));
        // The session for the logged-in user, with the organic install's referrer AppsFlyer answered.
        Assert.Contains(calls, c => c.StartsWith("POST users/public/token") && c.Contains(ThisObvador.Instance.LoggedInUser._id) && c.Contains("\"referrer\":{"));
        Assert.Contains(calls, c => c.StartsWith("POST users/report/ShowAchievements"));
        Assert.Contains(calls, c => c.StartsWith("POST users/batch/set"));
        Assert.Contains("LogEvent ShowAchievements", FB.Calls);
        Assert.Equal("local-push-token", (string)ServerUser["push"]["registrationId"]);
        Assert.True(Soomla.Highway.SoomlaHighway.Initialized);
    }

    [Fact]
    public void ReplayIsRecordedWithTheGameStateAndPlayedBackFromGameOver()
    {
        // With a gamepad, replays are on.
        GameSessionStats.LevelStreak = 0;
        Type("joysticks 1", "click Canvas/Main/PlayButton", "frames 5", "click Canvas/Play/Levels/Scroll/Grid/Level[1]", "seconds 5");
        var root = Root<GameRootViewModel>("GameRoot");
        Assert.IsType<Playing>(root.GameState);
        Assert.True(Everyplay.IsRecording());

        // Lost: the recording stops, tagged with the level.
        foreach (var player in root.Players.ToArray()) player.GetHit.Execute(player.Ship.MaxHealth);
        Type("seconds 1.1");
        Assert.IsType<GameOver>(root.GameState);
        Assert.False(Everyplay.IsRecording());
        Assert.Equal("SetMetadata level_number=1", Everyplay.Calls.Last());
        Assert.NotNull(Find("Canvas/GameOver/ReplayButton"));

        // Retried: a new recording, paused and resumed with the game.
        Type("click Canvas/GameOver/RetryButton", "seconds 5");
        Assert.True(Everyplay.IsRecording());
        Type("click Canvas/PauseButton", "frames 2");
        Assert.True(Everyplay.IsPaused());
        Type("click Canvas/PauseMenu/ResumeButton", "seconds 3");
        Assert.True(Everyplay.IsRecording());
        Assert.False(Everyplay.IsPaused());

        // Lost again: played back.
        foreach (var player in root.Players.ToArray()) player.GetHit.Execute(player.Ship.MaxHealth);
        Type("seconds 1.1", "click Canvas/GameOver/ReplayButton");
        Assert.Equal("PlayLastRecording", Everyplay.Calls.Last());
    }

    [Fact]
    public void MarketPurchaseIsReported()
    {
        // A purchase the market answered paid is credited and reported.
        const string buy = "click Canvas/Shop/ShopRoot/CurrencyPage/Items/CrystalPack[1]/BuyButton";
        Type("click Canvas/Main/ShopButton", "frames 30");
        var balance = ThisObvador.Instance.CurrencyBalance;
        // The first paid order of the run, as the store would confirm it to the server.
        GameServer.Server.PaidOrderIds.Add("GPA.1");
        SoomlaStore.TestMarketAnswersPaid = true;
        try
        {
            Type(buy, "frames 10");
        }
        finally { SoomlaStore.TestMarketAnswersPaid = false; }
        Assert.Equal(balance + 10000, ThisObvador.Instance.CurrencyBalance);
        Assert.Contains(GameServer.Server.AppManCalls, c => c.StartsWith("POST users/purchase") && c.Contains("crystals_10000"));
        Assert.Contains(GameServer.Server.AppManCalls, c => c.StartsWith("POST users/report/Purchased_crystals_10000"));
        Assert.Contains(OneSignal.Calls, c => c.StartsWith("SendPurchase 0.99"));
        // The server verified the order's receipt and keeps it.
        var order = Assert.Single(ServerUser["purchases"]);
        Assert.Equal("GPA.1", (string)order["orderId"]);
        Assert.Equal("crystals_10000", (string)order["productId"]);
    }

    [Fact]
    public void ServerUserDataNamingATypeIsReadAsTheDeclaredType()
    {
        // The server keeps user data as the Unity build wrote it, naming its type; the game reads its own type.
        ThisObvador.Instance.SyncData();
        Type("frames 10");
        var userData = new Newtonsoft.Json.Linq.JObject { ["$type"] = "ThisObvadorUserData, Assembly-CSharp" };
        userData.Merge(ServerUser["UserData"]);
        userData["Currency"] = 4321;
        using (var client = new System.Net.Http.HttpClient())
        using (var put = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Put, GameServer.Server.BaseUrl + "users/syncData"))
        {
            put.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Token);
            put.Content = new System.Net.Http.StringContent(new Newtonsoft.Json.Linq.JObject { ["userData"] = userData }.ToString(), Encoding.UTF8, "application/json");
            Assert.True(client.Send(put).IsSuccessStatusCode);
        }

        ThisObvador.Instance.GetGameData();
        Type("frames 10");
        Assert.Equal(4321, ThisObvador.Instance.CurrencyBalance);
    }

    private static int SyncRequests(string log) => log.Split('\n').Count(line => line.TrimEnd().EndsWith("PUT " + GameServer.Server.BaseUrl + "users/syncData/"));

    [Fact]
    public void OtherSyncsLeaveOnePeriodicSync()
    {
        // A sync on pause or another call while auto sync runs starts no second periodic loop.
        var obvador = ThisObvador.Instance;
        obvador.AutoSync = true;
        obvador.SyncData();
        Type("frames 10");
        obvador.OnApplicationPause(true);
        Type("frames 10");
        obvador.SyncData();
        Type("frames 10");
        Assert.Equal(1, SyncRequests(Logged("seconds 10")));
    }

    [Fact]
    public void PeriodicSyncGoesOnAfterNetworkErrors()
    {
        // The periodic sync and its retry fail while the network is down; the next one syncs.
        var obvador = ThisObvador.Instance;
        obvador.AutoSync = true;
        obvador.SyncData();
        Type("frames 10");
        var server = obvador.MobileUrlOverride;
        obvador.MobileUrlOverride = "127.0.0.1:1";
        Type("seconds 16");
        obvador.MobileUrlOverride = server;
        obvador.AddCurrency(5);
        Type("seconds 10");
        Assert.Equal(obvador.CurrencyBalance, (int)ServerUser["UserData"]["Currency"]);
    }

    [Fact]
    public void HttpObvadorEscapesQueriesAndSendsFormsAndBinaryWithoutToken()
    {
        // The WWW client's Get, PostForm with a file and PostBinary with no token, to a server that records them.
        var listener = new HttpListener();
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        listener.Prefixes.Add(url);
        listener.Start();
        var received = new List<(string Url, string ContentType, string Body)>();
        Task.Run(async () =>
        {
            while (true)
            {
                var context = await listener.GetContextAsync();
                using (var reader = new StreamReader(context.Request.InputStream)) lock (received) received.Add((context.Request.RawUrl, context.Request.ContentType, reader.ReadToEnd()));
                context.Response.Close();
            }
        });
        var answers = new List<ValdaRix.ObvadorResponse>();
        try
        {
            ValdaRix.HttpObvador.Get(url + "search", new Dictionary<string, string> { { "name", "Dana & Co = ü" } }, "token", "", answers.Add);
            ValdaRix.HttpObvador.PostForm(url + "upload", new Dictionary<string, object> { { "name", "Dana" }, { "file", new byte[] { 1, 2, 3 } } }, "token", "", answers.Add);
            ValdaRix.HttpObvador.PostBinary(url + "binary", Encoding.UTF8.GetBytes("payload"), null, "", answers.Add);
            Type("frames 5");
        }
        finally { listener.Close(); }

        Assert.Equal(3, answers.Count(a => a.ErrorString == null));
        var query = received.Single(r => r.Url.StartsWith("/search"));
        Assert.Equal("Dana & Co = ü", System.Web.HttpUtility.ParseQueryString(query.Url.Substring(query.Url.IndexOf('?')))["name"]);
        var form = received.Single(r => r.Url == "/upload");
        Assert.StartsWith("multipart/form-data; boundary=", form.ContentType);
        Assert.Contains("--" + form.ContentType.Split("boundary=")[1].Trim('"') + "\r\nContent-Disposition: form-data; name=\"file\"", form.Body);
        Assert.Equal("payload", received.Single(r => r.Url == "/binary").Body);
    }
}
