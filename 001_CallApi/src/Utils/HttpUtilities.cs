/*
 * Blocking JSON GET and POST helpers that expect the server to answer with a Result<T> envelope.
 * Each call builds its own client, adds optional headers and waits for the response. It throws on
 * a non-success status or on a returned error code, then catches every exception into a new logged
 * error Result. Failures therefore come back as a Result with Code -1 rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using CallApi.Dto;
using TormeRa.Core.Logging;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Text;
using System.Security.Authentication;

namespace CallApi.Utils
{
    internal static class HttpUtilities
    {
        private static readonly ILog _logger = LogProvider.GetCurrentClassLogger();

        /// <summary>
        /// Null headers are skipped. DefaultRequestHeaders.Add throws for content headers such as
        /// Content-Type, and that exception ends up in the caller's error Result.
        /// </summary>
        private static HttpClient AddHeaders(this HttpClient client, Dictionary<string, string> headers)
        {
            //Aggiungo parametri speciali
            if (headers!=null)
                foreach (KeyValuePair<string, string> item in headers)
                {
                    client.DefaultRequestHeaders.Add(item.Key, item.Value);

                }
            return client;
        }

        private static T GetResponse<T>(this HttpResponseMessage result) where T : class
        {
            // Task.Run plus Wait blocks the caller. A body that is JSON null yields null, which
            // then fails at IsError and is caught.
            var task = Task.Run(() => { return result.Content.ReadAsStringAsync(); });
            task.Wait();

            return JsonConvert.DeserializeObject<T>(task.Result);
        }

        public static Result<TResponse> Post<TResponse>(string apiUrl, object content, Dictionary<string, string> headers = null)
        {
            Result<TResponse> result = null;
            try
            {
                HttpClientHandler httpClientHandler = new HttpClientHandler();
                // Allows TLS 1.0 to 1.2 for this client only; the handler is disposed with it.
                httpClientHandler.SslProtocols = SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12;

                using (var client = new HttpClient(httpClientHandler))
                {
                    client.AddHeaders(headers);

                    // Newtonsoft serializes content with default settings, so a null content posts
                    // the text null.
                    var requestContentTask = JsonConvert.SerializeObject(content);
                    var requestContent = new StringContent(requestContentTask, Encoding.UTF8, "application/json");

                    var task = Task.Run(() => { return client.PostAsync(apiUrl, requestContent); });
                    // Wait wraps a failed request in AggregateException, so that exception's
                    // message is what reaches the error Result.
                    task.Wait();

                    HttpResponseMessage result1 = task.Result;

                    // A non-success status throws with the reason phrase; for example, 404 gives
                    // "Not Found".
                    if (!result1.IsSuccessStatusCode) throw new Exception(result1.ReasonPhrase);

                    result = result1.GetResponse<Result<TResponse>>();
                    // Only negative codes throw; a warning with a positive Code is returned as
                    // received.
                    if (result.IsError())
                        throw new Exception(result.Message);
                }
            }
            catch (Exception ex)
            {
                result = new Result<TResponse>();
                // Error sets Code -1 and Type Error on a fresh Result, so Item is left at its
                // default.
                result.Error(ex.Message);
                _logger.ErrorFormatWithStackTrace(ex.Message, 3);
            }

            return result;
        }



        /// <summary>
        /// Same flow as Post, with no request body.
        /// </summary>
        public static Result<TResponse> Get<TResponse>(string apiUrl, Dictionary<string, string> headers = null)
        {
            Result<TResponse> result = null;
            try
            {
                HttpClientHandler httpClientHandler = new HttpClientHandler();
                httpClientHandler.SslProtocols = SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12;

                using (var client = new HttpClient(httpClientHandler))
                {
                    client.AddHeaders(headers);

                    var task = Task.Run(() => { return client.GetAsync(apiUrl); });
                    task.Wait();

                    HttpResponseMessage result1 = task.Result;

                    if (!result1.IsSuccessStatusCode) throw new Exception(result1.ReasonPhrase);

                    result = result1.GetResponse<Result<TResponse>>();
                    if (result.IsError())
                        throw new Exception(result.Message);
                }
            }
            catch (Exception ex)
            {
                result = new Result<TResponse>();
                result.Error(ex.Message);
                _logger.ErrorFormatWithStackTrace(ex.Message, 3);
            }

            return result;
        }
    }
}
