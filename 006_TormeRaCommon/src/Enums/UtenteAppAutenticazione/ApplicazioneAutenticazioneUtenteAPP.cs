/*
 * Applications a user authentication can belong to; the single member is 1, so zero names none.
 */
using System.ComponentModel;

namespace TormeRa.Common.Enums.UtenteAppAutenticazione
{
    public enum ApplicazioneAutenticazioneUtenteAPP
    {
        [Description("MobyPay")]
        MobyPay = 1
    }
}
