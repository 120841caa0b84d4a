using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LightJson;

namespace RALNOFEN.Web
{
    /// <summary>
    /// The result of a web request: status, body, and the error when it failed.
    /// </summary>
    public class WebRequestResponseWithHandler : WebRequestResponse
    {
        public string Text { get; set; }
        /// <summary>The body as received (archives and images are not text).</summary>
        public byte[] Data { get; set; }

        public bool HasError => Error != null;

        public JsonValue DownloadAsJsonValue => LightJson.Serialization.JsonReader.Parse(Text);
    }

    /// <summary>
    /// Plain HTTP requests. The transport is an HttpMessageHandler, which the start program (or a
    /// test) may set to a stand-in of the server on this machine.
    /// </summary>
    public static class Rest
    {
        /// <summary>
        /// Null: real HTTP.
        /// </summary>
        public static HttpMessageHandler MessageHandler { get; set; }

        private static HttpClient client;
        private static HttpMessageHandler clientHandler;

        private static HttpClient Client
        {
            get
            {
                if (client == null || clientHandler != MessageHandler)
                {
                    clientHandler = MessageHandler;
                    client = MessageHandler != null ? new HttpClient(MessageHandler, false) : new HttpClient();
                }
                return client;
            }
        }

        public static WebRequestResponseWithHandler Send(HttpMethod method, string uri, IDictionary<string, string> headers, string body, string contentType)
        {
            try
            {
                var request = new HttpRequestMessage(method, uri);
                if (headers != null)
                {
                    foreach (var header in headers) request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                if (body != null)
                {
                    request.Content = new StringContent(body, Encoding.UTF8, contentType ?? "application/json");
                }

                using HttpResponseMessage response = Client.Send(request);
                byte[] data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                string text = Encoding.UTF8.GetString(data);
                return new WebRequestResponseWithHandler
                {
                    StatusCode = (long)response.StatusCode,
                    Text = text,
                    Data = data,
                    Error = response.IsSuccessStatusCode ? null : $"HTTP {(int)response.StatusCode}: {text}"
                };
            }
            catch (Exception e)
            {
                return new WebRequestResponseWithHandler { StatusCode = 0, Error = e.Message };
            }
        }

        public static void GetRequest(string uri, IDictionary<string, string> headers, Action<WebRequestResponseWithHandler> callback)
        {
            callback?.Invoke(Send(HttpMethod.Get, uri, headers, null, null));
        }

        public static void PostRequest(string uri, IDictionary<string, string> headers, string body, string contentType, Action<WebRequestResponseWithHandler> callback)
        {
            callback?.Invoke(Send(HttpMethod.Post, uri, headers, body, contentType));
        }

        /// <summary>
        /// Sends a JSON body by PUT off the calling thread. With toMainThread, the caller resumes
        /// on the frame loop it called from; a cancelled token throws.
        /// </summary>
        public static async Task<WebRequestResponse> PutRequestAsync(string uri, IDictionary<string, string> headers, string body, bool toMainThread = true, CancellationToken cancellationToken = default)
        {
            WebRequestResponse response = await Task.Run(() => Send(HttpMethod.Put, uri, headers, body, "application/json"), cancellationToken).ConfigureAwait(toMainThread);
            cancellationToken.ThrowIfCancellationRequested();
            return response;
        }
    }
}
