// Stands in for UnityEngine.WWW and WWWForm: http(s) requests really fetched over HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private readonly Task task;
        private byte[] body = Array.Empty<byte>();
        private string _error;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form?.data, form?.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            // Only http and https are fetched here. Unity's WWW also reads file URLs, which give
            // an error in this stub.
            if (url == null || !(url.StartsWith("http://") || url.StartsWith("https://")))
            {
                _error = "Unsupported URL: " + url;
                task = Task.CompletedTask;
                return;
            }
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null) request.Content = new ByteArrayContent(postData);
            if (headers != null)
                foreach (var h in headers)
                {
                    // as Unity's request does: a null header value is refused
                    if (h.Value == null) throw new ArgumentException("Cannot set a request header with a null value: " + h.Key);
                    if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) { if (request.Content != null) request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
                    else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            task = Fetch(request);
        }

        private async Task Fetch(HttpRequestMessage request)
        {
            try
            {
                using var response = await client.SendAsync(request).ConfigureAwait(false);
                body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { _error = e.GetBaseException().Message; }
        }

        /// <summary>A coroutine waiting on a request blocks until it answers, so it resumes on the next frame whatever the wall clock.</summary>
        public override bool keepWaiting { get { task.Wait(); return false; } }
        public bool isDone => task.IsCompleted;
        public string url { get; }
        public string error { get { task.Wait(); return _error; } }
        public byte[] bytes { get { task.Wait(); return body; } }
        public string text => Encoding.UTF8.GetString(bytes);
        /// <summary>
        /// progress goes straight from 0 to 1 here, while Unity reports fractions as the download
        /// proceeds.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        /// <summary>
        /// texture returns a new blank 2 by 2 texture named after the URL's file, not the
        /// downloaded image that Unity decodes.
        /// </summary>
        public Texture2D texture => new Texture2D(2, 2) { name = Path.GetFileName(url ?? "") };
        public void Dispose() { }
    }

    public class WWWForm
    {
        private readonly List<(string name, byte[] data, string fileName, string mime)> fields = new List<(string, byte[], string, string)>();
        private readonly string boundary = "----UnityBoundary" + Guid.NewGuid().ToString("N");
        private bool multipart;

        public void AddField(string fieldName, string value) => fields.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null));
        public void AddField(string fieldName, int value) => AddField(fieldName, value.ToString());
        public void AddBinaryData(string fieldName, byte[] contents) => AddBinaryData(fieldName, contents, "file.dat", "application/octet-stream");
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType = "application/octet-stream")
        {
            multipart = true;
            fields.Add((fieldName, contents, fileName ?? "file.dat", mimeType ?? "application/octet-stream"));
        }

        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            { "Content-Type", multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded" }
        };

        /// <summary>URL-encoded fields, or multipart/form-data once binary data is added.</summary>
        public byte[] data
        {
            get
            {
                var ms = new MemoryStream();
                void W(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                if (!multipart)
                {
                    var parts = new List<string>();
                    foreach (var f in fields) parts.Add(Uri.EscapeDataString(f.name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(f.data)));
                    W(string.Join("&", parts));
                    return ms.ToArray();
                }
                foreach (var f in fields)
                {
                    W("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"");
                    W(f.fileName != null ? "; filename=\"" + f.fileName + "\"\r\nContent-Type: " + f.mime + "\r\n\r\n" : "\r\n\r\n");
                    ms.Write(f.data, 0, f.data.Length);
                    W("\r\n");
                }
                W("--" + boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }
}
