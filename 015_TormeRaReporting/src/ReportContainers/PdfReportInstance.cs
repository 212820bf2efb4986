/*
 * Wraps one PDF file with its title, page count, sort position and two ids. An instance is built
 * from an existing file, by exporting a SuiteReport to a new temp file, or by copying the fields
 * of a SharedPdfReportInstance. Only the SuiteReport path writes a file.
 */
using System;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Utils;
using TormeRa.PdfGenerators;
using TormeRa.Model.Documenti;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichEdit;

namespace TormeRa.Reporting.ReportContainers
{
	public class PdfReportInstance
	{
		private SuiteReport _xtraReportInstance;
		private bool _isSharedReport = false;
		private SharedPdfReportInstance _sharedReport;

		public Guid InstanceId { get; private set; }
		public Guid ReportId { get; private set; }

		public int Sort { get; set; }

		public string Titolo { get; set; }

		public int PageCount { get; private set; }

		public string FileName { get; private set; }

		public void SetFileName(string fileName)
		{
			FileName = fileName;
		}

		public bool IsSharedReport => _isSharedReport;

		/// <summary>
		/// Gives each instance made this way a fresh InstanceId, while ReportId groups the
		/// instances together.
		/// </summary>
		private PdfReportInstance(Guid reportId)
		{
			ReportId = reportId;
			InstanceId = Guid.NewGuid();
		}

		private void PreparaFile()
		{
			// The temp file is named after InstanceId, so each exported report gets its own path.
			FileName = FileUtils.GetFullPathTempFile(string.Format("{0}.pdf", InstanceId));
			FileUtils.PreparaPosizioneFile(FileName);
		}


		//Costruttore da file già pronto
		public PdfReportInstance(string sourceFile, string titolo, Guid reportId) : this(reportId)
		{
				Titolo = titolo;
				FileName = sourceFile;
				PageCount = PdfTools.GetPageCount(FileName);
		}

		//Costruttore da ReportBase
		public PdfReportInstance(SuiteReport instance, Guid reportId) : this(reportId)
		{
			_xtraReportInstance = instance;

			// A null report gives a placeholder with zero pages and no FileName.
			if (_xtraReportInstance != null)
			{
				Titolo = _xtraReportInstance.DisplayName;
				PreparaFile();
				_xtraReportInstance.ExportToPdf(FileName);

				PageCount = PdfTools.GetPageCount(FileName);
			}
			else
			{
				Titolo = "stampa mancante";
				PageCount = 0;
			}
		}

		//Costruttore Shared
		public PdfReportInstance(SharedPdfReportInstance sharedReport)
		{
			// InstanceId is copied rather than generated, so every wrapper of the same shared
			// report has the same InstanceId.
			_isSharedReport = true;
			_sharedReport = sharedReport;

			Titolo = _sharedReport.Titolo;
			FileName = _sharedReport.FileName;
			ReportId = _sharedReport.ReportId;
			InstanceId = _sharedReport.InstanceId;
			FileName = _sharedReport.FileName;
			PageCount = _sharedReport.PageCount;
		}
	}
}
