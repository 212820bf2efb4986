/*
 * Declares two plain data holders for report binding: one carries an RTF body with separate header
 * and footer RTF and a print configuration, the other an RTF body with a configuration and a
 * Consuntivo.
 */
using TormeRa.Model.Gestioni.Solleciti;
using TormeRa.Model.Gestioni;
using System.ComponentModel.DataAnnotations.Schema;
using TormeRa.Common;
using TormeRa.Model.Anagrafiche;
using TormeRa.Reporting.PrintConfig;
using TormeRa.Model.Condomini;
using TormeRa.Reporting.Destinatari;
using TormeRa.Model.Documenti;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;

namespace TormeRa.Reporting.Stampe.BaseReports.DataSources
{
	public class RTFCoverInjectDS
	{
		public string RTF { get; set; }
		public string RTFHeader { get; set; }
		public string RTFFooter { get; set; }
		public GenericPrintConfig Config { get; set; }
	}

    public class RTFInjectDS
    {
		public string RTF { get; set; }
		public GenericPrintConfig Config { get; set; }
		/// <summary>
		/// Only this holder carries a Consuntivo; the cover variant has none.
		/// </summary>
		public Consuntivo Consuntivo { get; set; }
	}
}
