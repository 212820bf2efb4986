using System.ComponentModel;
using TormeRa.Common.Attributes;

namespace TormeRa.Model.Pagamenti {
    /// <summary>
    /// Modi di pagamento di una fattura
    /// - Manuale: Marcatura di pagamento
    /// - Bonifico: Pagamento tramite banca
    /// - F24: Pagamento tramite f24
    /// </summary>
    public enum MetodoPagamento {
        /// <summary>
        /// Manuale only marks the invoice as paid.
        /// </summary>
        Manuale = 0,
        Bonifico = 1,
        F24 = 2,
        /// <summary>
        /// The Description text contains an unmatched closing parenthesis as it stands.
        /// </summary>
        [Description("F24 V/E)")]
        F24VersamentiEccesso = 3,
    }
    /// <summary>
    /// Tipo pagamento della fattura
    /// - Normale: Il pagametno interessa l'importo della fattura. Eventualmente anche ritenute
    /// - Ritenute: Il pagamento è collegato al saldo delle ritenute se ce ne sono
    /// </summary>
    public enum TipoPagamento {
        /// <summary>
        /// Ritenute payments settle the withholdings of an invoice, not its amount.
        /// </summary>
        [Description("Normale")]
        Normale,
        [Description("Ritenute")]
        Ritenute
    }

    /// <summary>
    /// Kind of F24 payment: normal, interest, or voluntary correction (Ravvedimento).
    /// </summary>
    public enum TipoVersamentoF24 {
        Normale=0,
        Interessi=1,
        Ravvedimento=2
    }
}
