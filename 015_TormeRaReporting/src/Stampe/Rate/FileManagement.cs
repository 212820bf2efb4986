using System.ComponentModel;
using TormeRa.Common.Attributes;
using TormeRa.Utils;

namespace TormeRa.Reporting.Stampe.Rate
{
    /// <summary>
    /// Impaginazione del bollettino postale
    /// </summary>
    public enum ImpaginazioneBollettinoPostale
    {
        /// <summary>
        /// DoppioA4 = 0 is the default layout, two slips on one A4 page.
        /// </summary>
        [Description( "Doppio su formato A4" )]
        DoppioA4 = 0,
        [Description( "Singolo su formato personalizzato" )]
        SingoloPersonalizzato,
        [Description( "Singolo su formato A4" )]
        SingoloA4
    }

    /// <summary>
    /// Specifica il tipo di ordinamento usato per la stampa di prospetti di riscossione
    /// </summary>
    public enum OrdinamentoFoglioRiscossioni
    {
        /// <summary>
        /// The enum order is the order in which the choices are listed.
        /// </summary>
        [Description( "Numero Avviso" )]
        NumeroAvviso = 0, // default
        [Description( "Soggetto" )]
        Soggetto,
        [Description( "Codice Unità" )]
        Unita,
    }
}
