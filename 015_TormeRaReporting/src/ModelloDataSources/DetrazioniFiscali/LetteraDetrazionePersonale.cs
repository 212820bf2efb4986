/*
 * Builds the deduction certification letters for one year of a deduction practice, one letter per
 * resolved subject. GetLettere first attaches virtual reference subjects to the prospectuses, then
 * groups them by the subject each finally resolves to. For each group it fills expense rows per
 * unit and deduction type, then runs two passes over shared letter state:
 * CalcolaCoeffSpesaPerUnitaDetraibile fills SpeseTipologia, and AggiungiSpesaPerUnitaDetraibile
 * sets the deducted shares that the per-unit totals read. Beneficiaries come last, with their
 * discount and cession lists. FillMergeFields declares the merge fields the letter exposes, and
 * the int constructor builds a sample letter.
 */
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Reporting.ModelloDataSources;
using TormeRa.CoreUI.Logging;
using MoreLinq.Extensions;
using TormeRa.Common.Extensions;
using DevExpress.Xpo;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Spese;
using TormeRa.Dto;
using TormeRa.Model.Gestioni;

namespace TormeRa.Reporting.ModelloDataSources.DetrazioniFiscali
{
    /// <summary>
    /// Report data source for a single letter; instances come from GetLettere or from the sample
    /// constructor.
    /// </summary>
    public class LetteraDetrazionePersonale : CambiaDestinatarioDataSource, IModelloDataSource
    {
        /// <summary>
        /// Registers merge fields under parent. Condominium and recipients are complex fields;
        /// units, the three beneficiary lists and expenses per unit are collections; Anno,
        /// DataCertificazione and GestioniUtilizzate are plain fields. The three beneficiary
        /// collections share the BeneficiarioDetrazione field set, and the field names mirror the
        /// properties below.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio", "Condominio", MergeFieldType.Complex));
            new MergeFieldDefinition(parent, "Anno");
            MergeFieldDefinition DataCertificazione = new MergeFieldDefinition(parent, "DataCertificazione", "Data Certificazione");
            // Two-digit day, full month name and four-digit year.
            DataCertificazione.FormatExpression = "dd MMMM yyyy";
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Soggetto", "Soggetto", MergeFieldType.Complex));
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "DestinatarioOriginale", "Destinatario Originale", MergeFieldType.Complex));
            UnitaImmobiliare.FillMergeFields(new MergeFieldDefinition(parent, "Unita", "Unita", MergeFieldType.Collection));
            BeneficiarioDetrazione.FillMergeFields(new MergeFieldDefinition(parent, "Beneficiari", "Beneficiari", MergeFieldType.Collection));
            BeneficiarioDetrazione.FillMergeFields(new MergeFieldDefinition(parent, "BeneficiariSconto", "Beneficiari Sconto", MergeFieldType.Collection));
            BeneficiarioDetrazione.FillMergeFields(new MergeFieldDefinition(parent, "BeneficiariCessione", "Beneficiari Cessione", MergeFieldType.Collection));
            SpesePerUnita.FillMergeFields(new MergeFieldDefinition(parent, "SpeseUnita", "Spese per Unita", MergeFieldType.Collection));
            new MergeFieldDefinition(parent, "GestioniUtilizzate", "Gestioni utilizzate");
        }

        /// <summary>
        /// Follows ProspettoDestinazione recursively to the last prospectus of the chain, then
        /// takes that prospectus's virtual reference subject, else its beneficiary, else its
        /// subject. For a chain A → B → C, the key comes from C alone.
        /// </summary>
        private static Soggetto GetSoggettoProspetto(ProspettoDetrazione p)
        {
            if (p.ProspettoDestinazione != null)
            {
                return GetSoggettoProspetto(p.ProspettoDestinazione);
            }
            return p.SoggettoVirtualeRiferimentoSC ?? p.Beneficiario ?? p.Soggetto;
        }
		
        /// <summary>
        /// Returns one letter per resolved subject. prospettiVirtuali entries are matched to
        /// prospectuses by Id and only affect which virtual subject a prospectus refers to.
        /// </summary>
        public static Dictionary<Soggetto, LetteraDetrazionePersonale> GetLettere(Model.DetrazioniFiscali.AnnoDetrazione anno, List<ProspettoDetrazione> prospetti, List<DFProspettoDto> prospettiVirtuali)
        {
            // Comma-separated descriptions of every management in the practice; the same string
            // goes into each letter.
            string gestioniUtilizzate = anno.Pratica.Gestioni.Select(g => g.Gestione.DescrizioneLookup).Join(", ");
            // All unit owner records across the practice's managements, used later to link a
            // prospectus to the owners of its unit.
            List<IntestatarioUnitaImmobiliare> intestatariUnita =
                anno.Pratica.Gestioni.SelectMany(x => x.Gestione.Intestatari).ToList();
            // Every expense allocation detail from the deduction accounts of all the year's
            // ledgers.
            List<DettaglioRipartizione> ripartizioniSpesa =
                anno.Mastri.SelectMany(m => m.ContiDetrazione.SelectMany(c => c.Ripartizioni)).ToList();
            Dictionary<Soggetto, LetteraDetrazionePersonale> lettere = new Dictionary<Soggetto, LetteraDetrazionePersonale>();

			//Patch Prospetti virtuali
            List<ProspettoDetrazione> arrProspetti = new List<ProspettoDetrazione>();
            // For a prospectus with a matching virtual entry, SoggettoVirtualeRiferimentoSC
            // becomes the first allocation subject whose name, with spaces removed, equals the
            // first selected item (a name "X Y" matches key "XY"). It becomes null when no subject
            // matches. The passed prospectus objects are changed in place.
            foreach (ProspettoDetrazione prospetto in prospetti)
            {
                var p = prospettiVirtuali.FirstOrDefault(p1 => p1.Id == prospetto.Id);
                if (p != null)
                {
                    var soggettoDestinatarioKey = p.SoggettoVirtualeSelectedItems.FirstOrDefault();
                    var soggVirtRif = prospetto.Ripartizioni.Select(r => r.Intestatario.Soggetto).Where(s => s.Denominazione.SafeReplace(" ", "") == soggettoDestinatarioKey).FirstOrDefault();
                    prospetto.SoggettoVirtualeRiferimentoSC = soggVirtRif;
                }
                // Each prospectus is kept, whether or not it was patched.
                arrProspetti.Add(prospetto);
            }


            // Groups by the subject from GetSoggettoProspetto, so prospectuses that point to the
            // same final subject share a single letter.
            foreach (var pG in arrProspetti
                .GroupBy(p => GetSoggettoProspetto(p))
                .Select(pG => new {
                    Key = pG.Key,
                    Prospetti = pG.ToList()
                })
                .ToList())
            {
                LetteraDetrazionePersonale letteraDetrazione = new LetteraDetrazionePersonale();
                letteraDetrazione.Condominio = new Condominio(anno.Pratica.Condominio);
                letteraDetrazione.Pratica = new PraticaModelloDataSource(anno.Pratica);
                letteraDetrazione.Anno = anno.Anno;
                letteraDetrazione.DataCertificazione = anno.DataCertificazione;
                letteraDetrazione.GestioniUtilizzate = gestioniUtilizzate;

                var keySoggetto = pG.Key;
                // The distinct original subjects in the group. There can be several when
                // destination chains or a virtual subject merge prospectuses of different people.
                var listProspettiSoggetto = pG.Prospetti.Select(p => p.Soggetto).Distinct().ToList();
                letteraDetrazione.Soggetto = new DestinatarioComunicazione(keySoggetto);
                // Distinct units of the group, ordered by code.
                List<UnitaImmobiliare> depUnita = pG.Prospetti.Select(p => p.Unita)
                    .Distinct().OrderBy(x => x.Codice).Select(x => new UnitaImmobiliare(x))
                    .ToList();
                letteraDetrazione.Unita = depUnita;
                List<UnitaImmobiliare> unitaProp = letteraDetrazione.Unita;
                // If a letter already exists for this key, that letter is reused from here on and
                // receives these units; otherwise the new letter is registered under the key.
                if (lettere.ContainsKey(keySoggetto))
                {
                    lettere.TryGetValue(keySoggetto, out letteraDetrazione);
                    letteraDetrazione.Unita.AddRange(unitaProp);
                }
                else
                {
                    lettere.Add(keySoggetto, letteraDetrazione);
                }

                // Spese Per Unità
                foreach (var ss in anno.Spese.Where(s => s.ImportoUtilizzato != 0).Select(x => x.Spesa).Distinct().ToList()
                    .DistinctBy(x => x.Id))
                {
                    // For each used expense (nonzero used amount, distinct by Id), each management
                    // by start date, each deduction type except TIPO_99 and each prospectus in the
                    // group, the matching allocation rows are accumulated into one SpesePerUnita
                    // per unit and type.
                    foreach (var gd in anno.Pratica.Gestioni.OrderBy(x => x.Gestione.Inizio))
                    {
                        var tipologie = ss?.TipologiaDetrazioneList?.Where(x => x != TipologiaInterventoDetrazione.TIPO_99);
                        foreach (var tipologiaDetrazione in tipologie)
                        {
                            foreach (var p in pG.Prospetti)
                            {
                                // Owner records for the prospectus's unit in this management that
                                // carry a deduction quota for the prospectus subject.
                                var intProspetto = intestatariUnita.Where(x => x.UnitaImmobiliare.Id == p.Unita.Id
                                    && x.QuoteDetrazioneSoggetti.Any(qds => qds.Soggetto.Id == p.Soggetto.Id)
                                    && x.Gestione.Id == gd.Gestione.Id).ToList();
                                // Allocations of this expense (CodiceRiferimento holds the expense
                                // Id as a string) that belong to one of those owners and have the
                                // current type.
                                var ripSpese = ripartizioniSpesa.Where(r =>
                                    (ss.Id.ToString() == r.CodiceRiferimento)
                                    && intProspetto.Any(x => x.Id == r.Intestatario.Id)
                                    && ((int?)r.TipologiaDetrazione) == ((int)tipologiaDetrazione)).ToList();
                                // One row per unit and type. The percentage comes from the
                                // expense's first allocation of that type, or 0 when there is
                                // none.
                                var spesaU = letteraDetrazione.SpeseUnita.FirstOrDefault(x => x.IdUnita == p.Unita.Id && x.TipologiaDetrazione == tipologiaDetrazione);
                                if (spesaU == null)
                                {
                                    spesaU = new SpesePerUnita
                                    {
                                        IdUnita = p.Unita.Id,
                                        CodiceUnita = p.Unita.Codice,
                                        PercentualeDetrazione = ss.Ripartizioni?.FirstOrDefault(x => x.TipologiaDetrazione == tipologiaDetrazione)?.PercentualeDetrazione ?? 0,
                                        TipologiaDetrazione = tipologiaDetrazione
                                    };
                                    letteraDetrazione.SpeseUnita.Add(spesaU);
                                }


                                foreach (var ripSpesa in ripSpese)
                                {
                                    // questo giro avviene per ogni spesa percentualizzata rispetto alla quota di appartenenza del soggetto
                                    decimal baseSpesa = (ripSpesa.Importo * ripSpesa.Intestatario.GetQuotaSoggetto(anno.Anno, p.Soggetto.Id) / 100);
                                    // The quota is a percentage, so an allocation of 1,000 with a
                                    // subject quota of 50 adds 500.
                                    spesaU.TotaleSpese += baseSpesa;
                                    // Records each (subject, owner, allocation) only once. The
                                    // amount has already been added to TotaleSpese above, so a
                                    // repeat only logs a warning and creates no second entry.
                                    if (!spesaU.TotaleSpeseRipartizione.Any(r => r.Soggetto == p.Soggetto.Id && r.Intestatario == ripSpesa.Intestatario.Id && r.Ripartizione == ripSpesa.Id))
                                    {
                                        var totRipSpesa = new RipartizioneSpesePerUnita
                                        {
                                            Intestatario = ripSpesa.Intestatario.Id,
                                            Soggetto = p.Soggetto.Id,
                                            Ripartizione = ripSpesa.Id,
                                            Spesa = baseSpesa
                                        };
                                        spesaU.TotaleSpeseRipartizione.Add(totRipSpesa);
                                    }
                                    else
                                    {
                                        LogUI.TraceWarning(new Exception("Attenzione ai dati della stampa certificazione, potrebbero essere errati gli importi delle spese.\nVerificare il caso con l'assistenza."), "Stampa certificazioni");
                                    }

                                }
                            }
                        }
                    }
                }

                // calcola i coefficiente delle spese interavente percentualizzate

                foreach (var soggetto in listProspettiSoggetto)
                {
                    // First pass: for each original subject and each unit/type row, adds
                    // deductible amounts into SpeseTipologia. It must finish before the second
                    // pass, which divides by sums taken over all types of a subject.
                    foreach (var spesa in letteraDetrazione.SpeseUnita)
                    {
                        CalcolaCoeffSpesaPerUnitaDetraibile(letteraDetrazione, spesa, pG.Prospetti.Where(x => x.Unita.Id == spesa.IdUnita).ToList(), anno, soggetto);
                    }
                }

                // Second pass: sets QuotaDetratta on SpeseTipologia and SpeseUnita; the per-unit
                // loop below reads those values.
                foreach (var soggetto in listProspettiSoggetto)
                {
                    foreach (var spesa in letteraDetrazione.SpeseUnita)
                    {
                        AggiungiSpesaPerUnitaDetraibile(letteraDetrazione, spesa, pG.Prospetti.Where(x => x.Unita.Id == spesa.IdUnita).ToList(), anno, soggetto);
                    }
                }

                // Gruppi Spese per Unita
                foreach (var gruppoSpesePerUnita in letteraDetrazione.SpeseUnita.GroupBy(g => g.IdUnita))
                {
                    // Expense total for the unit across its types, and the same total with each
                    // type weighted by its deduction percentage.
                    decimal totaleSpeseUnita = gruppoSpesePerUnita.Sum(gsp => gsp.TotaleSpese);
                    decimal totaleSpesePercentualizzate = gruppoSpesePerUnita.Sum(gsp =>
                        (gsp.TotaleSpese * gsp.PercentualeDetrazione / 100));

                    // Payments, excluding supplier discount, from this group's prospectuses for
                    // the unit.
                    decimal totaleVersamentiUnita = pG.Prospetti.Where(ppp => ppp.Unita.Id == gruppoSpesePerUnita.Key).Sum(x => x.TotaleVersamentiCalcolatoNoSconto);
                    // Per unit, this is the ratio of payments made (excluding supplier discount)
                    // to total expenses. It is used to split the payments across deduction types
                    // in proportion to expense. For example, payments of 6,000 against expenses of
                    // 8,000 give 0.75, so a type with 2,000 of expense receives 1,500. If the
                    // expense is zero, the coefficient is zero.
                    decimal coeffDetrazioneVersamentiU = totaleSpeseUnita != 0 ? (totaleVersamentiUnita / totaleSpeseUnita) : 0;

                    // This is the share actually deducted over the expenses once each is scaled by
                    // its deduction percentage. For example, a deducted share of 3,000 against
                    // 4,000 of percentage-weighted expense gives 0.75. Each type's deductible
                    // amount below is expense × 0.75 × percentage / 100. If the weighted total is
                    // zero, the ratio is zero.
                    decimal quotaDetraibileSpesa = totaleSpesePercentualizzate != 0 ? gruppoSpesePerUnita.Sum(gsp => gsp.QuotaDetratta) / totaleSpesePercentualizzate : 0;

                    foreach (SpesePerUnita gsp in gruppoSpesePerUnita)
                    {
                        // Example: expense of 2,000, a ratio of 0.75 and a percentage of 50 give
                        // 750 deductible.
                        gsp.ImportoDetraibileVersato =
                        (
                            gsp.TotaleSpese
                            * quotaDetraibileSpesa
                            * gsp.PercentualeDetrazione / 100
                        );
                        gsp.ImportoVersamentoSuddiviso = gsp.TotaleSpese * coeffDetrazioneVersamentiU;
                    }
                }

                // Beneficiari
                foreach (var soggettoBeneficiario in listProspettiSoggetto)
                {
                    // One beneficiary per original subject, with expense, payment and deductible
                    // totals summed over that subject's prospectuses in the group.
                    BeneficiarioDetrazione beneficiario = new BeneficiarioDetrazione(soggettoBeneficiario);
                    var prospettoDetrazione = pG.Prospetti.Where(p => p.Soggetto.Id == soggettoBeneficiario.Id).ToList();
                    beneficiario.TotaleSpese = prospettoDetrazione.Sum(x => x.TotaleSpese);
                    beneficiario.TotaleVersamenti = prospettoDetrazione.Sum(x => x.TotaleVersamentiCalcolatoNoSconto);
                    beneficiario.QuotaDetraibile = prospettoDetrazione.Sum(x => x.QuotaDeducibile);

                    // Ceded quota: for each entry matching the beneficiary, each management quota
                    // weighs the cession amount by quota / (100 × number of quotas in that
                    // management). Two quotas of 50 each give 0.25 per key.
                    foreach (var soggetto in anno.GetDTSoggettoList(pG.Prospetti))
                    {
                        foreach (var prospetto in soggetto.Prospetti)
                        {
                            // The initial 1 is always replaced before it is used.
                            decimal coefficiente = 1;
                            if (soggetto.Soggetto.Id == soggettoBeneficiario.Id)
                            {
                                foreach (var gestione in prospetto.QuoteGestione)
                                {
                                    foreach (var gestioneQuotaDetrazione in gestione.Quote)
                                    {
                                        coefficiente = gestioneQuotaDetrazione.Value /
                                            ((100 * (decimal)gestione.Quote.Count()));
                                        beneficiario.QuotaCeduta += (prospetto.Prospetto.GetContributoCessioneImporto(gestioneQuotaDetrazione.Key) ?? 0) * coefficiente;
                                    }
                                }
                            }
                        }
                    }

                    // Whatever part of the deductible amount was not ceded.
                    beneficiario.QuotaNonCeduta = beneficiario.QuotaDetraibile - beneficiario.QuotaCeduta;
                    // A coefficient of 0 means unscaled: the discount helper turns it into 1, and
                    // the cession helper scales only when it is positive.
                    AggiungiBeneficiariSconto(prospettoDetrazione, letteraDetrazione, beneficiario, 0, anno.Pratica);
                    AggiungiBeneficiariCessione(prospettoDetrazione, letteraDetrazione, beneficiario, 0);
                    // Beneficiaries are merged by fiscal code, so an existing entry has its five
                    // totals increased. The discount and cession entries above are still appended
                    // separately.
                    if (letteraDetrazione.Beneficiari.Any(cf => cf.CodiceFiscale == beneficiario.CodiceFiscale))
                    {
                        letteraDetrazione.Beneficiari.FirstOrDefault(cf => cf.CodiceFiscale == beneficiario.CodiceFiscale).TotaleSpese += beneficiario.TotaleSpese;
                        letteraDetrazione.Beneficiari.FirstOrDefault(cf => cf.CodiceFiscale == beneficiario.CodiceFiscale).TotaleVersamenti += beneficiario.TotaleVersamenti;
                        letteraDetrazione.Beneficiari.FirstOrDefault(cf => cf.CodiceFiscale == beneficiario.CodiceFiscale).QuotaDetraibile += beneficiario.QuotaDetraibile;
                        letteraDetrazione.Beneficiari.FirstOrDefault(cf => cf.CodiceFiscale == beneficiario.CodiceFiscale).QuotaNonCeduta += beneficiario.QuotaNonCeduta;
                        letteraDetrazione.Beneficiari.FirstOrDefault(cf => cf.CodiceFiscale == beneficiario.CodiceFiscale).QuotaCeduta += beneficiario.QuotaCeduta;
                    }
                    else
                    {
                        letteraDetrazione.Beneficiari.Add(beneficiario);
                    }
                }

                // Sorts the lists for output after all the accumulation is done.
                letteraDetrazione.OrdinaElementi();
            }
            return lettere;
        }

        /// <summary>
        /// For each entry matching the subject, or, when the subject is virtual, any of its real
        /// subjects, finds or creates the SpeseTipologia row keyed by type and that entry's fiscal
        /// code. It then adds the row's deductible amount for the given subject, rounded half away
        /// from zero to cents (12.345 becomes 12.35).
        /// </summary>
        private static void CalcolaCoeffSpesaPerUnitaDetraibile(LetteraDetrazionePersonale c, SpesePerUnita spesaU, List<ProspettoDetrazione> prospetti, Model.DetrazioniFiscali.AnnoDetrazione anno, Soggetto soggetto)
        {
            foreach (var s in anno.GetDTSoggettoList(prospetti).Where(x => x.Soggetto.Id == soggetto.Id || (soggetto.Tipo == TipoSoggetto.Virtuale && soggetto.SoggettiReali.Any(y => y.Id == x.Soggetto.Id))))
            {
                decimal importoPratica = 0;
                foreach (var prospetto in s.Prospetti)
                {
                    foreach (var gestione in anno.Pratica.Gestioni)
                    {
                        importoPratica += prospetto.Prospetto.GetScontoPerTipologiaDetrazione(gestione.Gestione, spesaU.TipologiaDetrazione);
                    }
                }
                var spesaBeneficiario = c.SpeseTipologia.FirstOrDefault(x => x.TipoDetrazioneEnum == spesaU.TipologiaDetrazione && x.CodiceFiscale == s.Soggetto.CodiceFiscale);

                if (spesaBeneficiario == null)
                {
                    spesaBeneficiario = new SpesaPerTipologiaEBeneficiario
                    {
                        PercentualeDetrazione = spesaU.PercentualeDetrazione,
                        CodiceFiscale = s.Soggetto.CodiceFiscale,
                        Denominazione = s.Soggetto.Denominazione,
                        TipoDetrazioneEnum = spesaU.TipologiaDetrazione
                    };
                    c.SpeseTipologia.Add(spesaBeneficiario);
                }
                decimal importoDetraibileSoggetto = Math.Round(spesaU.ImportoDetraibileSoggetto(soggetto.Id), 2, MidpointRounding.AwayFromZero);
                spesaBeneficiario.ImportoDetraibile += importoDetraibileSoggetto;
            }
        }

        /// <summary>
        /// Deducted share per type = deductible amount minus the supplier discount for that type,
        /// capped at the scaled amount base2 and floored at zero. Example: deductible 1,000 and
        /// discount 200 give 800; with a factor of 0.5, base2 is 500, so 500 is added.
        /// </summary>
        private static void AggiungiSpesaPerUnitaDetraibile(LetteraDetrazionePersonale c, SpesePerUnita spesaU, List<ProspettoDetrazione> prospetti, Model.DetrazioniFiscali.AnnoDetrazione anno, Soggetto soggetto)
        {
            foreach (var s in anno.GetDTSoggettoList(prospetti).Where(x => x.Soggetto.Id == soggetto.Id || (soggetto.Tipo == TipoSoggetto.Virtuale && soggetto.SoggettiReali.Any(y => y.Id == x.Soggetto.Id))))
            {
                decimal importoPratica = 0;
                foreach (var prospetto in s.Prospetti)
                {
                    foreach (var gestione in anno.Pratica.Gestioni)
                    {
                        importoPratica += prospetto.Prospetto.GetScontoPerTipologiaDetrazione(gestione.Gestione, spesaU.TipologiaDetrazione);
                    }
                }
                // Expects the row created by the first pass for this type and fiscal code;
                // spesaSoggetto collects all of that subject's rows across types.
                var spesaBeneficiario = c.SpeseTipologia.FirstOrDefault(x => x.TipoDetrazioneEnum == spesaU.TipologiaDetrazione && x.CodiceFiscale == s.Soggetto.CodiceFiscale);
                var spesaSoggetto = c.SpeseTipologia.Where(x => x.CodiceFiscale == s.Soggetto.CodiceFiscale).ToList();
                // Discount summed over every management for this type, rounded to cents.
                var importoPraticaRidotto = Math.Round(importoPratica, 2, MidpointRounding.AwayFromZero);
                var differenzaImporto = spesaBeneficiario.ImportoDetraibile - importoPraticaRidotto;
                // Scaling factor equal to the subject's total deductible quota, rounded to cents,
                // divided by the sum of deductible amounts over all types for that subject. For
                // example, a quota of 5,000 against 10,000 deductible gives 0.5. The factor is
                // zero if the sum is zero.
                var sommaImportoDetraibile = spesaSoggetto.Sum(sp => sp.ImportoDetraibile);
                var quotaMassima = sommaImportoDetraibile != 0
                                        ? Math.Round(s.Prospetti.Sum(x => x.Prospetto.QuotaDeducibile), 2, MidpointRounding.AwayFromZero)
                                        / sommaImportoDetraibile
                                        : 0;
                // The row's deductible amount scaled by that factor, rounded to cents; this is the
                // upper bound for the difference.
                var base2 = Math.Round((spesaBeneficiario.ImportoDetraibile * quotaMassima), 2, MidpointRounding.AwayFromZero);

                if (differenzaImporto > base2)
                {
                    differenzaImporto = base2;
                }

                // A discount larger than the deductible amount yields zero, not a negative share.
                if (differenzaImporto < 0)
                {
                    differenzaImporto = 0;
                }

                // The same amount goes to the beneficiary's type row and to the unit row, so both
                // totals grow together.
                spesaBeneficiario.QuotaDetratta = spesaBeneficiario.QuotaDetratta + differenzaImporto;
                spesaU.QuotaDetratta += differenzaImporto;
            }
        }

        /// <summary>
        /// For the discount prospectuses, groups each discounted allocation by the supplier on its
        /// invoice and sums discount contribution × subject quota / 100. Each sum is added to
        /// QuotaSconto, and one entry is appended per supplier per prospectus.
        /// </summary>
        private static void AggiungiBeneficiariSconto(List<ProspettoDetrazione> prospettoDetrazione,
           LetteraDetrazionePersonale letteraDetrazione, BeneficiarioDetrazione beneficiario, decimal coefficiente,
           PraticaDetrazioneFiscale pratica)
        {
            List<ProspettoDetrazione> prospettiSconto = prospettoDetrazione.Where(x => x.Sconto == true).ToList();

            // Zero is read as "no scaling".
            if (coefficiente == 0)
            {
                coefficiente = 1;
            }

            // Invoices are queried through a unit of work opened for this call and disposed at its
            // end.
            using (UnitOfWork uow = new UnitOfWork())
            {
                if (prospettiSconto != null && prospettiSconto.Any())
                {
                    foreach (ProspettoDetrazione p in prospettiSconto)
                    {
                        List<DettaglioRipartizione> ripSpese = p.GetRipartizioniConSconto();

                        // Raggruppo le ripartizioni sconto in un dizionario dove il fornitore è la chiave
                        Dictionary<Fornitore, List<DettaglioRipartizione>> dicFornitoreFinale =
                            new Dictionary<Fornitore, List<DettaglioRipartizione>>();
                        foreach (DettaglioRipartizione r in ripSpese)
                        {
                            // CodiceRiferimento is parsed as a Guid, and Guid.Parse throws when it
                            // is not one. Allocations whose invoice expense is not found are
                            // skipped.
                            Guid spesaId = Guid.Parse(r.CodiceRiferimento);
                            var spesa = uow.Query<SpesaFattura>().FirstOrDefault(x => x.Id == spesaId);
                            if (spesa != null && spesa != null
                                )
                            {
                                if (dicFornitoreFinale.ContainsKey(spesa?.Fattura?.Fornitore))
                                {
                                    dicFornitoreFinale[spesa?.Fattura?.Fornitore].Add(r);
                                }
                                else
                                {
                                    dicFornitoreFinale[spesa?.Fattura?.Fornitore] =
                                        new List<DettaglioRipartizione> { r };
                                }
                            }
                        }

                        //prendo le ripartizioni dal dizionario e le sommo
                        foreach (var v in dicFornitoreFinale)
                        {
                            decimal tot = 0;
                            foreach (DettaglioRipartizione r in v.Value)
                            {
                                // Example: a discount contribution of 400 with a subject quota of
                                // 25 gives 100.
                                decimal importoRipSconto =
                                    r.ContributoScontoImporto.GetValueOrDefault() *
                                    r.Intestatario.GetQuotaSoggetto(p.Anno.Anno, p.Soggetto.Id) / 100;
                                tot += importoRipSconto * (coefficiente);
                            }

                            beneficiario.QuotaSconto += tot;

                            // The supplier's discount is listed as fully ceded, with nothing left
                            // un-ceded.
                            letteraDetrazione.BeneficiariSconto.Add(new BeneficiarioDetrazione
                            {
                                Denominazione = beneficiario.Denominazione,
                                CodiceFiscaleFornitore = v.Key.CodiceFiscale,
                                DenominazioneFornitore = v.Key.Denominazione,
                                QuotaCeduta = tot,
                                QuotaNonCeduta = 0
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Groups the cession prospectuses by cessionary fiscal code and name, and sums ceded and
        /// non-ceded amounts, treating a null as 0. The sums are scaled only when the coefficient
        /// is positive, and one entry is appended per cessionary.
        /// </summary>
        private static void AggiungiBeneficiariCessione(List<ProspettoDetrazione> prospettoDetrazione,
            LetteraDetrazionePersonale letteraDetrazione, BeneficiarioDetrazione beneficiario, decimal coefficiente)
        {
            List<ProspettoDetrazione> prospettiCessione = prospettoDetrazione.Where(x => x.CessioneCredito == true).ToList();
            if (prospettiCessione != null && prospettiCessione.Any())
            {
                foreach (var c in prospettiCessione.GroupBy(p => new { CodiceFiscaleCessionario = (p.CodiceFiscaleCessionario), DenominazioneCessionario = p.DenominazioneCessionario })
                    .Select(ps => new
                    {
                        CodiceFiscaleCessionario = ps.Key.CodiceFiscaleCessionario,
                        DenominazioneCessionario = ps.Key.DenominazioneCessionario,
                        Prospetti = ps.ToList()
                    }).ToList())
                {
                    decimal quotaCeduta = c.Prospetti.Sum(x => x.GetContributoCessioneImporto() ?? 0);
                    decimal quotaNonCeduta = c.Prospetti.Sum(x => x.ImportoNonCeduto ?? 0);
                    if (coefficiente > 0)
                    {
                        quotaCeduta = quotaCeduta * coefficiente;
                        quotaNonCeduta = quotaNonCeduta * coefficiente;
                    }
                    letteraDetrazione.BeneficiariCessione.Add(new BeneficiarioDetrazione
                    {
                        Denominazione = beneficiario.Denominazione,
                        CodiceFiscaleFornitore = c.CodiceFiscaleCessionario,
                        DenominazioneFornitore = c.DenominazioneCessionario,
                        QuotaCeduta = quotaCeduta,
                        QuotaNonCeduta = quotaNonCeduta
                    });
                }
            }
        }

        public PraticaModelloDataSource Pratica { get; set; }

        public Condominio Condominio { get; set; }

        public int Anno { get; set; }

        public DateTime DataCertificazione { get; set; }

        /// <summary>
        /// Starts empty so that GetLettere can append to it; the same applies to the other lists.
        /// </summary>
        public List<UnitaImmobiliare> Unita { get; set; } = new List<UnitaImmobiliare>();

        public List<BeneficiarioDetrazione> Beneficiari { get; set; } = new List<BeneficiarioDetrazione>();

        public List<SpesePerUnita> SpeseUnita { get; set; } = new List<SpesePerUnita>();

        public List<BeneficiarioDetrazione> BeneficiariSconto { get; set; } = new List<BeneficiarioDetrazione>();

        public List<BeneficiarioDetrazione> BeneficiariCessione { get; set; } = new List<BeneficiarioDetrazione>();

        public List<SpesaPerTipologiaEBeneficiario> SpeseTipologia { get; set; } = new List<SpesaPerTipologiaEBeneficiario>();

        /// <summary>
        /// Sum of the deducted shares over every type row, as set by the second pass.
        /// </summary>
        public decimal TotaleQuotaDetratta => SpeseTipologia.Sum(x => x.QuotaDetratta);

        public string GestioniUtilizzate { get; set; }

        /// <summary>
        /// Sorts units by code, expense rows by unit code then percentage, and the beneficiary
        /// lists by name.
        /// </summary>
        private void OrdinaElementi()
        {
            Unita = Unita.OrderBy(x => x.Codice).ToList();
            SpeseUnita = SpeseUnita.OrderBy(x => x.CodiceUnita).ThenBy(x => x.PercentualeDetrazione).ToList();
            Beneficiari = Beneficiari.OrderBy(x => x.Denominazione).ToList();
            BeneficiariSconto = BeneficiariSconto.OrderBy(x => x.Denominazione).ToList();
            BeneficiariCessione = BeneficiariCessione.OrderBy(x => x.Denominazione).ToList();
        }

        public LetteraDetrazionePersonale()
        {
        }

        /// <summary>
        /// Sample letter: previous year, today's date, and two units, two beneficiaries and two
        /// expense rows, with index passed to the sample parts.
        /// </summary>
        public LetteraDetrazionePersonale(int index)
        {
            Anno = DateTime.Today.Year - 1;
            DataCertificazione = DateTime.Today;
            Soggetto = new DestinatarioComunicazione(index);
            DestinatarioOriginale = new DestinatarioComunicazione(index);
            Condominio = new Condominio(index);
            Unita = new List<UnitaImmobiliare>();
            for (int i = 0; i < 2; i++)
            {
                Unita.Add(new UnitaImmobiliare(i));
            }
            Beneficiari = new List<BeneficiarioDetrazione>();
            for (int i = 0; i < 2; i++)
            {
                Beneficiari.Add(new BeneficiarioDetrazione(i));
            }
            SpeseUnita = new List<SpesePerUnita>();
            for (int i = 0; i < 2; i++)
            {
                SpeseUnita.Add(new SpesePerUnita(i));
            }
            GestioniUtilizzate = "Gestione 1, Gestione 2";
        }
    }
}
