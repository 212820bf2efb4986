using System.Collections.Generic;
using TormeRa.Common;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using DevExpress.Xpo;
using MoreLinq;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi.DataSources
{
    /// <summary>
    /// Report data for one budget: its headings with their grouped accounts, plus the per-person
    /// charge lists.
    /// </summary>
    public class ReportContiDS
    {
        /// <summary>
        /// The two flags are read-only after construction and are not consulted by any member shown
        /// here.
        /// </summary>
        private readonly bool _mastriAZero;
        private readonly bool _contiAZero;

        public Model.Gestioni.PreventiviConsuntivi.Preventivi.Preventivo Preventivo { get; set; }

        public List<MastroPreventivoDS> Mastri { get; set; }

        public List<SpesePersonaliPreventivoDS> Personali { get; set; }

        /// <summary>
        /// Removal uses the element's Equals, so only the first matching entry leaves the list.
        /// </summary>
        private void RimuoviMastro(MastroPreventivoDS m)
        {
            Mastri.Remove(m);
        }

        private void RimuoviPersonali(SpesePersonaliPreventivoDS m)
        {
            Personali.Remove(m);
        }

        private void RimuoviMastro1(MastroPreventivoDS m)
        {
            Mastri.Remove(m);
        }

        private void RimuoviPersonali1(SpesePersonaliPreventivoDS m)
        {
            Personali.Remove(m);
        }

	}
}
