// Stand-in for DevExpress WinForms (DevExpress.XtraLayout, .XtraVerticalGrid, .XtraTreeList, .XtraBars.Docking,
// .XtraBars.Alerter): layout items over the controls' own designer positions, a property grid over WinForms'
// PropertyGrid, a tree over TreeView, docking panels as docked Panels, alerts as a small notice window.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraLayout
{
    /// <summary>
    /// Only LayoutControl, PropertyGridControl, TreeList, DockPanel and AlertControl change what
    /// appears on screen here; the option, appearance and collection classes mostly just hold what
    /// is set on them, unlike DevExpress.
    /// </summary>
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }
    public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }

    public class OptionsPrintBase
    {
        public AppearanceObject AppearanceGroupCaption { get; } = new AppearanceObject();
        public AppearanceObject AppearanceItemCaption { get; } = new AppearanceObject();
    }
    public class OptionsCustomizationForm { public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; } }

    public abstract class BaseLayoutItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public string CustomizationFormText { get; set; }
        public bool TextVisible { get; set; } = true;
        public Size TextSize { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public LayoutVisibility Visibility { get; set; }
        public AppearanceObject AppearanceItemCaption { get; } = new AppearanceObject();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
    }


    public class LayoutControlGroup : BaseLayoutItem
    {
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public bool GroupBordersVisible { get; set; } = true;
        public LayoutGroupItemCollection Items { get; } = new LayoutGroupItemCollection();
        public IEnumerable<LayoutControlItem> AllItems() =>
            Items.SelectMany(i => i is LayoutControlGroup g ? g.AllItems() : i is LayoutControlItem li ? new[] { li } : Enumerable.Empty<LayoutControlItem>());
    }

    public class LayoutGroupItemCollection : Collection<BaseLayoutItem>
    {
        public void AddRange(BaseLayoutItem[] items) { foreach (var i in items) Add(i); }
    }

    /// <summary>The controls keep the positions the designer gave them; each item with visible text gets a caption label beside its control.</summary>
    public class LayoutControl : Panel, ISupportInitialize, DevExpress.Utils.Serializing.ISupportXtraSerializer
    {
        readonly List<Label> captions = new List<Label>();
        public LayoutControlGroup Root { get; set; }
        public OptionsPrintBase OptionsPrint { get; } = new OptionsPrintBase();
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();
        public void BeginInit() { }
        public void EndInit() => Arrange();
        void Arrange()
        {
            foreach (var l in captions) { Controls.Remove(l); l.Dispose(); }
            captions.Clear();
            if (Root == null) return;
            foreach (var item in Root.AllItems())
            {
                if (item.Control == null) continue;
                var shown = item.Visibility != LayoutVisibility.Never && item.Visibility != LayoutVisibility.OnlyInCustomization;
                item.Control.Visible = shown;
                if (!item.TextVisible || string.IsNullOrEmpty(item.Text)) continue;
                var w = Math.Max(item.TextSize.Width, TextRenderer.MeasureText(item.Text, Font).Width);
                var l = new Label { Text = item.Text, AutoSize = true, Location = new Point(Math.Max(0, item.Control.Left - w - 5), item.Control.Top + 3), Visible = shown };
                item.Control.VisibleChanged += (s, e) => { if (!l.IsDisposed) l.Visible = item.Control.Visible; };
                captions.Add(l);
                Controls.Add(l);
            }
        }
        /// <summary>
        /// These four bodies are empty, so nothing is written to the file or stream or read back
        /// from it, whereas DevExpress's LayoutControl saves and restores the item layout there.
        /// </summary>
        public void SaveLayoutToXml(string xmlFile) { }
        public void RestoreLayoutFromXml(string xmlFile) { }
        public void SaveLayoutToStream(System.IO.Stream stream) { }
        public void RestoreLayoutFromStream(System.IO.Stream stream) { }
    }
}

namespace DevExpress.XtraVerticalGrid
{
    using DevExpress.XtraVerticalGrid.Rows;

    public enum PropertySort { NoSort, Alphabetical, Categorized, CategorizedAlphabetical }
    public enum TreeButtonStyle { Default, ExplorerBar, TreeView }

    public class PGridOptionsBehavior { public PropertySort PropertySort { get; set; } = PropertySort.Categorized; }

    public class DefaultEditorCollection : Dictionary<Type, RepositoryItem>
    {
        public new void Add(Type type, RepositoryItem item) => this[type] = item;
    }

    /// <summary>WinForms' PropertyGrid showing SelectedObject; rows are looked up by property name.</summary>
    public class PropertyGridControl : PropertyGrid, ISupportInitialize
    {
        readonly Dictionary<string, BaseRow> rows = new Dictionary<string, BaseRow>();
        public PropertyGridControl() { HelpVisible = false; ToolbarVisible = false; }
        public PGridOptionsBehavior OptionsBehavior { get; } = new PGridOptionsBehavior();
        public DefaultEditorCollection DefaultEditors { get; } = new DefaultEditorCollection();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public int RecordWidth { get; set; }
        public int RowHeaderWidth { get; set; }
        public TreeButtonStyle TreeButtonStyle { get; set; }
        /// <summary>
        /// Nothing in this class reads a returned row's Caption, ReadOnly, Visible or RowEdit, and
        /// DefaultEditors and RepositoryItems are never given to the WinForms grid, so unlike
        /// DevExpress these settings do not change how properties are shown or edited.
        /// </summary>
        public BaseRow GetRowByFieldName(string fieldName)
        {
            if (SelectedObject == null || TypeDescriptor.GetProperties(SelectedObject).Find(fieldName, false) == null) return null;
            if (!rows.TryGetValue(fieldName, out var r)) rows[fieldName] = r = new EditorRow(fieldName);
            return r;
        }
        public void PostEditor() { }
        public void BeginInit() { }
        /// <summary>
        /// The sort order is copied only here, so changing OptionsBehavior.PropertySort after
        /// EndInit leaves the grid's order as it was, unlike DevExpress, where the option takes
        /// effect at once.
        /// </summary>
        public void EndInit() { PropertySort = (System.Windows.Forms.PropertySort)(int)OptionsBehavior.PropertySort; }
    }

    /// <summary>The description of the selected property of its grid.</summary>
    public class PropertyDescriptionControl : Label
    {
        PropertyGridControl grid;
        public PropertyGridControl PropertyGrid
        {
            get => grid;
            set { grid = value; if (value != null) value.SelectedGridItemChanged += (s, e) => Text = e.NewSelection?.PropertyDescriptor?.Description ?? ""; }
        }
    }
}

namespace DevExpress.XtraVerticalGrid.Rows
{
    public class RowProperties
    {
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public RepositoryItem RowEdit { get; set; }
        public bool ReadOnly { get; set; }
    }
    public class BaseRow
    {
        public RowProperties Properties { get; } = new RowProperties();
        public bool Visible { get; set; } = true;
    }
    public class EditorRow : BaseRow
    {
        public EditorRow() { }
        public EditorRow(string fieldName) { Properties.FieldName = fieldName; Properties.Caption = fieldName; }
    }
}

namespace DevExpress.XtraTreeList
{
    using DevExpress.XtraTreeList.Nodes;

    public class TreeListAppearances
    {
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
    }

    public class FocusedNodeChangedEventArgs : EventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) { OldNode = oldNode; Node = node; }
        public TreeListNode OldNode { get; }
        public TreeListNode Node { get; }
    }
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class CustomDrawNodeCellEventArgs : EventArgs
    {
        public TreeListNode Node { get; internal set; }
        public Graphics Graphics { get; internal set; }
        public Rectangle Bounds { get; internal set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool Handled { get; set; }
    }
    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);

    /// <summary>A WinForms TreeView whose selected node is the focused node.</summary>
    public class TreeList : TreeView
    {
        TreeListNode focused;
        public TreeList() { HideSelection = false; }
        public TreeListAppearances Appearance { get; } = new TreeListAppearances();
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            var old = focused;
            focused = e.Node as TreeListNode;
            if (old != focused) FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, focused));
            if (!Appearance.FocusedRow.BackColor.IsEmpty && focused != null) { focused.BackColor = Appearance.FocusedRow.BackColor; focused.ForeColor = Appearance.FocusedRow.ForeColor; }
            if (old != null) { old.BackColor = Color.Empty; old.ForeColor = Color.Empty; }
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode : TreeNode
    {
        /// <summary>
        /// Index is the node's position among its siblings, so nodes under different parents can
        /// share an Id, unlike DevExpress, where TreeListNode.Id is unique within the tree.
        /// </summary>
        public int Id => Index;
    }
}

namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }

    public class DockingOptions { public bool ShowCloseButton { get; set; } = true; public bool ShowAutoHideButton { get; set; } = true; public bool ShowMaximizeButton { get; set; } = true; }
    public class DockPanelOptions { public bool AllowDockFill { get; set; } = true; public bool ShowCloseButton { get; set; } = true; public bool AllowFloating { get; set; } = true; }

    public class ControlContainer : Panel { public ControlContainer() { Dock = System.Windows.Forms.DockStyle.Fill; } }

    /// <summary>A panel docked to its side of the form, with its Text as a caption line.</summary>
    public class DockPanel : Panel
    {
        readonly Label caption = new Label { Dock = System.Windows.Forms.DockStyle.Top, Height = 18, BackColor = SystemColors.ActiveCaption, ForeColor = SystemColors.ActiveCaptionText };
        public DockPanel() { Controls.Add(caption); Width = 200; }
        public new DockingStyle Dock
        {
            get => dockingStyle;
            // Float and any other value map to DockStyle.None, so the panel stays inside its
            // parent at its own location instead of becoming a floating window as in DevExpress.
            set { dockingStyle = value; base.Dock = value switch { DockingStyle.Top => System.Windows.Forms.DockStyle.Top, DockingStyle.Bottom => System.Windows.Forms.DockStyle.Bottom, DockingStyle.Left => System.Windows.Forms.DockStyle.Left, DockingStyle.Right => System.Windows.Forms.DockStyle.Right, DockingStyle.Fill => System.Windows.Forms.DockStyle.Fill, _ => System.Windows.Forms.DockStyle.None }; }
        }
        DockingStyle dockingStyle = DockingStyle.Float;
        public override string Text { get => base.Text; set { base.Text = value; caption.Text = value; } }
        public Guid ID { get; set; }
        public bool FloatVertical { get; set; }
        public Size OriginalSize { get; set; }
        public DockPanelOptions Options { get; } = new DockPanelOptions();
        public ControlContainer ControlContainer => Controls.OfType<ControlContainer>().FirstOrDefault();
        protected override void OnControlAdded(ControlEventArgs e) { base.OnControlAdded(e); caption.SendToBack(); }
    }

    public class DockPanelCollection : Collection<DockPanel>
    {
        public void AddRange(DockPanel[] panels) { foreach (var p in panels) Add(p); }
    }

    public class DockManager : Component, ISupportInitialize
    {
        public DockManager() { }
        public DockManager(IContainer container) { container?.Add(this); }
        public ContainerControl Form { get; set; }
        public DockPanelCollection RootPanels { get; } = new DockPanelCollection();
        public DockingOptions DockingOptions { get; } = new DockingOptions();
        public List<string> TopZIndexControls { get; } = new List<string>();
        public void BeginInit() { }
        /// <summary>
        /// EndInit does nothing, and panels in RootPanels are never placed on Form, unlike
        /// DevExpress's DockManager, which hosts its root panels on its form.
        /// </summary>
        public void EndInit() { }
    }
}

namespace DevExpress.XtraBars.Alerter
{

    /// <summary>Shows a short-lived notice window with a caption and text over the owner form.</summary>
    public class AlertControl : Component
    {
        public AlertControl() { }
        public AlertControl(IContainer container) { container?.Add(this); }
        public int AutoFormDelay { get; set; } = 5000;
        public void Show(Form owner, string caption, string text)
        {
            var f = new Form { Text = caption, FormBorderStyle = FormBorderStyle.FixedToolWindow, ShowInTaskbar = false, Size = new Size(300, 120), StartPosition = FormStartPosition.Manual };
            f.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, Padding = new Padding(6) });
            var area = Screen.FromControl((Control)owner ?? f).WorkingArea;
            f.Location = new Point(area.Right - f.Width - 8, area.Bottom - f.Height - 8);
            var t = new Timer { Interval = Math.Max(AutoFormDelay, 1) };
            t.Tick += (s, e) => { t.Dispose(); f.Close(); };
            f.Show(owner);
            t.Start();
        }
        /// <summary>
        /// The image is dropped, whereas DevExpress shows it in the alert window.
        /// </summary>
        public void Show(Form owner, string caption, string text, Image image) => Show(owner, caption, text);
    }
}
