/*
 * Enums that choose which closing-statement print to produce, how detail descriptions are cased,
 * and how expenses or individual statements are sorted. Each member carries a Description used as
 * its display label.
 */
using System.ComponentModel;
using TormeRa.Reporting.PrintConfig;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi
{
    /// <summary>
    /// Every member has an explicit number from 0 to 9, so reordering them leaves their values
    /// unchanged.
    /// </summary>
    public enum TipoStampaConsuntivo
    {
        [Description( "Stato Patrimoniale" )]
        StatoPatrimoniale = 0,
        [Description( "Riepilogo Consuntivo" )]
        RiepilogoConsuntivo = 1,
        [Description( "Consuntivo Dettagliato" )]
        ConsuntivoDettagliato = 2,
        [Description( "Prospetto Riparto" )]
        Riparto = 3,
        [Description( "Prospetto Riparto Accorpato" )]
        RipartoAccorpato = 4,
        [Description( "Consuntivo Dettagliato Griglia" )]
        ConsuntivoDettagliatoGriglia = 5,
        [Description( "Nota Sintetica" )]
        NotaSintetica = 6,
        [Description( "Elenco Versamenti" )]
        ElencoVersamenti = 7,
        /// <summary>
        /// The tabular form of the balance sheet, given value 8 after the other nine prints.
        /// </summary>
        [Description ("Stato Patrimoniale (formato Tabellare)")]
        StatoPatrimonialeTabellare = 8,
        [Description("Stampa comparativa")]
        StampaComparativa = 9
    }

    /// <summary>
    /// There are no explicit numbers here: ComeFattura is 0 through PrimaLetteraMaiuscola 3, so the
    /// declaration order fixes the values.
    /// </summary>
    public enum DettaglioCaseOptions
    {
        [Description( "Come da fattura" )]
        ComeFattura,
        [Description( "Tutto maiuscolo" )]
        Maiuscolo,
        [Description( "Tutto minuscolo" )]
        Minuscolo,
        [Description( "Prima lettera maiuscola" )]
        PrimaLetteraMaiuscola
    }

    #region Stampa Preventivo Consuntivo - Ordinamento

    /// <summary>
    /// Ordinamento per data per la stampa del Consuntivo
    /// </summary>
    public enum OrdinamentoSpeseConsuntivo
    {
        /// <summary>
        /// DataDocumento is 0 and DataPagamento is 1, both explicit.
        /// </summary>
        [Description( "Data Documento" )]
        DataDocumento = 0,
        [Description( "Data Pagamento" )]
        DataPagamento = 1
    }

    /// <summary>
    /// Ordinamento la stampa individuale del Consuntivo
    /// </summary>
    public enum OrdinamentoIndividualiConsuntrivo
    {
        /// <summary>
        /// The first two members match OrdinamentoSpeseConsuntivo by name and value (0 and 1). This
        /// enum adds UnitaImmobiliare as 2 and Nominativo as 3.
        /// </summary>
        [Description( "Data Documento" )]
        DataDocumento = 0,
        [Description( "Data Pagamento" )]
        DataPagamento = 1,
        [Description( "Unità Immobiliare" )]
        UnitaImmobiliare = 2,
        [Description( "Nominativo" )]
        Nominativo = 3
    }

    #endregion
}
