/*
 * Kinds of balance-sheet entry: opening balance, registration and closing balance, valued 0, 1 and
 * 2 in declared order.
 */
using System.ComponentModel;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi {
    public enum TipoRegistrazioneStatoPatrimoniale {
        [Description("Saldo Iniziale")]
        SaldoIniziale,
        [Description("Registrazione")]
        Registrazione,
        [Description("Saldo Finale")]
        SaldoFinale
    }
}
