/*
 * Lists the condominium's corpi, ordered by Codice, and then the raggruppamenti of each grouping
 * category in one check list, keeping each model object as its item's value. LoadSelezione checks
 * items by kind and Id, and the two getters read the checked values back, split by type.
 * SetGesione must run before LoadSelezione, since checking only touches items already listed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.CriteriRiparto;
using TormeRa.Model.Gestioni.PianoDeiConti;

namespace TormeRa.Editors
{
    /// <summary>
    /// Check list of the buildings (corpi) of a management period's condominium and of its
    /// groupings (raggruppamenti), to pick those a cost or a vote applies to.
    /// </summary>
    public class RaggruppamentoEditor : XtraUserControl
    {
        private readonly CheckedListBoxControl lstVoci = new CheckedListBoxControl { Dock = DockStyle.Fill, CheckOnClick = true };

        public RaggruppamentoEditor()
        {
            Controls.Add(lstVoci);
        }

        public void SetGesione(Gestione gestione)
        {
            lstVoci.Items.Clear();
            if (gestione == null) return;
            // Without a condominium the corpi are skipped and only the groupings are listed.
            foreach (var corpo in gestione.Condominio?.Corpi.OrderBy(c => c.Codice) ?? Enumerable.Empty<Corpo>())
                lstVoci.Items.Add(corpo, "CORPO: " + corpo.DescrizioneLookup);
            foreach (var categoria in gestione.CategorieRaggruppamenti)
                foreach (var raggruppamento in categoria.Raggruppamenti)
                    lstVoci.Items.Add(raggruppamento, $"{categoria.Descrizione}: {raggruppamento.Descrizione}");
        }

        /// <summary>Checks the listed items named in the selection (by kind and id); the others are unchecked.</summary>
        public void LoadSelezione(List<RaggruppamentoUtilizzato> selezione)
        {
            for (int i = 0; i < lstVoci.Items.Count; i++)
            {
                var valore = lstVoci.Items[i].Value;
                // A null selection unchecks every item. An entry matches only an item of its own
                // kind, so a Corpo and a Raggruppamento with the same Id never check each other.
                var scelto = selezione?.Any(s =>
                    (valore is Corpo c && s.Tipo == TipoRaggruppamentoPianoDeiConti.Corpo && s.Id == c.Id) ||
                    (valore is Raggruppamento r && s.Tipo == TipoRaggruppamentoPianoDeiConti.Raggruppamento && s.Id == r.Id)) ?? false;
                lstVoci.SetItemChecked(i, scelto);
            }
        }

        /// <summary>
        /// Each checked item's Value is the Corpo or Raggruppamento added in SetGesione, which lets
        /// OfType split them.
        /// </summary>
        private IEnumerable<object> Selezionati() => lstVoci.CheckedItems.Cast<CheckedListBoxItem>().Select(i => i.Value);

        public List<Corpo> GetCorpiSelezionati() => Selezionati().OfType<Corpo>().ToList();

        public List<Raggruppamento> GetRaggruppamentiSelezionati() => Selezionati().OfType<Raggruppamento>().ToList();
    }
}
