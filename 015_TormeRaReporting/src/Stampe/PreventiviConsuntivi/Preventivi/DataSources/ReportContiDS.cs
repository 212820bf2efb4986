using System.Collections.Generic;
using System.Linq;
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
        /// The two flags are read-only after construction; the constructor uses them to keep or drop
        /// zero ledgers and accounts.
        /// </summary>
        private readonly bool _mastriAZero;
        private readonly bool _contiAZero;

        public Model.Gestioni.PreventiviConsuntivi.Preventivi.Preventivo Preventivo { get; set; }

        public List<MastroPreventivoDS> Mastri { get; set; }

        public List<SpesePersonaliPreventivoDS> Personali { get; set; }

        /// <summary>
        /// Shared ledgers by code with their accounts grouped, then the per-person ledgers; amounts of
        /// the listed holders only (all when the list is null). Zero ledgers and accounts are dropped
        /// unless asked for, and so are ledgers left with no account.
        /// </summary>
        public ReportContiDS(Preventivo preventivo, bool mastriAZero, bool contiAZero, List<System.Guid> intestatariId = null)
        {
            _mastriAZero = mastriAZero;
            _contiAZero = contiAZero;
            Preventivo = preventivo;
            Mastri = preventivo.Mastri.Where(m => m.Mastro.CriterioRiparto != CriterioRiparto.AdPersonam).OrderBy(m => m.Mastro.Codice)
                .Select(m => new MastroPreventivoDS(m, intestatariId)).ToList();
            Personali = preventivo.Mastri.Where(m => m.Mastro.CriterioRiparto == CriterioRiparto.AdPersonam).OrderBy(m => m.Mastro.Codice)
                .Select(m => new SpesePersonaliPreventivoDS(m, intestatariId)).ToList();
            if (!_contiAZero)
            {
                foreach (var m in Mastri)
                {
                    m.Gruppi.ForEach(g => g.Conti.RemoveAll(c => c.Importo == 0));
                    m.Gruppi.RemoveAll(g => g.Conti.Count == 0);
                }
                Personali.ForEach(p => p.Conti.RemoveAll(c => c.Importo == 0));
            }
            if (!_mastriAZero)
            {
                Mastri.Where(m => m.Importo == 0).ToList().ForEach(RimuoviMastro);
                Personali.Where(p => p.Conti.Sum(c => c.Importo) == 0).ToList().ForEach(RimuoviPersonali);
                // Ledgers whose accounts were all dropped as zero go too.
                Mastri.Where(m => m.Gruppi.Count == 0).ToList().ForEach(RimuoviMastro1);
                Personali.Where(p => p.Conti.Count == 0).ToList().ForEach(RimuoviPersonali1);
            }
        }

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
