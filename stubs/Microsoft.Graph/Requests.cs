// Stand-in for Microsoft Graph SDK 4.x's requests: OData query options ($top, $filter, $orderby, $expand) and
// headers, then GET / POST (add) / PATCH (update) / DELETE of an item or a collection, and POST of an action.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Microsoft.Graph
{
    public abstract class BaseRequest
    {
        private readonly GraphServiceClient _client;
        private readonly string _url;
        private readonly List<KeyValuePair<string, string>> _query = new List<KeyValuePair<string, string>>();
        private readonly List<HeaderOption> _headers = new List<HeaderOption>();

        protected BaseRequest(GraphServiceClient client, string url) { _client = client; _url = url; }

        protected void AddQuery(string name, string value) => _query.Add(new KeyValuePair<string, string>(name, value));

        protected void AddHeader(string name, string value) => _headers.Add(new HeaderOption(name, value));

        protected Task<JToken> SendAsync(HttpMethod method, object body)
        {
            var url = _query.Count == 0 ? _url : _url + "?" + string.Join("&", _query.Select(q => q.Key + "=" + Uri.EscapeDataString(q.Value)));
            return _client.SendAsync(method, url, body, _headers);
        }
    }

    public class EntityRequest<T> : BaseRequest where T : class
    {
        internal EntityRequest(GraphServiceClient client, string url) : base(client, url) { }

        public EntityRequest<T> Header(string name, string value) { AddHeader(name, value); return this; }

        public EntityRequest<T> Expand(string value) { AddQuery("$expand", value); return this; }

        public async Task<T> GetAsync() => GraphJson.To<T>(await SendAsync(HttpMethod.Get, null).ConfigureAwait(false));

        public async Task<T> UpdateAsync(T item) => GraphJson.To<T>(await SendAsync(new HttpMethod("PATCH"), item).ConfigureAwait(false));

        public Task DeleteAsync() => SendAsync(HttpMethod.Delete, null);
    }

    public class CollectionRequest<T, TPage> : BaseRequest where T : class where TPage : CollectionPage<T>, new()
    {
        internal CollectionRequest(GraphServiceClient client, string url) : base(client, url) { }

        public CollectionRequest<T, TPage> Top(int value) { AddQuery("$top", value.ToString()); return this; }

        public CollectionRequest<T, TPage> Filter(string value) { AddQuery("$filter", value); return this; }

        public CollectionRequest<T, TPage> OrderBy(string value) { AddQuery("$orderby", value); return this; }

        public CollectionRequest<T, TPage> Expand(string value) { AddQuery("$expand", value); return this; }

        public CollectionRequest<T, TPage> Header(string name, string value) { AddHeader(name, value); return this; }

        /// <summary>One page: the answer's "value" array.</summary>
        public async Task<TPage> GetAsync()
        {
            // Only the "value" array is read and "@odata.nextLink" is ignored, so later pages
            // cannot be fetched, unlike the SDK's collection pages, whose NextPageRequest follows
            // that link.
            var json = await SendAsync(HttpMethod.Get, null).ConfigureAwait(false);
            var page = new TPage();
            foreach (var item in (JArray)json["value"]) page.Add(GraphJson.To<T>(item));
            return page;
        }

        public async Task<T> AddAsync(T item) => GraphJson.To<T>(await SendAsync(HttpMethod.Post, item).ConfigureAwait(false));
    }

    /// <summary>An action (move, sendMail, reply, forward) posted with its parameters as the JSON body.</summary>
    public class ActionRequest<T> : BaseRequest where T : class
    {
        private readonly object _parameters;

        internal ActionRequest(GraphServiceClient client, string url, object parameters) : base(client, url) => _parameters = parameters;

        public async Task<T> PostAsync() => GraphJson.To<T>(await SendAsync(HttpMethod.Post, _parameters).ConfigureAwait(false));
    }

    public interface IMessageMoveRequest
    {
        Task<Message> PostAsync();
    }

    public class MessageMoveRequest : ActionRequest<Message>, IMessageMoveRequest
    {
        internal MessageMoveRequest(GraphServiceClient client, string url, object parameters) : base(client, url, parameters) { }
    }
}
