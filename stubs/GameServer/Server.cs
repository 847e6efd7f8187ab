// Stands in for the game's backend: the Obvador game server and the AppMan analytics server, over HTTP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>
    /// Serves every endpoint Obvador and AppManAPI call, on one base URL. Users live in memory by
    /// token; getMyUserData hands out the game data file with the caller's stored user as
    /// LoggedInUser; syncData stores the userData it is sent. Clients send their token as
    /// "Authorization: Bearer &lt;token&gt;"; an unknown token answers 401. Requests are handled one at a
    /// time (under one lock); Stop forgets every user.
    /// </summary>
    public static class Server
    {
        /// <summary>The schema version login answers (Obvador's SchemaVersion).</summary>
        public const int SchemaVersion = 1;

        /// <summary>Test switch: the next login answers 503 (and clears the switch).</summary>
        public static volatile bool RefuseNextLogin;

        /// <summary>Test switch: order ids the store would confirm as paid. The buy endpoint verifies no other order.</summary>
        public static readonly HashSet<string> PaidOrderIds = new HashSet<string>();

        /// <summary>Test data (and the player's `invite` line): Facebook app requests not accepted yet (the invitee's Facebook access token, the inviter's name and login token).</summary>
        public static readonly List<(string To, string InviterName, string InviterToken)> FacebookRequests = new List<(string, string, string)>();

        static readonly object Sync = new object();
        static readonly Dictionary<string, JObject> usersByToken = new Dictionary<string, JObject>();
        // "provider:id" (e.g. "device:<deviceId>", "google:<userId>") -> the login token of its user
        static readonly Dictionary<string, string> tokensByProviderId = new Dictionary<string, string>();
        // AppMan externalId (the Obvador user _id) -> AppMan session token
        static readonly Dictionary<string, string> appManTokens = new Dictionary<string, string>();
        static readonly List<string> appManCalls = new List<string>();
        static HttpListener listener;
        static JObject gameData;

        /// <summary>"http://127.0.0.1:&lt;port&gt;/" while running, else null.</summary>
        public static string BaseUrl { get; private set; }

        /// <summary>
        /// Starts serving at the port (0: a free one) and returns the base URL. The game data is read
        /// from gameDataPath, by default 002_ValdaRix/data/game_data.json found by walking up from the
        /// current directory (or the app's directory). A running server is stopped first.
        /// </summary>
        public static string Start(int port = 0, string gameDataPath = null)
        {
            Stop();
            gameData = JObject.Parse(File.ReadAllText(gameDataPath ?? FindGameData()));

            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }

            var url = "http://127.0.0.1:" + port + "/";
            listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            var current = listener;
            Task.Run(() => Listen(current));
            return BaseUrl = url;
        }

        public static void Stop()
        {
            if (listener != null)
            {
                listener.Close();
                listener = null;
            }

            BaseUrl = null;
            lock (Sync)
            {
                usersByToken.Clear();
                tokensByProviderId.Clear();
                appManTokens.Clear();
                appManCalls.Clear();
                PaidOrderIds.Clear();
                FacebookRequests.Clear();
                RefuseNextLogin = false;
            }
        }

        /// <summary>A copy of the user stored for a login token (as getMyUserData's LoggedInUser), or null.</summary>
        public static JObject GetUser(string token)
        {
            lock (Sync) return token != null && usersByToken.TryGetValue(token, out var user) ? (JObject)user.DeepClone() : null;
        }

        /// <summary>Copies of all stored users.</summary>
        public static JObject[] Users
        {
            get { lock (Sync) return usersByToken.Values.Select(u => (JObject)u.DeepClone()).ToArray(); }
        }

        /// <summary>The AppMan calls received, each "METHOD path body", in order.</summary>
        public static string[] AppManCalls
        {
            get { lock (Sync) return appManCalls.ToArray(); }
        }

        static string FindGameData()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    var path = Path.Combine(dir.FullName, "002_ValdaRix", "data", "game_data.json");
                    if (File.Exists(path)) return path;
                }
            }

            throw new FileNotFoundException("002_ValdaRix/data/game_data.json not found above " + Directory.GetCurrentDirectory());
        }

        static async Task Listen(HttpListener current)
        {
            while (current.IsListening)
            {
                HttpListenerContext context;
                try { context = await current.GetContextAsync(); }
                catch (Exception) { return; } // closed by Stop

                // Own task each: a broken request (one HttpListener has already refused) must not block the rest.
                _ = Task.Run(() => Serve(context));
            }
        }

        static void Serve(HttpListenerContext context)
        {
            var request = context.Request;
            int status;
            string reply;
            try
            {
                string text;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) text = reader.ReadToEnd();
                var body = string.IsNullOrWhiteSpace(text) ? null : JToken.Parse(text);
                var header = request.Headers["Authorization"];
                var token = header != null && header.StartsWith("Bearer ") ? header.Substring(7) : null;
                var path = request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
                lock (Sync)
                {
                    var (code, answer) = Route(request.HttpMethod, path, token, body, request.QueryString["access_token"]);
                    status = code;
                    reply = answer.ToString(Formatting.None);
                }
            }
            catch (Exception e)
            {
                status = 400;
                reply = new JObject { ["error"] = e.Message }.ToString(Formatting.None);
            }

            try
            {
                var bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // the client is gone
            }
        }

        static (int, JToken) Route(string method, string[] path, string token, JToken body, string facebookToken)
        {
            // pattern "METHOD a/b/*": * stands for any one path segment
            bool Is(string pattern)
            {
                var parts = pattern.Split(' ', '/');
                return parts[0] == method && parts.Length == path.Length + 1 &&
                       parts.Skip(1).Zip(path, (want, got) => want == "*" || want == got).All(ok => ok);
            }

            // Obvador (BaseUrl = MobileProtocol://MobileUrlOverride/)
            if (Is("POST users/public/login/*")) return Login(path[3], body);

            JObject user = null;
            var isUser = token != null && usersByToken.TryGetValue(token, out user);
            if (Is("POST users/addProvider/*")) return isUser ? AddProvider(user, token, path[2], body) : Unauthorized();
            if (Is("GET users/getMyUserData")) return isUser ? (200, GameDataFor(user)) : Unauthorized();
            if (Is("PUT users/syncData"))
            {
                if (!isUser) return Unauthorized();
                user["UserData"] = body?["userData"]?.DeepClone();
                return (200, user);
            }
            if (Is("GET users/pushRegister/*/*/*"))
            {
                if (!isUser) return Unauthorized();
                user["push"] = new JObject { ["platform"] = path[2], ["registrationId"] = path[3], ["userId"] = path[4] };
                return (200, new JObject { ["success"] = true });
            }
            if (Is("POST */buy/*")) return isUser ? Buy(user, body) : Unauthorized();
            if (Is("GET */facebook/acceptRequests")) return isUser ? AcceptFacebookRequests(facebookToken) : Unauthorized();

            // AppMan (EditorUrlOverride = the same base URL)
            if (Is("POST users/public/install")) return Record(method, path, body);
            if (Is("POST users/public/token")) { Record(method, path, body); return AppManSession(body); }
            if (Is("POST users/report/*") || Is("POST users/set/*") || Is("POST users/overwrite/*") || Is("GET users/referrer/*") ||
                Is("POST users/batch/*") || Is("POST users/purchase"))
            {
                return token != null && appManTokens.ContainsValue(token) ? Record(method, path, body) : Unauthorized();
            }

            return Error(404, "no endpoint " + method + " /" + string.Join("/", path));
        }

        static (int, JToken) Login(string provider, JToken body)
        {
            if (RefuseNextLogin)
            {
                RefuseNextLogin = false;
                return Error(503, "login refused");
            }

            var id = (string)body?[provider == "device" ? "deviceId" : "userId"];
            if (string.IsNullOrEmpty(id)) return Error(400, "no " + provider + " id");

            if (!tokensByProviderId.TryGetValue(provider + ":" + id, out var token))
            {
                token = NewId();
                tokensByProviderId[provider + ":" + id] = token;
                usersByToken[token] = new JObject
                {
                    ["_id"] = NewId(),
                    ["facebookInvitesAccepted"] = 0,
                    ["facebookInvitesRewarded"] = 0,
                    ["facebookRequests"] = new JArray(),
                    ["providerIds"] = new JObject { [provider] = id }
                };
            }

            return (200, new JObject { ["token"] = token, ["version"] = SchemaVersion });
        }

        static (int, JToken) AddProvider(JObject user, string token, string provider, JToken body)
        {
            var id = (string)body?["userId"];
            if (string.IsNullOrEmpty(id)) return Error(400, "no " + provider + " id");

            if (tokensByProviderId.TryGetValue(provider + ":" + id, out var owner) && owner != token)
            {
                return Error(409, provider + " id belongs to another user");
            }

            tokensByProviderId[provider + ":" + id] = token;
            user["providerIds"][provider] = id;
            return (200, new JObject { ["token"] = token, ["version"] = SchemaVersion });
        }

        /// <summary>Accepts the requests sent to this Facebook player: each counts for its inviter; answers the last inviter's name.</summary>
        static (int, JToken) AcceptFacebookRequests(string facebookToken)
        {
            var answer = new JObject();
            foreach (var request in FacebookRequests.Where(r => r.To == facebookToken).ToArray())
            {
                FacebookRequests.Remove(request);
                answer["inviterName"] = request.InviterName;
                if (request.InviterToken != null && usersByToken.TryGetValue(request.InviterToken, out var inviter))
                    inviter["facebookInvitesAccepted"] = (int)inviter["facebookInvitesAccepted"] + 1;
            }

            return (200, answer);
        }

        static JObject GameDataFor(JObject user)
        {
            var data = (JObject)gameData.DeepClone();
            data["LoggedInUser"] = user.DeepClone();
            return data;
        }

        static (int, JToken) Buy(JObject user, JToken body)
        {
            var orderId = (string)body?["orderId"];
            if (orderId == null || !PaidOrderIds.Contains(orderId)) return Error(402, "purchase not verified");

            if (user["purchases"] == null) user["purchases"] = new JArray();
            ((JArray)user["purchases"]).Add(body);
            return (200, "OK");
        }

        static (int, JToken) AppManSession(JToken body)
        {
            var externalId = (string)body?["externalId"];
            if (string.IsNullOrEmpty(externalId)) return Error(400, "no externalId");

            var isNew = !appManTokens.TryGetValue(externalId, out var token);
            if (isNew) appManTokens[externalId] = token = NewId();
            return (200, new JObject { ["token"] = token, ["isNew"] = isNew });
        }

        static (int, JToken) Record(string method, string[] path, JToken body)
        {
            appManCalls.Add(method + " " + string.Join("/", path) + " " + (body == null ? string.Empty : body.ToString(Formatting.None)));
            return (200, new JObject());
        }

        static (int, JToken) Unauthorized()
        {
            return Error(401, "unknown token");
        }

        static (int, JToken) Error(int status, string message)
        {
            return (status, new JObject { ["error"] = message });
        }

        static string NewId()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
