/*
 * Calls an HTTP proxy for invoice lists, invoice file downloads and MAV bollettino creation. Each
 * request method first calls GetAccessToken, which posts to the auth URL with the configured
 * static bearer token and returns a session token. The main request then carries both the bearer
 * token and that session token as X-Auth-Token. All calls block on .Result, and the invoice list
 * and MAV replies are unwrapped from ResponseDto<T>.msg. Only CreaMAVOnlineNoDoc catches
 * exceptions, logging them and returning null; the others let them reach the caller.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Authentication;
using System.Text;
using TormeRa.Core.Logging;
using TormeRa.Dto.H2Api;
using Newtonsoft.Json;

namespace CallApi
{
    public class H2ProxyService
    {
        private static readonly ILog _logger = LogProvider.GetCurrentClassLogger();

        /// <summary>
        /// Static bearer token from the H2ApiProxyAuthToken setting, sent on the auth call and on
        /// every later request.
        /// </summary>
        private readonly string tokenH2ApiTormera;
        
        public readonly string Host;
        private readonly string urlAuth;
        private readonly string urlInvoiceList;
        private readonly string urlInvoiceDownload;
        private readonly string urlMavIntesaCodiceBollettino;

        public H2ProxyService()
        {
            Host = System.Configuration.ConfigurationManager.AppSettings.Get("H2ApiProxyEndpoint");
            urlAuth = Host + "auth";
            urlInvoiceList = Host + "listafatture";
            urlInvoiceDownload = Host + "filefattura";
            urlMavIntesaCodiceBollettino = Host + "proxyIntesa";
            tokenH2ApiTormera = System.Configuration.ConfigurationManager.AppSettings.Get("H2ApiProxyAuthToken");
            
        }

        /// <summary>
        /// Ottiene il token di accesso all'API
        /// </summary>
        /// <returns>Token di accesso</returns>
        public TokenDto GetAccessToken()
        {
            // upgrade the security protocol for the HttpClient
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // the url for the POST method
            var urlAuthH2Api = urlAuth;

            // A new client per call, disposed afterwards. The status code is not checked, so an
            // error body is also deserialized as TokenDto.
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", tokenH2ApiTormera);

                // call the api with the post content and get the response
                var response = client.PostAsync(urlAuthH2Api, null).Result;

                // convert the API response to a string
                string jsonResult = response.Content.ReadAsStringAsync().Result;

                // deserialize the json to a class to get the token
                return JsonConvert.DeserializeObject<TokenDto>(jsonResult);
            }
        }

        public HttpResponseMessage ChiamaApiPostDownload(string output)
        {
            // A fresh session token is fetched on every download, which costs an extra round trip
            // each time.
            TokenDto tokenClass = GetAccessToken();

            // Process-wide setting, which GetAccessToken has just set as well.
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            var postContent = new StringContent(output, Encoding.UTF8, "application/json");

            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization =
                    new AuthenticationHeaderValue("Bearer", tokenH2ApiTormera);
                client.DefaultRequestHeaders.Add("X-Auth-Token", tokenClass.token);

                // Returns the raw response, and the caller owns disposing it. PostAsync buffers
                // the content by default, so it stays readable after the client is disposed.
                return client.PostAsync(urlInvoiceDownload, postContent).Result;
            }
        }

        /// <summary>
        /// Chiama un API post
        /// </summary>
        /// <param name="output">Body with API json model</param>
        /// <returns>Response content con l'attributo messaggio che contiene le fatture</returns>
        public T GetPassiveInvoice<T>(string output) where T : class
        {
            var tokenClass = GetAccessToken();

            var postContent = new StringContent(output, Encoding.UTF8, "application/json");
            // TLS 1.2 is pinned on this handler only; the handler is disposed with the client.
            HttpClientHandler httpClientHandler = new HttpClientHandler();
            httpClientHandler.SslProtocols = SslProtocols.Tls12;

            using (var client = new HttpClient(httpClientHandler))
            {
                client.DefaultRequestHeaders.Authorization =
                    new AuthenticationHeaderValue("Bearer", tokenH2ApiTormera);
                client.DefaultRequestHeaders.Add("X-Auth-Token", tokenClass.token);

                string response = client.PostAsync(urlInvoiceList, postContent).Result.Content
                    .ReadAsStringAsync().Result;
                // The body must be a ResponseDto<T> envelope; its msg field is the returned
                // payload.
                T ret = JsonConvert.DeserializeObject<ResponseDto<T>>(response).msg;

                return ret;
            }
        }


        public T CreaMAVOnlineNoDoc<T>(string jsonModel) where T : class
        {
            try
            {
                var tokenClass = GetAccessToken();

                var postContent = new StringContent(jsonModel, Encoding.UTF8, "application/json");
                HttpClientHandler httpClientHandler = new HttpClientHandler();
                // Unlike GetPassiveInvoice, this handler also allows TLS 1.0 and 1.1.
                httpClientHandler.SslProtocols = SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12;


                using (var client = new HttpClient(httpClientHandler))
                {
                    client.DefaultRequestHeaders.Authorization =
                        new AuthenticationHeaderValue("Bearer", tokenH2ApiTormera);
                    client.DefaultRequestHeaders.Add("X-Auth-Token", tokenClass.token);

                    string response = client.PostAsync(urlMavIntesaCodiceBollettino, postContent).Result.Content
                        .ReadAsStringAsync().Result;
                    T ret = JsonConvert.DeserializeObject<ResponseDto<T>>(response).msg;

                    return ret;
                }
            }
            catch (Exception ex)
            {
                _logger.ErrorFormatWithStackTrace(ex.Message, 2);
                // Any failure, including the token call, becomes a null return, so callers cannot
                // tell network errors from parse errors.
                return null;
            }
        }

    }
}
