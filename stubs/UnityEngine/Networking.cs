// Stand-in for the Unity engine's web requests (UnityWebRequest, DownloadHandler, WWW, WWWForm): real HTTP to the server named by GAME_SERVER, the URL's path and query kept, so no run calls an address the code names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Each request runs on its own thread; a look at isDone waits for its answer (up to 10 s of real time), so a request
    /// takes one frame of game time however busy the machine is. (WWW reads a local file path from disk, as Unity does.)
    /// </summary>
    internal static class Web
    {
        static readonly HttpClient client = new HttpClient();

        /// <summary>The address on the GAME_SERVER server with the URL's path and query; throws when GAME_SERVER is not set.</summary>
        static Uri Target(string url)
        {
            var server = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (string.IsNullOrEmpty(server)) throw new InvalidOperationException("GAME_SERVER is not set");
            return new Uri(server.TrimEnd('/') + new Uri(url).PathAndQuery);
        }

        /// <summary>Status code, reason and body; with a form, a POST of it url-encoded. Throws on a failure to connect.</summary>
        internal static async Task<(long, string, byte[])> Get(string url, Dictionary<string, string> headers, byte[] form = null)
        {
            using (var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, Target(url)))
            {
                foreach (var h in headers) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                if (form != null) request.Content = new ByteArrayContent(form) { Headers = { { "Content-Type", "application/x-www-form-urlencoded" } } };
                using (var response = await client.SendAsync(request).ConfigureAwait(false))
                    return ((long)response.StatusCode, response.ReasonPhrase, await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false));
            }
        }

        internal static bool Done(Task task)
        {
            ((IAsyncResult)task).AsyncWaitHandle.WaitOne(10000);
            return task.IsCompleted;
        }
    }

    internal sealed class WebOperation : AsyncOperation
    {
        internal Task task;
        public override bool isDone { get { return Web.Done(task); } }
    }

    public class DownloadHandler
    {
        internal byte[] data;

        public string text { get { return data == null ? null : Encoding.UTF8.GetString(data); } }
    }

    public class UnityWebRequest : IDisposable
    {
        readonly string url;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        byte[] form;

        UnityWebRequest(string url) { this.url = url; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }
        public static UnityWebRequest Post(string uri, WWWForm formData) { return new UnityWebRequest(uri) { form = formData.data }; }

        public int redirectLimit { get; set; } = 32;
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public long responseCode { get; private set; }

        /// <summary>True only when the request could not be made (no connection); an HTTP error status is not one.</summary>
        public bool isError { get; private set; }
        public string error { get; private set; }

        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        /// <summary>Starts the request; the operation is done when the answer has come or the request failed.</summary>
        public AsyncOperation Send() { return new WebOperation { task = Task.Run(Run) }; }

        async Task Run()
        {
            try
            {
                var (code, _, body) = await Web.Get(url, headers, form).ConfigureAwait(false);
                responseCode = code;
                downloadHandler.data = body;
            }
            catch (Exception e)
            {
                isError = true;
                error = e.Message;
            }
        }

        public void Dispose() { }
    }
}

namespace UnityEngine
{
    using UnityEngine.Networking;

    /// <summary>Form fields for a POST, sent url-encoded.</summary>
    public class WWWForm
    {
        readonly List<string> fields = new List<string>();

        public void AddField(string fieldName, string value) { fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Task task;
        byte[] data;
        string failure;

        /// <summary>Starts the download; a rooted path or file:// address is read from disk.</summary>
        public WWW(string url) { task = Task.Run(() => Fetch(url)); }

        async Task Fetch(string url)
        {
            try
            {
                if (Path.IsPathRooted(url) || url.StartsWith("file://", StringComparison.Ordinal))
                {
                    data = File.ReadAllBytes(url.StartsWith("file://", StringComparison.Ordinal) ? new Uri(url).LocalPath : url);
                    return;
                }
                var (code, reason, body) = await Web.Get(url, new Dictionary<string, string>()).ConfigureAwait(false);
                data = body;
                if (code >= 400) failure = code + " " + reason;
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
        }

        public bool isDone { get { return Web.Done(task); } }
        public override bool keepWaiting { get { return !isDone; } }

        /// <summary>Null while running and on success; the failure, or the HTTP status of an error answer.</summary>
        public string error { get { return isDone ? failure : null; } }
        public byte[] bytes { get { return isDone && data != null ? data : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public void Dispose() { }
    }
}
