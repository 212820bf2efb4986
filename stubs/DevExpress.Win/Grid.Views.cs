// Stand-in for DevExpress WinForms (DevExpress.XtraGrid.Views.*): the grid views. A view keeps the rows of its
// data source (row handle = index in that list), reads and writes cell values by FieldName (or through
// CustomUnboundColumnData), and shows its visible columns in a WinForms DataGridView given by its GridControl.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System.Data;

namespace DevExpress.XtraGrid.Views.Base
{
    public class ViewAppearances
    {
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject GroupPanel { get; } = new AppearanceObject();
        public AppearanceObject Preview { get; } = new AppearanceObject();
        public AppearanceObject ViewCaption { get; } = new AppearanceObject();
        public AppearanceObject Empty { get; } = new AppearanceObject();
    }

    public class ColumnViewOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AutoExpandAllGroups { get; set; }
        public DefaultBoolean AllowAddRows { get; set; }
        public DefaultBoolean AllowDeleteRows { get; set; }
        public bool AutoPopulateColumns { get; set; } = true;
    }

    public class ColumnViewOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool InvertSelection { get; set; }
    }


    public class ColumnViewOptionsCustomization
    {
        public bool AllowGroup { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool AllowRowSizing { get; set; }
    }

    public class ColumnViewOptionsView
    {
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowAutoFilterRow { get; set; }
        public bool ColumnAutoWidth { get; set; } = true;
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public bool ShowFooter { get; set; }
        public bool ShowPreview { get; set; }
        public bool AutoCalcPreviewLineCount { get; set; }
        public bool RowAutoHeight { get; set; }
        public bool ShowIndicator { get; set; } = true;
        public bool ShowColumnHeaders { get; set; } = true;
        public NewItemRowPosition NewItemRowPosition { get; set; }
    }

    public class OptionsPrint
    {
        public bool ExpandAllDetails { get; set; }
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
    }

    public class OptionsDetail
    {
        public bool ShowDetailTabs { get; set; } = true;
    }


    public class OptionsLayoutGrid
    {
        public bool StoreAllOptions { get; set; }
        public OptionsLayoutColumns Columns { get; } = new OptionsLayoutColumns();
    }
    public class OptionsLayoutColumns
    {
        public bool StoreAllOptions { get; set; }
        public bool StoreLayout { get; set; } = true;
    }

    public class RowObjectEventArgs : EventArgs
    {
        public RowObjectEventArgs(int rowHandle, object row) { RowHandle = rowHandle; Row = row; }
        public int RowHandle { get; }
        public object Row { get; }
    }
    public delegate void RowObjectEventHandler(object sender, RowObjectEventArgs e);

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle; }
        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class FocusedColumnChangedEventArgs : EventArgs
    {
        public FocusedColumnChangedEventArgs(GridColumn prev, GridColumn focused) { PrevFocusedColumn = prev; FocusedColumn = focused; }
        public GridColumn PrevFocusedColumn { get; }
        public GridColumn FocusedColumn { get; }
    }
    public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) { RowHandle = rowHandle; Column = column; Value = value; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object Value { get; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class CustomColumnDataEventArgs : EventArgs
    {
        public CustomColumnDataEventArgs(GridColumn column, int listSourceRowIndex, object row, object value, bool isGetData)
        { Column = column; ListSourceRowIndex = listSourceRowIndex; Row = row; Value = value; IsGetData = isGetData; }
        public GridColumn Column { get; }
        public int ListSourceRowIndex { get; }
        public object Row { get; }
        public object Value { get; set; }
        public bool IsGetData { get; }
        public bool IsSetData => !IsGetData;
    }
    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);

    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(int rowHandle, int listSourceRowIndex, GridColumn column, object value, string displayText)
        { RowHandle = rowHandle; ListSourceRowIndex = listSourceRowIndex; Column = column; Value = value; DisplayText = displayText; }
        public int RowHandle { get; }
        public int ListSourceRowIndex { get; }
        public GridColumn Column { get; }
        public object Value { get; }
        public string DisplayText { get; set; }
    }
    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(CollectionChangeAction action, int controllerRow) { Action = action; ControllerRow = controllerRow; }
        public CollectionChangeAction Action { get; }
        public int ControllerRow { get; }
    }
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class ValidateRowEventArgs : EventArgs
    {
        public ValidateRowEventArgs(int rowHandle, object row) { RowHandle = rowHandle; Row = row; }
        public int RowHandle { get; }
        public object Row { get; }
        public bool Valid { get; set; } = true;
        public string ErrorText { get; set; }
    }
    public delegate void ValidateRowEventHandler(object sender, ValidateRowEventArgs e);

    public abstract class BaseView : Component, ISupportInitialize
    {
        GridControl grid;
        internal int updateCount, initCount;

        public string Name { get; set; }
        public object Tag { get; set; }
        public string ViewCaption { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public GridControl GridControl
        {
            get => grid;
            set { grid = value; if (value != null && !value.ViewCollection.Contains(this)) value.ViewCollection.Add(this); }
        }
        /// <summary>For a detail view: the master view and its row this view shows the details of.</summary>
        public BaseView ParentView { get; internal set; }
        public int SourceRowHandle { get; internal set; } = GridControl.InvalidRowHandle;
        public bool IsDetailView => ParentView != null;

        public abstract int DataRowCount { get; }
        /// <summary>
        /// RowCount is the same as DataRowCount in this stub, whereas in DevExpress a grid view's
        /// RowCount also counts group rows and the new item row.
        /// </summary>
        public int RowCount => DataRowCount;
        public abstract object GetRow(int rowHandle);
        public abstract void RefreshData();
        public abstract void LayoutChanged();
        public virtual bool UpdateCurrentRow() => true;

        public void BeginUpdate() => updateCount++;
        public void EndUpdate() { if (--updateCount <= 0) { updateCount = 0; LayoutChanged(); } }
        public void BeginDataUpdate() => updateCount++;
        public void EndDataUpdate() { if (--updateCount <= 0) { updateCount = 0; RefreshData(); } }
        public void BeginInit() => initCount++;
        public void EndInit() { if (--initCount <= 0) { initCount = 0; LayoutChanged(); } }
        internal bool Suspended => updateCount > 0 || initCount > 0;
        public void Invalidate() => grid?.Invalidate(true);
        public bool Focus() => grid?.FocusView(this) ?? false;

        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseMove;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event KeyPressEventHandler KeyPress;
        public event EventHandler GotFocus;
        public event EventHandler LostFocus;
        public event EventHandler DataSourceChanged;
        internal void RaiseClick(EventArgs e) => Click?.Invoke(this, e);
        internal void RaiseDoubleClick(EventArgs e) => DoubleClick?.Invoke(this, e);
        internal void RaiseMouseDown(MouseEventArgs e) => MouseDown?.Invoke(this, e);
        internal void RaiseMouseUp(MouseEventArgs e) => MouseUp?.Invoke(this, e);
        internal void RaiseMouseMove(MouseEventArgs e) => MouseMove?.Invoke(this, e);
        internal void RaiseKeyDown(KeyEventArgs e) => KeyDown?.Invoke(this, e);
        internal void RaiseKeyUp(KeyEventArgs e) => KeyUp?.Invoke(this, e);
        internal void RaiseKeyPress(KeyPressEventArgs e) => KeyPress?.Invoke(this, e);
        internal void RaiseGotFocus() => GotFocus?.Invoke(this, EventArgs.Empty);
        internal void RaiseLostFocus() => LostFocus?.Invoke(this, EventArgs.Empty);
        internal void RaiseDataSourceChanged() => DataSourceChanged?.Invoke(this, EventArgs.Empty);

        public virtual void SaveLayoutToXml(string xmlFile) { using (var s = File.Create(xmlFile)) SaveLayoutToStream(s); }
        public virtual void RestoreLayoutFromXml(string xmlFile) { using (var s = File.OpenRead(xmlFile)) RestoreLayoutFromStream(s); }
        /// <summary>
        /// A view that does not override these gets empty bodies here, so saving writes nothing and
        /// restoring reads nothing, unlike DevExpress, where every view saves and restores its
        /// layout.
        /// </summary>
        public virtual void SaveLayoutToStream(Stream stream) { }
        public virtual void RestoreLayoutFromStream(Stream stream) { }
    }

    public abstract class ColumnView : BaseView
    {
        IList rows = new ArrayList();
        int[] order = new int[0];
        int focusedHandle = GridControl.InvalidRowHandle;
        readonly Dictionary<(int, GridColumn), object> unboundValues = new Dictionary<(int, GridColumn), object>();
        internal DataGridView dgv;
        bool filling;
        BaseEdit activeEditor;
        string activeFilterString = "";

        protected ColumnView() { Columns = new GridColumnCollection(this); SortInfo = new GridColumnSortInfoCollection(this); }

        public GridColumnCollection Columns { get; }
        public GridColumnSortInfoCollection SortInfo { get; }
        public ViewAppearances Appearance { get; } = new ViewAppearances();
        public ColumnViewOptionsBehavior OptionsBehavior { get; } = new ColumnViewOptionsBehavior();
        public ColumnViewOptionsSelection OptionsSelection { get; } = new ColumnViewOptionsSelection();
        public ColumnViewOptionsCustomization OptionsCustomization { get; } = new ColumnViewOptionsCustomization();
        public ColumnViewOptionsView OptionsView { get; } = new DevExpress.XtraGrid.Views.Grid.GridOptionsView();
        public OptionsPrint OptionsPrint { get; } = new OptionsPrint();
        public OptionsLayoutGrid OptionsLayout { get; } = new OptionsLayoutGrid();
        public StyleFormatConditionCollection FormatConditions { get; } = new StyleFormatConditionCollection();
        public GridFormatRuleCollection FormatRules { get; } = new GridFormatRuleCollection();
        public bool Editable => OptionsBehavior.Editable && !OptionsBehavior.ReadOnly;

        /// <summary>Rows whose values satisfy this criteria are shown; empty shows all.</summary>
        public string ActiveFilterString { get => activeFilterString; set { activeFilterString = value ?? ""; RefreshData(); } }
        public bool ActiveFilterEnabled { get; set; } = true;

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event FocusedColumnChangedEventHandler FocusedColumnChanged;
        public event CellValueChangedEventHandler CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event CustomColumnDataEventHandler CustomUnboundColumnData;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor;
        public event EventHandler HiddenEditor;
        public event RowObjectEventHandler RowUpdated;
        public event SelectionChangedEventHandler SelectionChanged;
        public event ValidateRowEventHandler ValidateRow;

        // ---- data ----
        /// <summary>Takes the rows of the grid's data source (or of the master row, for a detail view).</summary>
        internal void SetRows(object dataSource)
        {
            object ds = dataSource is IListSource ls ? ls.GetList() : dataSource;
            if (rows is System.Collections.Specialized.INotifyCollectionChanged prima) prima.CollectionChanged -= RowsChanged;
            if (ds is System.Collections.Specialized.INotifyCollectionChanged dopo) dopo.CollectionChanged += RowsChanged;
            if (ds is IList l) rows = l;
            else { var a = new ArrayList(); if (ds is IEnumerable e) foreach (var o in e) a.Add(o); rows = a; }
            unboundValues.Clear();
            if (Columns.Count == 0 && OptionsBehavior.AutoPopulateColumns && rows.Count > 0) PopulateColumns();
            RaiseDataSourceChanged();
            RefreshData();
        }
        /// <summary>A list that tells of its changes (an XPCollection) is shown again when it changes.</summary>
        void RowsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) { if (ReferenceEquals(sender, rows)) RefreshData(); }
        internal IList Rows => rows;

        /// <summary>
        /// Columns are appended to the ones already in the collection, unlike DevExpress, whose
        /// PopulateColumns first removes the existing columns and then creates new ones.
        /// </summary>
        public void PopulateColumns()
        {
            if (rows.Count == 0) return;
            int i = 0;
            foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(rows[0]))
                if (p.IsBrowsable) Columns.Add(new GridColumn { FieldName = p.Name, Caption = p.DisplayName, VisibleIndex = i++ });
        }

        public override int DataRowCount => order.Length;
        /// <summary>
        /// A row handle here is always the row's index in the data source list, whatever the sort
        /// or filter, unlike DevExpress, where data row handles follow the displayed order after
        /// sorting and filtering and GetDataSourceRowIndex maps them back to list indexes.
        /// </summary>
        public override object GetRow(int rowHandle) => IsValidRowHandle(rowHandle) ? rows[rowHandle] : null;
        public System.Data.DataRow GetDataRow(int rowHandle) => (GetRow(rowHandle) as DataRowView)?.Row;
        public object GetFocusedRow() => GetRow(FocusedRowHandle);
        public bool IsValidRowHandle(int rowHandle) => rowHandle >= 0 && rowHandle < rows.Count;
        public int GetVisibleRowHandle(int visibleIndex) => visibleIndex >= 0 && visibleIndex < order.Length ? order[visibleIndex] : GridControl.InvalidRowHandle;
        public int GetVisibleIndex(int rowHandle) => Array.IndexOf(order, rowHandle);
        /// <summary>The first shown row whose field holds the value, or InvalidRowHandle.</summary>
        public int LocateByValue(string fieldName, object value) =>
            order.Where(h => Equals(GetRowCellValue(h, fieldName), value)).DefaultIfEmpty(GridControl.InvalidRowHandle).First();

        internal Type GetColumnType(GridColumn column)
        {
            if (column.IsUnbound) return column.UnboundType switch { UnboundColumnType.Boolean => typeof(bool), UnboundColumnType.Integer => typeof(int), UnboundColumnType.Decimal => typeof(decimal), UnboundColumnType.DateTime => typeof(DateTime), UnboundColumnType.String => typeof(string), _ => typeof(object) };
            var row = rows.Count > 0 ? rows[0] : null;
            return row == null ? typeof(object) : FindProperty(row, column.FieldName, out _)?.PropertyType ?? typeof(object);
        }

        static PropertyDescriptor FindProperty(object row, string path, out object owner)
        {
            owner = row;
            if (row == null || string.IsNullOrEmpty(path)) return null;
            var parts = path.Split('.');
            PropertyDescriptor p = null;
            for (int i = 0; i < parts.Length; i++)
            {
                if (owner == null) return null;
                p = TypeDescriptor.GetProperties(owner).Find(parts[i], false);
                if (p == null) return null;
                if (i < parts.Length - 1) owner = p.GetValue(owner);
            }
            return p;
        }

        public object GetRowCellValue(int rowHandle, string fieldName) => GetRowCellValue(rowHandle, Columns[fieldName] ?? new GridColumn { FieldName = fieldName });
        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            var row = GetRow(rowHandle);
            if (row == null || column == null) return null;
            var p = FindProperty(row, column.FieldName, out var owner);
            if (p != null && !column.IsUnbound) return p.GetValue(owner);
            // This stub keeps every value written with SetRowCellValue to an unbound column and
            // returns it when no CustomUnboundColumnData handler exists, unlike DevExpress, which
            // stores no unbound data and relies on that event (or an unbound expression) to supply
            // it.
            unboundValues.TryGetValue((rowHandle, column), out var stored);
            if (CustomUnboundColumnData == null) return stored;
            var e = new CustomColumnDataEventArgs(column, rowHandle, row, stored, true);
            CustomUnboundColumnData(this, e);
            return e.Value;
        }
        public object GetFocusedRowCellValue(string fieldName) => GetRowCellValue(FocusedRowHandle, fieldName);
        public object GetFocusedRowCellValue(GridColumn column) => GetRowCellValue(FocusedRowHandle, column);

        public void SetRowCellValue(int rowHandle, string fieldName, object value) => SetRowCellValue(rowHandle, Columns[fieldName] ?? new GridColumn { FieldName = fieldName }, value);
        /// <summary>Writes a cell: CellValueChanging, the write (property or unbound store), CellValueChanged, then the row is redrawn.</summary>
        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            var row = GetRow(rowHandle);
            if (row == null || column == null) return;
            // CellValueChanging is raised here on every write made in code, unlike DevExpress,
            // where it fires only while a user edits a cell in an in-place editor.
            CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
            var p = FindProperty(row, column.FieldName, out var owner);
            if (p != null && !column.IsUnbound)
            {
                if (p.IsReadOnly) return;
                p.SetValue(owner, ConvertTo(value, p.PropertyType));
            }
            else
            {
                unboundValues[(rowHandle, column)] = value;
                CustomUnboundColumnData?.Invoke(this, new CustomColumnDataEventArgs(column, rowHandle, row, value, false));
            }
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
            RefreshRow(rowHandle);
        }
        public void SetFocusedRowCellValue(string fieldName, object value) => SetRowCellValue(FocusedRowHandle, fieldName, value);
        public void SetFocusedRowCellValue(GridColumn column, object value) => SetRowCellValue(FocusedRowHandle, column, value);

        internal static object ConvertTo(object value, Type type)
        {
            if (value == null || value == DBNull.Value) return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            var t = Nullable.GetUnderlyingType(type) ?? type;
            if (t.IsInstanceOfType(value)) return value;
            if (value is string s && s.Length == 0 && Nullable.GetUnderlyingType(type) != null) return null;
            if (t.IsEnum) return value is string es ? Enum.Parse(t, es) : Enum.ToObject(t, value);
            var conv = TypeDescriptor.GetConverter(t);
            if (value is string str && conv.CanConvertFrom(typeof(string))) return conv.ConvertFromString(null, System.Globalization.CultureInfo.CurrentCulture, str);
            return Convert.ChangeType(value, t, System.Globalization.CultureInfo.CurrentCulture);
        }

        public string GetRowCellDisplayText(int rowHandle, string fieldName) => GetRowCellDisplayText(rowHandle, Columns[fieldName] ?? new GridColumn { FieldName = fieldName });
        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            var value = GetRowCellValue(rowHandle, column);
            string text;
            if (column.ColumnEdit != null) text = column.ColumnEdit.GetDisplayText(column.DisplayFormat, value);
            else text = column.DisplayFormat.GetDisplayText(value);
            if (CustomColumnDisplayText != null)
            {
                // ListSourceRowIndex gets the row handle; the two are equal here because handles
                // are list indexes, but in DevExpress they differ once rows are sorted or
                // filtered.
                var e = new CustomColumnDisplayTextEventArgs(rowHandle, rowHandle, column, value, text);
                CustomColumnDisplayText(this, e);
                text = e.DisplayText;
            }
            return text;
        }

        public override void RefreshData()
        {
            if (Suspended) return;
            var handles = Enumerable.Range(0, rows.Count);
            var crit = ActiveFilterEnabled ? CriteriaOperator.Parse(activeFilterString) : null;
            if (!ReferenceEquals(crit, null)) { var ev = new ExpressionEvaluator(crit); handles = handles.Where(h => ev.Fit(rows[h])); }
            IOrderedEnumerable<int> sorted = null;
            foreach (var si in SortInfo.Where(s => s.SortOrder != ColumnSortOrder.None && Columns.Contains(s.Column)))
            {
                var col = si.Column;
                Func<int, object> key = h => GetRowCellValue(h, col);
                var cmp = Comparer<object>.Create(CompareValues);
                sorted = sorted == null
                    ? (si.SortOrder == ColumnSortOrder.Ascending ? handles.OrderBy(key, cmp) : handles.OrderByDescending(key, cmp))
                    : (si.SortOrder == ColumnSortOrder.Ascending ? sorted.ThenBy(key, cmp) : sorted.ThenByDescending(key, cmp));
            }
            var prev = focusedHandle;
            order = (sorted ?? handles).ToArray();
            if (!order.Contains(focusedHandle)) focusedHandle = order.Length > 0 ? order[0] : GridControl.InvalidRowHandle;
            Fill();
            UpdateSummaries();
            if (prev != focusedHandle) FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, focusedHandle));
        }
        static int CompareValues(object a, object b)
        {
            if (a == null) return b == null ? 0 : -1;
            if (b == null) return 1;
            if (a is IComparable c && a.GetType() == b.GetType()) return c.CompareTo(b);
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
        }

        public void RefreshRow(int rowHandle)
        {
            var vi = GetVisibleIndex(rowHandle);
            if (dgv == null || vi < 0 || vi >= dgv.Rows.Count) return;
            FillRow(dgv.Rows[vi], rowHandle);
            UpdateSummaries();
        }
        public void InvalidateRow(int rowHandle) => RefreshRow(rowHandle);

        internal virtual void UpdateSummaries() { }

        // ---- focus and selection ----
        public int FocusedRowHandle
        {
            get => focusedHandle;
            set
            {
                if (!IsValidRowHandle(value) && value != GridControl.InvalidRowHandle) return;
                var prev = focusedHandle;
                focusedHandle = value;
                var vi = GetVisibleIndex(value);
                if (dgv != null && vi >= 0 && vi < dgv.Rows.Count && dgv.ColumnCount > 0 && !filling)
                {
                    filling = true;
                    try
                    {
                        var col = dgv.CurrentCell?.ColumnIndex ?? FirstVisibleColumnIndex();
                        if (col >= 0) dgv.CurrentCell = dgv.Rows[vi].Cells[col];
                        if (!OptionsSelection.MultiSelect) { dgv.ClearSelection(); dgv.Rows[vi].Selected = true; }
                    }
                    finally { filling = false; }
                }
                if (prev != value) OnFocusedRowChanged(prev, value);
            }
        }
        int FirstVisibleColumnIndex() { foreach (DataGridViewColumn c in dgv.Columns) if (c.Visible) return c.Index; return -1; }
        internal virtual void OnFocusedRowChanged(int prev, int value) => FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, value));

        public GridColumn FocusedColumn
        {
            get => dgv?.CurrentCell != null ? dgv.Columns[dgv.CurrentCell.ColumnIndex].Tag as GridColumn : VisibleColumns.FirstOrDefault();
            set
            {
                var prev = FocusedColumn;
                var vi = GetVisibleIndex(focusedHandle);
                var dc = dgv?.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Tag == value);
                if (dc != null && vi >= 0) dgv.CurrentCell = dgv.Rows[vi].Cells[dc.Index];
                if (prev != value) FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(prev, value));
            }
        }

        public int TopRowIndex
        {
            get => dgv != null && dgv.Rows.Count > 0 ? dgv.FirstDisplayedScrollingRowIndex : 0;
            set { if (dgv != null && value >= 0 && value < dgv.Rows.Count) dgv.FirstDisplayedScrollingRowIndex = value; }
        }


        /// <summary>Selected row handles in display order; without multi-select, the focused row.</summary>
        public int[] GetSelectedRows()
        {
            if (dgv == null || !OptionsSelection.MultiSelect) return IsValidRowHandle(focusedHandle) ? new[] { focusedHandle } : new int[0];
            return dgv.Rows.Cast<DataGridViewRow>().Where(r => r.Selected).Select(r => (int)r.Tag).ToArray();
        }
        public int SelectedRowsCount => GetSelectedRows().Length;
        public bool IsRowSelected(int rowHandle) => GetSelectedRows().Contains(rowHandle);
        public void SelectRow(int rowHandle) => SetSelected(rowHandle, true);
        public void UnselectRow(int rowHandle) => SetSelected(rowHandle, false);
        void SetSelected(int rowHandle, bool selected)
        {
            var vi = GetVisibleIndex(rowHandle);
            if (dgv == null || vi < 0 || vi >= dgv.Rows.Count) return;
            if (!OptionsSelection.MultiSelect) { if (selected) FocusedRowHandle = rowHandle; return; }
            dgv.Rows[vi].Selected = selected;
        }
        public void ClearSelection() { dgv?.ClearSelection(); }
        public virtual void SelectAll() { if (OptionsSelection.MultiSelect) dgv?.SelectAll(); }

        // ---- editing ----
        public BaseEdit ActiveEditor => activeEditor;
        /// <summary>Writes the active editor's value to the focused cell.</summary>
        public bool PostEditor()
        {
            if (dgv == null || !dgv.IsCurrentCellInEditMode) return true;
            return dgv.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
        public void CloseEditor() { if (dgv != null && dgv.IsCurrentCellInEditMode) dgv.EndEdit(); }
        public override bool UpdateCurrentRow()
        {
            PostEditor();
            if (!IsValidRowHandle(focusedHandle)) return true;
            var v = new ValidateRowEventArgs(focusedHandle, GetRow(focusedHandle));
            ValidateRow?.Invoke(this, v);
            if (!v.Valid) return false;
            RowUpdated?.Invoke(this, new RowObjectEventArgs(focusedHandle, GetRow(focusedHandle)));
            return true;
        }
        public void DeleteRow(int rowHandle)
        {
            if (!IsValidRowHandle(rowHandle) || rows.IsReadOnly || rows.IsFixedSize) return;
            rows.RemoveAt(rowHandle);
            RefreshData();
        }

        // ---- layout ----
        internal int NextVisibleIndex() => Columns.Where(c => c.Visible).Select(c => c.VisibleIndex).DefaultIfEmpty(-1).Max() + 1;
        internal void OnColumnChanged() { if (!Suspended) LayoutChanged(); }
        public virtual IEnumerable<GridColumn> VisibleColumns => Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex);
        public override void LayoutChanged() { if (dgv != null && !Suspended) { BuildColumns(); Fill(); } }

        /// <summary>
        /// Only each column's name, visible index and width are written, in this stub's own small
        /// XML shape, unlike DevExpress, which saves the view's full layout in its own format, so
        /// layout files from one are not read by the other.
        /// </summary>
        public override void SaveLayoutToStream(Stream stream)
        {
            new XElement("layout", Columns.Select(c => new XElement("column", new XAttribute("name", c.Name ?? c.FieldName), new XAttribute("visibleIndex", c.VisibleIndex), new XAttribute("width", c.Width)))).Save(stream);
        }
        public override void RestoreLayoutFromStream(Stream stream)
        {
            BeginUpdate();
            try
            {
                foreach (var e in XElement.Load(stream).Elements("column"))
                {
                    var c = Columns.ColumnByName((string)e.Attribute("name")) ?? Columns[(string)e.Attribute("name")];
                    if (c == null) continue;
                    c.VisibleIndex = (int)e.Attribute("visibleIndex");
                    c.Width = (int)e.Attribute("width");
                }
            }
            finally { EndUpdate(); }
        }

        // ---- the WinForms table ----
        /// <summary>Connects this view to the table its grid shows it in.</summary>
        internal void Attach(DataGridView table)
        {
            dgv = table;
            table.CellValueChanged += (s, e) => { if (!filling && e.RowIndex >= 0) PushCell(e.RowIndex, e.ColumnIndex); };
            table.CurrentCellDirtyStateChanged += (s, e) =>
            {
                if (table.IsCurrentCellDirty && table.CurrentCell is DataGridViewCheckBoxCell) table.CommitEdit(DataGridViewDataErrorContexts.Commit);
            };
            table.CurrentCellChanged += (s, e) =>
            {
                if (filling || table.CurrentCell == null || !(table.Rows[table.CurrentCell.RowIndex].Tag is int)) return;
                var h = (int)table.Rows[table.CurrentCell.RowIndex].Tag;
                if (h != focusedHandle) { var prev = focusedHandle; focusedHandle = h; OnFocusedRowChanged(prev, h); }
            };
            table.SelectionChanged += (s, e) => { if (!filling) SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(CollectionChangeAction.Refresh, focusedHandle)); };
            table.CellBeginEdit += (s, e) =>
            {
                if (filling || !(table.Rows[e.RowIndex].Tag is int)) { e.Cancel = filling; return; }
                var ce = new CancelEventArgs();
                ShowingEditor?.Invoke(this, ce);
                if (ce.Cancel) { e.Cancel = true; return; }
                var col = (GridColumn)table.Columns[e.ColumnIndex].Tag;
                activeEditor = col.ColumnEdit?.CreateEditor() ?? new TextEdit();
                activeEditor.EditValue = GetRowCellValue((int)table.Rows[e.RowIndex].Tag, col);
            };
            table.EditingControlShowing += (s, e) =>
            {
                if (e.Control is TextBox tb) tb.TextChanged += (o, a) => { if (activeEditor != null && table.IsCurrentCellInEditMode) activeEditor.EditValue = tb.Text; };
                ShownEditor?.Invoke(this, EventArgs.Empty);
            };
            table.CellEndEdit += (s, e) => { activeEditor?.Dispose(); activeEditor = null; HiddenEditor?.Invoke(this, EventArgs.Empty); };
            table.RowValidated += (s, e) => { if (!filling && e.RowIndex >= 0 && e.RowIndex < table.Rows.Count && Editable) RowUpdated?.Invoke(this, new RowObjectEventArgs((int)table.Rows[e.RowIndex].Tag, GetRow((int)table.Rows[e.RowIndex].Tag))); };
            table.DataError += (s, e) => e.ThrowException = false;
            table.ColumnHeaderMouseClick += (s, e) =>
            {
                if (!OptionsCustomization.AllowSort || e.Button != MouseButtons.Left) return;
                var col = (GridColumn)table.Columns[e.ColumnIndex].Tag;
                if (col.OptionsColumn.AllowSort == DefaultBoolean.False) return;
                var cur = SortInfo.FirstOrDefault(si => si.Column == col);
                var next = cur != null && cur.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
                BeginUpdate(); SortInfo.Clear(); SortInfo.Add(new GridColumnSortInfo(col, next)); updateCount--;
                RefreshData();
            };
            table.CellFormatting += (s, e) => { if (e.RowIndex >= 0 && e.RowIndex < table.Rows.Count) FormatCell(e); };
            table.CellPainting += (s, e) => { if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && e.RowIndex < table.Rows.Count) PaintCell(e); };
            table.RowPostPaint += (s, e) => { if (e.RowIndex >= 0 && e.RowIndex < table.Rows.Count) PaintRow(e); };
            BuildColumns();
            Fill();
        }

        /// <summary>The shown columns, in order (banded views order them by band).</summary>
        internal virtual List<GridColumn> ShownColumns() => VisibleColumns.ToList();

        void BuildColumns()
        {
            if (dgv == null) return;
            filling = true;
            try
            {
                dgv.Rows.Clear();
                dgv.Columns.Clear();
                dgv.ReadOnly = !Editable;
                dgv.MultiSelect = OptionsSelection.MultiSelect;
                dgv.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
                dgv.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
                dgv.RowHeadersVisible = OptionsView.ShowIndicator;
                if (OptionsView.RowAutoHeight) dgv.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
                dgv.RowTemplate.Height = Control.DefaultFont.Height + 9 + PreviewHeight;
                dgv.RowsDefaultCellStyle.Padding = new Padding(0, 0, 0, PreviewHeight);
                foreach (var col in ShownColumns())
                {
                    DataGridViewColumn dc;
                    if (IsCheckColumn(col)) dc = new DataGridViewCheckBoxColumn { ThreeState = false };
                    else if (Editable && col.OptionsColumn.AllowEdit && !col.OptionsColumn.ReadOnly && col.ColumnEdit is RepositoryItemImageComboBox ic)
                    {
                        var cc = new DataGridViewComboBoxColumn { DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing, FlatStyle = FlatStyle.Flat };
                        foreach (ImageComboBoxItem i in ic.Items) if (!cc.Items.Contains(i.Description ?? "")) cc.Items.Add(i.Description ?? "");
                        dc = cc;
                    }
                    else dc = new DataGridViewTextBoxColumn();
                    dc.HeaderText = col.OptionsColumn.ShowCaption ? col.Caption : "";
                    dc.Name = col.Name ?? col.FieldName;
                    dc.Tag = col;
                    dc.Width = Math.Max(col.Width, 5);
                    dc.MinimumWidth = Math.Max(col.MinWidth, 5);
                    if (OptionsView.ColumnAutoWidth) { dc.FillWeight = Math.Max(col.Width, 1); if (col.OptionsColumn.FixedWidth) dc.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; }
                    dc.ReadOnly = !Editable || !col.OptionsColumn.AllowEdit || col.OptionsColumn.ReadOnly;
                    dc.SortMode = DataGridViewColumnSortMode.Programmatic;
                    var sort = SortInfo.FirstOrDefault(s => s.Column == col);
                    col.AppearanceCell.ApplyTo(dc.DefaultCellStyle);
                    col.AppearanceHeader.ApplyTo(dc.HeaderCell.Style);
                    dgv.Columns.Add(dc);
                    if (sort != null) dc.HeaderCell.SortGlyphDirection = sort.SortOrder == ColumnSortOrder.Descending ? SortOrder.Descending : SortOrder.Ascending;
                }
            }
            finally { filling = false; }
        }

        bool IsCheckColumn(GridColumn col) =>
            col.ColumnEdit is RepositoryItemCheckEdit || (col.ColumnEdit == null && (Nullable.GetUnderlyingType(GetColumnType(col)) ?? GetColumnType(col)) == typeof(bool));

        void Fill()
        {
            if (dgv == null || Suspended) return;
            if (dgv.ColumnCount != ShownColumns().Count || dgv.Columns.Cast<DataGridViewColumn>().Any(c => c is DataGridViewCheckBoxColumn != IsCheckColumn((GridColumn)c.Tag))) BuildColumns();
            filling = true;
            try
            {
                if (dgv.IsCurrentCellInEditMode) dgv.CancelEdit();
                dgv.Rows.Clear();
                if (dgv.ColumnCount > 0 && order.Length > 0)
                {
                    dgv.Rows.Add(order.Length);
                    for (int i = 0; i < order.Length; i++) FillRow(dgv.Rows[i], order[i]);
                }
                var vi = GetVisibleIndex(focusedHandle);
                if (vi >= 0 && dgv.ColumnCount > 0)
                {
                    var first = FirstVisibleColumnIndex();
                    if (first >= 0) dgv.CurrentCell = dgv.Rows[vi].Cells[first];
                    dgv.ClearSelection();
                    dgv.Rows[vi].Selected = true;
                }
            }
            finally { filling = false; }
        }

        void FillRow(DataGridViewRow r, int handle)
        {
            var was = filling;
            filling = true;
            try
            {
                r.Tag = handle;
                foreach (DataGridViewCell c in r.Cells)
                {
                    var col = (GridColumn)dgv.Columns[c.ColumnIndex].Tag;
                    if (c is DataGridViewCheckBoxCell)
                    {
                        var v = GetRowCellValue(handle, col);
                        c.Value = col.ColumnEdit is RepositoryItemCheckEdit ce ? Equals(v, ce.ValueChecked) : v is bool b && b;
                    }
                    else c.Value = GetRowCellDisplayText(handle, col);
                }
            }
            finally { filling = was; }
        }

        /// <summary>A value the user changed in the table goes back to the row, then the row is shown again.</summary>
        void PushCell(int rowIndex, int columnIndex)
        {
            var handle = (int)dgv.Rows[rowIndex].Tag;
            var col = (GridColumn)dgv.Columns[columnIndex].Tag;
            var cell = dgv.Rows[rowIndex].Cells[columnIndex];
            object value;
            if (cell is DataGridViewCheckBoxCell)
            {
                var chk = cell.Value is bool b && b;
                value = col.ColumnEdit is RepositoryItemCheckEdit ce ? (chk ? ce.ValueChecked : ce.ValueUnchecked) : chk;
            }
            else if (col.ColumnEdit is RepositoryItemImageComboBox ic)
                value = ic.Items.Cast<ImageComboBoxItem>().FirstOrDefault(i => (i.Description ?? "") == Convert.ToString(cell.Value))?.Value;
            else if (col.ColumnEdit is RepositoryItemLookUpEditBase lu)
                value = lu.GetKeyValueByDisplayText(Convert.ToString(cell.Value));
            else
            {
                var text = Convert.ToString(cell.Value);
                var t = GetColumnType(col);
                try { value = t == typeof(object) || t == typeof(string) ? text : ConvertTo(text, t); }
                catch (Exception) { RefreshRow(handle); return; }
            }
            if (activeEditor != null && !Equals(activeEditor.EditValue, value)) activeEditor.EditValue = value;
            if (Equals(GetRowCellValue(handle, col), value)) { RefreshRow(handle); return; }
            SetRowCellValue(handle, col, value);
        }

        internal virtual void FormatCell(DataGridViewCellFormattingEventArgs e)
        {
            var handle = (int)dgv.Rows[e.RowIndex].Tag;
            var col = (GridColumn)dgv.Columns[e.ColumnIndex].Tag;
            var vi = e.RowIndex;
            if (OptionsView.EnableAppearanceEvenRow && vi % 2 == 0) Appearance.EvenRow.ApplyTo(e.CellStyle);
            if (OptionsView.EnableAppearanceOddRow && vi % 2 == 1) Appearance.OddRow.ApplyTo(e.CellStyle);
            col.AppearanceCell.ApplyTo(e.CellStyle);
            if (!Appearance.FocusedRow.BackColor.IsEmpty) e.CellStyle.SelectionBackColor = Appearance.FocusedRow.BackColor;
            if (!Appearance.FocusedRow.ForeColor.IsEmpty) e.CellStyle.SelectionForeColor = Appearance.FocusedRow.ForeColor;
            foreach (var fc in FormatConditions)
                if (fc.Enabled && (fc.ApplyToRow || fc.Column == col) && ConditionHolds(fc, handle)) fc.Appearance.ApplyTo(e.CellStyle);
            foreach (var fr in FormatRules)
                if (fr.Enabled && fr.Rule is FormatConditionRuleExpression re && (fr.ApplyToRow || (fr.ColumnApplyTo ?? fr.Column) == col) && Fits(re.Expression, handle))
                    re.Appearance.ApplyTo(e.CellStyle);
        }

        bool ConditionHolds(StyleFormatCondition fc, int handle)
        {
            if (fc.Condition == FormatConditionEnum.Expression) return Fits(fc.Expression, handle);
            var v = fc.Column == null ? null : GetRowCellValue(handle, fc.Column);
            int c() => CompareValues(v, fc.Value1 == null || v == null ? fc.Value1 : SafeConvert(fc.Value1, v.GetType()));
            return fc.Condition switch
            {
                FormatConditionEnum.Equal => c() == 0, FormatConditionEnum.NotEqual => c() != 0,
                FormatConditionEnum.Less => c() < 0, FormatConditionEnum.Greater => c() > 0,
                FormatConditionEnum.LessOrEqual => c() <= 0, FormatConditionEnum.GreaterOrEqual => c() >= 0,
                _ => false
            };
        }
        static object SafeConvert(object v, Type t) { try { return ConvertTo(v, t); } catch (Exception) { return v; } }

        bool Fits(string expression, int handle)
        {
            if (string.IsNullOrWhiteSpace(expression)) return false;
            try { return new ExpressionEvaluator(CriteriaOperator.Parse(expression)).Fit(new RowValues(this, handle)); }
            catch (Exception) { return false; }
        }

        /// <summary>A row seen through the view's columns, so expressions can name unbound columns too.</summary>
        sealed class RowValues : ICustomTypeDescriptor
        {
            readonly ColumnView view; readonly int handle;
            public RowValues(ColumnView view, int handle) { this.view = view; this.handle = handle; }
            public PropertyDescriptorCollection GetProperties() => new PropertyDescriptorCollection(view.Columns.Select(c => (PropertyDescriptor)new ColumnProperty(view, handle, c)).ToArray());
            public PropertyDescriptorCollection GetProperties(Attribute[] attributes) => GetProperties();
            public AttributeCollection GetAttributes() => AttributeCollection.Empty;
            public string GetClassName() => null;
            public string GetComponentName() => null;
            public TypeConverter GetConverter() => null;
            public EventDescriptor GetDefaultEvent() => null;
            public PropertyDescriptor GetDefaultProperty() => null;
            public object GetEditor(Type editorBaseType) => null;
            public EventDescriptorCollection GetEvents() => EventDescriptorCollection.Empty;
            public EventDescriptorCollection GetEvents(Attribute[] attributes) => EventDescriptorCollection.Empty;
            public object GetPropertyOwner(PropertyDescriptor pd) => this;
        }
        sealed class ColumnProperty : PropertyDescriptor
        {
            readonly ColumnView view; readonly int handle; readonly GridColumn col;
            public ColumnProperty(ColumnView view, int handle, GridColumn col) : base(col.FieldName, null) { this.view = view; this.handle = handle; this.col = col; }
            public override Type ComponentType => typeof(RowValues);
            public override bool IsReadOnly => true;
            public override Type PropertyType => view.GetColumnType(col);
            public override bool CanResetValue(object component) => false;
            public override object GetValue(object component) => view.GetRowCellValue(handle, col);
            public override void ResetValue(object component) { }
            public override void SetValue(object component, object value) { }
            public override bool ShouldSerializeValue(object component) => false;
        }

        internal virtual void PaintCell(DataGridViewCellPaintingEventArgs e) { }
        internal virtual int PreviewHeight => 0;
        internal virtual void PaintRow(DataGridViewRowPostPaintEventArgs e) { }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    using DevExpress.XtraGrid.Views.Base;

    public enum NewItemRowPosition { None, Top, Bottom }
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
    public enum GridMenuType { User, Summary, Column, Group, Row, AutoFilter }

    public class GridOptionsView : ColumnViewOptionsView { }

    public class RowCellCustomDrawEventArgs : EventArgs
    {
        internal RowCellCustomDrawEventArgs(Graphics g, Rectangle bounds, AppearanceObject appearance, int rowHandle, GridColumn column, object cellValue, string displayText)
        { Graphics = g; Bounds = bounds; Appearance = appearance; RowHandle = rowHandle; Column = column; CellValue = cellValue; DisplayText = displayText; }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public AppearanceObject Appearance { get; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object CellValue { get; }
        public string DisplayText { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, AppearanceObject appearance) { RowHandle = rowHandle; Column = column; Appearance = appearance; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public AppearanceObject Appearance { get; }
        public object CellValue { get; internal set; }
    }
    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    public class RowStyleEventArgs : EventArgs
    {
        public RowStyleEventArgs(int rowHandle, AppearanceObject appearance) { RowHandle = rowHandle; Appearance = appearance; }
        public int RowHandle { get; }
        public AppearanceObject Appearance { get; }
    }
    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);

    public class MasterRowEmptyEventArgs : EventArgs
    {
        public MasterRowEmptyEventArgs(int rowHandle, int relationIndex) { RowHandle = rowHandle; RelationIndex = relationIndex; }
        public int RowHandle { get; }
        public int RelationIndex { get; }
        public bool IsEmpty { get; set; }
    }
    public delegate void MasterRowEmptyEventHandler(object sender, MasterRowEmptyEventArgs e);

    public class MasterRowGetChildListEventArgs : EventArgs
    {
        public MasterRowGetChildListEventArgs(int rowHandle, int relationIndex) { RowHandle = rowHandle; RelationIndex = relationIndex; }
        public int RowHandle { get; }
        public int RelationIndex { get; }
        public IList ChildList { get; set; }
    }
    public delegate void MasterRowGetChildListEventHandler(object sender, MasterRowGetChildListEventArgs e);

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(GridMenuType menuType, DevExpress.Utils.Menu.DXPopupMenu menu, GridHitInfo hitInfo) { MenuType = menuType; Menu = menu; HitInfo = hitInfo; }
        public GridMenuType MenuType { get; }
        public DevExpress.Utils.Menu.DXPopupMenu Menu { get; set; }
        public GridHitInfo HitInfo { get; }
        public bool Allow { get; set; } = true;
        public Point Point => HitInfo.HitPoint;
    }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class GridView : ColumnView
    {
        readonly HashSet<int> expanded = new HashSet<int>();

        public new GridOptionsView OptionsView => (GridOptionsView)base.OptionsView;
        public OptionsDetail OptionsDetail { get; } = new OptionsDetail();
        public string PreviewFieldName { get; set; }
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public int DetailHeight { get; set; } = 350;
        public int FixedLineWidth { get; set; } = 2;

        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event RowCellStyleEventHandler RowCellStyle;
        public event RowStyleEventHandler RowStyle;
        public event MasterRowEmptyEventHandler MasterRowEmpty;
        public event MasterRowGetChildListEventHandler MasterRowGetChildList;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event EventHandler MasterRowExpanded;
        public event EventHandler MasterRowCollapsed;

        public GridView() : base() { }
        public GridView(GridControl grid) : this() { GridControl = grid; }

        // ---- master-detail: the grid shows the details of the focused row under the master rows ----
        internal bool IsMasterRowEmpty(int rowHandle)
        {
            var e = new MasterRowEmptyEventArgs(rowHandle, 0) { IsEmpty = (GetChildList(rowHandle)?.Count ?? 0) == 0 };
            MasterRowEmpty?.Invoke(this, e);
            return e.IsEmpty;
        }
        internal IList GetChildList(int rowHandle)
        {
            if (MasterRowGetChildList != null) { var e = new MasterRowGetChildListEventArgs(rowHandle, 0); MasterRowGetChildList(this, e); if (e.ChildList != null) return e.ChildList; }
            var relation = GridControl?.LevelTree.Nodes.Count > 0 ? GridControl.LevelTree.Nodes[0].RelationName : null;
            var row = GetRow(rowHandle);
            if (row == null || string.IsNullOrEmpty(relation)) return null;
            var v = TypeDescriptor.GetProperties(row).Find(relation, false)?.GetValue(row);
            return v as IList ?? (v is IEnumerable en ? en.Cast<object>().ToList() : null);
        }
        public bool GetMasterRowExpanded(int rowHandle) => expanded.Contains(rowHandle);
        public void SetMasterRowExpanded(int rowHandle, bool expand)
        {
            if (expand ? !expanded.Add(rowHandle) : !expanded.Remove(rowHandle)) return;
            (expand ? MasterRowExpanded : MasterRowCollapsed)?.Invoke(this, EventArgs.Empty);
            if (rowHandle == FocusedRowHandle) GridControl?.ShowDetail();
        }
        public void ExpandMasterRow(int rowHandle) => SetMasterRowExpanded(rowHandle, true);
        public void CollapseMasterRow(int rowHandle) => SetMasterRowExpanded(rowHandle, false);
        public void CollapseAllDetails() { foreach (var h in expanded.ToList()) SetMasterRowExpanded(h, false); }
        public BaseView GetDetailView(int rowHandle, int relationIndex) => GridControl?.DetailViewFor(this, rowHandle);
        internal override void OnFocusedRowChanged(int prev, int value)
        {
            base.OnFocusedRowChanged(prev, value);
            if (!IsDetailView) GridControl?.ShowDetail();
        }

        public override void SelectAll() => base.SelectAll();

        /// <summary>What lies under a point given in the grid control's client coordinates.</summary>
        public GridHitInfo CalcHitInfo(Point pt)
        {
            var info = new GridHitInfo { HitPoint = pt, View = this };
            if (dgv == null || GridControl == null) return info;
            var p = dgv.PointToClient(GridControl.PointToScreen(pt));
            var hit = dgv.HitTest(p.X, p.Y);
            if (hit.ColumnIndex >= 0) info.Column = dgv.Columns[hit.ColumnIndex].Tag as GridColumn;
            switch (hit.Type)
            {
                case DataGridViewHitTestType.Cell:
                    info.RowHandle = (int)dgv.Rows[hit.RowIndex].Tag; info.HitTest = GridHitTest.RowCell; break;
                case DataGridViewHitTestType.RowHeader:
                    info.RowHandle = (int)dgv.Rows[hit.RowIndex].Tag; info.HitTest = GridHitTest.RowIndicator; break;
                case DataGridViewHitTestType.ColumnHeader:
                    info.HitTest = GridHitTest.Column; break;
                default:
                    info.HitTest = GridHitTest.EmptyRow; break;
            }
            return info;
        }
        public GridHitInfo CalcHitInfo(int x, int y) => CalcHitInfo(new Point(x, y));

        internal void RaisePopupMenuShowing(PopupMenuShowingEventArgs e) => PopupMenuShowing?.Invoke(this, e);
        internal bool HasPopupMenuHandlers => PopupMenuShowing != null;

        internal override void FormatCell(DataGridViewCellFormattingEventArgs e)
        {
            base.FormatCell(e);
            if (RowStyle == null && RowCellStyle == null) return;
            var handle = (int)dgv.Rows[e.RowIndex].Tag;
            var col = (GridColumn)dgv.Columns[e.ColumnIndex].Tag;
            var app = new AppearanceObject();
            RowStyle?.Invoke(this, new RowStyleEventArgs(handle, app));
            RowCellStyle?.Invoke(this, new RowCellStyleEventArgs(handle, col, app) { CellValue = GetRowCellValue(handle, col) });
            app.ApplyTo(e.CellStyle);
        }

        internal override void PaintCell(DataGridViewCellPaintingEventArgs e)
        {
            if (PreviewHeight > 0 && dgv.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewCheckBoxCell)
            {
                // The check box stays in the cells' part of the row, above the preview line.
                var selected = dgv.Rows[e.RowIndex].Selected || (e.State & DataGridViewElementStates.Selected) != 0;
                using (var back = new SolidBrush(selected ? e.CellStyle.SelectionBackColor : e.CellStyle.BackColor)) e.Graphics.FillRectangle(back, e.CellBounds);
                e.Paint(e.CellBounds, DataGridViewPaintParts.Border);
                var box = new Rectangle(e.CellBounds.X + (e.CellBounds.Width - 13) / 2, e.CellBounds.Y + (e.CellBounds.Height - PreviewHeight - 13) / 2, 13, 13);
                ControlPaint.DrawCheckBox(e.Graphics, box, e.Value is bool b && b ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
                e.Handled = true;
                return;
            }
            if (CustomDrawCell == null) return;
            var handle = (int)dgv.Rows[e.RowIndex].Tag;
            var col = (GridColumn)dgv.Columns[e.ColumnIndex].Tag;
            var args = new RowCellCustomDrawEventArgs(e.Graphics, e.CellBounds, new AppearanceObject { BackColor = e.CellStyle.BackColor, ForeColor = e.CellStyle.ForeColor, Font = e.CellStyle.Font },
                handle, col, GetRowCellValue(handle, col), Convert.ToString(e.FormattedValue));
            e.PaintBackground(e.CellBounds, dgv.Rows[e.RowIndex].Selected);
            CustomDrawCell(this, args);
            if (args.Handled) e.Handled = true;
        }

        internal override void UpdateSummaries() => GridControl?.UpdateFooter(this);

        /// <summary>Room under each row's cells for the preview line.</summary>
        internal override int PreviewHeight => OptionsView.ShowPreview && !string.IsNullOrEmpty(PreviewFieldName) ? Appearance.Preview.Font.Height + 4 : 0;

        /// <summary>The preview line: the PreviewFieldName value written across the row, under its cells, in the row's colours.</summary>
        internal override void PaintRow(DataGridViewRowPostPaintEventArgs e)
        {
            if (PreviewHeight == 0 || dgv.ColumnCount == 0) return;
            var row = dgv.Rows[e.RowIndex];
            var style = new DataGridViewCellFormattingEventArgs(0, e.RowIndex, null, typeof(string), new DataGridViewCellStyle(row.Cells[0].InheritedStyle));
            FormatCell(style);
            var left = e.RowBounds.Left + (dgv.RowHeadersVisible ? dgv.RowHeadersWidth : 0);
            var bounds = new Rectangle(left, e.RowBounds.Bottom - PreviewHeight - 1, dgv.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Sum(c => c.Width) - dgv.HorizontalScrollingOffset - 1, PreviewHeight);
            using (var back = new SolidBrush(row.Selected ? style.CellStyle.SelectionBackColor : style.CellStyle.BackColor)) e.Graphics.FillRectangle(back, bounds);
            var fore = row.Selected ? style.CellStyle.SelectionForeColor : Appearance.Preview.ForeColor.IsEmpty ? style.CellStyle.ForeColor : Appearance.Preview.ForeColor;
            TextRenderer.DrawText(e.Graphics, Convert.ToString(GetRowCellValue((int)row.Tag, PreviewFieldName)), Appearance.Preview.Font,
                Rectangle.Inflate(bounds, -8, 0), fore, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum GridHitTest { None, RowCell, Row, RowIndicator, Column, ColumnEdge, EmptyRow, GroupPanel, Footer, RowDetail }

    public class GridHitInfo
    {
        public GridHitTest HitTest { get; internal set; }
        public Point HitPoint { get; internal set; }
        public int RowHandle { get; internal set; } = GridControl.InvalidRowHandle;
        public GridColumn Column { get; internal set; }
        public GridView View { get; internal set; }
        public bool InRow => HitTest == GridHitTest.RowCell || HitTest == GridHitTest.Row || HitTest == GridHitTest.RowIndicator;
        public bool InRowCell => HitTest == GridHitTest.RowCell;
        public bool InColumn => HitTest == GridHitTest.Column;
        public bool IsValid => HitTest != GridHitTest.None;
    }
}

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    using DevExpress.XtraGrid.Views.Base;

    public class BandedGridColumn : GridColumn
    {
        public GridBand OwnerBand { get; internal set; }
        public int RowIndex { get; set; }
        public int RowCount { get; set; } = 1;
    }

    public class OptionsBand
    {
        public bool FixedWidth { get; set; }
        public bool AllowMove { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool ShowCaption { get; set; } = true;
    }

    public class GridBand
    {
        int visibleIndex;
        public GridBand() { Columns = new GridBandColumnCollection(this); }
        public string Name { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
        public int VisibleIndex { get => Visible ? visibleIndex : -1; set { visibleIndex = value; Visible = value >= 0; } }
        public int Width { get; set; }
        public int MinWidth { get; set; }
        public object Tag { get; set; }
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public OptionsBand OptionsBand { get; } = new OptionsBand();
        public GridBandColumnCollection Columns { get; }
        public GridBandCollection Children { get; } = new GridBandCollection();
        public override string ToString() => Caption;
    }

    public class GridBandColumnCollection : System.Collections.ObjectModel.Collection<BandedGridColumn>
    {
        readonly GridBand band;
        internal GridBandColumnCollection(GridBand band) { this.band = band; }
        protected override void InsertItem(int index, BandedGridColumn item) { item.OwnerBand = band; base.InsertItem(index, item); }
    }

    public class GridBandCollection : System.Collections.ObjectModel.Collection<GridBand>
    {
        public void AddRange(GridBand[] bands) { foreach (var b in bands) Add(b); }
    }

    public class BandedGridView : GridView
    {
        public GridBandCollection Bands { get; } = new GridBandCollection();
        public BandedGridView() { }
        public BandedGridView(GridControl grid) : base(grid) { }

        /// <summary>Visible columns band by band, in band order, then each band's own column order.</summary>
        internal override List<GridColumn> ShownColumns()
        {
            var result = new List<GridColumn>();
            foreach (var b in Flatten(Bands).Where(b => b.Visible).OrderBy(b => b.VisibleIndex))
                result.AddRange(b.Columns.Where(c => c.Visible && Columns.Contains(c)));
            result.AddRange(VisibleColumns.Where(c => !(c is BandedGridColumn bc) || bc.OwnerBand == null));
            return result;
        }
        static IEnumerable<GridBand> Flatten(IEnumerable<GridBand> bands) => bands.SelectMany(b => b.Children.Count > 0 ? Flatten(b.Children) : new[] { b });
        public override IEnumerable<GridColumn> VisibleColumns => base.VisibleColumns;
    }

}
