/*
 * Describes one recipient-bound report backed by an RTF source file. The constructor stores the
 * recipient and the file name, starts Ordinamento at zero and creates empty configuration and
 * attachment lists. Sollecito and CopiaProprietario stay unset until a caller assigns them.
 */
using System.Collections.Generic;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Documenti;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Solleciti;
using TormeRa.Reporting.Destinatari;
using TormeRa.Reporting.ReportContainers;
using TormeRa.Reporting.Stampe.BaseReports.DataSources;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;

namespace TormeRa.Reporting.Stampe.BaseReports
{
	public class RtfReportDestinatario : IReportConDestinatario
	{
		public string FileName { get; set; }

		public RtfReportDestinatario(IDestinatarioReport destiantario, string sourceFile)
		{
			Destinatario = destiantario;
			FileName = sourceFile;
			Ordinamento = 0;
			// Both lists start empty rather than null, so callers can add to them directly.
			Configurazioni = new List<IConfigurazioneReport>();
			Allegati = new List<AllegatoSollecito>();
		}

		/// <summary>
		/// Read from Destinatario on every access, so it throws if Destinatario has been set to
		/// null.
		/// </summary>
		public string Denominazione { get { return Destinatario.Denominazione; } }
		public Destinatari.IDestinatarioReport Destinatario { get; set; }
		public int Ordinamento { get; set; }
		public Sollecito Sollecito { get; set; }
		public List<IConfigurazioneReport> Configurazioni { get; set; }
		public List<AllegatoSollecito> Allegati { get; set; }
		public bool CopiaProprietario { get; set; }
	}
}
