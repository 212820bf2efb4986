/*
 * Produces a PDF file once, with its title and page count, so that several PdfReportInstance
 * wrappers can point at it. It can reuse an existing file, convert an OpenXml document with
 * RichEditDocumentServer, render a SuiteReport, or write a stored document's bytes. Every path
 * that writes a new file uses a temp path named after the fresh InstanceId.
 */
using TormeRa.DocumentStorageModel;
using TormeRa.Model.Documenti;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Utils;
using System;
using System.IO;
using TormeRa.PdfGenerators;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichEdit;

namespace TormeRa.Reporting.ReportContainers
{
	public class SharedPdfReportInstance
	{
		public Guid InstanceId { get; private set; }
		public Guid ReportId { get; private set; }
		public string Titolo { get; set; }
		public int PageCount { get; private set; }
		public string FileName { get; private set; }

		private SharedPdfReportInstance(Guid reportId)
		{
			ReportId = reportId;
			InstanceId = Guid.NewGuid();
		}

		private void PreparaFile()
		{
			FileName = FileUtils.GetFullPathTempFile(string.Format("{0}.pdf", InstanceId));
			FileUtils.PreparaPosizioneFile(FileName);
		}

		//Costruttore da file già pronto
		public SharedPdfReportInstance(string sourceFile, string titolo, Guid reportId, bool convertToPdf)
			: this(reportId)
		{
			Titolo = titolo;

			// With convertToPdf false the source path is used as is, so it is taken to be a PDF
			// already, since its pages are counted directly below.
			if(convertToPdf)
			{
				PreparaFile();

				using (var docServer = new RichEditDocumentServer())
				{
					// The source is always loaded as OpenXml, whatever its file extension.
					docServer.LoadDocument(sourceFile, DocumentFormat.OpenXml);
					using (var fileStream = new FileStream(FileName, FileMode.Create))
					{
						docServer.ExportToPdf(fileStream, PrintUtils.DefaultPdfExportOptions);
					}
				}
			}
			else
			{
				FileName = sourceFile;
			}

			PageCount = PdfTools.GetPageCount(FileName);
		}

		//Costruttore da ReportBase
		public SharedPdfReportInstance(SuiteReport instance, Guid reportId)
			: this(reportId)
		{
			if (instance != null)
			{
				Titolo = instance.DisplayName;
				PreparaFile();
				instance.ExportToPdf(FileName);
				PageCount = PdfTools.GetPageCount(FileName);
			}
			else
			{
				Titolo = "stampa mancante";
				PageCount = 0;
			}
		}

		// Costruttore da documento
		public SharedPdfReportInstance(DocumentoArchivio doc, DocumentDto docData)
			: this(doc.Id)
		{
			Titolo = doc.DescrizioneLookup;
			PreparaFile();
			// The bytes are written unchanged, so StreamData is taken to be PDF content, since the
			// page count reads the file directly.
			File.WriteAllBytes(FileName, docData.StreamData);
			PageCount = PdfTools.GetPageCount(FileName);
		}

	}
}
