// Stand-in for Unity's UnityWebRequest, DownloadHandler, UnityWebRequestAsyncOperation and WWWForm:
// real HTTP through one shared HttpClient. SendWebRequest runs the request to its end at once
// (waiting at most 10 s) and returns an operation that is already done: frames run much faster than
// real time here, so a request that took frames would stretch game time. A refused connection, a
// host that doesn't resolve or a timeout set isNetworkError and error; a status of 400 or more sets
// isHttpError, with error "HTTP/1.1 <code> <reason>", as Unity reports them.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Sockets;

namespace UnityEngine.Networking {
    public class UnityWebRequest : IDisposable {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        private byte[] body;
        private string contentType;
        private bool sent, disposed;

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public bool isDone { get; private set; }

        public UnityWebRequest(string url, string method) {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri) =>
            new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        /// <summary>Posts the form's fields as application/x-www-form-urlencoded.</summary>
        public static UnityWebRequest Post(string uri, WWWForm formData) =>
            new UnityWebRequest(uri, "POST") {
                downloadHandler = new DownloadHandlerBuffer(),
                body = formData.data,
                contentType = "application/x-www-form-urlencoded",
            };

        public UnityWebRequestAsyncOperation SendWebRequest() {
            if (disposed) throw new ObjectDisposedException(nameof(UnityWebRequest));
            if (sent) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin sending the request again");
            sent = true;
            run();
            isDone = true;
            var op = new UnityWebRequestAsyncOperation(this) { progress = 1f };
            op.done = true;
            return op;
        }

        void run() {
            try {
                using var request = new HttpRequestMessage(new HttpMethod(method), url);
                if (body != null) {
                    request.Content = new ByteArrayContent(body);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                }
                using var response = client.Send(request, HttpCompletionOption.ResponseContentRead);
                responseCode = (long)response.StatusCode;
                using (var stream = response.Content.ReadAsStream()) {
                    var buffer = new System.IO.MemoryStream();
                    stream.CopyTo(buffer);
                    if (downloadHandler != null) downloadHandler.data = buffer.ToArray();
                }
                if (responseCode >= 400) {
                    isHttpError = true;
                    error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                }
            } catch (HttpRequestException e) {
                networkError(e.HttpRequestError switch {
                    HttpRequestError.NameResolutionError => "Cannot resolve destination host",
                    HttpRequestError.ConnectionError => "Cannot connect to destination host",
                    HttpRequestError.SecureConnectionError => "Unable to complete SSL connection",
                    _ => e.InnerException is SocketException ? "Cannot connect to destination host" : "Unknown Error",
                });
            } catch (OperationCanceledException) {
                networkError("Request timeout");
            } catch (Exception e) when (e is UriFormatException || e is InvalidOperationException || e is NotSupportedException || e is ArgumentException) {
                networkError("Malformed URL");
            }
        }

        void networkError(string message) {
            isNetworkError = true;
            error = message;
        }

        public void Dispose() => disposed = true;
    }

    public class DownloadHandler {
        protected DownloadHandler() { }
        /// <summary>The bytes received.</summary>
        public byte[] data { get; internal set; } = new byte[0];
        /// <summary>The bytes received as UTF-8 text.</summary>
        public string text => System.Text.Encoding.UTF8.GetString(data);
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler {
        public DownloadHandlerBuffer() { }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        public UnityWebRequest webRequest { get; }
    }
}

namespace UnityEngine {
    public class WWWForm {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));

        /// <summary>The fields, URL-encoded as a form posts them.</summary>
        public byte[] data {
            get {
                var parts = new List<string>();
                foreach (var f in fields) parts.Add(Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value));
                return System.Text.Encoding.UTF8.GetBytes(string.Join("&", parts));
            }
        }
    }
}
