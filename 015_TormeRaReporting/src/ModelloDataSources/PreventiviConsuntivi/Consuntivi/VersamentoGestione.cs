/*
 * Turns one payment and its allocations within a management period into report data.
 * VersamentoGestione carries the payment's header fields and amounts, plus a list of
 * VersamentoGestioneRipartizione rows with one row per allocation. FillMergeFields on the outer
 * class nests the row fields under a collection field named Ripartizioni, which mirrors the list
 * property. Each class also has an index constructor that fills in sample values.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Condomini.Pratiche;
using TormeRa.Model.Gestioni.Versamenti;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi.Consuntivi
{
    public class VersamentoGestione : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Data") { FormatExpression = "dd/MM/yyyy" };
            new MergeFieldDefinition(parent, "DataContabile") { FormatExpression = "dd/MM/yyyy" };
            new MergeFieldDefinition(parent, "Soggetto");
            new MergeFieldDefinition(parent, "EffettuatoDa", "Effettuato Da");
            new MergeFieldDefinition(parent, "Importo") { FormatExpression = "€ #,##0.00" };
            new MergeFieldDefinition(parent, "ImportoGestione", "Importo Gestione") { FormatExpression = "€ #,##0.00" };
            new MergeFieldDefinition(parent, "Note");
            new MergeFieldDefinition(parent, "Informazioni");
            new MergeFieldDefinition(parent, "Fondo");
            // Ripartizioni is a collection field, so its row fields are declared under it rather
            // than on the payment itself.
            VersamentoGestioneRipartizione.FillMergeFields(new MergeFieldDefinition(parent, "Ripartizioni", "Ripartizioni", MergeFieldType.Collection));
        }

        public VersamentoGestione(int index)
        {
            Data = DateTime.Today;
            Soggetto = TestData("SOGGETTO", index);
            EffettuatoDa = TestData("EFFETTUATO DA", index);
            ImportoGestione = 50;
            Importo = 100;
            Note = TestData("NOTE", index);
            Informazioni = TestData("INFORMAZIONI", index);
            Fondo = TestData("FONDO", index);
            Ripartizioni = new List<VersamentoGestioneRipartizione>();
            for (var i = 0; i < 5; i++)
                Ripartizioni.Add(new VersamentoGestioneRipartizione(i));
        }

        public VersamentoGestione(Versamento versamento, List<RipartizioneVersamento> ripartizioni)
        {
            Data = versamento.Data;
            DataContabile = versamento.DataContabile;
            Soggetto = versamento.Soggetto.Denominazione;
            // The payer name is left blank when it equals the subject's denomination, so the field
            // shows only a payer who differs from the subject.
            EffettuatoDa = Soggetto == versamento.EffettuatoDa ? "" : versamento.EffettuatoDa;
            // ImportoGestione sums only the allocations passed in, while Importo is the full
            // payment. For example, a 100 payment with allocations of 30 and 20 gives 50 and 100.
            ImportoGestione = ripartizioni.Sum(x => x.Importo);
            Importo = versamento.ImportoComplessivo;
            Note = versamento.Note;
            Informazioni = versamento.InformazioniPagamento;
            // A missing fund prints as a dash rather than as an empty value.
            Fondo = versamento.Fondo != null ? versamento.Fondo.Descrizione : "-";

            // Rows are sorted by unit code, so the printed allocation list follows unit order
            // whatever the input order.
            Ripartizioni = ripartizioni.OrderBy(x => x.Intestatario.CodiceUnitaInGestione).Select(x => new VersamentoGestioneRipartizione(x)).ToList();
        }

        public DateTime Data { get; set; }

        public DateTime DataContabile { get; set; }

        public string Soggetto { get; set; }

        public string EffettuatoDa { get; set; }

        public decimal ImportoGestione { get; set; }

        public decimal Importo { get; set; }

        public string Note { get; set; }

        public string Informazioni { get; set; }

        public string Fondo { get; set; }

        public List<VersamentoGestioneRipartizione> Ripartizioni { get; set; }
    }

    public class VersamentoGestioneRipartizione : BaseModelloDataSource
    {

        /// <summary>
        /// Declares the row fields under the Ripartizioni collection; the property names must match
        /// these strings.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Unita");
            new MergeFieldDefinition(parent, "Tipo");
            new MergeFieldDefinition(parent, "Rata");
            new MergeFieldDefinition(parent, "Importo") { FormatExpression = "€ #,##0.00" };

            new MergeFieldDefinition(parent, "DataVersamento", "Data versamento") { FormatExpression = "dd/MM/yyyy" };
        }
        /// <summary>
        /// Sample rows leave DataVersamento unset, so it stays null.
        /// </summary>
        public VersamentoGestioneRipartizione(int index)
        {
            Unita = TestData("UNITA", index);
            Tipo = TestData("TIPO", index);
            Rata = TestData("RATA", index);
            Importo = 100;
        }
        public VersamentoGestioneRipartizione(RipartizioneVersamento item)
        {
            Unita = item.Intestatario.CodiceUnitaInGestione;
            // Acconto allocations print as A; every other type prints as R.
            Tipo = item.TipoVersamento == TipoVersamento.Acconto ? "A" : "R";
            Rata = item.Rata != null ? item.Rata.Descrizione : "-";
            Importo = item.Importo;

            // The null-conditional leaves DataVersamento null when the allocation has no payment
            // attached.
            DataVersamento = item.Versamento?.Data;
        }

        public String Unita { get; set; }

        public String Tipo { get; set; }

        public String Rata { get; set; }

        public decimal Importo { get; set; }

        public DateTime? DataVersamento { get; set; }
    }
}
