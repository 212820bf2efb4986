/*
 * Outcome of a check on building systems: error (zero, the default), self-certification, or OK.
 */
using TormeRa.Common;
using TormeRa.Common.Enums;
using TormeRa.Model.Gestioni.Rate;
using DevExpress.Xpo;

namespace TormeRa.Model.Condomini.RegistroAnagrafe {
    public enum StatoImpianti {
        Errore,
        Autocertificazione,
        Ok
    }
}
