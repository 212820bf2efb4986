/*
 * An account inside a processing run. It ties a Conto to its parent IMastroElaborazione, exposes
 * its XPO allocation details and offers a method to associate another detail.
 */
using TormeRa.Model.Gestioni.PianoDeiConti;
using DevExpress.Xpo;
using System;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi {
    public interface IContoElaborazione {
        Guid Id { get; }
        Conto Conto { get; }
        void AssociaDettaglioRipartizione(DettaglioRipartizione dettaglioRipartizione);
        XPCollection<DettaglioRipartizione> Ripartizioni { get; }
        IMastroElaborazione Mastro { get; }
    }
}
