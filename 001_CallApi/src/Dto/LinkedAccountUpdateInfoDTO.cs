/*
 * Carries the old and new fiscal code and username for a linked account, plus a wrapper that pairs
 * it with an action list.
 */
namespace CallApi.Dto
{
    public class LinkedAccountUpdateInfoDTO: LinkedAccountBaseDTO
    {
        public LinkedAccountUpdateInfoDTO(CH2Sender sender)
        {
            Sender = sender;
        }

        public string FiscalCode { get; set; }
        public string FiscalCodeOld { get; set; }
        public string Username { get; set; }
        public string UsernameOld { get; set; }
        /// <summary>
        /// True only when a new value is set and differs from the old one: FiscalCode "X" with old
        /// "Y" sends, but a null new value never does.
        /// </summary>
        public bool Send =>
            (FiscalCode != null && FiscalCode != FiscalCodeOld) ||
            (Username != null && Username != UsernameOld);
    }

    public class LinkedAccountUpdateInfoCompleteDto
    {
        public LoginUnificataDTO ActionsModel { get; set; }
        public LinkedAccountUpdateInfoDTO InfoModel { get; set; }
    }
}
