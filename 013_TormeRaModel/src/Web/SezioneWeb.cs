/*
 * Flags for web sections that can be disabled. Each non-zero member is a distinct single bit, so
 * any set of sections fits in one int, combined with | and tested with &.
 */
using TormeRa.Common.Attributes;
using System;
using System.ComponentModel;

namespace TormeRa.Model.Web {
    /// <summary>
    /// Sezioni web disabibitilaibili
    /// </summary>
    [Flags]
    public enum SezioneWeb {
        /// <summary>
        /// Zero means no section. Test for it with equality, because x &amp; Nessuno is 0 for every
        /// x.
        /// </summary>
        Nessuno = 0,


        /// <summary>
        /// Bit 0x1 belongs to no member; numbering starts here at 0x2.
        /// </summary>
        [Description("Documenti")]
        Documenti = 0x00000002,
        /// <summary>
        /// Example: Documenti | RateVersamentiPersonale = 0x2 | 0x4 = 0x6, and (0x6 &amp; 0x4) != 0
        /// shows that this section is in the set.
        /// </summary>
        [Description("Rate e Versamenti > Personale")]
        RateVersamentiPersonale = 0x00000004,
        [Description("Contabilità > Fatture")]
        ContabilitaFatture = 0x00000008,
        /// <summary>
        /// This is a separate bit from ContabilitaFatture (0x8), so setting one leaves the other
        /// unchanged.
        /// </summary>
        [Description("Contabilità > Fatture Estese (dati pagamento)")]
        ContabilitaFattureEstese = 0x00000010,
        [Description("Contabilità > Spese")]
        ContabilitaSpese = 0x00000020,
        [Description("Anagrafiche > Soggetti")]
        AnagraficheSoggetti = 0x00000040,
        [Description("Anagrafiche > Intestatari")]
        AnagraficheIntestatari = 0x00000080,
        [Description("Contabilità > Comparazione Preventivo/Consuntivo")]
        ContabilitaPreventivoConsuntivo = 0x00000100,
        [Description("Rate e Versamenti > Situazione Contabile")]
        RateVersamentiSituazioneContabile = 0x00000200,
        [Description("Rate e Versamenti > Altri Soggetti")]
        RateVersamentiAltriSoggetti = 0x00000400,
        [Description("Contabilità > Stato Patrimoniale [NON IMPLEMENTATO]")]
        ContabilitaStatoPatrimoniale = 0x00000800,
        [Description("Rate e Versamenti > Inquilini")]
        RateVersamentiInquilini = 0x00001000,
        [Description("Contabilità > Estrattoconto")]
        ContabilitaEstrattoconto = 0x00002000,
        [Description("Bacheca > Messaggi [NON IMPLEMENTATO]")]
        Messaggi = 0x00004000,
        [Description("Interventi > Fornitori")]
        InterventiFornitori = 0x00008000,
        [Description("Contabilità > Movimenti Bancari (CBI)")]
        ContabilitaMovimentiCbi = 0x00010000,
        [Description("Contabilità > Spese Personali [NON IMPLEMENTATO]")]
        ContabilitaSpesePersonali = 0x00020000,
        [Description("Documenti > Personali di altri")]
        DocumentiAltri = 0x00040000,
        [Description("Interventi > Segnalazioni")]
        InterventiSegnalazioni = 0x00080000,
        /// <summary>
        /// This is the highest bit in use, 0x100000 (bit 20); a new section would take 0x200000.
        /// </summary>
        [Description("Sinistri")]
        Sinistri = 0x00100000
    }
}
