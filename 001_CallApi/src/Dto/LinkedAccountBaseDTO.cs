/*
 * Sender and account id shared by LinkedAccountUpdateInfoDTO and LoginUnificataDTO.
 */
namespace CallApi.Dto
{
    public class LinkedAccountBaseDTO
    {
        public CH2Sender Sender { get; set; }
        public string AccountId { get; set; }
    }
}
