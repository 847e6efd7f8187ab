/*
 * Client for an analytics server, kept as a singleton. StartSession validates and caches the API
 * key, user id and referrer, then posts for a user token. Every reporting call posts with that
 * token; without one it asks RetryToStartSessionWithCachedData to request a new token from the
 * cached values and replays itself once the token arrives, and before any StartSession the call is
 * dropped. AppInstall is separate: it needs no token and is not sent again once a PlayerPrefs
 * marker exists. All requests are asynchronous, their failures are only logged, and logging
 * happens only while LogResults is set.
 */
namespace ValdaRix.AppMan
{
    using Enums;
    using HTTP;
    using Models;
    using Newtonsoft.Json;
    using ValdaRix.Models;
    using Singletons;
    using System;
    using System.Linq;
    using UnityEngine;
    /// <summary>
    /// Token response; StartSession reads its token from the parsed body.
    /// </summary>
    internal class UserTokenResponseModel
    {
        public string token;
        public bool isNew;

        public UserTokenResponseModel(string token, bool isNew)
        {
            this.token  = token;
            this.isNew = isNew;
        }
    }

    public class AppManAPI : CodeGeneratedSingleton
    {
        /// <summary>
        /// PlayerPrefs key whose mere presence marks the install as reported.
        /// </summary>
        protected const String APP_INSTALL = "appman_app_install";

        /// <summary>
        /// Session token from StartSession; empty or null means calls must first restart the
        /// session.
        /// </summary>
        string token;

        JsonSerializerSettings jsonSerializerSettings;
        string cachedAppManApiKey;
        string cachedUserId;
        ReferrerModel cachedReferrer;
        bool isInitialized;
        /// <summary>
        /// Null until first read, then caches whether the PlayerPrefs key exists so PlayerPrefs is
        /// queried once.
        /// </summary>
        bool? didReportAppInstall;
        /// <summary>
        /// True while an install POST is in flight, so repeated AppInstall calls send no duplicate.
        /// </summary>
        bool isCallingReportInstall;
        public bool LogResults = false;
        public string EditorUrlOverride;

        /// <summary>
        /// Paths below are appended without a separator, so an EditorUrlOverride needs its trailing
        /// slash; e.g. override "X/" gives "X/users/public/install".
        /// </summary>
        string APPMAN_SERVER_URL
        {
            get
            {
                return !String.IsNullOrEmpty(EditorUrlOverride) ? EditorUrlOverride : "http://analytics.example/";
            }
        }

        string APPMAN_APP_INSTALL { get { return APPMAN_SERVER_URL + "users/public/install"; } }
        string APPMAN_GET_USER_TOKEN { get { return APPMAN_SERVER_URL + "users/public/token"; } }
        string APPMAN_REPORT_PURCHASE { get { return APPMAN_SERVER_URL + "users/purchase"; } }
        string APPMAN_SET_PROPERTIES { get { return APPMAN_SERVER_URL + "users/batch/set"; } }
        string APPMAN_OVERWRITE_PROPERTIES { get { return APPMAN_SERVER_URL + "users/batch/overwrite"; } }
        string APPMAN_REPORT_EVENTS { get { return APPMAN_SERVER_URL + "users/batch/report"; } }
        /// <summary>
        /// Event, property and referrer names go straight into the path with no escaping here.
        /// </summary>
        string APPMAN_REPORT_EVENT(string eventName)
        {
            return APPMAN_SERVER_URL + "users/report/" + eventName;
        }
        string APPMAN_SET_PROPERTY(string propName)
        {
            return APPMAN_SERVER_URL + "users/set/" + propName;
        }
        string APPMAN_OVERWRITE_PROPERTY(string propName)
        {
            return APPMAN_SERVER_URL + "users/overwrite/" + propName;
        }
        string APPMAN_SET_REFERRER(string referrer)
        {
            return APPMAN_SERVER_URL + "users/referrer/" + referrer;
        }

        /// <summary>
        /// HasToken is the gate every reporting call checks; a session whose token is an empty
        /// string counts as no session.
        /// </summary>
        protected bool HasToken { get { return !String.IsNullOrEmpty(token); } }
        protected override bool DontDestroySingleton { get { return true; } }
        /// <summary>
        /// Built on first access and reused; only the token response parse passes these settings,
        /// other parses pass null.
        /// </summary>
        protected virtual JsonSerializerSettings JsonSerializerSettings
        {
            get
            {
                return jsonSerializerSettings = jsonSerializerSettings ?? new JsonSerializerSettings()
                {
                    DefaultValueHandling          = DefaultValueHandling.Ignore,
                    ConstructorHandling           = ConstructorHandling.AllowNonPublicDefaultConstructor,
                    MissingMemberHandling         = MissingMemberHandling.Ignore,
                    NullValueHandling             = NullValueHandling.Ignore,
                    ObjectCreationHandling        = ObjectCreationHandling.Auto,
                    PreserveReferencesHandling    = PreserveReferencesHandling.All,
                    ReferenceLoopHandling         = ReferenceLoopHandling.Ignore,
                    TypeNameHandling              = TypeNameHandling.None
                };
            }
        }

        /// <summary>
        /// Empty unless LogResults is set, and the Log helpers below print nothing when it is
        /// empty, so errors stay silent by default too.
        /// </summary>
        protected string LogPrefix
        {
            get { return !LogResults ? String.Empty: "<color=olive>[AppMan]</color>"; }
        }
        /// <summary>
        /// Reading falls back to PlayerPrefs only once; writing updates the cache and sets or
        /// deletes the key, so setting false lets AppInstall report again.
        /// </summary>
        protected bool DidReportAppInstall
        {
            get
            {
                if (!didReportAppInstall.HasValue)
                {
                    didReportAppInstall = PlayerPrefs.HasKey(APP_INSTALL);
                }
                return didReportAppInstall.Value;
            }

            set
            {
                didReportAppInstall = value;
                if (value)
                {
                    // The stored number is never read; the getter only checks that the key exists.
                    PlayerPrefs.SetInt(APP_INSTALL, 7);
                }
                else
                {
                    PlayerPrefs.DeleteKey(APP_INSTALL);
                }
            }
        }

        static public AppManAPI Instance { get { return GetSynchronousCodeGeneratedInstance<AppManAPI>(); } }

        protected void Log(string message)
        {
            if (!String.IsNullOrEmpty(LogPrefix))
            {
                Debug.Log(String.Format("{0} {1}", LogPrefix, message));
            }
        }

        protected void LogWarning(string message)
        {
            if (!String.IsNullOrEmpty(LogPrefix))
            {
                Debug.LogWarning(String.Format("{0} {1}", LogPrefix, message));
            }
        }

        protected void LogError(string message)
        {
            if (!String.IsNullOrEmpty(LogPrefix))
            {
                Debug.LogError(String.Format("{0} {1}", LogPrefix, message));
            }
        }

        /// <summary>
        /// Re-runs StartSession with the cached key, user id and referrer, passing the caller's
        /// replay action. It does nothing until StartSession has once passed its argument checks,
        /// or when the cache is incomplete. Every call made without a token triggers its own token
        /// request.
        /// </summary>
        void RetryToStartSessionWithCachedData(Action onSessionStarted)
        {
            if (isInitialized)
            {
                Log("Retry Start Sessions");
                if (!String.IsNullOrEmpty(cachedAppManApiKey) && !String.IsNullOrEmpty(cachedUserId))
                {
                    StartSession(cachedAppManApiKey, cachedUserId, cachedReferrer, onSessionStarted);
                }
            }
        }

        /// <summary>
        /// Sends the install report at most once at a time and not again after success; unlike the
        /// other calls it needs no session token.
        /// </summary>
        public void AppInstall(string appManApiKey, string deviceId)
        {
            if (!isCallingReportInstall && !DidReportAppInstall)
            {
                isCallingReportInstall = true;
                // Posted with a null token; this request does not depend on StartSession.
                Request.Post(APPMAN_APP_INSTALL, new AppInstallModel(appManApiKey, deviceId), null, LogPrefix).Send((requestResponse) =>
                {
                    try
                    {
                        Request.ParseRequestResponse<object>(requestResponse, null, LogPrefix, true);
                        // Both flags are set only after the response parses without throwing.
                        DidReportAppInstall = true;
                        isCallingReportInstall = false;
                    }
                    catch (Exception e)
                    {
                        // not marked, so a later call reports the install again
                        isCallingReportInstall = false;
                        LogWarning(e.ToString());
                    }
                });
            }
        }

        /// <summary>
        /// Returns early, without caching anything, when the key or user id is empty. Otherwise it
        /// caches both plus the referrer before the request, so the retry path can reuse them even
        /// if this request fails.
        /// </summary>
        public void StartSession(string appManApiKey, string userId, ReferrerModel referrer, Action onSessionsStarted = null)
        {
            if (String.IsNullOrEmpty(appManApiKey))
            {
                LogError("Missing appManApiKey");
                return;
            }
            if (String.IsNullOrEmpty(userId))
            {
                LogError("Missing userId");
                return;
            }

            cachedAppManApiKey = appManApiKey;
            cachedUserId = userId;
            cachedReferrer = referrer;
            isInitialized = true;

            // The referrer may be null; it is passed through unchecked in the token request body.
            Request.Post(APPMAN_GET_USER_TOKEN, new UserTokenRequestModel(appManApiKey, userId, referrer), null, LogPrefix).Send((requestResponse) =>
            {
                try
                {
                    // A failed parse throws before the callback, so replayed calls waiting on this
                    // session are dropped and only a warning is logged.
                    token = Request.ParseRequestResponse<UserTokenResponseModel>(requestResponse, JsonSerializerSettings, LogPrefix, false).token;
                    if (onSessionsStarted != null)
                    {
                        onSessionsStarted();
                    }
                }
                catch (Exception e)
                {
                    LogWarning(e.ToString());
                }
            });
        }

        public void ReportEvent(string eventName, object value = null)
        {
            if (HasToken)
            {
                // A null value sends a null body; otherwise the value's ToString is sent, e.g. 5
                // becomes "5".
                Request.Post(APPMAN_REPORT_EVENT(eventName), value == null ? null : new EventValueModel(value.ToString()), token, LogPrefix).Send((requestResponse) =>
                {
                    try
                    {
                        Request.ParseRequestResponse<object>(requestResponse, null, LogPrefix, true);
                    }
                    catch (Exception e)
                    {
                        LogWarning(e.ToString());
                    }
                });
            }
            else
            {
                // Replays with the same arguments once a new token arrives.
                RetryToStartSessionWithCachedData(() => ReportEvent(eventName, value));
            }
        }

        public void ReportEvents(System.Collections.Generic.Dictionary<string, object> events)
        {
            // A null or empty dictionary sends nothing and only warns.
            if (events != null && events.Count > 0)
            {
                if (HasToken)
                {
                    // Reshapes each entry into an sku/value object, e.g. {"level": 3} becomes [{
                    // sku = "level", value = 3 }].
                    var jsonReady = events.Select(pair => new { sku = pair.Key, value = pair.Value }).ToArray();
                    Request.Post(APPMAN_REPORT_EVENTS, jsonReady, token, LogPrefix).Send((requestResponse) =>
                    {
                        try
                        {
                            Request.ParseRequestResponse<object>(requestResponse, null, LogPrefix, true);
                        }
                        catch (Exception e)
                        {
                            LogWarning(e.ToString());
                        }
                    });
                }
                else
                {
                    RetryToStartSessionWithCachedData(() => ReportEvents(events));
                }
            }
            else
            {
                LogWarning("No events were sent");
            }
        }

        public void SetProperty(string propertyName, string value)
        {
            if (HasToken)
            {
                Request.Post(APPMAN_SET_PROPERTY(propertyName), new SetPropertyValueModel(value), token, LogPrefix).Send((requestResponse) =>
                {
                    try
                    {
                        Request.ParseRequestResponse<object>(requestResponse, null, LogPrefix, true);
                    }
                    catch (Exception e)
                    {
                        LogWarning(e.ToString());
                    }
                });
            }
            else
            {
                RetryToStartSessionWithCachedData(() => SetProperty(propertyName, value));
            }
        }

        public void SetProperties(System.Collections.Generic.Dictionary<string, object> properties)
        {
            if (properties != null && properties.Count > 0)
            {
                if (HasToken)
                {
                    // Unlike ReportEvents, the dictionary is posted as is, without reshaping.
                    Request.Post(APPMAN_SET_PROPERTIES, properties, token, LogPrefix).Send((requestResponse) =>
                    {
                        try
                        {
                            Request.ParseRequestResponse<object>(requestResponse, null, LogPrefix, true);
                        }
                        catch (Exception e)
                        {
                            LogWarning(e.ToString());
                        }
                    });
                }
                else
                {
                    // Retry only runs for a non-empty dictionary, since the emptiness check comes
                    // first.
                    RetryToStartSessionWithCachedData(() => SetProperties(properties));
                }
            }
            else
            {
                LogWarning("No properties were sent");
            }
        }

        public void OverwriteProperty(string propertyName, string value)
        {
            if (HasToken)
            {
                // Shares SetPropertyValueModel with SetProperty; only the endpoint differs.
                Request.Post(APPMAN_OVERWRITE_PROPERTY(propertyName), new SetPropertyValueModel(value), token, LogPrefix).Send((requestResponse) =>
                {
                    try
                    {
                        Request.ParseRequestResponse<object>(requestResponse, null, LogPrefix, true);
                    }
                    catch (Exception e)
                    {
                        LogWarning(e.ToString());
                    }
                });
            }
            else
            {
                RetryToStartSessionWithCachedData(() => OverwriteProperty(propertyName, value));
            }
        }

        public void OverwriteProperties(System.Collections.Generic.Dictionary<string, object> properties)
        {
            // No emptiness check here: with a token, a null or empty dictionary is posted as
            // given.
            if (HasToken)
            {
                Request.Post(APPMAN_OVERWRITE_PROPERTIES, properties, token, LogPrefix).Send((requestResponse) =>
                {
                    try
                    {
                        Request.ParseRequestResponse<object>(requestResponse, null, LogPrefix, true);
                    }
                    catch (Exception e)
                    {
                        LogWarning(e.ToString());
                    }
                });
            }
            else
            {
                RetryToStartSessionWithCachedData(() => OverwriteProperties(properties));
            }
        }

        public void SetReferrer(string referrer)
        {
            if (HasToken)
            {
                // The only GET call; the referrer travels in the path rather than in a body.
                Request.Get(APPMAN_SET_REFERRER(referrer), null, token, LogPrefix).Send((requestResponse) =>
                {
                    try
                    {
                        Request.ParseRequestResponse<object>(requestResponse, null, LogPrefix, true);
                    }
                    catch (Exception e)
                    {
                        LogWarning(e.ToString());
                    }
                });
            }
            else
            {
                RetryToStartSessionWithCachedData(() => SetReferrer(referrer));
            }
        }

        public void ReportPurchase(string sku, float price, ECurrency eCurrency)
        {
            // Sends the enum member name as the currency string.
            ReportPurchase(sku, price, eCurrency.ToString());
        }

        /// <summary>
        /// Currency is sent as a free string, so callers may pass codes outside ECurrency.
        /// </summary>
        public void ReportPurchase(string sku, float price, string eCurrency)
        {
            if (HasToken)
            {
                Request.Post(APPMAN_REPORT_PURCHASE, new ReportPurchaseRequestModel(sku, price, eCurrency), token, LogPrefix).Send((requestResponse) =>
                {
                    try
                    {
                        Request.ParseRequestResponse<object>(requestResponse, null, LogPrefix, true);
                    }
                    catch (Exception e)
                    {
                        LogWarning(e.ToString());
                    }
                });
            }
            else
            {
                // Replays through this string overload, since eCurrency is already a string here.
                RetryToStartSessionWithCachedData(() => ReportPurchase(sku, price, eCurrency));
            }
        }
    }
}
