/*
 * Roles that can take part in an intervention message, each with a short Description label for
 * display. Values 0 to 3 are the current participants, and the later values add previous holders,
 * extra or received email addresses, and wider groups of subjects.
 */
using System.ComponentModel;

namespace TormeRa.Model.Scadenzario.Interventi {
    /// <summary>
    /// Tipo di figura coinvolta in una comunicazione
    /// </summary>
    public enum TipoFiguraIntervento {
        [Description("Segnalante")]
        Segnalante=0,
        [Description("Referente")]
        Referente=1,
        [Description("Gestore")]
        Gestore=2,
        [Description("Fornitore")]
        Fornitore=3,
        /// <summary>
        /// Values 4 to 6 mirror 1 to 3 (referent, manager, supplier) for whoever held that role
        /// before.
        /// </summary>
        [Description("Referente Prec.")]
        PrecedenteReferente=4,
        [Description("Gestore Prec.")]
        PrecedenteGestore=5,
        [Description("Fornitore Prec.")]
        PrecedenteFornitore=6,
        [Description("Manager")]
        Manager=7,
        /// <summary>
        /// Values 8 and 9 stand for additional and received email addresses rather than people with
        /// a role.
        /// </summary>
        [Description("Email Agg.")]
        EmailAggiuntive=8,
        [Description("Email Ric.")]
        EmailRicevute=9,
        /// <summary>
        /// Values 10 to 13 address groups of subjects (whole condominium, blocks, councillors,
        /// groupings) rather than single people.
        /// </summary>
        [Description("Soggetti condominio")]
        TuttiSoggettiNonCoinvolti=10,
        [Description("Corpi")]
        SoggettiCorpo=11,
        [Description("Consiglieri")]
        SoggettiConsiglieri=12,
        [Description("Raggruppamenti")]
        SoggettiRaggruppamenti=13
    }
}
