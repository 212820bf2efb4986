/*
 * Enums for the building register and related records: a holder's role, the state of
 * certifications and of data requests, contract and policy states, building type, kinds of common
 * part and who pays an F24. Most start at zero, so an unset field takes the first member.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using System.ComponentModel;
using TormeRa.Model.DetrazioniFiscali;
using DevExpress.Data.Filtering;
using TormeRa.Common.Enums;

namespace TormeRa.Model.Condomini {
    /// <summary>
    /// ShortDescription gives compact codes such as 'P/I'; Nessuno is zero and shows '-'.
    /// </summary>
    public enum RuoloIntestatarioRegistroAnagrafe {
        [Description("Nessuno")]
        [ShortDescription("-")]
        Nessuno = 0,

        [Description("Inquilino")]
        [ShortDescription("I")]
        Inquilino,

        [Description("Proprietario")]
        [ShortDescription("P")]
        Proprietario,

        [Description("Proprietario/Inquilino")]
        [ShortDescription("P/I")]
        ProprietarioInquilino,

        [Description("Usufruttuario")]
        [ShortDescription("U")]
        Usufruttuario,

        [Description("Nudo Proprietario")]
        [ShortDescription("N.P.")]
        NudoProprietario,

        [Description("Leasing")]
        [ShortDescription("L")]
        Leasing,

        [Description("Abitazione")]
        [ShortDescription("A")]
        Abitazione,
    }

    /// <summary>
    /// No explicit values: Assente is zero and the default.
    /// </summary>
    public enum StatoCertificazioneImpianto {
        Assente,
        Personale,
        Condominiale,
        Autocertificazione
    }

    /// <summary>
    /// Same members and values as StatoRegistroAnagrafeUnitaImmobiliare but a separate type, so
    /// converting between them goes by value or by name.
    /// </summary>
    public enum StatoCondizioneSicurezza {
        [Description("Nessuna informazione")]
        NessunaInformazione = 0,

        [Description("Rich. Informale")]
        InviataRichiestaInformale,

        [Description("Rich. Formale")]
        InviataRichiestaFormale,

        [Description("Dati Compilati")]
        DatiCompilati,
    }

    /// <summary>
    /// StatoPolizzaAssicurativa uses the same 0 to 2 layout with feminine names.
    /// </summary>
    public enum StatoContratto {
        [Description("In corso")]
        InCorso = 0,

        [Description("Rinnovato")]
        Rinnovato,

        [Description("Disdettato")]
        Disdettato
    }

    public enum StatoPolizzaAssicurativa {
        [Description("In corso")]
        InCorso = 0,

        [Description("Rinnovata")]
        Rinnovata,

        [Description("Disdettata")]
        Disdettata
    }

    /// <summary>
    /// Mirrors StatoCondizioneSicurezza member for member, with values 0 to 3.
    /// </summary>
    public enum StatoRegistroAnagrafeUnitaImmobiliare {
        [Description("Nessuna informazione")]
        NessunaInformazione = 0,

        [Description("Rich. Informale")]
        InviataRichiestaInformale,

        [Description("Rich. Formale")]
        InviataRichiestaFormale,

        [Description("Dati Compilati")]
        DatiCompilati,
    }

    /// <summary>
    /// Normale is zero and the default.
    /// </summary>
    public enum TipoCondominio {
        Normale = 0,
        Corpi
    }

    /// <summary>
    /// Same first three names and values (0 to 2) as StatoCertificazioneImpianto, but without
    /// Autocertificazione.
    /// </summary>
    public enum TipoImpiantoSicurezza {
        Assente,
        Personale,
        Condominiale
    }

    public enum TipoParteComune {
        [Description("Parte Comune")]
        ParteComune = 0,

        [Description("Impianto")]
        Impianto,

        [Description("Altro")]
        Altro
    }

    /// <summary>
    /// The number in each label is not the enum value: Contribuente is 0 but labelled 2, and
    /// Mittente is 1 but labelled 3.
    /// </summary>
    public enum TitolarePagamentoF24 {
        [Description("Contribuente (2)")]
        Contribuente = 0,
        [Description("Mittente (3)")]
        Mittente = 1,
    }
}
