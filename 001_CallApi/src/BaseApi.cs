/*
 * Fetches a bearer token from an HTTP API and hands it out as a request header. The constructor
 * reads the endpoints and credentials from app settings, SetToken posts the credentials to the
 * auth endpoint and keeps the access token, and GetToken wraps that token, so SetToken must run
 * first.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Net.Http;
using CallApi.Dto;
using CallApi.Utils;
using TormeRa.Core.Logging;

namespace CallApi
{
    public class BaseApi
    {
        protected static readonly ILog _logger = LogProvider.GetCurrentClassLogger();
        private AuthDto AuthInfo { get; set; }
        protected string Token { get; set; }

        protected string ApiBaseEndpoint { get; set; }
        protected string AuthEndpoint { get; set; }


        public BaseApi()
        {
            ApiBaseEndpoint = ConfigurationManager.AppSettings.Get("H2ApiEndpoint");
            // The setting is appended as plain text to the base endpoint, so it holds only the
            // path part.
            AuthEndpoint = ApiBaseEndpoint + ConfigurationManager.AppSettings.Get("AuthEndpoint");
            AuthInfo = new AuthDto
            {
                Username = ConfigurationManager.AppSettings.Get("AuthUsername"),
                Key = ConfigurationManager.AppSettings.Get("AuthKey")
            };
        }
        public void SetToken()
        {
            var result = HttpUtilities.Post<JwtTokenDto>(AuthEndpoint, AuthInfo);
            // Only an error logs and returns, leaving Token unchanged; a warning alone falls
            // through and the token is still read.
            if (result.IsWarning() || result.IsError())
            {
                if (result.IsError())
                {
                    _logger?.ErrorFormatWithStackTrace("Errore " + result.Message);
                    return;
                }
            }
            Token = result.Item.access_token;
        }
        /// <summary>
        /// Builds a new one-entry header map on each call from the current Token.
        /// </summary>
        public Dictionary<string, string> GetToken()
        {
            return new Dictionary<string, string>
            {
                { "Authorization", "Bearer " + Token }
            };
        }
        private class AuthDto
        {
            public string Username { get; set; }
            public string Key { get; set; }
        }
        private class JwtTokenDto
        {
            public string token_type { get; set; } = "bearer";

            public string access_token { get; set; }

            public string refresh_token { get; set; }

            public string user_id { get; set; }

            public long expires_in { get; set; }
            public string username { get; set; }
        }
    }
}
