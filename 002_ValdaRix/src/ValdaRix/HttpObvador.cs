using System;
using System.Net;
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using ValdaRix.Singletons;
using ValdaRix.AppMan.Models;
using ValdaRix.Extensions;

namespace ValdaRix
{
    public class HttpObvador : CodeGeneratedSingleton
    {
        #region Private

        private static HttpObvador Instance
        {
            get
            {
                return GetSynchronousCodeGeneratedInstance<HttpObvador>();
            }
        }

        private IEnumerator CreateRequest(RequestMethod method, string url, byte[] data, string token, string logPrefix, Action<ObvadorResponse> callback)
        {
            switch (method)
            {
                case RequestMethod.POST:
                    if (data == null || data.Length == 0)
                        data = new byte[] { 7 };

                    break;
                case RequestMethod.GET:
                    data = null;
                    break;
            }

            // This coroutine logs the request itself, so Get and Post do not call LogRequest.
            // PostForm and PostBinary log before starting their coroutines.
            Instance.LogRequest(method, url, logPrefix);

            WWW www = new WWW(url, data, new Dictionary<string, string>
                    {
                        { "Authorization", token ?? string.Empty },
                        { "Content-Type", "application/json" }
                    });

            yield return www;

            HandleRequestResponse(url, www, logPrefix, callback);

            www.Dispose();
        }

        private void HandleRequestResponse(string url, WWW www, string logPrefix, Action<ObvadorResponse> callback)
        {
            if (!string.IsNullOrEmpty(logPrefix))
            {
                string statusColor = string.IsNullOrEmpty(www.error) ? "green" : "red";
                statusColor = string.Format("<color={0}>{1}</color>", statusColor, string.IsNullOrEmpty(www.error) ? "GOOD" : "ERROR");
                Debug.Log(string.Format("{0}: Response from <color=white>{1}</color> ({2}):\n{3}", logPrefix, url, statusColor, www.text));
            }

            // The callback is invoked on failure as well as on success. Callers must inspect
            // ErrorString or call CheckStatus.
            callback?.Invoke(new ObvadorResponse(www.error, www.text));
        }

        private IEnumerator CreateFormRequest(string url, Dictionary<string, object> data, string token, string logPrefix, Action<ObvadorResponse> callback)
        {
            WWWForm form = new WWWForm();

            bool isBinary = false;

            // Only string and byte[] values are sent. Values of any other type, including null,
            // are skipped without notice.
            foreach (var keyValue in data)
            {
                string valueString = keyValue.Value as string;
                if (valueString != null)
                    form.AddField(keyValue.Key, valueString);
                else
                {
                    byte[] valueBytes = keyValue.Value as byte[];
                    if (valueBytes != null)
                    {
                        isBinary = true;
                        form.AddBinaryData(keyValue.Key, valueBytes);
                    }
                }
            }

            WWW www = new WWW(url, form.data, new Dictionary<string, string>
                    {
                        { "Authorization", token ?? string.Empty },
                        { "Content-Type", isBinary ? form.headers["Content-Type"] : "application/x-www-form-urlencoded" }
                    });

            yield return www;

            HandleRequestResponse(url, www, logPrefix, callback);

            www.Dispose();
        }

        private IEnumerator CreateBinaryRequest(string url, byte[] data, string token, string logPrefix, Action<ObvadorResponse> callback)
        {
            // The bytes are sent unchanged. A null or empty array gets no substitute body here,
            // unlike in CreateRequest.
            WWW www = new WWW(url, data, new Dictionary<string, string>
                    {
                        { "Authorization", token ?? string.Empty },
                        { "Content-Type", "application/octet-stream" }
                    });

            yield return www;

            HandleRequestResponse(url, www, logPrefix, callback);

            www.Dispose();
        }

        private void LogRequest(RequestMethod method, string url, string logPrefix)
        {
            if (!string.IsNullOrEmpty(logPrefix))
            {
                Debug.Log(string.Format("{0}: <color=lightblue>{1}</color> - <color=white>{2}</color>", logPrefix, method, url));
            }
        }

        #endregion

        #region Public

        public enum RequestMethod { GET, POST }

        public static void Get(string url, Dictionary<string, string> queryStringParameters, string token, string logPrefix, Action<ObvadorResponse> callback = null)
        {
            // Each pair is appended, escaped, with a trailing "&", and "?" is added only if the url
            // lacks one. For example, "/a" with {x:1, y:"a b"} becomes "/a?x=1&y=a%20b&".
            if (queryStringParameters != null)
            {
                if (!url.Contains("?"))
                    url += "?";
                const string Amp = "&";
                url = queryStringParameters.Aggregate(url, (current, queryStringParameter) => current + Uri.EscapeDataString(queryStringParameter.Key) + "=" + Uri.EscapeDataString(queryStringParameter.Value ?? string.Empty) + Amp);
            }

            Instance.StartCoroutine(Instance.CreateRequest(RequestMethod.GET, url, null, token, logPrefix, callback));
        }

        public static void PostForm(string url, Dictionary<string, object> data, string token, string logPrefix, Action<ObvadorResponse> callback = null)
        {
            Instance.LogRequest(RequestMethod.POST, url, logPrefix);
            Instance.StartCoroutine(Instance.CreateFormRequest(url, data, token, logPrefix, callback));
        }

        public static void PostBinary(string url, byte[] data, string token, string logPrefix, Action<ObvadorResponse> callback = null)
        {
            Instance.LogRequest(RequestMethod.POST, url, logPrefix);
            Instance.StartCoroutine(Instance.CreateBinaryRequest(url, data, token, logPrefix, callback));
        }

        public static void Post(string url, object data, string token, string logPrefix, Action<ObvadorResponse> callback = null)
        {
            byte[] dataBytes = null;
            if (data != null)
            {
                string dataAsString = null;

                // A non-empty string is sent as it is: the parse result is discarded and a parse
                // failure is swallowed. Any other object, or an empty string, is serialized with
                // JsonUtility.ToJson instead.
                try
                {
                    dataAsString = data as string;
                    if (!string.IsNullOrEmpty(dataAsString))
                        JsonUtility.FromJson<object>(dataAsString);
                }
                catch { }

                if (string.IsNullOrEmpty(dataAsString))
                    dataAsString = JsonUtility.ToJson(data);

                // If serialization yields nothing, dataBytes stays null and CreateRequest
                // substitutes its one-byte body.
                if (!string.IsNullOrEmpty(dataAsString))
                    dataBytes = Encoding.UTF8.GetBytes(dataAsString);
            }

            Instance.StartCoroutine(Instance.CreateRequest(RequestMethod.POST, url, dataBytes, token, logPrefix, callback));
        }

        #endregion
    }

    /// <summary>
    /// Holds WWW's error and text for a finished request. ErrorString is null or empty on success.
    /// </summary>
    public class ObvadorResponse
    {
        public string ErrorString;
        public string ResultString;

        public ObvadorResponse(string errorString, string resultString)
        {
            ErrorString = errorString;
            ResultString = resultString;
        }

        public void CheckStatus()
        {
            if (!string.IsNullOrEmpty(ErrorString))
            {
                // Any error text containing "401" becomes UnauthorizedAccessException, so callers
                // can catch it apart from other failures, which become a plain Exception.
                if (ErrorString.Contains("401"))
                    throw new UnauthorizedAccessException(ErrorString);
                else
                    throw new Exception(ErrorString);
            }
        }
    }
}
