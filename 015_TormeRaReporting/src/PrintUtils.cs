/*
 * Builds and adjusts printable output: it joins Word documents held in RichEditDocumentServer
 * instances, puts a cover page in front, stamps page numbers, and writes the result to a temporary
 * DOCX, RTF or PDF file whose path is returned. MergeDocuments and AddCover load OpenXml files and
 * rework them, through Append and its section helpers or through direct section edits. They call
 * AddPageNumber when asked, and both export PDFs with the shared DefaultPdfExportOptions. A second
 * group of methods tunes a report preview: ConfigurePrintingSystem hides commands and the ribbon
 * group named "Document", while AddCommand and the button helpers show that group again or add a
 * "Copertina" group and attach click handlers. The last helpers resize a signature picture box and
 * measure label text in report units.
 */
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace TormeRa.Reporting
{
    public class PrintUtils
    {

        /// <summary>
        /// Shared, mutable options used by the PDF branches of AddCover and MergeDocuments;
        /// changing a property here changes every later export that uses them.
        /// </summary>
        public static PdfExportOptions DefaultPdfExportOptions = new PdfExportOptions()
        {
            Compressed = true,
            ConvertImagesToJpeg = true,
        };


        /// <summary>
        /// Appends all of source's content to the end of target, then gives each matching target
        /// section the source section's paper kind, orientation, margins and primary header and
        /// footer. Source is changed too: its abstract numbering list ids are rewritten before the
        /// copy.
        /// </summary>
        public static void Append(Document source, Document target, bool newPageBetweenDocuments)
        {
            // ids maps each source abstract numbering list id to its replacement; generatedIds
            // holds the ids target already uses, which no replacement may take.
            var ids = new Dictionary<int, int>();
            var generatedIds = new HashSet<int>();


            var abstractNumberingLists = target.AbstractNumberingLists;
            for (int i = 0; i < abstractNumberingLists.Count; i++)
            {
                generatedIds.Add(abstractNumberingLists[i].Id);
            }


            abstractNumberingLists = source.AbstractNumberingLists;
            for (int i = 0; i < abstractNumberingLists.Count; i++)
            {
                if (!ids.ContainsKey(abstractNumberingLists[i].Id))
                {
                    ids.Add(abstractNumberingLists[i].Id, 0);
                }
            }

            // Draws a random non-negative id for each source list, redrawing while it equals any
            // old source id or any target id, so a relabeled list never takes an id that target
            // already has.
            var random = new Random();
            for (int i = 0; i < abstractNumberingLists.Count; i++)
            {
                var oldId = abstractNumberingLists[i].Id;
                var newId = random.Next();
                while (ids.ContainsKey(newId) || generatedIds.Contains(newId))
                    newId = random.Next();
                ids[oldId] = newId;
            }


            // The rewrite runs before the insert, so the copied lists enter target under their new
            // ids; duplicate source ids all map to the last id drawn for them.
            for (int i = 0; i < abstractNumberingLists.Count; i++)
            {
                abstractNumberingLists[i].Id = ids[abstractNumberingLists[i].Id];
            }

            // The extra section puts the source on a new page; without it, the first source
            // section's content continues inside target's last section.
            if (newPageBetweenDocuments)
            {
                target.AppendSection();
            }

            // Read after the optional new section and before the insert: the first inserted source
            // section lands in target's last section, so source section i maps to target section
            // targetIndex + i. Example: a 2-section target with a page break gets 3 sections, so
            // targetIndex is 2, and source sections 0 and 1 map to target sections 2 and 3.
            var targetIndex = target.Sections.Count - 1;
            var sourceCount = source.Sections.Count;
            target.InsertDocumentContent(target.Range.End, source.Range);


            for (int i = 0; i < sourceCount; i++)
            {
                Section sourceSection = source.Sections[i];
                Section targetSection = target.Sections[targetIndex + i];
                CopyMargins(sourceSection, targetSection);
                if (sourceSection.HasHeader(HeaderFooterType.Primary))
                {
                    AppendHeader(sourceSection, targetSection, HeaderFooterType.Primary);
                }

                if (sourceSection.HasFooter(HeaderFooterType.Primary))
                {
                    AppendFooter(sourceSection, targetSection, HeaderFooterType.Primary);
                }
            }
        }

        /// <summary>
        /// Copies paper kind, orientation and the four margins from one section to another, leaving
        /// headers and footers to the other helpers.
        /// </summary>
        static void CopyMargins(Section sourceSection, Section targetSection)
        {
            targetSection.Page.PaperKind = sourceSection.Page.PaperKind;
            targetSection.Page.Landscape = sourceSection.Page.Landscape;
            targetSection.Margins.Left = sourceSection.Margins.Left;
            targetSection.Margins.Right = sourceSection.Margins.Right;
            targetSection.Margins.Top = sourceSection.Margins.Top;
            targetSection.Margins.Bottom = sourceSection.Margins.Bottom;
        }

        /// <summary>
        /// Replaces the target section's header of the given type with a copy of the source's. The
        /// target's existing header is deleted first so the two are not joined together. Both edits
        /// are opened before copying, and each is closed through its own section.
        /// </summary>
        static void AppendHeader(Section sourceSection, Section targetSection, HeaderFooterType headerFooterType)
        {
            var sourceDoc = sourceSection.BeginUpdateHeader(headerFooterType);
            var targetDoc = targetSection.BeginUpdateHeader(headerFooterType);
            targetDoc.Delete(targetDoc.Range);
            targetDoc.InsertDocumentContent(targetDoc.Range.Start, sourceDoc.Range);
            sourceSection.EndUpdateHeader(sourceDoc);
            targetSection.EndUpdateHeader(targetDoc);
        }

        /// <summary>
        /// Same steps as AppendHeader, applied to the footer of the given type.
        /// </summary>
        static void AppendFooter(Section sourceSection, Section targetSection, HeaderFooterType headerFooterType)
        {
            SubDocument sourceDoc = sourceSection.BeginUpdateFooter(headerFooterType);
            SubDocument targetDoc = targetSection.BeginUpdateFooter(headerFooterType);
            targetDoc.Delete(targetDoc.Range);
            targetDoc.InsertDocumentContent(targetDoc.Range.Start, sourceDoc.Range);
            sourceSection.EndUpdateFooter(sourceDoc);
            targetSection.EndUpdateFooter(targetDoc);
        }

        /// <summary>
        /// Puts the cover file's content on its own first page ahead of the document file, then
        /// returns the path of a new temporary file in outputFormat, or the empty string for any
        /// other format value. Here source holds the main document and target holds the cover. When
        /// useTargetHeader or useTargetFooter is false, the cover section gets its own header or
        /// footer copied from the cover's first section; when it is true, that unlinking and
        /// copying are skipped.
        /// </summary>
        public static string AddCover(string document, string cover, MergeOutputFormat outputFormat, bool addPageNumber,
            bool useTargetHeader, bool useTargetFooter)
        {
            RichEditDocumentServer source = new RichEditDocumentServer();
            RichEditDocumentServer target = new RichEditDocumentServer();
            var mainDocument = source.Document;
            var coverDocument = target.Document;

            target.LoadDocument(cover, DocumentFormat.OpenXml);
            source.LoadDocument(document, DocumentFormat.OpenXml);
            // A new section with a next-page start is inserted at the very start of the main
            // document, so the cover gets its own page; Sections[1] is then the section that
            // follows it.
            Section section = mainDocument.InsertSection(mainDocument.CreatePosition(mainDocument.Range.Start.ToInt()));
            section.StartType = SectionStartType.NextPage;
            // Unlinking on both sides breaks the footer chain between the cover section and the
            // next one, so the footer copied in below stays on the cover section.
            if (!useTargetFooter)
            {
                section.UnlinkFooterFromNext();
                mainDocument.Sections[1].UnlinkFooterFromPrevious();
            }

            if (!useTargetHeader)
            {
                section.UnlinkHeaderFromNext();
                mainDocument.Sections[1].UnlinkHeaderFromPrevious();
            }

            // Cover content is copied in as RTF text at the start of the new section.
            mainDocument.InsertRtfText(section.Range.Start, coverDocument.RtfText);
            //copy header footer
            if (!useTargetFooter)
            {
                // Only the footer of the cover's first section is used, and its RTF replaces
                // whatever footer the new section had.
                var targetDoc = coverDocument.Sections.First().BeginUpdateFooter();
                var sourceDoc = section.BeginUpdateFooter();
                sourceDoc.Delete(sourceDoc.Range);

                sourceDoc.InsertRtfText(sourceDoc.Range.Start, targetDoc.GetRtfText(targetDoc.Range));
                sourceDoc.EndUpdate();
                targetDoc.EndUpdate();
            }

            if (!useTargetHeader)
            {
                // Same replacement for the header, again taken from the cover's first section.
                var targetDoc = coverDocument.Sections.First().BeginUpdateHeader();
                var sourceDoc = section.BeginUpdateHeader();
                sourceDoc.Delete(sourceDoc.Range);
                sourceDoc.InsertRtfText(sourceDoc.Range.Start, targetDoc.GetRtfText(targetDoc.Range));
                sourceDoc.EndUpdate();
                targetDoc.EndUpdate();
            }

            // Page numbers are added after the cover is in place, so AddPageNumber stamps every
            // section's footer, the cover's included.
            if (addPageNumber)
            {
                AddPageNumber(source);
            }
            String fileName = string.Empty;
            // Each format gets a fresh temp file from FileUtils.GetTempFile with a matching
            // extension; PDF is written through a FileStream with DefaultPdfExportOptions.
            switch (outputFormat)
            {
                case MergeOutputFormat.OpenXml:
                {
                    fileName = FileUtils.GetTempFile("docx");
                    source.SaveDocument(fileName, DocumentFormat.OpenXml);
                    break;
                }
                case MergeOutputFormat.Rtf:
                {
                    fileName = FileUtils.GetTempFile("rtf");
                    source.SaveDocument(fileName, DocumentFormat.Rtf);
                    break;
                }
                case MergeOutputFormat.Pdf:
                {
                    fileName = FileUtils.GetTempFile("pdf");
                    using (FileStream fs = new FileStream(fileName, FileMode.Create))
                    {
                        source.ExportToPdf(fs, DefaultPdfExportOptions);
                    }

                    break;
                }
            }

            return fileName;
        }

        /// <summary>
        /// Merges without page numbers and with a new page before each appended document.
        /// </summary>
        public static string MergeDocuments(List<string> documents, MergeOutputFormat outputFormat)
        {
            return MergeDocuments(documents, outputFormat, false, true);
        }

        /// <summary>
        /// Merges without page numbers and with a new page before each appended document.
        /// </summary>
        public static string MergeDocumentsNewPage(List<string> documents, MergeOutputFormat outputFormat)
        {
            return MergeDocuments(documents, outputFormat, false, true);
        }

        /// <summary>
        /// Loads documents[0] as the base, then loads each later file into one reused server and
        /// appends it with Append, so list order is page order in the result. The list needs at
        /// least one entry, since documents[0] is always read. Returns a temp file path, or the
        /// empty string for an unhandled format.
        /// </summary>
        public static string MergeDocuments(List<string> documents, MergeOutputFormat outputFormat, bool addPageNumber,
            bool newPageBetweenDocuments)
        {
            RichEditDocumentServer combineresult = new RichEditDocumentServer();
            RichEditDocumentServer richEditDocumentServer = new RichEditDocumentServer();
            var targetDocument = combineresult.Document;
            var sourceDocument = richEditDocumentServer.Document;

            combineresult.LoadDocument(documents[0], DocumentFormat.OpenXml);
            for (int i = 1; i < documents.Count; i++)
            {
                // LoadDocument replaces the previous file's content in the reused server before
                // Append copies it.
                richEditDocumentServer.LoadDocument(documents[i], DocumentFormat.OpenXml);

                Append(sourceDocument, targetDocument, newPageBetweenDocuments);
            }

            if (addPageNumber)
            {
                AddPageNumber(combineresult);
            }

            // Same output switch as AddCover: a fresh temp file per format, with PDF written
            // through DefaultPdfExportOptions.
            String outfilename = string.Empty;
            switch (outputFormat)
            {
                case MergeOutputFormat.OpenXml:
                {
                    outfilename = FileUtils.GetTempFile("docx");
                    combineresult.SaveDocument(outfilename, DocumentFormat.OpenXml);
                    break;
                }
                case MergeOutputFormat.Rtf:
                {
                    outfilename = FileUtils.GetTempFile("rtf");
                    combineresult.SaveDocument(outfilename, DocumentFormat.Rtf);
                    break;
                }
                case MergeOutputFormat.Pdf:
                {
                    outfilename = FileUtils.GetTempFile("pdf");
                    using (FileStream fs = new FileStream(outfilename, FileMode.Create))
                    {
                        combineresult.ExportToPdf(fs, DefaultPdfExportOptions);
                    }

                    break;
                }
            }

            return outfilename;
        }

        /// <summary>
        /// Appends a right-aligned paragraph holding "Pag." and a PAGE field to every section's
        /// footer, then updates the fields so the numbers show. Each call adds another paragraph,
        /// so a second call repeats the page number.
        /// </summary>
        public static void AddPageNumber(RichEditDocumentServer document)
        {
            document.BeginUpdate();
            document.EndUpdate();
            for (int i = 0; i < document.Document.Sections.Count; i++)
            {
                Section sec = document.Document.Sections[i];
                var footer = sec.BeginUpdateFooter();
                var parg = footer.Paragraphs.Append();
                parg.Alignment = ParagraphAlignment.Right;
                // Both inserts use the paragraph's current end, so the field lands after the text
                // just inserted.
                footer.InsertText(footer.CreatePosition(parg.Range.End.ToInt()), "Pag.");
                footer.Fields.Create(footer.CreatePosition(parg.Range.End.ToInt()), "PAGE");
                footer.Fields.Update();
                sec.EndUpdateFooter(footer);
            }
            document.EndUpdate();
        }

        /// <summary>
        /// Adds B's pages to A and returns A, which is changed. If only one is non-null, that one
        /// is returned.
        /// </summary>
        public static SuiteReport Merge(SuiteReport reportA, SuiteReport reportB)
        {
            if (reportA == null && reportB == null)
                return null;

            if (reportA != null && reportB != null)
            {
                reportA.Pages.AddRange(reportB.Pages);
                return reportA;
            }

            return reportA ?? reportB;
        }

        /// <summary>
        /// Applies the command settings to the tool's printing system, then hides the group named
        /// Document on the first ribbon page if it exists. AddCommand shows that group again, so it
        /// stays hidden only while no command is added afterwards.
        /// </summary>
        public static void ConfigurePrintingSystem(ReportPrintTool printTool)
        {
            ConfigurePrintingSystem(printTool.PrintingSystem);
            RibbonControl ribbon = printTool.PreviewRibbonForm.RibbonControl;
            if (ribbon.Pages.Count > 0)
            {
                RibbonPageGroup statisticsPageGroup = ribbon.Pages[0].Groups.GetGroupByName("Document");
                if (statisticsPageGroup != null)
                    statisticsPageGroup.Visible = false;
            }
        }

        /// <summary>
        /// Adds a button with the given caption and glyphs to the Document group of the first
        /// ribbon page and makes that group visible; a click calls commandHandler. Nothing is added
        /// when the ribbon has no pages.
        /// </summary>
        public static void AddCommand(ReportPrintTool printTool, Action commandHandler, string caption,
            Image largeGlyph,
            Image smallGlyph)
        {
            RibbonControl ribbon = printTool.PreviewRibbonForm.RibbonControl;
            if (ribbon.Pages.Count > 0)
            {
                RibbonPageGroup statisticsPageGroup = ribbon.Pages[0].Groups.GetGroupByName("Document");
                statisticsPageGroup.Visible = true;

                var funcButtomItem = new BarButtonItem();
                funcButtomItem.Caption = caption;
                funcButtomItem.LargeGlyph = largeGlyph;
                funcButtomItem.Glyph = smallGlyph;
                funcButtomItem.ItemClick += (s, e) => commandHandler();
                statisticsPageGroup.ItemLinks.Add(funcButtomItem);
            }
        }

        public static void AddMergeButton(ReportPrintTool printTool, Action mergeHandler)
        {
            AddCommand(printTool, mergeHandler, "Combina Stampa", Icons48.print_share, Icons16.print_share);
        }

        /// <summary>
        /// Unlike AddCommand, creates a new Copertina group on the first ribbon page for its
        /// button, so each call adds another group; Groups.Add returns the index used to fetch it
        /// back.
        /// </summary>
        public static void AddAddCoverButton(ReportPrintTool printTool, Action addCoverHandler)
        {
            RibbonControl ribbon = printTool.PreviewRibbonForm.RibbonControl;
            if (ribbon.Pages.Count > 0)
            {
                RibbonPage page = ribbon.Pages[0];
                var index = page.Groups.Add(new RibbonPageGroup("Copertina"));
                RibbonPageGroup funcationPropertiesItemGroup = page.Groups[index];
                funcationPropertiesItemGroup.AllowTextClipping = false;
                funcationPropertiesItemGroup.Visible = true;


                var funcButtomItem = new BarButtonItem();
                funcButtomItem.Caption = "Aggiungi Copertina";
                funcButtomItem.LargeGlyph = Icons48.document_color_blue_add;
                funcButtomItem.Glyph = Icons16.add_button;
                funcButtomItem.ItemClick += (s, e) => addCoverHandler();
                funcationPropertiesItemGroup.ItemLinks.Add(funcButtomItem);
            }
        }

        public static void AddArchiveButton(ReportPrintTool printTool, Action archiveHandler)
        {
            AddCommand(printTool, archiveHandler, "Archivia Stampa", Icons48.print_save, Icons16.print_save);
        }

        /// <summary>
        /// Each click runs ExportReport with the fileName given here.
        /// </summary>
        public static void AddExportButton(ReportPrintTool printTool, string fileName)
        {
            AddCommand(printTool, () => {
                ExportReport(printTool, fileName);
            }, "Esporta", (Icons48.Salva), (Icons16.Salva));
        }

        /// <summary>
        /// Asks the user for a name and format, exports the preview's printing system to a temp
        /// file with the chosen extension, then passes that file and a path under
        /// FileUtils.DirectoryExport to FileUtils.EsportaFile. Nothing is exported unless the
        /// dialog closes with OK.
        /// </summary>
        public static void ExportReport(ReportPrintTool printTool, string fileName)
        {
            var exportDialog = new PrintToolExportDialog();
            // A null, empty or blank name falls back to documento.
            exportDialog.NomeFile = string.IsNullOrWhiteSpace(fileName) ? "documento" : fileName;
            if (exportDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string nomeFile = exportDialog.NomeFile;
                var estensione = exportDialog.GetEstensione();
                string tempFileName = FileUtils.GetTempFile(estensione);
                // The extension is appended only when the name does not already end with it; this
                // check runs before invalid characters are stripped.
                if (!nomeFile.EndsWith(estensione))
                {
                    nomeFile += estensione;
                }

                nomeFile = FileUtils.RimuoviCaratteriNonValidiDaNomeFile(nomeFile);

                // Any format other than Pdf, Rtf or Xlsx is exported as PDF, the same as the Pdf
                // case.
                switch (exportDialog.Formato)
                {
                    case PrintToolExportFormat.Pdf:
                        printTool.PrintingSystem.ExportToPdf(tempFileName);
                        break;
                    case PrintToolExportFormat.Rtf:
                        printTool.PrintingSystem.ExportToRtf(tempFileName);
                        break;
                    case PrintToolExportFormat.Xlsx:
                        printTool.PrintingSystem.ExportToXlsx(tempFileName);
                        break;
                    default:
                        printTool.PrintingSystem.ExportToPdf(tempFileName);
                        break;

                }

                FileUtils.EsportaFile(tempFileName, Path.Combine(FileUtils.DirectoryExport, nomeFile));
            }
        }


        /// <summary>
        /// Hides thirteen preview commands, given by their numeric PrintingSystemCommand values,
        /// and turns off the margins warning.
        /// </summary>
        public static void ConfigurePrintingSystem(PrintingSystemBase ps)
        {
            ps.SetCommandVisibility((PrintingSystemCommand)65,
                CommandVisibility.None);
            ps.SetCommandVisibility((PrintingSystemCommand)64,
                CommandVisibility.None);
            ps.SetCommandVisibility((PrintingSystemCommand)43,
                CommandVisibility.None);
            ps.SetCommandVisibility((PrintingSystemCommand)28,
                CommandVisibility.None);
            ps.SetCommandVisibility((PrintingSystemCommand)40,
                CommandVisibility.None);
            ps.SetCommandVisibility((PrintingSystemCommand)44,
                CommandVisibility.None);
            ps.SetCommandVisibility((PrintingSystemCommand)41,
                CommandVisibility.None);
            ps.SetCommandVisibility((PrintingSystemCommand)47,
                CommandVisibility.None);
            ps.SetCommandVisibility((PrintingSystemCommand)42,
                CommandVisibility.None);
            ps.SetCommandVisibility((PrintingSystemCommand)45,
                CommandVisibility.None);
            ps.SetCommandVisibility((PrintingSystemCommand)46,
                CommandVisibility.None);
            ps.SetCommandVisibility((PrintingSystemCommand)49,
                CommandVisibility.None);
            ps.SetCommandVisibility((PrintingSystemCommand)27,
                CommandVisibility.None);

            ps.ShowMarginsWarning = false;
        }

        /// <summary>
        /// Resizes the signature box to the given height and width while keeping its horizontal
        /// center: X moves by half the width change, truncated toward zero by integer division.
        /// Example: X 100, width 200 and new width 120 give X = 100 + 80 / 2 = 140; a wider box
        /// moves left instead. Y is unchanged.
        /// </summary>
        public static void RidimensionaFirma(XRPictureBox pbFirma, int firmaDigialeAltezza, int firmaDigitaleLarghezza)
        {
            int originaleLocazione = pbFirma.Location.X;
            int offset = pbFirma.Width;
            pbFirma.Width = firmaDigitaleLarghezza;
            pbFirma.Height = firmaDigialeAltezza;
            pbFirma.Location = new Point(originaleLocazione + ((offset - pbFirma.Width) / 2), pbFirma.Location.Y);
        }

        /// <summary>
        /// Measures the text in the label's font and returns its width in report units: hundredths
        /// of an inch when the report uses that unit, otherwise tenths of a millimeter. Example: a
        /// measured width of 1.5 inches returns 150. The caller's Graphics keeps the changed
        /// PageUnit afterwards.
        /// </summary>
        public static int GetTextSize(Graphics gr, XtraReport report, XRLabel lbl, string text)
        {
            int scale;
            if (report.ReportUnit == ReportUnit.HundredthsOfAnInch)
            {
                gr.PageUnit = GraphicsUnit.Inch;
                scale = 100;
            }
            else
            {
                gr.PageUnit = GraphicsUnit.Millimeter;
                scale = 10;
            }

            // Convert.ToInt32 rounds the scaled width to the nearest integer rather than
            // truncating it.
            return Convert.ToInt32(gr.MeasureString(text, lbl.Font).Width * scale);
        }
    }
}
