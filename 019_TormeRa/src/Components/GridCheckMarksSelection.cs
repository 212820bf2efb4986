using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace TormeRa.Components
{
    /// <summary>
    /// Check-mark selection on a grid view: an unbound check column in first position whose
    /// marks are kept per row object, so they survive sorting and filtering. A click on a row's check
    /// cell (or Space on it) turns its mark on or off, also in a read-only view: the marks are not cell edits.
    /// </summary>
    public class GridCheckMarksSelection
    {
        private readonly GridView _view;
        private readonly GridColumn _column;
        private readonly List<object> _selection = new List<object>();

        public event EventHandler SelectionChanged;

        public GridCheckMarksSelection(GridView view)
        {
            _view = view;
            _column = new GridColumn
            {
                FieldName = "CheckMarkSelection",
                Caption = " ",
                UnboundType = UnboundColumnType.Boolean,
                ColumnEdit = new RepositoryItemCheckEdit(),
                Width = 30,
                OptionsColumn = { AllowEdit = false },
            };
            view.Columns.Insert(0, _column);
            _column.VisibleIndex = 0;
            view.CustomUnboundColumnData += (s, e) =>
            {
                if (e.Column != _column) return;
                if (e.IsGetData)
                    e.Value = _selection.Contains(e.Row);
                else
                    SetSelected(e.Row, e.Value is bool b && b);
            };
            view.Click += (s, e) =>
            {
                var mouse = DXMouseEventArgs.GetMouseArgs(e);
                if (mouse == null || mouse.Button != MouseButtons.Left) return;
                var hit = _view.CalcHitInfo(mouse.Location);
                if (hit.InRowCell && hit.Column == _column) InvertiRiga(hit.RowHandle);
            };
            view.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Space && _view.FocusedColumn == _column) InvertiRiga(_view.FocusedRowHandle);
            };
        }

        private void InvertiRiga(int rowHandle)
        {
            var row = _view.GetRow(rowHandle);
            SetSelected(row, !_selection.Contains(row));
            _view.RefreshRow(rowHandle);
        }

        public int SelectedCount => _selection.Count;

        private IEnumerable<object> RigheVisibili() =>
            Enumerable.Range(0, _view.RowCount).Select(i => _view.GetRow(_view.GetVisibleRowHandle(i))).Where(r => r != null);

        private void SetSelected(object row, bool selected)
        {
            if (row == null) return;
            if (selected && !_selection.Contains(row)) _selection.Add(row);
            if (!selected) _selection.Remove(row);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Aggiorna()
        {
            _view.RefreshData();
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public void ClearSelection()
        {
            _selection.Clear();
            Aggiorna();
        }

        public void SelectAll()
        {
            _selection.Clear();
            _selection.AddRange(RigheVisibili());
            Aggiorna();
        }

        public void InvertSelection()
        {
            var nuova = RigheVisibili().Where(r => !_selection.Contains(r)).ToList();
            _selection.Clear();
            _selection.AddRange(nuova);
            Aggiorna();
        }

        /// <summary>The shown rows of type T matching the condition become the selection.</summary>
        public void SelectBy<T>(Func<T, bool> condizione)
        {
            _selection.Clear();
            _selection.AddRange(RigheVisibili().OfType<T>().Where(condizione).Cast<object>());
            Aggiorna();
        }

        public void Unselect<T>(T row)
        {
            _selection.Remove(row);
            Aggiorna();
        }

        /// <summary>The marked rows of type T, in marking order; with soloVisibili only those the view shows now.</summary>
        public List<T> GetSelectedRows<T>(bool soloVisibili = false)
        {
            var righe = _selection.OfType<T>();
            if (soloVisibili)
            {
                var visibili = new HashSet<object>(RigheVisibili());
                righe = righe.Where(r => visibili.Contains(r));
            }
            return righe.ToList();
        }
    }
}
