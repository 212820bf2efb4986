/*
 * Fills the Fisconline enrolment PDF. The first page carries the applicant, the legal entity and
 * the ticked operations, and further pages list the appointed managers four to a page. GeneraPdf
 * sets cf before CompilaPagina1 reads it. CompilaPagina2 adds its own pages, so it must run after
 * page one is complete. All y values are shifted by 8.
 */
using TormeRa.Model.AgenziaEntrate.Fisconline;
using System;

namespace TormeRa.PdfGenerators.AgenziaEntrate.Fisconline
{
    /// <summary>
    /// Generatore PDF per il modello AdesioneFisconline
    /// </summary>
    public class Pdf2021 : BasePDFGenerator, IPdfWriter
    {
        string cf;

        // Immagine pdf di sfondo
        private readonly string _baseImageFolder = System.IO.Path.Combine(PdfTools.DirectorySfondi, @"Fisconline\");
        string Pdfimage_1 { get { return _baseImageFolder+"Abilitazione_fisconline.png"; } }
        string Pdfimage_2 { get { return _baseImageFolder + "GestoriIncaricati.PNG"; } }

        private int Offset
        {
            get { return 12; }
        }
        private int OffsetCf
        {
            get { return Offset + 60; }
        }
        private string GetCf(ModelloAdesione mod)
        {
            return TormeRa.Common.Utils.StringUtils.FirstNotNullNotEmpty(mod.CodiceFiscale, mod.PartitaIVA);
        }

        public string GeneraPdf(ModelloAdesione mod)
        {
            cf = GetCf(mod);
            this.CreateDocument();
            this.AddBackgroundImage(Pdfimage_1);
            CompilaPagina1(mod);
            CompilaPagina2(mod);
            
            this.Save();
            return TempFileName;
        }

        void CompilaPagina1(ModelloAdesione mod)
        {
            int offset = 8;
            WriteChar(120, 140 + offset, cf, 14.5, 0, true);

            WriteText(120, 167 + offset, mod.CognomeNome, PdfTextAlign.Left, true);
            WriteText(120, 190 + offset, mod.LuogoNascita, PdfTextAlign.Left, true);
            WriteText(455, 190 + offset, mod.DataNascita, PdfTextAlign.Left, true);

            WriteText(120, 214 + offset, mod.Indirizzo, PdfTextAlign.Left, true);
            WriteText(120, 238 + offset, mod.Email, PdfTextAlign.Left, true);
            WriteText(455, 238 + offset, mod.Telefono, PdfTextAlign.Left, true);

            WriteChar(120, 335 + offset, mod.LCodiceFiscale, 14.5, 0, true);
            WriteText(120, 357 + offset, mod.LDenominazione, PdfTextAlign.Left, true);
            WriteText(120, 382 + offset, mod.LIndirizzo, PdfTextAlign.Left, true);
                
            // operazione is a comma-separated list of row numbers starting at 1, and each entry n
            // ticks the row at 657 + 13.3 × (n − 1), so "1,3" gives marks at 657 and 683.6.
            // int.Parse throws on any entry that is not an integer, including an empty piece left
            // by a trailing comma.
            var ops = mod.operazione.Split(',');
            foreach (var x in ops)
            {
                float y = 649 + offset;
                var m = int.Parse(x) - 1;
                y += 13.3f * m;
                WriteText(48, y, "X", PdfTextAlign.Center);
            }

            WriteText(87, 769 + offset, mod.DataPresentazione?.ToString("dd/MM/yyyy"), PdfTextAlign.Left, true);
        }

        void CompilaPagina2(ModelloAdesione mod)
        {
            int offset = 8;
            var numGestori = mod.GestoriIncaricati.Count;
            // With no managers no page is added, so the document keeps only page one.
            if (numGestori == 0)
                return;
            int yPrima = 239;
            int y = 0;

            foreach (GestoreIncaricato gest in mod.GestoriIncaricati)
            {
                // y counts the managers already written, so every fourth one (0, 4, 8…) starts a
                // new page with its own background and the LCodiceFiscale header, and the row
                // resets to 247. Rows are 48 apart, which puts four managers at 247, 295, 343 and
                // 391; the fifth opens a new page.
                if(y % 4 == 0)
                {
                    this.AddPage();
                    this.AddBackgroundImage(Pdfimage_2);
                    WriteChar(125, 177 + offset, mod.LCodiceFiscale, 14.5, 0, true);
                    yPrima = 239 + offset;
                }
                WriteText(36, yPrima, gest.TipoOperazione.ToString(), PdfTextAlign.Center, true);
                WriteChar(125, yPrima, gest.CodiceFiscale, 14.5, 0, true);
                WriteChar(457, yPrima, gest.DataNascita.ToString("ddMMyyyy"), 14.5, 0, true);
                WriteText(125, yPrima + 23, gest.Cognome, PdfTextAlign.Left, true);
                WriteText(413, yPrima + 23, gest.Nome, PdfTextAlign.Left, true);
                yPrima = yPrima + 48;
                y++;
            }
            
        }
    }
}
