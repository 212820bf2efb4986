/*
 * Activation stages of a legal questionnaire: to fill, awaiting signature, awaiting approval, to
 * verify, accepted.
 */
using TormeRa.Common.Attributes;

namespace TormeRa.Model.Privacy {
    public enum StatiAttivazioneQuestionarioGiuridico
    {
        DA_COMPILARE,
        IN_ATTESA_DI_FIRMA,
        IN_ATTESA_DI_APPROVAZIONE,

        DA_VERIFICARE,
        ACCETTATO
    }
}
