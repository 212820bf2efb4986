/*
 * Builds a payment report from a preventivo's prospetti, grouped first by subject and then by
 * unit. Each unit row sums the versamenti of the intestatari in its group, each subject row totals
 * its units, and Totale adds up every subject. One running date, shared across all subjects,
 * tracks the latest versamento seen. If no versamento date is later than DateTime.MinValue, the
 * list is reset to empty, and Totale and DataUltimoVersamento keep their defaults.
 */
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Model.Gestioni.Versamenti;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi.DataSources
{
    public class StampaVersamentiDettagliatoDS
    {
        public List<RecordSoggettoUnitaImmobiliare> ListaVersamenti { get; set; }
        public DateTime DataUltimoVersamento { get; set; }
        public decimal Totale { get; set; }

        public StampaVersamentiDettagliatoDS(Preventivo preventivo)
        {
            ListaVersamenti = new List<RecordSoggettoUnitaImmobiliare>();
            var listCedole = new List<RecordSoggettoUnitaImmobiliare>();

            // Grouping by Soggetto gives one record per subject, even if the subject holds several
            // units.
            var intestatari = preventivo.ProspettiIntestatari.GroupBy(x => x.Intestatario.Soggetto);
            
            // Starts at MinValue so that any real versamento date replaces it, and so that the
            // check after the loop can tell whether any were found.
            var d = DateTime.MinValue;
            foreach (var intestatario in intestatari)
            {
                RecordSoggettoUnitaImmobiliare record = new RecordSoggettoUnitaImmobiliare();
                record.Soggetto= intestatario.Key;
                record.UnitaImporto = new List<UnitaImporto>();

                foreach (var unita in intestatario.GroupBy(l => l.Intestatario.UnitaImmobiliare))
                {

                    UnitaImporto importo = new UnitaImporto();

                    // Only the intestatari in this subject's group for this unit are summed; a
                    // unit with no versamenti gives 0.
                    importo.Importo = unita.Select(x => x.Intestatario).SelectMany(x => x.Versamenti).Sum(x => x.Importo);
                   
                    // The latest date is taken over the versamenti of every intestatario of the
                    // unit, not only those in this group.
                    foreach (var item in unita.Key.Intestatari.SelectMany(x => x.Versamenti))
                    {
                        var dt = item.Versamento.Data;
                        if (dt > d)
                            d = dt;
                    }
                    
                    importo.UnitaImmobiliare = unita.Key;
                    record.UnitaImporto.Add(importo);
                }
                // Example: units with 100 and 50 give TotaleSoggetto 150.
                record.TotaleSoggetto = record.UnitaImporto.Sum(x => x.Importo);

                this.ListaVersamenti.Add(record);
            }

            if (d != DateTime.MinValue)
            {
                this.DataUltimoVersamento = d;
                this.Totale = this.ListaVersamenti.Sum(x => x.TotaleSoggetto);
            }
            else
            {
                // Without a dated versamento, the report shows no rows, even for subjects whose
                // computed totals are 0.
                this.ListaVersamenti = new List<RecordSoggettoUnitaImmobiliare>();
            }
        }


    }

    public class RecordSoggettoUnitaImmobiliare
    {
        
        public Soggetto Soggetto { get; set; }
        public decimal TotaleSoggetto { get; set; }
        public List<UnitaImporto> UnitaImporto { get; set; }

    }

    public class UnitaImporto
    {
        public UnitaImmobiliare UnitaImmobiliare { get; set; }
        public decimal Importo { get; set; }

    }
}
