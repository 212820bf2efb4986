/*
 * Builds the summary of a real-estate certification: the certification's header values plus one
 * RigaRiepilogo per subject row, each with its share of the total millesimi. The model constructor
 * sums the millesimi once, then walks the rows sorted by subject name, copying the amounts and
 * computing each percentage against that sum. The index constructor fills ten equal rows instead.
 * The TotX properties are recomputed from Righe on every read, while RenditaCatastale,
 * RenditaEffettiva and ImuVersata keep the header figures, so the two sets can differ.
 * FillMergeFields registers the header fields and a collection node whose children come from
 * RigaRiepilogo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common.Utils;
using TormeRa.Model.CertificazioniBeniImmobili;

namespace TormeRa.Reporting.ModelloDataSources.CertificazioniBeniImmobili
{
    // ReSharper disable InconsistentNaming
    public class Riepilogo : BaseModelloDataSource, IModelloDataSource
    {
        public Riepilogo(int index)
        {
            Condominio = new Condominio(index);
            Anno = DateTime.Today.Year;
            Descrizione = TestData("DESCRIZIONE", index);
            Indirizzo = TestData("INDIRIZZO", index);
            RiferimentiCatastali = TestData("RIFERIMENTI CATASTALI", index);
            CodiceComune = TestData("XXX", index);
            RenditaCatastale = 1000;
            RenditaEffettiva = 13000;
            ImuVersata = 1000;
            
            // Ten rows of 100 millesimi give TotMillesimi 1000, so the fixed Percentuale of 10 on
            // each row matches its share.
            Righe = new List<RigaRiepilogo>();
            for (int i = 0; i < 10; i++)
            {
                var riga = new RigaRiepilogo();
                riga.Soggetto = TestData("SOGGETTO", i);
                riga.Millesimi = 100;
                riga.Effettiva = 1000;
                riga.Catastale = 1000;
                riga.Imu = 1000;
                riga.Percentuale = 10;
                Righe.Add(riga);
            }
        }
        public Riepilogo(CertificazioneBeniImmobili item)
        {
            Condominio = new Condominio(item.Condominio);
            Anno = item.AnnoCertificazione;
            Descrizione = item.Descrizione;
            Indirizzo = item.Indirizzo;
            RiferimentiCatastali = item.DatiCatastali;
            CodiceComune = item.CodiceCatastaleComune;
            RenditaCatastale = item.RenditaCatastale;
            RenditaEffettiva = item.RenditaEffettiva;
            ImuVersata= item.ImuVersata;

            // Summed once before the loop, so that every row divides by the same total; a zero
            // total makes the division below throw DivideByZeroException.
            var totMillesimi = item.Prospetti.Sum(x => x.Millesimi);

            Righe = new List<RigaRiepilogo>();
            // Rows are added in ascending order of Soggetto.Denominazione, and Righe keeps that
            // order.
            foreach (var riga in item.Prospetti.OrderBy(x=>x.Soggetto.Denominazione))
            {
                var riepilogo = new RigaRiepilogo();
                riepilogo.Soggetto = riga.Soggetto.Denominazione;
                riepilogo.Millesimi = riga.Millesimi;
                riepilogo.Effettiva = riga.RenditaEffettiva;
                riepilogo.Catastale = riga.RenditaCatastale;
                riepilogo.Imu = riga.ImuVersata;
                // Each percentage is rounded on its own, so the column need not add up to exactly
                // 100: three rows of one third each give 33.33, totalling 99.99.
                riepilogo.Percentuale = System.Math.Round((riepilogo.Millesimi / totMillesimi) * 100,2);

                Righe.Add(riepilogo);
            }
        }


        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio", "Condominio",  MergeFieldType.Complex));
            new MergeFieldDefinition(parent, "Anno", "Anno");
            new MergeFieldDefinition(parent, "Descrizione", "Descrizione");
            new MergeFieldDefinition(parent, "Indirizzo", "Indirizzo");
            new MergeFieldDefinition(parent, "RiferimentiCatastali", "RiferimentiCatastali");
            new MergeFieldDefinition(parent, "CodiceComune", "CodiceComune");
            new MergeFieldDefinition(parent, "RenditaCatastale", "Rendita Catastale");
            new MergeFieldDefinition(parent, "RenditaEffettiva", "Rendita Effettiva");
            new MergeFieldDefinition(parent, "ImuVersata", "Imu Versata");
            new MergeFieldDefinition(parent, "TotMillesimi", "Tot. Mill.");
            new MergeFieldDefinition(parent, "TotCatastale", "Tot. Catastale");
            new MergeFieldDefinition(parent, "TotEffettiva", "Tot. Effettiva");
            new MergeFieldDefinition(parent, "TotImu", "Tot. Imu");


            RigaRiepilogo.FillMergeFields(new MergeFieldDefinition(parent, "Righe", "Righe",  MergeFieldType.Collection));
        }


        public Condominio Condominio { get; set; }
        public int Anno { get; set; }
        public string Descrizione { get; set; }
        public string Indirizzo { get; set; }
        public string RiferimentiCatastali { get; set; }
        public string CodiceComune { get; set; }
        public decimal RenditaCatastale { get; set; }
        public decimal RenditaEffettiva { get; set; }
        public decimal ImuVersata { get; set; }

        /// <summary>
        /// Derived on every read from whatever Righe holds at that moment, so rows added or changed
        /// later are reflected. Both constructors set Righe; a null Righe would make Sum throw
        /// ArgumentNullException.
        /// </summary>
        public decimal TotMillesimi => Righe.Sum(x => x.Millesimi);
        public decimal TotCatastale => Righe.Sum(x => x.Catastale);
        public decimal TotEffettiva => Righe.Sum(x => x.Effettiva);
        public decimal TotImu => Righe.Sum(x => x.Imu);

        public List<RigaRiepilogo> Righe { get; set; }

        
    }

    /// <summary>
    /// One line of the summary, filled by Riepilogo's model constructor with the subject's name,
    /// millesimi, amounts and percentage.
    /// </summary>
    public class RigaRiepilogo : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Soggetto");
            new MergeFieldDefinition(parent, "Millesimi");
            new MergeFieldDefinition(parent, "Catastale");
            new MergeFieldDefinition(parent, "Effettiva");
            new MergeFieldDefinition(parent, "Ici");
            new MergeFieldDefinition(parent, "Imu");
        }
        public string Soggetto{ get; set; }
        public decimal Millesimi { get; set; }
        public decimal Percentuale { get; set; }
        public decimal Catastale { get; set; }
        public decimal Effettiva { get; set; }
        public decimal Imu { get; set; }

    }
}
