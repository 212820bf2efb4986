namespace TormeRa.Model.FattWeb
{
    /// <summary>
    /// Names are the three-letter SEPA payment-method codes, with explicit values 0 to 2.
    /// </summary>
    public enum SepaPaymentMode
    {
        /*
            CHK = CHECK
            TRF = STANDARD CREDIT TRANSFER
            TRA = PRIORITY CREDIT TRANSFER
        */

        CHK = 0,
        TRF = 1,
        TRA = 2
    }
}
