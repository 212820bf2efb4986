/*
 * A master entry within a processing run. It wraps a PianoDeiConti Mastro, fully qualified here,
 * and enumerates its account entries.
 */
using DevExpress.Xpo;
using System;
using System.Collections.Generic;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi {
    public interface IMastroElaborazione {
        Guid Id { get; }
        TormeRa.Model.Gestioni.PianoDeiConti.Mastro Mastro { get; }
        IEnumerable<IContoElaborazione> ContiElaborazione { get; }
    }
}
