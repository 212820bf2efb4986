/*
 * Contract for a budget or final-accounts processing run, tied to an XPO Session and a Gestione.
 * It exposes master entries, per-holder reports and allocation tables. Callers can associate a
 * table, refresh the tables, and ask for the rounding amount of a master or an account.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpo;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi {
    public interface IElaborazionePreventivoConsuntivo {
        Session Session { get; }
        Guid Id { get; }
        Gestione Gestione { get; }
        TipoElaborato Tipo { get; }
        IEnumerable<IMastroElaborazione> MastriElaborazione { get; }
        IEnumerable<IProspettoIntestatario> Prospetti { get; }
        XPCollection<TabellaRiparto> TabelleRiparto { get; }
        void AssociaTabellaRiparto(TabellaRiparto tabella);
        void AggiornaTabelle();
        decimal GetArrotondamentoMastro(IMastroElaborazione mastro);
        decimal GetArrotondamentoConto(IContoElaborazione conto);
    }
}
