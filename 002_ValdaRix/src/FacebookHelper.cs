/*
 * Wraps the Facebook SDK for a Unity game behind a lazily created shared instance. Callers queue
 * one action through RunAfterInit or RunAfterLogin, and CallFBInit and CallFBLogin chain SDK
 * initialization and then login before running it. Init should be called first, because it
 * supplies the permission string given to FB.Login and the app token used by graph queries and
 * deep-link lookups. Boolean flags shared across the methods keep repeated calls from starting a
 * second FB.Init or FB.Login while one is pending. The remaining methods post screenshots, Open
 * Graph stories and objects, fetch and cache the app's Open Graph objects, open the feed dialog
 * and read request ids from deep links.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Facebook;
using Facebook.MiniJSON;
using Newtonsoft.Json;

/// <summary>
/// Holds all SDK state in instance fields, so every caller that goes through Instance shares one
/// set of flags, queued actions and cached objects.
/// </summary>
class FacebookHelper
{
    /// <summary>
    /// Query key searched for in deep-link URLs by DeepLinkCallback.
    /// </summary>
    const string FB_REQUEST_IDS = "request_ids";
    /// <summary>
    /// Serves both as the Open Graph object type fetched by PublishLevelCompleteStory and as the
    /// story property that carries the matched object's id.
    /// </summary>
    const string FB_GRAPH_OBJECT_TYPE = "level";
    /// <summary>
    /// Name of the custom property whose value is compared with the requested level number.
    /// </summary>
    const string FB_GRAPH_OBJECT_FIELD = "[FIELD_NAME]";
    const string FB_GRAPH_OBJECT_ID = "id";
    /// <summary>
    /// Objects whose value under this key parses as true get no story.
    /// </summary>
    const string FB_GRAPH_OBJECT_IS_SCRAPED = "is_scraped";
    const string FB_GRAPH_ACTION = "[ACTION_NAME]";
    /// <summary>
    /// Key for the object list in graph responses, for each object's custom properties, and for
    /// where CreateObject nests extraProps.
    /// </summary>
    const string FB_OBJECT_DATA = "data";
    const string FB_EXPLICIT_SHARE = "fb:explicitly_shared";

    public static FacebookHelper Instance
    {
        get
        {
            // Creates the instance on first access. The constructor is public, so any other
            // instance created with it keeps separate flags and callbacks.
            return instance ?? (instance = new FacebookHelper());
        }
    }

    public FacebookHelper() {}


    // ---------------------------------------------------------------------------

    #region Private Methods

    void CallFBInit()
    {
        // Three outcomes: the first call starts FB.Init; calls made while it is pending only log
        // and rely on OnInitComplete to run the queued action; calls made after init run the
        // queued action at once.
        if (!isInitialized)
        {
            if (!isInitializing)
            {
                isInitializing = true;
                FB.Init(OnInitComplete);
            }
            // else we're in the middle of initializing - no need to call FB.Init again
            else
            {
                Debug.Log("CallFBInit: Already initializing.. just wait");
            }
        }
        else if (OnInitCompleteEvent != null)
        {
            // Unlike OnInitComplete, this path leaves the action stored, so a later call that
            // finds init done runs it again.
            OnInitCompleteEvent();
        }
    }

    void CallFBLogin()
    {
        Debug.Log("CallFBLogin");
        if (!isLoggedIn)
        {
            if (!isInitialized)
            {
                Debug.Log("CallFBLogin: Haven't initialized yet - doing it now");
                // Replaces any action queued through RunAfterInit, so that init completion
                // re-enters this method and then reaches FB.Login.
                OnInitCompleteEvent = CallFBLogin;

                CallFBInit();
            }
            // else we're already trying to login - no need to call login again
            else if (!isLoggingIn)
            {
                isLoggingIn = true;
                FB.Login(loginPermissions, LoginCallback);
            }
            else
            {
                Debug.Log("CallFBLogin: Already logging in.. just wait");
            }
        }
        else if (OnLoginCompleteEvent != null)
        {
            // Already logged in: the login action runs immediately and stays stored.
            OnLoginCompleteEvent();
        }
    }

    /// <summary>
    /// Callback handed to FB.Init. The flags are set before the queued action runs, so an action
    /// that is CallFBLogin sees isInitialized as true and goes on to FB.Login instead of starting
    /// init again.
    /// </summary>
    void OnInitComplete()
    {
        isInitializing = false;
        isInitialized = true;

        if (OnInitCompleteEvent != null)
        {
            OnInitCompleteEvent();
            OnInitCompleteEvent = null;
        }
    }

    /// <summary>
    /// Only logs the granted permissions; nothing else reads the result.
    /// </summary>
    void CheckForPermissions()
    {
        FB.API("/me/permissions", HttpMethod.GET, response =>
        {
            Debug.Log("Permissions: " + response.Text);
        });
    }

    /// <summary>
    /// Clears isLoggingIn in every case so that a later CallFBLogin can retry after an error or a
    /// cancel. In those cases the queued action stays stored until a later successful login or the
    /// next RunAfterLogin.
    /// </summary>
    void LoginCallback(FBResult result)
    {
        isLoggingIn = false;
        if (result.Error != null)
        {
            Debug.LogError("Error Response:\n" + result.Error);
        }
        else if (!FB.IsLoggedIn)
        {
            Debug.LogWarning("Login cancelled by Player");
        }
        else
        {
            Debug.Log("Login was successful!");
            isLoggedIn = true;

            if (OnLoginCompleteEvent != null)
            {
                // The permissions request is sent only when an action is waiting.
                CheckForPermissions();
                OnLoginCompleteEvent();
                OnLoginCompleteEvent = null;
            }
        }
    }

    /// <summary>
    /// Coroutine, so it needs a MonoBehaviour to run it; ScreenShot supplies one.
    /// </summary>
    IEnumerator TakeScreenshot(string message, System.Action onSucess = null, System.Action onCancel = null, System.Action<string> onError = null)
    {
        // Waits until the frame has finished rendering, so that ReadPixels captures the completed
        // image.
        yield return new WaitForEndOfFrame();

        var width = Screen.width;
        var height = Screen.height;
        var tex = new Texture2D(width, height, TextureFormat.ARGB32, false);
        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        byte[] screenshot = tex.EncodeToPNG();
        // Texture2D is a native Unity object that garbage collection does not free, so it is
        // destroyed once the PNG bytes are taken.
        UnityEngine.Object.Destroy(tex);

        var wwwForm = new WWWForm();
        wwwForm.AddBinaryData("image", screenshot, "screenshot.png");
        wwwForm.AddField("message", message);

        // The upload result is sorted into success, cancel or error by WrapApiCallback.
        FB.API("me/photos", HttpMethod.POST, (result) => WrapApiCallback(result, onSucess, onCancel, onError), wwwForm);
    }

    /// <summary>
    /// Wraps the API call callback, provides separted canceled and error handling
    /// </summary>
    protected void WrapApiCallback(FBResult result, System.Action onSucess = null, System.Action onCancel = null, System.Action<string> onError = null)
    {
        // An Error value that is not null, including an empty one, goes to onError. A body that
        // deserializes to a dictionary with a "cancelled" key goes to onCancel whatever the key's
        // value. Any other dictionary goes to onSucess. A body that doesn't come back as a
        // dictionary calls onError with string.Empty.
        if (result.Error != null)
        {
            Debug.LogError("Facebook response: ERROR - " + result.Error);

            if (onError != null)
            {
                onError(result.Error);
            }
        }
        else
        {
            var resultData = Json.Deserialize(result.Text) as Dictionary<string, object>;
            Debug.Log("Facebook response: " + result.Text);
            if (resultData != null)
            {
                object objectId = null;
                if (resultData.TryGetValue("cancelled", out objectId))
                {
                    Debug.Log("Facebook response: cancelled");
                    if (onCancel != null)
                    {
                        onCancel();
                    }
                }
                else
                {
                    if (onSucess != null)
                    {
                        onSucess();
                    }
                }
            }
            else
            {
                Debug.LogWarning("Facebook response: EMPTY");

                if (onError != null)
                {
                    onError(string.Empty);
                }
            }
        }
    }
    #endregion

    // ---------------------------------------------------------------------------

    #region Public Methods

    public void Init(string permissions, string token = null)
    {
        // Only stores the values; nothing is sent to Facebook until a login or request runs.
        loginPermissions = permissions;
        appToken = token;
    }

    public void CallFBLogout()
    {
        Debug.Log("Facebook Logout");
        // Acts only when this helper recorded a login. Resetting the flags makes the next
        // RunAfterLogin call FB.Login again.
        if (isLoggedIn)
        {
            FB.Logout();
            isLoggedIn = false;
            isLoggingIn = false;
        }
    }

    public void RunAfterInit(Action onInitComplete)
    {
        // A single slot: a second call before init completes replaces the first action, so only
        // the last one runs.
        OnInitCompleteEvent = onInitComplete;
        
        CallFBInit();
    }

    public void RunAfterLogin(Action onLoginComplete)
    {
        Debug.Log("RunAfterLogin");
        // Also a single slot, shared with any pending ScreenShot, so the last caller before login
        // completes wins.
        OnLoginCompleteEvent = onLoginComplete;

        CallFBLogin();
    }

    public void ScreenShot(MonoBehaviour mb, string message, System.Action onSucess = null, System.Action onCancel = null, System.Action<string> onError = null)
    {
        RunAfterLogin(() =>
            {
                // The screenshot is captured only after login, on the next end of frame of mb.
                mb.StartCoroutine(TakeScreenshot(message, onSucess, onCancel, onError));
            });
    }

    public void SubmitStory(string action, string appNameSpace, Dictionary<string, string> props,  FacebookDelegate onComplete)
    {
        // For example, namespace "mygame" and action "complete" give the path
        // "me/mygame:complete"; props are sent as form data. Login is not checked here.
        FB.API(string.Format("me/{0}:{1}", appNameSpace, action), HttpMethod.POST, onComplete, props);
    }

    public void GetOpenGraphObjects(string type, string appNameSpace, Action<List<object>> onGotObjects)
    {
        // The first list that is fetched successfully is cached and returned for all later calls,
        // whatever type or namespace they pass. Calls made while a fetch is pending start another
        // request, because the cache is set only in the callback.
        if (openGraphObjects == null)
        {
            // For example, type "level" and namespace "mygame" give
            // "<AppId>/objects/mygame:level".
            var url = string.Format("{0}/objects/{1}:{2}", FB.AppId, appNameSpace, type);
            var method =  HttpMethod.GET;
            FacebookDelegate onComplete = (response) =>
            {
                if (!string.IsNullOrEmpty(response.Error))
                {
                    Debug.LogError("Error Response:\n" + response.Error);
                }
                else if (!string.IsNullOrEmpty(response.Text))
                {
                    Debug.Log("Success Response:\n" + response.Text);
                    var data = Json.Deserialize(response.Text) as Dictionary<string,object>;
                    if (data != null && data.ContainsKey(FB_OBJECT_DATA))
                    {
                        // If "data" is not a list, the cache stays null, onGotObjects receives
                        // null and the next call fetches again.
                        openGraphObjects = data[FB_OBJECT_DATA] as List<object>;
                        if (onGotObjects != null)
                        {
                            onGotObjects(openGraphObjects);
                        }
                    }
                }
                else
                {
                    Debug.Log("Empty Response:\n");
                }
            };
            var formData = new Dictionary<string, string>();
            formData.Add("access_token", appToken);
            // On an error, an empty body or a body without "data", onGotObjects is never called.
            FB.API( url, method, onComplete, formData);
        }
        else
        {
            if (onGotObjects != null)
            {
                onGotObjects(openGraphObjects);
            }
        }
    }

    public void PublishLevelCompleteStory(int levelNumber, string appNameSpace, Action<bool> onComplete)
    {
        GetOpenGraphObjects(FB_GRAPH_OBJECT_TYPE, appNameSpace, (levelsData) =>
            {
                // Keeps dictionary entries whose "data" dictionary has FB_GRAPH_OBJECT_FIELD with
                // a string form equal to levelNumber's. For example, level 3 matches a stored 3 or
                // "3" but not "03".
                var dataList = levelsData
                        .Select(level => level as Dictionary<string, object>)
                        .Where(levelData => levelData != null && levelData.ContainsKey(FB_OBJECT_DATA))
                        .Select(levelData => new { levelData, customProps = levelData[FB_OBJECT_DATA] as Dictionary<string, object>})
                        .Where(a => a.customProps != null && a.customProps.ContainsKey(FB_GRAPH_OBJECT_FIELD))
                        .Select(a => new { a, number = a.customProps[FB_GRAPH_OBJECT_FIELD]})
                        .Where(a =>  a.number.ToString() == levelNumber.ToString())
                        .Select(a => a.a.levelData)
                        .ToList();

                // With no matching object, onComplete is never called.
                if (dataList.Count > 0)
                {
                    foreach (var levelData in dataList)
                    {
                        // A missing or unparseable value counts as not scraped.
                        var isScraped = false;
                        if (levelData.ContainsKey(FB_GRAPH_OBJECT_IS_SCRAPED))
                        {
                            var value = levelData[FB_GRAPH_OBJECT_IS_SCRAPED];
                            bool.TryParse(value.ToString(), out isScraped);
                        }
                        if (!isScraped)
                        {
                            // One story is posted for each unscraped match, so onComplete can fire
                            // several times. Each match must have an "id" entry.
                            SubmitStory(FB_GRAPH_ACTION, appNameSpace, new Dictionary<string, string>{ { FB_GRAPH_OBJECT_TYPE, levelData[FB_GRAPH_OBJECT_ID].ToString() }, { FB_EXPLICIT_SHARE, bool.TrueString }}, 
                                result =>
                                {
                                    // An error gives false, a non-empty body gives true, and an
                                    // empty body with no error gives false.
                                    if (!string.IsNullOrEmpty(result.Error))
                                    {
                                        if (onComplete != null)
                                        {
                                            onComplete(false);
                                        }
                                    }
                                    else if (!string.IsNullOrEmpty(result.Text))
                                    {
                                        if (onComplete != null)
                                        {
                                            onComplete(true);
                                        }
                                    }
                                    else
                                    {
                                        if (onComplete != null)
                                        {
                                            onComplete(false);
                                        }
                                    }
                                }
                                );
                        }
                    }
                }
            }
            );
    }

    public void CreateObject(string type, string title, string appNameSpace, Dictionary<string, string> extraProps, Action<string> onCreated = null)
    {
        // For example, type "level" and namespace "mygame" post to "me/objects/mygame:level".
        var objectType = string.Format("{0}:{1}", appNameSpace, type);

        Dictionary<string, object> objectData = new Dictionary<string, object>
        {
            { "app_id", FB.AppId },
            { "title", title }
        };
        if (extraProps != null)
        {
            // Nested under "data", so the properties arrive in the same place that
            // PublishLevelCompleteStory reads them back from.
            objectData.Add(FB_OBJECT_DATA, extraProps);
        }
        var request = string.Format("me/objects/{0}", objectType);
        Debug.Log(string.Format("Reuest: {0} with: {1}", request, Json.Serialize(objectData)));
        var method = HttpMethod.POST;
        // onCreated receives the raw response text; errors and empty responses are only logged.
        FacebookDelegate onComplete = (response) =>
        {
            if (!string.IsNullOrEmpty(response.Error))
            {
                Debug.LogError("Error Response:\n" + response.Error);
            }
            else if (!string.IsNullOrEmpty(response.Text))
            {
                Debug.Log("Success Response:\n" + response.Text);
                if (onCreated != null)
                {
                    onCreated(response.Text);
                }
            }
            else
            {
                Debug.Log("Empty Response:\n");
            }
        };
        var formData = new Dictionary<string, string>();
        formData.Add("object", Json.Serialize(objectData));
        FB.API(request, method, onComplete, formData);
    }

    public void ShowShareDialog(FacebookDelegate onComplete = null)
    {
        Debug.Log("ShowShareDialog");

        // The result goes straight to onComplete, without WrapApiCallback's split into success,
        // cancel and error.
        FB.Feed(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, null, onComplete);
    }

    public void DeepLinkCallback(FBResult response)
    {
        if (response != null && !string.IsNullOrEmpty(response.Text))
        {
            Debug.Log("Facebook Deep Link: " + response.Text);

            // The response text must be an absolute URI, or the Uri constructor throws.
            var deepLinkURL = new System.Uri(response.Text);
            var queryParamIndex = deepLinkURL.Query.IndexOf(FB_REQUEST_IDS);
            if (queryParamIndex != -1)
            {
                 
                Debug.Log("You got here from a facebook notification!");

                // For example, the query "?foo=1&request_ids=123&x=2" finds the key at 7 and
                // starts at 7+11+1=19, giving "123&x=2", which the cut at '&' trims to "123".
                var requestID = deepLinkURL.Query.Substring(queryParamIndex + FB_REQUEST_IDS.Length + 1); // +1 for '=' on query
                queryParamIndex = requestID.IndexOf('&'); // cut off any URL params
                if (queryParamIndex != -1)
                {
                    requestID = requestID.Remove(queryParamIndex);
                }

                Debug.Log("Request ID: " + requestID);

                // Without an app token the request id is only logged.
                if (!string.IsNullOrEmpty(appToken))
                {
                    var data = new Dictionary<string,object>
                    {
                        { "access_token", appToken }
                    };
                    // Looks up the request object by id on the Graph API, passing the app token as
                    // the access_token field.
                    var request = new HTTP.Request(HTTP.RequestMethod.GET, "https://graph.facebook.com/" + requestID, data);
                    request.Send((requestResponse) =>
                        {
                            Debug.Log("Got JSON: " + requestResponse.response.Text);
                            var jsonData = Json.Deserialize(requestResponse.response.Text) as Dictionary<string, object>;
                            if (jsonData != null)
                            {
                                var jsonFromData = jsonData.ContainsKey("from") ? jsonData["from"] as Dictionary<string,object> : null;

                                // If "from" is missing or not an object, the popup shows an empty name.
                                PopUpMessage.Show("Facebook", "You were invited by: " + (jsonFromData == null ? string.Empty : jsonFromData["name"]));
                            }
                        });
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Actions waiting for init and login. OnInitComplete and a successful LoginCallback clear them
    /// once they have run.
    /// </summary>
    private System.Action OnInitCompleteEvent;
    private System.Action OnLoginCompleteEvent;

    static FacebookHelper instance;

    /// <summary>
    /// Cache filled by GetOpenGraphObjects and never cleared.
    /// </summary>
    private List<object> openGraphObjects = null;

    /// <summary>
    /// Set and cleared only by the init, login and logout paths above.
    /// </summary>
    private bool isLoggingIn = false;
    private bool isLoggedIn = false;
    private bool isInitializing = false;
    private bool isInitialized = false;

    private string loginPermissions;
    private string appToken;
}
