/*
 * Builds the data sources for per-subject letters for one AnnoDetrazione. GetLettere groups the
 * ProspettoDetrazione records by the subject reached through their ProspettoDestinazione chain. It
 * then creates a letter per Soggetto, or merges into one already in the result dictionary. Each
 * letter gets its units, per-unit expense totals by TipologiaInterventoDetrazione, beneficiary
 * amounts, sconto entries and cessione entries. For each letter, SpeseUnita must be complete
 * before AggiungiSpesaPerUnitaDetraibile fills SpeseTipologia, and OrdinaElementi runs after all
 * additions. FillMergeFields declares to templates the same properties that GetLettere fills.
 */
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Model.Spese;
using DevExpress.Xpo;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;

namespace TormeRa.Reporting.ModelloDataSources.DetrazioniFiscaliObsoleto
{
    /// <summary>
    /// Template data source for one letter; real instances come from GetLettere, sample ones from
    /// the index constructor for previews.
    /// </summary>
    public class LetteraDetrazionePersonale: CambiaDestinatarioDataSource, IModelloDataSource
    {

        /// <summary>
        /// Registers one MergeFieldDefinition under parent per exposed property; complex and
        /// collection properties hand their child definition to the nested type's own
        /// FillMergeFields, so the field tree mirrors the object graph read at merge time.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            Condominio.FillMergeFields(new MergeFieldDefinition(parent, nameof(Condominio), "Condominio", MergeFieldType.Complex));
            new MergeFieldDefinition(parent, nameof(Anno), "Anno");
            // The format renders the date as day, full month name and four-digit year, following
            // the current culture.
            MergeFieldDefinition dataCert = new MergeFieldDefinition(parent, nameof(DataCertificazione), "Data Certificazione") { FormatExpression = "dd MMMM yyyy" };
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, nameof(Soggetto), "Soggetto", MergeFieldType.Complex));
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, nameof(DestinatarioOriginale), "Destinatario Originale", MergeFieldType.Complex));
            // The collections are marked MergeFieldType.Collection so each list element repeats
            // its sub-fields in the template.
            UnitaImmobiliare.FillMergeFields(new MergeFieldDefinition(parent, nameof(Unita), "Unita", MergeFieldType.Collection));
            BeneficiarioDetrazione.FillMergeFields(new MergeFieldDefinition(parent, nameof(Beneficiari), "Beneficiari", MergeFieldType.Collection));
            BeneficiarioDetrazione.FillMergeFields(new MergeFieldDefinition(parent, nameof(BeneficiariSconto), "Beneficiari Sconto", MergeFieldType.Collection));
            BeneficiarioDetrazione.FillMergeFields(new MergeFieldDefinition(parent, nameof(BeneficiariCessione), "Beneficiari Cessione", MergeFieldType.Collection));
            SpesePerUnita.FillMergeFields(new MergeFieldDefinition(parent, nameof(SpeseUnita), "Spese per Unita", MergeFieldType.Collection));
        }

        /// <summary>
        /// Follows ProspettoDestinazione recursively to the last prospetto in the chain, then takes
        /// its Beneficiario, falling back to its Soggetto. Example: p1 points to p2, which has no
        /// destination, so the result is p2.Beneficiario, or p2.Soggetto if that is null.
        /// </summary>
        private static Soggetto GetSoggettoProspetto(ProspettoDetrazione p)
        {
            return p.ProspettoDestinazione != null ? GetSoggettoProspetto(p.ProspettoDestinazione) : p.Beneficiario ?? p.Soggetto;
        }

        /// <summary>
        /// Returns letters keyed by Soggetto. A real subject, or a virtual one when
        /// cfgUnicaPerVirtuali is true, gets one letter for its group. Otherwise each real subject
        /// of a virtual subject gets its own letter. A key that is met again merges into the
        /// existing letter instead of replacing it.
        /// </summary>
        public static Dictionary<Soggetto, LetteraDetrazionePersonale> GetLettere(AnnoDetrazione anno, List<ProspettoDetrazione> prospetti, bool cfgUnicaPerVirtuali)
        {
            // Flattens the intestatari of every gestione of the pratica. Later filters match them
            // to a prospetto by unit id, subject id and, in the real-subject path, gestione id.
            List<IntestatarioUnitaImmobiliare> intestatari =
                anno.Pratica.Gestioni.SelectMany(x => x.Gestione.Intestatari).ToList();

            // All ripartition rows of every deduction account; they are later tied to a spesa by
            // comparing the spesa's Id string with CodiceRiferimento.
            List<DettaglioRipartizione> ripartizioni = anno.Mastri
                .SelectMany(m => m.ContiDetrazione.SelectMany(c => c.Ripartizioni)).ToList();

            Dictionary<Soggetto, LetteraDetrazionePersonale> lettere =
                new Dictionary<Soggetto, LetteraDetrazionePersonale>();

            // Grouping on the chain-resolved subject means a prospetto redirected to another one
            // counts toward the destination's beneficiary, not its own Soggetto.
            var RaggroupBySogg = prospetti
                .GroupBy(p => GetSoggettoProspetto(p))
                .Select(pG => new {Soggetto = pG.Key, Prospetti = pG.ToList()}).ToList();
            foreach (var r in RaggroupBySogg)
            {
                // Group totals used as the denominators that split spese, versamenti and
                // detraibile among real subjects in the virtual-subject paths.
                var totSpese = r.Prospetti.Sum(x => x.TotaleSpese);
                var totVersamenti = r.Prospetti.Sum(x => x.TotaleVersamentiCalcolatoNoSconto);
                var totDetraibile = r.Prospetti.Sum(x => x.QuotaDeducibile);

                LetteraDetrazionePersonale lettera;
                // True for real subjects and, when cfgUnicaPerVirtuali is set, for virtual ones: a
                // single letter addressed to the group subject. Otherwise the else branch writes
                // one letter per real subject.
                if (r.Soggetto.Tipo == TipoSoggetto.Reale || cfgUnicaPerVirtuali)
                {
                    // A fresh letter is built even when the key already exists, because its Unita
                    // list is what gets appended to the existing letter.
                    lettera = new LetteraDetrazionePersonale
                    {
                        Condominio = new Condominio(anno.Pratica.Condominio),
                        Pratica = new PraticaModelloDataSource(anno.Pratica),
                        Anno = anno.Anno,
                        DataCertificazione = anno.DataCertificazione,
                        Soggetto = new DestinatarioComunicazione(r.Soggetto),

                        //unita
                        Unita = r.Prospetti.Select(x => x.Unita).Distinct().OrderBy(x => x.Codice)
                            .Select(x => new UnitaImmobiliare(x)).ToList()
                    };

                    // Keeps the units built above; if the key is already present, lettera is
                    // switched to the stored letter and only these units carry over.
                    var unita = lettera.Unita;
                    if (lettere.ContainsKey(r.Soggetto))
                    {
                        lettere.TryGetValue(r.Soggetto, out lettera);
                        lettera.Unita.AddRange(unita);
                    }
                    else
                    {
                        lettere.Add(r.Soggetto, lettera);
                    }

                    // Real subject: the whole group belongs to this one subject, so ripartition
                    // amounts are added without any scaling coefficient.
                    if (r.Soggetto.Tipo == TipoSoggetto.Reale)
                    {
                        //RIPARTIZIONE
                        foreach (Spesa spt in anno.Spese.Select(x => x.Spesa).DistinctBy(x=>x.Id)) 
                        {
                            // Walking gestioni in start order and filtering intestatari by
                            // gestione keeps each ripartition row tied to the gestione it was
                            // booked in.
                            foreach (GestioneDetrazione gd in anno.Pratica.Gestioni.OrderBy(x => x.Gestione.Inizio))
                            {

                                // The default tipologia is skipped. A ripartition with a null
                                // tipologia is compared as default below, so it never matches any
                                // pass.
                                foreach (TipologiaInterventoDetrazione tipologiaDetrazione in spt?.TipologiaDetrazioneList?.Where(x =>
                                             x != default(TipologiaInterventoDetrazione)))
                                {
                                    foreach (ProspettoDetrazione p in r.Prospetti)
                                    {
                                        // Uses the prospetto's own Soggetto, not the group key,
                                        // because the intestatario rows belong to the subject
                                        // named on the prospetto.
                                        var intProspetto = intestatari
                                            .Where(x =>
                                                x.UnitaImmobiliare.Id == p.Unita.Id &&
                                                x.Soggetto.Id == p.Soggetto.Id &&
                                                x.Gestione.Id == gd.Gestione.Id)
                                            .ToList();

                                        // Rows must match the spesa by id string, belong to one of
                                        // the matched intestatari, and carry the same tipologia
                                        // (compared as int).
                                        var ripartizioniF = ripartizioni.Where(rip =>
                                                spt.Id.ToString() == rip.CodiceRiferimento &&
                                                intProspetto.Any(x => x.Id == rip.Intestatario.Id) &&
                                                ((int)(rip.TipologiaDetrazione ?? default(TipologiaInterventoDetrazione))) ==
                                                ((int)tipologiaDetrazione))
                                            .ToList();

                                        // Entries are unique per unit id and tipologia; the first
                                        // hit creates the entry, and later spese and gestioni add
                                        // to it.
                                        SpesePerUnita spesaU = lettera.SpeseUnita.FirstOrDefault(x => x.IdUnita == p.Unita.Id &&
                                            x.TipologiaDetrazione == tipologiaDetrazione);

                                        if (spesaU == null)
                                        {
                                            // PercentualeDetrazione comes from the first
                                            // ripartition of this spesa with the same tipologia,
                                            // or 0 when there is none.
                                            spesaU = new SpesePerUnita
                                            {
                                                IdUnita = p.Unita.Id,
                                                CodiceUnita = p.Unita.Codice,
                                                PercentualeDetrazione =
                                                    spt?.Ripartizioni?.FirstOrDefault(x => x.TipologiaDetrazione == tipologiaDetrazione)
                                                        ?.PercentualeDetrazione ?? 0,
                                                TipologiaDetrazione = tipologiaDetrazione
                                            };
                                            lettera.SpeseUnita.Add(spesaU);
                                        }

                                        spesaU.TotaleSpese += ripartizioniF.Sum(x => x.Importo);
                                    }
                                }
                            }
                        }

                        // Runs after every SpesePerUnita exists, including entries already on a
                        // merged letter, so the tipologia and beneficiary amounts see final
                        // totals.
                        foreach (SpesePerUnita spesa in lettera.SpeseUnita)
                        {
                            AggiungiSpesaPerUnitaDetraibile(lettera, spesa, r.Prospetti.Where(x => x.Unita.Id == spesa.IdUnita).ToList(),
                                anno, r.Soggetto);
                        }

                        //beneficiario
                        BeneficiarioDetrazione beneficiario = new BeneficiarioDetrazione(r.Soggetto)
                        {
                            TotaleSpese = r.Prospetti.Sum(x => x.TotaleSpese),
                            TotaleVersamenti = r.Prospetti.Sum(x => x.TotaleVersamentiCalcolatoNoSconto),
                            QuotaDetraibile = r.Prospetti.Sum(x => x.QuotaDeducibile)
                        };


                        // Computes the ceded part for this subject. Each DT prospetto that belongs
                        // to it counts, and so does one whose subject is virtual when
                        // cfgUnicaPerVirtuali is set. Each adds its ContributoCessioneImporto
                        // scaled by the average gestione quota.
                        foreach (DTSoggetto soggetti in anno.GetDTSoggettoList(r.Prospetti))
                        {
                            foreach (DTProspetto prospetto in soggetti.Prospetti)
                            {
                                decimal coefficiente = 1;
                                if ((soggetti.Soggetto.Id == r.Soggetto.Id) || (soggetti.Soggetto.Tipo == TipoSoggetto.Virtuale & cfgUnicaPerVirtuali))
                                {
                                    // Average quota as a fraction. Example: quotas 50 and 100 give
                                    // 150 / (100 × 2) = 0.75, so a cessione of 1000 adds 750.
                                    coefficiente = prospetto.QuoteGestione.Sum(y => y.Quota) / (100m * prospetto.QuoteGestione.Count());
                                    beneficiario.QuotaCeduta += (prospetto.Prospetto.ContributoCessioneImporto ?? 0) * coefficiente;
                                }
                            }
                        }
                        // Whatever part of QuotaDetraibile was not ceded.
                        beneficiario.QuotaNonCeduta = beneficiario.QuotaDetraibile - beneficiario.QuotaCeduta;

                        // Coefficient 0 means unscaled: the sconto method treats 0 as 1, and the
                        // cessione method scales only when the coefficient is above 0.
                        AggiungiBeneficiariSconto(r.Prospetti, lettera, beneficiario, 0, anno.Pratica);
                        AggiungiBeneficiariCessione(r.Prospetti, lettera, beneficiario, 0);

                        // Beneficiaries are unique by CodiceFiscale on a letter. On a merge, five
                        // amounts are added into the first match: TotaleSpese, TotaleVersamenti,
                        // QuotaDetraibile, QuotaNonCeduta and QuotaCeduta.
                        if (lettera.Beneficiari.Where(cf => cf.CodiceFiscale == beneficiario.CodiceFiscale).Any())
                        {
                            lettera.Beneficiari.Where(cf => cf.CodiceFiscale == beneficiario.CodiceFiscale)
                                .FirstOrDefault().TotaleSpese += beneficiario.TotaleSpese;
                            lettera.Beneficiari.Where(cf => cf.CodiceFiscale == beneficiario.CodiceFiscale)
                                .FirstOrDefault().TotaleVersamenti += beneficiario.TotaleVersamenti;
                            lettera.Beneficiari.Where(cf => cf.CodiceFiscale == beneficiario.CodiceFiscale)
                                .FirstOrDefault().QuotaDetraibile += beneficiario.QuotaDetraibile;
                            lettera.Beneficiari.Where(cf => cf.CodiceFiscale == beneficiario.CodiceFiscale)
                                .FirstOrDefault().QuotaNonCeduta += beneficiario.QuotaNonCeduta;
                            lettera.Beneficiari.Where(cf => cf.CodiceFiscale == beneficiario.CodiceFiscale)
                                .FirstOrDefault().QuotaCeduta += beneficiario.QuotaCeduta;
                        }
                        else
                        {
                            lettera.Beneficiari.Add(beneficiario);
                        }
                    }
                    else //SOGGETTO VIRTUALE
                    {
                        //unica lettera
                        foreach (Soggetto sr in r.Soggetto.SoggettiReali)
                        {
                            //beneficiario
                            BeneficiarioDetrazione beneficiario = new BeneficiarioDetrazione(sr);

                            //spese
                            decimal coefficiente = 0;
                            // Added before its totals are computed; the same object is filled in
                            // place by the loops below and rescaled at the end of the branch.
                            lettera.Beneficiari.Add(beneficiario);
                            foreach (var p in r.Prospetti)
                            {
                                List<IntestatarioUnitaImmobiliare> intProspetto;
                                // For a redirected prospetto, the intestatari are looked up under
                                // the group's virtual subject, since the prospetto's own Soggetto
                                // is not the one holding the unit.
                                if (p.ProspettoDestinazione != null)
                                {
                                    intProspetto = intestatari.Where(x =>
                                        x.UnitaImmobiliare.Id == p.Unita.Id &&
                                        x.Soggetto.Id == r.Soggetto.Id).ToList(); //caso particolarissimo per i virtuali
                                }
                                else
                                {
                                    intProspetto = intestatari.Where(x =>
                                        x.UnitaImmobiliare.Id == p.Unita.Id &&
                                        x.Soggetto.Id == p.Soggetto.Id).ToList();
                                }

                                // First throws if no intestatario matched the prospetto, so each
                                // prospetto needs at least one. The earliest one stands in for
                                // gestioni where the subject has no row.
                                var gestioneRiferimento = intProspetto.OrderBy(x => x.Gestione.Inizio)
                                    .First();
                                foreach (GestioneDetrazione gd in anno.Pratica.Gestioni.OrderBy(x => x.Gestione.Inizio))
                                {

                                    decimal quota = 0;
                                    IntestatarioUnitaImmobiliare intestatario = intProspetto.FirstOrDefault(x => x.Gestione.Id == gd.Gestione.Id)
                                                                                ?? gestioneRiferimento;

                                    var soggettiReali = intestatario?.QuoteSoggettiReali
                                        .Where(x => x.Soggetto.Id == sr.Id).ToList();

                                    // Sum of the quotas held by the virtual subject's real
                                    // subjects on this intestatario; this is the base for the
                                    // percentage below.
                                    decimal sommaQuote = intestatario?.QuoteSoggettiReali.Where(x => r.Soggetto.SoggettiReali.Any(y => y.Id == x.Soggetto.Id))
                                        .Sum(x => x.Quota) ?? 0;
                                    // Proportional split: with this real subject at 30 and the
                                    // others at 70, quota = 30 / 100 × 100 = 30.
                                    if (soggettiReali != null && sommaQuote!=0)
                                    {
                                        quota = (soggettiReali.Where(x => x.Soggetto.Id == sr.Id)
                                            .Sum(x => x.Quota) / sommaQuote) * 100m;
                                    }
                                    else
                                    {
                                        // Fallback when the quotas sum to 0: an even split, 100 /
                                        // number of real subjects, times the rows found for this
                                        // subject. With 4 real subjects and one row, that gives
                                        // 25.
                                        quota = (100m / r.Soggetto.SoggettiReali.Count) * soggettiReali.Count;
                                    }

                                    // Adds this subject's percentage of the prospetto's spese for
                                    // the gestione. Example: 1000 at quota 30 adds 300.
                                    beneficiario.TotaleSpese += p.GetSpeseGestione(gd.Gestione) * quota / 100m;


                                }
                            }

                            // Share of the group's spese. Example: 300 / 1200 = 0.25. It stays 0
                            // when the group has no spese, and the helpers then treat it as
                            // unscaled.
                            if (totSpese != 0)
                            {
                                coefficiente = beneficiario.TotaleSpese / totSpese;
                            }

                            //spese per unità
                            List<SpesePerUnita> spesaUnita = new List<SpesePerUnita>();
                            foreach (Spesa spt in anno.Spese.Select(x => x.Spesa).DistinctBy(x => x.Id))
                            {
                                foreach (TipologiaInterventoDetrazione tipologiaDetrazione in spt?.TipologiaDetrazioneList?.Where(x =>
                                             x != default(TipologiaInterventoDetrazione)))
                                {
                                    foreach (ProspettoDetrazione p in r.Prospetti)
                                    {
                                        // Unlike the real-subject path, there is no gestione
                                        // filter here, so rows from all gestioni are taken at
                                        // once.
                                        var intProspetto = intestatari
                                            .Where(x =>
                                                x.UnitaImmobiliare.Id == p.Unita.Id &&
                                                x.Soggetto.Id == p.Soggetto.Id)
                                            .ToList();

                                        var ripartizioniF = ripartizioni.Where(rip =>
                                                spt.Id.ToString() == rip.CodiceRiferimento &&
                                                intProspetto.Any(x => x.Id == rip.Intestatario.Id) &&
                                                ((int)(rip.TipologiaDetrazione ?? default(TipologiaInterventoDetrazione))) ==
                                                ((int)tipologiaDetrazione))
                                            .ToList();

                                        SpesePerUnita spesaU = spesaUnita.FirstOrDefault(x => x.IdUnita == p.Unita.Id &&
                                            x.TipologiaDetrazione == tipologiaDetrazione);

                                        if (spesaU == null)
                                        {
                                            spesaU = new SpesePerUnita
                                            {
                                                IdUnita = p.Unita.Id,
                                                CodiceUnita = p.Unita.Codice,
                                                PercentualeDetrazione =
                                                    spt?.Ripartizioni?.FirstOrDefault(x => x.TipologiaDetrazione == tipologiaDetrazione)
                                                        ?.PercentualeDetrazione ?? 0,
                                                TipologiaDetrazione = tipologiaDetrazione
                                            };
                                            spesaUnita.Add(spesaU);
                                        }

                                        // Each ripartition amount is scaled by this subject's
                                        // share. Example: 800 at coefficient 0.25 adds 200.
                                        spesaU.TotaleSpese +=
                                            ripartizioniF.Sum(x =>
                                                x.Importo * coefficiente);
                                    }
                                }
                            }

                            foreach (SpesePerUnita spesa in spesaUnita)
                            {
                                AggiungiSpesaPerUnitaDetraibile(lettera, spesa, r.Prospetti.Where(x => x.Unita.Id == spesa.IdUnita).ToList(), anno, sr);
                            }
                            
                            
                            AggiungiBeneficiariSconto(r.Prospetti, lettera, beneficiario, coefficiente, anno.Pratica);
                            AggiungiBeneficiariCessione(r.Prospetti, lettera, beneficiario, coefficiente);
                            
                            
                            // Folds this subject's per-unit totals into the shared letter under
                            // the same unit and tipologia key. With coefficients summing to 1, the
                            // letter shows the full amount.
                            foreach (var spesaTemp in spesaUnita)
                            {
                                SpesePerUnita sp = lettera.SpeseUnita.FirstOrDefault(x => x.IdUnita == spesaTemp.IdUnita
                                                                                          && x.TipologiaDetrazione == spesaTemp.TipologiaDetrazione);

                                if (sp == null)
                                {
                                    sp = new SpesePerUnita()
                                    {
                                        IdUnita = spesaTemp.IdUnita,
                                        CodiceUnita = spesaTemp.CodiceUnita,
                                        PercentualeDetrazione = spesaTemp.PercentualeDetrazione,
                                        TipologiaDetrazione = spesaTemp.TipologiaDetrazione
                                    };
                                    lettera.SpeseUnita.Add(sp);
                                }

                                sp.TotaleSpese += spesaTemp.TotaleSpese;

                            }
                        }


                        // After every real subject is done, each beneficiary on the letter gets
                        // versamenti and detraibile in proportion to its spese. Example:
                        // versamenti 800, spese 300 of 1200, gives 200.
                        if (totSpese != 0)
                        {
                            foreach (var soggettoReale in lettera.Beneficiari)
                            {
                                soggettoReale.TotaleVersamenti = totVersamenti * soggettoReale.TotaleSpese / totSpese;
                                soggettoReale.QuotaDetraibile = totDetraibile * soggettoReale.TotaleSpese / totSpese;
                            }
                        }
                    }

                    // Last step for this letter, so the template reads units, expenses and
                    // beneficiaries in sorted order even after a merge.
                    lettera.OrdinaElementi();
                }
                else //soggetto reale
                {
                    // One letter per real subject of the virtual subject, keyed by that real
                    // subject. Two virtual groups sharing a real subject therefore end up in the
                    // same letter.
                    foreach (Soggetto sr in r.Soggetto.SoggettiReali)
                    {
                        lettera = new LetteraDetrazionePersonale
                        {
                            Condominio = new Condominio(anno.Pratica.Condominio),
                            Pratica = new PraticaModelloDataSource(anno.Pratica),
                            Anno = anno.Anno,
                            DataCertificazione = anno.DataCertificazione,
                            Soggetto = new DestinatarioComunicazione(sr),
                            Unita = r.Prospetti.Select(x => x.Unita).Distinct().OrderBy(x => x.Codice)
                                .Select(x => new UnitaImmobiliare(x)).ToList()
                        };

                        var unita = lettera.Unita;
                        if (lettere.ContainsKey(sr))
                        {
                            lettere.TryGetValue(sr, out lettera);
                            lettera.Unita.AddRange(unita);
                        }
                        else
                        {
                            lettere.Add(sr, lettera);
                        }

                        BeneficiarioDetrazione pB = new BeneficiarioDetrazione(sr);

                        // Same quota computation as the shared-letter path: the real subject's
                        // percentage of each prospetto's spese, gestione by gestione.
                        foreach (var p in r.Prospetti)
                        {
                            List<IntestatarioUnitaImmobiliare> intProspetto;
                            if (p.ProspettoDestinazione != null)
                            {
                                intProspetto = intestatari.Where(x =>
                                    x.UnitaImmobiliare.Id == p.Unita.Id &&
                                    x.Soggetto.Id == r.Soggetto.Id).ToList();
                            }
                            else
                            {
                                intProspetto = intestatari.Where(x =>
                                    x.UnitaImmobiliare.Id == p.Unita.Id &&
                                    x.Soggetto.Id == p.Soggetto.Id).ToList();
                            }

                            var gestioneRiferimento = intProspetto.OrderBy(x=>x.Gestione.Inizio)
                                .First();
                            
                            foreach (GestioneDetrazione gd in anno.Pratica.Gestioni.OrderBy(x => x.Gestione.Inizio))
                            {
                                
                                decimal quota = 0;
                                var intestatario = intProspetto.FirstOrDefault(x => x.Gestione.Id == gd.Gestione.Id) 
                                                   ?? gestioneRiferimento;

                                var soggettiReali = intestatario?.QuoteSoggettiReali
                                    .Where(x => x.Soggetto.Id == sr.Id).ToList();

                                decimal sommaQuote = intestatario?.QuoteSoggettiReali.Where(x => r.Soggetto.SoggettiReali.Any(y => y.Id == x.Soggetto.Id))
                                    .Sum(x => x.Quota) ?? 0;
                                
                                if (soggettiReali != null && sommaQuote!=0)
                                {
                                    quota = (soggettiReali.Where(x => x.Soggetto.Id == sr.Id)
                                        .Sum(x => x.Quota) / sommaQuote) * 100m;
                                }
                                else
                                {
                                    quota = (100m / r.Soggetto.SoggettiReali.Count) * soggettiReali.Count;
                                }

                                pB.TotaleSpese += p.GetSpeseGestione(gd.Gestione) * quota / 100m;
                            }
                        }

                        // The real subject's share of the group's spese scales versamenti,
                        // detraibile and ceded amounts. When totSpese is 0, those totals are left
                        // unset and the coefficient stays 0.
                        decimal coefficiente = 0;
                        if (totSpese != 0)
                        {
                            coefficiente = pB.TotaleSpese / totSpese;
                            pB.TotaleVersamenti = totVersamenti * coefficiente;
                            pB.QuotaDetraibile = totDetraibile * coefficiente; 
                            // Ceded part: the group's ContributoCessioneImporto sum, with null
                            // counted as 0, times the share. Example: 2000 × 0.25 = 500.
                            pB.QuotaCeduta = r.Prospetti.Sum(x=>x.ContributoCessioneImporto??0) * coefficiente;
                            pB.QuotaNonCeduta = pB.QuotaDetraibile - pB.QuotaCeduta;
                        }

                        // Per-unit totals go straight into this letter's SpeseUnita, scaled by the
                        // share, because the letter belongs to this real subject alone.
                        foreach (Spesa spt in anno.Spese.Select(x => x.Spesa).DistinctBy(x => x.Id))
                        {
                            foreach (TipologiaInterventoDetrazione tipologiaDetrazione in spt?.TipologiaDetrazioneList?.Where(x =>
                                         x != default(TipologiaInterventoDetrazione)))
                            {
                                foreach (ProspettoDetrazione p in r.Prospetti)
                                {
                                    List<IntestatarioUnitaImmobiliare> intProspetto = intestatari
                                            .Where(x =>
                                                x.UnitaImmobiliare.Id == p.Unita.Id &&
                                                x.Soggetto.Id == p.Soggetto.Id)
                                            .ToList()
                                        ;

                                    List<DettaglioRipartizione> ripartizioniF = ripartizioni.Where(rip =>
                                            spt.Id.ToString() == rip.CodiceRiferimento &&
                                            intProspetto.Any(x => x.Id == rip.Intestatario.Id) &&
                                            ((int)(rip.TipologiaDetrazione ?? default(TipologiaInterventoDetrazione))) ==
                                            ((int)tipologiaDetrazione))
                                        .ToList();

                                    SpesePerUnita spesaU = lettera.SpeseUnita.FirstOrDefault(x => x.IdUnita == p.Unita.Id &&
                                        x.TipologiaDetrazione == tipologiaDetrazione);

                                    if (spesaU == null)
                                    {
                                        spesaU = new SpesePerUnita
                                        {
                                            IdUnita = p.Unita.Id,
                                            CodiceUnita = p.Unita.Codice,
                                            PercentualeDetrazione =
                                                spt?.Ripartizioni?.FirstOrDefault(x =>
                                                        x.TipologiaDetrazione == tipologiaDetrazione)
                                                    ?.PercentualeDetrazione ?? 0,
                                            TipologiaDetrazione = tipologiaDetrazione
                                        };
                                        lettera.SpeseUnita.Add(spesaU);
                                    }

                                    spesaU.TotaleSpese += ripartizioniF.Sum(x => x.Importo * coefficiente);
                                }
                            }
                        }

                        foreach (SpesePerUnita spesa in lettera.SpeseUnita)
                        {
                            AggiungiSpesaPerUnitaDetraibile(lettera, spesa, r.Prospetti.Where(x => x.Unita.Id == spesa.IdUnita).ToList(), anno, sr);
                        }
                        
                        // With a zero coefficient both helpers record full amounts, as in the
                        // real-subject path.
                        AggiungiBeneficiariSconto(r.Prospetti, lettera, pB, coefficiente, anno.Pratica);
                        AggiungiBeneficiariCessione(r.Prospetti, lettera, pB, coefficiente);

                        // Same CodiceFiscale merge as the real-subject path, so a real subject
                        // reached from several groups keeps one summed beneficiary.
                        if (lettera.Beneficiari.Where(cf => cf.CodiceFiscale == pB.CodiceFiscale).Any())
                        {
                            lettera.Beneficiari.Where(cf => cf.CodiceFiscale == pB.CodiceFiscale)
                                .FirstOrDefault().TotaleSpese += pB.TotaleSpese;
                            lettera.Beneficiari.Where(cf => cf.CodiceFiscale == pB.CodiceFiscale)
                                .FirstOrDefault().TotaleVersamenti += pB.TotaleVersamenti;
                            lettera.Beneficiari.Where(cf => cf.CodiceFiscale == pB.CodiceFiscale)
                                .FirstOrDefault().QuotaDetraibile += pB.QuotaDetraibile;
                            lettera.Beneficiari.Where(cf => cf.CodiceFiscale == pB.CodiceFiscale)
                                .FirstOrDefault().QuotaNonCeduta += pB.QuotaNonCeduta;
                            lettera.Beneficiari.Where(cf => cf.CodiceFiscale == pB.CodiceFiscale)
                                .FirstOrDefault().QuotaCeduta += pB.QuotaCeduta;
                        }
                        else
                        {
                            lettera.Beneficiari.Add(pB);
                        }

                        lettera.OrdinaElementi();
                    }
                }
            }

            return lettere;
        }

        /// <summary>
        /// Fills SpeseTipologia for spesaU's tipologia, one row per beneficiary CodiceFiscale. It
        /// takes the DT subjects of the given prospetti that are soggetto itself or, when soggetto
        /// is virtual, one of its real subjects. The detracted amount is the rounded
        /// ImportoDetraibile minus that subject's sconto share, capped by its share of
        /// QuotaDeducibile and floored at 0.
        /// </summary>
        private static void AggiungiSpesaPerUnitaDetraibile(LetteraDetrazionePersonale c, SpesePerUnita spesaU, List<ProspettoDetrazione> prospetti,
            AnnoDetrazione anno, Soggetto soggetto)
        {
            foreach (DTSoggetto s in anno.GetDTSoggettoList(prospetti)
                         .Where(x => x.Soggetto.Id == soggetto.Id ||
                                     (soggetto.Tipo == TipoSoggetto.Virtuale &&
                                      soggetto.SoggettiReali.Any(y => y.Id == x.Soggetto.Id))))
            {
                // Sconto for this tipologia, summed over every DT prospetto of the subject and
                // every gestione of the pratica.
                decimal percentualeGestioni = 0;
                foreach (DTProspetto p in s.Prospetti)
                {
                    foreach (GestioneDetrazione gd in anno.Pratica.Gestioni)
                    {
                        percentualeGestioni += p.Prospetto.GetScontoPerTipologiaDetrazioneObsoleto(gd.Gestione, spesaU.TipologiaDetrazione);
                    }
                }

                // Rows are unique per tipologia and CodiceFiscale, so repeated calls for the same
                // unit or subject add to the same QuotaDetratta.
                SpesaPerTipologiaEBeneficiario spesaTipBen = 
                    c.SpeseTipologia.FirstOrDefault(x => x.TipoDetrazioneEnum == spesaU.TipologiaDetrazione &&
                                                         x.CodiceFiscale == s.Soggetto.CodiceFiscale);
                
                if (spesaTipBen == null)
                {
                    spesaTipBen = new SpesaPerTipologiaEBeneficiario()
                    {
                        PercentualeDetrazione = spesaU.PercentualeDetrazione,
                        CodiceFiscale = s.Soggetto.CodiceFiscale,
                        Denominazione = s.Soggetto.Denominazione,
                        TipoDetrazioneEnum = spesaU.TipologiaDetrazione
                    };
                    
                    c.SpeseTipologia.Add(spesaTipBen);
                }


                // quella calcolata su percentuale
                decimal quotaBeneficiario = s.Prospetti.Sum(x => x.QuoteGestione.Sum(y => y.Quota) / x.QuoteGestione.Count())/
                                            (100);

               //quella calcolata su versamenti detraibili
                decimal quotaDeducibileB = Math.Round(spesaU.ImportoDetraibile, 2, MidpointRounding.AwayFromZero);

                // Rounding is to cents, with midpoints away from zero. Example: sconto 100 × 0.5 =
                // 50.00, and ImportoDetraibile 500.005 becomes 500.01, leaving 450.01.
                decimal detrazioneBeneficiario = Math.Round((percentualeGestioni) * quotaBeneficiario, 2, MidpointRounding.AwayFromZero);
                decimal nuovoDetraibile = quotaDeducibileB - detrazioneBeneficiario;
                
                decimal totaleQuoteCalcolato =
                    Math.Round(s.Prospetti.Sum(x => x.Prospetto.QuotaDeducibile) * quotaBeneficiario,
                        2, MidpointRounding.AwayFromZero);


                // Caps at the subject's share of QuotaDeducibile. Example: 800 × 0.5 = 400, so
                // 450.01 becomes 400.
                if (nuovoDetraibile > totaleQuoteCalcolato)
                {
                    nuovoDetraibile = totaleQuoteCalcolato;
                }

                // An sconto larger than the detraibile would give a negative amount, which is
                // clamped to 0.
                if (nuovoDetraibile < 0)
                    nuovoDetraibile = 0;

                spesaTipBen.QuotaDetratta += nuovoDetraibile;
            }
        }

        /// <summary>
        /// Adds one BeneficiariSconto entry per supplier per sconto prospetto and accumulates the
        /// total into beneficiario.QuotaSconto. A coefficient of 0 counts as 1, so the amounts are
        /// unscaled.
        /// </summary>
        private static void AggiungiBeneficiariSconto(List<ProspettoDetrazione> prospettoDetrazione, LetteraDetrazionePersonale letteraDetrazione, 
            BeneficiarioDetrazione beneficiario, decimal coefficiente, PraticaDetrazioneFiscale pratica)
        {
            var rip = prospettoDetrazione.Where(x=>x.Sconto).ToList();
            
            if (coefficiente == 0)
                coefficiente = 1;
            
            // A new UnitOfWork, disposed at the end, serves only the SpesaFattura lookups by id.
            using (var scope = new UnitOfWork())
            {
                if (rip != null && rip.Any())
                {
                    foreach (var prospetto in rip)
                    {
                        var prospettoRiferimento = prospetto.GetRipartizioniConScontoObsoleto();


                        //conto fornitore
                        var group = new Dictionary<Fornitore, List<DettaglioRipartizione>>();
                        foreach (var dt in prospettoRiferimento)
                        {
                            // Guid.Parse throws if CodiceRiferimento is not a GUID, so every
                            // sconto ripartition must reference a spesa id.
                            var spesaId = Guid.Parse(dt.CodiceRiferimento);
                            var spesa = scope.Query<SpesaFattura>().FirstOrDefault(x => x.Id == spesaId);
                            
                            // Rows whose spesa is not found are dropped. For found ones, the
                            // Fattura and its Fornitore are used as the dictionary key, which
                            // cannot be null.
                            if (spesa != null)
                            {
                                if (group.ContainsKey(spesa?.Fattura?.Fornitore))
                                {
                                    group[spesa?.Fattura?.Fornitore].Add(dt);
                                }
                                else
                                {
                                    group[spesa?.Fattura?.Fornitore] = new List<DettaglioRipartizione>()
                                        { dt };
                                }
                            }

                        }

                        // Grouping is per prospetto, so one supplier across two prospetti yields
                        // two entries. Example: 1000 of sconto at coefficient 0.25 gives a
                        // QuotaCeduta of 250.
                        foreach (KeyValuePair<Fornitore, List<DettaglioRipartizione>> dt in group)
                        {
                                decimal quota = (decimal)dt.Value.Sum(x=>x.ContributoScontoImporto) * coefficiente;

                                beneficiario.QuotaSconto += quota;
                                
                                letteraDetrazione.BeneficiariSconto.Add(new BeneficiarioDetrazione
                                {
                                    Denominazione = beneficiario.Denominazione,
                                    CodiceFiscaleFornitore = dt.Key.CodiceFiscale,
                                    DenominazioneFornitore = dt.Key.Denominazione,
                                    QuotaCeduta = quota,
                                    QuotaNonCeduta = 0
                                });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one BeneficiariCessione entry per distinct pair of cessionario CodiceFiscale and
        /// Denominazione among the cessione prospetti.
        /// </summary>
        private static void AggiungiBeneficiariCessione(List<ProspettoDetrazione> prospettoDetrazione, LetteraDetrazionePersonale letteraDetrazione,
            BeneficiarioDetrazione beneficiario, decimal coefficiente)
        {
            var rip = prospettoDetrazione.Where(x => x.CessioneCredito).ToList();

            if (rip != null && rip.Any())
            {
                // The anonymous-type key compares by value, so prospetti with the same cessionario
                // code and name fall into one group.
                foreach (var groupedProspetto in rip.GroupBy(p => new
                         {
                             p.CodiceFiscaleCessionario,
                             p.DenominazioneCessionario
                         }).Select(ps => new
                         {
                             ps.Key.CodiceFiscaleCessionario,
                             ps.Key.DenominazioneCessionario,
                             Prospetti = ps.ToList()
                         }).ToList())
                {
                // Null amounts count as 0. Example: 1000 and 500 for one cessionario at
                // coefficient 0.25 give 375.
                decimal quota = groupedProspetto.Prospetti.Sum(x => x.ContributoCessioneImporto ?? 0);
                decimal nonCeduto = groupedProspetto.Prospetti.Sum(x => x.ImportoNonCeduto ?? 0);

                // Only a positive coefficient scales; 0 leaves the full amounts.
                if (coefficiente > 0)
                {
                    quota = quota * coefficiente;
                    nonCeduto = nonCeduto*coefficiente;
                }
                letteraDetrazione.BeneficiariCessione.Add(new BeneficiarioDetrazione
                {
                    Denominazione = beneficiario.Denominazione,
                    CodiceFiscaleFornitore = groupedProspetto.CodiceFiscaleCessionario,
                    DenominazioneFornitore = groupedProspetto.DenominazioneCessionario,
                    QuotaCeduta = quota,
                    QuotaNonCeduta = nonCeduto
                });
                }
            }
        }

        public PraticaModelloDataSource Pratica { get; set; }
        public Condominio Condominio { get; set; }
        public int Anno { get; set; }
        public DateTime DataCertificazione { get; set; }

        /// <summary>
        /// The lists start empty so GetLettere can Add and AddRange without null checks;
        /// OrdinaElementi later swaps them for sorted copies.
        /// </summary>
        public List<UnitaImmobiliare> Unita { get; set; } = new List<UnitaImmobiliare>();
        public List<BeneficiarioDetrazione> Beneficiari { get; set; } = new List<BeneficiarioDetrazione>();
        public List<SpesePerUnita> SpeseUnita { get; set; } = new List<SpesePerUnita>();

        public List<BeneficiarioDetrazione> BeneficiariSconto { get; set; } = new List<BeneficiarioDetrazione>();
        public List<BeneficiarioDetrazione> BeneficiariCessione { get; set; } = new List<BeneficiarioDetrazione>();

        /// <summary>
        /// Letter total of the detracted amounts, recomputed on each read from the rows
        /// AggiungiSpesaPerUnitaDetraibile accumulates.
        /// </summary>
        public decimal TotaleQuotaDetratta =>
            SpeseTipologia.Sum(x => x.QuotaDetratta);
        
        public List<SpesaPerTipologiaEBeneficiario> SpeseTipologia { get; set; } = new List<SpesaPerTipologiaEBeneficiario>();

        /// <summary>
        /// Replaces each list with a new sorted list: units by code, per-unit expenses by unit code
        /// then percentage, beneficiary lists by name. SpeseTipologia keeps insertion order.
        /// </summary>
        private void OrdinaElementi()
        {
            Unita = Unita.OrderBy(x => x.Codice).ToList();
            SpeseUnita = SpeseUnita.OrderBy(x => x.CodiceUnita).ThenBy(x=>x.PercentualeDetrazione).ToList();
            
            Beneficiari = Beneficiari.OrderBy(x => x.Denominazione).ToList();
            BeneficiariSconto = BeneficiariSconto.OrderBy(x => x.Denominazione).ToList();
            BeneficiariCessione = BeneficiariCessione.OrderBy(x => x.Denominazione).ToList();
        }

        /// <summary>
        /// Usato per la generazione delle anteprime
        /// </summary>
        /// <param name="index"></param>
        public LetteraDetrazionePersonale(int index)
        {
            // Preview data: last calendar year, today's date, and two sample units, beneficiaries
            // and per-unit entries. Pratica is not set, and the sconto, cessione and tipologia
            // lists stay empty.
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
        }

        /// <summary>
        /// Used by the object initializers in GetLettere, which set every property they need.
        /// </summary>
        public LetteraDetrazionePersonale()
        {
        }
    };
}
