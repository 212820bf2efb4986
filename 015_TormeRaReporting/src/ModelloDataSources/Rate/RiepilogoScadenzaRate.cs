/*
 * Builds the merge data for a summary of installment due dates (rate) for one soggetto in one
 * condominio. A test constructor fills every field with generated sample rows, and FillMergeFields
 * declares the matching field tree. The main constructor groups the given Rata list into Gestioni
 * and collects the linked versamenti. It then adds ripartizioni that have no rata, read through an
 * XPO UnitOfWork, as acconto rows. After that it computes the totals, the unit legend, the
 * payment-method text and the per-date Scadenze. The order matters: totals and Scadenze read
 * Gestioni only after the acconto rows are in, and CompilaMetodoPagamento reads Unita, so it runs
 * after Unita is set.
 */
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Common;
using TormeRa.Model.Condomini;
using TormeRa.Model.Condomini.Pratiche;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Gestioni.Versamenti;
using TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi.Consuntivi;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.ModelloDataSources.Rate
{
    /// <summary>
    /// The public properties carrying InfoUnione attributes are the values a merge template reads;
    /// both constructors set them, and nothing else in this class changes them afterwards.
    /// </summary>
    public class RiepilogoScadenzaRate : CambiaDestinatarioDataSource, IModelloDataSource
    {
        /// <summary>
        /// Declares under parent the field names a template designer can pick: simple fields for
        /// notes and six totals, then complex and collection children whose sub-fields come from
        /// each child type's own FillMergeFields.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Note");
            new MergeFieldDefinition(parent, "NoteAggiuntive", "Note Aggiuntive");

            var m2 = new MergeFieldDefinition(parent, "TotaleImporto", "Tot. Importo");
            // All six totals share this format pattern, so changing one without the others gives
            // mixed number styles in the same document.
            m2.FormatExpression = "#,##.00";
            var m3 = new MergeFieldDefinition(parent, "TotaleVersato", "Tot. Versato");
            m3.FormatExpression = "#,##.00";
            var m = new MergeFieldDefinition(parent, "TotaleResiduo", "Tot. Residuo");
            m.FormatExpression = "#,##.00";
            var m4 = new MergeFieldDefinition(parent, "TotaleScaduto", "Tot. Scaduto");
            m4.FormatExpression = "#,##.00";
            var m5 = new MergeFieldDefinition(parent, "TotaleNonScaduto", "Tot. NON Scaduto");
            m5.FormatExpression = "#,##.00";
            var m6 = new MergeFieldDefinition(parent, "TotaleVersamenti", "Tot. Versamenti");
            m6.FormatExpression = "#,##.00";
            // Soggetto and DestinatarioOriginale expose the same sub-field set, both taken from
            // DestinatarioComunicazione.
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Soggetto", "Soggetto", MergeFieldType.Complex));
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "DestinatarioOriginale", "Destinatario Originale", MergeFieldType.Complex));
            Reporting.ModelloDataSources.Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio", "Condominio", MergeFieldType.Complex));
            LegendaUnita.FillMergeFields(new MergeFieldDefinition(parent, "Unita", "Unita", MergeFieldType.Collection));
            InfoGestione.FillMergeFields(new MergeFieldDefinition(parent, "Gestioni", "Gestioni", MergeFieldType.Collection));
            InfoVersamento.FillMergeFields(new MergeFieldDefinition(parent, "Versamenti", "Versamenti", MergeFieldType.Collection));
            InfoScadenza.FillMergeFields(new MergeFieldDefinition(parent, "Scadenze", "Scadenze", MergeFieldType.Collection));
            ContoGestione.FillMergeFields(new MergeFieldDefinition(parent, "ContiGestioni", "C/C Gestioni", MergeFieldType.Collection));

        }
        /// <summary>
        /// Sample instance for template previews: index is passed to every child so repeated
        /// samples differ; the loops create 3 gestioni, 4 units, 4 versamenti, 2 conti and 2
        /// scadenze. MetodoPagamento, PraticheLegali and the Hide flags keep their defaults.
        /// </summary>
        public RiepilogoScadenzaRate(int index)
        {
            Note = TestData("NOTE", index);
            NoteAggiuntive = TestData("NOTE AGGIUNTIVE", index);
            Soggetto = new DestinatarioComunicazione(index);
            Condominio = new Reporting.ModelloDataSources.Condominio(index);
            Gestioni = new List<InfoGestione>();
            for (int i = 0; i < 3; i++)
            {
                Gestioni.Add(new InfoGestione(i));
            }
            Unita = new List<LegendaUnita>();
            for (int i = 0; i < 4; i++)
            {
                Unita.Add(new LegendaUnita(i));
            }
            Versamenti = new List<InfoVersamento>();
            for (int i = 0; i < 4; i++)
            {
                Versamenti.Add(new InfoVersamento(i));
            }
            ContiGestioni = new List<ContoGestione>();
            for (int i = 0; i < 2; i++)
            {
                ContiGestioni.Add(new ContoGestione(i));
            }
            Scadenze = new List<InfoScadenza>();
            for (int i = 0; i < 2; i++)
            {
                Scadenze.Add(new InfoScadenza(i));
            }

            // Totals come from the generated InfoRata rows exactly as in the main constructor, so
            // sample output stays consistent with its own rows.
            TotaleImporto = Gestioni.Sum(g => g.Rate.Sum(r => r.Importo));
            TotaleVersato = Gestioni.Sum(g => g.Rate.Sum(r => r.Versato));
            TotaleResiduo = Gestioni.Sum(g => g.Rate.Sum(r => r.Residuo));
            TotaleScaduto = Gestioni.Sum(g => g.Rate.Sum(r => r.Scaduto));
            TotaleNonScaduto = Gestioni.Sum(g => g.Rate.Sum(r => r.NonScaduto));
            TotaleVersamenti = Versamenti.Sum(x => x.Importo);
        }

        /// <summary>
        /// Sets MetodoPagamento from the payment mode; it reads Unita and Soggetto, so both must be
        /// filled before the call.
        /// </summary>
        private void CompilaMetodoPagamento(TormeRa.Model.Condomini.Condominio condominio, List<Rata> rate)
        {
            // Unit codes are sorted, then made distinct and joined with ", ". For example, codes
            // B2, A1, A1 give "Unità A1, B2 " followed by the soggetto's Denominazione.
            var descrizioneUnita = $"Unità {string.Join(", ", Unita.OrderBy(x => x.Codice).Select(x => x.Codice).Distinct().Aggregate((current, next) => current + ", " + next))} {Soggetto.Denominazione}";

            // Each suffix is added only when every rata belongs to a gestione of that one Tipo; a
            // list that mixes types gets no suffix.
            if (rate.All(r => r.Intestatario.Gestione.Tipo == TipoGestione.Straordinaria))
            {
                descrizioneUnita += " RATA STRAORDINARIA";
            }

            if (rate.All(r => r.Intestatario.Gestione.Tipo == TipoGestione.Ordinaria))
            {
                descrizioneUnita += " RATA ORDINARIA";
            }
            if (rate.All(r => r.Intestatario.Gestione.Tipo == TipoGestione.Riscaldamento))
            {
                descrizioneUnita += " RATA RISCALDAMENTO";
            }


            // Min skips null modes and returns the lowest enum value among the intestatari that
            // have one. If none is set, the condominio default applies, and then Manuale.
            var modalitaPagamento = rate.Min(x => x.Intestatario.ModalitaPagamento) ?? condominio.ModalitaPagamentoPredefinita ?? ModalitaPagamento.Manuale;

            var metodoPagamento = string.Empty;

            // A mode not listed below leaves metodoPagamento as string.Empty.
            switch (modalitaPagamento)
            {
                case ModalitaPagamento.Mav:
                    var cc = condominio.ContoCorrentePredefinito;

                    // The MAV text is always set; the bank block and account holder are appended
                    // only when a default conto exists.
                    metodoPagamento = "Per il pagamento delle rate alla scadenza verrà recapitato avviso bancario (MAV) che potrà essere pagato presso qualsiasi banca.\n\nNote:\nSolo in caso di mancato recapito MAV in tempi ragionevoli, utilizzare il codice IBAN sotto indicato per effettuare il versamento con bonifico\n\n";
                    if (cc != null)
                    {
                        // The brace template is filled from cc through FormatWith, and the
                        // condominio's DescrizioneEstesa names the holder.
                        metodoPagamento += "{Istituto} - {Filiale}\n{CoordinateInternazionali}\n\n".FormatWith(cc) + "intestato a " + condominio.DescrizioneEstesa;
                    }
                    break;

                case ModalitaPagamento.Bonifico:
                    // With Bonifico and no default conto the text stays empty.
                    if (condominio.ContoCorrentePredefinito != null)
                    {
                        cc = condominio.ContoCorrentePredefinito;
                        // The payment reason (causale) ends with descrizioneUnita, so it carries
                        // the unit codes and any RATA suffix built above.
                        metodoPagamento = "I pagamenti potranno essere effettuati presso \n\n" + "{Istituto} - {Filiale}\n{CoordinateInternazionali}\n\n".FormatWith(cc) + "intestato a {Dicitura} {Denominazione}\n\n".FormatWith(condominio) + "causale del versamento " + descrizioneUnita;
                    }
                    break;

                case ModalitaPagamento.BollettinoPostale:
                    metodoPagamento = $"Per il pagamento delle rate alla scadenza verrà recapitato bollettino postale precompilato";
                    break;

                case ModalitaPagamento.Manuale:
                    metodoPagamento = $"Per il pagamento delle rate si dovrà fare riferimento al portiere";
                    break;
            }

            MetodoPagamento = metodoPagamento;
        }

        /// <summary>
        /// Rebuilds Gestioni and ContiGestioni from scratch, one InfoGestione per gestione with one
        /// InfoRata per grouped due date.
        /// </summary>
        private void CompilaGestioni(List<Rata> rate)
        {

            // Rate of different intestatari with the same gestione, date, description and pratica
            // type merge into one row. For example, totals 100 and 50 with versato 30 and 0 become
            // TotaleRata 150 and TotaleVersato 30.
            var rateRaggruppate = rate.GroupBy(r => new { r.Intestatario.Gestione, r.DataScadenza, r.Descrizione, r.TipoPraticaLegaleInCorso }).Select(rG => new { rG.Key.Gestione, rG.Key.DataScadenza, rG.Key.Descrizione, rG.Key.TipoPraticaLegaleInCorso, TotaleRata = rG.Sum(x => x.TotaleRata), TotaleVersato = rG.Sum(x => x.TotaleVersato) }).ToList();

            Gestioni = new List<InfoGestione>();

            // Second grouping by gestione alone, so each gestione's rows can be listed under it.
            var test = rateRaggruppate.GroupBy(r => r.Gestione).Select(rG => new { Gestione = rG.Key, Rate = rG.ToList() }).ToList();

            // Gestioni appear by their Inizio, with ties ordered by the default comparer of the
            // gestione object; rows within one are by due date.
            foreach (var g in test.OrderBy(x => x.Gestione.Inizio).ThenBy(x => x.Gestione))
            {
                var info = new InfoGestione(g.Gestione.Descrizione);

                foreach (var r in g.Rate.OrderBy(x => x.DataScadenza))
                {
                    // Residuo is derived as TotaleRata minus TotaleVersato, so the 150/30 example
                    // gives 120.
                    info.Rate.Add(new InfoRata(r.DataScadenza, r.Descrizione, r.TotaleRata, r.TotaleVersato, r.TotaleRata - r.TotaleVersato, r.TipoPraticaLegaleInCorso));
                }

                Gestioni.Add(info);
            }

            // Only gestioni with their own conto get a ContoGestione, each once and sorted by
            // Descrizione; otherwise the list stays empty.
            ContiGestioni = new List<ContoGestione>();
            if (test.Any(x => x.Gestione.HasContoCorrentePersonalizzato))
            {
                test.Where(x => x.Gestione.HasContoCorrentePersonalizzato).Select(x => x.Gestione).Distinct().OrderBy(x => x.Descrizione).ToList().ForEach(x => ContiGestioni.Add(new ContoGestione(x)));
            }
        }

        /// <summary>
        /// A null config is replaced by a default RiepilogoScadenzaRateConfig, so every later
        /// config read is on a real object.
        /// </summary>
        public RiepilogoScadenzaRate(TormeRa.Model.Condomini.Condominio condominio, Soggetto soggetto, List<Rata> rate, RiepilogoScadenzaRateConfig config = null)
        {
            if (config == null)
            {
                config = new RiepilogoScadenzaRateConfig();
            }

            // This parameterless UnitOfWork uses the default XPO data layer; it serves only the
            // query for ripartizioni without rata below.
            var enUOW = new UnitOfWork();
            Soggetto = new DestinatarioComunicazione(soggetto);
            Condominio = new Reporting.ModelloDataSources.Condominio(condominio);

            Note = config.Note;
            NoteAggiuntive = config.NoteAggiuntive;

            // Must run before the acconto loop, which finds its target InfoGestione by Descrizione
            // in this list.
            CompilaGestioni(rate);

            // Distinct gestione ids of the given rate; each one drives one database query further
            // down.
            var rateRiepilogo = rate.Select(x => x.Intestatario.Gestione.Id).Distinct();
            var versamentiRiepilogo = rate.SelectMany(x => x.Versamenti).ToList();
            // Distinct Versamento objects reached through the ripartizioni of the rate; one paid
            // versamento split across several rate appears once.
            var versamenti = versamentiRiepilogo.GroupBy(v => v.Versamento).Select(vG => vG.Key);
            var gestioniRate = rate.Select(x => x.Intestatario.Gestione).Distinct().ToList();

            Versamenti = new List<InfoVersamento>();

            var versamentiAccessoriRiepilogo = new List<Guid>();
            // One InfoVersamento per versamento in date order; the note text da is built up from
            // the cases below.
            foreach (var v in versamenti.OrderBy(x => x.Data))
            {
                var da = string.Empty;
                // Flags the share of the versamento split to gestioni outside the given rate. For
                // example, 300 split 200 included and 100 elsewhere yields "di cui € 100.00 …",
                // with separators following the current culture.
                if (v.Ripartizioni.Any(x => gestioniRate.All(g => g.Id != x.Intestatario.Gestione.Id)))
                {
                    da =
                        $"di cui {v.Ripartizioni.Where(x => gestioniRate.All(g => g.Id != x.Intestatario.Gestione.Id)).Sum(x => x.Importo):€ #,##0.00} su gestioni escluse da questo riepilogo";
                }

                if (v.Dilazione != null)
                {
                    da += $" – da dilazione";
                }

                // With FilterUnita set, only ripartizioni of that UnitaImmobiliare code count, so
                // importo can be below the versamento's full amount.
                var ripartizioni = v.Ripartizioni.Where(r => config.FilterUnita == null || r.Intestatario.UnitaImmobiliare.Codice == config.FilterUnita).ToList();
                decimal importo = 0;
                importo = ripartizioni.Sum(r => r.Importo);
                // Acconto shares inside the counted ripartizioni are named in the note, and the
                // versamento's Id is recorded.
                if (ripartizioni.Any(x => x.TipoVersamento == TipoVersamento.Acconto))
                {
                    da +=
                        $" --> comprensivo di Acconto di € {ripartizioni.Where(v2 => v2.TipoVersamento == TipoVersamento.Acconto).Select(v2 => v2.Importo).Sum():##,###.##}";

                    // These Ids are looked up again in the loop over ripartizioni without rata.
                    versamentiAccessoriRiepilogo.Add(v.Id);
                }

                Versamenti.Add(new InfoVersamento(v.Data, importo, da, v.InformazioniPagamento, v.IncassoNumero, v.IncassoAnno));
            }

            PraticheLegali = new List<NotaSinteticaPraticaLegale>();
            var pratiche = new List<Pratica>();
            // Open pratiche (no DataChiusuraPratica) of this condominio, reached through the
            // soggetto's first intestatario whose unit lies in it, oldest DataPratica first.
            pratiche = soggetto.Intestatari.Where(i => i.UnitaImmobiliare != null && i.UnitaImmobiliare.Condominio != null && i.UnitaImmobiliare.Condominio.Id == condominio.Id).FirstOrDefault().UnitaImmobiliare.Condominio.Pratiche.Where(p => !p.DataChiusuraPratica.HasValue).OrderBy(p => p.DataPratica).ToList();

            if (pratiche.Any())
            {
                var nspls = new List<NotaSinteticaPraticaLegale>();
                // If any NotaSinteticaPraticaLegale constructor throws, nspls stays empty and no
                // pratica is listed.
                try
                {
                    nspls = pratiche.Select(x => new NotaSinteticaPraticaLegale(x)).ToList();
                }
                catch { }

                foreach (var r in nspls)
                {
                    PraticheLegali.Add(r);
                }
            }



            // For each gestione of the rate, reads this soggetto's ripartizioni in this condominio
            // that have no Rata, optionally restricted by CodiceUnitaInGestione.
            foreach (var _rata in rateRiepilogo)
            {

                var rip = enUOW.Query<RipartizioneVersamento>()
                    .Where(v => v.Intestatario.Gestione.Condominio.Id == condominio.Id &&
                                v.Intestatario.Soggetto.Id == soggetto.Id && v.Intestatario.Gestione.Id == _rata &&
                                (config.FilterUnita == null || v.Intestatario.CodiceUnitaInGestione == config.FilterUnita) && v.Rata == null)
                    .ToList();

                // A ripartizione is skipped only when one with the same date, importo and Id is
                // already in the list.
                var ripartizioniENonAssociate = new List<RipartizioneVersamento>();
                foreach (var r in rip.ToList())
                {
                    if (ripartizioniENonAssociate.Where(v =>
                        v.Versamento.Data == r.Versamento.Data && v.Importo == r.Importo && v.Id == r.Id).ToList().Count == 0)
                    {
                        ripartizioniENonAssociate.Add(r);
                        if (versamentiAccessoriRiepilogo != null)
                        {
                            if (versamentiAccessoriRiepilogo.Find(y => y == r.Versamento.Id).ToString() == "00000000-0000-0000-0000-000000000000")
                            {
                                Versamenti.Add(new InfoVersamento(r.Versamento.Data, r.Importo, " --> Acconto", r.Versamento.InformazioniPagamento, r.Versamento.IncassoNumero, r.Versamento.IncassoAnno));
                            }
                        }
                        else
                        {
                            Versamenti.Add(new InfoVersamento(r.Versamento.Data, r.Importo, " --> Acconto", r.Versamento.InformazioniPagamento, r.Versamento.IncassoNumero, r.Versamento.IncassoAnno));
                        }
                        // Each such ripartizione becomes a "versamento acconto" row in every
                        // InfoGestione with the same Descrizione. For example, 80 gives Importo 0,
                        // Versato 80 and Residuo -80, lowering TotaleResiduo by 80.
                        for (int i = 0; i < Gestioni.Count; i++)
                        {
                            if (r.Intestatario.Gestione.Descrizione == Gestioni[i].Descrizione)
                            {
                                Gestioni[i].Rate.Add(new InfoRata(r.Versamento.Data, "versamento acconto", 0, r.Importo, r.Importo * -1, null));
                            }
                        }

                    }
                }
            }

            // Totals are taken after the acconto rows are added, so they include them; Scaduto and
            // NonScaduto come from each InfoRata.
            TotaleImporto = Gestioni.Sum(x => x.Rate.Sum(y => y.Importo));
            TotaleVersato = Gestioni.Sum(x => x.Rate.Sum(y => y.Versato));
            TotaleResiduo = Gestioni.Sum(x => x.Rate.Sum(y => y.Residuo));
            TotaleScaduto = Gestioni.Sum(g => g.Rate.Sum(r => r.Scaduto));
            TotaleNonScaduto = Gestioni.Sum(g => g.Rate.Sum(r => r.NonScaduto));
            // Sums the Versamenti list, including acconto rows appended from ripartizioni without
            // rata.
            TotaleVersamenti = Versamenti.Sum(x => x.Importo);

            // The unit legend is built from the intestatari of all given rate;
            // CompilaMetodoPagamento depends on it.
            Unita = LegendaUnita.GetElenco(rate.Select(x => x.Intestatario));
            CompilaMetodoPagamento(condominio, rate);
            Scadenze = new List<InfoScadenza>();


            // When every row, acconto rows included, has zero residuo, no due dates are listed.
            if (Gestioni.All(g => g.Rate.All(r => r.Residuo == 0)))
            {
                Scadenze = new List<InfoScadenza>();
            }
            else
            {
                // Rows from all gestioni are grouped by date with their residuo summed. For
                // example, residuo 100 in one gestione and 50 in another on the same date give one
                // 150 entry.
                var grouped = Gestioni.SelectMany(g => g.Rate).GroupBy(r => r.Data).Select(rG => new { Data = rG.Key, Importo = rG.Sum(x => x.Residuo), NumRate = rG.Count() }).ToList();
                // Scadenze is filled only with more than one gestione, or when a date has several
                // rows; a single gestione with one row per date leaves it empty.
                if (rate.GroupBy(r => r.Intestatario.Gestione).Select(rG => rG.Key).Count() > 1 || grouped.Any(x => x.NumRate > 1))
                {
                    Scadenze = grouped.OrderBy(x => x.Data).Select(r => new InfoScadenza(r.Data, r.Importo)).ToList();

                }
            }
            // When units are shown at the top rather than in the footer, a legend with more than
            // 10 units is dropped.
            if (!config.ShowUnitaPiePagina && Unita.Count > 10)
            {
                Unita = new List<LegendaUnita>();
            }

            // The two Hide flags are always opposite; the test constructor leaves both false.
            HideUnitaTop = config.ShowUnitaPiePagina;
            HideUnitaPiePagina = !config.ShowUnitaPiePagina;
        }

        [InfoUnione(InfoUnioneType.SimpleProperty, "Testo di accompagnamento.")]
        public string Note { get; set; }

        [InfoUnione(InfoUnioneType.SimpleProperty, "The RiepilogoScadenzaRate NoteAggiuntive.")]
        public string NoteAggiuntive { get; set; }

        [FieldInfoUnione("Condominio", "Condominio", InfoUnioneType.ComplexProperty)]
        public Reporting.ModelloDataSources.Condominio Condominio { get; set; }

        [InfoUnione(InfoUnioneType.SimpleProperty, "Descrive il metodo di pagamento.")]
        public string MetodoPagamento { get; set; }

        [InfoUnione(InfoUnioneType.CollectionProperty, "Descrive le gestioni coinvolte nello scadenzario.")]
        public List<InfoGestione> Gestioni { get; set; }

        [InfoUnione(InfoUnioneType.CollectionProperty, "The RiepilogoScadenzaRate ContiGestioni.")]
        public List<ContoGestione> ContiGestioni { get; set; }

        [InfoUnione(InfoUnioneType.CollectionProperty, "The RiepilogoScadenzaRate Versamenti.")]
        public List<InfoVersamento> Versamenti { get; set; }

        [InfoUnione(InfoUnioneType.CollectionProperty, "The RiepilogoScadenzaRate Scadenze.")]
        public List<InfoScadenza> Scadenze { get; set; }

        [InfoUnione(InfoUnioneType.CollectionProperty, "The RiepilogoScadenzaRate Unita.")]
        public List<LegendaUnita> Unita { get; set; }

        /// <summary>
        /// Open pratiche legali of the condominio, set only by the main constructor; the test
        /// constructor leaves it null.
        /// </summary>
        public List<NotaSinteticaPraticaLegale> PraticheLegali { get; set; }

        /// <summary>
        /// This and the following totals are sums over every InfoRata in Gestioni, acconto rows
        /// included.
        /// </summary>
        [InfoUnione(InfoUnioneType.SimpleProperty, "Totale importo.")]
        public decimal TotaleImporto { get; set; }

        [InfoUnione(InfoUnioneType.SimpleProperty, "Totale versato.")]
        public decimal TotaleVersato { get; set; }

        [InfoUnione(InfoUnioneType.SimpleProperty, "Totale residuo.")]
        public decimal TotaleResiduo { get; set; }
        [InfoUnione(InfoUnioneType.SimpleProperty, "Totale scaduto.")]
        public decimal TotaleScaduto { get; set; }
        [InfoUnione(InfoUnioneType.SimpleProperty, "Totale NON scaduto.")]
        public decimal TotaleNonScaduto { get; set; }

        public decimal TotaleVersamenti { get; set; }

        public bool HideUnitaTop { get; set; }
        public bool HideUnitaPiePagina { get; set; }
    }
}
