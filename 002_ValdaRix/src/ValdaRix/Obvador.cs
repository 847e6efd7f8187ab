/*
 * Keeps a single persistent client for a game backend: it holds a login token and the player's
 * game data, and caches both in PlayerPrefs. At startup it reloads the cached data, sets up push
 * notifications, and either fetches fresh data with the saved token or logs in. Login, data fetch
 * and sync are async HTTP requests whose callbacks update shared state: Token, _gameData and the
 * isWaitingForGameData and isSyncingData flags. A 401 on any request clears the token and logs in
 * again. Each completed data fetch notifies listeners, then starts the analytics sessions (AppMan,
 * Flurry, Facebook, AppsFlyer) and the optional periodic sync.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using HTTP;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using ValdaRix.AppMan;
using ValdaRix.Enums;
using ValdaRix.Extensions;
using ValdaRix.Models;
using ValdaRix.Singletons;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#endregion

namespace ValdaRix
{
    public partial class Obvador<PU, GD, PUD> : CodeGeneratedSingleton where PU : ObvadorUser<PUD>, new() where GD : GameDataModel<PU, PUD>, new() where PUD : ObvadorUserData, new()
    {
        #region Constants

        /// <summary>
        /// PlayerPrefs keys for the persisted token, the platform social id and the JSON-serialized
        /// game data.
        /// </summary>
        protected const string TOKEN = "obvador_token";
        protected const string SOCIAL_ID = "social_user_id";
        protected const string GAME_DATA = "game_data";
        
        /// <summary>
        /// Field names used in login request bodies and in the purchase data dictionary read by
        /// LogPurchase.
        /// </summary>
        private const string USER_ID_FIELD = "userId";
        private const string DEVICE_ID_FIELD = "deviceId";
        private const string DEVICE_NAME_FIELD = "deviceName";
        private const string DEVICE_MODEL_FIELD = "deviceModel";
        private const string DEVICE_TYPE_FIELD = "deviceType";
        private const string PURCHASE_TOKEN_FIELD = "purchaseToken";
        private const string PURCHASE_ORDER_ID_FIELD = "orderId";

        #endregion

        #region Private Fields

        /// <summary>
        /// Backing field for Token; when KeepToken is true the getter overwrites it from
        /// PlayerPrefs on every read.
        /// </summary>
        protected string token;
        protected string socialId;
        /// <summary>
        /// Remembered by Login so that a call without a provider, such as a re-login after a 401,
        /// reuses the provider of the previous call.
        /// </summary>
        protected ObvadorProvider? lastLoginProvider;

        protected GD _gameData;

        /// <summary>
        /// True while a periodic sync is scheduled but has not fired yet, so that only one timer is
        /// pending at a time.
        /// </summary>
        protected bool isSyncingData;
        protected JsonSerializerSettings jsonSerializerSettings;
        protected bool isNotificationsInitialized;
        protected bool isAppsFlyerSubscribed;
        /// <summary>
        /// Set while a GetGameData request is in flight. IsLoggedIn reports false during that time,
        /// and DoWhenGotGameData queues callbacks instead of running them on possibly stale data.
        /// </summary>
        protected bool isWaitingForGameData;

        /// <summary>
        /// Receivers of each completed game data fetch; login callbacks are attached here as
        /// one-time listeners so they run after the fetch, not after the login response.
        /// </summary>
        protected EventListenersWithSenders<GD> gameDataListeners = new EventListenersWithSenders<GD>();
        protected EventListenersWithSenders<bool> syncListeneres = new EventListenersWithSenders<bool>();
        /// <summary>
        /// Filled as cross-promotion images finish downloading, keyed by game name; a null value
        /// means the download failed. It stays null until the first game data that has cross
        /// promotion arrives.
        /// </summary>
        private Dictionary<string, Sprite> loadedGameImages;
        /// <summary>
        /// Per-game listeners waiting for an image that has not loaded yet; entries are created on
        /// demand by DoWithGameImage.
        /// </summary>
        protected Dictionary<string, EventListenersWithSenders<Sprite>> gameImageListeners = new Dictionary<string, EventListenersWithSenders<Sprite>>();

        /// <summary>
        /// Enables the periodic sync; it has effect only when ParseObvadorInterval is also above
        /// zero.
        /// </summary>
        public bool AutoSync;
        public bool EditorAutoLogin;
        public LogLevel LogLevel;
        public bool ReportEventsInDevelopmentBuild;
        /// <summary>
        /// When false, LogPrefix is empty, and then Log, LogWarning and LogError print only calls
        /// made with force set.
        /// </summary>
        public bool LogResults = true;

        #endregion

        #region Inheritables

        protected virtual string AppleAppId { get { return string.Empty; } }

        protected virtual string OneSignalGameId { get { return string.Empty; } }

        /// <summary>
        /// When false, the token lives only in memory and a restart requires a new login.
        /// </summary>
        protected virtual bool KeepToken { get { return true; } }

        /// <summary>
        /// Controls whether startup fetches game data right away when a saved token is present.
        /// </summary>
        protected virtual bool AutoGetGameDataIfLoggedIn { get { return true; } }

        /// <summary>
        /// When true, a failed fetch still notifies listeners with the cached GameData; when false,
        /// a failure shows the no-connectivity popup instead.
        /// </summary>
        protected virtual bool IsSupportedOffline { get { return true; } }

        /// <summary>
        /// Seconds between automatic syncs; 0 (the default) disables periodic syncing altogether.
        /// </summary>
        protected virtual float ParseObvadorInterval { get { return 0f; } }
        
        /// <summary>
        /// Logs a warning on every read unless overridden, and it is read in StartSession and
        /// AppInstall.
        /// </summary>
        protected virtual string AppManApiKey { get { LogWarning("No AppMan api key"); return string.Empty; } }
        
        protected virtual string FlurryAndroidKey { get { return string.Empty; } }
        
        protected virtual string FlurryiOSKey { get { return string.Empty; } }
        
        /// <summary>
        /// Flurry counts as enabled from the Android key alone; the iOS key is not checked here.
        /// </summary>
        protected bool IsFlurrySupported { get { return !string.IsNullOrEmpty(FlurryAndroidKey); } }
        
        protected virtual string AppsFlyerDevKey { get { return string.Empty; } }

        #endregion

        #region Events

        /// <summary>
        /// Passes true when the sync response contained an updated user, and false otherwise.
        /// </summary>
        protected virtual void NotifySyncDataListeners(bool IsGotDataFromServer)
        {
            syncListeneres.NotifyListeners(IsGotDataFromServer);
        }

        #endregion

        #region URLs

        // POST : ({provider}, {login/addProvider/removeProvider})
        protected string URL_POST_PROVIDER_ACTION(string provider, ProviderAction action)
        {
            // Builds the provider endpoint from the lowercased provider name, for example "device"
            // with Login gives BaseUrl + "users/public/login/device".
            switch (action)
            {
                case ProviderAction.Login:
                    // Only the login endpoint is under the public path; add and remove act on the
                    // user identified by the token.
                    return string.Format("{0}users/public/login/{1}", BaseUrl, provider);
                case ProviderAction.Add:
                    return string.Format("{0}users/addProvider/{1}", BaseUrl, provider);
                case ProviderAction.Remove:
                    return string.Format("{0}users/removeProvider/{1}", BaseUrl, provider);
                default:
                    throw new ArgumentOutOfRangeException("action");
            }
        }
        // GET :
        protected string URL_GET_GAME_DATA { get { return BaseUrl + "users/getMyUserData/"; } }
        // PUT :
        protected string URL_SET_GAME_DATA { get { return BaseUrl + "users/syncData/"; } }
        // POST :
        protected string URL_PURCHASE_BUY
        {
            // The last segment is the lowercased CurrentPlatformProvider, which is currently
            // always "google".
            get { return string.Format("{0}{1}/buy/{2}", BaseUrl, GameName, CurrentPlatformProvider.ToString().ToLower()); }
        }

        protected string URL_FACEBOOK_LOGIN_HANDLER(string FbAccessToken)
        {
            return string.Format("{0}{1}/facebook/acceptRequests?access_token={2}", BaseUrl, GameName, FbAccessToken);
        }
        protected string URL_POST_REGISTER_PUSH(string userId, string registrationId)
        {
            // The path order is platform, then registration id, then user id.
            return string.Format("{0}users/pushRegister/{1}/{2}/{3}", BaseUrl, CurrentPlatformProvider.ToString().ToLower(), registrationId, userId);
        }

        #endregion

        #region Properties
        
        /// <summary>
        /// Reads and writes go through PlayerPrefs when KeepToken is set, so an empty string (the
        /// GetString default for a missing key) means no saved token.
        /// </summary>
        protected string Token
        {
            get
            {
                if (KeepToken)
                {
                    token = PlayerPrefs.GetString(TOKEN);
                }

                return token;
            }

            set
            {
                token = value;

                // Persisting right away lets a token from one session be used by
                // InitAfterRegisteringAsSingleInstance in the next.
                if (KeepToken)
                {
                    PlayerPrefs.SetString(TOKEN, token);
                }
            }
        }

        /// <summary>
        /// Resolved lazily and cached in memory. An authenticated Unity Social local user wins;
        /// otherwise the value saved earlier in PlayerPrefs is used, so a previous platform sign-in
        /// still counts while offline.
        /// </summary>
        protected string SocialId
        {
            get
            {
                if (string.IsNullOrEmpty(socialId))
                {
                    socialId = Social.Active != null && Social.Active.localUser != null && Social.Active.localUser.authenticated
                        ? Social.Active.localUser.id
                        : PlayerPrefs.GetString(SOCIAL_ID, null);

                    // Only a non-empty id is written back, so a missing id never overwrites a
                    // stored one.
                    if (!string.IsNullOrEmpty(socialId))
                    {
                        PlayerPrefs.SetString(SOCIAL_ID, socialId);
                    }
                }

                return socialId;
            }
        }

        /// <summary>
        /// The setter sanitizes the value, applies SetDefaults and writes it to PlayerPrefs. Every
        /// assignment therefore leaves a non-null LoggedInUser and UserData and an up-to-date
        /// cache.
        /// </summary>
        public virtual GD GameData
        {
            get
            {
                return _gameData;
            }
            set
            {
                _gameData = SanitizeGameData(value);
                SetDefaults(_gameData);
                // The cache is written with Json.NET default settings and read back in
                // LoadCachedGameData with JsonSerializerSettings.
                PlayerPrefs.SetString(GAME_DATA, JsonConvert.SerializeObject(_gameData));
            }
        }

        /// <summary>
        /// Periodic syncing is enabled only when a positive interval is configured.
        /// </summary>
        protected bool IsParseObvador { get { return ParseObvadorInterval > 0; } }

        /// <summary>
        /// The prefix doubles as the logging on-switch: an empty prefix suppresses every non-forced
        /// message.
        /// </summary>
        protected string LogPrefix { get { return LogResults ? "<color=teal>[Obvador]</color>" : string.Empty; } }

        /// <summary>
        /// In the editor the id combines machine name and OS user name, so each developer account
        /// gets its own device user; on devices Unity's unique identifier is used.
        /// </summary>
        protected string DeviceId
        {
            get
            {
                return Application.isEditor
                    ? SystemInfo.deviceName + " : " + Environment.UserName
                    : SystemInfo.deviceUniqueIdentifier;
            }
        }

        /// <summary>
        /// Built once and reused for every response parse. Missing members, nulls and default
        /// values are skipped, reference ids are preserved, and type errors go through
        /// OnJsonDeserializeError.
        /// </summary>
        public virtual JsonSerializerSettings JsonSerializerSettings
        {
            get
            {
                return jsonSerializerSettings ?? (jsonSerializerSettings = new JsonSerializerSettings
                {
                    DefaultValueHandling = DefaultValueHandling.Ignore,
                    ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
                    MissingMemberHandling = MissingMemberHandling.Ignore,
                    NullValueHandling = NullValueHandling.Ignore,
                    ObjectCreationHandling = ObjectCreationHandling.Auto,
                    PreserveReferencesHandling = PreserveReferencesHandling.All,
                    ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                    TypeNameHandling = TypeNameHandling.None, // the declared (generic) types are read; type names in the data are not honored
                    Error = OnJsonDeserializeError
                });
            }
        }
        
        /// <summary>
        /// Compared with the version returned at login; override it when the data model changes.
        /// </summary>
        public virtual int SchemaVersion { get { return 1; } }

        public bool IsLoggedIn
        {
            // All four conditions are needed: a token, data with a user, and no fetch in flight.
            // While GetGameData runs this is false even with a valid token.
            get { return !string.IsNullOrEmpty(Token) && GameData != null && GameData.LoggedInUser != null && !isWaitingForGameData; }
        }

        public bool IsLoggedInWithDevice
        {
            get
            {
                // A device provider id on the user means the account was created or linked through
                // the device login.
                return IsLoggedIn && LoggedInUser.providerIds != null && !string.IsNullOrEmpty(LoggedInUser.providerIds.device);
            }
        }

        public bool IsConnectedToFacebookEver
        {
            get
            {
                return IsLoggedIn && LoggedInUser.providerIds != null && !string.IsNullOrEmpty(LoggedInUser.providerIds.facebook);
            }
        }

        /// <summary>
        /// Fixed to Google, which sets the push and purchase URL segments and the default login
        /// provider.
        /// </summary>
        public ObvadorProvider CurrentPlatformProvider
        {
            get
            {
                return ObvadorProvider.Google;
            }
        }

        public PU LoggedInUser
        {
            // Throws when GameData is null, which happens only after Logout or before any data has
            // been loaded or fetched.
            get { return GameData.LoggedInUser; }
            private set { GameData.LoggedInUser = value; }
        }

        protected static Obvador<PU, GD, PUD> Instance
        {
            // Resolves the one shared instance of this closed generic type through UnitySingleton.
            get { return UnitySingleton.GetSynchronousCodeGeneratedInstance<Obvador<PU, GD, PUD>>(); }
        }

        #endregion

        #region Singleton Init

        /// <summary>
        /// Startup order matters: the dispatcher must be ready before any request callback, and the
        /// cache must load before IsLoggedIn is checked, since IsLoggedIn needs GameData.
        /// </summary>
        protected override void InitAfterRegisteringAsSingleInstance()
        {
            base.InitAfterRegisteringAsSingleInstance();

            // This is needed for Actions from request threads to be fired on Unity's Main Thread
            ResponseCallbackDispatcher.Instance.Init();
            // This is needed to make sure that when the user will call GameData or LoggedInUser they will not get null references
            LoadCachedGameData();

            // Push setup runs before any fetch, so that RegisterForPush can be called on the first
            // successful GetGameData.
            InitPushNotifications();

            // in case the user started the app with Saved Token - get the user's game data
            if (IsLoggedIn && AutoGetGameDataIfLoggedIn)
            {
                // Uses the saved token; a 401 here falls through to Login inside GetGameData.
                GetGameData();
            }
            // Also add convenience of auto login when in editor to get info from the server
            else if (Application.isEditor && EditorAutoLogin)
            {
                // Waits one second and checks IsLoggedIn again, so the auto-login is skipped if
                // another login finished in the meantime.
                this.WaitAndDo(1f, () =>
                {
                    if (!IsLoggedIn)
                    {
                        Log("EDITOR: Auto login..");
                        Login(ObvadorProvider.Device);
                    }
                });
            }
        }

        protected override bool DontDestroySingleton { get { return true; } }

        /// <summary>
        /// Runs on quit and also on pause, so progress reaches the server when a mobile app is
        /// backgrounded and then killed.
        /// </summary>
        protected void OnApplicationQuit()
        {
            if (IsLoggedIn && !Application.isEditor)
            {
                Log("Syncing data on app quit");
                // retry is false because there may be no time left for a delayed retry or a
                // re-login.
                SyncData(false);
            }
        }

        /// <summary>
        /// Only the transition into pause triggers a sync; resuming does nothing.
        /// </summary>
        public void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                OnApplicationQuit();
            }
        }

        #endregion

        #region Init

        protected void Log(string message, bool force = false)
        {
            // Verbose output needs LogLevel at or above Verbose and a non-empty prefix; force
            // bypasses both checks.
            if ((!string.IsNullOrEmpty(LogPrefix) && LogLevel >= LogLevel.Verbose) || force)
            {
                Debug.Log(string.Format("{0} {1}", LogPrefix, message));    
            }
        }

        /// <summary>
        /// Warnings pass at LogLevel Debug or higher.
        /// </summary>
        protected void LogWarning(string message, bool force = false)
        {
            if ((!string.IsNullOrEmpty(LogPrefix) && LogLevel >= LogLevel.Debug) || force)
            {
                Debug.LogWarning(string.Format("{0} {1}", LogPrefix, message));    
            }
        }

        /// <summary>
        /// Errors pass at LogLevel Error or higher and are printed as warnings with a red ERROR
        /// tag.
        /// </summary>
        protected void LogError(string message, bool force = false)
        {
            if ((!string.IsNullOrEmpty(LogPrefix) && LogLevel >= LogLevel.Error) || force)
            {
                Debug.LogWarning(string.Format("{0} <color=red>ERROR:</color> {1}", LogPrefix, message));    
            }
        }

        /// <summary>
        /// Restores the last saved game data without a network call, so GameData and LoggedInUser
        /// are usable right after startup. A corrupt cache is logged and left unloaded.
        /// </summary>
        protected void LoadCachedGameData()
        {
            try
            {
                var cachedGameData = PlayerPrefs.GetString(GAME_DATA);

                if (!string.IsNullOrEmpty(cachedGameData))
                {
                    // Writes the field directly instead of using the GameData setter, which avoids
                    // writing the same JSON straight back to PlayerPrefs.
                    _gameData = SanitizeGameData(JsonConvert.DeserializeObject<GD>(cachedGameData, JsonSerializerSettings));
                    SetDefaults(_gameData);
                }
            }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        /// <summary>
        /// Called before every sync so the local copy survives even if the request fails.
        /// </summary>
        protected void CacheGameData()
        {
            try
            {
                PlayerPrefs.SetString(GAME_DATA, JsonConvert.SerializeObject(GameData));
            }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        /// <summary>
        /// Ensures that the user and its UserData exist, so callers can write to
        /// LoggedInUser.UserData without null checks. On the first data that has cross promotion it
        /// also starts downloading the promotion images.
        /// </summary>
        protected virtual GD SanitizeGameData(GD gameData)
        {
            if (gameData.LoggedInUser == null)
            {
                gameData.LoggedInUser = new PU();
            }

            if (gameData.LoggedInUser.UserData == null)
            {
                gameData.LoggedInUser.UserData = new PUD();
            }

            // The null check on loadedGameImages makes the downloads happen once per instance;
            // later game data with different promotions does not reload images.
            if (gameData.CrossPromotion != null && loadedGameImages == null)
            {
                loadedGameImages = new Dictionary<string, Sprite>();
                
                foreach (var cross in gameData.CrossPromotion)
                {
                    // With several image URLs, one is picked at random per download; otherwise the
                    // single ImageUrl is used.
                    var imageUrl = cross.Value.ImageUrls == null ? cross.Value.ImageUrl : cross.Value.ImageUrls.GetRandomItem();

                    // Each finished download, including a failed one that yields a null sprite, is
                    // stored and then sent to any listeners already waiting for that game name.
                    StartCoroutine(LoadGameImage(cross.Key, imageUrl, (gameName, sprite) =>
                    {
                        // Keys come from the CrossPromotion dictionary, so each game name is added
                        // once.
                        loadedGameImages.Add(gameName, sprite);

                        if (gameImageListeners.ContainsKey(gameName))
                        {
                            gameImageListeners[gameName].NotifyListeners(sprite);
                        }
                    }));
                }
            }

            return gameData;
        }
        
        /// <summary>
        /// Coroutine that downloads one image with WWW and reports the game name with either a
        /// sprite or null.
        /// </summary>
        IEnumerator LoadGameImage(string gameName, string imageUrl, Action<string, Sprite> OnImageLoaded = null) {

            WWW image = new WWW(imageUrl);
            
            // Yielding the WWW object suspends the coroutine until the download ends, whether it
            // succeeded or failed.
            yield return image;
            
            if (OnImageLoaded != null)
            {
                if (!string.IsNullOrEmpty(image.error))
                {
                    LogError(image.error);
                
                    OnImageLoaded(gameName, null);
                }
                else
                {
                    // The sprite covers the whole texture with its pivot at the center, (0.5,
                    // 0.5).
                    OnImageLoaded(gameName, Sprite.Create(image.texture, new Rect(0, 0, image.texture.width, image.texture.height), Vector2.one * .5f));    
                }
            }
        }

        /// <summary>
        /// Hook for subclasses to fill in fields after sanitizing; it runs on cache load and on
        /// every GameData assignment.
        /// </summary>
        protected virtual void SetDefaults(GD gameData) { }

        #endregion

        #region Methods

        /// <summary>
        /// A mismatch is only logged, always forced; login continues regardless.
        /// </summary>
        private void CheckSchemaCompatability(int serverVersion)
        {
            if (serverVersion != SchemaVersion)
            {
                LogWarning(string.Format("Schema compatibility check failed, server version: {0}, client version: {1}", serverVersion, SchemaVersion), true);
            }
        }
        
        /// <summary>
        /// Runs after each completed GetGameData, so the install report and the Facebook and
        /// AppsFlyer setup are called again on every fetch. Each of those guards its own repeated
        /// setup.
        /// </summary>
        protected virtual void NotifyGameDataListeners()
        {
            Log("Notifing game data listeners...");
            // Notify anyone that is interested that the GameData is ready to be used
            gameDataListeners.NotifyListeners(GameData);

            //Report install
            AppInstall();
            
            // Init Facebook SDK
            InitFacebook();
            
            // Initialize AppsFlyer (after facebook because it uses its referrer
            InitAppsFlyer();

            // Now that we're logged in and have and updated game data - start syncing (only if set so)
            StartAutoSync();
        }

        /// <summary>
        /// Posts the login or provider action, stores the returned token, and then fetches game
        /// data. onLoggedIn runs once that data arrives, not when the login response does.
        /// </summary>
        protected void DoLogin(ObvadorProvider provider, Dictionary<string, object> parameters, Action<Exception> onError = null, ProviderAction? providerAction = null, Action onLoggedIn = null)
        {
            // The provider enum name is lowercased for the URL, for example Google becomes
            // "google".
            var pr = provider.ToString().ToLower();
            
            // A null action means a plain login.
            var action = !providerAction.HasValue ? ProviderAction.Login : providerAction.Value;
            
            var url = URL_POST_PROVIDER_ACTION(pr, action);

            Request.Post(url, parameters, Token, LogPrefix).Send(requestResponse =>
            {
                try
                {
                    // The last argument is false here as in the other parses of this file, except
                    // FacebookLoginHandler, which passes true.
                    var loginResponse = Request.ParseRequestResponse<ValdaRix.Models.LoginResponseModel>(requestResponse, JsonSerializerSettings, LogPrefix, false);
                    
                    // Setting Token also persists it when KeepToken is set, so a crash after this
                    // point still keeps the session.
                    Token = loginResponse.token;

                    CheckSchemaCompatability(loginResponse.version);
                    
                    // only a successful login waits for the game data, so a failed one leaves no listener behind
                    if (onLoggedIn != null)
                    {
                        // The one-time listener adapts the parameterless callback to the GD
                        // listener signature.
                        gameDataListeners.AddListenerWithSender(this, d => onLoggedIn(), true);
                    }

                    // The login response carries only the token and version; the user's data comes
                    // from this separate request.
                    GetGameData();
                }
                catch (HttpConflictException) // this is a special case to handle
                {
                    // A conflict response is retried with the same provider, parameters and
                    // action, and only while not logged in. A second conflict repeats this again.
                    if (!IsLoggedIn) // login again (it will regester the user this time)
                    {
                        DoLogin(provider, parameters, onError, action, onLoggedIn);
                    }
                }
                catch (Exception e)
                {
                    // Failures are logged and passed to onError; no listener was added, so
                    // onLoggedIn is not called.
                    Debug.LogException(e);
                    
                    if (onError != null)
                    {
                        onError(e);
                    }
                }
            });
        }

        /// <summary>
        /// Starts the periodic sync loop after data arrives. Without a positive interval nothing
        /// happens, and a timer already pending only produces a warning.
        /// </summary>
        protected void StartAutoSync()
        {
            if (IsParseObvador)
            {
                if (!isSyncingData)
                {
                    WaitFixedIntervalAndSyncData();
                }
                else
                {
                    LogWarning("Tried to initiate syncing process when one has already been initiated");
                }
            }
        }

        /// <summary>
        /// Sends device and app facts to AppMan as user properties; it is passed as a callback to
        /// AppMan's StartSession.
        /// </summary>
        protected virtual void ReportSystemPropertiesToAppMan()
        {
            var deviceInfo = new Dictionary<string, object>
            {
                {"version", Application.version},
                {"platform", Application.platform.ToString()},
                {"installMode", Application.installMode.ToString()},
                {"isMobilePlatform", Application.isMobilePlatform.ToString()},
                {"isConsolePlatform", Application.isConsolePlatform.ToString()}
            };
            
            // OS, model and type are left out in the editor, where they would describe the
            // developer's machine.
            if (!Application.isEditor)
            {
                deviceInfo.Add("operatingSystem", SystemInfo.operatingSystem);
                deviceInfo.Add(DEVICE_MODEL_FIELD, SystemInfo.deviceModel);
                deviceInfo.Add(DEVICE_TYPE_FIELD, SystemInfo.deviceType.ToString());
            }
            
            // The social id is included only when the platform sign-in or the PlayerPrefs cache
            // provides one.
            if (!string.IsNullOrEmpty(SocialId))
            {
                deviceInfo.Add("socialId", SocialId);
            }
            
            SetProperties(deviceInfo);
        }
        
        /// <summary>
        /// Fetches the user's game data with the current token, replaces GameData, registers for
        /// push, and then notifies listeners. The finally block decides what to do when the fetch
        /// failed.
        /// </summary>
        public void GetGameData(Action<GD> onGotGameData = null)
        {
            // While this flag is set, IsLoggedIn is false, so a Login triggered in the catch below
            // always uses the Login action, not Add.
            isWaitingForGameData = true;

            Request.Get(URL_GET_GAME_DATA, null, Token, LogPrefix).Send(requestResponse =>
            {
                var gotNewGameData = false;
                try
                {
                    // A null result, for example an empty body, keeps the current GameData and
                    // only warns.
                    var newGameData = Request.ParseRequestResponse<GD>(requestResponse, JsonSerializerSettings, LogPrefix, false);

                    if (newGameData != null)
                    {
                        gotNewGameData = true;
                        
                        // Goes through the setter, so the new data is sanitized, defaulted and
                        // cached.
                        GameData = newGameData;
                        
                        // Register for push notifications (and handle no connectivity case)
                        OneSignal.GetIdsAvailable(RegisterForPush);
                    }
                    else
                    {
                        LogWarning("Didn't get new game data");
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    // The token is cleared and Login runs without callbacks; its own GetGameData
                    // will notify listeners again later.
                    LogWarning("GetGameData: Token was invalid - Logging in again...");
                    Token = null;
                    Login();
                } 
                catch (Exception e)
                {
                    LogError(e.ToString());
                }
                finally
                {
                    // The flag is cleared before the notifications, so listeners see IsLoggedIn as
                    // true when a token is present.
                    isWaitingForGameData = false;

                    // With offline support, a failed fetch still counts as done when cached data
                    // exists, so onGotGameData and the listeners receive the cached copy.
                    if (gotNewGameData || (IsSupportedOffline && GameData != null))
                    {
                        if (onGotGameData != null)
                        {
                            onGotGameData(GameData);
                        }

                        NotifyGameDataListeners();
                    }
                    else if (!IsSupportedOffline)
                    {
                        // Reached only when nothing new arrived and offline use is not supported.
                        ShowNoConnectivityPopupMessage();
                    }
                }
            });
        }

        /// <summary>
        /// Override it to replace the default error popup shown when a fetch fails without offline
        /// support.
        /// </summary>
        protected virtual void ShowNoConnectivityPopupMessage()
        {
            PopUpMessage.Show("Error", "No internet connection.");
        }

        /// <summary>
        /// Push callback passed to OneSignal.Init. A notification whose title contains "invitation"
        /// triggers a sync, and any newly accepted Facebook invites are rewarded when that sync
        /// completes.
        /// </summary>
        protected virtual void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
        {
            Log("HandleNotification: " + JsonConvert.SerializeObject(additionalData, Formatting.None));

            if (additionalData != null)
            {
                // A notification without a title, or with a null additionalData, is only logged.
                if (additionalData.ContainsKey("title"))
                {
                    var title = (string) additionalData["title"];

                    if (!string.IsNullOrEmpty(title) && title.Contains("invitation"))
                    {
                        // The listener is registered before SyncData so that the sync it triggers
                        // is the one that invokes it.
                        RegisterAsSyncListener(this, b =>
                        {
                            // The server count minus the count already rewarded, for example 5
                            // accepted and 3 rewarded gives 2 to reward.
                            var notRewarded = LoggedInUser.facebookInvitesAccepted - LoggedInUser.UserData.RewardedFacebookInvites;
                            
                            if (notRewarded > 0)
                            {
                                // Raising the rewarded count first makes a repeated notification
                                // compute 0 and reward nothing twice.
                                LoggedInUser.UserData.RewardedFacebookInvites = LoggedInUser.facebookInvitesAccepted;
                                
                                RewardInvites(notRewarded, title + " " + message);
                            }
                        }, true); // true for one time and dispose listener
                        
                        // The sync returns the latest facebookInvitesAccepted from the server.
                        SyncData();
                    }
                }
            }
        }

        /// <summary>
        /// Empty hook, called by FacebookLoginHandler when the server names an inviter.
        /// </summary>
        protected virtual void RewardFacebookLogin(string inviterName)
        {}
        
        /// <summary>
        /// Callback of OneSignal.GetIdsAvailable; sends the OneSignal user id and push token to the
        /// backend.
        /// </summary>
        protected void RegisterForPush(string userId, string pushToken)
        {
            // An empty push token, for example with no connectivity or when permission was
            // refused, is only logged as an error.
            if (!string.IsNullOrEmpty(pushToken))
            {
                Log(string.Format("Registered for push notifications - UserId: {0}, PushToken: {1}", userId, pushToken));

                // Sent with the current token; a 401 leads to the re-login below.
                Request.Get(URL_POST_REGISTER_PUSH(userId, pushToken), null, Token, LogPrefix).Send(
                    requestResponse =>
                    {
                        try
                        {
                            var registerPushResponse = Request.ParseRequestResponse<RegisterPushResponseModel>(
                                requestResponse, JsonSerializerSettings, LogPrefix, false);
                            
                            Log("Registration result: " + registerPushResponse.success);
                        }
                        catch (UnauthorizedAccessException)
                        {
                            LogWarning("RegisterForPush: Token was invalid - Logging in again...");
                            Token = null;
                            // After the re-login's data fetch, registration is tried again with
                            // the same ids.
                            Action OnLoggedIn = () => RegisterForPush(userId, pushToken);

                            Login(null, OnLoggedIn,
                                ex => LogError("Failed to re-login: " + ex.Message));
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                    });
            }
            else
            {
                LogError("No push token was registererd");
            }
        }

        /// <summary>
        /// Schedules the next automatic sync ParseObvadorInterval seconds from now; for example
        /// with 30, the sync fires 30 seconds later and its success schedules the next one.
        /// </summary>
        protected void WaitFixedIntervalAndSyncData()
        {
            // one periodic sync is scheduled at a time; isSyncingData is cleared when it runs
            if (AutoSync && !isSyncingData)
            {
                // Set before waiting, so calls made during the delay see a timer already pending
                // and do nothing.
                isSyncingData = true;

                // The flag is cleared before SyncData runs, so the sync's success path can
                // schedule the following interval.
                this.WaitAndDo(ParseObvadorInterval, () => { isSyncingData = false; SyncData(); });
            }
        }

        /// <summary>
        /// Json.NET error handler. Type conversion errors, whose message contains "into type", are
        /// marked handled so the member keeps its default and parsing continues; other errors
        /// propagate.
        /// </summary>
        protected virtual void OnJsonDeserializeError(object sender, ErrorEventArgs e)
        {
            LogWarning("Error deserializing json object member: " + e.ErrorContext.Member);
            
            // ignore if type can't be parsed and continue
            if (e.ErrorContext.Error.Message.ToLower().Contains("into type"))
            {
                e.ErrorContext.Handled = true;
                LogWarning("Ignoring to continue with game..");
            }
        }

        /// <summary>
        /// Returns Recorded when Flurry is off, so the callers' warning checks stay quiet.
        /// </summary>
        private Analytics.EventRecordStatus ReportFlurryEvent(string eventName, object parameters = null)
        {
            if (IsFlurrySupported)
            {
                if (parameters != null)
                {
                    // Only a Dictionary<string,string> is passed through as is; any other value,
                    // including a Dictionary<string,object>, is sent as its ToString under
                    // "value", for example 5 becomes {"value":"5"}.
                    return Analytics.Flurry.Instance.LogEvent(eventName,
                        (parameters as Dictionary<string, string>) ??
                        new Dictionary<string, string>() {{"value", parameters.ToString()}});
                }
 
                else
                {
                    return Analytics.Flurry.Instance.LogEvent(eventName);
                }
            }
            else
            {
                return Analytics.EventRecordStatus.Recorded;
            }
        }

        /// <summary>
        /// Events are dropped silently until the Facebook SDK is initialized.
        /// </summary>
        private void ReportFacebookEvent(string eventName, object value = null)
        {
            // A null value sends no parameters, a Dictionary<string,object> is sent as is, and
            // anything else is wrapped under "value".
            var paramaters = value == null ? null : (value as Dictionary<string, object>) ?? new Dictionary<string, object>() { {"value", value } };

            if (FB.IsInitialized)
            {
                FB.AppEvents.LogEvent(eventName, null, paramaters);
            }
        }
        
        /// <summary>
        /// Waits for Facebook SDK init, then activates app events and deep links on real devices,
        /// and tells the backend about an existing Facebook login.
        /// </summary>
        private void InitFacebook()
        {
            FacebookHelper.Instance.RunAfterInit(() =>
            {
                // App activation and the deep link request are skipped in the editor and on
                // desktop platforms.
                if (!Application.isEditor && (Application.isMobilePlatform || Application.isConsolePlatform))
                {
                    FB.ActivateApp(); // Needed for facebook analytics
                    FB.GetDeepLink(OnFacebookDeepLink);
                }
                
                // Only users already logged in to Facebook reach the backend's Facebook handler,
                // which accepts pending invites.
                if (FB.IsLoggedIn)
                {
                    // Login through facebook in case we have some logic on backend
                    FacebookLoginHandler(FB.AccessToken);
                }
            });
        }

        /// <summary>
        /// Override it to handle a deep link differently; by default the result goes to
        /// FacebookHelper.
        /// </summary>
        protected virtual void OnFacebookDeepLink(FBResult result)
        {
            FacebookHelper.Instance.DeepLinkCallback(result);
        }

        public void InitPushNotifications()
        {
            // Needs both OneSignal ids to be configured; the flag keeps OneSignal.Init from
            // running twice.
            if (!isNotificationsInitialized &&
                !string.IsNullOrEmpty(OneSignalGameId) && !string.IsNullOrEmpty(AppGcmSenderId))
            {
                OneSignal.Init(OneSignalGameId, AppGcmSenderId, HandleNotification);

                isNotificationsInitialized = true;
            }
            else
            {
                LogWarning("OneSignal was not initialized");
            }
         }
        #endregion

        #region Public Methods

        /// <summary>
        /// Enter no provider value if you wish to login with a previous provider
        /// </summary>
        /// <param name="onLoggedIn"></param>
        /// <param name="onError"></param>
        /// <param name="provider"></param>
        public void Login(ObvadorProvider? provider = null, Action onLoggedIn = null, Action<Exception> onError = null)
        {
            // get the last parameter or current platform provider if none was given yet
            provider = provider ?? (lastLoginProvider ?? CurrentPlatformProvider);

            // save provider for later use
            lastLoginProvider = provider;

            // if we don't have a socialId this mean's we haven't connected to that provider (google for example)
            if (string.IsNullOrEmpty(SocialId))
            {
                // Without a social id, Google or Apple login cannot be done, so Device is used.
                // lastLoginProvider keeps the provider that was asked for, so a later call tries
                // it again.
                provider = ObvadorProvider.Device;
            }

            // to had an additional provider to a logged in user we need to mark the action as add
            var action = IsLoggedInWithDevice && provider != ObvadorProvider.Device ? ProviderAction.Add : ProviderAction.Login;

            // Every login sends the device identity, so the server can match the device to an
            // account.
            var parameters = new Dictionary<string, object>()
            {
                {DEVICE_ID_FIELD, DeviceId},
                {DEVICE_NAME_FIELD, SystemInfo.deviceName},
                {DEVICE_MODEL_FIELD, SystemInfo.deviceModel},
                {DEVICE_TYPE_FIELD, SystemInfo.deviceType.ToString()}
            };

            // Device logs in with the device fields only; Google and Apple also send SocialId as
            // userId. Any other provider reports NotImplementedException through onError and sends
            // no request.
            switch (provider.Value)
            {
                case ObvadorProvider.Device:
                    DoLogin(provider.Value, parameters, onError, action, onLoggedIn);
                    break;
                case (ObvadorProvider.Google):
                case (ObvadorProvider.Apple):
                    // SocialId is non-empty here, since an empty one already switched the provider
                    // to Device.
                    parameters.Add(USER_ID_FIELD, SocialId);
                    DoLogin(provider.Value, parameters, onError, action, onLoggedIn);
                    break;
                default:
                    var ex = "No login implementation for provider: " + provider;
                    LogError(ex);

                    if (onError != null)
                    {
                        onError(new NotImplementedException(ex));
                    }
                    break;
            }
        }

        /// <summary>
        /// Can be used to make something happen when we get the game data from the server
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="whatToDoWithGameData"></param>
        /// <param name="isOneTime"></param>
        public void DoWhenGotGameData(object sender, Action<GD> whatToDoWithGameData, bool isOneTime = true)
        {
            // If we already have loggedInUserData - invoke the current listener immediately
            if (GameData != null && !isWaitingForGameData)
            {
                // Runs synchronously, so callers may get the cached data from startup right away,
                // before any server fetch.
                whatToDoWithGameData(GameData);
            }
            // Otherwise - add the listener and wait for game data to arrive
            else
            {
                // Queued until the next completed GetGameData, including a fetch that fails but
                // falls back to cached data.
                gameDataListeners.AddListenerWithSender(sender, whatToDoWithGameData, isOneTime);
            }
        }

        /// <summary>
        ///  Can be used to do something when the obvador server has successfully received the game data from the app 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="onSyncComplete">Optional callback to call when synced. Has boolean value of whether we got newer data from server or not</param>
        /// <param name="isOneTimeOnly">Enter true to auto remove this listener when done</param>
        public void RegisterAsSyncListener(object sender, Action<bool> onSyncComplete, bool isOneTimeOnly = true)
        {
            // Sync listeners receive true when the server returned an updated user, and false when
            // the response held none. Failed syncs do not call them.
            syncListeneres.AddListenerWithSender(sender, onSyncComplete, isOneTimeOnly);
        }

        /// <summary>
        /// Syncs data between GameData and ServerData
        /// </summary>
        /// <param name="retry"></param>
        public void SyncData(bool retry = true)
        {
            // Without a login the call only warns, so syncs requested before login or during a
            // fetch are dropped, not queued.
            if (IsLoggedIn)
            {
                // The cache is saved first, so local progress survives a failed request.
                CacheGameData();

                // Cast only the userData portion of gameData to reduce latency,
                var userData = new
                {
                    userData = GameData.LoggedInUser.UserData
                };
                
                // and send that as the data to sync with the server
                Request.Put(URL_SET_GAME_DATA, userData, Token, LogPrefix)
                    .Send(requestResponse =>
                    {
                        try
                        {
                            // The server returns the user without trusted progress data; the local
                            // UserData is copied onto it before the swap.
                            var updatedUser =
                                Request.ParseRequestResponse<PU>(requestResponse, JsonSerializerSettings, LogPrefix, false);

                            if (updatedUser != null)
                            {
                                // Server-owned fields such as facebookInvitesAccepted come from
                                // the response, while UserData stays local, so progress made
                                // during the request is not lost.
                                updatedUser.UserData = LoggedInUser.UserData;
                                
                                // We want to replace the current data with the new server's response
                                LoggedInUser = updatedUser;
                            }

                            // Listeners such as the invitation handler run here with the updated
                            // user already in place.
                            NotifySyncDataListeners(updatedUser != null);

                            // Only a successful sync, or a failed one that will not retry,
                            // continues the periodic loop; a 401 does not.
                            WaitFixedIntervalAndSyncData();
                        }
                        catch (UnauthorizedAccessException)
                        {
                            LogWarning("SyncData: Token was invalid - logging in again...");

                            // Clearing the token also clears the stored copy when KeepToken is
                            // set.
                            Token = null;

                            if (retry)
                            {
                                // After the re-login's data fetch, the sync is tried once more
                                // with retry false, which prevents endless re-logins.
                                Action OnLoggedIn = () => SyncData(false);

                                Login(null, OnLoggedIn,
                                    ex => LogError("Failed to re-login: " + ex.Message));    
                            }
                        }
                        catch (Exception ex)
                        {
                            LogWarning("Sync error: " + ex);

                            if (retry)
                            {
                                // Any other failure is retried once after 7 seconds; the retry
                                // runs with retry false and so falls back to the periodic
                                // schedule.
                                this.WaitAndDo(7, () => SyncData(false));                                    
                            }
                            else
                            {
                                WaitFixedIntervalAndSyncData();
                            }
                        }
                    });
            }
            else
            {
                LogWarning("Tried to sync when not logged in");
            }
        }

        public void LogPurchase(string productId, Dictionary<string, string> purchaseData, Action onSuccess = null)
        {
            // purchaseData must contain "orderId" and "purchaseToken", or the indexer throws
            // before any request is sent.
            var purchaseRequest = new PurchaseRequesetModel
            {
                packageName = PackageName,
                productId = productId,
                orderId = purchaseData[PURCHASE_ORDER_ID_FIELD],
                token = purchaseData[PURCHASE_TOKEN_FIELD]
            };

            // Posts to the platform buy endpoint; onSuccess runs only when the response parses to
            // a non-null string.
            Request.Post(URL_PURCHASE_BUY, purchaseRequest, Token, LogPrefix).Send(requestResponse =>
            {
                try
                {
                    var success = Request.ParseRequestResponse<string>(requestResponse, JsonSerializerSettings, LogPrefix, false);

                    if (success != null)
                    {
                        if (onSuccess != null)
                        {
                            onSuccess();
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            });
        }

        public void FacebookLoginHandler(string fbAccessToken)
        {
            // Tells the backend about the Facebook login using the Facebook access token; the
            // current backend token authorizes the call.
            Request.Get(URL_FACEBOOK_LOGIN_HANDLER(fbAccessToken), null, Token, LogPrefix).Send(requestResponse =>
            {
                try
                {

                    // Unlike the other parses, this passes null settings and true as the last
                    // argument.
                    var response = Request.ParseRequestResponse<FacebookLoginResponse>(requestResponse, null, LogPrefix, true);
                    
                    // An inviter name in the response triggers the RewardFacebookLogin hook.
                    if (response != null && !string.IsNullOrEmpty(response.inviterName))
                    {
                        RewardFacebookLogin(response.inviterName);
                    }
                    
                    // The sync after the log line fetches the updated invite counts.
                    Log("FacebookLoginHandler OK");
                    
                    // This is a backup to make sure we accept invites
                    SyncData();
                }
                catch (UnauthorizedAccessException)
                {
                    LogWarning("FacebookLoginHandler: Token was invalid - Loggin in again...");
                    
                    Token = null;
                    
                    Login();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            });
        }

        /// <summary>
        /// Clears the in-memory session fields, so IsLoggedIn becomes false.
        /// </summary>
        public virtual void Logout()
        {
            token = null;
            _gameData = null;
            lastLoginProvider = null;
            socialId = null;

            // Deletes every PlayerPrefs key the game has stored, not only the token, social id and
            // game data keys of this class.
            PlayerPrefs.DeleteAll();
        }


        /// <summary>
        /// Can register an action to do with a game's image
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="gameName"></param>
        /// <param name="onGotGameImage"></param>
        public void DoWithGameImage(object sender, string gameName, Action<Sprite> onGotGameImage)
        {
            // check if we already have the images
            if (loadedGameImages != null && loadedGameImages.ContainsKey(gameName))
            {
                // if we do - call the action immediately
                onGotGameImage(loadedGameImages[gameName]);
            }
            else
            {
                // if not - add a listner for this game and notifiy it when we have it's image
                if (!gameImageListeners.ContainsKey(gameName))
                {
                    // The listener list for a game is created the first time someone asks for that
                    // game's image.
                    gameImageListeners.Add(gameName, new EventListenersWithSenders<Sprite>());
                }

                // One-time listener; it runs when SanitizeGameData's download for that game
                // completes, and may receive a null sprite if the download failed.
                gameImageListeners[gameName].AddListenerWithSender(sender, onGotGameImage, true);
            }
        }

        /// <summary>
        /// Shows the cross-promotion popup. On first display it builds one image item per other
        /// game after game data is available; on later displays it only resizes the existing items.
        /// In maximize mode it shows a single random game.
        /// </summary>
        public T ShowOtherGames<T>(string title = "Other games by Prirovel", string closeButtonText = "X", bool isMaximize = false, Action noGamesAction = null) where T : CrossPromotionPopUp
        {
            // The builder below runs only when the popup has no items yet, so repeated calls reuse
            // the existing content.
            var popUp = PopUpMessage.Show<T>(title, closeButtonText: closeButtonText);
            
            // only build the items once, otherwise just resize the existing ones
            if (popUp.ItemsRect.childCount == 0)
            {
                // Passing the popup as sender ties the one-time callback to it; with cached data
                // the callback runs right away.
                DoWhenGotGameData(popUp, gameData =>
                {
                    if (gameData.CrossPromotion != null)
                    {
                        // make it normal size
                        if (isMaximize)
                        {
                            popUp.Maximize();
                        }
                        else
                        {
                            popUp.RestoreToOriginalSize();
                        }
                        
                        // height of a single image
                        var popUpHeight = popUp.ParentRect.anchorMax.y - popUp.ParentRect.anchorMin.y;
                        // The items area's top anchor, used as a fraction of the popup's height.
                        var itemsHeight = popUp.ItemsRect.parent.GetComponent<RectTransform>().anchorMax.y;
                        // Item height in pixels, for example 1920 screen height x 0.8 popup anchor
                        // span x 0.5 gives 768.
                        var imageHeight = Screen.currentResolution.height * popUpHeight * itemsHeight;
                        
                        var crossPromotion = gameData.CrossPromotion;

                        // if maximize - take only a single random game
                        if (isMaximize)
                        {
                            // In maximize mode one entry is drawn at random and the loop sees only
                            // that entry.
                            var crossPromotionRandomSingle = gameData.CrossPromotion.GetRandomItem();

                            crossPromotion = new Dictionary<string, CrossPromotionGameModel>
                            {
                                {crossPromotionRandomSingle.Key, crossPromotionRandomSingle.Value}
                            };
                        }

                        foreach (var cross in crossPromotion)
                        {
                            // The game's own entry is skipped, so it never promotes itself.
                            if (cross.Key != GameName)
                            {
                                DoWithGameImage(popUp, cross.Key, sprite =>
                                {
                                    // In maximize mode only the first sprite to arrive is added;
                                    // in list mode every game gets an item.
                                    if (!(isMaximize && popUp.ItemsRect.childCount > 0))
                                    {
                                        // the item opens the store of this platform when clicked
                                        popUp.AddGameImage(cross.Key, CurrentPlatformProvider == ObvadorProvider.Apple ? cross.Value.AppStoreUrl : cross.Value.PlayStoreUrl, imageHeight, sprite, isMaximize);
                                    }
                                });
                            }
                        }

                        // The scroll content is sized for one slot fewer than the entries, for
                        // example 4 entries with 768-pixel items gives 3 x 768 = 2304.
                        popUp.ItemsRect.sizeDelta = Vector2.up * imageHeight * (gameData.CrossPromotion.Count - 1);

                        // Start at top of the scroll
                        popUp.ScrollRect.verticalNormalizedPosition = 1;

                        // Make scrollview to nearest item
                        popUp.ScrollRect.AddListener(EventTriggerType.Scroll, b => popUp.SnapToPosition());
                    }
                    // no game to show 
                    else if (noGamesAction != null)
                    {
                        noGamesAction();
                    }
                }, true);
            }
            else
            {
                if (isMaximize)
                {
                    popUp.Maximize();
                }
                else
                {
                    popUp.RestoreToOriginalSize();
                }

                foreach (var item in popUp.ItemsRect.GetComponentsInChildren<RectTransform>())
                {
                    if (isMaximize)
                    {
                        item.Maximize();
                    }
                    else
                    {
                        popUp.RestoreOriginalImageSize(item);
                    }
                }
            }
            
            return popUp;
        }

        /// <summary>
        /// Hook for granting invite rewards; the default only syncs, which saves the raised
        /// RewardedFacebookInvites count to the server.
        /// </summary>
        public virtual void RewardInvites(int unRewardedInvites, string message = null)
        {
            SyncData();
        }
        
        /// <summary>
        /// Configures AppsFlyer and starts the analytics session once a referrer arrives; without a
        /// dev key, or in the editor, the session starts at once without a referrer.
        /// </summary>
        protected void InitAppsFlyer()
        {
            if (!string.IsNullOrEmpty(AppsFlyerDevKey) && !Application.isEditor)
            {
                // this runs on every game data fetch: the handlers are added only the first time
                if (!isAppsFlyerSubscribed)
                {
                    // Set before subscribing, so later game data fetches do not add the handlers a
                    // second time.
                    isAppsFlyerSubscribed = true;

                    // The session starts from the referrer callback, so AppMan and Flurry get the
                    // install referrer.
                    AppsFlyerTrackerCallbacks.Instance.OnGotReferrer += StartSession;
                    
                    AppsFlyerTrackerCallbacks.Instance.OnGotDataError += error => LogError(error);
                    
                    AppsFlyerTrackerCallbacks.Instance.OnGotAttribution += attribution => Log("Attribution: " + attribution);
                    
                    AppsFlyerTrackerCallbacks.Instance.OnGotAttributionError += error => LogError(error);
                }

                // These setup calls run again on each fetch; only the event subscriptions above
                // are guarded.
                AppsFlyer.setAppsFlyerKey(AppsFlyerDevKey);
                AppsFlyer.setCurrencyCode("USD");
                AppsFlyer.setIsDebug(true);
                AppsFlyer.loadConversionData(AppsFlyerTrackerCallbacks.Instance.name, "didReceiveConversionData");
                AppsFlyer.trackAppLaunch();
            }
            else
            {
                // StartSession accepts a null referrer.
                StartSession(null);
            }
        }
        
        /// <summary>
        /// Starts the AppMan session for the logged-in user and, when configured, the Flurry
        /// session. Requires LoggedInUser, which GameData provides after a fetch.
        /// </summary>
        public void StartSession(ReferrerModel referrer)
        {
            // The same gate is used by all reporting methods below: release builds always report,
            // development builds only when ReportEventsInDevelopmentBuild is set.
            if (!Debug.isDebugBuild || ReportEventsInDevelopmentBuild)
            {
                Log("StartSession");

                // ReportSystemPropertiesToAppMan is handed over as a callback for AppMan to
                // invoke.
                AppManAPI.Instance.StartSession(AppManApiKey, LoggedInUser._id, referrer, ReportSystemPropertiesToAppMan);

                if (IsFlurrySupported)
                {
                    Analytics.Flurry.Instance.StartSession(FlurryiOSKey, FlurryAndroidKey);
                    Analytics.Flurry.Instance.LogAppVersion(Application.version);
                    Analytics.Flurry.Instance.LogUserID(LoggedInUser._id);
                }
                else
                {
                    LogWarning("No Flurry api key");
                }
            }
        }
        
        /// <summary>
        /// Reports the install with the device id, and maps this class's LogLevel onto Flurry's log
        /// levels.
        /// </summary>
        public void AppInstall()
        {
            if (!Debug.isDebugBuild || ReportEventsInDevelopmentBuild)
            {
                if (!string.IsNullOrEmpty(AppManApiKey))
                {
                    AppManAPI.Instance.AppInstall(AppManApiKey, DeviceId);
                }
                
                if (IsFlurrySupported)
                {
                    // Error maps to CriticalOnly, Debug to Debug and Verbose to All.
                    switch (LogLevel)
                    {
                        case LogLevel.Error:
                            Analytics.Flurry.Instance.SetLogLevel(Analytics.LogLevel.CriticalOnly);
                            break;
                        case LogLevel.Debug:
                            Analytics.Flurry.Instance.SetLogLevel(Analytics.LogLevel.Debug);
                            break;
                        case LogLevel.Verbose:
                            Analytics.Flurry.Instance.SetLogLevel(Analytics.LogLevel.All);
                            break;
                        // Any other level turns Flurry logging off.
                        default:
                            Analytics.Flurry.Instance.SetLogLevel(Analytics.LogLevel.None);
                            break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Sends one event to AppMan, Facebook and, when configured, Flurry with the same name and
        /// value.
        /// </summary>
        public virtual void ReportEvent(string eventName, object value = null)
        {
            if (!Debug.isDebugBuild || ReportEventsInDevelopmentBuild)
            {
                Log("ReportEvent: " + eventName + " - " + value);
                
                AppManAPI.Instance.ReportEvent(eventName, value);
                ReportFacebookEvent(eventName, value);
                
                if (IsFlurrySupported)
                {
                    var flurryTreport = ReportFlurryEvent(eventName, value);
                    
                    // Only a Flurry result other than Recorded is logged, and as a warning.
                    if (flurryTreport != Analytics.EventRecordStatus.Recorded)
                    {
                        LogWarning(string.Format("Flurry evnt '{0}': {1}", eventName, flurryTreport));
                    }
                }
            }
        }

        /// <summary>
        /// Logs the checkpoint as a Facebook event and as a OneSignal tag with the value "True", so
        /// pushes can target players who passed it.
        /// </summary>
        public virtual void ReportProgress(string checkpointName)
        {
            if (!Debug.isDebugBuild || ReportEventsInDevelopmentBuild)
            {
                ReportFacebookEvent(checkpointName, null);

                // true.ToString() yields "True".
                OneSignal.SendTag(checkpointName, true.ToString());
            }
        }
        
        /// <summary>
        /// Sends the batch to AppMan in one call, but to Flurry as one event per entry; Facebook
        /// gets no events here.
        /// </summary>
        public virtual void ReportEvents(Dictionary<string, object> events)
        {
            if (!Debug.isDebugBuild || ReportEventsInDevelopmentBuild)
            {
                Log("ReportEvents");

                AppManAPI.Instance.ReportEvents(events);

                // Each Flurry value goes through ReportFlurryEvent's wrapping, so a non-string
                // value becomes {"value": value.ToString()}.
                if (IsFlurrySupported)
                {
                    foreach (var e in events)
                    {
                        var flurryTreport = ReportFlurryEvent(e.Key, e.Value);
                        
                        if (flurryTreport != Analytics.EventRecordStatus.Recorded)
                        {
                            LogWarning(string.Format("Flurry evnt '{0}': {1}", e.Key, flurryTreport));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The set and overwrite methods below only forward to AppMan under the build gate.
        /// </summary>
        public void SetProperty(string propertyName, string value)
        {
            if (!Debug.isDebugBuild || ReportEventsInDevelopmentBuild)
            {
                Log("SetProperty: " + propertyName + " - " + value);
                
                AppManAPI.Instance.SetProperty(propertyName, value);
            }
        }

        public void SetProperties(Dictionary<string, object> properties)
        {
            if (!Debug.isDebugBuild || ReportEventsInDevelopmentBuild)
            {
                Log("SetProperties");

                AppManAPI.Instance.SetProperties(properties);
            }
        }

        public void OverwriteProperty(string propertyName, string value)
        {
            if (!Debug.isDebugBuild || ReportEventsInDevelopmentBuild)
            {
                Log("OverwriteProperty: " + propertyName + " - " + value);

                AppManAPI.Instance.OverwriteProperty(propertyName, value);
            }
        }

        public void OverwriteProperties(Dictionary<string, object> properties)
        {
            if (!Debug.isDebugBuild || ReportEventsInDevelopmentBuild)
            {
                Log("OverwriteProperties");

                AppManAPI.Instance.OverwriteProperties(properties);
            }
        }

        public void SetReferrer(string referrer)
        {
            if (!Debug.isDebugBuild || ReportEventsInDevelopmentBuild)
            {
                Log("SetReferrer: " + referrer);

                AppManAPI.Instance.SetReferrer(referrer);
            }
        }

        /// <summary>
        /// Only market purchases are forwarded, with their price and currency; items bought another
        /// way are only logged.
        /// </summary>
        public void ReportPurchase(PurchasableVirtualItem item)
        {
            if (!Debug.isDebugBuild || ReportEventsInDevelopmentBuild)
            {
                Log("ReportPurchase: " + item.ItemId);

                var marketPurchase = item.PurchaseType as PurchaseWithMarket;

                if (marketPurchase != null)
                {
                    ReportPurchase(item.ItemId, marketPurchase.GetPriceAmount(), marketPurchase.MarketItem.MarketCurrencyCode);
                }
            }
        }

        /// <summary>
        /// Reports a purchase to the event stream, AppMan, OneSignal and Facebook with one price
        /// and currency.
        /// </summary>
        public void ReportPurchase(string sku, float price, string eCurrency)
        {
            if (!Debug.isDebugBuild || ReportEventsInDevelopmentBuild)
            {
                Log("ReportPurchase: " + sku);

                // Also recorded as a regular event, for example sku "coins_100" becomes
                // "Purchased_coins_100", which goes through ReportEvent's own build check.
                ReportEvent("Purchased_" + sku);
                    
                AppManAPI.Instance.ReportPurchase(sku, price, eCurrency);

                OneSignal.SendPurchase(price);

                FB.AppEvents.LogPurchase(price, eCurrency, new Dictionary<string, object> {{"sku", sku}});
            }
        }

        /// <summary>
        /// Stores a loaded sprite and notifies that game's listeners, the same steps as the
        /// download callback in SanitizeGameData. Dictionary.Add throws if the name was already
        /// stored, and loadedGameImages must be non-null.
        /// </summary>
        void ProcessLoadedGameData(string gameName, Sprite sprite)
        {
            loadedGameImages.Add(gameName, sprite);
            
            if (gameImageListeners.ContainsKey(gameName))
            {
                gameImageListeners[gameName].NotifyListeners(sprite);
            }
        }

        #endregion
    }
}
