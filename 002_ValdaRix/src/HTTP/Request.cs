using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UniRx;
using UnityEngine;

namespace HTTP
{
    /// <summary>
    /// One HTTP call. Send waits for the answer, then queues the finished request on
    /// ResponseCallbackDispatcher after Latency of unscaled game time (frames run on game time, not
    /// the wall clock, so a round trip takes this long whatever the machine); the dispatcher's Update
    /// then calls completedCallback on the main thread.
    /// The data goes as a JSON body, or for GET as query parameters; the token as a bearer
    /// Authorization header.
    /// </summary>
    public class Request
    {
        static readonly HttpClient Client = new HttpClient();
        static readonly TimeSpan Latency = TimeSpan.FromSeconds(0.1);

        public RequestMethod method;
        public string uri;
        public object data;
        public string token;
        public string logPrefix;
        public Response response;
        /// <summary>
        /// Set instead of response when no answer came (no connection, for example).
        /// </summary>
        public Exception exception;
        public Action<Request> completedCallback;

        public Request(RequestMethod method, string uri, Dictionary<string, object> data) : this(method, uri, (object)data, null, null)
        {
        }

        Request(RequestMethod method, string uri, object data, string token, string logPrefix)
        {
            this.method = method;
            this.uri = uri;
            this.data = data;
            this.token = token;
            this.logPrefix = logPrefix;
        }

        public static Request Get(string uri, object data, string token, string logPrefix)
        {
            return new Request(RequestMethod.GET, uri, data, token, logPrefix);
        }

        public static Request Post(string uri, object data, string token, string logPrefix)
        {
            return new Request(RequestMethod.POST, uri, data, token, logPrefix);
        }

        public static Request Put(string uri, object data, string token, string logPrefix)
        {
            return new Request(RequestMethod.PUT, uri, data, token, logPrefix);
        }

        public void Send(Action<Request> callback)
        {
            completedCallback = callback;
            // Taken here, on the main thread, where the dispatcher singleton may still need creating.
            var dispatcher = ResponseCallbackDispatcher.Instance;

            if (!string.IsNullOrEmpty(logPrefix))
            {
                Debug.Log(string.Format("{0} {1} {2}", logPrefix, method, uri));
            }

            Task.Run(async () =>
            {
                try
                {
                    using (var message = CreateMessage())
                    using (var reply = await Client.SendAsync(message))
                    {
                        response = new Response((int)reply.StatusCode, await reply.Content.ReadAsStringAsync());
                    }
                }
                catch (Exception e)
                {
                    exception = e;
                }
            }).Wait();

            Observable.Timer(Latency, Scheduler.MainThreadIgnoreTimeScale).Subscribe(_ => dispatcher.Requests.Enqueue(this));
        }

        HttpRequestMessage CreateMessage()
        {
            var url = uri;
            var parameters = data as Dictionary<string, object>;

            if (method == RequestMethod.GET && parameters != null && parameters.Count > 0)
            {
                url += (url.Contains("?") ? "&" : "?") + string.Join("&", parameters.Select(p =>
                    Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(Convert.ToString(p.Value))).ToArray());
            }

            var message = new HttpRequestMessage(new HttpMethod(method.ToString()), url);

            if (method != RequestMethod.GET && data != null)
            {
                message.Content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
            }

            if (!string.IsNullOrEmpty(token))
            {
                message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }

            return message;
        }

        /// <summary>
        /// Reads the answer of a completed request as T. Throws UnauthorizedAccessException on 401,
        /// HttpConflictException on 409, HttpStatusException on any other non-2xx status, and
        /// HttpException when no answer came, or when the body is empty and allowEmptyResponse is
        /// false (with it true, an empty body gives default(T)).
        /// </summary>
        public static T ParseRequestResponse<T>(Request request, JsonSerializerSettings settings, string logPrefix, bool allowEmptyResponse)
        {
            if (request.exception != null)
            {
                throw new HttpException(string.Format("{0} {1} failed: {2}", request.method, request.uri, request.exception.Message), request.exception);
            }

            var status = request.response.status;
            var text = request.response.Text;

            if (!string.IsNullOrEmpty(logPrefix))
            {
                Debug.Log(string.Format("{0} {1} {2}: {3}", logPrefix, request.method, request.uri, status));
            }

            if (status == 401)
            {
                throw new UnauthorizedAccessException(text);
            }

            if (status == 409)
            {
                throw new HttpConflictException(text);
            }

            if (status < 200 || status > 299)
            {
                throw new HttpStatusException(status, text);
            }

            if (string.IsNullOrEmpty(text))
            {
                if (allowEmptyResponse)
                {
                    return default(T);
                }

                throw new HttpException(string.Format("{0} {1}: empty response", request.method, request.uri));
            }

            return settings == null ? JsonConvert.DeserializeObject<T>(text) : JsonConvert.DeserializeObject<T>(text, settings);
        }
    }
}
