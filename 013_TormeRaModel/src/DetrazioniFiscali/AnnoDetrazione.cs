/*
 * Builds the per-year data of a fiscal-deduction practice and turns it into credit-transfer and
 * invoice-discount declarations. The year owns its spese, prospects, ledgers (Mastri) and CIR data
 * through aggregated XPO collections. GetDTSoggettoList merges prospects into one entry per
 * beneficiary and cadastral unit. CalcolaImportiTracciatoCir uses that list to build or reuse
 * ProspettoDetrazioneImportiCir rows of amounts, and commits them through the object's session.
 * Each GetCessioneCreditoRiqualificazioneEnergetica20xxList calls CalcolaImportiTracciatoCir first
 * and then reads those stored rows through GetImportiCalcolatiCir. It builds one document per
 * intervention type found in the spese.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using TormeRa.Common.ValueConverters;
using TormeRa.Core;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Spese;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using TormeRa.Model.Documenti;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.DetrazioniFiscali
{
    /// <summary>
    /// Persistent XPO entity for one year of a PraticaDetrazioneFiscale. FluentValidation finds its
    /// rules through the Validator attribute. The IDocumentoEsportabile members at the end of the
    /// class give the export folder and the PDF file name.
    /// </summary>
    [Validator(typeof (AnnoDetrazioneValidator))]
    public class AnnoDetrazione : TrackedEntity<Guid>, IDocumentoEsportabile
    {
        /// <summary>
        /// Backing fields for the persistent properties further down. Each one is written only
        /// through SetPropertyValue in its setter, so XPO's change tracking records every update.
        /// </summary>
        private PraticaDetrazioneFiscale _pratica;
        private int _anno;
        private int _percentualeDetrazione;
        private DateTime _pagamentiInizio;
        private DateTime _pagamentiFine;
        private MetodoCalcoloQuotaDeducibile _metodoCalcoloQuotaDeducibile;
        private DateTime _dataLimiteVersamenti;
        private DateTime _dataCertificazione;
        private string _testoPersonalizzato;
        private string _protocolloTelematico;
        private bool _statoBloccoModifiche;
        private DateTime _dataBloccoModifiche;
        private Guid _utenteIdBloccoModifiche;
        private string _utenteUsernameBloccoModifiche;
        private TipoFatturazione _statoFatturazione;
        private decimal _FatturazioneImporto;
        private FatturazioneModalita _FatturazioneModalita;

        /// <summary>
        /// Runs RimuoviRelazione on the Spese and Prospetti collections before the base deletion
        /// logic, so both collections are handled while the year is still intact.
        /// </summary>
        protected override void OnDeleting()
        {
            RimuoviRelazione(Spese);
            RimuoviRelazione(Prospetti);
            base.OnDeleting();
        }

        /// <summary>
        /// For each prospect, refreshes the spese total first and the deductible share after it,
        /// always in that order. The three methods below each run only one of the two steps.
        /// </summary>
        public void AggiornaConteggiProspetti()
        {
            foreach (var p in Prospetti)
            {
                p.AggiornaTotaleSpese();
                p.AggiornaQuotaDeducibile(false, false);
            }
        }

        /// <summary>
        /// Recomputes only the deductible share of every prospect, with the same two false
        /// arguments used by AggiornaConteggiProspetti, and leaves the spese totals as they are.
        /// </summary>
        public void AggiornaQuotaDeducibileProspetti()
        {
            foreach (var p in Prospetti)
            {
                p.AggiornaQuotaDeducibile(false, false);
            }
        }
        
        /// <summary>
        /// Same loop as AggiornaQuotaDeducibileProspetti, but calls the prospects'
        /// AggiornaQuotaDeducibileObsoleto instead.
        /// </summary>
        public void AggiornaQuotaDeducibileProspettiObsoleto()
        {
            foreach (var p in Prospetti)
            {
                p.AggiornaQuotaDeducibileObsoleto(false, false);
            }
        }

        /// <summary>
        /// Refreshes only the spese total of every prospect, without touching the deductible share.
        /// </summary>
        public void AggiornaTotaleSpeseProspetti()
        {
            foreach (var p in Prospetti)
            {
                p.AggiornaTotaleSpese();
            }
        }
        
        /// <summary>
        /// Derived, read-only label made of the word "Anno" and the year number. The Anno setter
        /// raises a change notice for it, because it has no storage of its own.
        /// </summary>
        public string Descrizione => $"Anno {Anno}";

        /// <summary>
        /// Finds the subject a prospect counts for. It follows ProspettoDestinazione links
        /// recursively to the last prospect in the chain, then returns that prospect's
        /// Beneficiario, or its Soggetto when there is no beneficiary. The chain must end, because
        /// the recursion has no depth limit.
        /// </summary>
        private static Soggetto GetSoggettoProspetto(ProspettoDetrazione p)
        {
            if (p.ProspettoDestinazione != null)
            {
                return GetSoggettoProspetto(p.ProspettoDestinazione);
            }

            return p.Beneficiario ?? p.Soggetto;
        }

        /// <summary>
        /// Shortcut that runs the grouping below over every prospect of this year. The export
        /// builders and CalcolaImportiTracciatoCir use this form.
        /// </summary>
        private List<DTSoggetto> GetDTSoggettoList()
        {
            return GetDTSoggettoList(Prospetti.ToList());
        }

        /// <summary>
        /// Turns prospects into one DTSoggetto per beneficiary and unit, with quotas for each
        /// management period. Entries are merged in three passes: shared units with special
        /// situations, the same tax code on the same cadastral unit, then pertinences into their
        /// main unit. The result is sorted by cadastral data. Pratica and its Gestioni must be set,
        /// because every prospect reads quotas for each gestione.
        /// </summary>
        public List<DTSoggetto> GetDTSoggettoList(List<ProspettoDetrazione> prospetti)
        {
            var pratica = Pratica;

            // Resolves each prospect's effective subject once, through GetSoggettoProspetto.
            // Grouping therefore uses the final beneficiary of a redirect chain, not the subject
            // written on the prospect.
            var prospettiList = prospetti.Select(p => new { p.Unita, Soggetto = GetSoggettoProspetto(p), Prospetto = p }).ToList();

            var lista = new List<DTSoggetto>();

            foreach (var prospettoDetrazione in prospettiList)
            {
                // Entries are keyed by unit Id plus effective subject Id. Two prospects for the
                // same person on the same unit share one entry, and only the first one seeds it.
                var dtSoggetto = lista.FirstOrDefault(x => x.Unita.Id == prospettoDetrazione.Unita.Id && x.Soggetto.Id == prospettoDetrazione.Soggetto.Id);
                if (dtSoggetto == null)
                {
                    // The first prospect for a key fixes the entry's cessionario name, type and
                    // discount total. Later prospects for the same key only add their DTProspetto
                    // below.
                    dtSoggetto = new DTSoggetto
                    {
                        Unita = prospettoDetrazione.Unita, Soggetto = prospettoDetrazione.Soggetto, CessionarioCF = prospettoDetrazione.Prospetto.CodiceFiscaleCessionario, CessionarioDenominazione = prospettoDetrazione.Prospetto.DenominazioneCessionario, TotaleSconto = prospettoDetrazione.Prospetto.GetTotaleSconto(), TipologiaCessionario = prospettoDetrazione.Prospetto.TipologiaCessionario
                    };
                    lista.Add(dtSoggetto);
                }
                else if (dtSoggetto.CessionarioCF == null && prospettoDetrazione.Prospetto.CodiceFiscaleCessionario != null)
                {
                    // A later prospect can still supply a cessionario tax code when the first
                    // prospect had none. The other cessionario fields keep the first prospect's
                    // values.
                    dtSoggetto.CessionarioCF = prospettoDetrazione.Prospetto.CodiceFiscaleCessionario;
                }

                // Every prospect gets one DTGestione for each management period of the practice,
                // even when its quotas there are zero. Callers later sum all these quotas and skip
                // prospects whose total is zero or less.
                var dtProspetto = new DTProspetto { Prospetto = prospettoDetrazione.Prospetto };

                foreach (var gp in pratica.Gestioni)
                {
                    var quoteSoggetto = prospettoDetrazione.Prospetto.GetQuoteSoggetto(prospettoDetrazione.Prospetto.Anno, gp.Gestione);
                    dtProspetto.QuoteGestione.Add(new DTGestione
                    {
                        Gestione = gp.Gestione,
                        Quote = quoteSoggetto
                    });
                }

                // Several DTProspetto objects can accumulate on one entry, one for each prospect
                // that shares the unit and subject key.
                dtSoggetto.Prospetti.Add(dtProspetto);
            }

            // CompilaDatiComuni runs on every entry before the merge passes. The passes read each
            // entry's flags, tax code and cadastral fields, so it has to come first.
            lista.ForEach(x => x.CompilaDatiComuni());

            // First merge pass, run only when at least one entry has special situations. Entries
            // on the same cadastral unit are grouped regardless of their tax code.
            if (lista.Any(x => x.SituazioniParticolariBool))
            {
                // The group key is the cadastral data plus the unit code, without SoggettoCf. The
                // groups are turned into lists first, so removing entries from lista inside the
                // loop does not disturb the enumeration.
                var soggettiRagruppati = lista.GroupBy(e => new { e.DatiCatastaliPresenti, e.CodiceUnita, e.SezioneUrbana, e.Foglio, e.ParticellaA, e.ParticellaB, e.Subalterno }).Select(eG => eG).ToList();
                foreach (var st in soggettiRagruppati)
                {
                    var list = st.ToList();
                    if (list.Count > 1)
                    {
                        //Ci sono dei soggetti che vanno insieme
                        if (list.Any(x => x.SituazioniParticolariBool))
                        {
                            // In a group of two or more that has at least one flagged entry, the
                            // first entry becomes the parent, even if it is not the flagged one.
                            var soggettiPadre = list.First();
                            // The parent is forced to SituazioniParticolari 1, whatever value the
                            // merged entries had.
                            soggettiPadre.SituazioniParticolari = 1;
                            for (var i = 1; i < list.Count; i++)
                            {
                                var soggettoPertinenza = list[i];
                                soggettiPadre.Prospetti.AddRange(soggettoPertinenza.Prospetti);
                                // Absorbed entries hand their prospects to the parent and leave
                                // lista. For example, 3 entries on one unit become 1 entry holding
                                // all their prospects.
                                lista.Remove(soggettoPertinenza);
                            }
                        }
                    }
                }
            }

            // Second merge pass, always run. Entries with the same tax code on the same cadastral
            // unit collapse into the first one. This covers the same person reached through
            // different units or subject records.
            var soggettiRagruppatiUnita = lista.GroupBy(e => new { e.SoggettoCf, e.DatiCatastaliPresenti, e.CodiceUnita, e.SezioneUrbana, e.Foglio, e.ParticellaA, e.ParticellaB, e.Subalterno }).Select(eG => eG).ToList();
            foreach (var st in soggettiRagruppatiUnita)
            {
                var list = st.ToList();
                if (list.Count > 1)
                {
                    //Ci sono dei soggetti che vanno insieme
                    var soggettoPadre = list.First();

                    // The parent takes every cessione field from the first entry in the group that
                    // has ceded credit. Fields from other ceding entries in the group are ignored.
                    var soggettoCredito = list.FirstOrDefault(x => x.CreditoCeduto);
                    if (soggettoCredito != null)
                    {
                        soggettoPadre.CreditoCeduto = true;
                        soggettoPadre.CessionarioDenominazione = soggettoCredito.CessionarioDenominazione;
                        soggettoPadre.CessionarioCF = soggettoCredito.CessionarioCF;
                        soggettoPadre.CreditoAccettato = soggettoCredito.CreditoAccettato;
                        soggettoPadre.DataAccettato = soggettoCredito.DataAccettato;
                        soggettoPadre.DataEsercizioOpzione = soggettoCredito.DataEsercizioOpzione;
                        soggettoPadre.ImportoCeduto = soggettoCredito.ImportoCeduto;
                        soggettoPadre.ImportoNonCeduto = soggettoCredito.ImportoNonCeduto;
                    }
                    else
                    {
                        // No entry in the group ceded credit, so the parent is reset to an empty
                        // cessionario with zero amounts. This clears values it may have kept from
                        // its own prospect.
                        soggettoPadre.CreditoCeduto = false;
                        soggettoPadre.CessionarioDenominazione = "";
                        soggettoPadre.CessionarioCF = "";
                        soggettoPadre.CreditoAccettato = false;
                        soggettoPadre.DataAccettato = null;
                        soggettoPadre.DataEsercizioOpzione = null;
                        soggettoPadre.ImportoCeduto = decimal.Zero;
                        soggettoPadre.ImportoNonCeduto = decimal.Zero;
                    }
                    
                    var soggettoSconto = list.FirstOrDefault(x => x.Sconto);
                    if (soggettoSconto != null)
                    {
                        soggettoPadre.Sconto = soggettoSconto.Sconto;
                        // The discount total is the sum of the merged entries' totals. For
                        // example, 3 entries with 500 each give 1500.
                        soggettoPadre.TotaleSconto = list.Sum(x => x.TotaleSconto);
                    }
                    else
                    {
                        // Without any discounting entry, the flag is cleared. TotaleSconto is left
                        // with the parent's own earlier value.
                        soggettoPadre.Sconto = false;
                    }

                    // Flags combine by minimum or maximum. For example, FlagPagamento values 2 and
                    // 1 give 1, and SituazioniParticolari values 0 and 1 give 1.
                    soggettoPadre.FlagPagamento = list.Min(x => x.FlagPagamento);
                    soggettoPadre.SituazioniParticolari = list.Max(x => x.SituazioniParticolari);
                    soggettoPadre.SoggettoTipologia = list.Min(x => x.SoggettoTipologia);

                    // After the summary fields are combined, the other entries give their
                    // prospects to the parent and are removed from lista.
                    for (var i = 1; i < list.Count; i++)
                    {
                        var soggettoPertinenza = list[i];
                        soggettoPadre.Prospetti.AddRange(soggettoPertinenza.Prospetti);
                        lista.Remove(soggettoPertinenza);
                    }
                }
            }

            // Third pass: entries not marked Principale are attached to a main entry of the same
            // subject. The main entry's unit code must equal the pertinence's
            // CodiceUnitaPrincipale.
            var lisitadtp = new List<DTSoggetto>();

            var listaDtPrincipali = lista.Where(x => x.Principale).ToList();
            var listaDtPertinenze = lista.Where(x => !x.Principale).ToList();
            lisitadtp.AddRange(listaDtPrincipali);

            foreach (var dtPertinenza in listaDtPertinenze)
            {
                // The parent is searched among all main entries and among the pertinences already
                // kept on their own. A pertinence with no matching parent stays a separate entry.
                var dtParent = lisitadtp.FirstOrDefault(x => x.Soggetto.Id == dtPertinenza.Soggetto.Id && x.Unita.Codice == dtPertinenza.CodiceUnitaPrincipale);
                if (dtParent == null)
                {
                    lisitadtp.Add(dtPertinenza);
                }
                else
                {
                    // Each attached pertinence adds one unit to the parent. For example, a main
                    // unit with a garage and a cellar ends with NumeroUnita raised by 2.
                    dtParent.NumeroUnita++;
                    dtParent.Prospetti.AddRange(dtPertinenza.Prospetti);
                }
            }

            lista = lisitadtp;


            // Final order is Foglio, ParticellaA, ParticellaB, Subalterno, then tax code.
            // Documents built from this list therefore list beneficiaries in cadastral order.
            return lista.OrderBy(x => x.Foglio).ThenBy(x => x.ParticellaA).ThenBy(x => x.ParticellaB).ThenBy(x => x.Subalterno).ThenBy(x => x.SoggettoCf).ToList();
        }

        /// <summary>
        /// Collects the intervention types of spese that have a cessione or discount. Duplicates
        /// and TIPO_99 are left out, and the types come in the order they are first found. Every
        /// export and CalcolaImportiTracciatoCir loops over this list, one document or batch of
        /// rows per type.
        /// </summary>
        public List<TipologiaInterventoDetrazione> GetTipologieDetrazioneSpese()
        {
            var retVal = new List<TipologiaInterventoDetrazione>();
            var speseAUtilizzo = Spese.Where(x => x.Cessione || x.Sconto).ToList();
            foreach (var s in speseAUtilizzo)
            {
                // A spesa can carry several types. Each one is added once, because of the Any
                // check before the Add.
                foreach (var tipologiaInterventoDetrazione in s.Spesa?.TipologiaDetrazioneList?.Where(x => x != TipologiaInterventoDetrazione.TIPO_99))
                {
                    if (!retVal.Any(x => x == tipologiaInterventoDetrazione))
                    {
                        retVal.Add(tipologiaInterventoDetrazione);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Decides the superbonus flag across types, reading the spese itself when no list is
        /// passed. Only types whose config has InterventoSuperbonus affect the result, and the last
        /// such type that has used spese wins. For that type, the result is true once any of its
        /// invoice spese has a SuperbonusConfig other than NoSuperbonus.
        /// </summary>
        public bool IsSuperBonusTracciato(List<TipologiaInterventoDetrazione> tipologiaDetrazioneList = null)
        {
            if (tipologiaDetrazioneList == null)
            {
                tipologiaDetrazioneList = new List<TipologiaInterventoDetrazione>();
                tipologiaDetrazioneList.AddRange(GetTipologieDetrazioneSpese());
            }

            var bblRetVal = false;
            foreach (var curTipo in tipologiaDetrazioneList)
            {
                // Only spese with a non-zero used amount and this intervention type are looked at.
                // The export builders and CalcolaImportiTracciatoCir filter spese the same way.
                var speseAUtilizzo = Spese.Where(x => x.ImportoUtilizzato != decimal.Zero && x.Spesa.TipologiaDetrazioneList.Any(t => t == curTipo));

                var hasFatturaNoSballo = false;   

                foreach (var spesaDetrazione in speseAUtilizzo)
                {
                    // Once an invoice sets this flag, it stays true for the remaining spese of the
                    // same type, because it is never reset inside the loop.
                    if (spesaDetrazione.Spesa is SpesaFattura && (spesaDetrazione.Spesa as SpesaFattura)?.Fattura?.SuperbonusConfig != DetrazioniFiscaliSuperbonusFattura.NoSuperbonus)
                    {
                        hasFatturaNoSballo = true;
                    }

                    // For a superbonus type, the result is overwritten on every spesa processed.
                    // For other types the result keeps whatever an earlier type set.
                    if (curTipo.GetAttribute<TipologiaInterventoDetrazioneConfigAttribute>()?.Config?.InterventoSuperbonus ?? false)
                    {
                        bblRetVal = hasFatturaNoSballo;
                    }
                }
            }
            return bblRetVal;
        }

        /// <summary>
        /// Builds the 2021-format cessione or discount documents, one for each intervention type
        /// that ends with positive totals. The stored CIR amounts are refreshed first. Each
        /// beneficiary and cessionario pair then adds one row, and its rounded amounts come from
        /// those stored amounts.
        /// </summary>
        public List<CessioneCreditoRiqualificazioneEnergetica2021> GetCessioneCreditoRiqualificazioneEnergetica2021List(RiqualificazioneEnergeticaDialogModel model)
        {
            // Must run before reading the amounts. GetImportiCalcolatiCir sums the ImportiCir rows
            // this call builds and rounds, so skipping it would export stale or missing figures.
            // It also throws earlier if a discounting supplier has a blank tax code.
            CalcolaImportiTracciatoCir();
            using var u = new UnitOfWork();
            var retVal = new List<CessioneCreditoRiqualificazioneEnergetica2021>();
            var tipologiaDetrazioneList = new List<TipologiaInterventoDetrazione>();
            tipologiaDetrazioneList.AddRange(GetTipologieDetrazioneSpese());
            // The merged beneficiary list is computed once and reused for every intervention type.
            var beneficiariList = GetDTSoggettoList();
            foreach (var curTipo in tipologiaDetrazioneList)
            {
                var document = new CessioneCreditoRiqualificazioneEnergetica2021(this, model);
                document.TipologiaInterventoDetrazione = curTipo;

                // When the dialog model has a first-transmission protocol for this type, its
                // identifier and sequence number are copied onto the document. Otherwise those
                // fields are left unset.
                if (model.ProtocolliPrimaTrasmissione.Any(x => x.Tipologia == curTipo))
                {
                    var protocolliPrimaTTrasmi = model.ProtocolliPrimaTrasmissione.FirstOrDefault(x => x.Tipologia == curTipo);
                    document.ProtocolloTelematicoTrasmissionePrimaComunicazione = protocolliPrimaTTrasmi.Identificativo;
                    document.ProtocolloTelematicoTrasmissionePrimaComunicazioneProgressivo = protocolliPrimaTTrasmi.Progressivo;
                }

                // Same filter as CalcolaImportiTracciatoCir: spese with a used amount and this
                // type. Supplier lookups below search only within these spese.
                var speseAUtilizzo = Spese.Where(x => x.ImportoUtilizzato != decimal.Zero && x.Spesa.TipologiaDetrazioneList.Any(t => t == curTipo));

                // The 2021 and 2022 builders test the invoice's SuperbonusNotNull, while the 2023
                // and 2024 builders test IsSuperbonus. Either way, one matching invoice is enough
                // to set the flag.
                var isSuperbonus = false;
                foreach (var spesaDetrazione in speseAUtilizzo)
                {
                    if (spesaDetrazione.Spesa is SpesaFattura)
                    {
                        if ((spesaDetrazione.Spesa as SpesaFattura)?.Fattura?.SuperbonusNotNull== true)
                        {
                            isSuperbonus = true;
                        }
                    }
                }

                // The document's superbonus flag is written only for types whose config marks them
                // as superbonus interventions. For other types it keeps the value the constructor
                // gave it.
                if (curTipo.GetAttribute<TipologiaInterventoDetrazioneConfigAttribute>()?.Config?.InterventoSuperbonus ?? false)
                {
                    document.InterventoSuperbonus = isSuperbonus;
                }


                // Because && binds tighter than ||, this takes entries whose credit is both ceded
                // and accepted, plus every discount entry whether or not it was accepted.
                foreach (var s in beneficiariList.Where(x => x.CreditoCeduto && x.CreditoAccettato || x.Sconto))
                {
                    foreach (var dtProspetto in s.Prospetti)
                    {
                        // Prospects whose quotas across all management periods add up to zero or
                        // less give no row. The same check in CalcolaImportiTracciatoCir means
                        // they also have no stored amounts.
                        if ((dtProspetto?.QuoteGestione?.Sum(x => x.Quote.Sum(y => y.Value)) ?? 0) <= 0)
                        {
                            continue;
                        }

                        // For this prospect, these map each cessionario tax code to an option date
                        // and to a subject or supplier Id. Only one of the two Id maps gets
                        // filled, and GetImportiCalcolatiCir uses that to pick which cessionario
                        // Id to filter by.
                        var beneficiariFornitoreList = new Dictionary<string, DateTime>();
                        var beneficiariSoggettoIdsDict = new Dictionary<string, Guid>();
                        var beneficiariFornitoreIdsDict = new Dictionary<string, Guid>();
                        // For a discount linked to spese through CodiceRiferimento, each
                        // discounted spesa's supplier becomes a separate cessionario keyed by that
                        // supplier's tax code. Without the link, the entry's own cessionario is
                        // used.
                        if (s.Sconto)
                        {
                            if (dtProspetto?.Prospetto?.CodiceRiferimento != null)
                            {
                                foreach (var dettaglioRipartizione in dtProspetto.Prospetto.GetRipartizioniPerTipologiaDetrazioneConSconto(curTipo))
                                {
                                    // CodiceRiferimento must hold a GUID string, since Guid.Parse
                                    // throws FormatException otherwise. Ripartizioni pointing to
                                    // spese outside the filtered set, or to non-invoice spese, are
                                    // ignored.
                                    var spesaId = Guid.Parse(dettaglioRipartizione.CodiceRiferimento);
                                    var spesa = speseAUtilizzo.FirstOrDefault(x => x.Spesa.Id == spesaId)?.Spesa;
                                    if (spesa != null && spesa is SpesaFattura spesaFattura)
                                    {
                                        var cs = spesaFattura?.Fattura?.Fornitore?.CodiceFiscale;
                                        // The option date is the entry's DataEsercizioOpzione,
                                        // then the invoice date, then DateTime.MaxValue as the
                                        // final fallback.
                                        var cm = s.DataEsercizioOpzione ?? spesaFattura?.Fattura?.DataFattura ?? DateTime.MaxValue;
                                        // The indexer overwrites existing keys. If several
                                        // invoices come from the same supplier, that supplier
                                        // appears once, with the date of the last invoice
                                        // processed.
                                        beneficiariFornitoreList[cs] = cm;
                                        beneficiariFornitoreIdsDict[cs] = spesaFattura.Fattura.Fornitore.Id;
                                    }
                                }
                            }
                            else
                            {
                                // Discount without a spesa link, handled like the cessione branch.
                                // The entry's cessionario tax code maps to the entry's own subject
                                // Id, and the date falls back only to DateTime.MaxValue.
                                var cs = s.CessionarioCF;
                                var cm = s.DataEsercizioOpzione ?? DateTime.MaxValue;
                                beneficiariFornitoreList[cs] = cm;
                                beneficiariSoggettoIdsDict[s.CessionarioCF] = s.Soggetto.Id;
                            }
                        }
                        else
                        {
                            var cs = s.CessionarioCF;
                            var cm = s.DataEsercizioOpzione ?? DateTime.MaxValue;
                            beneficiariFornitoreList[cs] = cm;
                            beneficiariSoggettoIdsDict[s.CessionarioCF] = s.Soggetto.Id;
                        }

                        // Option "A" marks a discount and "B" a credit transfer.
                        // GetImportiCalcolatiCir accepts only these two values.
                        var tipologiaOpzione = s.Sconto ? "A" : "B";

                        foreach (var cessionario in beneficiariFornitoreList)
                        {
                            // A row is identified by beneficiary tax code, cessionario tax code,
                            // option, the document's comune and property type, the cadastral
                            // fields and the extended unit code. Prospects that match on all of
                            // these add up into one row instead of making new ones.
                            var beneficiario = document.Beneficiari.FirstOrDefault(x => x.CodiceFiscaleCondominoBeneficiario == s.SoggettoCf
                                                                                        && x.CodiceFiscaleCessionarioOFornitoreSconto == cessionario.Key
                                                                                        && x.TipologiaOpzione == tipologiaOpzione
                                                                                        && x.DatiCatastali.CodiceComune == document.CodiceComune
                                                                                        && x.DatiCatastali.TipologiaImmobile == document.TipologiaImmobile
                                                                                        && x.DatiCatastali.SezioneUrbanaComuneCatastale == s.SezioneUrbana
                                                                                        && x.DatiCatastali.Foglio == s.Foglio
                                                                                        && x.DatiCatastali.ParticellaA == s.ParticellaA
                                                                                        && x.DatiCatastali.ParticellaB == s.ParticellaB
                                                                                        && x.DatiCatastali.Subalterno == s.Subalterno
                                                                                        && x.DatiCatastali.CodiceUnita == (dtProspetto?.Prospetto?.Unita?.CodiceEsteso ?? ""));
                            if (beneficiario == null)
                            {
                                // A new row starts from the same cadastral values the lookup above
                                // compares. A missing unit becomes the empty code, so later
                                // prospects without a unit still match it.
                                var datiCatastali = new CessioneCreditoRiqualificazioneEnergetica2021DatiCatastali
                                {
                                    CodiceComune = document.CodiceComune,
                                    TipologiaImmobile = document.TipologiaImmobile,
                                    SezioneUrbanaComuneCatastale = s.SezioneUrbana,
                                    Foglio = s.Foglio,
                                    ParticellaA = s.ParticellaA,
                                    ParticellaB = s.ParticellaB,
                                    Subalterno = s.Subalterno
                                };
                                datiCatastali.CodiceUnita = dtProspetto?.Prospetto?.Unita?.CodiceEsteso ?? "";
                                // New rows start from zero decimal amounts. The cessionario type
                                // defaults to TIPO_2 when the entry has none.
                                beneficiario = new CessioneCreditoRiqualificazioneEnergetica2021Beneficiario(datiCatastali)
                                {
                                    CodiceFiscaleCondominoBeneficiario = s.SoggettoCf,
                                    TipologiaOpzione = tipologiaOpzione,
                                    SpesaSostenutaDecimal = decimal.Zero,
                                    AmmontareCreditoCedutoOScontatoBeneficiarioDecimal = decimal.Zero,
                                    CodiceFiscaleCessionarioOFornitoreSconto = cessionario.Key,
                                    DataEsercizioOpzione = cessionario.Value,
                                    TipologiaCessionario = s.TipologiaCessionario ?? TipologiaCessionario.TIPO_2
                                };
                                document.Beneficiari.Add(beneficiario);
                            }


                            // The amounts from the stored CIR rows are added to the row's decimal
                            // totals. The integer fields are then rebuilt from those totals, so
                            // rounding happens once on the running sum and not on each prospect.
                            var sumImporto = decimal.Zero;
                            var sumScontoCessione = decimal.Zero;
                            GetImportiCalcolatiCir(curTipo, s, dtProspetto, beneficiariSoggettoIdsDict, beneficiariFornitoreIdsDict, tipologiaOpzione, cessionario, ref sumImporto, ref sumScontoCessione);
                            beneficiario.SpesaSostenutaDecimal += sumImporto;
                            // The spesa uses half-away-from-zero rounding. For example, 1234.50
                            // plus 0.00 gives 1235, and 1234.49 gives 1234.
                            beneficiario.SpesaSostenuta = Convert.ToInt32(Math.Round(beneficiario.SpesaSostenutaDecimal, 0, MidpointRounding.AwayFromZero));

                            beneficiario.AmmontareCreditoCedutoOScontatoBeneficiarioDecimal += sumScontoCessione;
                            // The ceded or discounted credit is floored instead. For example,
                            // 999.99 gives 999, so it never goes above the decimal amount.
                            beneficiario.AmmontareCreditoCedutoOScontatoBeneficiario = Convert.ToInt32(Math.Floor(beneficiario.AmmontareCreditoCedutoOScontatoBeneficiarioDecimal));
                        }
                    }
                }

                // Document totals add up the rows' integer values, not their decimals, so they
                // match the printed row figures.
                document.ImportoComplessivaSpesaSostenuta = document.Beneficiari.Sum(x => x.SpesaSostenuta);
                document.TotaleImportoCedutoOScontato = document.Beneficiari.Sum(x => x.AmmontareCreditoCedutoOScontatoBeneficiario);
                document.ContributoSottoFormaDiSconto = document.Beneficiari.Any(x => x.TipologiaOpzione == "A");
                document.CessioneCreditoImposta = document.Beneficiari.Any(x => x.TipologiaOpzione == "B");
                // A document is returned only when it has rows and both totals are above zero. A
                // type with no eligible beneficiary gives no document.
                if (document.Beneficiari.Any() && document.ImportoComplessivaSpesaSostenuta > 0 && document.TotaleImportoCedutoOScontato > 0)
                {
                    retVal.Add(document);
                }
            }


            return retVal;
        }


        /// <summary>
        /// Builds the 2022-format documents with the same steps as the 2021 builder, only with the
        /// 2022 document, cadastral and beneficiary classes. Superbonus is still detected through
        /// SuperbonusNotNull.
        /// </summary>
        public List<CessioneCreditoRiqualificazioneEnergetica2022> GetCessioneCreditoRiqualificazioneEnergetica2022List(RiqualificazioneEnergeticaDialogModel model)
        {
            // Refreshes and commits the stored CIR amounts before they are read back below.
            CalcolaImportiTracciatoCir();
            using var u = new UnitOfWork();
            var retVal = new List<CessioneCreditoRiqualificazioneEnergetica2022>();
            var tipologiaDetrazioneList = new List<TipologiaInterventoDetrazione>();
            tipologiaDetrazioneList.AddRange(GetTipologieDetrazioneSpese());
            var beneficiariList = GetDTSoggettoList();
            foreach (var curTipo in tipologiaDetrazioneList)
            {
                var document = new CessioneCreditoRiqualificazioneEnergetica2022(this, model);
                document.TipologiaInterventoDetrazione = curTipo;

                if (model.ProtocolliPrimaTrasmissione.Any(x => x.Tipologia == curTipo))
                {
                    var protocolliPrimaTTrasmi = model.ProtocolliPrimaTrasmissione.FirstOrDefault(x => x.Tipologia == curTipo);
                    document.ProtocolloTelematicoTrasmissionePrimaComunicazione = protocolliPrimaTTrasmi.Identificativo;
                    document.ProtocolloTelematicoTrasmissionePrimaComunicazioneProgressivo = protocolliPrimaTTrasmi.Progressivo;
                }

                // Only spese with a used amount and the current type are used for the superbonus
                // check and the supplier lookup.
                var speseAUtilizzo = Spese.Where(x => x.ImportoUtilizzato != decimal.Zero && x.Spesa.TipologiaDetrazioneList.Any(t => t == curTipo));

                var isSuperbonus = false;
                foreach (var spesaDetrazione in speseAUtilizzo)
                {
                    if (spesaDetrazione.Spesa is SpesaFattura)
                    {
                        if ((spesaDetrazione.Spesa as SpesaFattura)?.Fattura?.SuperbonusNotNull  == true)
                        {
                            isSuperbonus = true;
                        }
                    }
                }

                if (curTipo.GetAttribute<TipologiaInterventoDetrazioneConfigAttribute>()?.Config?.InterventoSuperbonus ?? false)
                {
                    document.InterventoSuperbonus = isSuperbonus;
                }


                // Accepted credit transfers plus every discount entry, because && binds tighter
                // than ||.
                foreach (var s in beneficiariList.Where(x => x.CreditoCeduto && x.CreditoAccettato || x.Sconto))
                {
                    foreach (var dtProspetto in s.Prospetti)
                    {
                        // Skips prospects whose quotas over all management periods add up to zero
                        // or less.
                        if ((dtProspetto?.QuoteGestione?.Sum(x => x.Quote.Sum(y => y.Value)) ?? 0) <= 0)
                        {
                            continue;
                        }

                        var beneficiariFornitoreList = new Dictionary<string, DateTime>();
                        var beneficiariSoggettoIdsDict = new Dictionary<string, Guid>();
                        var beneficiariFornitoreIdsDict = new Dictionary<string, Guid>();
                        if (s.Sconto)
                        {
                            if (dtProspetto?.Prospetto?.CodiceRiferimento != null)
                            {
                                foreach (var dettaglioRipartizione in dtProspetto.Prospetto.GetRipartizioniPerTipologiaDetrazioneConSconto(curTipo))
                                {
                                    var spesaId = Guid.Parse(dettaglioRipartizione.CodiceRiferimento);
                                    var spesa = speseAUtilizzo.FirstOrDefault(x => x.Spesa.Id == spesaId)?.Spesa;
                                    if (spesa != null && spesa is SpesaFattura spesaFattura)
                                    {
                                        var cs = spesaFattura?.Fattura?.Fornitore?.CodiceFiscale;
                                        var cm = s.DataEsercizioOpzione ?? spesaFattura?.Fattura?.DataFattura ?? DateTime.MaxValue;
                                        // Key is the supplier tax code. A repeated supplier keeps
                                        // the date of the last invoice seen.
                                        beneficiariFornitoreList[cs] = cm;
                                        beneficiariFornitoreIdsDict[cs] = spesaFattura.Fattura.Fornitore.Id;
                                    }
                                }
                            }
                            else
                            {
                                var cs = s.CessionarioCF;
                                var cm = s.DataEsercizioOpzione ?? DateTime.MaxValue;
                                beneficiariFornitoreList[cs] = cm;
                                beneficiariSoggettoIdsDict[s.CessionarioCF] = s.Soggetto.Id;
                            }
                        }
                        else
                        {
                            var cs = s.CessionarioCF;
                            var cm = s.DataEsercizioOpzione ?? DateTime.MaxValue;
                            beneficiariFornitoreList[cs] = cm;
                            beneficiariSoggettoIdsDict[s.CessionarioCF] = s.Soggetto.Id;
                        }

                        var tipologiaOpzione = s.Sconto ? "A" : "B";

                        foreach (var cessionario in beneficiariFornitoreList)
                        {
                            // Reuses the row for the same beneficiary, cessionario, option and
                            // cadastral unit, so amounts for that key add up.
                            var beneficiario = document.Beneficiari.FirstOrDefault(x => x.CodiceFiscaleCondominoBeneficiario == s.SoggettoCf
                                                                                        && x.CodiceFiscaleCessionarioOFornitoreSconto == cessionario.Key
                                                                                        && x.TipologiaOpzione == tipologiaOpzione
                                                                                        && x.DatiCatastali.CodiceComune == document.CodiceComune
                                                                                        && x.DatiCatastali.TipologiaImmobile == document.TipologiaImmobile
                                                                                        && x.DatiCatastali.SezioneUrbanaComuneCatastale == s.SezioneUrbana
                                                                                        && x.DatiCatastali.Foglio == s.Foglio
                                                                                        && x.DatiCatastali.ParticellaA == s.ParticellaA
                                                                                        && x.DatiCatastali.ParticellaB == s.ParticellaB
                                                                                        && x.DatiCatastali.Subalterno == s.Subalterno
                                                                                        && x.DatiCatastali.CodiceUnita == (dtProspetto?.Prospetto?.Unita?.CodiceEsteso ?? ""));
                            if (beneficiario == null)
                            {
                                var datiCatastali = new CessioneCreditoRiqualificazioneEnergetica2022DatiCatastali
                                {
                                    CodiceComune = document.CodiceComune,
                                    TipologiaImmobile = document.TipologiaImmobile,
                                    SezioneUrbanaComuneCatastale = s.SezioneUrbana,
                                    Foglio = s.Foglio,
                                    ParticellaA = s.ParticellaA,
                                    ParticellaB = s.ParticellaB,
                                    Subalterno = s.Subalterno
                                };
                                datiCatastali.CodiceUnita = dtProspetto?.Prospetto?.Unita?.CodiceEsteso ?? "";
                                beneficiario = new CessioneCreditoRiqualificazioneEnergetica2022Beneficiario(datiCatastali)
                                {
                                    CodiceFiscaleCondominoBeneficiario = s.SoggettoCf,
                                    TipologiaOpzione = tipologiaOpzione,
                                    SpesaSostenutaDecimal = decimal.Zero,
                                    AmmontareCreditoCedutoOScontatoBeneficiarioDecimal = decimal.Zero,
                                    CodiceFiscaleCessionarioOFornitoreSconto = cessionario.Key,
                                    DataEsercizioOpzione = cessionario.Value,
                                    TipologiaCessionario = s.TipologiaCessionario ?? TipologiaCessionario.TIPO_2
                                };
                                document.Beneficiari.Add(beneficiario);
                            }


                            var sumImporto = decimal.Zero;
                            var sumScontoCessione = decimal.Zero;
                            // Adds the stored rounded CIR amounts for this beneficiary and
                            // cessionario pair to the running decimal totals.
                            GetImportiCalcolatiCir(curTipo, s, dtProspetto, beneficiariSoggettoIdsDict, beneficiariFornitoreIdsDict, tipologiaOpzione, cessionario, ref sumImporto, ref sumScontoCessione);
                            beneficiario.SpesaSostenutaDecimal += sumImporto;
                            // Rounds the running spesa half away from zero, while the credit below
                            // is floored.
                            beneficiario.SpesaSostenuta = Convert.ToInt32(Math.Round(beneficiario.SpesaSostenutaDecimal, 0, MidpointRounding.AwayFromZero));

                            beneficiario.AmmontareCreditoCedutoOScontatoBeneficiarioDecimal += sumScontoCessione;
                            beneficiario.AmmontareCreditoCedutoOScontatoBeneficiario = Convert.ToInt32(Math.Floor(beneficiario.AmmontareCreditoCedutoOScontatoBeneficiarioDecimal));
                        }
                    }
                }

                document.ImportoComplessivaSpesaSostenuta = document.Beneficiari.Sum(x => x.SpesaSostenuta);
                document.TotaleImportoCedutoOScontato = document.Beneficiari.Sum(x => x.AmmontareCreditoCedutoOScontatoBeneficiario);
                document.ContributoSottoFormaDiSconto = document.Beneficiari.Any(x => x.TipologiaOpzione == "A");
                document.CessioneCreditoImposta = document.Beneficiari.Any(x => x.TipologiaOpzione == "B");
                // The document is kept only when it has rows and both integer totals are positive.
                if (document.Beneficiari.Any() && document.ImportoComplessivaSpesaSostenuta > 0 && document.TotaleImportoCedutoOScontato > 0)
                {
                    retVal.Add(document);
                }
            }


            return retVal;
        }


        /// <summary>
        /// Builds the 2023-format documents with the same steps as the earlier builders. Superbonus
        /// is detected through the invoice's IsSuperbonus instead of SuperbonusNotNull.
        /// </summary>
        public List<CessioneCreditoRiqualificazioneEnergetica2023> GetCessioneCreditoRiqualificazioneEnergetica2023List(RiqualificazioneEnergeticaDialogModel model)
        {
            // The stored CIR amounts have to be current before GetImportiCalcolatiCir reads them.
            CalcolaImportiTracciatoCir();
            using var u = new UnitOfWork();
            var retVal = new List<CessioneCreditoRiqualificazioneEnergetica2023>();
            var tipologiaDetrazioneList = new List<TipologiaInterventoDetrazione>();
            tipologiaDetrazioneList.AddRange(GetTipologieDetrazioneSpese());
            var beneficiariList = GetDTSoggettoList();
            foreach (var curTipo in tipologiaDetrazioneList)
            {
                var document = new CessioneCreditoRiqualificazioneEnergetica2023(this, model);
                document.TipologiaInterventoDetrazione = curTipo;

                if (model.ProtocolliPrimaTrasmissione.Any(x => x.Tipologia == curTipo))
                {
                    var protocolliPrimaTTrasmi = model.ProtocolliPrimaTrasmissione.FirstOrDefault(x => x.Tipologia == curTipo);
                    document.ProtocolloTelematicoTrasmissionePrimaComunicazione = protocolliPrimaTTrasmi.Identificativo;
                    document.ProtocolloTelematicoTrasmissionePrimaComunicazioneProgressivo = protocolliPrimaTTrasmi.Progressivo;
                }

                var speseAUtilizzo = Spese.Where(x => x.ImportoUtilizzato != decimal.Zero && x.Spesa.TipologiaDetrazioneList.Any(t => t == curTipo));

                var isSuperbonus = false;
                foreach (var spesaDetrazione in speseAUtilizzo)
                {
                    if (spesaDetrazione.Spesa is SpesaFattura)
                    {
                        // One invoice with IsSuperbonus true among this type's used spese is
                        // enough to set the flag.
                        if ((spesaDetrazione.Spesa as SpesaFattura)?.Fattura?.IsSuperbonus == true)
                        {
                            isSuperbonus = true;
                        }
                    }
                }

                if (curTipo.GetAttribute<TipologiaInterventoDetrazioneConfigAttribute>()?.Config?.InterventoSuperbonus ?? false)
                {
                    document.InterventoSuperbonus = isSuperbonus;
                }


                // Eligible entries are accepted credit transfers and all discounts.
                foreach (var s in beneficiariList.Where(x => x.CreditoCeduto && x.CreditoAccettato || x.Sconto))
                {
                    foreach (var dtProspetto in s.Prospetti)
                    {
                        if ((dtProspetto?.QuoteGestione?.Sum(x => x.Quote.Sum(y => y.Value)) ?? 0) <= 0)
                        {
                            continue;
                        }

                        var beneficiariFornitoreList = new Dictionary<string, DateTime>();
                        var beneficiariSoggettoIdsDict = new Dictionary<string, Guid>();
                        var beneficiariFornitoreIdsDict = new Dictionary<string, Guid>();
                        if (s.Sconto)
                        {
                            if (dtProspetto?.Prospetto?.CodiceRiferimento != null)
                            {
                                // Each spesa linked to a discount ripartizione for this type gives
                                // one supplier cessionario.
                                foreach (var dettaglioRipartizione in dtProspetto.Prospetto.GetRipartizioniPerTipologiaDetrazioneConSconto(curTipo))
                                {
                                    var spesaId = Guid.Parse(dettaglioRipartizione.CodiceRiferimento);
                                    var spesa = speseAUtilizzo.FirstOrDefault(x => x.Spesa.Id == spesaId)?.Spesa;
                                    if (spesa != null && spesa is SpesaFattura spesaFattura)
                                    {
                                        var cs = spesaFattura?.Fattura?.Fornitore?.CodiceFiscale;
                                        var cm = s.DataEsercizioOpzione ?? spesaFattura?.Fattura?.DataFattura ?? DateTime.MaxValue;
                                        beneficiariFornitoreList[cs] = cm;
                                        beneficiariFornitoreIdsDict[cs] = spesaFattura.Fattura.Fornitore.Id;
                                    }
                                }
                            }
                            else
                            {
                                var cs = s.CessionarioCF;
                                var cm = s.DataEsercizioOpzione ?? DateTime.MaxValue;
                                beneficiariFornitoreList[cs] = cm;
                                beneficiariSoggettoIdsDict[s.CessionarioCF] = s.Soggetto.Id;
                            }
                        }
                        else
                        {
                            var cs = s.CessionarioCF;
                            var cm = s.DataEsercizioOpzione ?? DateTime.MaxValue;
                            beneficiariFornitoreList[cs] = cm;
                            beneficiariSoggettoIdsDict[s.CessionarioCF] = s.Soggetto.Id;
                        }

                        var tipologiaOpzione = s.Sconto ? "A" : "B";

                        foreach (var cessionario in beneficiariFornitoreList)
                        {
                            // The row lookup key is the beneficiary code, cessionario code, option
                            // and full cadastral identity.
                            var beneficiario = document.Beneficiari.FirstOrDefault(x => x.CodiceFiscaleCondominoBeneficiario == s.SoggettoCf
                                                                                        && x.CodiceFiscaleCessionarioOFornitoreSconto == cessionario.Key
                                                                                        && x.TipologiaOpzione == tipologiaOpzione
                                                                                        && x.DatiCatastali.CodiceComune == document.CodiceComune
                                                                                        && x.DatiCatastali.TipologiaImmobile == document.TipologiaImmobile
                                                                                        && x.DatiCatastali.SezioneUrbanaComuneCatastale == s.SezioneUrbana
                                                                                        && x.DatiCatastali.Foglio == s.Foglio
                                                                                        && x.DatiCatastali.ParticellaA == s.ParticellaA
                                                                                        && x.DatiCatastali.ParticellaB == s.ParticellaB
                                                                                        && x.DatiCatastali.Subalterno == s.Subalterno
                                                                                        && x.DatiCatastali.CodiceUnita == (dtProspetto?.Prospetto?.Unita?.CodiceEsteso ?? ""));
                            if (beneficiario == null)
                            {
                                var datiCatastali = new CessioneCreditoRiqualificazioneEnergetica2023DatiCatastali
                                {
                                    CodiceComune = document.CodiceComune,
                                    TipologiaImmobile = document.TipologiaImmobile,
                                    SezioneUrbanaComuneCatastale = s.SezioneUrbana,
                                    Foglio = s.Foglio,
                                    ParticellaA = s.ParticellaA,
                                    ParticellaB = s.ParticellaB,
                                    Subalterno = s.Subalterno
                                };
                                datiCatastali.CodiceUnita = dtProspetto?.Prospetto?.Unita?.CodiceEsteso ?? "";
                                beneficiario = new CessioneCreditoRiqualificazioneEnergetica2023Beneficiario(datiCatastali)
                                {
                                    CodiceFiscaleCondominoBeneficiario = s.SoggettoCf,
                                    TipologiaOpzione = tipologiaOpzione,
                                    SpesaSostenutaDecimal = decimal.Zero,
                                    AmmontareCreditoCedutoOScontatoBeneficiarioDecimal = decimal.Zero,
                                    CodiceFiscaleCessionarioOFornitoreSconto = cessionario.Key,
                                    DataEsercizioOpzione = cessionario.Value,
                                    TipologiaCessionario = s.TipologiaCessionario ?? TipologiaCessionario.TIPO_2
                                };
                                document.Beneficiari.Add(beneficiario);
                            }


                            var sumImporto = decimal.Zero;
                            var sumScontoCessione = decimal.Zero;
                            // The stored rounded amounts for this pair are added to the row's
                            // decimal totals.
                            GetImportiCalcolatiCir(curTipo, s, dtProspetto, beneficiariSoggettoIdsDict, beneficiariFornitoreIdsDict, tipologiaOpzione, cessionario, ref sumImporto, ref sumScontoCessione);
                            beneficiario.SpesaSostenutaDecimal += sumImporto;
                            beneficiario.SpesaSostenuta = Convert.ToInt32(Math.Round(beneficiario.SpesaSostenutaDecimal, 0, MidpointRounding.AwayFromZero));

                            beneficiario.AmmontareCreditoCedutoOScontatoBeneficiarioDecimal += sumScontoCessione;
                            // Floors the accumulated credit. For example, 500.75 gives 500.
                            beneficiario.AmmontareCreditoCedutoOScontatoBeneficiario = Convert.ToInt32(Math.Floor(beneficiario.AmmontareCreditoCedutoOScontatoBeneficiarioDecimal));
                        }
                    }
                }

                document.ImportoComplessivaSpesaSostenuta = document.Beneficiari.Sum(x => x.SpesaSostenuta);
                document.TotaleImportoCedutoOScontato = document.Beneficiari.Sum(x => x.AmmontareCreditoCedutoOScontatoBeneficiario);
                document.ContributoSottoFormaDiSconto = document.Beneficiari.Any(x => x.TipologiaOpzione == "A");
                document.CessioneCreditoImposta = document.Beneficiari.Any(x => x.TipologiaOpzione == "B");
                // Only documents with rows and positive integer totals are returned.
                if (document.Beneficiari.Any() && document.ImportoComplessivaSpesaSostenuta > 0 && document.TotaleImportoCedutoOScontato > 0)
                {
                    retVal.Add(document);
                }
            }


            return retVal;
        }



        /// <summary>
        /// Builds the 2024-format documents with the same steps as the 2023 builder, including the
        /// IsSuperbonus check, using the 2024 document classes.
        /// </summary>
        public List<CessioneCreditoRiqualificazioneEnergetica2024> GetCessioneCreditoRiqualificazioneEnergetica2024List(RiqualificazioneEnergeticaDialogModel model)
        {
            // Refreshes the stored CIR amounts first, as every builder does.
            CalcolaImportiTracciatoCir();
            using var u = new UnitOfWork();
            var retVal = new List<CessioneCreditoRiqualificazioneEnergetica2024>();
            var tipologiaDetrazioneList = new List<TipologiaInterventoDetrazione>();
            tipologiaDetrazioneList.AddRange(GetTipologieDetrazioneSpese());
            var beneficiariList = GetDTSoggettoList();
            foreach (var curTipo in tipologiaDetrazioneList)
            {
                var document = new CessioneCreditoRiqualificazioneEnergetica2024(this, model);
                document.TipologiaInterventoDetrazione = curTipo;

                if (model.ProtocolliPrimaTrasmissione.Any(x => x.Tipologia == curTipo))
                {
                    var protocolliPrimaTTrasmi = model.ProtocolliPrimaTrasmissione.FirstOrDefault(x => x.Tipologia == curTipo);
                    document.ProtocolloTelematicoTrasmissionePrimaComunicazione = protocolliPrimaTTrasmi.Identificativo;
                    document.ProtocolloTelematicoTrasmissionePrimaComunicazioneProgressivo = protocolliPrimaTTrasmi.Progressivo;
                }

                var speseAUtilizzo = Spese.Where(x => x.ImportoUtilizzato != decimal.Zero && x.Spesa.TipologiaDetrazioneList.Any(t => t == curTipo));

                var isSuperbonus = false;
                foreach (var spesaDetrazione in speseAUtilizzo)
                {
                    if (spesaDetrazione.Spesa is SpesaFattura)
                    {
                        // IsSuperbonus on any used invoice of this type sets the superbonus flag.
                        if ((spesaDetrazione.Spesa as SpesaFattura)?.Fattura?.IsSuperbonus == true)
                        {
                            isSuperbonus = true;
                        }
                    }
                }

                if (curTipo.GetAttribute<TipologiaInterventoDetrazioneConfigAttribute>()?.Config?.InterventoSuperbonus ?? false)
                {
                    document.InterventoSuperbonus = isSuperbonus;
                }


                // Accepted credit transfers plus all discount entries.
                foreach (var s in beneficiariList.Where(x => x.CreditoCeduto && x.CreditoAccettato || x.Sconto))
                {
                    foreach (var dtProspetto in s.Prospetti)
                    {
                        // Prospects with no positive quota give no row.
                        if ((dtProspetto?.QuoteGestione?.Sum(x => x.Quote.Sum(y => y.Value)) ?? 0) <= 0)
                        {
                            continue;
                        }

                        var beneficiariFornitoreList = new Dictionary<string, DateTime>();
                        var beneficiariSoggettoIdsDict = new Dictionary<string, Guid>();
                        var beneficiariFornitoreIdsDict = new Dictionary<string, Guid>();
                        if (s.Sconto)
                        {
                            if (dtProspetto?.Prospetto?.CodiceRiferimento != null)
                            {
                                foreach (var dettaglioRipartizione in dtProspetto.Prospetto.GetRipartizioniPerTipologiaDetrazioneConSconto(curTipo))
                                {
                                    var spesaId = Guid.Parse(dettaglioRipartizione.CodiceRiferimento);
                                    var spesa = speseAUtilizzo.FirstOrDefault(x => x.Spesa.Id == spesaId)?.Spesa;
                                    if (spesa != null && spesa is SpesaFattura spesaFattura)
                                    {
                                        var cs = spesaFattura?.Fattura?.Fornitore?.CodiceFiscale;
                                        var cm = s.DataEsercizioOpzione ?? spesaFattura?.Fattura?.DataFattura ?? DateTime.MaxValue;
                                        // The supplier tax code is the cessionario key, and the
                                        // last invoice's date wins for repeated suppliers.
                                        beneficiariFornitoreList[cs] = cm;
                                        beneficiariFornitoreIdsDict[cs] = spesaFattura.Fattura.Fornitore.Id;
                                    }
                                }
                            }
                            else
                            {
                                var cs = s.CessionarioCF;
                                var cm = s.DataEsercizioOpzione ?? DateTime.MaxValue;
                                beneficiariFornitoreList[cs] = cm;
                                beneficiariSoggettoIdsDict[s.CessionarioCF] = s.Soggetto.Id;
                            }
                        }
                        else
                        {
                            var cs = s.CessionarioCF;
                            var cm = s.DataEsercizioOpzione ?? DateTime.MaxValue;
                            beneficiariFornitoreList[cs] = cm;
                            beneficiariSoggettoIdsDict[s.CessionarioCF] = s.Soggetto.Id;
                        }

                        var tipologiaOpzione = s.Sconto ? "A" : "B";

                        foreach (var cessionario in beneficiariFornitoreList)
                        {
                            // Matching rows add up instead of being duplicated.
                            var beneficiario = document.Beneficiari.FirstOrDefault(x => x.CodiceFiscaleCondominoBeneficiario == s.SoggettoCf
                                                                                        && x.CodiceFiscaleCessionarioOFornitoreSconto == cessionario.Key
                                                                                        && x.TipologiaOpzione == tipologiaOpzione
                                                                                        && x.DatiCatastali.CodiceComune == document.CodiceComune
                                                                                        && x.DatiCatastali.TipologiaImmobile == document.TipologiaImmobile
                                                                                        && x.DatiCatastali.SezioneUrbanaComuneCatastale == s.SezioneUrbana
                                                                                        && x.DatiCatastali.Foglio == s.Foglio
                                                                                        && x.DatiCatastali.ParticellaA == s.ParticellaA
                                                                                        && x.DatiCatastali.ParticellaB == s.ParticellaB
                                                                                        && x.DatiCatastali.Subalterno == s.Subalterno
                                                                                        && x.DatiCatastali.CodiceUnita == (dtProspetto?.Prospetto?.Unita?.CodiceEsteso ?? ""));
                            if (beneficiario == null)
                            {
                                var datiCatastali = new CessioneCreditoRiqualificazioneEnergetica2024DatiCatastali
                                {
                                    CodiceComune = document.CodiceComune,
                                    TipologiaImmobile = document.TipologiaImmobile,
                                    SezioneUrbanaComuneCatastale = s.SezioneUrbana,
                                    Foglio = s.Foglio,
                                    ParticellaA = s.ParticellaA,
                                    ParticellaB = s.ParticellaB,
                                    Subalterno = s.Subalterno
                                };
                                datiCatastali.CodiceUnita = dtProspetto?.Prospetto?.Unita?.CodiceEsteso ?? "";
                                beneficiario = new CessioneCreditoRiqualificazioneEnergetica2024Beneficiario(datiCatastali)
                                {
                                    CodiceFiscaleCondominoBeneficiario = s.SoggettoCf,
                                    TipologiaOpzione = tipologiaOpzione,
                                    SpesaSostenutaDecimal = decimal.Zero,
                                    AmmontareCreditoCedutoOScontatoBeneficiarioDecimal = decimal.Zero,
                                    CodiceFiscaleCessionarioOFornitoreSconto = cessionario.Key,
                                    DataEsercizioOpzione = cessionario.Value,
                                    TipologiaCessionario = s.TipologiaCessionario ?? TipologiaCessionario.TIPO_2
                                };
                                document.Beneficiari.Add(beneficiario);
                            }


                            var sumImporto = decimal.Zero;
                            var sumScontoCessione = decimal.Zero;
                            // Reads the stored rounded amounts for this beneficiary and
                            // cessionario.
                            GetImportiCalcolatiCir(curTipo, s, dtProspetto, beneficiariSoggettoIdsDict, beneficiariFornitoreIdsDict, tipologiaOpzione, cessionario, ref sumImporto, ref sumScontoCessione);
                            beneficiario.SpesaSostenutaDecimal += sumImporto;
                            beneficiario.SpesaSostenuta = Convert.ToInt32(Math.Round(beneficiario.SpesaSostenutaDecimal, 0, MidpointRounding.AwayFromZero));

                            beneficiario.AmmontareCreditoCedutoOScontatoBeneficiarioDecimal += sumScontoCessione;
                            // The credit is floored to whole units.
                            beneficiario.AmmontareCreditoCedutoOScontatoBeneficiario = Convert.ToInt32(Math.Floor(beneficiario.AmmontareCreditoCedutoOScontatoBeneficiarioDecimal));
                        }
                    }
                }

                document.ImportoComplessivaSpesaSostenuta = document.Beneficiari.Sum(x => x.SpesaSostenuta);
                document.TotaleImportoCedutoOScontato = document.Beneficiari.Sum(x => x.AmmontareCreditoCedutoOScontatoBeneficiario);
                document.ContributoSottoFormaDiSconto = document.Beneficiari.Any(x => x.TipologiaOpzione == "A");
                document.CessioneCreditoImposta = document.Beneficiari.Any(x => x.TipologiaOpzione == "B");
                // Documents without rows or with zero totals are dropped.
                if (document.Beneficiari.Any() && document.ImportoComplessivaSpesaSostenuta > 0 && document.TotaleImportoCedutoOScontato > 0)
                {
                    retVal.Add(document);
                }
            }


            return retVal;
        }

        /// <summary>
        /// Adds up the stored, rounded CIR amounts of one prospect for one beneficiary, type and
        /// cessionario, and adds them to the two ref totals. It reads only rows that
        /// CalcolaImportiTracciatoCir has already built and rounded.
        /// </summary>
        private static void GetImportiCalcolatiCir(TipologiaInterventoDetrazione curTipo, DTSoggetto s, DTProspetto dtProspetto, Dictionary<string, Guid> beneficiariSoggettoIdsDict, Dictionary<string, Guid> beneficiariFornitoreIdsDict, string tipologiaOpzione, KeyValuePair<string, DateTime> cessionario, ref decimal sumImporto, ref decimal sumScontoCessione)
        {
            // Start from the prospect's CIR rows for this type whose beneficiary is the entry's
            // subject.
            var speseDaConsiderare = dtProspetto.Prospetto.ImportiCir.Where(x => x.TipoIntervento == curTipo && x.Beneficiario.Id == s.Soggetto.Id).ToList();
            if (beneficiariSoggettoIdsDict.Any())
            {
                // The subject map takes precedence over the supplier map. A key not in the map
                // yields a default pair, whose Guid.Empty value matches no row.
                var cessionarioSoggettoId = beneficiariSoggettoIdsDict.FirstOrDefault(xDic => xDic.Key == cessionario.Key).Value;
                speseDaConsiderare = speseDaConsiderare.Where(x => x.CessionarioSoggetto.Id == cessionarioSoggettoId).ToList();
            }
            else if (beneficiariFornitoreIdsDict.Any())
            {
                var cessionarioFornitoreId = beneficiariFornitoreIdsDict.FirstOrDefault(xDic => xDic.Key == cessionario.Key).Value;
                speseDaConsiderare = speseDaConsiderare.Where(x => x.CessionarioFornitore.Id == cessionarioFornitoreId).ToList();
            }

            // For a discount ("A") the credit is the rounded Sconto. Both branches add the rounded
            // spese amount to sumImporto.
            if (tipologiaOpzione == "A")
            {
                sumImporto += speseDaConsiderare.Sum(x => x.ImportoSpeseArrotondato.Value);
                sumScontoCessione += speseDaConsiderare.Sum(x => x.ScontoArrotondato.Value);
                return;
            }

            // For a credit transfer ("B") the credit is the rounded Cessione instead of Sconto.
            if (tipologiaOpzione == "B") {
                sumImporto += speseDaConsiderare.Sum(x => x.ImportoSpeseArrotondato.Value);
                sumScontoCessione += speseDaConsiderare.Sum(x => x.CessioneArrotondato.Value);
                return;
            }

            // Any option other than "A" or "B" stops the export with NotImplementedException.
            throw new NotImplementedException("Tipologia Opzione non gestita");
        }

        /// <summary>
        /// Builds or refreshes the stored CIR amounts, one row per type, prospect, beneficiary and
        /// cessionario. Unless a refresh is forced, it reuses existing rows when none of their
        /// inputs changed after them. When anything is computed, it deletes the rows it did not
        /// reuse and commits the session. The export builders call it first and then read the
        /// amounts it stores.
        /// </summary>
        public void CalcolaImportiTracciatoCir(bool forzareAggiornamento = false)
        {
            // New rows, deletes and the commit all go through this object's own session, taken as
            // a UnitOfWork.
            var u = Session as UnitOfWork;
            

            var calcolatiList = new List<ProspettoDetrazioneImportiCir>();
            // Snapshot of every existing CIR row on the year's prospects. It serves both the reuse
            // test and the later deletion.
            var importiCirEsistenti = Prospetti.SelectMany(x => x.ImportiCir).ToList();
            var importiConfermati = new List<Guid>();

            var tipologiaDetrazioneList = new List<TipologiaInterventoDetrazione>();
            tipologiaDetrazioneList.AddRange(GetTipologieDetrazioneSpese());

            var beneficiariList = GetDTSoggettoList();

            // Without a forced refresh, rows are stale when any prospect, real subject quota, or
            // relevant ledger ripartizione was edited after the newest existing CIR row.
            if (!forzareAggiornamento)
            {
                var quoteSoggetti = (Prospetti.SelectMany(x => x.GetQuoteSoggettiRealiFromBeneficiario())).ToList();
                // Only ripartizioni whose type is among the current types and whose
                // ContributoScontoImporto is above zero count toward the staleness check.
                var speseDettaglioRipartizione = Mastri.SelectMany(m => m.ContiDetrazione.SelectMany(c => c.Ripartizioni.Where(r =>
                {
                    if (r.TipologiaDetrazione != null)
                    {
                        if (tipologiaDetrazioneList.Contains(r.TipologiaDetrazione.Value))
                        {
                            return r.ContributoScontoImporto > decimal.Zero;
                        }
                    }

                    return false;
                })
            )).ToList();
                var date = new List<DateTime>
            {
                Prospetti.MaxOrDefault(x => x.LastEdit),
                quoteSoggetti.MaxOrDefault(x => x.LastEdit),
                speseDettaglioRipartizione.MaxOrDefault(x => x.LastEdit)
            };
                var minimoData = importiCirEsistenti.MaxOrDefault(x => x.LastEdit);
                // A refresh is forced when no CIR row exists yet, since the newest LastEdit is
                // then default, or when any input is newer. For example, if the newest row was
                // edited before a quota change, every row is rebuilt.
                forzareAggiornamento = minimoData == default || date.Max() > minimoData;
            }

            // The type, beneficiary and prospect loops mirror the export builders, so every row
            // they later look up is built here.
            foreach (var curTipo in tipologiaDetrazioneList)
            {
                var speseAUtilizzo = Spese.Where(x => x.ImportoUtilizzato != decimal.Zero && x.Spesa.TipologiaDetrazioneList.Any(t => t == curTipo));

                foreach (var s in beneficiariList.Where(x => x.CreditoCeduto && x.CreditoAccettato || x.Sconto))
                {
                    foreach (var dtProspetto in s.Prospetti)
                    {
                        if ((dtProspetto?.QuoteGestione?.Sum(x => x.Quote.Sum(y => y.Value)) ?? 0) <= 0)
                        {
                            continue;
                        }

                        var beneficiariFornitoreList = new Dictionary<string, DateTime>();
                        var beneficiariSoggettoIdsDict = new Dictionary<string, Guid>();
                        var beneficiariFornitoreIdsDict = new Dictionary<string, Guid>();
                        if (s.Sconto)
                        {
                            if (dtProspetto?.Prospetto?.CodiceRiferimento != null)
                            {
                                foreach (var dettaglioRipartizione in dtProspetto.Prospetto.GetRipartizioniPerTipologiaDetrazioneConSconto(curTipo))
                                {
                                    var spesaId = Guid.Parse(dettaglioRipartizione.CodiceRiferimento);
                                    var spesa = speseAUtilizzo.FirstOrDefault(x => x.Spesa.Id == spesaId)?.Spesa;
                                    if (spesa != null && spesa is SpesaFattura spesaFattura)
                                    {
                                        // Throws, giving the supplier's name, when a discounted
                                        // invoice's supplier has no tax code. The tax code is the
                                        // cessionario key, so an empty one could not be told
                                        // apart.
                                        if (string.IsNullOrWhiteSpace(spesaFattura?.Fattura?.Fornitore?.CodiceFiscale))
                                        {
                                            throw new Exception("Codice fiscale vuoto per il fornitore " + spesaFattura?.Fattura?.Fornitore?.Denominazione);
                                        }
                                        var cs = spesaFattura?.Fattura?.Fornitore?.CodiceFiscale;
                                        var cm = s.DataEsercizioOpzione ?? spesaFattura?.Fattura?.DataFattura ?? DateTime.MaxValue;
                                        beneficiariFornitoreList[cs] = cm;
                                        beneficiariFornitoreIdsDict[cs] = spesaFattura.Fattura.Fornitore.Id;
                                    }
                                }
                            }
                            else
                            {
                                var cs = s.CessionarioCF;
                                var cm = s.DataEsercizioOpzione ?? DateTime.MaxValue;
                                beneficiariFornitoreList[cs] = cm;
                                beneficiariSoggettoIdsDict[s.CessionarioCF] = s.Soggetto.Id;
                            }
                        }
                        else
                        {
                            var cs = s.CessionarioCF;
                            var cm = s.DataEsercizioOpzione ?? DateTime.MaxValue;
                            beneficiariFornitoreList[cs] = cm;
                            beneficiariSoggettoIdsDict[s.CessionarioCF] = s.Soggetto.Id;
                        }

                        // Share of the credit that was actually ceded. It is 1 unless there is a
                        // non-ceded part. For example, 6000 ceded and 4000 not ceded gives 0.6.
                        var scontoDecimal = decimal.One;
                        var tipologiaOpzione = s.Sconto ? "A" : "B";
                        if (s.ImportoNonCeduto > decimal.Zero)
                        {
                            scontoDecimal = s.ImportoCeduto / (s.ImportoCeduto + s.ImportoNonCeduto);
                        }

                        foreach (var cessionario in beneficiariFornitoreList)
                        {
                            // When no refresh is forced and a row with this key already exists,
                            // its Ids are kept and nothing is recomputed for this cessionario.
                            if (!forzareAggiornamento
                                && importiCirEsistenti.Any(x =>
                                    x.TipoIntervento == curTipo && x.ProspettoDetrazione.Id == dtProspetto.Prospetto.Id 
                                    && x.Beneficiario.Id == s.Soggetto.Id 
                                    && ((beneficiariSoggettoIdsDict.Any() && beneficiariSoggettoIdsDict.FirstOrDefault(xDic => xDic.Key == cessionario.Key).Value == x.CessionarioSoggetto.Id)
                                        || (beneficiariFornitoreIdsDict.Any() && beneficiariFornitoreIdsDict.FirstOrDefault(xDic => xDic.Key == cessionario.Key).Value == x.CessionarioFornitore.Id)
                                    )
                                ))
                            {
                                // Confirmed rows survive the deletion step at the end. Every other
                                // existing row is deleted once something new is computed.
                                importiConfermati.AddRange(importiCirEsistenti.Where(x => x.TipoIntervento == curTipo && x.ProspettoDetrazione.Id == dtProspetto.Prospetto.Id && x.Beneficiario.Id == s.Soggetto.Id && ((beneficiariSoggettoIdsDict.Any() && beneficiariSoggettoIdsDict.FirstOrDefault(xDic => xDic.Key == cessionario.Key).Value == x.CessionarioSoggetto.Id) || (beneficiariFornitoreIdsDict.Any() && beneficiariFornitoreIdsDict.FirstOrDefault(xDic => xDic.Key == cessionario.Key).Value == x.CessionarioFornitore.Id))).Select(x => x.Id).ToList());
                                continue;
                            }

                            ProspettoDetrazioneImportiCir importoCir;
                            // A key already computed in this run is reused, so amounts from
                            // repeated visits add onto the same row.
                            if (calcolatiList.Any(x => x.TipoIntervento == curTipo && x.ProspettoDetrazione.Id == dtProspetto.Prospetto.Id && x.Beneficiario.Id == s.Soggetto.Id && ((beneficiariSoggettoIdsDict.Any() && beneficiariSoggettoIdsDict.FirstOrDefault(xDic => xDic.Key == cessionario.Key).Value == x.CessionarioSoggetto.Id) || (beneficiariFornitoreIdsDict.Any() && beneficiariFornitoreIdsDict.FirstOrDefault(xDic => xDic.Key == cessionario.Key).Value == x.CessionarioFornitore.Id))))
                            {
                                importoCir = calcolatiList.FirstOrDefault(x => x.TipoIntervento == curTipo && x.ProspettoDetrazione.Id == dtProspetto.Prospetto.Id && x.Beneficiario.Id == s.Soggetto.Id && ((beneficiariSoggettoIdsDict.Any() && beneficiariSoggettoIdsDict.FirstOrDefault(xDic => xDic.Key == cessionario.Key).Value == x.CessionarioSoggetto.Id) || (beneficiariFornitoreIdsDict.Any() && beneficiariFornitoreIdsDict.FirstOrDefault(xDic => xDic.Key == cessionario.Key).Value == x.CessionarioFornitore.Id)));
                            }
                            else
                            {
                                // New rows are created in this object's session, so the commit at
                                // the end saves them.
                                importoCir = new ProspettoDetrazioneImportiCir(u);
                                calcolatiList.Add(importoCir);
                            }

                            importoCir.TipoIntervento = curTipo;
                            importoCir.Beneficiario = s.Soggetto;
                            importoCir.ProspettoDetrazione = dtProspetto.Prospetto;
                            // The subject map sends the cessionario code to the entry's own
                            // subject Id. The matching Soggetto or Fornitore is loaded from the
                            // session and set on the row.
                            if (beneficiariSoggettoIdsDict.Any())
                            {
                                var cessionarioSoggettoId = beneficiariSoggettoIdsDict.FirstOrDefault(xDic => xDic.Key == cessionario.Key).Value;

                                importoCir.CessionarioSoggetto = u.Query<Soggetto>().FirstOrDefault(x => x.Id == cessionarioSoggettoId);
                            }
                            else if (beneficiariFornitoreIdsDict.Any())
                            {
                                var cessionarioFornitoreId = beneficiariFornitoreIdsDict.FirstOrDefault(xDic => xDic.Key == cessionario.Key).Value;
                                importoCir.CessionarioFornitore = u.Query<Fornitore>().FirstOrDefault(x => x.Id == cessionarioFornitoreId);
                            }

                            // Only management periods with positive total quotas, and inside them
                            // only positive quota entries, add amounts. A quota's Value is a
                            // percentage.
                            foreach (var gp in dtProspetto?.QuoteGestione?.Where(x => x.Quote.Sum(y => y.Value) > decimal.Zero))
                            {
                                foreach (var quotaSoggetto in gp.Quote.Where(x => x.Value > decimal.Zero))
                                {
                                    // For a discount, the spese amount counted is only the part
                                    // linked to this cessionario. For example, 1000 at a 25 quota
                                    // adds 250.
                                    if (tipologiaOpzione == "A")
                                    {
                                        importoCir.ImportoSpese += dtProspetto.Prospetto.GetSpeseGestionePerTipologiaDetrazionePerCessionario(gp.Gestione, curTipo, cessionario.Key, quotaSoggetto.Key) * quotaSoggetto.Value / 100;
                                    }

                                    // The discount is always accumulated for this cessionario,
                                    // whatever the option.
                                    importoCir.Sconto += dtProspetto.Prospetto.GetScontoPerTipologiaDetrazionePerCessionario(gp.Gestione, curTipo, cessionario.Key, quotaSoggetto.Key) * quotaSoggetto.Value / 100;

                                    // For a credit transfer, the spese amount counts all spese of
                                    // the management period and type, not only one cessionario's.
                                    if (tipologiaOpzione == "B")
                                    {
                                        importoCir.ImportoSpese += dtProspetto.Prospetto.GetSpeseGestionePerTipologiaDetrazione(gp.Gestione, curTipo, quotaSoggetto.Key) * quotaSoggetto.Value / 100;
                                    }

                                    // The cessione amount is scaled by quota and ceded share. For
                                    // example, 2000 at a 50 quota with a 0.6 share adds 600.
                                    importoCir.Cessione += dtProspetto.Prospetto.GetCessionePerTipologiaDetrazione(gp.Gestione, curTipo, quotaSoggetto.Key) * (quotaSoggetto.Value / 100) * scontoDecimal;
                                }
                            }
                        }
                    }
                }
            }

            // Rounded values are set on every row computed in this run. GetImportiCalcolatiCir
            // reads only the rounded values.
            foreach (var c in calcolatiList)
            {
                c.SetImportiArrotondati();
            }

            // When nothing was computed, no row is deleted and nothing is committed.
            if (calcolatiList.Any())
            {
                // Existing rows not confirmed in this run are deleted from the session. After a
                // forced refresh that means every old row.
                foreach (var importoCir in importiCirEsistenti.ToList().Where(x => !importiConfermati.Contains(x.Id)))
                {
                    importiCirEsistenti.Remove(importoCir);
                    u.Delete(importoCir);
                }
                // The new rows join the local list, and the commit then saves deletes and inserts
                // together.
                importiCirEsistenti.AddRange(calcolatiList);
                u.CommitChanges();
            }
        }

        /// <summary>
        /// Collects the prefilled-return amounts of the distinct, non-null interventions referenced
        /// by spese that have a non-zero used amount.
        /// </summary>
        public List<ProspettoDetrazioneImportiPrecompilata> GetImportiPrecompilata()
        {
            var interventiDetrazione = Spese.Where(x => x.ImportoUtilizzato != decimal.Zero)?.Select(x => x.Intervento).Distinct().Where(x => x != null);
            return interventiDetrazione.SelectMany(x => x.ImportiPrecompilata).ToList();
        }

        /// <summary>
        /// Distinct Ids of the subjects written on the prospects. Unlike GetDTSoggettoList, it does
        /// not follow beneficiaries or destination prospects.
        /// </summary>
        public List<Guid> GetIdSoggettiProspetti()
        {
            return Prospetti.Select(x => x.Soggetto.Id).Distinct().ToList();
        }

        /// <summary>
        /// Flattens each prospect's real subject quotas taken from its beneficiary.
        /// CalcolaImportiTracciatoCir reads the same data for its staleness check.
        /// </summary>
        public List<SoggettoIntestatarioQuotaDetrazione> GetQuoteSoggettoReale()
        {
            return Prospetti.SelectMany(x => x.GetQuoteSoggettiRealiFromBeneficiario()).ToList();
        }

        /// <summary>
        /// True when any intervention amount returned by GetImportiPrecompilata reports a change.
        /// </summary>
        public bool IsPrecompilataModificata()
        {
            return GetImportiPrecompilata().Any(x => x.IsImportiPrecompilataModificata());
        }

        /// <summary>
        /// True when any stored CIR row on any prospect reports a change.
        /// </summary>
        public bool IsCirModificato()
        {
            return Prospetti.SelectMany(x => x.ImportiCir).Any(x => x.IsImportiCirModificata());
        }

        /// <summary>
        /// The year's CIR data is read from the first element of DatiCir, or null when the
        /// collection is empty.
        /// </summary>
        public AnnoDetrazioneDatiCir DatoCir => DatiCir?.FirstOrDefault();
        /// <summary>
        /// Uses the CIR data's appointed owner when it is not blank. Otherwise it uses the
        /// practice's appointed owner's tax code, and the empty string when there is none.
        /// </summary>
        public string CondominoIncaricato => !string.IsNullOrWhiteSpace(DatoCir?.CondominoIncaricato) ? DatoCir?.CondominoIncaricato : (Pratica.CondominoIncaricato?.CodiceFiscale ?? "");

        public AnnoDetrazione()
        {
        }

        /// <summary>
        /// XPO uses this constructor to create or load the object in a given session.
        /// </summary>
        public AnnoDetrazione(Session session) : base(session)
        {
        }

        /// <summary>
        /// Defaults for newly created objects: the payment deadline is today, and the deductible
        /// share is computed on amounts paid (Versato).
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            DataLimiteVersamenti = DateTime.Today;
            MetodoCalcoloQuotaDeducibile = MetodoCalcoloQuotaDeducibile.Versato;
        }

        /// <summary>
        /// Back reference of the practice's year collection, kept in step by XPO through the named
        /// association.
        /// </summary>
        [Association("PraticaDetrazioneFiscale-AnnoDetrazione")]
        [DevExpress.Xpo.DisplayName("Pratica")]
        public PraticaDetrazioneFiscale Pratica
        {
            get { return _pratica; }
            set { SetPropertyValue("Pratica", ref _pratica, value); }
        }

        [DisplayName("Anno")]
        public int Anno
        {
            get { return _anno; }
            // Besides storing the year, it raises a change notice for the derived Descrizione
            // label.
            set
            {
                SetPropertyValue("Anno", ref _anno, value);
                OnChanged(nameof(Descrizione));
            }
        }

        [DisplayName("PercentualeDetrazione")]
        public int PercentualeDetrazione
        {
            get { return _percentualeDetrazione; }
            // Also raises a change notice for Descrizione, as the Anno setter does.
            set
            {
                SetPropertyValue("PercentualeDetrazione", ref _percentualeDetrazione, value);
                OnChanged(nameof(Descrizione));
            }
        }

        [DisplayName("PagamentiInizio")]
        public DateTime PagamentiInizio
        {
            get { return _pagamentiInizio; }
            set { SetPropertyValue("PagamentiInizio", ref _pagamentiInizio, value); }
        }

        [DisplayName("PagamentiFine")]
        public DateTime PagamentiFine
        {
            get { return _pagamentiFine; }
            set { SetPropertyValue("PagamentiFine", ref _pagamentiFine, value); }
        }

        [DisplayName("MetodoCalcoloQuotaDeducibile")]
        public MetodoCalcoloQuotaDeducibile MetodoCalcoloQuotaDeducibile
        {
            get { return _metodoCalcoloQuotaDeducibile; }
            set { SetPropertyValue("MetodoCalcoloQuotaDeducibile", ref _metodoCalcoloQuotaDeducibile, value); }
        }

        [DisplayName("DataLimiteVersamenti")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime DataLimiteVersamenti
        {
            get { return _dataLimiteVersamenti; }
            set { SetPropertyValue("DataLimiteVersamenti", ref _dataLimiteVersamenti, value); }
        }

        [DisplayName("DataCertificazione")]
        public DateTime DataCertificazione
        {
            get { return _dataCertificazione; }
            set { SetPropertyValue("DataCertificazione", ref _dataCertificazione, value); }
        }

        /// <summary>
        /// Unlimited size makes the column a large text field instead of the default string length.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [DisplayName("TestoPersonalizzato")]
        public string TestoPersonalizzato
        {
            get { return _testoPersonalizzato; }
            set { SetPropertyValue("TestoPersonalizzato", ref _testoPersonalizzato, value); }
        }

        /// <summary>
        /// The column is limited to 17 characters.
        /// </summary>
        [Size(17)]
        public string ProtocolloTelematico
        {
            get { return _protocolloTelematico; }
            set { SetPropertyValue("ProtocolloTelematico", ref _protocolloTelematico, value); }
        }

        /// <summary>
        /// The edit-lock state, with its date, user Id and username in the three properties below.
        /// </summary>
        public bool StatoBloccoModifiche
        {
            get { return _statoBloccoModifiche; }
            set { SetPropertyValue("StatoBloccoModifiche", ref _statoBloccoModifiche, value); }
        }

        public DateTime DataBloccoModifiche
        {
            get { return _dataBloccoModifiche; }
            set { SetPropertyValue("DataBloccoModifiche", ref _dataBloccoModifiche, value); }
        }

        public Guid UtenteIdBloccoModifiche
        {
            get { return _utenteIdBloccoModifiche; }
            set { SetPropertyValue("UtenteIdBloccoModifiche", ref _utenteIdBloccoModifiche, value); }
        }

        public string UtenteUsernameBloccoModifiche
        {
            get { return _utenteUsernameBloccoModifiche; }
            set { SetPropertyValue("UtenteUsernameBloccoModifiche", ref _utenteUsernameBloccoModifiche, value); }
        }

        [DisplayName("StatoFatturazione")]
        public TipoFatturazione StatoFatturazione
        {
            get { return _statoFatturazione; }
            set { SetPropertyValue("StatoFatturazione", ref _statoFatturazione, value); }
        }

        [DisplayName("FatturazioneImporto")]
        public decimal FatturazioneImporto
        {
            get { return _FatturazioneImporto; }
            set { SetPropertyValue("FatturazioneImporto", ref _FatturazioneImporto, value); }
        }

        [DisplayName("FatturazioneModalita")]
        public FatturazioneModalita FatturazioneModalita
        {
            get { return _FatturazioneModalita; }
            set { SetPropertyValue("FatturazioneModalita", ref _FatturazioneModalita, value); }
        }

        /// <summary>
        /// Aggregated: the spese are owned by the year, and DeleteOnRemove deletes a spesa when it
        /// is taken out of the collection. The export builders and CalcolaImportiTracciatoCir
        /// filter these by used amount and type.
        /// </summary>
        [Aggregated, Association("AnnoDetrazione-SpesaDetrazione"), DeleteOnRemove]
        public XPCollection<SpesaDetrazione> Spese
        {
            get { return GetCollection<SpesaDetrazione>("Spese"); }
        }

        /// <summary>
        /// Prospects owned by the year, deleted when removed from the collection. Every calculation
        /// in this class starts from them.
        /// </summary>
        [Aggregated, Association("AnnoDetrazione-ProspettoDetrazione"), DeleteOnRemove]
        public XPCollection<ProspettoDetrazione> Prospetti
        {
            get { return GetCollection<ProspettoDetrazione>("Prospetti"); }
        }

        /// <summary>
        /// Ledgers owned by the year. Their ripartizioni feed the staleness check in
        /// CalcolaImportiTracciatoCir.
        /// </summary>
        [Aggregated, Association("AnnoDetrazione-MastroAnnoDetrazione"), DeleteOnRemove]
        public XPCollection<MastroAnnoDetrazione> Mastri
        {
            get { return GetCollection<MastroAnnoDetrazione>("Mastri"); }
        }

        /// <summary>
        /// CIR data owned by the year. DatoCir reads only its first element.
        /// </summary>
        [Aggregated, Association("AnnoDetrazione-AnnoDetrazioneDatiCir"), DeleteOnRemove]
        public XPCollection<AnnoDetrazioneDatiCir> DatiCir
        {
            get { return GetCollection<AnnoDetrazioneDatiCir>("DatiCir"); }
        }
        
        
        /// <summary>
        /// Fixed export folder name for these documents, whatever the year or the practice.
        /// </summary>
        public string GetCartellaEsportazione()
        {
            return "CessioneCreditoRiqualificazioneEnergetica";
        }

        /// <summary>
        /// File name made of the building's name, a fixed label and the year, with invalid
        /// file-name characters removed. No space goes between the label and the year. Pratica and
        /// its Condominio must be set.
        /// </summary>
        public string NomeFileConEstensione => string.Format("{0} - CessioneCreditoRiqualificazioneEnergetica{1}.pdf", Pratica.Condominio.Denominazione, Anno).SafeRemoveFileNameInvalidChars();
    }
}
