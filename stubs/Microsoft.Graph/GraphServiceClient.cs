// Stand-in for Microsoft Graph SDK 4.x's GraphServiceClient, authentication provider and ServiceException:
// every request is authenticated by the provider, sent as Graph v1.0 JSON, and a non-success answer throws
// ServiceException with Graph's error code and message.
using System;
using System.Configuration;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.Graph
{
    public interface IAuthenticationProvider
    {
        Task AuthenticateRequestAsync(HttpRequestMessage request);
    }

    public class DelegateAuthenticationProvider : IAuthenticationProvider
    {
        private readonly Func<HttpRequestMessage, Task> _authenticate;

        public DelegateAuthenticationProvider(Func<HttpRequestMessage, Task> authenticateRequestAsyncDelegate) =>
            _authenticate = authenticateRequestAsyncDelegate;

        public Task AuthenticateRequestAsync(HttpRequestMessage request) => _authenticate(request);
    }

    public class Error
    {
        public string Code { get; set; }
        public string Message { get; set; }
        public override string ToString() => $"Code: {Code}\nMessage: {Message}";
    }

    public class ServiceException : Exception
    {
        public ServiceException(Error error, HttpStatusCode statusCode) : base(error.ToString())
        {
            Error = error;
            StatusCode = statusCode;
        }

        public Error Error { get; }
        public HttpStatusCode StatusCode { get; }
    }

    public class GraphServiceClient
    {
        private static readonly HttpClient Http = new HttpClient();
        private readonly IAuthenticationProvider _auth;

        public GraphServiceClient(IAuthenticationProvider authenticationProvider)
        {
            _auth = authenticationProvider;
            // The optional GraphBaseUrl app setting replaces the default service root here; the
            // SDK's client never reads application configuration, and its base URL comes only from
            // its constructor.
            BaseUrl = (ConfigurationManager.AppSettings["GraphBaseUrl"] ?? "https://graph.microsoft.com/v1.0").TrimEnd('/');
        }

        public string BaseUrl { get; }

        public UsersIndexer Users => new UsersIndexer(this);

        public SubscriptionsRequestBuilder Subscriptions => new SubscriptionsRequestBuilder(this, BaseUrl + "/subscriptions");

        /// <summary>Sends on the thread pool, so callers that block on .Result from a UI thread do not deadlock.</summary>
        internal Task<JToken> SendAsync(HttpMethod method, string url, object body, System.Collections.Generic.IEnumerable<HeaderOption> headers) =>
            Task.Run(async () =>
            {
                using (var request = new HttpRequestMessage(method, url))
                {
                    foreach (var h in headers) request.Headers.TryAddWithoutValidation(h.Name, h.Value);
                    if (body != null)
                        request.Content = new StringContent(JsonConvert.SerializeObject(body, GraphJson.Settings), Encoding.UTF8, "application/json");
                    await _auth.AuthenticateRequestAsync(request).ConfigureAwait(false);
                    using (var response = await Http.SendAsync(request).ConfigureAwait(false))
                    {
                        var text = response.Content == null ? null : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        if (!response.IsSuccessStatusCode)
                        {
                            JToken error = null;
                            try { error = JObject.Parse(text ?? "{}")["error"]; } catch (JsonException) { }
                            throw new ServiceException(new Error
                            {
                                Code = (string)error?["code"] ?? response.StatusCode.ToString(),
                                Message = (string)error?["message"] ?? text
                            }, response.StatusCode);
                        }
                        if (string.IsNullOrWhiteSpace(text)) return null;
                        using (var reader = new JsonTextReader(new System.IO.StringReader(text)) { DateParseHandling = DateParseHandling.None })
                            return JToken.ReadFrom(reader);
                    }
                }
            });
    }

    public sealed class UsersIndexer
    {
        private readonly GraphServiceClient _client;
        internal UsersIndexer(GraphServiceClient client) => _client = client;
        public IUserRequestBuilder this[string id] => new UserRequestBuilder(_client, _client.BaseUrl + "/users/" + Uri.EscapeDataString(id));
    }

    internal sealed class HeaderOption
    {
        public HeaderOption(string name, string value) { Name = name; Value = value; }
        public string Name { get; }
        public string Value { get; }
    }
}
