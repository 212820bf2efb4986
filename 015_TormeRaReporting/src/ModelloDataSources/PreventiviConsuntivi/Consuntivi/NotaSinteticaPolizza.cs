/*
 * Turns an insurance policy into report data for summary notes: FillMergeFields declares the
 * fields, and the constructors fill them with sample values or from a PolizzaAssicurativa. Both
 * the insurer and the agency are nested DestinatarioComunicazione objects under their own complex
 * nodes.
 */
using System;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;

namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi.Consuntivi
{
    public class NotaSinteticaPolizza : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Compagnia", "Compagnia", MergeFieldType.Complex));
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Agenzia", "Agenzia", MergeFieldType.Complex));
            new MergeFieldDefinition(parent, "NumeroPolizza", "Nr. Polizza");
            new MergeFieldDefinition(parent, "Descrizione", "Descrizione");
            CreateDateMergeField(parent, "Scadenza", "Scadenza");
            // Unlike the other amounts this pattern has three sections; read as a .NET custom
            // numeric format, the empty middle section leaves nonzero values to the first pattern
            // and a premium of 0 prints as a dash.
            new MergeFieldDefinition(parent, "Premio", "Premio") { FormatExpression = "€ #,##0.00;;-" };
        }

        public NotaSinteticaPolizza(int index)
        {
            // Sample data uses the same index for company and agency, so both nested blocks show
            // matching text; the expiry is 30 days from today.
            this.Compagnia = new DestinatarioComunicazione(index);
            this.Agenzia = new DestinatarioComunicazione(index);
            this.NumeroPolizza = TestData("NR POLIZZA", index);
            this.Descrizione = TestData("DESCRIZIONE", index);
            this.Scadenza = DateTime.Today.AddDays(30);
            this.Premio = 1000;
        }

        public NotaSinteticaPolizza(PolizzaAssicurativa item)
        {
            this.Compagnia = new DestinatarioComunicazione(item.CompagniaAssicurativa);
            this.Agenzia = new DestinatarioComunicazione(item.Agenzia);
            this.NumeroPolizza = item.NumeroPolizza;
            this.Descrizione = item.Descrizione;
            this.Scadenza = item.Scadenza;
            this.Premio = item.Premio;
        }

        public DestinatarioComunicazione Compagnia { get; set; }
        public DestinatarioComunicazione Agenzia { get; set; }
        public string NumeroPolizza { get; set; }
        public string Descrizione { get; set; }
        public DateTime Scadenza { get; set; }
        public decimal Premio { get; set; }
    }
}
