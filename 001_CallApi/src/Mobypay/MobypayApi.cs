/*
 * Client for bill, checkout, token and update operations routed through the application's own API.
 * The constructor reads each route from app settings. Each call posts JSON to ApiBaseEndpoint +
 * MobypayEndpoint + route, with GetToken() as headers, through HttpUtilities.Post, which already
 * turns failures into error Results. SetAccessToken must run first: it stores MobypayToken on the
 * instance, and DeleteBill and CreateBill copy it into their request bodies. Callers must handle
 * both an error Result and a null, since the catch blocks return null.
 */
using System;
using System.Configuration;
using CallApi.Dto;
using CallApi.Utils;
using TormeRa.Core.Logging;
using TormeRa.Dto.MobyPay;

namespace CallApi.Mobypay
{
    public class MobypayApi : BaseApi
    {
        protected string MobypayToken { get; set; }
        protected string MobypayEndpoint { get; set; }
        protected string CreateCheckoutUrl { get; set; }
        protected string TokenUrl { get; set; }
        protected string DeleteUrl { get; set; }
        protected string CreateUrl { get; set; }
        protected string ReceiveUpdateUrl { get; set; }

        public MobypayApi()
        {
            // A missing setting reads as null, which interpolates as empty text, so a missing
            // route posts to the preceding URL parts alone.
            MobypayEndpoint = ConfigurationManager.AppSettings.Get("MobypayEndpoint");
            CreateCheckoutUrl = ConfigurationManager.AppSettings.Get("CheckoutUrlEndpoint");
            TokenUrl = ConfigurationManager.AppSettings.Get("TokenEndpoint");
            DeleteUrl = ConfigurationManager.AppSettings.Get("DeleteBillEndpoint");
            CreateUrl = ConfigurationManager.AppSettings.Get("CreateBillEndpoint");
            ReceiveUpdateUrl = ConfigurationManager.AppSettings.Get("ReceiveUpdateEndpoint");
        }


        private Result<TResponse> Post<TRequest, TResponse>(string apiUrl, TRequest request) where TRequest : class
        {
            return HttpUtilities.Post<TResponse>($"{ApiBaseEndpoint}{MobypayEndpoint}{apiUrl}", request,
                GetToken());
        }


        public Result<MobyPayCreateCheckoutUrlDTO> GetCheckoutUrl(Guid idStudio, Guid idInstallazione)
        {
            try
            {
                MobyPayCreateCheckoutUrlRequestDto request = new MobyPayCreateCheckoutUrlRequestDto()
                {
                    IdStudio = idStudio,
                    IdInstallazione = idInstallazione
                };

                return this.Post<MobyPayCreateCheckoutUrlRequestDto, MobyPayCreateCheckoutUrlDTO>(CreateCheckoutUrl, request);
            }
            catch (Exception )
            {
                // The exception is dropped without logging, unlike the other methods.
                return null;
            }
        }


        public bool SetAccessToken(Guid idStudio, Guid idInstallazione)
        {
            try
            {
                MobypayAccessTokenRequestDto request = new MobypayAccessTokenRequestDto()
                {
                    IdStudio = idStudio,
                    IdInstallazione = idInstallazione
                };

                Result<string> result = this.Post<MobypayAccessTokenRequestDto, string>(TokenUrl, request);

                // The null-conditional call and == true treat a null result as failure. On success
                // the token is kept for later calls on this instance.
                if (result?.IsOk() == true)
                {
                    MobypayToken = result.Item;
                    return true;
                }

                // An error result leaves any earlier MobypayToken unchanged.
                return false;
            }
            catch (Exception ex)
            {
                _logger.ErrorFormatWithStackTrace(ex.Message, 2);
                return false;
            }
        }


        public Result<MobypayDeleteResponseDto> DeleteBill(string billNumber)
        {
            try
            {
                // Token is whatever SetAccessToken last stored, or null if it never succeeded on
                // this instance.
                MobyPayDeleteRequestDTO request = new MobyPayDeleteRequestDTO()
                {
                    BillNumber = billNumber,
                    Token = MobypayToken
                };

                return this.Post<MobyPayDeleteRequestDTO, MobypayDeleteResponseDto>(DeleteUrl, request);
            }
            catch (Exception ex)
            {
                _logger.ErrorFormatWithStackTrace(ex.Message, 2);
                return null;
            }
        }

        public Result<MobyPayCreateResponseDto> CreateBill(MobyPayCreateRequestItem mobypayItem)
        {
            try
            {
                // Wraps the caller's item with the stored token, under the same rule as
                // DeleteBill.
                MobyPayCreateRequestDto request = new MobyPayCreateRequestDto()
                {
                    Token = MobypayToken,
                    CreateModel = mobypayItem
                };

                return this.Post<MobyPayCreateRequestDto, MobyPayCreateResponseDto>(CreateUrl, request);
            }
            catch (Exception ex)
            {
                _logger.ErrorFormatWithStackTrace(ex.Message, 2);
                return null;
            }
        }

        public Result<bool> SendUpdate(MobyPayReceiveUpdateDto mobypayItem)
        {
            try
            {
                // Posts the caller's DTO directly, with no stored token, and builds the URL the
                // same way as Post.
                return HttpUtilities.Post<bool>($"{ApiBaseEndpoint}{MobypayEndpoint}{ReceiveUpdateUrl}", mobypayItem, GetToken());
            }
            catch (Exception ex)
            {
                _logger.ErrorFormatWithStackTrace(ex.Message, 2);
                return null;
            }
        }
    }
}
