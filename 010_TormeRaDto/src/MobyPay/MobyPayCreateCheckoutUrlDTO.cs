/*
 * Result carrying a checkout URL and whether biometrics are needed.
 */
namespace TormeRa.Dto.MobyPay
{
    public class MobyPayCreateCheckoutUrlDTO
    {
        public string CheckoutUrl { get; set; }
        public bool NeedBiometrics { get; set; }
    }
}
