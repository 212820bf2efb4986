/*
 * Fills the text boxes of an existing PDF form with fixed sample values, saves the result under a
 * second path and then opens it. The document is loaded from the template path, each named control
 * is cast to a text box and given its text, and the result is saved before the using block
 * disposes the document.
 */
using BitMiracle.Docotic.Pdf;

namespace TormeRa.PdfGenerators.Bollettini
{
    public static class TestBollettini
    {
        public static void TestGeneraBollettino()
        {
            var path_bollo = @"C:\Users\demo.user\tmp\template_td896_bottom.pdf";
            var result_bollo = @"C:\Users\demo.user\tmp\bollettino_result.pdf";

            // The template is only read here; all changes go to the separate output path at Save,
            // so the template file stays unchanged.
            using (var docBollo = new PdfDocument(path_bollo))
            {
                // Only the first page is set to portrait; any other pages in the template keep
                // their own orientation.
                docBollo.Pages[0].Orientation = PdfPaperOrientation.Portrait;
                // Each control is looked up by its field name. If that name is absent or names
                // something other than a text box, the cast or the Text assignment that follows
                // throws, and nothing is saved.
                var ibo = docBollo.GetControl("IntestatoA");
                ((PdfTextBox)ibo).Text = "ASSOCIAZIONE ESEMPIO";

                var pda = docBollo.GetControl("EseguitoDa");
                ((PdfTextBox)pda).Text = "MARIO ESEMPIO VIA DELLE PROVE 1 CITTA";

                var pim = docBollo.GetControl("Importo");
                ((PdfTextBox)pim).Text = "1234,56";

                var pcC = docBollo.GetControl("CC");
                ((PdfTextBox)pcC).Text = "19594712";

                var pcA = docBollo.GetControl("Causale");
                ((PdfTextBox)pcA).Text = "CANONE AFFITTO SECONDO TRIMESTRE 2019";

                var pdS = docBollo.GetControl("IBAN");
                ((PdfTextBox)pdS).Text = "IT34X07123456789";

                var pfM = docBollo.GetControl("CodiceCliente");
                ((PdfTextBox)pfM).Text = "201106000006117254";

                // This long digit string is written into the full_code box unchanged; no
                // formatting or check is applied to it.
                var value = "18201106000006117254120000195947121000000063003896";
                var fc = docBollo.GetControl("full_code");
                ((PdfTextBox)fc).Text = value;
                                
                docBollo.Save(result_bollo);
            }
            // This runs after the using block has disposed the document, so the saved file is
            // complete and closed when Process.Start receives its path.
            System.Diagnostics.Process.Start(result_bollo);
        }
    }
}
