/*
 * Builds the per-recipient data sources for a report that shows how an elaboration's allocations
 * are split among holders. GeneraDataSource flattens every allocation detail of the elaboration
 * once and hands that list to a private constructor. It builds one instance per holder statement,
 * or, when merged, one instance per subject that covers all of that subject's statements. Each
 * constructor keeps only that holder's details, groups them by Mastro and then by account, and
 * drops groups whose amounts net to zero. TotaleRipartizioni and SaldoAttuale are recomputed on
 * every read from Mastri and the two balance fields.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.Intestatari;
using System;
using System.Linq;



namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi
{
    public class RipartizionePersonale : CambiaDestinatarioDataSource
    {
        #region Public Static
        
        /// <summary>
        /// Returns only sources that end up with at least one Mastro, so a holder whose allocations
        /// all net to zero gets no entry. Unmerged output follows the order of prospetti. Merged
        /// output is sorted by the subject's Denominazione.
        /// </summary>
        public static System.Collections.Generic.List<DataSourceSoggetto<RipartizionePersonale>> GeneraDataSource(IElaborazionePreventivoConsuntivo elaborato, System.Collections.Generic.List<IProspettoIntestatario> prospetti ,bool accorpata)
        {
            var ret = new System.Collections.Generic.List<DataSourceSoggetto<RipartizionePersonale>>();

            // The flattened list is built once and shared by every constructor call below. Each
            // call filters it again for its own holder or subject.
            var ripartizioni = elaborato.MastriElaborazione.SelectMany(m => m.ContiElaborazione.SelectMany(c => c.Ripartizioni)).ToList();

            if (!accorpata)
            {
                foreach (var prospetto in prospetti)
                {
                    var source = new RipartizionePersonale(elaborato, prospetto, ripartizioni);
                    if (source.Mastri.Count > 0)
                    {
                        ret.Add(new DataSourceSoggetto<RipartizionePersonale>(prospetto.Intestatario.Soggetto, source));
                    }
                }
                
            }
            else
            {
                // Statements are grouped by the equality of Intestatario.Soggetto. A subject that
                // appears on several statements, for example for two units, yields a single group
                // and so a single source.
                var elementiAccorpati = prospetti
                    .GroupBy(r => r.Intestatario.Soggetto)
                    .OrderBy(rG => rG.Key.Denominazione)
                    .Select(rG => new { Soggetto = rG.Key, Prospetti = rG.ToList() } ).ToList();

                foreach (var item in elementiAccorpati)
                {
                    var source = new RipartizionePersonale(elaborato, item.Soggetto, item.Prospetti, ripartizioni);
                    if (source.Mastri.Count > 0)
                    {
                        ret.Add(new DataSourceSoggetto<RipartizionePersonale>(item.Soggetto, source));
                    }
                }
            }

            return ret;
        }


        /// <summary>
        /// Registers under parent the merge fields that match this class's properties. Both
        /// Soggetto and DestinatarioOriginale reuse the DestinatarioComunicazione field set.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio", "Condominio", MergeFieldType.Complex));
            Gestione.FillMergeFields(new MergeFieldDefinition(parent, "Gestione", "Gestione", MergeFieldType.Complex));
            Reporting.ModelloDataSources.ContoCorrente.FillMergeFields(new MergeFieldDefinition(parent, "ContoCorrente", "Conto Corrente", MergeFieldType.Complex));
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Soggetto", "Soggetto", MergeFieldType.Complex));
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "DestinatarioOriginale", "Destinatario Originale", MergeFieldType.Complex));

            LegendaUnita.FillMergeFields(new MergeFieldDefinition(parent, "Unita", "Unita", MergeFieldType.Collection));
            RipartizionePersonaleMastro.FillMergeFields(new MergeFieldDefinition(parent, "Mastri", "Mastri", MergeFieldType.Collection));
            new MergeFieldDefinition(parent, "TipoRiepilogo", "Tipo Riepilogo");
            // The three-section format prints positive amounts with the euro sign and shows zero
            // as "-".
            new MergeFieldDefinition(parent, "Versamenti", "Versamenti") { FormatExpression = "€ #,##.00;;-" };
            new MergeFieldDefinition(parent, "TotaleSaldo", "Tot. Saldo") { FormatExpression = "€ #,##.00;;-" };
            new MergeFieldDefinition(parent, "TotaleRipartizioni", "Tot. Ripartizioni") { FormatExpression = "€ #,##.00;;-" };
            new MergeFieldDefinition(parent, "SaldoAttuale", "Saldo Attuale") { FormatExpression = "€ #,##.00;;-" };
        }

        #endregion

        #region Costruttori

        /// <summary>
        /// Builds sample data: five units, five sample Mastri, Versamenti 500 and TotaleSaldo 300.
        /// ContoCorrente and Soggetto stay null here.
        /// </summary>
        public RipartizionePersonale(int index)
        {
            Condominio = new Condominio(index);
            Gestione = new Gestione(index);
            TipoRiepilogo = TestData("TIPO RIEPILOGO", index);
            Unita = new System.Collections.Generic.List<LegendaUnita>();
            for (int i = 0; i < 5; i++)
            {
                Unita.Add(new LegendaUnita(i));
            }
            Mastri = new System.Collections.Generic.List<RipartizionePersonaleMastro>();
            for (int i = 0; i < 5; i++)
            {
                Mastri.Add(new RipartizionePersonaleMastro(i));
            }
            Versamenti = 500m;
            TotaleSaldo = 300m;
        }

        /// <summary>
        /// Builds the source for a single holder statement. Condominio comes from the holder's own
        /// Gestione, not from the elaboration's.
        /// </summary>
        private RipartizionePersonale(IElaborazionePreventivoConsuntivo elaborato, IProspettoIntestatario prospetto, System.Collections.Generic.List<DettaglioRipartizione> ripartizioni)
        {
            // Mastri must start empty because the loop below only appends to it. Unita is replaced
            // further down.
            Unita = new System.Collections.Generic.List<LegendaUnita>();
            Mastri = new System.Collections.Generic.List<RipartizionePersonaleMastro>();


            TipoRiepilogo = elaborato.Tipo.GetDescrizione().ToLower(); 
            Gestione = new Gestione(elaborato.Gestione);
            Condominio = new Condominio(prospetto.Intestatario.Gestione.Condominio);
            Soggetto = new DestinatarioComunicazione(prospetto.Intestatario.Soggetto);
            ContoCorrente = new ContoCorrente(elaborato.Gestione.ContoCorrentePredefinito);

           
            Unita = LegendaUnita.GetElenco(prospetto.Intestatario);

            // Keeps the details whose Intestatario equals this statement's holder, groups them by
            // Mastro and orders the groups by Mastro code.
            var mastriIntestatario = ripartizioni
                .Where(r => r.Intestatario == prospetto.Intestatario)
                .GroupBy(m => m.ContoElaborazione.Mastro).ToList()
                .Select(mG => mG).OrderBy(x => x.Key.Mastro.Codice);


            foreach (var mastro in mastriIntestatario)
            {
                var contiMastro = mastro.GroupBy(c => c.ContoElaborazione).ToList()
                    .Select(cG => cG).ToList();

                // The check is per account, not per Mastro total. Accounts of +100 and -100 keep
                // the Mastro even though it nets to zero. A Mastro whose only account nets +50 and
                // -50 to zero is skipped.
                if (contiMastro.Any(c => c.Sum(r => r.Importo) != 0))
                {
                    //Creo il nuovo mastro
                    RipartizionePersonaleMastro mastroPrint = new RipartizionePersonaleMastro(mastro.Key.Mastro);
                    // Millesimi is the holder's quota in the table that GetTabellaMastro returns
                    // for this Mastro of the elaboration.
                    mastroPrint.Millesimi = UtilitaPreventivoConsuntivo.GetQuotaIntestatario(mastro.Key, UtilitaPreventivoConsuntivo.GetTabellaMastro(elaborato, mastro.Key), prospetto.Intestatario);
                    Mastri.Add(mastroPrint);

                    foreach (var conto in contiMastro.OrderBy(x => x.Key.Conto.Codice))
                    {
                        // Inside a kept Mastro, accounts that net to zero are left out. Each
                        // printed amount is the sum of all of that account's details for this
                        // holder.
                        if (conto.Sum(x => x.Importo) != 0)
                        {
                            mastroPrint.Conti.Add(new RipartizionePersonaleConto(conto.Key.Conto, conto.Sum(x => x.Importo)));
                        }
                    }


                }
            }

            // TotaleSaldo carries the balance brought forward from the previous management, and
            // Versamenti carries the holder's total payments.
            TotaleSaldo = prospetto.SaldoGestionePrecedente;
            Versamenti = prospetto.TotaleVersamenti;            
        }

        /// <summary>
        /// Builds one merged source for a subject across all of its holder statements. Amounts,
        /// quotas and balances are summed over those statements.
        /// </summary>
        private RipartizionePersonale(IElaborazionePreventivoConsuntivo elaborato, Soggetto soggetto, System.Collections.Generic.List<IProspettoIntestatario> prospetti, System.Collections.Generic.List<DettaglioRipartizione> ripartizioni)
        {
            Unita = new System.Collections.Generic.List<LegendaUnita>();
            Mastri = new System.Collections.Generic.List<RipartizionePersonaleMastro>();
            Unita = LegendaUnita.GetElenco(prospetti.Select(x => x.Intestatario));
            // With more than eight units the legend is emptied entirely rather than cut short.
            if (Unita.Count > 8)
            {
                Unita = new System.Collections.Generic.List<LegendaUnita>();
            }
            TipoRiepilogo = elaborato.Tipo.GetDescrizione().ToLower();
            Gestione = new Gestione(elaborato.Gestione);
            // Here Condominio is taken from the elaboration's Gestione, because the statements may
            // belong to several holders.
            Condominio = new Condominio(elaborato.Gestione.Condominio);
            ContoCorrente = new ContoCorrente(elaborato.Gestione.ContoCorrentePredefinito);
            Soggetto = new DestinatarioComunicazione(soggetto);           

            // Keeps the details of any of the subject's holders. Grouping by Mastro and then by
            // account merges their amounts, so one printed account total covers every holder of
            // the subject.
            foreach (var mastro in ripartizioni.Where(r => prospetti.Any(p => p.Intestatario == r.Intestatario))
                .GroupBy(m => m.ContoElaborazione.Mastro).ToList()
                .Select(mG => mG).OrderBy(x => x.Key.Mastro.Codice))
            {
                var contiMastro = mastro.GroupBy(c => c.ContoElaborazione).ToList()
                    .Select(cG => cG).ToList();

                if (contiMastro.Any(c=> c.Sum(r => r.Importo) != 0))
                {
                    //Creo il nuovo mastro
                    RipartizionePersonaleMastro mastroPrint = new RipartizionePersonaleMastro(mastro.Key.Mastro);
                    // Quotas are added across the statements. A subject with 120 and 80 in the
                    // same table gets 200.
                    mastroPrint.Millesimi = prospetti.Sum(p => UtilitaPreventivoConsuntivo.GetQuotaIntestatario(mastro.Key, UtilitaPreventivoConsuntivo.GetTabellaMastro(elaborato, mastro.Key), p.Intestatario));
                    Mastri.Add(mastroPrint);                    
                    foreach (var conto in contiMastro.OrderBy(x => x.Key.Conto.Codice))
                    {
                        if (conto.Sum(x => x.Importo) != 0)
                        {
                            mastroPrint.Conti.Add(new RipartizionePersonaleConto(conto.Key.Conto, conto.Sum(x => x.Importo)));
                        }
                    }


                }
            }
            // Balances and payments are summed over all of the subject's statements.
            TotaleSaldo = prospetti.Sum(x => x.SaldoGestionePrecedente);
            Versamenti = prospetti.Sum(x => x.TotaleVersamenti);
        }

        #endregion

        #region Properties

        public Condominio Condominio { get; set; }

        public Gestione Gestione { get; set; }

        public ContoCorrente ContoCorrente { get; set; }

        public string TipoRiepilogo { get; set; }

        public System.Collections.Generic.List<LegendaUnita> Unita { get; set; }
        
        public System.Collections.Generic.List<RipartizionePersonaleMastro> Mastri { get; set; }

        public decimal Versamenti { get; set; }

        public decimal TotaleSaldo { get; set; }

        /// <summary>
        /// Recomputed from the current Mastri on each read, so it reflects any later change to
        /// Mastri.
        /// </summary>
        public decimal TotaleRipartizioni 
        {
            get
            {
               return Mastri.Sum(x => x.Importo);
            }
        }

        public decimal SaldoAttuale { get
            {
                // With TotaleRipartizioni 1200, TotaleSaldo 300 and Versamenti 500, the result is
                // 1200 + 300 - 500 = 1000.
                return TotaleRipartizioni + TotaleSaldo - Versamenti;
             }
        }
        #endregion
    }
}
