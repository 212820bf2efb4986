using TormeRa.Model.Gestioni.Intestatari;
using System;
using System.Collections.Generic;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi {
    /// <summary>
    /// Prospetto di ripartizione tabella sull'intestatario
    /// </summary>
    public interface IProspettoIntestatario {
        /// <summary>
        /// Intestatario per cui è stato eseguito il calcolo
        /// </summary>
        IntestatarioUnitaImmobiliare Intestatario { get; }
        /// <summary>
        /// Saldi del prospetto
        /// </summary>
        IEnumerable<ISaldo> SaldiProspetto { get; }
        /// <summary>
        /// Totale imponibile calcolato dai rimborsi
        /// Nel consuntivo il valore è utilizzato come totale del prospetto, nel preventivo dal valore è utilizzato nel calcolo della retette
        /// </summary>
        decimal Totale { get; }
        /// <summary>
        /// Totale versamenti dell'intestatario
        /// </summary>
        decimal TotaleVersamenti { get; }
        /// <summary>
        /// Entabblato sede di origine
        /// A movimento aperto: totalVersamenti - totale - scalare
        /// A movimento chiuso: somma dei versamenti precednte la chiusura dello scalare (minore della data scalare)
        /// </summary>
        Decimal? VersamentiSuSaldo { get; }
        /// <summary>
        /// Saldo precedente gestione (tot + verstamenti + scalare)
        /// Negativo: importi a debito dell'amminsitrature, importi a credito del condomino
        /// Positivo: eccesso di versmanti rispetto al dovuto imminstrazione, condomino moroso
        /// </summary>
        decimal SaldoGestionePrecedente { get; }
        /// <summary>
        /// Saldo nell'esercizio ordinario
        /// Negativo: importi a debito dell'amminsitrature, importi a credito del condomino
        /// Positivo: eccesso di versmanti rispetto al dovuto imminstrazione, condomino moroso
        /// </summary>
        decimal SaldoOrdinario { get; }
        /// <summary>
        /// Saldo Straordinario
        /// </summary>
        decimal SaldoStraordinario { get; }
        /// <summary>
        /// Saldo nell'esercizio di riscaldamento
        /// </summary>
        decimal SaldoRiscaldamento { get; }
    }
}
