// Stand-in for UnityEngine.Networking.UnityWebRequest: the real HTTP request through .NET's HttpClient.
// SendWebRequest completes before it returns (the coroutine that yields it goes on next frame).
// Host names listed in the environment variable UNITY_HOST_MAP ("host=127.0.0.1:8080;other=127.0.0.1:8081")
// are sent to the given address instead, so a server on this machine can answer for them.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler { public string text { get; internal set; } = ""; public byte[] data { get; internal set; } = new byte[0]; }
    public class UnityWebRequestAsyncOperation : AsyncOperation { public UnityWebRequest webRequest { get; internal set; } }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        public string url { get; set; }
        public string method { get; set; } = "GET";
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public Result result { get; private set; }

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET");

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            try
            {
                // A timeout of 0 means no limit in Unity, but here it falls back to 100 seconds,
                // so a slower reply ends as ConnectionError with "Request timeout".
                using var client = new HttpClient { Timeout = timeout > 0 ? TimeSpan.FromSeconds(timeout) : TimeSpan.FromSeconds(100) };
                using var response = client.Send(new HttpRequestMessage(new HttpMethod(method), Map(url)));
                responseCode = (long)response.StatusCode;
                string body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                downloadHandler.text = body;
                downloadHandler.data = System.Text.Encoding.UTF8.GetBytes(body);
                if (responseCode >= 400) { isHttpError = true; result = Result.ProtocolError; error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase; }
                else result = Result.Success;
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is OperationCanceledException || e is UriFormatException || e is InvalidOperationException)
            {
                isNetworkError = true; result = Result.ConnectionError;
                error = e is TaskCanceledException || e is OperationCanceledException ? "Request timeout" : "Cannot connect to destination host";
            }
            isDone = true;
            op.Complete();
            return op;
        }

        static string Map(string url)
        {
            string map = Environment.GetEnvironmentVariable("UNITY_HOST_MAP");
            if (string.IsNullOrEmpty(map) || !Uri.TryCreate(url, UriKind.Absolute, out var uri)) return url;
            foreach (string pair in map.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=', 2);
                if (kv.Length == 2 && string.Equals(kv[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
                    return "http://" + kv[1].Trim() + uri.PathAndQuery;
            }
            return url;
        }

        public void Dispose() { }
    }
}
