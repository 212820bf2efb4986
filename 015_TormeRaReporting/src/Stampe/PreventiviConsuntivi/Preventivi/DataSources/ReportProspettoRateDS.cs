/*
 * Builds the data behind a budget's instalment table. The constructor derives an ordered column
 * list from every instalment, filters and merges holder rows, and copies balance transfers into
 * flat records. GetImporto then maps each row and column pair to an amount: fixed totals for the
 * summary columns, and the row's own instalment lookup for the rest. GetProspettiCorpo and
 * GetProspettiGruppo slice the same rows by building or group. All three read the Intestatari list
 * the constructor leaves, so they are only meaningful on a constructed instance.
 */
using System;
using System.Collections.Generic;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using System.Linq;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Common.Extensions;
using TormeRa.Reporting.PrintConfig;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi.DataSources
{
    public class ReportProspettoRateDS
    {
        public Model.Gestioni.PreventiviConsuntivi.Preventivi.Preventivo Preventivo { get; set; }
        public List<ProspettoColonnaDS> Colonne { get; set; }
        public List<ProspettoIntestatarioDS> Intestatari { get; set; }
        public List<TrasferimentoSaldoPreventivoDS> TrasferimentoSaldoPreventivo { get; set; }

        /// <summary>
        /// Builds the instalment grid of a budget: the fixed amount columns, one column per advance
        /// instalment date and per ordinary instalment number, the takeover column when any takeover
        /// instalment exists, and one row per holder, filtered by building and role, then merged per
        /// subject when asked.
        /// </summary>
        public ReportProspettoRateDS(Preventivo preventivo, bool accorpaPosizioni, bool stampaPosizioniZero, AccorpamentoPerRuolo accorpamentoPerRuolo, List<Corpo> filtroCorpi)
        {
            Preventivo = preventivo;
            var prospetti = preventivo.ProspettiIntestatari.ToList();
            // Instalments are gathered from all holders before any filter runs, so the columns
            // cover the whole budget even when the building or role filters later drop holders.
            var rate = prospetti.SelectMany(p => p.Rate).ToList();
            Colonne = new List<ProspettoColonnaDS>();
            // Columns are numbered from 1 in call order, so the order of the Colonna calls below
            // is the column order. The five fixed columns get 1 to 5, and the first advance date
            // gets 6.
            void Colonna(TipoColonnaProspetto tipo, string intestazione, int numero = 0, DateTime? data = null) =>
                Colonne.Add(new ProspettoColonnaDS { NumeroColonna = Colonne.Count + 1, TipoColonna = tipo, Intestazione = intestazione, NumeroRata = numero, DataRata = data });
            Colonna(TipoColonnaProspetto.TotalePreventivo, "Totale preventivo");
            Colonna(TipoColonnaProspetto.SaldoGestionePrecendete, "Saldo gestione precedente");
            Colonna(TipoColonnaProspetto.TotaleGenerale, "Totale generale");
            Colonna(TipoColonnaProspetto.Versamenti, "Versamenti");
            Colonna(TipoColonnaProspetto.ResiduoDare, "Residuo dare");
            // Gives one advance column per distinct due date, in ascending order. Takeover
            // instalments are left out here because they all go into the single takeover column.
            foreach (var data in rate.Where(r => r.TipoRata == TipoRata.Acconto && !r.Ratasubentro).Select(r => r.DataScadenza).Distinct().OrderBy(d => d))
                Colonna(TipoColonnaProspetto.RataAcconto, $"Acconto {data:dd/MM/yy}", 0, data);
            Colonna(TipoColonnaProspetto.ResiduoAcconti, "Residuo acconti");
            Colonna(TipoColonnaProspetto.Credito, "Credito");
            // Gives one ordinary column per distinct instalment number, in ascending order. Its
            // date is the earliest due date among ordinary instalments with that number, and this
            // Min does not exclude takeover instalments.
            foreach (var numero in rate.Where(r => r.TipoRata == TipoRata.Ordinaria && !r.Ratasubentro).Select(r => r.NumeroRata).Distinct().OrderBy(n => n))
                Colonna(TipoColonnaProspetto.RataOrdinaria, $"Rata {numero}", numero, rate.Where(r => r.TipoRata == TipoRata.Ordinaria && r.NumeroRata == numero).Min(r => r.DataScadenza));
            // NumeroRata -1 marks this column, which is added only if at least one takeover
            // instalment exists.
            if (rate.Any(r => r.Ratasubentro))
                Colonna(TipoColonnaProspetto.RateSubentro, "Rate subentro", -1);

            // Only holders whose unit has a building in the list are kept. Units with no building
            // drop out, and an empty list removes every holder.
            if (filtroCorpi != null)
                prospetti = prospetti.Where(p => p.Intestatario.UnitaImmobiliare.Corpo != null && filtroCorpi.Any(c => c.Id == p.Intestatario.UnitaImmobiliare.Corpo.Id)).ToList();
            // ProprietarioInquilino satisfies both predicates, so such a holder passes both the
            // owner-only and the tenant-only filters.
            bool Proprietario(ProspettoIntestatario p) => p.Intestatario.UltimoTipoRuoloValorizzato == RuoloIntestatario.Proprietario || p.Intestatario.UltimoTipoRuoloValorizzato == RuoloIntestatario.ProprietarioInquilino;
            bool Inquilino(ProspettoIntestatario p) => p.Intestatario.UltimoTipoRuoloValorizzato == RuoloIntestatario.Inquilino || p.Intestatario.UltimoTipoRuoloValorizzato == RuoloIntestatario.ProprietarioInquilino;
            if (accorpamentoPerRuolo == AccorpamentoPerRuolo.SoloProprietari)
                prospetti = prospetti.Where(Proprietario).ToList();
            else if (accorpamentoPerRuolo == AccorpamentoPerRuolo.SoloInquilini)
                prospetti = prospetti.Where(Inquilino).ToList();

            // Each remaining holder prospect is the key to its own row, so the merge below can
            // find rows and remove them by holder.
            var righe = prospetti.ToDictionary(p => p, p => new ProspettoIntestatarioDS(p));
            if (accorpamentoPerRuolo == AccorpamentoPerRuolo.SoloProprietariConQuotaInquilino)
            {
                // Each tenant's amounts go to the owners of the same unit in equal parts; a tenant
                // whose unit has no owner keeps its own row.
                foreach (var unita in prospetti.GroupBy(p => p.Intestatario.UnitaImmobiliare.Id))
                {
                    // In this mode any holder that is not an owner counts as a tenant. A unit with
                    // no owners, or with no tenants, is skipped unchanged.
                    var proprietari = unita.Where(Proprietario).ToList();
                    var inquilini = unita.Where(p => !Proprietario(p)).ToList();
                    if (proprietari.Count == 0 || inquilini.Count == 0) continue;
                    foreach (var p in proprietari)
                        righe[p].AccorpaPosizioni(inquilini.Select(i => righe[i]).ToList(), 1m / proprietari.Count);
                    // Tenant rows are removed only after all owners have merged them, because
                    // every owner reads the same tenant rows.
                    inquilini.ForEach(i => righe.Remove(i));
                }
            }

            // Rows are sorted by group order, group, building order, unit code and then role
            // order.
            Intestatari = righe.Values.OrderBy(i => i.OrdinamentoGruppoCorpo).ThenBy(i => i.GruppoCorpo).ThenBy(i => i.OrdinamentoCorpo)
                .ThenBy(i => i.Intestatario.CodiceUnitaInGestione).ThenBy(i => i.Intestatario.OrdinamentoRuolo).ToList();
            // Merging by subject builds one row from all of that subject's rows and re-sorts the
            // result alphabetically by name, which drops the building ordering.
            if (accorpaPosizioni)
                Intestatari = Intestatari.GroupBy(i => i.Intestatario.Soggetto.Id).Select(g => new ProspettoIntestatarioDS(g.ToList())).OrderBy(i => i.Denominazione).ToList();
            // A row is dropped only when its totals, payments, credit and every instalment are
            // zero. When merging is on, the test runs on the merged rows.
            if (!stampaPosizioniZero)
                Intestatari = Intestatari.Where(i => i.TotalePreventivo != 0 || i.SaldoGestionePrecedente != 0 || i.Versamenti != 0 || i.Credito != 0 || i.Rate.Any(r => r.Importo != 0)).ToList();

            // Transfers are copied from the whole budget and ignore the building and role filters.
            // A missing origin or destination leaves that description null.
            TrasferimentoSaldoPreventivo = preventivo.TrasferimentiSaldo.Select(t => new TrasferimentoSaldoPreventivoDS
            {
                StatoPosizione = t.PosizioneCessata ? "Cessata" : "Attiva",
                Origine = t.IntestatarioOrigine?.DescrizioneConUnita,
                Destinazione = t.IntestatarioDestinazione?.DescrizioneConUnita,
                TipoSaldo = t.TipoSaldo.GetDescrizione(),
                Importo = t.Importo,
                Note = t.Note
            }).ToList();
        }

        /// <summary>The holder's amount for the column: the fixed totals, an instalment, or the residual still due.</summary>
        public decimal GetImporto(ProspettoIntestatarioDS i, ProspettoColonnaDS colonna)
        {
            switch (colonna.TipoColonna)
            {
                case TipoColonnaProspetto.TotalePreventivo: return i.TotalePreventivo;
                case TipoColonnaProspetto.SaldoGestionePrecendete: return i.SaldoGestionePrecedente;
                // Example: a budget of 1000 and a previous balance of 200 give 1200. With payments
                // of 700, ResiduoDare is 500.
                case TipoColonnaProspetto.TotaleGenerale: return i.TotalePreventivo + i.SaldoGestionePrecedente;
                case TipoColonnaProspetto.Versamenti: return i.Versamenti;
                case TipoColonnaProspetto.ResiduoDare: return i.TotalePreventivo + i.SaldoGestionePrecedente - i.Versamenti;
                case TipoColonnaProspetto.ResiduoAcconti: return i.ResiduoAcconti;
                case TipoColonnaProspetto.Credito: return i.Credito;
                case TipoColonnaProspetto.RateSubentro: return i.TotaleSubentro;
                // Advance and ordinary columns pass their instalment number and date so the row
                // can find the matching instalment.
                default: return i.GetImportoRata(colonna.TipoColonna, colonna.NumeroRata, colonna.DataRata);
            }
        }

        /// <summary>
        /// Ritorna prospetti associati ad un corpo, return gerarchia escluse
        /// </summary>
        /// <param name="corpo"></param>
        /// <returns></returns>
        public IEnumerable<ProspettoIntestatarioDS> GetProspettiCorpo(Corpo corpo)
        {
            // The building is matched by Id, not by reference.
            if (corpo != null)
                return Intestatari.Where(i => i.Intestatario.UnitaImmobiliare.Corpo != null && i.Intestatario.UnitaImmobiliare.Corpo.Id == corpo.Id);

            // A null building selects the holders whose unit has no building.
            return Intestatari.Where(i => i.Intestatario.UnitaImmobiliare.Corpo == null);
        }

        /// <summary>
        /// Ritorna prospetti inseriti in un gruppo corpo
        /// </summary>
        /// <param name="gruppoCorpo"></param>
        /// <returns></returns>
        public IEnumerable<ProspettoIntestatarioDS> GetProspettiGruppo(string gruppoCorpo)
        {
            // Uses string equality, so a null argument selects the rows whose group is null.
            return Intestatari.Where(i => i.GruppoCorpo == gruppoCorpo);
        }
    }

    /// <summary>
    /// Describes one printed column. The instalment columns set NumeroRata and DataRata, while the
    /// fixed columns leave them at 0 and null.
    /// </summary>
    public class ProspettoColonnaDS
    {
        public int NumeroColonna { get; set; }
        public TipoColonnaProspetto TipoColonna { get; set; }
        public string Intestazione { get; set; }
        //indica la rata al quale fa riferimento la colonna
        public int NumeroRata { get; set; }
        //indica la data della rata al quale fa riferimento la colonna
        public DateTime? DataRata { get; set; }
    }

}
