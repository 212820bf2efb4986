/*
 * Shapes a supplier contract into a flat report object for consuntivo summary notes.
 * FillMergeFields declares the merge fields a template can use, and the two constructors fill the
 * matching properties either with sample values or from a Contratto. The supplier is a nested
 * DestinatarioComunicazione, so its fields sit under a complex "Fornitore" node.
 */
using System;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;

namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi.Consuntivi
{
    public class NotaSinteticaContratto : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            // Field names here match the property names below, so renaming one side without the
            // other leaves them out of step.
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Fornitore", "Fornitore", MergeFieldType.Complex));
            new MergeFieldDefinition(parent, "NumeroContratto", "Nr. Contratto");
            CreateDateMergeField(parent, "DataContratto", "Data Contratto");
            new MergeFieldDefinition(parent, "Tipologia");
            new MergeFieldDefinition(parent, "Descrizione");
            new MergeFieldDefinition(parent, "Importo") { FormatExpression = "€ #,##0.00" };
            CreateDateMergeField(parent, "Scadenza", "Scadenza");
        }

        /// <summary>
        /// Sample instance for template design: the index varies the text fields, while the amount
        /// is fixed at 1000 and the expiry falls 120 days after today.
        /// </summary>
        public NotaSinteticaContratto(int i)
        {
            this.Fornitore = new DestinatarioComunicazione(i);
            this.NumeroContratto = TestData("NUMERO CONTRATTO", i);
            this.DataContratto = DateTime.Today;
            this.Tipologia = TestData("TIPOLOGIA", i);
            this.Descrizione = TestData("DESCRIZIONE", i);
            this.Importo = 1000;
            this.Scadenza = DateTime.Today.AddDays(120);
        }

        public NotaSinteticaContratto(Contratto item)
        {
            this.Fornitore = new DestinatarioComunicazione(item.Fornitore);
            this.NumeroContratto = item.NumeroContratto;
            this.DataContratto = item.DataContratto;
            this.Tipologia = item.Tipologia;
            this.Descrizione = item.Descrizione;
            this.Importo = item.Importo;
            this.Scadenza = item.Scadenza;
        }


        public DestinatarioComunicazione Fornitore { get; set; }
        public string NumeroContratto { get; set; }
        public DateTime DataContratto { get; set; }
        public string Tipologia { get; set; }
        public string Descrizione { get; set; }
        public decimal Importo { get; set; }
        /// <summary>
        /// Nullable, so a contract can be shown without an expiry date.
        /// </summary>
        public DateTime? Scadenza { get; set; }
    }
}
