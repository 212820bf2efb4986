/*
 * Produces one row per subject with the total of the versamenti recorded on that subject's rate in
 * the preventivo. Rate are grouped by the intestatario's Soggetto, and the amounts of all
 * versamenti on every rata in the group are added up.
 */
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Gestioni.Versamenti;
using MoreLinq;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi.DataSources
{
    public class StampaVersamentiPreventivoDS
    {

        public List<RecordSoggetto> ListaVersamenti { get; set; }

        public StampaVersamentiPreventivoDS(Preventivo preventivo)
        {
            ListaVersamenti = new List<RecordSoggetto>();

            var listCedole = new List<RecordSoggetto>();

            // A subject appears once here, even when several intestatari or rate point to it.
            var intestatari = preventivo.Rate.GroupBy(x => x.Intestatario.Soggetto);

            foreach (var intestatario in intestatari)
            {
                RecordSoggetto record = new RecordSoggetto();

                record.Soggetto = intestatario.Key; //soggetto

                foreach (var rata in intestatario)
                {
                    // Importo starts at 0, so a subject whose rate have no versamenti still gets a
                    // row with 0.
                    record.Importo += rata.Versamenti.Sum(x => x.Importo);
                }
                this.ListaVersamenti.Add(record);
            }







        }
    }
    public class RecordSoggetto
    {

        public Soggetto Soggetto { get; set; }
        public decimal Importo { get; set; }

    }

}
