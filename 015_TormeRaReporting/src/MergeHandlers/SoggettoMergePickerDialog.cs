using System.Collections.Generic;
using System.Linq;
using TormeRa.Forms.Input;
using TormeRa.Model.Anagrafiche;
using TormeRa.Reporting.Destinatari;
using TormeRa.Reporting.ProcessoStampa;

namespace TormeRa.Reporting.MergeHandlers
{
    /// <summary>
    /// Picks the recipients of a merged print among the merging information's subjects: its list,
    /// the period's owners, or everyone holding a unit in the condominium (the print-process
    /// window the result goes to is chosen by the caller).
    /// </summary>
    public class SoggettoMergePickerDialog : LookupItemMultiPcikerDialog<Soggetto>
    {
        public SoggettoMergePickerDialog(SoggettoMergingInformation rmi, ProcessoStampaDialog processoStampa)
            : base("Destinatari", Soggetti(rmi), true, false, false)
        {
        }

        private static List<Soggetto> Soggetti(SoggettoMergingInformation rmi)
        {
            IEnumerable<Soggetto> soggetti;
            switch (rmi.MergingMode)
            {
                case SoggettoMergingMode.ElencoSoggetti: soggetti = rmi.Soggetti ?? new List<Soggetto>(); break;
                case SoggettoMergingMode.Intestatari: soggetti = rmi.Gestione.Intestatari.Select(i => i.Soggetto); break;
                default: soggetti = rmi.Condominio.Gestioni.SelectMany(g => g.Intestatari).Select(i => i.Soggetto); break;
            }
            return soggetti.Where(s => s != null).Distinct().OrderBy(s => s.Denominazione).ToList();
        }

        public List<IDestinatarioReport> GetDestinatariSelezionati() =>
            GetElementiSelezionati().Select(s => (IDestinatarioReport)new SoggettoDestinatarioReport(s)).ToList();
    }
}
