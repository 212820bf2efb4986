/*
 * Chooses how debts and credits are itemised. Dettagliata gives one row per invoice with amount
 * and withholdings apart. PerFattura gives one row per invoice and management, and PerFornitore
 * one per supplier and management, both with amount and withholdings merged.
 */
using TormeRa.Model.Gestioni.Intestatari;
using DevExpress.Xpo;
using System.ComponentModel;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi {
    /// <summary>
    /// Tipo di descrizione debiti crediti
    /// </summary>
    public enum ModalitaDebitiCrediti {
        [Description("Dettagliata - una riga per fattura (importo e ritenute separate)")]
        Dettagliata=0,
        [Description("Per fattura - una riga per fattura/gestione (importo e ritenute accorpate)")]
        PerFattura=1,
        [Description("Per fornitore - una riga per fornitore/gestione (importo e ritenute accorpate)")]
        PerFornitore=2
    }
}
