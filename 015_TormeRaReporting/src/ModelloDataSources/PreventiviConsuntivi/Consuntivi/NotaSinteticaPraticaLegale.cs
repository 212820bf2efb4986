/*
 * Builds the report view of a legal case (Pratica) for summary notes. FillMergeFields declares
 * scalar fields, a complex Legale node and a Controparti collection whose item fields come from
 * NotaSinteticaPraticaLegaleControparte. The Pratica constructor turns enum values into
 * description text and merges two kinds of counterparties into one list.
 */
using System;
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini.Pratiche;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi.Consuntivi
{
    public class NotaSinteticaPraticaLegale : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            // Unlike the sibling classes, the date uses a plain format expression instead of
            // CreateDateMergeField.
            new MergeFieldDefinition(parent, "Data") { FormatExpression = "dd/MM/yyyy" };
            new MergeFieldDefinition(parent, "Protocollo");
            new MergeFieldDefinition(parent, "Numero");
            new MergeFieldDefinition(parent, "Descrizione");
            new MergeFieldDefinition(parent, "Tipo");
            new MergeFieldDefinition(parent, "Grado");
            new MergeFieldDefinition(parent, "Tribunale");
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Legale", "Legale", MergeFieldType.Complex));
            NotaSinteticaPraticaLegaleControparte.FillMergeFields(new MergeFieldDefinition(parent, "Controparti", "Controparti", MergeFieldType.Collection));
        }

        public NotaSinteticaPraticaLegale(int index)
        {
            this.Data = DateTime.Today;
            // The sample protocol is the index, a slash and the current year, e.g. index 7 gives
            // "7/" followed by the year.
            this.Protocollo = $"{index}/{DateTime.Today.Year}";
            this.Numero = $"{index}";
            this.Descrizione = TestData("DESCRIZIONE", index);
            this.Tipo = TipoPratica.Altro.GetDescrizione();
            this.Grado = GradoPratica.Primogrado.GetDescrizione();
            this.Tribunale = TestData("TRIBUNALE", index);
            this.Legale = new DestinatarioComunicazione(index);
            this.Controparti = GetTestData<NotaSinteticaPraticaLegaleControparte>(5);
        }

        public NotaSinteticaPraticaLegale(Pratica item)
        {
            this.Data = item.DataPratica;
            this.Protocollo = item.NumeroAnnoProtocollo;
            this.Numero = item.NumeroPratica;
            this.Descrizione = item.Descrizione;
            this.Tipo = item.TipoPratica.GetDescrizione();
            this.Grado = item.GradoPratica.GetDescrizione();
            this.Tribunale = item.Tribunale;
            this.Legale = new DestinatarioComunicazione(item.Legale);
            // Counterparties are sorted by type, then by description, and copied into a new list;
            // ToList makes it a List the loop below can append to.
            this.Controparti = item.ContropartiPratica.OrderBy(i => i.TipoContropartePratica).ThenBy(i => i.Descrizione).Select(i => new NotaSinteticaPraticaLegaleControparte(i)).ToList();
            // Counterparties from ContropartiCensitePratica are appended after the sorted ones, in
            // their own order and not sorted with them.
            foreach (var controparte in item.ContropartiCensitePratica)
            {
                // The index constructor serves only to get an instance; both of its sample values
                // are overwritten on the next lines.
                var noteControparte = new NotaSinteticaPraticaLegaleControparte(0);
                // Tipo here is the enum's ToString name, not GetDescrizione as for the sorted
                // entries; a null description becomes an empty string.
                noteControparte.Tipo = controparte.TipoContropartePratica.ToString();
                noteControparte.Descrizione = controparte.DescrizioneControparte?.ToString() ?? "";
                this.Controparti.Add(noteControparte);
            }
        }

        public DateTime Data { get; set; }
        public string Protocollo { get; set; }
        public string Numero { get; set; }
        public string Tipo { get; set; }
        public string Grado { get; set; }
        public DestinatarioComunicazione Legale { get; set; }
        public string Tribunale { get; set; }
        public string Descrizione { get; set; }
        public List<NotaSinteticaPraticaLegaleControparte> Controparti { get; set; }
    }
}
