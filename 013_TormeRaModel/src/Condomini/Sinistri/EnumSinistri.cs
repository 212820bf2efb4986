/*
 * Enums for insurance claims: an appraiser's role, claim status, kinds of document, claim type and
 * the side a party is on. Each starts at 1, so the zero default of an unset field is not a member.
 */
using TormeRa.Common;
using System.ComponentModel;

namespace TormeRa.Model.Condomini.Sinistri {

    /// <summary>
    /// Only Diparte has a Description; the other members have none.
    /// </summary>
    public enum RuoloPeritoSinistro {
        [Description("Di parte")]
        Diparte = 1,
        Compagnia,
        Danneggiato,
        Danneggiante,
        CTU
    }

    /// <summary>
    /// Numbered 1 to 6 in declaration order, from Aperto to Chiuso.
    /// </summary>
    public enum StatoSinistro {
        Aperto = 1,

        [Description("Denuncia Inviata")]
        DenunciaInviata,
        Periziato,
        Contenzioso,
        Liquidato,
        Chiuso
    }

    public enum TipoDocumentoSinistro {
        [Description("Foto danni")]
        FotoDanni = 1,
        [Description("Corrispondenza tecnici")]
        CorrispondenzaTecnici,
        [Description("Corrispondenza legale")]
        CorrispondenzaLegale,
        [Description("Corrispondenza assicurazioni")]
        CorrispondenzaAssicurazioni,
        [Description("Corrispondenza parti")]
        CorrispondenzaParti,
        [Description("Preventivi")]
        Preventivi,
        [Description("Perizie")]
        Perizie,
        [Description("Atti di liquidazione")]
        AttiLiquidazione
    }

    public enum TipoSinistro {
        Condominiale = 1,
        Privato
    }

    /// <summary>
    /// Same two sides as RuoloPeritoSinistro but in the opposite order and with other numbers: 1
    /// and 2 here, 3 and 4 there.
    /// </summary>
    public enum TipoSoggettoSinistro {
        Danneggiante = 1,
        Danneggiato
    }
}
