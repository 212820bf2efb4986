/*
 * Defines request and response shapes for a MobyPay integration. A create request pairs a token
 * with a MobyPayCreateRequestItem, whose Checkouts each hold bills and a payer. JsonProperty
 * attributes map these nested types to snake_case JSON names, while the token, delete and update
 * DTOs and the create wrapper have no attributes and keep their property names. Create responses
 * return per-bill results keyed by bill number and checkout reference. MobypayDeleteResponseDto
 * decides on its own whether a delete failed, from its Error text.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace TormeRa.Dto.MobyPay
{
    public class MobypayAccessTokenRequestDto
    {
        public Guid IdStudio { get; set; }
        public Guid IdInstallazione { get; set; }
    }

    /// <summary>
    /// Adds nothing, so a checkout-URL request sends the same IdStudio and IdInstallazione pair as
    /// an access-token request.
    /// </summary>
    public class MobyPayCreateCheckoutUrlRequestDto : MobypayAccessTokenRequestDto
    {

    }

    public class MobyPayDeleteRequestDTO
    {
        public string BillNumber { get; set; }
        public string Token { get; set; }
    }

    public class MobypayDeleteResponseDto
    {
        public string Error { get; set; }
        public string Message { get; set; }

        /// <summary>
        /// An error only when Error has text other than OK or NOT FOUND, compared through ToUpper:
        /// null, blank, "ok" and "Not Found" all count as success, while "timeout" counts as an
        /// error.
        /// </summary>
        public bool IsError()
        {
            return !string.IsNullOrWhiteSpace(Error) &&
                Error.ToUpper() != "OK" &&
                Error.ToUpper() != "NOT FOUND";
        }
    }

    public class MobyPayCreateRequestDto
    {
        public string Token { get; set; }
        public MobyPayCreateRequestItem CreateModel { get; set; }
    }

    public class MobyPayCreateRequestItem
    {
        [JsonProperty("webhook_url")]
        public string WebhookUrl { get; set; }

        [JsonProperty("return_url")]
        public string ReturnUrl { get; set; }

        [JsonProperty("checkouts")]
        public List<MobypayCheckout> Checkouts { get; set; }
    }

    public class MobypayCheckout
    {
        [JsonProperty("bills")]
        public List<MobypayBill> Bills { get; set; }
        [JsonProperty("payer")]
        public MobypayPayer Payer { get; set; }
    }

    public class MobypayPayer
    {
        [JsonProperty("address")]
        public string Address { get; set; }
        [JsonProperty("business_number")]
        public string BusinessNumber { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }
        [JsonProperty("fiscal_code")]
        public string FiscalCode { get; set; }
        [JsonProperty("mobile_number")]
        public string MobileNumber { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("payer_id")]
        public string PayerId { get; set; }
        [JsonProperty("phone_number")]
        public string PhoneNumber { get; set; }
        /// <summary>
        /// Sent as a JSON boolean under totp_authentication and defaults to false when unset.
        /// </summary>
        [JsonProperty("totp_authentication")]
        public bool TotpAuthentication { get; set; }
    }

    public class MobypayBill
    {
        [JsonProperty("amount")]
        public float Amount { get; set; }
        [JsonProperty("bank_account")]
        public string BankAccount { get; set; }
        [JsonProperty("checkout_reference")]
        public string CheckoutReference { get; set; }
        [JsonProperty("currency")]
        public string Currency { get; set; }
        /// <summary>
        /// DueDate is a plain string, so its date format is whatever the caller puts in, not
        /// enforced by this type.
        /// </summary>
        [JsonProperty("due_date")]
        public string DueDate { get; set; }
        [JsonProperty("statement_descriptor")]
        public string StatementDescriptor { get; set; }
        [JsonProperty("ui_icon")]
        public string UiIcon { get; set; }
        [JsonProperty("ui_info_array")]
        public List<MobypayUiInfo> UiInfoArray { get; set; }
        [JsonProperty("ui_title")]
        public string UiTitle { get; set; }
    }

    public class MobypayUiInfo
    {
        [JsonProperty("label")]
        public string Label { get; set; }
        [JsonProperty("value")]
        public string Value { get; set; }
    }

    public class MobyPayCreateResponseDto
    {
        [JsonProperty("bills")]
        public List<MobyPayCreateBillResponseDto> Bills { get; set; }
    }

    /// <summary>
    /// One entry per created bill; it shares the checkout_reference key with MobypayBill, and its
    /// state and error come back as raw strings.
    /// </summary>
    public class MobyPayCreateBillResponseDto
    {
        [JsonProperty("bill_number")]
        public string BillNumber { get; set; }
        [JsonProperty("checkout_reference")]
        public string CheckoutReference { get; set; }
        [JsonProperty("checkout_url")]
        public string CheckoutUrl { get; set; }
        [JsonProperty("created_date")]
        public string CreatedDate { get; set; }
        [JsonProperty("error_message")]
        public string ErrorMessage { get; set; }
        [JsonProperty("payer_id")]
        public string PayerId { get; set; }
        [JsonProperty("state")]
        public string State { get; set; }
    }

    /// <summary>
    /// Holds a database name and the update as unparsed JSON text, leaving deserialization to the
    /// receiver.
    /// </summary>
    public class MobyPayReceiveUpdateDto
    {
        public string DbName { get; set; }
        public string Json { get; set; }
    }
}
