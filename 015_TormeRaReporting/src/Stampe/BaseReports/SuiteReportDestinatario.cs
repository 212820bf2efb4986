/*
 * Extends the suite report with a recipient that only derived classes can set. The subject-based
 * subclass records a destination subject and a reference subject, and wraps the destination in a
 * SoggettoDestinatarioReport.
 */
using System.ComponentModel.DataAnnotations;
using TormeRa.Reporting.Destinatari;
using TormeRa.Reporting.Stampe.BaseReports.DataSources;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Model.Documenti;
using TormeRa.Model.Anagrafiche;

namespace TormeRa.Reporting.Stampe.BaseReports
{
	public class SuiteReportDestinatario : SuiteReport, IReportConDestinatario
	{
		/// <summary>
		/// Virtual, so derived reports can return a separate copy; this version makes no copy and
		/// ignores the argument.
		/// </summary>
		public virtual SuiteReportDestinatario GetCopiaDestinatario(IDestinatarioComunicazione destinatario)
		{
			return this;
		}

		public IDestinatarioReport Destinatario { get; protected set; }
	}

	public class SuiteReportDestinatarioSoggetto : SuiteReportDestinatario
	{
		public Soggetto SoggettoRiferimento { get; private set; }
		public Soggetto SoggettoDestinatario { get; private set; }

		/// <summary>
		/// Sets the subjects and the wrapped Destinatario together, so after this call Destinatario
		/// always matches SoggettoDestinatario.
		/// </summary>
		protected void SetSoggetti(Soggetto destinatario, Soggetto riferimento)
		{
			SoggettoDestinatario = destinatario;
			SoggettoRiferimento = riferimento;
			Destinatario = new SoggettoDestinatarioReport(destinatario);
			SoggettoDestinatario = destinatario;
		}
		public TormeRa.Model.Condomini.UnitaImmobiliare UnitaImmobiliare { get; set; }
		/// <summary>
		/// Counts the pages already generated, so it is zero until the document has been built.
		/// </summary>
		public int NumPagine { get { return Pages.Count; } }
	}
}
