using System;
using System.ComponentModel;
using TormeRa.Model.Audit;
using TormeRa.Model.Condomini;
using TormeRa.Common;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using TormeRa.Model.Anagrafiche;
using DevExpress.Xpo.Metadata;
using MoreLinq;
using TormeRa.Common.Enums;
using TormeRa.Model.Contabilita;
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Comunicazioni;

namespace TormeRa.Model.Assemblee {
    /// <summary>
    /// There is no explicit 0, so APP is the default value.
    /// </summary>
    public enum Origine {
        APP,
        ELRATIA,
        EPRA,
    }

    /// <summary>
    /// Only Inviata and later states are shown on the app, according to the descriptions.
    /// </summary>
    public enum StatoAssemblea {
        [Description("Da Ultimare - assemblea (non visibile su app)")]
        DaUltimare,

        [Description("Ultimata - assemblea (non visibile su app)")]
        Ultimata,

        [Description("Inviata - assemblea (visibile su app)")]
        Inviata,

        [Description("Inviato verbale")]
        Stampata,

        /// <summary>
        /// Still declared so that stored rows holding this value keep reading back.
        /// </summary>
        [Obsolete]
        [Description("Inviata e Stampata")]
        InviataStampata
    }

    public enum StatoPresenza {
        Assente,
        Presente,
        Delega,
    }

    /// <summary>
    /// The order is Contrario, Astenuto, Favorevole; values are stored as numbers, so do not
    /// reorder them.
    /// </summary>
    public enum StatoVotazione {
        Contrario,
        Astenuto,
        Favorevole,
    }

    public enum TipoAssemblea {
        Ordinaria,
        Straordinaria
    }

    public enum TipoDelibera {
        Ordinaria,
        Straordinaria,
        Conduzione
    }

    /// <summary>
    /// Presenti values count the voters present; Convocati values count everyone summoned.
    /// </summary>
    public enum TipoMaggioranza {
        [Description("-non richiesta-")]
        Nessuna,

        [Description("VOTANTI: 1/3")]
        PresentiUnTerzo,

        [Description("VOTANTI: META'")]
        PresentiMeta,

        [Description("VOTANTI: 2/3")]
        PresentiDueTerzi,

        [Description("VOTANTI: 4/5")]
        PresentiQuattroQuinti,

        [Description("VOTANTI: UNANIMITA'")]
        PresentiUnanimita,

        [Description("CONVOCATI: 1/3")]
        ConvocatiUnTerzo,

        [Description("CONVOCATI: META'")]
        ConvocatiMeta,

        [Description("CONVOCATI: 2/3")]
        ConvocatiDueTerzi,

        [Description("CONVOCATI: 4/5")]
        ConvocatiQuattroQuinti,

        [Description("CONVOCATI: UNANIMITA'")]
        ConvocatiUnanimita,
    }

    /// <summary>
    /// The default value is first call.
    /// </summary>
    public enum TipoSvolgimento {
        [Description("Prima Convocazione")]
        PrimaConvocazione,

        [Description("Seconda Convocazione")]
        SecondaConvocazione
    }
}
