/*
 * Models one holder of a property unit inside a single management period (Gestione) as an XPO
 * persistent entity. From the holder's dated RegistriPercentuali rows it derives role, share
 * percentages, entry and exit dates, presence and day-weighted shares. Most lookups pick the row
 * with the latest DataRiferimento not after a given date and break ties by the highest NumeroRiga.
 * GetDataIngresso and GetDataUscita then feed the family-size, subentro and presence calculations.
 * Opening balances in SaldiGestioniPrecedenti and incoming and outgoing transfers are netted into
 * totals or merged into preventivo and consuntivo prospectus rows. Saving tops up the linked real
 * subjects' quotas toward 100, and deletion is refused while payments, instalments, subentri,
 * personal expenses or transfers are linked.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using TormeRa.Common.Interfaces;
using TormeRa.Common.Utils;
using TormeRa.Common.Validation;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Model.Gestioni.CriteriRiparto;
using TormeRa.Model.Gestioni.InteressiPassivi;
using TormeRa.Model.Gestioni.Letture;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Gestioni.Solleciti;
using TormeRa.Model.Gestioni.Subentri;
using TormeRa.Model.Gestioni.Versamenti;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Model.Spese;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace TormeRa.Model.Gestioni.Intestatari
{
    /// <summary>
    /// The validator named here is the one ValidateItem and GetItemErrors obtain through
    /// ValidatorFactory.Current for this type, so its rules decide what those two members report.
    /// </summary>
    [ValidatorAttribute(typeof(IntestatarioUnitaImmobiliareValidator))]
    public class IntestatarioUnitaImmobiliare : ConvertedEntity<Guid>, ILookupItem, IExternalReference
    {
        private int _codice;
        /// <summary>
        /// Copy of the unit's code taken when UnitaImmobiliare is assigned outside loading; it is
        /// stored on the holder, so later changes to the unit do not reach it by themselves.
        /// </summary>
        private string _codiceUnitaInGestione;
        private string _descrizioneUnitaInGestione;
        private Gestione _gestione;
        private decimal _nucleoFamiliare;
        private Soggetto _soggetto;
        /// <summary>
        /// Backing field for UnitaImmobiliare; its setter also refreshes _codiceUnitaInGestione and
        /// _descrizioneUnitaInGestione.
        /// </summary>
        private UnitaImmobiliare _unitaImmobiliare;
        private string _note;
        private ModalitaPagamento? _modalitaPagamento;
        private bool _esoneraDaSolleciti;
        private SuddivisioneImportiIntestatario _suddivisioneImporti;
        private Guid _externalId;
        private bool _mantieniPosizioneAttiva;
        /// <summary>
        /// Stored entry date of a subentro; CompilaDateSubentro sets it to GetDataIngresso() or
        /// clears it when the entry coincides with the start of the Gestione.
        /// </summary>
        private DateTime? _subentroIngresso;
        /// <summary>
        /// Stored exit date; CompilaDateSubentro writes the day before the computed exit, and
        /// GetDataUscita returns this value when the last register row has all percentages at zero.
        /// </summary>
        private DateTime? _subentroUscita;
        private bool _attivaRiduzione;
        private bool _residente;
        /// <summary>
        /// Together with _descrizioneAlternativaRiparto, it decides whether GetDescrizioneRiparto
        /// uses the alternative text instead of the subject's name.
        /// </summary>
        private bool _descrizioneAlternativaRipartoAttiva;
        private string _descrizioneAlternativaRiparto;
        private int? _raggruppamentoMav;
        private int? _raggruppamento896;
        private TipoFatturazione _statoFatturazione;
        private string _numeroFattura;
        private TipoFatturazione _statoFatturazioneIntestatario;
        private int _reminderInUn;

        public IntestatarioUnitaImmobiliare()
        {
        }

        /// <summary>
        /// XPO constructor binding the object to a Session; the child objects this class creates
        /// (SoggettoRealeQuota in OnSaving, RegistroNucleoFamiliare) are created in the same
        /// Session.
        /// </summary>
        public IntestatarioUnitaImmobiliare(Session session) : base(session)
        {
        }

        #region Proprietà pubbliche

        /// <summary>
        /// Restituisce il codice ruolo sotto forma di stringa
        /// </summary>
        public string CodiceRuolo => UltimoTipoRuolo.GetDescrizioneBreve();

        /// <summary>
        /// Proprietà fittizia che restituisce la descrizione dell'oggetto
        /// </summary>
        public string DescrizioneConUnita => $"{Soggetto} ({UnitaImmobiliare.Corpo?.Codice ?? "-"}\\{CodiceUnitaInGestione})";

        /// <summary>
        /// Puts the short code of the role held at the end of the Gestione in brackets before the
        /// subject's text, going through CodiceRuolo and UltimoTipoRuolo.
        /// </summary>
        public string DescrizioneConRuolo => $"[{CodiceRuolo}] {Soggetto}";

        /// <summary>
        /// Same parts as DescrizioneConRuolo plus the unit code captured at assignment;
        /// DescrizioneLookup returns this text for lookup lists.
        /// </summary>
        public string DescrizioneConUnitaRuolo => $"{Soggetto} ({CodiceUnitaInGestione}) [{CodiceRuolo}]";

        /// <summary>
        /// Proprietà fittizia che restituisce la descrizione dell'oggetto
        /// </summary>
        [NonPersistent]
        public string Descrizione
        {
            get
            {
                // A missing Soggetto yields a fixed marker text instead of a
                // NullReferenceException, so ToString and list displays keep working on half-built
                // objects.
                if (Soggetto == null)
                {
                    return "ERRORE!!!!";
                }
                return Soggetto.Denominazione;
            }
        }

        /// <summary>
        /// Displays the holder through Descrizione, i.e. the subject's Denominazione or the fixed
        /// marker when no subject is set.
        /// </summary>
        public override string ToString()
        {
            return Descrizione;
        }

        /// <summary>
        /// Refuses deletion by throwing ModelException at the first linked record found, in this
        /// order: payments, instalments, subentri, personal expense splits, then transfers. Only
        /// when every check passes does the base deletion run.
        /// </summary>
        protected override void OnDeleting()
        {
            if (Versamenti.Count > 0)
            {
                throw new ModelException(this, "Intestatario con versamenti collegati");
            }

            if (Rate.Count > 0)
            {
                throw new ModelException(this, "Intestatario con rate collegate");
            }

            if (Subentri.Count > 0)
            {
                throw new ModelException(this, "Intestatario con subentri collegati");
            }

            if (RipartizioniSpesaGestione.Count > 0)
            {
                throw new ModelException(this, "Intestatario con spese personali collegate");
            }

            // Transfers in both directions count; a holder that only received a balance from
            // someone else still cannot be deleted.
            if (TrasferimentiSaldoDaAltri.Count > 0 || TrasferimentiSaldoVersoAltri.Count > 0)
            {
                throw new ModelException(this, "Intestatario con trasferimenti da altri o verso altri registrati");
            }

            // Reached only when no linked records exist, so the base class never starts deleting a
            // holder that still has dependants.
            base.OnDeleting();
        }

        /// <summary>
        /// Before each save, aligns QuoteSoggettiReali with the real subjects behind Soggetto.
        /// Stale rows are removed, and whatever is missing from 100 is spread either over the
        /// existing rows or over new rows for unassigned subjects.
        /// </summary>
        protected override void OnSaving()
        {
                        // Setting IgnoreOnSavingChanges skips the whole quota reconciliation and
                        // only runs the base save.
                        if (IgnoreOnSavingChanges)
              {
                base.OnSaving();
                return;
            }
            //Il soggetto o è nullo o non ha soggetti collegati
            if (Soggetto == null || Soggetto.Tipo == TipoSoggetto.Reale && Soggetto.SoggettiCollegati.All(x => !x.SoggettoReale))
            {
                // Reached when there is no subject, or when the subject is of type Reale and none
                // of its SoggettiCollegati is flagged SoggettoReale (&& binds tighter than ||);
                // the quota collection is handed to RimuoviRelazione.
                RimuoviRelazione(QuoteSoggettiReali);
            }
            else
            {
                //Gestisce le quote per soggetti reali contigenti
                var soggettiReali = Soggetto.SoggettiReali;
                //Toglie tutte le assegnazioni non coerenti
                foreach (var soggettoRealeQuota in QuoteSoggettiReali.Where(x => soggettiReali.All(s => s.Id != x.Soggetto.Id)).ToList())
                {
                    // Drops every quota whose subject is no longer among Soggetto.SoggettiReali.
                    // The ToList above takes a snapshot first, so removing from the XPCollection
                    // does not disturb the enumeration.
                    QuoteSoggettiReali.Remove(soggettoRealeQuota);
                }
                //Verifica quale quota manca
                decimal residuo = 100 - QuoteSoggettiReali.Sum(q => q.Quota);
                //Elenco soggetti senza associazione
                var soggettiSenzaAssociaizone = soggettiReali.Where(s => QuoteSoggettiReali.All(q => q.Soggetto.Id != s.Id)).ToList();
                // Example: real subjects A and B, with only A holding 60. residuo = 40, B is
                // unassigned and gets 40 / 1 = 40. If instead both already hold 30, residuo = 40
                // and each gets +20, giving 50 and 50.
                if (soggettiSenzaAssociaizone.Count == 0)
                {
                    //Tutti hanno l'associazione, riparto la differenza
                    int quote = QuoteSoggettiReali.Count;
                    // Adds the same slice to every existing quota, so the relative gaps between
                    // subjects are kept and only the total moves toward 100. A negative residuo
                    // (quotas above 100) lowers each one by the same amount.
                    QuoteSoggettiReali.ForEach(q => q.Quota += decimal.Divide(residuo, quote));
                }
                else
                {
                    //Riparto la differenza tra i soggetti senza associazione
                    int quote = soggettiSenzaAssociaizone.Count;
                    // Three unassigned subjects with residuo 100 each get decimal.Divide(100, 3),
                    // i.e. 33.333…; existing quotas are left untouched in this branch.
                    foreach (var item in soggettiSenzaAssociaizone)
                    {
                        // The new quota is linked by assigning Intestatario rather than by adding
                        // it to QuoteSoggettiReali explicitly.
                        SoggettoRealeQuota q = new SoggettoRealeQuota(this.Session);
                        q.Soggetto = item;
                        q.Intestatario = this;
                        q.Quota = decimal.Divide(residuo, quote);
                    }
                }
            }

            // The base save runs only after the quotas have been adjusted, so the adjusted values
            // are part of the same save.
            base.OnSaving();
        }

         /// <summary>
         /// Not persisted; it lives only on the in-memory instance and must be set before saving to
         /// bypass the reconciliation in OnSaving.
         /// </summary>
         [NonPersistent]
        public bool IgnoreOnSavingChanges { get; set; }

        /// <summary>
        /// Restituisce il valore successivo nel registro percentuali
        /// </summary>
        public int GetNumeroRigaRegistroSuccessiva()
        {
            // Gives one past the highest NumeroRiga in RegistriPercentuali, so a new row sorts
            // after existing rows of the same date in every tie-break by NumeroRiga used below.
            return RegistriPercentuali.MaxOrDefault(x => x.NumeroRiga) + 1;
        }

        /// <summary>
        /// Sums only the previous balances not tied to any Gestione in the given list (or tied to
        /// none), then adds incoming and subtracts outgoing transfers in full.
        /// </summary>
        [Obsolete("Utilizzato per la visualizzazione delle vecchie detrazioni fiscali")]
        public decimal GetSaldoInizialeSenzaAccorpamenti(List<Gestione> gestioniInteresate)
        {
            decimal importoSaldo = decimal.Zero;
            // The Any check guards a Sum that would anyway give zero on no matches; the filter
            // keeps balances whose Gestione is null or whose Id is absent from gestioniInteresate.
            if (SaldiGestioniPrecedenti.Any(x => x.Gestione == null || gestioniInteresate.All(g => g.Id != x.Gestione.Id)))
            {
                importoSaldo += SaldiGestioniPrecedenti.Where(x => x.Gestione == null || gestioniInteresate.All(g => g.Id != x.Gestione.Id)).Sum(x => x.Importo);
            }
            if (TrasferimentiSaldoVersoAltri.Count > 0)
            {
                // Outgoing transfers are negated, so 300 moved to another holder lowers the
                // balance by 300.
                importoSaldo += TrasferimentiSaldoVersoAltri.Sum(x => -1 * x.Importo);
            }
            if (TrasferimentiSaldoDaAltri.Count > 0)
            {
                importoSaldo += TrasferimentiSaldoDaAltri.Sum(x => x.Importo);
            }
            return importoSaldo;
        }

        /// <summary>
        /// Finds the latest AnnoRiferimento not after anno across all subjects, then returns only
        /// that year's rows for idSoggetto. Example: rows for 2019 and 2021 with anno 2020 give the
        /// 2019 rows. If the subject has no row in the chosen year, the list is empty even when an
        /// older year has one.
        /// </summary>
        public List<SoggettoIntestatarioQuotaDetrazione> GetQuoteDetrazioneSoggetti(int anno, Guid idSoggetto)
        {
            var quoteAnnoSoggetto = QuoteDetrazioneSoggetti.Where(x => x.AnnoRiferimento <= anno).ToList();

            if (!quoteAnnoSoggetto.Any())
            {
                return new List<SoggettoIntestatarioQuotaDetrazione>();
            }

            // The cut-off year is chosen from every subject's rows, not just this subject's, which
            // is why a subject can get an empty list here.
            int annoRiferimentoFinale = quoteAnnoSoggetto.Max(x => x.AnnoRiferimento);

            return QuoteDetrazioneSoggetti.Where(x => x.AnnoRiferimento == annoRiferimentoFinale && x.Soggetto.Id == idSoggetto).ToList();
        }

        /// <summary>
        /// Returns the first matching row's Quota for the AnnoDetrazione's year, or zero when
        /// GetQuoteDetrazioneSoggetti finds nothing.
        /// </summary>
        public decimal GetQuotaSoggetto(AnnoDetrazione anno, Guid idSoggetto)
        {
            var quoteAnnoSoggetto = GetQuoteDetrazioneSoggetti(anno.Anno, idSoggetto);
            var item = quoteAnnoSoggetto.FirstOrDefault();
            return item?.Quota ?? decimal.Zero;
        }

        /// <summary>
        /// Integer-year variant of the same lookup; the per-Gestione loop of
        /// GetSaldoInizialeSenzaAccorpamenti uses it with the Gestione's start year.
        /// </summary>
        public decimal GetQuotaSoggetto(int anno, Guid idSoggetto)
        {
            var quoteAnnoSoggetto = GetQuoteDetrazioneSoggetti(anno, idSoggetto);
            var item = quoteAnnoSoggetto.FirstOrDefault();
            return item?.Quota ?? decimal.Zero;
        }

        /// <summary>
        /// Net balance: all previous balances, minus outgoing transfers, plus incoming ones.
        /// Example: balances 500, outgoing 200, incoming 50 give 350.
        /// </summary>
        public decimal GetSaldoIntestatario()
        {
            decimal importoSaldo = decimal.Zero;
            if (SaldiGestioniPrecedenti.Count > 0)
            {
                importoSaldo += SaldiGestioniPrecedenti.Sum(x => x.Importo);
            }
            if (TrasferimentiSaldoVersoAltri.Count > 0)
            {
                importoSaldo += TrasferimentiSaldoVersoAltri.Sum(x => -1 * x.Importo);
            }
            if (TrasferimentiSaldoDaAltri.Count > 0)
            {
                importoSaldo += TrasferimentiSaldoDaAltri.Sum(x => x.Importo);
            }
            return importoSaldo;
        }

        /// <summary>
        /// True only when the collection exists and has at least one row; an empty collection
        /// reports false.
        /// </summary>
        public bool IsQuoteDetrazioneCompiled
        {
            get
            {
                var col = QuoteDetrazioneSoggetti;
                if (col == null)
                {
                    return false;
                }

                return col.Any();
            }
        }

        /// <summary>
        /// Per-subject balance. For each Gestione in the list it takes the subject's percentage for
        /// that Gestione's start year, scales the balances and transfers by it, and sums the
        /// results. Each previous-balance row is counted once across the whole loop.
        /// </summary>
        public decimal GetSaldoInizialeSenzaAccorpamenti(List<Gestione> gestioniInteresate, Guid idSoggetto)
        {
            decimal importoSaldo = decimal.Zero;
            var saldiGestioniPrecedentiUtilizzati = new List<Guid>();

            foreach (var item in gestioniInteresate)
            {
                // Percentages are whole-number shares; a Quota of 50 halves each amount through
                // the * p / 100 below. With no matching row the percentage is zero and that
                // Gestione adds nothing.
                var percentualeSoggetto = GetQuotaSoggetto(item.Inizio.Year, idSoggetto);
                // When this holder's own Gestione is the one being processed, every balance row is
                // eligible; otherwise only rows with no Gestione are.
                var intestatarioInGestione = Gestione.Id == item.Id;

                // Example: a row of 1000 with quota 50 adds 500 on the first Gestione that makes
                // it eligible; its Id is then recorded, so later Gestioni skip it.
                if (SaldiGestioniPrecedenti.Any(x => intestatarioInGestione || x.Gestione == null))
                {
                    var saldoPrecedenteAssegnabile = SaldiGestioniPrecedenti
                        .Where(x => intestatarioInGestione || x.Gestione == null)
                        .Where(x => !saldiGestioniPrecedentiUtilizzati.Contains(x.Id))
                        .ToList();

                    if (saldoPrecedenteAssegnabile.Any())
                    {
                        //Riporto in una lista i saldi preventivi già utilizzati
                        saldiGestioniPrecedentiUtilizzati.AddRange(saldoPrecedenteAssegnabile.Select(x => x.Id));
                        // The scaling uses the percentage of the Gestione currently processed, so
                        // a row's share depends on which Gestione first made it eligible.
                        importoSaldo += saldoPrecedenteAssegnabile.Sum(x => x.Importo) * percentualeSoggetto / 100;
                    }
                }

                // Transfers are not tracked as used: they are added again on every pass, each time
                // scaled by that pass's percentage. Two Gestioni at 50 each therefore add the full
                // transfer once in total.
                if (TrasferimentiSaldoVersoAltri.Count > 0)
                {
                    importoSaldo += TrasferimentiSaldoVersoAltri.Sum(x => -1 * x.Importo) * percentualeSoggetto / 100;
                }

                if (TrasferimentiSaldoDaAltri.Count > 0)
                {
                    importoSaldo += TrasferimentiSaldoDaAltri.Sum(x => x.Importo) * percentualeSoggetto / 100;
                }
            }
            return importoSaldo;
        }

        /// <summary>
        /// Same netting as GetSaldoIntestatario(), restricted to rows whose TipoSaldo equals tipo;
        /// rows of other types contribute nothing.
        /// </summary>
        public decimal GetSaldoIntestatario(TipoSaldo tipo)
        {
            decimal importoSaldo = decimal.Zero;
            if (SaldiGestioniPrecedenti.Any(x => x.TipoSaldo == tipo))
            {
                importoSaldo += SaldiGestioniPrecedenti.Where(x => x.TipoSaldo == tipo).Sum(x => x.Importo);
            }
            if (TrasferimentiSaldoVersoAltri.Any(x => x.TipoSaldo == tipo))
            {
                importoSaldo += TrasferimentiSaldoVersoAltri.Where(x => x.TipoSaldo == tipo).Sum(x => -1 * x.Importo);
            }
            if (TrasferimentiSaldoDaAltri.Any(x => x.TipoSaldo == tipo))
            {
                importoSaldo += TrasferimentiSaldoDaAltri.Where(x => x.TipoSaldo == tipo).Sum(x => x.Importo);
            }
            return importoSaldo;
        }

        /// <summary>
        /// Riporta i saldi iniziali dell'intestatario nel suo prospetto preventivo
        /// </summary>
        public void CompilaSaldiPreventivo(ProspettoIntestatario prospetto)
        {
            // Merges each previous balance into an existing non-transfer row of the prospectus
            // with the same TipoSaldo and the same Gestione (or both without Gestione), creating
            // the row when none exists. Amounts are added to what is already there, so calling
            // this twice on the same prospectus counts them twice.
            foreach (var saldoGestione in SaldiGestioniPrecedenti)
            {
                // Null Gestione and set Gestione are matched by separate predicates, because
                // comparing x.Gestione.Id would fail on rows without a Gestione.
                var saldoPreventivo = saldoGestione.Gestione == null ? prospetto.Saldi.FirstOrDefault(x => x.Gestione == null && x.TipoSaldo == saldoGestione.TipoSaldo && !x.IsTrasferimento) : prospetto.Saldi.FirstOrDefault(x => x.Gestione != null && x.TipoSaldo == saldoGestione.TipoSaldo && x.Gestione.Id == saldoGestione.Gestione.Id && !x.IsTrasferimento);
                if (saldoPreventivo == null)
                {
                    // The new row is attached by setting Prospetto; a later balance with the same
                    // key finds it in prospetto.Saldi and adds to it, rather than creating a
                    // duplicate.
                    saldoPreventivo = new SaldoPreventivo(prospetto.Session);
                    saldoPreventivo.Prospetto = prospetto;
                    saldoPreventivo.Gestione = saldoGestione.Gestione;
                    saldoPreventivo.TipoSaldo = saldoGestione.TipoSaldo;
                    saldoPreventivo.IsTrasferimento = false;
                }
                // Starts from the row's current Importo, which for a new row is its default value.
                saldoPreventivo.Importo += saldoGestione.Importo;
            }

            // Transfers are merged into a single transfer row per TipoSaldo with no Gestione,
            // separate from the balance rows through IsTrasferimento.
            foreach (var trasferimentoSaldo in TrasferimentiSaldoVersoAltri)
            {
                var saldoPreventivo = prospetto.Saldi.FirstOrDefault(x => x.TipoSaldo == trasferimentoSaldo.TipoSaldo && x.Gestione == null && x.IsTrasferimento);
                if (saldoPreventivo == null)
                {
                    saldoPreventivo = new SaldoPreventivo(prospetto.Session);
                    saldoPreventivo.Prospetto = prospetto;
                    saldoPreventivo.TipoSaldo = trasferimentoSaldo.TipoSaldo;
                    saldoPreventivo.IsTrasferimento = true;
                }
                // Outgoing transfers are negated before merging; an incoming 100 and an outgoing
                // 100 of the same type net to zero in one row.
                saldoPreventivo.Importo += -1 * trasferimentoSaldo.Importo;
            }

            // Incoming transfers share the same row as outgoing ones of the same TipoSaldo and are
            // added with their sign unchanged.
            foreach (var trasferimentoSaldo in TrasferimentiSaldoDaAltri)
            {
                var saldoPreventivo = prospetto.Saldi.FirstOrDefault(x => x.TipoSaldo == trasferimentoSaldo.TipoSaldo && x.Gestione == null && x.IsTrasferimento);
                if (saldoPreventivo == null)
                {
                    saldoPreventivo = new SaldoPreventivo(prospetto.Session);
                    saldoPreventivo.Prospetto = prospetto;
                    saldoPreventivo.TipoSaldo = trasferimentoSaldo.TipoSaldo;
                    saldoPreventivo.IsTrasferimento = true;
                }
                saldoPreventivo.Importo += trasferimentoSaldo.Importo;
            }
        }

        /// <summary>
        /// Riporta i saldi iniziali dell'intestatario nel suo prospetto consuntivo
        /// </summary>
        public void CompilaSaldiConsuntivo(ProspettoIntestatarioConsuntivo prospetto)
        {
            // Same merge as CompilaSaldiPreventivo, writing SaldoConsuntivo rows into a consuntivo
            // prospectus: non-transfer rows keyed by TipoSaldo and Gestione, one transfer row per
            // TipoSaldo, outgoing amounts negated, values accumulated onto existing rows.
            foreach (var saldoGestione in SaldiGestioniPrecedenti)
            {
                var saldoPreventivo = saldoGestione.Gestione == null ? prospetto.Saldi.FirstOrDefault(x => x.Gestione == null && x.TipoSaldo == saldoGestione.TipoSaldo && !x.IsTrasferimento) : prospetto.Saldi.FirstOrDefault(x => x.Gestione != null && x.TipoSaldo == saldoGestione.TipoSaldo && x.Gestione.Id == saldoGestione.Gestione.Id && !x.IsTrasferimento);
                if (saldoPreventivo == null)
                {
                    saldoPreventivo = new SaldoConsuntivo(prospetto.Session);
                    saldoPreventivo.Prospetto = prospetto;
                    saldoPreventivo.Gestione = saldoGestione.Gestione;
                    saldoPreventivo.TipoSaldo = saldoGestione.TipoSaldo;
                    saldoPreventivo.IsTrasferimento = false;
                }
                saldoPreventivo.Importo += saldoGestione.Importo;
            }

            foreach (var trasferimentoSaldo in TrasferimentiSaldoVersoAltri)
            {
                var saldoPreventivo = prospetto.Saldi.FirstOrDefault(x => x.TipoSaldo == trasferimentoSaldo.TipoSaldo && x.Gestione == null && x.IsTrasferimento);
                if (saldoPreventivo == null)
                {
                    saldoPreventivo = new SaldoConsuntivo(prospetto.Session);
                    saldoPreventivo.Prospetto = prospetto;
                    saldoPreventivo.TipoSaldo = trasferimentoSaldo.TipoSaldo;
                    saldoPreventivo.IsTrasferimento = true;
                }
                saldoPreventivo.Importo += -1 * trasferimentoSaldo.Importo;
            }

            foreach (var trasferimentoSaldo in TrasferimentiSaldoDaAltri)
            {
                var saldoPreventivo = prospetto.Saldi.FirstOrDefault(x => x.TipoSaldo == trasferimentoSaldo.TipoSaldo && x.Gestione == null && x.IsTrasferimento);
                if (saldoPreventivo == null)
                {
                    saldoPreventivo = new SaldoConsuntivo(prospetto.Session);
                    saldoPreventivo.Prospetto = prospetto;
                    saldoPreventivo.TipoSaldo = trasferimentoSaldo.TipoSaldo;
                    saldoPreventivo.IsTrasferimento = true;
                }
                saldoPreventivo.Importo += trasferimentoSaldo.Importo;
            }
        }
        #endregion

        #region Gestione del nucleo familiare

        /// <summary>
        /// Restituisce true se l'intestatario ha una suddivisione degli importi
        /// </summary>
        public bool HasSuddivisioneImporti => SuddivisioneImporti != null;

        /// <summary>
        /// Metodo di ripristino per i nuclei familiari : da utilizzare per memorizzare il registro iniziale o i nuclei senza quelli familiari
        /// dall'applicazione Gestione 
        /// </summary>
        public void CreaRegistroInizialeNucloFamilaire()
        {
            // Adds one family-size row dated at GetDataIngresso() carrying the current
            // NucleoFamiliare, so the weighting in CalcolaQuotaNucleoFamiliare has a starting
            // point.
            RegistroNucleoFamiliare rgstr = new RegistroNucleoFamiliare(Session);
            rgstr.Intestatario = this;
            rgstr.DataRiferimento = GetDataIngresso();
            rgstr.NumeroComponenti = NucleoFamiliare;
            RegistriNucleoFamiliare.Add(rgstr);
        }

        /// <summary>
        /// Restituisce le quote del nucleo familiare in gestione
        /// </summary>
        public decimal CalcolaQuotaNucleoFamiliare()
        {
            // Computes a time-weighted family size over the Gestione. Each register row's
            // NumeroComponenti counts for the share of the whole Gestione that lasts until the
            // next row or until the exit date. Each share is rounded to four decimals before being
            // summed.
            decimal quoteNucleoFamiliare = decimal.Zero;
            // An empty register is filled here, so this calculation can create and add a new
            // RegistroNucleoFamiliare as a side effect.
            if (RegistriNucleoFamiliare.Count == 0)
            {
                CreaRegistroInizialeNucloFamilaire();
            }
            DateTime dal = GetDataIngresso();
            // The divisor always covers the whole Gestione, so a holder present for only part of
            // it gets a proportionally smaller result.
            int giorniPeriodoTotale = DateUtils.GetGiorniPeriodo(Gestione.Inizio, Gestione.Fine, true);
            decimal nucleoRiferimento = decimal.Zero;
            int quoteRiferimento = 0;

            // Example: total 365, a row with 2 members at entry and one with 3 later. If the span
            // between the two gives 100 and the tail gives 265, the result is round(2 × 100/365,
            // 4) + round(3 × 265/365, 4) = 0.5479 + 2.1781 = 2.7260.
            foreach (var quota in RegistriNucleoFamiliare.OrderBy(x => x.DataRiferimento))
            {
                // The span runs from the previous row's date (or entry) to this row's date. A
                // first row dated at entry contributes nothing because nucleoRiferimento is still
                // zero.
                quoteRiferimento = DateUtils.GetGiorniPeriodo(dal, quota.DataRiferimento, false);
                if (quoteRiferimento > 0)
                {
                    quoteNucleoFamiliare += Math.Round(nucleoRiferimento * decimal.Divide(quoteRiferimento, giorniPeriodoTotale),4);
                }
                // The current row becomes the start of the next span, and its size is applied to
                // that span, not the one just closed.
                dal = quota.DataRiferimento;
                nucleoRiferimento = quota.NumeroComponenti;
            }
            //Calcolo quota finale
            DateTime dataFine = GetDataUscita();
            // The last span runs to the exit date; the true flag is passed only when the exit
            // falls on the Gestione's end.
            quoteRiferimento = DateUtils.GetGiorniPeriodo(dal, dataFine, dataFine == Gestione.Fine);
            if (quoteRiferimento > 0)
            {
                quoteNucleoFamiliare += Math.Round(nucleoRiferimento * decimal.Divide(quoteRiferimento, giorniPeriodoTotale), 4);
            }

            return quoteNucleoFamiliare;
        }
        #endregion

        #region Gestione ingresso e uscita

        public DateTime GetDataIngresso()
        {
            // The earliest row with any non-zero percentage, ordered by date and then by row
            // number; rows that are all zero do not count as an entry.
            var result = RegistriPercentuali.Where(r => r.Conduzione != decimal.Zero || r.Proprieta != decimal.Zero || r.Usufrutto != decimal.Zero || r.NudaProprieta != decimal.Zero || r.Ruolo != decimal.Zero).OrderBy(r => r.DataRiferimento).ThenBy(r => r.NumeroRiga).FirstOrDefault();
            if (result != null)
            {
                // An entry dated before the Gestione is moved up to Gestione.Inizio, so the result
                // never precedes the period.
                return DateUtils.GetMax(result.DataRiferimento, Gestione.Inizio);
            }
            // With no active row at all, the holder is treated as present from the start.
            return Gestione.Inizio;
        }

        public DateTime GetDataUscita()
        {
            // Exit is Gestione.Fine unless the latest row has every percentage at zero and
            // SubentroUscita is set; only then is the stored date returned.
            var lastRegistroPercentuali = GetUltimoRegistroPercentuali();
            if (lastRegistroPercentuali == null)
            {
                return Gestione.Fine;
            }
            // Any non-zero percentage on the last row, or a missing SubentroUscita, keeps the
            // holder active until the end of the Gestione.
            if (lastRegistroPercentuali.Conduzione != decimal.Zero || lastRegistroPercentuali.Proprieta != decimal.Zero || lastRegistroPercentuali.Usufrutto != decimal.Zero || lastRegistroPercentuali.NudaProprieta != decimal.Zero || lastRegistroPercentuali.Ruolo != decimal.Zero || !SubentroUscita.HasValue)
            {
                return Gestione.Fine;
            }
            return SubentroUscita.Value;
        }
        #endregion

        #region Gestione tipoRuolo

        /// <summary>
        /// Restituisce il ruolo dell'intestatario a data
        /// </summary>
        public RuoloIntestatario GetRuoloAl(DateTime dataRiferimento)
        {
            // Rows not after the date; among them the latest date wins, and ties at that date go
            // to the highest NumeroRiga.
            var elenco = RegistriPercentuali.Where(x => x.DataRiferimento <= dataRiferimento).ToList();
            if (!elenco.Any())
            {
                return RuoloIntestatario.Nessuno;
            }

            // MoreLinq's MaxBy yields a sequence of all maxima, hence FirstOrDefault. Example:
            // rows (Jan 1, #1) and (Mar 1, #1, #2) at Apr 1 select (Mar 1, #2).
            var lista = elenco.Where(x => x.DataRiferimento == elenco.Max(y => y.DataRiferimento)).MaxBy(x => x.NumeroRiga).FirstOrDefault();
            return lista.TipoRuolo;
        }

        /// <summary>
        /// Restituisce il ruolo valorizzato più recente dell'intestatario a data
        /// </summary>
        public RuoloIntestatario GetRuoloValorizzatoAl(DateTime dataRiferimento)
        {
            // Like GetRuoloAl but ignores rows whose TipoRuolo is Nessuno, so a later row that
            // clears the role does not hide the previous real role.
            var elenco = RegistriPercentuali.Where(x => x.TipoRuolo != RuoloIntestatario.Nessuno && x.DataRiferimento <= dataRiferimento).ToList();
            if (!elenco.Any())
            {
                return RuoloIntestatario.Nessuno;
            }

            var lista = elenco.Where(x => x.DataRiferimento == elenco.Max(y => y.DataRiferimento)).MaxBy(x => x.NumeroRiga).FirstOrDefault();
            return lista.TipoRuolo;
        }

        /// <summary>
        /// Snapshot of every percentage and the role from the row in force at the date, chosen with
        /// the same latest-date, highest-row rule.
        /// </summary>
        public QuoteData GetQuoteAl(DateTime dataRiferimento)
        {
            var elenco = RegistriPercentuali.Where(x => x.DataRiferimento <= dataRiferimento).ToList();
            if (!elenco.Any())
            {
                // Before the first row all shares are zero, the role is Nessuno, and the returned
                // date is the requested one rather than a row date.
                return new QuoteData(dataRiferimento, 0, 0, 0, 0, 0, RuoloIntestatario.Nessuno);
            }

            var riga = elenco.Where(x => x.DataRiferimento == elenco.Max(y => y.DataRiferimento)).MaxBy(x => x.NumeroRiga).FirstOrDefault();
            return new QuoteData(riga.DataRiferimento, riga.Conduzione, riga.Proprieta, riga.Usufrutto, riga.NudaProprieta, riga.Ruolo, riga.TipoRuolo);
        }

        /// <summary>
        /// Metodo che restituisce l'ordinamento progressivo del ruolo dell'intestatario, in base alle regole
        /// Proprietario Inquilino primo
        /// Proprietario secondo
        /// Nudo Proprietario Terzo
        /// Usufrutto Quarto
        /// Inquilino Quinto
        /// Leasing Sesto
        /// </summary>
        public int OrdinamentoRuolo
        {
            get
            {
                // Uses the role at the end of the Gestione; values are ascending for sorting, with
                // ProprietarioInquilino first.
                switch (this.UltimoTipoRuolo)
                {
                    case RuoloIntestatario.ProprietarioInquilino:
                        return 1;
                    case RuoloIntestatario.Proprietario:
                        return 2;
                    case RuoloIntestatario.NudoProprietario:
                        return 3;
                    case RuoloIntestatario.Usufruttuario:
                        return 4;
                    case RuoloIntestatario.Inquilino:
                        return 5;
                    case RuoloIntestatario.Leasing:
                        return 6;
                    case RuoloIntestatario.Nessuno:
                        // Nessuno sorts after every listed role, and any other enum value sorts
                        // after Nessuno.
                        return 7;
                    default:
                        return 8;
                }
            }
        }
        /// <summary>
        /// Other holders of the same Gestione and the same unit, with a different subject, who at
        /// the date hold any of the four owner-like roles in the array below.
        /// </summary>
        public List<IntestatarioUnitaImmobiliare> GetAltriProprietari(DateTime dataRiferimento)
        {
            return Gestione.Intestatari.Where(i => i.Soggetto.Id != Soggetto.Id
                && i.UnitaImmobiliare.Id == UnitaImmobiliare.Id
                && i.InRuolo(new[] { RuoloIntestatario.Proprietario, RuoloIntestatario.NudoProprietario, RuoloIntestatario.ProprietarioInquilino, RuoloIntestatario.Leasing }, dataRiferimento)).ToList();
        }

        public bool Presente(DateTime dataRiferimento)
        {
            // True when the date falls between GetDataIngresso() and GetDataUscita() as judged by
            // DateUtils.DataInPeriodo.
            return DateUtils.DataInPeriodo(GetDataIngresso(), GetDataUscita(), dataRiferimento);
        }

        private List<RuoloIntestatario> GetRuoliGestione()
        {
            // Collects the role at the start, the role of every row dated inside the Gestione, and
            // the role at the end, so a role held only mid-period is still seen. Duplicates are
            // kept.
            var lista = new List<RuoloIntestatario>() { GetRuoloAl(Gestione.Inizio) };
            lista.AddRange(RegistriPercentuali.Where(x => x.DataRiferimento >= Gestione.Inizio && x.DataRiferimento <= Gestione.Fine).Select(registroPercentuali => registroPercentuali.TipoRuolo));
            lista.Add(GetRuoloAl(Gestione.Fine));

            return lista;
        }
        /// <summary>
        /// Verifica se l'intestatario ha almeno uno dei ruoli specificati in qualsiasi momento della gestione corrente
        /// </summary>
        public bool InRuoloAnytime(IEnumerable<RuoloIntestatario> ruoli)
        {
            // True if any requested role appears anywhere in GetRuoliGestione; an empty ruoli
            // sequence gives false.
            var ruoliGestione = GetRuoliGestione();
            return ruoli.Any(r => ruoliGestione.Any(rg => rg == r));
        }

        /// <summary>
        /// Verifica se l'intestatario ha il ruolo indicato alla data di riferimento
        /// </summary>
        public bool InRuolo(RuoloIntestatario ruolo, DateTime dataRiferimento)
        {
            //Cerco il registro percentuali a data
            var registroPercentuale = GetRegistroPercentualiAl(dataRiferimento);
            // Before the first register row the holder has no role at all, so every role check
            // fails.
            if (registroPercentuale == null)
            {
                return false;
            }
            // Besides the matching TipoRuolo, the row's Ruolo percentage must not be negative;
            // zero still counts as holding the role.
            return registroPercentuale.TipoRuolo == ruolo && registroPercentuale.Ruolo >= 0;
        }

        public bool InRuolo(IEnumerable<RuoloIntestatario> ruoli, DateTime dataRiferimento)
        {
            // True as soon as one role matches at the date; each check repeats the register
            // lookup.
            return ruoli.Any(x => InRuolo(x, dataRiferimento));
        }
        #endregion

        #region Gestione delle percentuali

        /// <summary>
        /// Restituisce l'ultima percentuale di conduzione
        /// </summary>
        public decimal UltimoConduzione
        {
            get
            {
                // All Ultimo* percentages read the row with the latest date and highest
                // NumeroRiga, regardless of the Gestione's dates, and give zero when there are no
                // rows.
                return GetUltimaPercentuale(TipoPercentuale.Conduzione);
            }
        }

        /// <summary>
        /// Restituisce l'ultima percentuale di proprietà
        /// </summary>
        public decimal UltimoProprieta
        {
            get
            {
                return GetUltimaPercentuale(TipoPercentuale.Proprieta);
            }
        }

        /// <summary>
        /// Restituisce l'ultima percentuale di usufrutto
        /// </summary>
        public decimal UltimoUsufrutto
        {
            get
            {
                return GetUltimaPercentuale(TipoPercentuale.Usufrutto);
            }
        }

        /// <summary>
        /// Restituisce l'ultima percentuale di nuda proprietà
        /// </summary>
        public decimal UltimoNudaProprieta
        {
            get
            {
                return GetUltimaPercentuale(TipoPercentuale.NudaProprieta);
            }
        }

        /// <summary>
        /// Restituisce l'ultima percentuale di ruolo
        /// </summary>
        public decimal UltimoRuolo
        {
            get
            {
                return GetUltimaPercentuale(TipoPercentuale.Ruolo);
            }
        }

        public bool SpesaUltimoPopolato
        {
            get
            {
                // Ignores the Ruolo percentage: true when the latest row carries any of the four
                // expense-bearing shares.
                return UltimoConduzione != decimal.Zero || UltimoProprieta != decimal.Zero || UltimoUsufrutto != decimal.Zero || UltimoNudaProprieta != decimal.Zero;
            }
        }

        public List<decimal> GetPercentuali(TipoPercentuale tipo)
        {
            // One value per register row in collection order; no date filtering or sorting is
            // applied.
            var elenco = GetRegistriPercentuali();
            if (elenco == null)
            {
                return new List<decimal>();
            }

            switch (tipo)
            {
                case TipoPercentuale.Conduzione:
                    return elenco.Select(x => x.Conduzione).ToList();
                case TipoPercentuale.Proprieta:
                    return elenco.Select(x => x.Proprieta).ToList();
                case TipoPercentuale.Usufrutto:
                    return elenco.Select(x => x.Usufrutto).ToList();
                case TipoPercentuale.NudaProprieta:
                    return elenco.Select(x => x.NudaProprieta).ToList();
                case TipoPercentuale.Ruolo:
                    return elenco.Select(x => x.Ruolo).ToList();
                default:
                    return new List<decimal>();

            }
        }

        public RuoloIntestatario UltimoTipoRuolo
        {
            get
            {
                // Role at the end of the Gestione; without a Gestione the holder counts as
                // Nessuno, which also makes IsSoggettoIntestatarioAttivo false.
                return Gestione != null ? GetRuoloAl(Gestione.Fine) : RuoloIntestatario.Nessuno;
            }
        }

        /// <summary>
        /// Role at the start of the Gestione, through the same lookup as UltimoTipoRuolo.
        /// </summary>
        public RuoloIntestatario PrimoTipoRuolo => Gestione != null ? GetRuoloAl(Gestione.Inizio) : RuoloIntestatario.Nessuno;

        public RuoloIntestatario UltimoTipoRuoloValorizzato
        {
            get
            {
                // Latest non-Nessuno role up to the end of the Gestione; unlike UltimoTipoRuolo it
                // reads Gestione.Fine without a null check.
                return GetRuoloValorizzatoAl(Gestione.Fine);
            }
        }

        /// <summary>
        /// Both counts read the associated XPCollection, which loads it if it is not loaded yet.
        /// </summary>
        public int NumeroRate => Rate.Count;

        public int NumeroVersamenti => Versamenti.Count;

        #endregion

        #region Gestione dei registri delle percentuali
        /// <summary>
        /// Returns the row in force at the date (latest date not after it, then highest
        /// NumeroRiga), or null before the first row.
        /// </summary>
        private RegistroPercentuali GetRegistroPercentualiAl(DateTime dataRiferimento)
        {
            var elenco = RegistriPercentuali.Where(x => x.DataRiferimento <= dataRiferimento).ToList();
            if (!elenco.Any())
            {
                return null;
            }

            return elenco.Where(x => x.DataRiferimento == elenco.Max(y => y.DataRiferimento)).MaxBy(x => x.NumeroRiga).FirstOrDefault();
        }

        /// <summary>
        /// The absolute latest row by date, ties broken by NumeroRiga, even when it is dated after
        /// the Gestione; null when no rows exist.
        /// </summary>
        private RegistroPercentuali GetUltimoRegistroPercentuali()
        {
            if (RegistriPercentuali.Count == 0)
            {
                return null;
            }
            return RegistriPercentuali.Where(x => x.DataRiferimento == RegistriPercentuali.Max(y => y.DataRiferimento)).MaxBy(x => x.NumeroRiga).FirstOrDefault();
        }

        /// <summary>
        /// Copies the rows into a new list and never returns null.
        /// </summary>
        private List<RegistroPercentuali> GetRegistriPercentuali()
        {
            if (RegistriPercentuali.Count == 0)
            {
                return new List<RegistroPercentuali>();
            }

            return RegistriPercentuali.ToList();
        }

        public decimal GetUltimaPercentuale(TipoPercentuale tipo)
        {
            // Missing register rows yield zero for every percentage type, as does an unknown
            // TipoPercentuale.
            var lastRegistroPercentuali = GetUltimoRegistroPercentuali();
            if (lastRegistroPercentuali == null)
            {
                return decimal.Zero;
            }

            switch (tipo)
            {
                case TipoPercentuale.Conduzione:
                    return lastRegistroPercentuali.Conduzione;
                case TipoPercentuale.Proprieta:
                    return lastRegistroPercentuali.Proprieta;
                case TipoPercentuale.Usufrutto:
                    return lastRegistroPercentuali.Usufrutto;
                case TipoPercentuale.NudaProprieta:
                    return lastRegistroPercentuali.NudaProprieta;
                case TipoPercentuale.Ruolo:
                    return lastRegistroPercentuali.Ruolo;
                default:
                    return decimal.Zero;

            }
        }
        #endregion

        #region Gestione Subentri
        /// <summary>
        /// Procedura di conversione dati che verifica se le date di ingresso o di uscita intestatario
        /// sono disallineati rispetto alle date reali di ingresso ed uscita
        /// </summary>
        public bool DateSubentroDaAggiornare()
        {
            // Applies the same conditions as CompilaDateSubentro and reports whether running it
            // would change SubentroIngresso or SubentroUscita, without modifying anything.
            DateTime dataUscita = GetDataUscita();
            DateTime dataIngresso = GetDataIngresso();

            // The two "logico" flags mark an entry or exit that coincides with the Gestione
            // boundary; for those the stored date is expected to be null.
            bool uscitaLogico = false, ingressoLogico = false, uscitaCambiata = false, ingressoCambiato = false;

            // An entry on the first day still counts as a real entry when a subentro is dated on
            // it and the exit comes after it.
            bool checkIngresso = Subentri.Any(x => x.Subentro.DataSubentro == dataIngresso);
            if (dataIngresso > Gestione.Inizio || (checkIngresso && dataUscita > dataIngresso))
            {
                //se la data di subentro impostata è diversa dalla data reale le date vanno aggiornate
                ingressoCambiato = SubentroIngresso != dataIngresso;
            }
            else
            {
                ingressoLogico = true;
            }

            bool checkUscita = Subentri.Any(x => x.Subentro.DataSubentro == dataUscita);

            // Exit is real when it is earlier than Gestione.Fine, or when a subentro falls on it
            // after the entry. The stored date is then expected to be the day before the computed
            // exit.
            if (dataUscita < Gestione.Fine || (checkUscita && dataUscita > dataIngresso))
            {
                uscitaCambiata = SubentroUscita != dataUscita.AddDays(-1);
            }
            else
            {
                uscitaLogico = true;
            }
            // Example: entry at Gestione.Inizio with no subentro on that day, but SubentroIngresso
            // still set, makes ingressoLogico true and the method returns true so the date can be
            // cleared.
            return uscitaCambiata || ingressoCambiato || (SubentroIngresso != null && ingressoLogico) || (SubentroUscita != null && uscitaLogico);

        }


        /// <summary>
        /// Procedura di conversione dati che allinea le date di ingresso o di uscita intestatario
        /// alle date reali di ingresso ed uscita
        /// </summary>
        public void CompilaDateSubentro()
        {
            // Writes the dates that DateSubentroDaAggiornare checks, using the same conditions;
            // the two methods must be changed together.
            DateTime dataUscita = GetDataUscita();
            DateTime dataIngresso = GetDataIngresso();


            bool checkIngresso = Subentri.Any(x => x.Subentro.DataSubentro == dataIngresso);
            if (dataIngresso > Gestione.Inizio || (checkIngresso && dataUscita > dataIngresso))
            {
                // Entry dates are stored as computed, with no shift.
                SubentroIngresso = dataIngresso;
            }
            else
            {
                // An entry coinciding with the Gestione start and not backed by a subentro on that
                // day is stored as null.
                SubentroIngresso = null;
            }

            bool checkUscita = Subentri.Any(x => x.Subentro.DataSubentro == dataUscita);

            if (dataUscita < Gestione.Fine || (checkUscita && dataUscita > dataIngresso))
            {
                // The stored exit is the last day of presence, one day before the computed exit.
                // For example, an exit computed as Jun 1 is stored as May 31.
                SubentroUscita = dataUscita.AddDays(-1);
            }
            else
            {
                SubentroUscita = null;
            }
        }

        /// <summary>
        /// Restituisce un nullable con la data del registro percentuali precedente a quello a data di riferimento
        /// </summary>
        public DateTime? GetDataUltimoRegistroPercentualiPrecedenteA(DateTime dataRiferimento)
        {
            // Rows up to the date, newest first and, within one date, highest row number first.
            var elenco = RegistriPercentuali.Where(x => x.DataRiferimento <= dataRiferimento).OrderByDescending(x => x.DataRiferimento).ThenByDescending(x => x.NumeroRiga).ToList();
            bool sameDate = false;

            foreach (var item in elenco)
            {
                // && binds tighter than ||. A strictly earlier row returns its date, and a second
                // row on the reference date also returns that same date. Example: rows (Mar 1,
                // #2), (Mar 1, #1), (Jan 1) at Mar 1 return Mar 1; with only (Mar 1, #1) and (Jan
                // 1) they return Jan 1.
                if (sameDate && item.DataRiferimento == dataRiferimento || item.DataRiferimento < dataRiferimento)
                {
                    return item.DataRiferimento;
                }
                // The first row on the reference date is the one in force, so it is skipped and
                // only marks that a second same-day row would count as the previous one.
                if (item.DataRiferimento == dataRiferimento)
                {
                    sameDate = true;
                }
            }
            return null;
        }

        /// <summary>
        /// Restituisce un nullable con la data del registro percentuali precedente a quello a data di riferimento
        /// </summary>
        public DateTime? GetDataPrecedentePercentuale(DateTime dataRiferimento, TipoPercentuale tipo, decimal valore)
        {
            // Only the four share types are accepted; asking for Ruolo throws before any row is
            // read.
            if (tipo == TipoPercentuale.Ruolo)
            {
                throw new Exception("Parametro non valido");
            }


            // Walks back from the date and returns the date of the oldest row in the unbroken run
            // of rows whose percentage equals valore; null when no row matches.
            var elenco = RegistriPercentuali.Where(x => x.DataRiferimento <= dataRiferimento).OrderByDescending(x => x.DataRiferimento).ThenByDescending(x => x.NumeroRiga).ToList();
            RegistroPercentuali registro = null;
            bool flagTrovataDataInferiore = false;
            foreach (var item in elenco)
            {
                // A matching row extends the run backwards; registro keeps the oldest match seen
                // so far.
                if (item.GetPercentualeByTipo(tipo) == valore)
                {
                    registro = item;
                    continue;
                }
                // One non-matching row on the reference date itself is tolerated once, so a change
                // recorded that day does not hide the run behind it.
                if (item.DataRiferimento == dataRiferimento && !flagTrovataDataInferiore)
                {
                    flagTrovataDataInferiore = true;
                    continue;
                }
                // Example: valore 50 at Jun 1 with rows Jun 1 = 100, Mar 1 = 50, Jan 1 = 50, Dec 1
                // = 0. Jun 1 is skipped once, Mar 1 and Jan 1 match, and Dec 1 stops the walk, so
                // Jan 1 is returned.
                break;
            }

            if (registro != null)
            {
                return registro.DataRiferimento;
            }
            return null;
        }

        #endregion

        #region ILookupItem
        public string DescrizioneLookup
        {
            // Lookup text for ILookupItem: subject, unit code and role short code via
            // DescrizioneConUnitaRuolo.
            get { return DescrizioneConUnitaRuolo; }
        }

        /// <summary>
        /// Day-weighted occupancy: each span between consecutive register rows, clipped to [dal,
        /// al] (defaulting to the Gestione's bounds), counts in proportion to that span's
        /// Conduzione plus Usufrutto percentage.
        /// </summary>
        public decimal GetGiorniConduzione(DateTime? dal = null, DateTime? al = null)
        {
            // Missing bounds fall back to the Gestione's own start and end, so the default call
            // covers the whole period.
            DateTime inizio = dal ?? Gestione.Inizio;
            DateTime fine = al ?? Gestione.Fine;

            decimal result = decimal.Zero;
            decimal parziale = decimal.Zero;
            DateTime? dataIniziale = null;
            decimal coefficiente = 0;

            // Rows sorted by date then row number. Each row closes the span opened by the previous
            // one and sets the coefficient for the next span.
            foreach (var registro in RegistriPercentuali.OrderBy(x => x.DataRiferimento).ThenBy(x => x.NumeroRiga).ToList())
            {
                if (dataIniziale != null)
                {
                    // Clipping: the span starts no earlier than inizio and ends no later than
                    // fine; the end flag is passed as true only when the span reaches fine.
                    var dataInizioEffettiva = DateUtils.GetMax(dataIniziale.Value, inizio);
                    var dataFineEffettiva = DateUtils.GetMin(registro.DataRiferimento, fine);

                    // Example: a 100% row at the start and a 50% row later. If the first span
                    // gives 181 and the tail 184, the result is 181 × 100/100 + 184 × 50/100 =
                    // 273.
                    parziale = DateUtils.GetGiorniPeriodo(dataInizioEffettiva, dataFineEffettiva, dataFineEffettiva == fine);
                    result += (parziale * coefficiente) / 100;
                }
                dataIniziale = registro.DataRiferimento;
                // Conduzione and Usufrutto are summed, so 60 + 40 counts as a full 100% weight for
                // the span that follows.
                coefficiente = registro.Conduzione + registro.Usufrutto;
            }
            // The last row's coefficient runs to fine, because there is no later row to close its
            // span.
            if (dataIniziale != null)
            {
                var dataInizioEffettiva = DateUtils.GetMax(dataIniziale.Value, inizio);
                var dataFineEffettiva = fine;

                parziale = DateUtils.GetGiorniPeriodo(dataInizioEffettiva, dataFineEffettiva, dataFineEffettiva == fine);
                result += (parziale * coefficiente) / 100;
            }
            return result;
        }

        /// <summary>
        /// Same span walk as GetGiorniConduzione, but the weight is the row's Ruolo percentage, and
        /// only while its TipoRuolo is one of ruoli; other roles weigh zero.
        /// </summary>
        public decimal GetGiorniRuolo(RuoloIntestatario[] ruoli, DateTime inizio, DateTime fine)
        {
            decimal result = decimal.Zero;
            decimal parziale = decimal.Zero;
            DateTime? dataIniziale = null;
            decimal coefficiente = 0;

            foreach (var registro in RegistriPercentuali.OrderBy(x => x.DataRiferimento).ThenBy(x => x.NumeroRiga).ToList())
            {
                if (dataIniziale != null)
                {
                    var dataInizioEffettiva = DateUtils.GetMax(dataIniziale.Value, inizio);
                    var dataFineEffettiva = DateUtils.GetMin(registro.DataRiferimento, fine);

                    parziale = DateUtils.GetGiorniPeriodo(dataInizioEffettiva, dataFineEffettiva, dataFineEffettiva == fine);
                    result += (parziale * coefficiente) / 100;
                }
                dataIniziale = registro.DataRiferimento;
                // A row with a role outside the list switches the weight to zero for its span,
                // rather than keeping the previous row's weight.
                coefficiente = ruoli.Any(x => x == registro.TipoRuolo) ? registro.Ruolo : decimal.Zero;
            }
            if (dataIniziale != null)
            {
                var dataInizioEffettiva = DateUtils.GetMax(dataIniziale.Value, inizio);
                var dataFineEffettiva = fine;

                parziale = DateUtils.GetGiorniPeriodo(dataInizioEffettiva, dataFineEffettiva, dataFineEffettiva == fine);
                result += (parziale * coefficiente) / 100;
            }
            return result;
        }
        #endregion

        #region Aggiornamento ruolo
        /// <summary>
        /// Rewrites TipoRuolo on the absolute latest register row only; with no rows it does
        /// nothing, and earlier rows keep their roles.
        /// </summary>
        public void AggiornaUltimoRuolo(RuoloIntestatario ruolo)
        {
            var c = GetUltimoRegistroPercentuali();
            if (c != null)
            {
                c.TipoRuolo = ruolo;
            }
        }
        #endregion

        /// <summary>
        /// Rows relevant to the Gestione: those dated inside it, plus the last row dated on or
        /// before its start, which sets the situation on day one. Rows after Gestione.Fine are
        /// excluded.
        /// </summary>
        private List<RegistroPercentuali> GetRegistriGestione()
        {
            List<RegistroPercentuali> result = new List<RegistroPercentuali>();

            if (RegistriPercentuali.Any())
            {
                RegistroPercentuali lastRegistroNonConsiderare = null;

                foreach (var item in RegistriPercentuali.Where(r => r.DataRiferimento <= Gestione.Fine).OrderBy(r => r.DataRiferimento).ThenBy(r => r.NumeroRiga).ToList())
                {
                    // A row exactly on Gestione.Inizio is handled as the opening row rather than
                    // as an in-period change; only the latest such row survives.
                    if (item.DataRiferimento <= Gestione.Inizio)
                    {
                        lastRegistroNonConsiderare = item;
                        continue;
                    }
                    result.Add(item);
                }

                // The opening row is appended after the in-period rows, so the list is not in date
                // order; HasSpeseInGestione does not depend on order.
                if (lastRegistroNonConsiderare != null)
                {
                    result.Add(lastRegistroNonConsiderare);
                }
            }
            return result;
        }
        public bool HasSpeseInGestione()
        {
            // A row bears expenses when any of the four shares is non-zero; the Ruolo percentage
            // alone does not count, and null rows give false.
            Func<RegistroPercentuali, bool> FindSpesa = item => item != null ? item.Conduzione != decimal.Zero
                || item.Proprieta != decimal.Zero
                || item.Usufrutto != decimal.Zero
                || item.NudaProprieta != decimal.Zero : false;

            return GetRegistriGestione().Any(FindSpesa);
        }

        /// <summary>
        /// Riporta l'informazione se un intestatario è o meno un consigliere
        /// </summary>
        public bool IsConsigliere
        {
            get
            {
                // Evaluated against DateTime.Today, so the value can change from one day to the
                // next without any data change.
                return IsConsigliereAData(DateTime.Today);
            }
        }

        public bool IsConsigliereAData(DateTime dataRiferimento)
        {
            // Requires the nomination on or before the date and the cessation absent or on or
            // after it; any missing link in the Gestione, Condominio or Consiglieri chain gives
            // false.
            return Gestione?.Condominio?.Consiglieri?.Any(x =>
                x.Soggetto.Id == Soggetto?.Id
                && x.DataNomina <= dataRiferimento
                && (x.DataCessazione == null || x.DataCessazione >= dataRiferimento)
            ) ?? false;
        }
        #region Nuove proprietà dell'intestatario

        /// <summary>
        /// Restituisce la descrizione alternativa o in alternativa la denominazione del soggetto
        /// </summary>
        public string GetDescrizioneRiparto()
        {
            // The alternative text is used only when its flag is on and the text is not blank;
            // otherwise the subject's Denominazione is returned.
            if (DescrizioneAlternativaRipartoAttiva && !string.IsNullOrWhiteSpace(DescrizioneAlternativaRiparto))
            {
                return DescrizioneAlternativaRiparto;
            }
            return Soggetto.Denominazione;
        }
        /// <summary>
        /// Restituisce la descrizione alternativa o in alternativa la denominazione del soggetto seguita da UI codice
        /// </summary>
        public string GetDescrizioneRipartoConUnita()
        {
            // With the alternative text, the unit code captured in CodiceUnitaInGestione is
            // appended in parentheses; otherwise DescrizioneConUnita supplies the corpo and unit
            // codes.
            if (DescrizioneAlternativaRipartoAttiva && !string.IsNullOrWhiteSpace(DescrizioneAlternativaRiparto))
            {
                return DescrizioneAlternativaRiparto + " (" + CodiceUnitaInGestione + ")";
            }
            return DescrizioneConUnita;
        }
        #endregion

        /// <summary>
        /// Riporta l'informazione se l'intestatario abbia rapporto attivo
        /// </summary>
        public bool IsSoggettoIntestatarioAttivo => UltimoTipoRuolo != RuoloIntestatario.Nessuno;

        /// <summary>
        /// Runs the full validator on every read; the result is not cached.
        /// </summary>
        public bool ValidateItem => ValidatorFactory.Current.GetValidator<IntestatarioUnitaImmobiliare>().Validate(this).IsValid;

        public string GetItemErrors
        {
            get
            {
                // Validates again on each access and joins the errors with newlines; a valid
                // object yields an empty string.
                var valRes = ValidatorFactory.Current.GetValidator<IntestatarioUnitaImmobiliare>().Validate(this);
                if (!valRes.IsValid)
                {
                    return string.Join("\n", valRes.Errors);
                }
                return "";
            }
        }

        /// <summary>
        /// Holders without a unit get int.MaxValue, so they sort after every unit in an ascending
        /// print order.
        /// </summary>
        public int OrdinamentoStampaCorpo => UnitaImmobiliare == null ? int.MaxValue : UnitaImmobiliare.OrdinamentoCorpoStampa;

        public string OrdinamentoStampaUICodice => UnitaImmobiliare?.Codice;

        #region Proprietà persistenti

        [DevExpress.Xpo.DisplayName("Codice")]
        public int Codice
        {
            get { return _codice; }
            set { SetPropertyValue(nameof(Codice), ref _codice, value); }
        }

        [Size(20)]
        [DevExpress.Xpo.DisplayName("CodiceUnitaInGestione")]
        public string CodiceUnitaInGestione
        {
            get { return _codiceUnitaInGestione; }
            set { SetPropertyValue(nameof(CodiceUnitaInGestione), ref _codiceUnitaInGestione, value); }
        }

        [Size(100)]
        [DevExpress.Xpo.DisplayName("DescrizioneUnitaInGestione")]
        public string DescrizioneUnitaInGestione
        {
            get { return _descrizioneUnitaInGestione; }
            set { SetPropertyValue(nameof(DescrizioneUnitaInGestione), ref _descrizioneUnitaInGestione, value); }
        }

        [Association("UnitaImmobiliare-IntestatarioUnitaImmobiliare")]
        [DevExpress.Xpo.DisplayName("UnitaImmobiliare")]
        public UnitaImmobiliare UnitaImmobiliare
        {
            get { return _unitaImmobiliare; }
            set
            {
                // The value is assigned before the copy below runs, so the copy reads the new
                // unit.
                SetPropertyValue(nameof(UnitaImmobiliare), ref _unitaImmobiliare, value);
                // The unit's code and description are copied only for user changes; while XPO is
                // loading the object the stored copies are kept as persisted.
                if (!IsLoading && _unitaImmobiliare != null)
                {
                    CodiceUnitaInGestione = _unitaImmobiliare.Codice;
                    DescrizioneUnitaInGestione = _unitaImmobiliare.Descrizione;
                }
            }
        }

        /// <summary>
        /// Most date logic in this class reads Gestione.Inizio and Gestione.Fine directly, so a
        /// holder without a Gestione fails in those members.
        /// </summary>
        [Association("Gestione-IntestatarioUnitaImmobiliare")]
        [DevExpress.Xpo.DisplayName("Gestione")]
        public Gestione Gestione
        {
            get { return _gestione; }
            set { SetPropertyValue(nameof(Gestione), ref _gestione, value); }
        }

        [Association("Soggetto-IntestatarioUnitaImmobiliare")]
        [DevExpress.Xpo.DisplayName("Soggetto")]
        public Soggetto Soggetto
        {
            get { return _soggetto; }
            set { SetPropertyValue(nameof(Soggetto), ref _soggetto, value); }
        }

        [DevExpress.Xpo.DisplayName("NucleoFamiliare")]
        public decimal NucleoFamiliare
        {
            get { return _nucleoFamiliare; }
            set { SetPropertyValue(nameof(NucleoFamiliare), ref _nucleoFamiliare, value); }
        }

        [Size(-1)]
        [DevExpress.Xpo.DisplayName("Note")]
        public string Note
        {
            get { return _note; }
            set { SetPropertyValue(nameof(Note), ref _note, value); }
        }

        [DevExpress.Xpo.DisplayName("ModalitaPagamento")]
        public ModalitaPagamento? ModalitaPagamento
        {
            get { return _modalitaPagamento; }
            set { SetPropertyValue(nameof(ModalitaPagamento), ref _modalitaPagamento, value); }
        }

        [DevExpress.Xpo.DisplayName("EsoneraDaSolleciti")]
        public bool EsoneraDaSolleciti
        {
            get { return _esoneraDaSolleciti; }
            set { SetPropertyValue(nameof(EsoneraDaSolleciti), ref _esoneraDaSolleciti, value); }
        }

        /// <summary>
        /// Aggregated marks the split object as part of this holder in XPO, so it is deleted
        /// together with the holder.
        /// </summary>
        [Aggregated]
        [DevExpress.Xpo.DisplayName("SuddivisioneImporti")]
        public SuddivisioneImportiIntestatario SuddivisioneImporti
        {
            get { return _suddivisioneImporti; }
            set { SetPropertyValue(nameof(SuddivisioneImporti), ref _suddivisioneImporti, value); }
        }

        [DevExpress.Xpo.DisplayName("ExternalId")]
        public Guid ExternalId
        {
            get { return _externalId; }
            set { SetPropertyValue(nameof(ExternalId), ref _externalId, value); }
        }

        [DevExpress.Xpo.DisplayName("MantieniPosizioneAttiva")]
        public bool MantieniPosizioneAttiva
        {
            get { return _mantieniPosizioneAttiva; }
            set { SetPropertyValue(nameof(MantieniPosizioneAttiva), ref _mantieniPosizioneAttiva, value); }
        }

        [System.ComponentModel.DisplayName("SubentroIngresso")]
        public DateTime? SubentroIngresso
        {
            get { return _subentroIngresso; }
            set { SetPropertyValue(nameof(SubentroIngresso), ref _subentroIngresso, value); }
        }

        [System.ComponentModel.DisplayName("SubentroUscita")]
        public DateTime? SubentroUscita
        {
            get { return _subentroUscita; }
            set { SetPropertyValue(nameof(SubentroUscita), ref _subentroUscita, value); }
        }

        [System.ComponentModel.DisplayName("AttivaRiduzione")]
        public bool AttivaRiduzione
        {
            get { return _attivaRiduzione; }
            set { SetPropertyValue(nameof(AttivaRiduzione), ref _attivaRiduzione, value); }
        }

        [System.ComponentModel.DisplayName("Residente")]
        public bool Residente
        {
            get { return _residente; }
            set { SetPropertyValue(nameof(Residente), ref _residente, value); }
        }

        [System.ComponentModel.DisplayName("DescrizioneAlternativaRipartoAttiva")]
        public bool DescrizioneAlternativaRipartoAttiva
        {
            get { return _descrizioneAlternativaRipartoAttiva; }
            set { SetPropertyValue(nameof(DescrizioneAlternativaRipartoAttiva), ref _descrizioneAlternativaRipartoAttiva, value); }
        }

        [Size(300)]
        [System.ComponentModel.DisplayName("DescrizioneAlternativaRiparto")]
        public string DescrizioneAlternativaRiparto
        {
            get { return _descrizioneAlternativaRiparto; }
            set { SetPropertyValue(nameof(DescrizioneAlternativaRiparto), ref _descrizioneAlternativaRiparto, value); }
        }

        [System.ComponentModel.DisplayName("RaggruppamentoMav")]
        public int? RaggruppamentoMav
        {
            get { return _raggruppamentoMav; }
            set { SetPropertyValue(nameof(RaggruppamentoMav), ref _raggruppamentoMav, value); }
        }

        [System.ComponentModel.DisplayName("Raggruppamento896")]
        public int? Raggruppamento896
        {
            get { return _raggruppamento896; }
            set { SetPropertyValue(nameof(Raggruppamento896), ref _raggruppamento896, value); }
        }

        [System.ComponentModel.DisplayName("StatoFatturazione")]
        public TipoFatturazione StatoFatturazione
        {
            get { return _statoFatturazione; }
            set { SetPropertyValue(nameof(StatoFatturazione), ref _statoFatturazione, value); }
        }

        [System.ComponentModel.DisplayName("NumeroFattura")]
        public string NumeroFattura
        {
            get { return _numeroFattura; }
            set { SetPropertyValue(nameof(NumeroFattura), ref _numeroFattura, value); }
        }

        [System.ComponentModel.DisplayName("StatoFatturazioneIntestatario")]
        public TipoFatturazione StatoFatturazioneIntestatario
        {
            get { return _statoFatturazioneIntestatario; }
            set { SetPropertyValue(nameof(StatoFatturazioneIntestatario), ref _statoFatturazioneIntestatario, value); }
        }

        public int ReminderInUn
        {
            get { return _reminderInUn; }
            set { SetPropertyValue("ReminderGGAtAM", ref _reminderInUn, value); }
        }

        #endregion

        #region Collezioni

        /// <summary>
        /// Aggregated XPO collections are deleted with the holder; the collections that are not
        /// marked this way (Rate, Versamenti, Subentri, RipartizioniSpesaGestione) are instead
        /// guarded by OnDeleting.
        /// </summary>
        [Aggregated]
        [Association("IntestatarioUnitaImmobiliare-RaggruppamentoIntestatario")]
        [DeleteOnRemove]
        public XPCollection<RaggruppamentoIntestatario> Raggruppamenti => GetCollection<RaggruppamentoIntestatario>(nameof(Raggruppamenti));

        [DoNotClone]
        [Aggregated]
        [Association("IntestatarioUnitaImmobiliare-MillesimiIntestatario")]
        [DeleteOnRemove]
        public XPCollection<MillesimiIntestatario> Millesimi => GetCollection<MillesimiIntestatario>(nameof(Millesimi));

        /// <summary>
        /// The family-size rows are sorted by date here as well, but CalcolaQuotaNucleoFamiliare
        /// sorts them again by DataRiferimento before weighting.
        /// </summary>
        [Aggregated]
        [Association("IntestatarioUnitaImmobiliare-RegistroNucleoFamiliare")]
        [DeleteOnRemove]
        [SortCollection("DataRiferimento")]
        public XPCollection<RegistroNucleoFamiliare> RegistriNucleoFamiliare => GetCollection<RegistroNucleoFamiliare>(nameof(RegistriNucleoFamiliare));

        [Aggregated]
        [Association("IntestatarioUnitaImmobiliare-QuotaIntestatario")]
        [DeleteOnRemove]
        public XPCollection<QuotaIntestatario> QuotePreventivo => GetCollection<QuotaIntestatario>(nameof(QuotePreventivo));

        [DoNotClone]
        [Aggregated]
        [Association("IntestatarioUnitaImmobiliare-DettaglioRipartizione")]
        [DeleteOnRemove]
        public XPCollection<DettaglioRipartizione> RipartizioniImporti => GetCollection<DettaglioRipartizione>(nameof(RipartizioniImporti));

        [DoNotClone]
        [Aggregated]
        [Association("IntestatarioUnitaImmobiliare-ProspettoIntestatario")]
        [DeleteOnRemove]
        public XPCollection<ProspettoIntestatario> ProspettiPreventivi => GetCollection<ProspettoIntestatario>(nameof(ProspettiPreventivi));

        [DoNotClone]
        [Aggregated]
        [Association("IntestatarioUnitaImmobiliare-ProspettoIntestatarioConsuntivo")]
        [DeleteOnRemove]
        public XPCollection<ProspettoIntestatarioConsuntivo> ProspettiConsuntivi => GetCollection<ProspettoIntestatarioConsuntivo>(nameof(ProspettiConsuntivi));

        [DoNotClone]
        [Aggregated]
        [Association("IntestatarioUnitaImmobiliare-SollecitoIntestatario")]
        [DeleteOnRemove]
        public XPCollection<SollecitoIntestatario> Solleciti => GetCollection<SollecitoIntestatario>(nameof(Solleciti));

        /// <summary>
        /// The dated percentage and role rows that nearly every role, date and weighting member of
        /// this class reads.
        /// </summary>
        [Aggregated]
        [Association("IntestatarioUnitaImmobiliare-RegistroPercentuali")]
        [DeleteOnRemove]
        public XPCollection<RegistroPercentuali> RegistriPercentuali => GetCollection<RegistroPercentuali>(nameof(RegistriPercentuali));

        [DoNotClone]
        [Association("IntestatarioUnitaImmobiliare-SpesaAdPersonamPreventivo")]
        public XPCollection<SpesaAdPersonamPreventivo> SpeseAdPersonam => GetCollection<SpesaAdPersonamPreventivo>(nameof(SpeseAdPersonam));

        /// <summary>
        /// Not aggregated: any linked instalment blocks deletion through OnDeleting.
        /// </summary>
        [Association("IntestatarioUnitaImmobiliare-Rata")]
        public XPCollection<Rata> Rate => GetCollection<Rata>(nameof(Rate));

        /// <summary>
        /// Payment splits linked to the holder; their presence blocks deletion as well.
        /// </summary>
        [Association("IntestatarioUnitaImmobiliare-RipartizioneVersamento")]
        public XPCollection<RipartizioneVersamento> Versamenti => GetCollection<RipartizioneVersamento>(nameof(Versamenti));

        [Association("IntestatarioUnitaImmobiliare-IntestatarioSubentro")]
        [DeleteOnRemove]
        public XPCollection<IntestatarioSubentro> Subentri => GetCollection<IntestatarioSubentro>(nameof(Subentri));

        [Association("IntestatarioUnitaImmobiliare-RipartizioneSpesaGestione")]
        public XPCollection<RipartizioneSpesaGestione> RipartizioniSpesaGestione => GetCollection<RipartizioneSpesaGestione>(nameof(RipartizioniSpesaGestione));

        /// <summary>
        /// Previous-period balances read by every saldo total and by the Compila* prospectus
        /// methods; a row with a null Gestione is handled as a balance not tied to any period.
        /// </summary>
        [Aggregated]
        [Association("IntestatarioUnitaImmobiliare-SaldoGestione")]
        [DeleteOnRemove]
        public XPCollection<SaldoGestione> SaldiGestioniPrecedenti => GetCollection<SaldoGestione>(nameof(SaldiGestioniPrecedenti));

        /// <summary>
        /// Transfers to other holders; every saldo calculation subtracts their Importo.
        /// </summary>
        [Aggregated]
        [Association("IntestatarioUnitaImmobiliare-TrasferimentoSaldo-VersoAltri")]
        public XPCollection<TrasferimentoSaldo> TrasferimentiSaldoVersoAltri => GetCollection<TrasferimentoSaldo>(nameof(TrasferimentiSaldoVersoAltri));

        /// <summary>
        /// Transfers from other holders; every saldo calculation adds their Importo unchanged.
        /// </summary>
        [Aggregated]
        [Association("IntestatarioUnitaImmobiliare-TrasferimentoSaldo-DaAltri")]
        public XPCollection<TrasferimentoSaldo> TrasferimentiSaldoDaAltri => GetCollection<TrasferimentoSaldo>(nameof(TrasferimentiSaldoDaAltri));

        [Aggregated]
        [Association("IntestatarioUnitaImmobiliare-TrasferimentoSaldoPreventivo-VersoAltri")]
        [DeleteOnRemove]
        public XPCollection<TrasferimentoSaldoPreventivo> TrasferimentiSaldoPreventivoVersoAltri => GetCollection<TrasferimentoSaldoPreventivo>(nameof(TrasferimentiSaldoPreventivoVersoAltri));

        [Aggregated]
        [Association("IntestatarioUnitaImmobiliare-TrasferimentoSaldoPreventivo-DaAltri")]
        [DeleteOnRemove]
        public XPCollection<TrasferimentoSaldoPreventivo> TrasferimentiSaldoPreventivoDaAltri => GetCollection<TrasferimentoSaldoPreventivo>(nameof(TrasferimentiSaldoPreventivoDaAltri));

        [Aggregated]
        [Association("IntestatarioUnitaImmobiliare-TrasferimentoSaldoConsuntivo-VersoAltri")]
        [DeleteOnRemove]
        public XPCollection<TrasferimentoSaldoConsuntivo> TrasferimentiSaldoConsuntivoVersoAltri => GetCollection<TrasferimentoSaldoConsuntivo>(nameof(TrasferimentiSaldoConsuntivoVersoAltri));

        [Aggregated]
        [Association("IntestatarioUnitaImmobiliare-TrasferimentoSaldoConsuntivo-DaAltri")]
        [DeleteOnRemove]
        public XPCollection<TrasferimentoSaldoConsuntivo> TrasferimentoSaldoConsuntivoDaAltri => GetCollection<TrasferimentoSaldoConsuntivo>(nameof(TrasferimentoSaldoConsuntivoDaAltri));

        [Aggregated]
        [Association("IntestatarioUnitaImmobiliare-TrasferimentoSaldoSubentro-VersoAltri")]
        public XPCollection<TrasferimentoSaldoSubentro> TrasferimentiSaldoSubentroVersoAltri => GetCollection<TrasferimentoSaldoSubentro>(nameof(TrasferimentiSaldoSubentroVersoAltri));

        [Aggregated]
        [Association("IntestatarioUnitaImmobiliare-TrasferimentoSaldoSubentro-DaAltri")]
        public XPCollection<TrasferimentoSaldoSubentro> TrasferimentiSaldoSubentroDaAltri => GetCollection<TrasferimentoSaldoSubentro>(nameof(TrasferimentiSaldoSubentroDaAltri));

        [DoNotClone]
        [Aggregated]
        [Association("IntestatarioUnitaImmobiliare-InteressiPassiviIntestatario")]
        [DeleteOnRemove]
        public XPCollection<InteressiPassiviIntestatario> InteressiPassivi => GetCollection<InteressiPassiviIntestatario>(nameof(InteressiPassivi));

        [DoNotClone]
        [Aggregated]
        [Association("IntestatarioUnitaImmobiliare-LetturaIntestatario")]
        [DeleteOnRemove]
        public XPCollection<LetturaIntestatario> Letture => GetCollection<LetturaIntestatario>(nameof(Letture));

        /// <summary>
        /// Per-real-subject shares that OnSaving removes, tops up or creates so that they add
        /// toward 100.
        /// </summary>
        [Aggregated]
        [Association("IntestatarioUnitaImmobiliare-SoggettoRealeQuota")]
        [DeleteOnRemove]
        public XPCollection<SoggettoRealeQuota> QuoteSoggettiReali => GetCollection<SoggettoRealeQuota>(nameof(QuoteSoggettiReali));

        /// <summary>
        /// Yearly deduction shares per subject; GetQuoteDetrazioneSoggetti reads the latest year
        /// not after the requested one.
        /// </summary>
        [Aggregated]
        [Association("IntestatarioUnitaImmobiliare-SoggettoIntestatarioQuotaDetrazione")]
        [DeleteOnRemove]
        [DevExpress.Xpo.DisplayName("Quote detrazione soggetti")]
        public XPCollection<SoggettoIntestatarioQuotaDetrazione> QuoteDetrazioneSoggetti => GetCollection<SoggettoIntestatarioQuotaDetrazione>(nameof(QuoteDetrazioneSoggetti));

        [Aggregated]
        [Association("ProspettoDetrazioneRipartizione-IntestatarioUnitaImmobiliare")]
        [DeleteOnRemove]
        [DevExpress.Xpo.DisplayName("Ripartizioni")]
        public XPCollection<ProspettoDetrazioneRipartizione> Ripartizioni => GetCollection<ProspettoDetrazioneRipartizione>(nameof(Ripartizioni));

        #endregion
    }
}
