// Stand-in for DevExpress WinForms (DevExpress.XtraGrid.GridControl): a UserControl that shows its main view in a
// DataGridView, the focused master row's details (LevelTree) in a second DataGridView below it, and the column
// summaries in a footer line.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.Utils
{
    /// <summary>
    /// Grid control that shows its main view in one DataGridView and the focused master row's
    /// detail rows in a second table below a splitter. It passes each table's mouse, key and focus
    /// events on to its view, recomputes the main view's column summaries into a footer label and
    /// hands layout saving to the main view.
    /// </summary>
    public class DXMouseEventArgs : MouseEventArgs
    {
        public DXMouseEventArgs(MouseButtons buttons, int clicks, int x, int y, int delta) : base(buttons, clicks, x, y, delta) { }
        public bool Handled { get; set; }
        public static DXMouseEventArgs GetMouseArgs(EventArgs e) => e as DXMouseEventArgs ?? (e is MouseEventArgs m ? new DXMouseEventArgs(m.Button, m.Clicks, m.X, m.Y, m.Delta) : null);
    }
}

namespace DevExpress.Utils.Serializing
{
    public interface ISupportXtraSerializer
    {
        void SaveLayoutToXml(string xmlFile);
        void RestoreLayoutFromXml(string xmlFile);
        void SaveLayoutToStream(Stream stream);
        void RestoreLayoutFromStream(Stream stream);
    }
}

namespace DevExpress.XtraGrid
{
    public class ViewFocusEventArgs : EventArgs
    {
        public ViewFocusEventArgs(BaseView view, BaseView previousView) { View = view; PreviousView = previousView; }
        public BaseView View { get; }
        public BaseView PreviousView { get; }
    }
    public delegate void ViewFocusEventHandler(object sender, ViewFocusEventArgs e);

    public class GridLevelNode
    {
        public string RelationName { get; set; }
        public BaseView LevelTemplate { get; set; }
        public GridLevelNodeCollection Nodes { get; } = new GridLevelNodeCollection();
    }
    public class GridLevelNodeCollection : Collection<GridLevelNode>
    {
        public void AddRange(GridLevelNode[] nodes) { foreach (var n in nodes) Add(n); }
        public GridLevelNode Add(string relationName, BaseView template) { var n = new GridLevelNode { RelationName = relationName, LevelTemplate = template }; Add(n); return n; }
    }
    public class GridLevelTree : GridLevelNode { }

    public class ViewCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] views) { foreach (var v in views) if (!Contains(v)) Add(v); }
    }

    public class ControlNavigator
    {
        public Padding Margin { get; set; }
        public NavigatorButtons Buttons { get; } = new NavigatorButtons();
    }
    public class NavigatorButtons
    {
        public NavigatorButton Append { get; } = new NavigatorButton();
        public NavigatorButton Remove { get; } = new NavigatorButton();
        public NavigatorButton Edit { get; } = new NavigatorButton();
        public NavigatorButton EndEdit { get; } = new NavigatorButton();
        public NavigatorButton CancelEdit { get; } = new NavigatorButton();
    }
    public class NavigatorButton { public bool Visible { get; set; } = true; public bool Enabled { get; set; } = true; }

    public class GridControl : UserControl, ISupportInitialize, DevExpress.Utils.Serializing.ISupportXtraSerializer
    {
        public const int InvalidRowHandle = int.MinValue;
        public const int NewItemRowHandle = int.MinValue + 1;

        readonly DataGridView mainTable = NewTable();
        readonly DataGridView detailTable = NewTable();
        readonly Panel detailPanel = new Panel { Dock = DockStyle.Bottom, Height = 160, Visible = false };
        readonly Label detailCaption = new Label { Dock = DockStyle.Top, Height = 16 };
        readonly Label footer = new Label { Dock = DockStyle.Bottom, Height = 18, Visible = false, TextAlign = ContentAlignment.MiddleLeft, BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle };
        object dataSource;
        BaseView mainView, focusedView, attachedDetail;

        public GridControl()
        {
            detailPanel.Controls.Add(detailTable);
            detailPanel.Controls.Add(detailCaption);
            Controls.Add(mainTable);
            Controls.Add(new Splitter { Dock = DockStyle.Bottom, Height = 4 });
            Controls.Add(detailPanel);
            Controls.Add(footer);
            Size = new Size(400, 200);
            Hook(mainTable, () => mainView);
            Hook(detailTable, () => attachedDetail);
        }

        static DataGridView NewTable() => new DataGridView
        {
            Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, AllowUserToResizeRows = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, RowHeadersWidth = 24, BackgroundColor = SystemColors.Window,
            EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2
        };

        /// <summary>Passes a table's mouse, keyboard and focus events on to the view it shows.</summary>
        void Hook(DataGridView t, Func<BaseView> view)
        {
            MouseEventArgs ToGrid(MouseEventArgs e) { var p = PointToClient(t.PointToScreen(e.Location)); return new DXMouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta); }
            t.MouseClick += (s, e) => { view()?.RaiseClick(ToGrid(e)); if (e.Button == MouseButtons.Right) ShowViewMenu(view() as GridView, ToGrid(e)); };
            t.MouseDoubleClick += (s, e) => view()?.RaiseDoubleClick(ToGrid(e));
            t.MouseDown += (s, e) => view()?.RaiseMouseDown(ToGrid(e));
            t.MouseUp += (s, e) => view()?.RaiseMouseUp(ToGrid(e));
            t.MouseMove += (s, e) => view()?.RaiseMouseMove(ToGrid(e));
            t.KeyDown += (s, e) => view()?.RaiseKeyDown(e);
            t.KeyUp += (s, e) => view()?.RaiseKeyUp(e);
            t.KeyPress += (s, e) => view()?.RaiseKeyPress(e);
            t.Enter += (s, e) => SetFocusedView(view());
            t.GotFocus += (s, e) => view()?.RaiseGotFocus();
            t.LostFocus += (s, e) => view()?.RaiseLostFocus();
            t.AllowDrop = false;
            t.DragOver += (s, e) => OnDragOver(e);
            t.DragDrop += (s, e) => OnDragDrop(e);
            t.DragEnter += (s, e) => OnDragEnter(e);
        }

        public override bool AllowDrop { get => base.AllowDrop; set { base.AllowDrop = value; mainTable.AllowDrop = value; } }

        void ShowViewMenu(GridView view, MouseEventArgs e)
        {
            // The menu is raised only when the view has PopupMenuShowing handlers and holds only
            // the items they add, unlike DevExpress, which also offers its built-in column header
            // menu.
            if (view == null || !view.HasPopupMenuHandlers) return;
            var hit = view.CalcHitInfo(e.Location);
            var args = new PopupMenuShowingEventArgs(hit.InRow ? GridMenuType.Row : hit.InColumn ? GridMenuType.Column : GridMenuType.User, new DXPopupMenu(), hit);
            view.RaisePopupMenuShowing(args);
            if (args.Allow && args.Menu != null && args.Menu.Items.Count > 0) args.Menu.ToContextMenu().Show(this, e.Location);
        }

        public object DataSource
        {
            get => dataSource;
            // DataMember is ignored in this stub, and the whole DataSource goes to the main view,
            // unlike DevExpress, which uses DataMember to pick a list within the source.
            set { dataSource = value; (mainView as ColumnView)?.SetRows(value); ShowDetail(); DataSourceChanged?.Invoke(this, EventArgs.Empty); }
        }
        public string DataMember { get; set; }

        public BaseView MainView
        {
            get => mainView;
            set
            {
                mainView = value;
                if (value == null) return;
                if (value.GridControl != this) value.GridControl = this;
                if (value is ColumnView cv) { cv.Attach(mainTable); if (dataSource != null) cv.SetRows(dataSource); }
                focusedView = value;
            }
        }
        public BaseView FocusedView { get => focusedView ?? mainView; set => SetFocusedView(value); }
        public ViewCollection ViewCollection { get; } = new ViewCollection();
        public GridLevelTree LevelTree { get; } = new GridLevelTree();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public bool ShowOnlyPredefinedDetails { get; set; }
        /// <summary>
        /// UseEmbeddedNavigator has no effect here, while DevExpress shows a record navigator at
        /// the bottom of the grid when it is true.
        /// </summary>
        public bool UseEmbeddedNavigator { get; set; }
        public ControlNavigator EmbeddedNavigator { get; } = new ControlNavigator();
        public object MenuManager { get; set; }
        /// <summary>
        /// LookAndFeel settings change nothing in how the tables are painted, unlike DevExpress,
        /// where they select the skin.
        /// </summary>
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();

        public event ViewFocusEventHandler FocusedViewChanged;
        public event EventHandler DataSourceChanged;

        void SetFocusedView(BaseView view)
        {
            if (view == null || view == FocusedView) return;
            var prev = FocusedView;
            focusedView = view;
            FocusedViewChanged?.Invoke(this, new ViewFocusEventArgs(view, prev));
        }
        internal bool FocusView(BaseView view)
        {
            var t = view == mainView ? mainTable : view == attachedDetail ? detailTable : null;
            return t != null && t.Focus();
        }

        /// <summary>Re-reads the data source (a new list or changed rows) and shows it again.</summary>
        public void RefreshDataSource()
        {
            if (mainView is ColumnView cv)
            {
                if (dataSource is System.Collections.IList || dataSource is IListSource) { if (!ReferenceEquals(cv.Rows, (dataSource as IListSource)?.GetList() ?? dataSource)) cv.SetRows(dataSource); else cv.RefreshData(); }
                else cv.SetRows(dataSource);
            }
            ShowDetail();
        }
        /// <summary>The real grid reads its rows when it is drawn: values changed after binding show from the first display.</summary>
        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); mainView?.RefreshData(); }
        public void BeginUpdate() => mainView?.BeginUpdate();
        public void EndUpdate() => mainView?.EndUpdate();
        public void ForceInitialize() => mainView?.LayoutChanged();
        public void BeginInit() { }
        public void EndInit() { mainView?.LayoutChanged(); ShowDetail(); }

        /// <summary>Shows the rows of the focused master row's relation in the detail table.</summary>
        internal void ShowDetail()
        {
            // Only the first level node is used, and its rows show in a separate panel for the
            // focused master row, unlike DevExpress, which opens details inside expanded master
            // rows with a tab for each relation.
            var node = LevelTree.Nodes.FirstOrDefault();
            var master = mainView as GridView;
            if (node == null || master == null || !(node.LevelTemplate is ColumnView detail)) { detailPanel.Visible = false; return; }
            if (attachedDetail != detail) { detail.GridControl = this; detail.Attach(detailTable); attachedDetail = detail; }
            var h = master.FocusedRowHandle;
            detail.ParentView = master;
            detail.SourceRowHandle = h;
            detailCaption.Text = string.IsNullOrEmpty(detail.ViewCaption) ? node.RelationName : detail.ViewCaption;
            detail.SetRows(master.IsValidRowHandle(h) && !master.IsMasterRowEmpty(h) ? (object)master.GetChildList(h) : new object[0]);
            detailPanel.Visible = true;
        }
        internal BaseView DetailViewFor(GridView master, int rowHandle) =>
            attachedDetail != null && master == mainView && rowHandle == master.FocusedRowHandle ? attachedDetail : null;

        /// <summary>Writes the main view's column summaries ("Caption: value") in the footer line.</summary>
        internal void UpdateFooter(GridView view)
        {
            // Footers are filled only for the main view, whereas in DevExpress a detail view shows
            // its own footer as well.
            if (view != mainView) return;
            var parts = new System.Collections.Generic.List<string>();
            foreach (var col in view.Columns)
                foreach (var s in col.Summary)
                {
                    if (s.SummaryType == DevExpress.Data.SummaryItemType.None) continue;
                    var field = string.IsNullOrEmpty(s.FieldName) ? col.FieldName : s.FieldName;
                    var values = Enumerable.Range(0, view.DataRowCount).Select(i => view.GetRowCellValue(view.GetVisibleRowHandle(i), field)).Where(v => v != null && v != DBNull.Value).ToList();
                    decimal Num(object v) => v is bool b ? (b ? 1 : 0) : Convert.ToDecimal(v);
                    object result;
                    try
                    {
                        result = s.SummaryType switch
                        {
                            DevExpress.Data.SummaryItemType.Count => view.DataRowCount,
                            DevExpress.Data.SummaryItemType.Sum => values.Sum(Num),
                            DevExpress.Data.SummaryItemType.Average => values.Count == 0 ? 0m : values.Average(Num),
                            DevExpress.Data.SummaryItemType.Min => values.Count == 0 ? null : values.Min(),
                            DevExpress.Data.SummaryItemType.Max => values.Count == 0 ? null : values.Max(),
                            _ => null
                        };
                    }
                    catch (Exception) { result = null; }
                    s.SummaryValue = result;
                    parts.Add(col.Caption + ": " + s.GetDisplayText(result));
                }
            footer.Text = string.Join("    ", parts);
            footer.Visible = view.OptionsView.ShowFooter && parts.Count > 0;
        }

        public void SaveLayoutToXml(string xmlFile) => mainView?.SaveLayoutToXml(xmlFile);
        public void RestoreLayoutFromXml(string xmlFile) => mainView?.RestoreLayoutFromXml(xmlFile);
        public void SaveLayoutToStream(Stream stream) => mainView?.SaveLayoutToStream(stream);
        public void RestoreLayoutFromStream(Stream stream) => mainView?.RestoreLayoutFromStream(stream);
    }
}
