/*
 * Builds its layout in code and keeps the checked items in _selezionati rather than in the list
 * box. Riempi rebuilds the list from _elementi whenever the filter text changes. The ItemCheck
 * handler writes each click into that set, so items hidden by the filter keep their check and come
 * back checked. After the dialog closes through Conferma (DialogResult OK), GetElementiSelezionati
 * reads the set in the order of _elementi.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TormeRa.Common.Interfaces;

namespace TormeRa.Forms.Input
{
    /// <summary>
    /// Modal picker of several lookup items, shown by DescrizioneLookup in a checked list.
    /// allowFilter adds a text box that hides the items not containing its text; with
    /// selectAll every item starts checked. manyToMany has no effect on the list.
    /// </summary>
    public class LookupItemMultiPcikerDialog<T> : ObservableForm where T : class, ILookupItem
    {
        private readonly CheckedListBox clbElementi;
        private readonly List<T> _elementi;
        /// <summary>
        /// Uses T's default equality, so equal items share one entry.
        /// </summary>
        private readonly HashSet<T> _selezionati = new HashSet<T>();

        public LookupItemMultiPcikerDialog(string titolo, IEnumerable<T> elementi, bool allowFilter = false, bool manyToMany = false, bool selectAll = false)
        {
            Text = titolo;
            // A null source gives an empty list.
            _elementi = elementi?.ToList() ?? new List<T>();
            if (selectAll) _selezionati.UnionWith(_elementi);
            ClientSize = new Size(400, 360);
            StartPosition = FormStartPosition.CenterParent;

            // Y of the next control. The filter box pushes the list down 28 pixels, so its height
            // drops from 296 (308 - 12) to 268 (308 - 40).
            var top = 12;
            if (allowFilter)
            {
                var teFiltro = new TextBox { Name = "teFiltro", Location = new Point(12, top), Width = 376, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
                teFiltro.TextChanged += (s, e) => Riempi(teFiltro.Text);
                Controls.Add(teFiltro);
                top += 28;
            }
            clbElementi = new CheckedListBox
            {
                Name = "clbElementi", CheckOnClick = true, Location = new Point(12, top), Size = new Size(376, 308 - top),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            };
            // e.Index points into the filtered list, so the item is taken from the Voce at that
            // position. NewValue is the state the item is about to get.
            clbElementi.ItemCheck += (s, e) =>
            {
                var elemento = ((Voce)clbElementi.Items[e.Index]).Elemento;
                if (e.NewValue == CheckState.Checked) _selezionati.Add(elemento); else _selezionati.Remove(elemento);
            };
            var bbConferma = new Button { Name = "bbConferma", Text = "Conferma", Location = new Point(313, 328), DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            var bbAnnulla = new Button { Name = "bbAnnulla", Text = "Annulla", Location = new Point(232, 328), DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Controls.AddRange(new Control[] { clbElementi, bbConferma, bbAnnulla });
            AcceptButton = bbConferma;
            CancelButton = bbAnnulla;
            Riempi(null);
        }

        /// <summary>
        /// Keeps the items whose DescrizioneLookup contains the filter, ignoring case; with filter
        /// "ros", both "Rossi" and "Barosso" stay. A null description counts as empty and shows
        /// only when there is no filter. Each item's check state comes from _selezionati.
        /// </summary>
        private void Riempi(string filtro)
        {
            clbElementi.Items.Clear();
            foreach (var e in _elementi.Where(x => string.IsNullOrEmpty(filtro) || (x.DescrizioneLookup ?? "").IndexOf(filtro, System.StringComparison.OrdinalIgnoreCase) >= 0))
                clbElementi.Items.Add(new Voce(e), _selezionati.Contains(e));
        }

        /// <summary>The checked items, in list order (hidden by the filter or not).</summary>
        public List<T> GetElementiSelezionati() => _elementi.Where(_selezionati.Contains).ToList();

        /// <summary>
        /// Wraps an item so the list box shows its DescrizioneLookup through ToString while the
        /// ItemCheck handler can still reach the item itself.
        /// </summary>
        private sealed class Voce
        {
            public Voce(T elemento) { Elemento = elemento; }
            public T Elemento { get; }
            public override string ToString() => Elemento.DescrizioneLookup;
        }
    }
}
