// Stand-in for Unity's web requests (WWW, WWWForm and UnityEngine.Networking.UnityWebRequest):
// real HTTP through HttpClient. The environment variable GAME_WEB_HOST, when set (for example
// http://127.0.0.1:5080), takes the place of the scheme and host of every request's URL.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>A yield instruction that waits for a reply.</summary>
    internal interface IPending
    {
        Task Task { get; }
    }

    internal sealed class WebReply
    {
        public int status;
        public string body = "";
        public string error;
    }

    internal static class Web
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        internal static Task<WebReply> Start(HttpMethod method, string url, byte[] body, IDictionary<string, string> headers) =>
            Task.Run(() => Send(method, url, body, headers));

        static async Task<WebReply> Send(HttpMethod method, string url, byte[] body, IDictionary<string, string> headers)
        {
            try
            {
                var uri = new Uri(url);
                string host = Environment.GetEnvironmentVariable("GAME_WEB_HOST");
                if (!string.IsNullOrEmpty(host))
                {
                    uri = new Uri(host.TrimEnd('/') + uri.PathAndQuery);
                }
                using var request = new HttpRequestMessage(method, uri);
                if (body != null)
                {
                    request.Content = new ByteArrayContent(body);
                }
                foreach (var header in headers)
                {
                    if (header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        if (request.Content != null) request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(header.Value);
                    }
                    else
                    {
                        request.Headers.TryAddWithoutValidation(header.Key, header.Value ?? "");
                    }
                }
                using var response = await client.SendAsync(request);
                var reply = new WebReply { status = (int)response.StatusCode, body = await response.Content.ReadAsStringAsync() };
                if (!response.IsSuccessStatusCode)
                {
                    reply.error = "HTTP/1.1 " + reply.status + " " + response.ReasonPhrase;
                }
                return reply;
            }
            catch (Exception e)
            {
                return new WebReply { error = e.Message };
            }
        }
    }

    /// <summary>A POST that starts when it is made.</summary>
    public class WWW : IPending
    {
        readonly Task<WebReply> task;

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            // Always a POST, even when postData is null, where Unity's WWW sends a GET when
            // postData is null.
            task = Web.Start(HttpMethod.Post, url, postData, headers);
        }

        Task IPending.Task => task;

        public string error => task.Result.error;

        public string text => task.Result.body;
    }

    /// <summary>An empty form: the scripts add no fields.</summary>
    public class WWWForm
    {
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly HttpMethod method;
        readonly string url;
        readonly byte[] data;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        UnityWebRequest(HttpMethod method, string url, byte[] data)
        {
            this.method = method;
            this.url = url;
            this.data = data;
        }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string url) => new UnityWebRequest(HttpMethod.Get, url, null);

        public static UnityWebRequest Put(string url, byte[] bodyData) => new UnityWebRequest(HttpMethod.Put, url, bodyData);

        /// <summary>
        /// The form is ignored and the body is empty, whereas Unity sends the form's fields,
        /// encoded, as the request body.
        /// </summary>
        public static UnityWebRequest Post(string url, WWWForm form) => new UnityWebRequest(HttpMethod.Post, url, Array.Empty<byte>());

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation Send()
        {
            downloadHandler.reply = Web.Start(method, url, data, headers);
            return new UnityWebRequestAsyncOperation { reply = downloadHandler.reply };
        }

        public bool isNetworkError => downloadHandler.reply.Result.status == 0;

        public bool isHttpError => downloadHandler.reply.Result.status >= 400;

        public string error => downloadHandler.reply.Result.error;

        /// <summary>
        /// Does nothing, whereas Unity's Dispose frees the request's native resources.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class DownloadHandler
    {
        internal Task<WebReply> reply;

        public string text => reply.Result.body;
    }

    public class UnityWebRequestAsyncOperation : IPending
    {
        internal Task<WebReply> reply;

        Task IPending.Task => reply;
    }
}
