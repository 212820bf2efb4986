/*
 * Gives the partial ProcessoStampaDialog form one class-level logger, kept apart from the dialog's
 * other parts.
 */
using System.Windows.Forms;
using TormeRa.Forms;
using TormeRa.Model;
using TormeRa.Model.Condomini;
using TormeRa.Model.Documenti;
using TormeRa.Reporting.Destinatari;
using TormeRa.Reporting.ReportContainers;
using TormeRa.ConfigModel;
using TormeRa.Core.Logging;
using TormeRa.Model.Anagrafiche;
using TormeRa.StaticVar;
using TormeRa.DocumentStorageModel;
using TormeRa.Common.Extensions;
using TormeRa.Common.Enums;

namespace TormeRa.Reporting.ProcessoStampa
{
	public partial class ProcessoStampaDialog : ObservableForm
	{
		/// <summary>
		/// Static, so every dialog instance shares this one logger for the enclosing class instead
		/// of creating its own.
		/// </summary>
		private static ILog Log = LogProvider.GetCurrentClassLogger();
	}
}
