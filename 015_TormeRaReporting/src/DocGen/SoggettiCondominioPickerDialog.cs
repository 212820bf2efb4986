using System.Collections.Generic;
using System.Linq;
using TormeRa.Forms.Input;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;

namespace TormeRa.Reporting.DocGen
{
    /// <summary>Picks several of the subjects who hold a unit in any of the condominium's periods.</summary>
    public class SoggettiCondominioPickerDialog : LookupItemMultiPcikerDialog<Soggetto>
    {
        public SoggettiCondominioPickerDialog(Condominio condominio)
            : base("Soggetti", condominio.Gestioni.SelectMany(g => g.Intestatari).Select(i => i.Soggetto).Distinct().OrderBy(s => s.Denominazione).ToList(), true)
        {
        }

        public List<Soggetto> GetSoggettiSelezionati() => GetElementiSelezionati();
    }
}
