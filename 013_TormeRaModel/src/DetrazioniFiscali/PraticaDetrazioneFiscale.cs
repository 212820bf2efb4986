/*
 * Persists a tax-deduction case linked to a Condominio, together with the management periods,
 * years and interventions it owns, and computes the precompiled deduction amounts for the tax
 * return. CalcolaImportiPrecompilata chooses the years to process and uses LastEdit timestamps to
 * decide whether each year needs regenerating. It then passes every year from 2020 onward to
 * calcolaImportiPrecompilata2022. For each unit and subject, that method builds working rows from
 * the year's prospects and merges rows that share a tax code and cadastral data. It folds
 * appurtenances into their main unit, then creates or keeps ProspettoDetrazioneImportiPrecompilata
 * records for each intervention type and intervention. It deletes the records it does not keep and
 * commits the session's UnitOfWork.
 */
using TormeRa.Common;
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using TormeRa.Common.Interfaces;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
namespace TormeRa.Model.DetrazioniFiscali
{
    [ValidatorAttribute(typeof(PraticaDetrazioneFiscaleValidator))]
    public class PraticaDetrazioneFiscale : TrackedEntity<Guid>, ILookupItem
    {
        public PraticaDetrazioneFiscale() : base() { }
        /// <summary>
        /// calcolaImportiPrecompilata2022 casts this session to UnitOfWork, because it creates,
        /// deletes and commits records through it.
        /// </summary>
        public PraticaDetrazioneFiscale(Session session) : base(session)
        {
        }
        /// <summary>
        /// XPO calls AfterConstruction for newly created objects, not for objects loaded from the
        /// database, so the Amministratore default applies only to new cases.
        /// </summary>
        public override void AfterConstruction()
        {
            TipologiaSoggetto = TipologiaSoggettoDetrazioneFiscale.Amministratore;
            base.AfterConstruction();
        }

        private Condominio _condominio;

        /// <summary>
        /// The association name pairs this reference with the collection of the same association on
        /// Condominio, so XPO keeps both sides in step.
        /// </summary>
        [Association("Condominio-PraticaDetrazioneFiscale")]
        [DevExpress.Xpo.DisplayName("Condominio")]
        public Condominio Condominio
        {
            get { return _condominio; }
            set { SetPropertyValue("Condominio", ref _condominio, value); }
        }

        private string _descrizione;

        [Size(500)]
        [DisplayName("Descrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue("Descrizione", ref _descrizione, value); }
        }

        private string _note;

        [Size(SizeAttribute.Unlimited)]
        [DisplayName("Note")]
        public string Note
        {
            get { return _note; }
            set { SetPropertyValue("Note", ref _note, value); }
        }

        private TipologiaSoggettoDetrazioneFiscale _tipologiaSoggetto;

        public TipologiaSoggettoDetrazioneFiscale TipologiaSoggetto
        {
            get { return _tipologiaSoggetto; }
            set { SetPropertyValue("TipologiaSoggetto", ref _tipologiaSoggetto, value); }
        }

        private Soggetto _condominoIncaricato;

        [Association("Soggetto-PraticaDetrazioneFiscale")]
        public Soggetto CondominoIncaricato
        {
            get { return _condominoIncaricato; }
            set { SetPropertyValue("CondominoIncaricato", ref _condominoIncaricato, value); }
        }

        private int _progressivoCondominioMinimo;
        public int ProgressivoCondominioMinimo
        {
            get { return _progressivoCondominioMinimo; }
            set { SetPropertyValue("ProgressivoCondominioMinimo", ref _progressivoCondominioMinimo, value); }
        }

        private string _codiceFiscaleIntermediario;
        [Size(16)]
        public string CodiceFiscaleIntermediario
        {
            get { return _codiceFiscaleIntermediario; }
            set { SetPropertyValue("CodiceFiscaleIntermediario", ref _codiceFiscaleIntermediario, value); }
        }

        private int _impegnoTrasmissioneTelematica;
        public int ImpegnoTrasmissioneTelematica
        {
            get { return _impegnoTrasmissioneTelematica; }
            set { SetPropertyValue("ImpegnoTrasmissioneTelematica", ref _impegnoTrasmissioneTelematica, value); }
        }

        private string _indirizzoEmail;

        [Size(100)]
        public string IndirizzoEmail
        {
            get { return _indirizzoEmail; }
            set { SetPropertyValue("IndirizzoEmail", ref _indirizzoEmail, value); }
        }

        TipoFatturazione _statoFatturazione;

        /// <summary>
        /// StatoFatturazioneStampa builds its summary from the StatoFatturazione of the Anni rows,
        /// not from this property.
        /// </summary>
        [DisplayName("StatoFatturazione")]
        [Obsolete("Dopo una aggiornamento delle logiche, fare riferimento a StatoFatturazione sugli oggetti figli.")]
        public TipoFatturazione StatoFatturazione
        {
            get { return _statoFatturazione; }
            set { SetPropertyValue("StatoFatturazione", ref _statoFatturazione, value); }
        }

        string _numeroFattura;

        [DisplayName("NumeroFattura")]
        public string NumeroFattura
        {
            get { return _numeroFattura; }
            set { SetPropertyValue("NumeroFattura", ref _numeroFattura, value); }
        }

        decimal? _fatturazioneImportoProposto;

        [DisplayName("Importo Fatturazione")]
        [Nullable(true)]
        public decimal? FatturazioneImportoProposto
        {
            get { return _fatturazioneImportoProposto; }
            set { SetPropertyValue("FatturazioneImportoProposto", ref _fatturazioneImportoProposto, value); }
        }
        FatturazioneModalita _FatturazioneModalitaProposta;

        [DisplayName("Modalità Fatturazione")]
        public FatturazioneModalita FatturazioneModalitaProposta
        {
            get { return _FatturazioneModalitaProposta; }
            set { SetPropertyValue("FatturazioneModalitaProposta", ref _FatturazioneModalitaProposta, value); }
        }

        bool _personaGiuridica;

        [DisplayName("PersonaGiuridica")]
        public bool PersonaGiuridica
        {
            get { return _personaGiuridica; }
            set { SetPropertyValue("PersonaGiuridica", ref _personaGiuridica, value); }
        }

        /// <summary>
        /// Aggregated makes XPO delete these child records together with the case. The same holds
        /// for Anni and Interventi.
        /// </summary>
        [Association("PraticaDetrazioneFiscale-GestioneDetrazione"), Aggregated]
        [TormeRa.Common.Attributes.DeleteOnRemove]
        public XPCollection<GestioneDetrazione> Gestioni
        {
            get { return GetCollection<GestioneDetrazione>("Gestioni"); }
        }

        [Association("PraticaDetrazioneFiscale-AnnoDetrazione"), Aggregated]
        [TormeRa.Common.Attributes.DeleteOnRemove]
        public XPCollection<AnnoDetrazione> Anni
        {
            get { return GetCollection<AnnoDetrazione>("Anni"); }
        }

        [Association("PraticaDetrazioneFiscale-InterventoDetrazione"), Aggregated]
        [TormeRa.Common.Attributes.DeleteOnRemove]
        public XPCollection<InterventoDetrazione> Interventi
        {
            get { return GetCollection<InterventoDetrazione>("Interventi"); }
        }


        protected override void OnDeleting()
        {
            base.OnDeleting();
        }


        public string DescrizioneLookup
        {
            get
            {
                return $"{""} [{""}]"; ;
            }
        }

        /// <summary>
        /// Recomputes the precompiled amounts for one year. It builds one working row for each unit
        /// and subject, merges and regroups those rows, then computes each row's spending share for
        /// every intervention type and intervention. Unless forzareAggiornamento is set, existing
        /// records that match a row are kept rather than rebuilt.
        /// </summary>
        void calcolaImportiPrecompilata2022(int annoRiferimento, bool forzareAggiornamento = false)
        {
            var unitOfWork = this.Session as UnitOfWork;
            // colPrecompilata collects the records created in this run. daRimuovere starts with
            // the existing records that are candidates for deletion. importiConfermati holds the
            // ids of existing records to keep.
            List<ProspettoDetrazioneImportiPrecompilata> colPrecompilata = new List<ProspettoDetrazioneImportiPrecompilata>();
            List<ProspettoDetrazioneImportiPrecompilata> daRimuovere = new List<ProspettoDetrazioneImportiPrecompilata>();
            var importiConfermati = new List<Guid>();
            var spAll = Anni.Where(x => x.Anno == annoRiferimento).ToList();
            var prospettiAll = spAll.SelectMany(x => x.Prospetti).ToList();
            var statoAll = new List<DTSoggetto>();

            // Builds one DTSoggetto for each pair of unit and subject. The first prospect seen for
            // a pair supplies the transferee data and the discount total, and any later prospects
            // for the same pair are only added to its Prospetti.
            foreach (var prospettoSoggetto in prospettiAll.Select(p => new
            {
                Unita = p.Unita,
                Soggetto = p.GetSoggettoProspetto(),
                Prospetto = p
            }).ToList())
            {
                var dt = statoAll.FirstOrDefault(x => x.Unita.Id == prospettoSoggetto.Unita.Id
                                           && x.Soggetto.Id == prospettoSoggetto.Soggetto.Id);
                if (dt == null)
                {
                    dt = new DTSoggetto();
                    dt.Unita = prospettoSoggetto.Unita;
                    dt.Soggetto = prospettoSoggetto.Soggetto;
                    dt.CessionarioCF = prospettoSoggetto.Prospetto.CodiceFiscaleCessionario;
                    dt.CessionarioDenominazione = prospettoSoggetto.Prospetto.DenominazioneCessionario;
                    dt.TotaleSconto = prospettoSoggetto.Prospetto.GetTotaleSconto();
                    dt.TipologiaCessionario = prospettoSoggetto.Prospetto.TipologiaCessionario;
                    statoAll.Add(dt);
                }

                var nPro = new DTProspetto();
                nPro.Prospetto = prospettoSoggetto.Prospetto;
                //Ora recupero i dati sugli intestatari direttemente dai prospetti
                foreach (var ge in this.Gestioni)
                {
                    var kvp = prospettoSoggetto.Prospetto.GetQuoteSoggetto(prospettoSoggetto.Prospetto.Anno, ge.Gestione);
                    nPro.QuoteGestione.Add(new DTGestione { Gestione = ge.Gestione, Quote = kvp });
                }
                dt.Prospetti.Add(nPro);
            }
            // Runs once on every row before the grouping steps below, which read the rows' tax
            // code and cadastral fields.
            statoAll.ForEach(x => x.CompilaDatiComuni());

            // Raggruppo i soggetti che hanno presenti situazioni personali con stessi dati catastali 
            if (statoAll.Any(x => x.SituazioniParticolariBool))
            {
                // Rows with identical cadastral data form a group. For example, if two owners of
                // the same subalterno are in a group and one has a special situation, both get
                // SituazioniParticolari = 1. A group with a single row is left unchanged.
                var gruppi = statoAll
                .GroupBy(e => new
                {
                    e.DatiCatastaliPresenti,
                    e.CodiceUnita,
                    e.SezioneUrbana,
                    e.Foglio,
                    e.ParticellaA,
                    e.ParticellaB,
                    e.Subalterno
                })
                .Select(eG => eG)
                .ToList();

                foreach (var gruppo in gruppi)
                {
                    var eList = gruppo.ToList();
                    if (eList.Count > 1 && eList.Any(x => x.SituazioniParticolariBool))
                    {
                        foreach (var elem in eList)
                            elem.SituazioniParticolari = 1;
                    }
                }
            }

            // Raggruppo i condomini che condividono CF e CU uguali e situazioni particolari.
            var gruppisituazioni = statoAll
            .GroupBy(e => new
            {
                e.SoggettoCf,
                e.DatiCatastaliPresenti,
                e.CodiceUnita,
                e.SezioneUrbana,
                e.Foglio,
                e.ParticellaA,
                e.ParticellaB,
                e.Subalterno
            })
            .Select(eG => eG)
            .ToList();

            // Rows that share a subject tax code and cadastral data are merged into the group's
            // first row. The first row takes the values that must hold for the whole group.
            foreach (var gruppo in gruppisituazioni)
            {
                var eList = gruppo.ToList();
                if (eList.Count > 1)
                {
                    var elemPrincipale = eList[0];

                    // The first row in the group that has ceded credit supplies the transferee
                    // data. If no row in the group ceded credit, the merged row's credit data is
                    // cleared.
                    var elemCessionario = eList.FirstOrDefault(x => x.CreditoCeduto);
                    if (elemCessionario != null)
                    {
                        elemPrincipale.CreditoCeduto = true;
                        elemPrincipale.CessionarioDenominazione = elemCessionario.CessionarioDenominazione;
                        elemPrincipale.CessionarioCF = elemCessionario.CessionarioCF;
                        elemPrincipale.CreditoAccettato = elemCessionario.CreditoAccettato;
                        elemPrincipale.DataAccettato = elemCessionario.DataAccettato;
                    }
                    else
                    {
                        elemPrincipale.CreditoCeduto = false;
                        elemPrincipale.CessionarioDenominazione = "";
                        elemPrincipale.CessionarioCF = "";
                        elemPrincipale.CreditoAccettato = false;
                        elemPrincipale.DataAccettato = null;
                    }

                    var elemSconto = eList.FirstOrDefault(x => x.Sconto);
                    if (elemSconto != null)
                    {
                        elemPrincipale.Sconto = elemSconto.Sconto;
                        // The merged row stands for every entry in the group, so its discount
                        // total is the sum of the group's discount totals. Three entries with a
                        // discount of 150 each give 450.
                        elemPrincipale.TotaleSconto = eList.Sum(x => x.TotaleSconto);
                    }
                    else
                    {
                        elemPrincipale.Sconto = false;
                    }

                    // For example, FlagPagamento values 2 and 1 give 1, and SituazioniParticolari
                    // values 0 and 1 give 1.
                    elemPrincipale.FlagPagamento = eList.Min(x => x.FlagPagamento);
                    elemPrincipale.SituazioniParticolari = eList.Max(x => x.SituazioniParticolari);
                    elemPrincipale.SoggettoTipologia = eList.Min(x => x.SoggettoTipologia);

                    // Starts at index 1 because index 0 is the merged row. The other rows hand
                    // over their prospects and leave statoAll. gruppisituazioni was built with
                    // ToList beforehand, so removing rows from statoAll here does not disturb the
                    // loop.
                    for (int i = 1; i < eList.Count; i++)
                    {
                        var eCur = eList[i];
                        elemPrincipale.Prospetti.AddRange(eCur.Prospetti);
                        statoAll.Remove(eCur);
                    }
                }
            }

            //Aggiunta RawDati
            List<DTInfoSpesa> RawSpese = spAll.SelectMany(x => x.Mastri).SelectMany(m => m.ContiDetrazione).SelectMany(c => c.Ripartizioni).GroupBy(r => new { r.ContoDetrazione.MastroDetrazione.Mastro.Gestione, r.CodiceRiferimento }).Select(rG => new DTInfoSpesa { CodiceRiferimento = rG.Key.CodiceRiferimento, Gestione = rG.Key.Gestione, Ripartizioni = rG.ToList() }).ToList();

            // Spending entries with an ImportoUtilizzato of zero are dropped here.
            var spesaAll = spAll.SelectMany(x => x.Spese).Where(x => x.ImportoUtilizzato != decimal.Zero).Where(s => s.Anno.Anno == annoRiferimento).ToList();
            var unitaMap = new List<DTSoggetto>();
            // Main-unit rows go into the map first, so appurtenances can be attached to them.
            var soggPrincipale = statoAll.Where(x => x.Principale).ToList();
            var soggPertinenze = statoAll.Where(x => !x.Principale).ToList();
            unitaMap.AddRange(soggPrincipale);

            // An appurtenance joins the mapped row that has the same subject and whose unit code
            // equals the appurtenance's CodiceUnitaPrincipale. That row's unit count is
            // incremented and it takes over the appurtenance's prospects. For example, a garage
            // whose main unit code is A1 is merged into that owner's A1 row. If no row matches,
            // the appurtenance stays as a row of its own.
            foreach (var dtPertinenza in soggPertinenze)
            {
                var cond = unitaMap.FirstOrDefault(x => x.Soggetto.Id == dtPertinenza.Soggetto.Id
                                                   && x.Unita.Codice == dtPertinenza.CodiceUnitaPrincipale);
                if (cond == null)
                {
                    unitaMap.Add(dtPertinenza);
                }
                else
                {
                    cond.NumeroUnita++;
                    cond.Prospetti.AddRange(dtPertinenza.Prospetti);
                }
            }
            statoAll = unitaMap;

            // Collects, without duplicates, every intervention type on the year's spending except
            // TIPO_99.
            var tipologiaDetrazioneList = new List<TipologiaInterventoDetrazione>();
            foreach (var spesaDetrazione in spesaAll)
            {
                foreach (var tipologiaIntervento in spesaDetrazione?.Spesa?.TipologiaDetrazioneList?.Where(x => x != TipologiaInterventoDetrazione.TIPO_99))
                {
                    if (!tipologiaDetrazioneList.Any(x => x == tipologiaIntervento))
                    {
                        tipologiaDetrazioneList.Add(tipologiaIntervento);
                    }
                }
            }

            // Existing precompiled records on the interventions of this spending, for the
            // collected types and this year, are the starting candidates for deletion.
            daRimuovere.AddRange(spesaAll.SelectMany(x => x.Intervento.ImportiPrecompilata.Where(ip => tipologiaDetrazioneList.Any(td => td == ip.TipoIntervento) && ip.Anno == annoRiferimento).ToList()));

            foreach (var curTipo in tipologiaDetrazioneList)
            {
                // For the current type, groups the spending entries that carry it by intervention,
                // so that each intervention gets its own totals.
                foreach (var spi in spesaAll.Where(x => x.Spesa.TipologiaDetrazioneList.Any(t => t == curTipo)).GroupBy(item => new { item.Intervento }).ToList())
                {
                    if (spi.All(x => x.ImportoUtilizzato == decimal.Zero))
                        continue;


                    var spList = spi.ToList();
                    var totSpBonifico = spList.Sum(x => x.ImportoUtilizzato);
                    decimal CalcoloImportoSpese = 0;
                    decimal ImportoBonifico = 0;
                    decimal ImportoComplessivoSconto = 0;
                    // Each entry contributes the fraction of its apportioned total that belongs to
                    // the current type. If the type has no amount, imp stays 0 and the entry adds
                    // nothing. For example, 600 out of 1000 gives 0.6, so an entry using 500 with
                    // 100 paid by other means adds 60 to other payments and 240 to bank transfers.
                    foreach (var sp in spList)
                    {
                        sp.Spesa.TipologiaDetrazioneImporto.TryGetValue((int)curTipo, out decimal imp);
                        var prc = imp / sp.Spesa.SommaImportoRipartizioniDetrazione;
                        CalcoloImportoSpese += sp.PagamentiNonBonifico * prc;
                        ImportoBonifico += (sp.ImportoUtilizzato - sp.PagamentiNonBonifico) * prc;
                        ImportoComplessivoSconto += sp.ContributoScontoImporto.GetValueOrDefault() * prc;
                    }
                    // Sorts the rows by sheet, parcels, subalterno, tax code and discount, so
                    // records are created in that order.
                    statoAll = statoAll
                        .OrderBy(x => x.Foglio)
                        .ThenBy(x => x.ParticellaA)
                        .ThenBy(x => x.ParticellaB)
                        .ThenBy(x => x.Subalterno)
                        .ThenBy(x => x.SoggettoCf)
                        .ThenBy(x => x.TotaleSconto).ToList();

                    {
                        // Only spending of this intervention for the year counts when reading each
                        // prospect's spending.
                        var idSpese = spi.Key.Intervento.Spese.Where(x => x.Anno.Anno == annoRiferimento).Select(x => x.Spesa?.Id).Distinct().ToList();

                        foreach (var s in statoAll)
                        {
                            // If the update is not forced and a record already exists with the
                            // same type, intervention, year, subject and unit, that record is
                            // kept. Its id is confirmed, and no new record is built for this row.
                            if (!forzareAggiornamento && daRimuovere.Any(x => x.TipoIntervento == curTipo && x.Intervento.Id == spi.Key.Intervento.Id && x.Anno == annoRiferimento && x.Soggetto.Id == s.Soggetto.Id && x.Unita.Id == s.Unita.Id))
                            {
                                importiConfermati.AddRange(daRimuovere.Where(x => x.TipoIntervento == curTipo && x.Intervento.Id == spi.Key.Intervento.Id && x.Anno == annoRiferimento && x.Soggetto.Id == s.Soggetto.Id && x.Unita.Id == s.Unita.Id).Select(x => x.Id).Distinct().ToList());
                                continue;
                            }

                            // Reuses a record already created in this run for the same key;
                            // otherwise it creates a new one in the unit of work.
                            var ip = colPrecompilata.FirstOrDefault(x => x.TipoIntervento == curTipo && x.Intervento.Id == spi.Key.Intervento.Id && x.Soggetto.Id == s.Soggetto.Id && x.Anno == annoRiferimento && x.Unita.Id == s.Unita.Id);
                            if (ip == null)
                            {
                                ip = new ProspettoDetrazioneImportiPrecompilata(unitOfWork);
                                colPrecompilata.Add(ip);
                            }
                            ip.TipoIntervento = curTipo;
                            ip.Intervento = spi.Key.Intervento;
                            ip.Soggetto = s.Soggetto;
                            ip.Unita = s.Unita;
                            // These three totals cover the whole intervention, so every row
                            // receives the same values. Only ImportoSpesa below is specific to the
                            // row.
                            ip.ImportoAltriPagamenti = CalcoloImportoSpese;
                            ip.ImportoBonifico = ImportoBonifico;
                            ip.ImportoComplessivoSconto = ImportoComplessivoSconto;
                            ip.Anno = annoRiferimento;

                            decimal ImportoSpesa = 0;
                            // Sums, across the row's prospects and management periods, each
                            // quota's percentage of that period's spending. For example, 1200 at a
                            // quota of 25 adds 300.
                            foreach (var p in s.Prospetti)
                            {
                                foreach (var qG in p.QuoteGestione)
                                {
                                    foreach (var kvp in qG.Quote)
                                    {
                                        ImportoSpesa += p.Prospetto.GetSpeseGestione(qG.Gestione, curTipo, idSpese, kvp.Key) * kvp.Value / 100;
                                    }
                                }
                            }

                            // Rounds to cents with ties away from zero, so 10.125 becomes 10.13.
                            ip.ImportoSpesa = Math.Round(ImportoSpesa, 2, MidpointRounding.AwayFromZero);
                            ip.SetDefaultImportiArrotondati();
                        }
                    }
                }
            }
            // Deletion and commit happen only when at least one new record was created. Existing
            // records whose id was not confirmed are then deleted.
            if (colPrecompilata.Any())
            {
                foreach (var d in daRimuovere.Where(x => !importiConfermati.Contains(x.Id)).ToList())
                {
                    daRimuovere.Remove(d);
                    unitOfWork.Delete(d);
                }

                daRimuovere.AddRange(colPrecompilata);
                unitOfWork.CommitChanges();
            }
        }

        /// <summary>
        /// Public entry point for the calculation. With annoRiferimento 0, every distinct year in
        /// Anni is processed.
        /// </summary>
        public void CalcolaImportiPrecompilata(int annoRiferimento = 0, bool forzareAggiornamento = false)
        {

            var annoCandidati = new List<int>();
            if (annoRiferimento == 0)
                annoCandidati.AddRange(Anni.Select(x => x.Anno).Distinct().ToList());
            else
                annoCandidati.Add(annoRiferimento);

            foreach (var annoRiferimentoCiclo in annoCandidati)
            {
                // Each year gets its own copy of the flag, so one year's decision to regenerate
                // does not carry over to the next year.
                var forzareAggiornamentoAnno = forzareAggiornamento;
                // Aggiorno gli importi precompilati se l'ultima modifica data inseriti nei prospetti o aipiù recenti nelle quote dell'anno specifico è più recente.
                if (!forzareAggiornamentoAnno)
                {
                    // Takes the most recent edits among the year's prospects and the subjects'
                    // actual quotas, and compares them with the latest edit of the year's existing
                    // precompiled records.
                    var dateList = new List<DateTime> {
                        Anni.Where(x => x.Anno == annoRiferimentoCiclo).SelectMany(x => x.Prospetti).MaxOrDefault(x => x.LastEdit),
                        Anni.Where(x => x.Anno == annoRiferimentoCiclo).SelectMany(y => y.GetQuoteSoggettoReale()).MaxOrDefault(x => x.LastEdit)};
                    var dateRG = Interventi.SelectMany(x => x.ImportiPrecompilata).Where(x => x.Anno == annoRiferimentoCiclo).MaxOrDefault(x => x.LastEdit);
                    // rigenero in caso di inserimento iniziale ( data = 01/01/001) o la data delle modifiche è più recente di quella delle precompilate
                    forzareAggiornamentoAnno = dateRG == default(DateTime) || dateList.Max() > dateRG;
                }
                // Years from 2020 onward, both 2020 to 2022 and 2023 or later, use the same
                // calculation. Earlier years match no case, so nothing is computed for them.
                switch (annoRiferimentoCiclo)
                {
                    case int anno when anno >= 2020 && anno <= 2022:
                    case int annoSuccessivo when annoSuccessivo >= 2023:
                        calcolaImportiPrecompilata2022(annoRiferimentoCiclo, forzareAggiornamentoAnno);
                        break;
                }
            }
        }
        /// <summary>
        /// Returns the earliest start year among the linked management periods. LINQ Min over an
        /// empty sequence of int throws, so the case needs at least one Gestione.
        /// </summary>
        public int GetAnnoDetrazioneMinimo()
        {
            return Gestioni.Min(xGest => xGest.Gestione.Inizio.Year);
        }

        public StatoFatturazioneDetrazioniFiscali StatoFatturazioneStampa
        {
            get
            {
                // Counts a year as billed when its status is Fatturato or Inviato_A_CHA. All years
                // billed gives Totale and some gives Parziale; for example, one billed year out of
                // three is Parziale. With no years, All returns true, so the result is Totale.
                if (Anni.All(a => a.StatoFatturazione == TipoFatturazione.Fatturato || a.StatoFatturazione == TipoFatturazione.Inviato_A_CHA)) return StatoFatturazioneDetrazioniFiscali.Totale;
                if (Anni.Any(a => a.StatoFatturazione == TipoFatturazione.Fatturato || a.StatoFatturazione == TipoFatturazione.Inviato_A_CHA)) return StatoFatturazioneDetrazioniFiscali.Parziale;
                return StatoFatturazioneDetrazioniFiscali.Nessuno;
            }
        }
    }
}
