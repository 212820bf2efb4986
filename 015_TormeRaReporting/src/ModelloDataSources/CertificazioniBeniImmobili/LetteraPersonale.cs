/*
 * Flattens one subject's row of a real-estate certification into a flat object for a merge-field
 * letter, together with the totals of the whole certification. One constructor builds an instance
 * from an index, using TestData strings and fixed amounts. The other copies the header values from
 * item.Certificazione and the subject's own values from item. From all of the certification's rows
 * it derives TotMillesimi, and from that Percentuale. The static FillMergeFields describes the
 * same property names as a tree under parent, with Soggetto, DestinatarioOriginale and Condominio
 * as complex nodes, so a template's field names must match the properties declared below.
 */
using System.Linq;
using TormeRa.Common.Utils;
using TormeRa.Model.CertificazioniBeniImmobili;

namespace TormeRa.Reporting.ModelloDataSources.CertificazioniBeniImmobili
{
    // ReSharper disable InconsistentNaming
    public class LetteraPersonale : CambiaDestinatarioDataSource, IModelloDataSource
    {
        /// <summary>
        /// Needs no model object: the index only varies the TestData strings and the Condominio
        /// built from it. Soggetto is not assigned here, and Percentuale is a fixed figure rather
        /// than one derived from Millesimi and TotMillesimi.
        /// </summary>
        public LetteraPersonale(int index)
        {
            Condominio = new Condominio(index);
            Anno = System.DateTime.Today.Year;
            Descrizione = TestData("DESCRIZIONE", index);
            Indirizzo = TestData("INDIRIZZO", index);
            RiferimentiCatastali = TestData("RIFERIMENTI CATASTALI", index);
            CodiceComune = TestData("XXX", index);
            TotCatastale = 1000;
            TotEffettiva = 13000;
            TotImu = 900;
            TotMillesimi = 1000;

            Millesimi = 10;
            Percentuale = 10;
            Catastale = 50;
            Effettiva = 150;
            Imu = 10;

        }

        public LetteraPersonale(CertificazioneBeniImmobiliProspettoSoggetto item)
        {
            Soggetto = new DestinatarioComunicazione(item.Soggetto);
            Condominio = new Condominio(item.Certificazione.Condominio);
            Anno = item.Certificazione.AnnoCertificazione;
            Descrizione = item.Certificazione.Descrizione;
            Indirizzo = item.Certificazione.Indirizzo;
            RiferimentiCatastali = item.Certificazione.DatiCatastali;
            CodiceComune = item.Certificazione.CodiceCatastaleComune;
            TotCatastale = item.Certificazione.RenditaCatastale;
            TotEffettiva = item.Certificazione.RenditaEffettiva;
            TotImu = item.Certificazione.ImuVersata;
            // TotMillesimi is the sum over every row of the certification, not just this
            // subject's, so Percentuale below is this subject's share of the whole.
            TotMillesimi = item.Certificazione.Prospetti.Sum(x => x.Millesimi);

            Millesimi = item.Millesimi;
            // Must stay below the assignments of Millesimi and TotMillesimi, because it reads
            // both. Example: 125 / 1000 * 100 = 12.5, kept as 12.50, and 1 / 3 * 100 rounds to
            // 33.33. Math.Round with two digits uses banker's rounding on exact midpoints. If the
            // rows sum to zero millesimi, the decimal division throws DivideByZeroException.
            Percentuale = System.Math.Round((Millesimi / TotMillesimi) * 100, 2);
            Catastale = item.RenditaCatastale;
            Effettiva = item.RenditaEffettiva;
            Imu = item.ImuVersata;
        }

        /// <summary>
        /// The new definitions are not stored, so each one is attached through the parent passed to
        /// its constructor. Nested types add their own fields under the complex node created for
        /// them, and both recipient groups reuse the field list of DestinatarioComunicazione.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Soggetto", "Soggetto",  MergeFieldType.Complex));
            
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "DestinatarioOriginale", "Destinatario Originale",  MergeFieldType.Complex));

            new MergeFieldDefinition(parent, "Catastale", "Catastale");
            new MergeFieldDefinition(parent, "Effettiva", "Effettiva");
            new MergeFieldDefinition(parent, "Ici", "Ici");
            new MergeFieldDefinition(parent, "Imu", "Imu");
            new MergeFieldDefinition(parent, "Millesimi", "Millesimi");
            new MergeFieldDefinition(parent, "Percentuale", "Percentuale");

            Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio", "Condominio",  MergeFieldType.Complex));
            new MergeFieldDefinition(parent, "Anno", "Anno");
            new MergeFieldDefinition(parent, "Descrizione", "Descrizione");
            new MergeFieldDefinition(parent, "Indirizzo", "Indirizzo");
            new MergeFieldDefinition(parent, "RiferimentiCatastali", "RiferimentiCatastali");
            new MergeFieldDefinition(parent, "CodiceComune", "CodiceComune");
            new MergeFieldDefinition(parent, "TotCatastale", "Tot. Catastale");
            new MergeFieldDefinition(parent, "TotEffettiva", "Tot. Effettiva");
            new MergeFieldDefinition(parent, "TotImu", "Tot. Imu");
            new MergeFieldDefinition(parent, "TotMillesimi", "Tot. Millesimi");
        }

        public Condominio Condominio { get; set; }
        public int Anno { get; set; }
        public string Descrizione { get; set; }
        public string Indirizzo { get; set; }
        public string RiferimentiCatastali { get; set; }
        public string CodiceComune { get; set; }
        public decimal TotCatastale { get; set; }
        public decimal TotEffettiva { get; set; }
        public decimal TotImu { get; set; }
        public decimal TotMillesimi { get; set; }

        public decimal Catastale { get; set; }
        public decimal Effettiva { get; set; }
        public decimal Imu { get; set; }
        public decimal Millesimi { get; set; }
        public decimal Percentuale { get; set; }
    }
}
