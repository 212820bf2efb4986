/*
 * Builds the merge-field data source for a contract communication, from either sample values or a
 * stored contract plus a chosen recipient. FillMergeFields declares the field tree a template can
 * use, with Studio, Condominio, Soggetto and Fornitore as nested groups and Dettagli as a repeated
 * collection. Both constructors fill properties with the same names. InfoDettaglioContratto
 * supplies both the field list and the rows for that collection.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.ModelloDataSources.Contratti
{
    public class ComunicazioneContratto : BaseModelloDataSource, IModelloDataSource
    {
        /// <summary>
        /// Declares the template fields under parent. Each name given here matches a property of
        /// this class, so a property that is added or renamed needs its definition changed to
        /// match. Each nested group reuses the FillMergeFields of the type it holds.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            StudioAmministratori.FillMergeFields(new MergeFieldDefinition(parent, "Studio", "Studio", MergeFieldType.Complex));
            Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio", "Condominio", MergeFieldType.Complex));
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Soggetto", "Soggetto",
                MergeFieldType.Complex));
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Fornitore", "Fornitore",
                MergeFieldType.Complex));

            new MergeFieldDefinition(parent, "NumeroContratto", "Nr. Contratto");
            CreateDateMergeField(parent, "DataContratto", "Data Contratto");
            new MergeFieldDefinition(parent, "Tipologia");
            new MergeFieldDefinition(parent, "Descrizione");
            new MergeFieldDefinition(parent, "Stato");
            var imp = new MergeFieldDefinition(parent, "Importo");
            // Formats the amount with a euro sign, thousands grouping and two decimals, so the
            // sample value 1000 reads as € 1,000.00 under an English-style culture.
            imp.FormatExpression = "€ #,##0.00";
            CreateDateMergeField(parent, "Scadenza", "Scadenza");
            InfoDettaglioContratto.FillMergeFields(new MergeFieldDefinition(parent, "Dettagli", "Dettagli",
                MergeFieldType.Collection));
        }

        /// <summary>
        /// Sample instance for template design. Every nested object and text field is built from
        /// the same index i, the contract is dated today and expires 120 days later, and the amount
        /// is fixed at 1000.
        /// </summary>
        public ComunicazioneContratto(int i)
        {
            Studio = new StudioAmministratori(i);
            Condominio = new Condominio(i);
            Soggetto = new DestinatarioComunicazione(i);
            Fornitore = new DestinatarioComunicazione(i);
            NumeroContratto = TestData("NUMERO CONTRATTO", i);
            DataContratto = DateTime.Today;
            Tipologia = TestData("TIPOLOGIA", i);
            Descrizione = TestData("DESCRIZIONE", i);
            Stato = TestData("STATO", i);
            Importo = 1000;
            Scadenza = DateTime.Today.AddDays(120);
            Dettagli = GetTestData<InfoDettaglioContratto>();
        }
        /// <summary>
        /// Real instance. Studio and Condominio come from the contract's condominium, Soggetto is
        /// the recipient passed in rather than anything on the contract, and Fornitore is the
        /// contract's supplier.
        /// </summary>
        public ComunicazioneContratto(Contratto item, IDestinatarioComunicazione destinatario)
        {
            Studio = new StudioAmministratori(item.Condominio.Studio);
            Condominio = new Condominio(item.Condominio);
            Soggetto = new DestinatarioComunicazione(destinatario);
            Fornitore = new DestinatarioComunicazione(item.Fornitore);
            NumeroContratto = item.NumeroContratto;
            DataContratto = item.DataContratto;
            Tipologia = item.Tipologia;
            Descrizione = item.Descrizione;
            // Stato holds the status enum's description text from GetDescrizione, not the raw enum
            // name.
            Stato = item.StatoContratto.GetDescrizione();
            Importo = item.Importo;
            Scadenza = item.Scadenza;
            Dettagli = new List<InfoDettaglioContratto>();
            // Details are listed by Tipologia. That same value becomes each row's Descrizione, so
            // the rows appear sorted by the text they show.
            foreach (var i in item.Dettagli.OrderBy(x => x.Tipologia))
            {
                Dettagli.Add(new InfoDettaglioContratto(i));
            }
        }

        public StudioAmministratori Studio { get; set; }
        public Condominio Condominio { get; set; }
        public DestinatarioComunicazione Soggetto { get; set; }
        public DestinatarioComunicazione Fornitore { get; set; }
        public String NumeroContratto { get; set; }
        public DateTime DataContratto { get; set; }
        public String Tipologia { get; set; }
        public String Descrizione { get; set; }
        public String Stato { get; set; }
        public Decimal Importo { get; set; }
        /// <summary>
        /// Nullable, unlike DataContratto, so a contract without an expiry can be represented.
        /// </summary>
        public DateTime? Scadenza { get; set; }
        public List<InfoDettaglioContratto> Dettagli { get; set; }
    }

    public class InfoDettaglioContratto : BaseModelloDataSource
    {
        /// <summary>
        /// Declares only Descrizione and Importo for a detail row. Unlike the parent's Importo,
        /// this Importo gets no format expression.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {

            new MergeFieldDefinition(parent, "Descrizione");
            new MergeFieldDefinition(parent, "Importo");
        }

        /// <summary>
        /// Sample row whose amount grows with the index: index 0 gives 0 and index 3 gives 1500.
        /// </summary>
        public InfoDettaglioContratto(Int32 index)
        {
            Importo = 500 * index;
            Descrizione = TestData("DESCRIZIONE", index);
        }

        /// <summary>
        /// Maps a contract detail: its Valore becomes Importo, and its Tipologia is shown as
        /// Descrizione.
        /// </summary>
        public InfoDettaglioContratto(DettaglioContratto item)
        {
            Importo = item.Valore;
            Descrizione = item.Tipologia;
        }

        public String Descrizione { get; set; }
        public Decimal Importo { get; set; }
    }
}
