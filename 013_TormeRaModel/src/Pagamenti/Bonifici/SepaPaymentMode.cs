/*
 * SEPA payment method codes, with the members named exactly as the codes CHK, TRF and TRA.
 */
namespace TormeRa.Model.Pagamenti.Bonifici {
    public enum SepaPaymentMode {
        CHK,
        TRF,
        TRA
    }
}
