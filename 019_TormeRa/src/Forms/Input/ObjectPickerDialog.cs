/*
 * Fills a drop-down list with the display text of each object and maps the choice back by
 * position. The combo index equals the list index, plus one when the null entry comes first. The
 * constructor applies that offset to set the starting selection, and GetElementoSelezionato
 * removes it after the dialog closes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TormeRa.Forms.Input
{
    /// <summary>
    /// Modal picker of one object of a list, shown by its ToString(). With includeNullItem the
    /// list starts with nullItemCaption, which picks null.
    /// </summary>
    public class ObjectPickerDialog<T> : ObservableForm where T : class
    {
        private readonly ComboBox cbElementi;
        private readonly List<T> _elementi;
        private readonly bool _includeNullItem;

        public ObjectPickerDialog(string titolo, IEnumerable<T> elementi, bool includeNullItem, T selectedElement, string nullItemCaption)
        {
            Text = titolo;
            _elementi = elementi?.ToList() ?? new List<T>();
            _includeNullItem = includeNullItem;
            ClientSize = new Size(356, 68);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;

            cbElementi = new ComboBox { Name = "cbElementi", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 12), Width = 332 };
            // A null caption shows as "-".
            if (includeNullItem) cbElementi.Items.Add(nullItemCaption ?? "-");
            foreach (var e in _elementi) cbElementi.Items.Add(Testo(e));
            // IndexOf compares with Equals. With the null entry and selectedElement at list index
            // 2, the combo starts at 3. A null or unknown selectedElement starts at 0, which is
            // the null entry when present and otherwise the first object. An empty list leaves -1.
            var indice = selectedElement == null ? -1 : _elementi.IndexOf(selectedElement);
            cbElementi.SelectedIndex = indice >= 0 ? indice + (includeNullItem ? 1 : 0) : (cbElementi.Items.Count > 0 ? 0 : -1);

            var bbConferma = new Button { Name = "bbConferma", Text = "Conferma", Location = new Point(269, 38), DialogResult = DialogResult.OK };
            var bbAnnulla = new Button { Name = "bbAnnulla", Text = "Annulla", Location = new Point(188, 38), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { cbElementi, bbConferma, bbAnnulla });
            AcceptButton = bbConferma;
            CancelButton = bbAnnulla;
        }

        /// <summary>
        /// Called from the constructor for each object, so an override runs before the derived
        /// class's constructor body.
        /// </summary>
        protected virtual string Testo(T elemento) => elemento?.ToString();

        /// <summary>The chosen object; null when the null item (or nothing) is chosen.</summary>
        public T GetElementoSelezionato()
        {
            // Undoes the offset. With the null entry, index 0 gives -1 and so null, and index 3
            // gives the object at 2.
            var indice = cbElementi.SelectedIndex - (_includeNullItem ? 1 : 0);
            return indice >= 0 && indice < _elementi.Count ? _elementi[indice] : null;
        }
    }
}
