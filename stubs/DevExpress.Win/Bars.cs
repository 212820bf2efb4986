// Stand-in for DevExpress WinForms (DevExpress.XtraBars, .Ribbon, .Styles): bar items shown
// as WinForms ToolStrip items. A BarManager's bars become ToolStrips in its dock controls; a RibbonControl
// shows its pages as tabs of ToolStrips (one group after another). Clicking an item raises ItemClick.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// Turns bar items into WinForms ToolStrip items. Each BarItem keeps the ToolStrip items made
    /// from it, so setting a caption, image, enabled flag or visibility copies the new value to all
    /// of them. A click calls OnClick, then the item's ItemClick, then its manager's ItemClick.
    /// BarManager builds its bars when Form is set or when the outermost EndInit runs.
    /// RibbonControl rebuilds its tabs whenever pages, groups or group links change, except between
    /// BeginInit and EndInit.
    /// </summary>
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }
    public enum BarItemLinkAlignment { Default, Left, Right }
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }
    public enum BarMdiMenuMergeStyle { Always, WhenChildActivated, OnlyWhenChildMaximized, Never }
    public enum BarButtonStyle { Default, Check, DropDown, CheckDropDown }
    public enum BarLinkUserDefines { None = 0, Caption = 1, Glyph = 2, PaintStyle = 4, Width = 8 }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; }
        public BarItemLink Link { get; }
    }
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarItemImageOptions
    {
        readonly BarItem owner;
        Image image, largeImage;
        internal BarItemImageOptions(BarItem owner) { this.owner = owner; }
        public Image Image { get => image; set { image = value; owner.Changed(); } }
        public Image LargeImage { get => largeImage; set { largeImage = value; owner.Changed(); } }
        public int ImageIndex { get; set; } = -1;
        public DefaultBoolean AllowGlyphSkinning { get; set; }
    }

    public class BarShortcut
    {
        public BarShortcut() { }
        public BarShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
    }

    public class BarItem : Component
    {
        string caption = "";
        bool enabled = true;
        BarItemVisibility visibility;
        internal readonly List<ToolStripItem> shown = new List<ToolStripItem>();

        public BarItem() { ImageOptions = new BarItemImageOptions(this); }
        public string Name { get; set; }
        public int Id { get; set; }
        public string Caption { get => caption; set { caption = value ?? ""; Changed(); } }
        public string Hint { get; set; }
        public object Tag { get; set; }
        public bool Enabled { get => enabled; set { enabled = value; Changed(); } }
        public BarItemVisibility Visibility { get => visibility; set { visibility = value; Changed(); } }
        public BarItemImageOptions ImageOptions { get; }
        public Image Glyph { get => ImageOptions.Image; set => ImageOptions.Image = value; }
        public Image LargeGlyph { get => ImageOptions.LargeImage; set => ImageOptions.LargeImage = value; }
        /// <summary>
        /// ImageIndex is only stored in this stub; it never selects an image from the manager's
        /// Images, which DevExpress does.
        /// </summary>
        public int ImageIndex { get => ImageOptions.ImageIndex; set => ImageOptions.ImageIndex = value; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public DevExpress.XtraBars.Ribbon.RibbonItemStyles RibbonStyle { get; set; }
        public BarItemLinkAlignment Alignment { get; set; }
        /// <summary>
        /// The shortcut is only stored in this stub, so pressing its keys never clicks the item,
        /// unlike DevExpress.
        /// </summary>
        public BarShortcut ItemShortcut { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public BarManager Manager { get; set; }
        public BarItemLinkCollection Links { get; } = new BarItemLinkCollection();
        public bool CausesValidation { get; set; }

        public event ItemClickEventHandler ItemClick;

        /// <summary>Raises ItemClick as a click on the item would (also on its manager or ribbon).</summary>
        public virtual void PerformClick()
        {
            if (!enabled) return;
            var e = new ItemClickEventArgs(this, Links.FirstOrDefault());
            OnClick(e);
            ItemClick?.Invoke(this, e);
            Manager?.RaiseItemClick(e);
        }
        internal virtual void OnClick(ItemClickEventArgs e) { }

        /// <summary>Copies caption, image, enabled and visibility to the tool strip items showing this item.</summary>
        internal void Changed() { foreach (var t in shown) Apply(t); }
        internal virtual void Apply(ToolStripItem t)
        {
            t.Text = caption;
            t.Image = ImageOptions.Image ?? ImageOptions.LargeImage;
            t.Enabled = enabled;
            t.Visible = visibility != BarItemVisibility.Never && visibility != BarItemVisibility.OnlyInCustomizing;
            t.ToolTipText = Hint;
            if (!Appearance.ForeColor.IsEmpty) t.ForeColor = Appearance.ForeColor;
            if (Appearance.HasFont) t.Font = Appearance.Font;
        }
        internal ToolStripItem CreateToolStripItem()
        {
            var t = NewToolStripItem();
            t.Alignment = Alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
            t.TextImageRelation = TextImageRelation.ImageAboveText;
            t.DisplayStyle = PaintStyle == BarItemPaintStyle.Caption ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText;
            shown.Add(t);
            t.Disposed += (s, e) => shown.Remove(t);
            Apply(t);
            return t;
        }
        internal virtual ToolStripItem NewToolStripItem()
        {
            var b = new ToolStripButton();
            b.Click += (s, e) => PerformClick();
            return b;
        }
    }

    public class BarButtonItem : BarItem
    {
        bool down;
        public BarButtonItem() { }
        public BarButtonItem(BarManager manager, string caption) { Manager = manager; Caption = caption; manager?.Items.Add(this); }
        public BarButtonItem(BarManager manager, string caption, int imageIndex) : this(manager, caption) { ImageIndex = imageIndex; }
        public BarButtonItem(BarManager manager, string caption, int imageIndex, BarShortcut shortcut) : this(manager, caption, imageIndex) { ItemShortcut = shortcut; }
        public BarButtonStyle ButtonStyle { get; set; }
        public bool Down { get => down; set { down = value; Changed(); } }
        public bool AllowAllUp { get; set; }
        public int GroupIndex { get; set; }
        public PopupMenu DropDownControl { get; set; }
        /// <summary>
        /// Buttons that share a GroupIndex are not released when another one goes down in this
        /// stub, whereas DevExpress treats such a group like radio buttons.
        /// </summary>
        internal override void OnClick(ItemClickEventArgs e) { if (ButtonStyle == BarButtonStyle.Check) Down = !down || !AllowAllUp && GroupIndex != 0; }
        internal override void Apply(ToolStripItem t) { base.Apply(t); if (t is ToolStripButton b) b.Checked = down; }
        internal override ToolStripItem NewToolStripItem()
        {
            if (DropDownControl == null) return base.NewToolStripItem();
            var d = new ToolStripSplitButton();
            d.ButtonClick += (s, e) => PerformClick();
            foreach (var l in DropDownControl.ItemLinks) d.DropDownItems.Add(l.Item.CreateToolStripItem());
            return d;
        }
    }


    public class BarCheckItem : BarItem
    {
        bool isChecked;
        public bool Checked
        {
            get => isChecked;
            set { if (isChecked == value) return; isChecked = value; Changed(); CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, Links.FirstOrDefault())); }
        }
        public bool BindableChecked { get => Checked; set => Checked = value; }
        /// <summary>
        /// GroupIndex is only stored in this stub; checking one item does not uncheck the others in
        /// its group as DevExpress does.
        /// </summary>
        public int GroupIndex { get; set; }
        public CheckBoxVisibility CheckBoxVisibility { get; set; }
        public event ItemClickEventHandler CheckedChanged;
        internal override void OnClick(ItemClickEventArgs e) => Checked = !isChecked;
        internal override void Apply(ToolStripItem t) { base.Apply(t); if (t is ToolStripButton b) b.Checked = isChecked; }
    }
    public enum CheckBoxVisibility { None, BeforeText, AfterText }


    public class BarSubItem : BarItem
    {
        public BarSubItem() { }
        public BarSubItem(BarManager manager, string caption) { Manager = manager; Caption = caption; manager?.Items.Add(this); }
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(BarItem[] items) { foreach (var i in items) AddItem(i); }
        public event EventHandler Popup;
        internal override ToolStripItem NewToolStripItem()
        {
            var d = new ToolStripDropDownButton();
            d.DropDownOpening += (s, e) =>
            {
                Popup?.Invoke(this, EventArgs.Empty);
                foreach (ToolStripItem old in d.DropDownItems.Cast<ToolStripItem>().ToList()) old.Dispose();
                foreach (var i in LinksPersistInfo.Select(l => l.Item).Concat(ItemLinks.Select(l => l.Item))) d.DropDownItems.Add(i.CreateToolStripItem());
            };
            d.DropDownItems.Add(new ToolStripMenuItem(" "));
            return d;
        }
    }

    /// <summary>An item hosting an editor built from Edit; EditValue is the editor's value.</summary>
    public class BarEditItem : BarItem
    {
        object editValue;
        RepositoryItem edit;
        readonly List<BaseEdit> editors = new List<BaseEdit>();
        public RepositoryItem Edit { get => edit; set { edit = value; } }
        public int Width { get; set; } = 100;
        public int EditWidth { get => Width; set => Width = value; }
        public object EditValue
        {
            get => editValue;
            set
            {
                if (Equals(editValue, value)) return;
                editValue = value;
                foreach (var ed in editors) if (!Equals(ed.EditValue, value)) ed.EditValue = value;
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public event EventHandler EditValueChanged;
        /// <summary>
        /// This stub never raises ShowingEditor, which DevExpress raises before it shows the
        /// editor.
        /// </summary>
        public event EventHandler ShowingEditor;
        internal override void Apply(ToolStripItem t) { var cap = t.Text; base.Apply(t); t.Text = ""; }
        internal override ToolStripItem NewToolStripItem()
        {
            var ed = (edit ?? new RepositoryItemTextEdit()).CreateEditor();
            ed.Width = Width;
            ed.EditValue = editValue;
            ed.EditValueChanged += (s, e) => EditValue = ed.EditValue;
            editors.Add(ed);
            var panel = new FlowLayoutPanel { AutoSize = true, WrapContents = false, BackColor = Color.Transparent, Margin = Padding.Empty };
            if (!string.IsNullOrEmpty(Caption)) panel.Controls.Add(new Label { Text = Caption, AutoSize = true, Margin = new Padding(3, 6, 3, 0) });
            panel.Controls.Add(ed);
            var host = new ToolStripControlHost(panel);
            host.Disposed += (s, e) => editors.Remove(ed);
            return host;
        }
    }

    public class BarItemLink
    {
        internal BarItemLink(BarItem item) { Item = item; }
        public BarItem Item { get; }
        public bool BeginGroup { get; set; }
        public string Caption { get => Item.Caption; set => Item.Caption = value; }
        /// <summary>
        /// Visible is ignored when links are built, so a hidden link still shows here, unlike
        /// DevExpress.
        /// </summary>
        public bool Visible { get; set; } = true;
        public BarItemPaintStyle PaintStyle { get; set; }
    }

    public class BarItemLinkCollection : Collection<BarItemLink>
    {
        internal event EventHandler Changed;
        public BarItemLink Add(BarItem item) { var l = new BarItemLink(item); item.Links.Add(l); Add(l); return l; }
        public BarItemLink Add(BarItem item, bool beginGroup) { var l = Add(item); l.BeginGroup = beginGroup; return l; }
        public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }
        public void Remove(BarItem item) { foreach (var l in this.Where(l => l.Item == item).ToList()) Remove(l); }
        protected override void InsertItem(int index, BarItemLink item) { base.InsertItem(index, item); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(this, EventArgs.Empty); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(this, EventArgs.Empty); }
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) { Item = item; }
        public LinkPersistInfo(BarItem item, bool beginGroup) : this(item) { BeginGroup = beginGroup; }
        /// <summary>
        /// This stub ignores the caption, visibility, width and glyph arguments. It writes the
        /// paint style onto the item itself, so every link of that item gets it, while DevExpress
        /// keeps these settings on the one link. The two shorter constructors below set the paint
        /// style whatever userDefine holds.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup, bool visible, bool ownerVisible, int width, Image glyph, BarItemPaintStyle paintStyle)
            : this(item, beginGroup) { if (userDefine.HasFlag(BarLinkUserDefines.PaintStyle)) item.PaintStyle = paintStyle; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, bool beginGroup, BarItemPaintStyle paintStyle) : this(item, beginGroup) { item.PaintStyle = paintStyle; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle) : this(item) { item.PaintStyle = paintStyle; }
        public BarItem Item { get; }
        public bool BeginGroup { get; }
    }
    public class LinksInfo : Collection<LinkPersistInfo>
    {
        public void AddRange(LinkPersistInfo[] items) { foreach (var i in items) Add(i); }
    }

    public class BarOptions
    {
        public bool UseWholeRow { get; set; }
        public bool DrawDragBorder { get; set; } = true;
        public bool DisableCustomization { get; set; }
        public bool DisableClose { get; set; }
        public bool AllowQuickCustomization { get; set; } = true;
    }

    public class Bar
    {
        public Bar() { }
        public Bar(BarManager manager, string name) { Manager = manager; BarName = name; manager?.Bars.Add(this); }
        public BarManager Manager { get; set; }
        public string BarName { get; set; }
        public string Text { get; set; }
        public BarDockStyle DockStyle { get; set; } = BarDockStyle.Top;
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public bool Visible { get; set; } = true;
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public BarOptions OptionsBar { get; } = new BarOptions();
        public StandaloneBarDockControl StandaloneBarDockControl { get; set; }
        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(BarItem[] items) { foreach (var i in items) AddItem(i); }
        internal IEnumerable<(BarItem item, bool group)> AllLinks() =>
            LinksPersistInfo.Select(l => (l.Item, l.BeginGroup)).Concat(ItemLinks.Select(l => (l.Item, l.BeginGroup)));
    }

    public class Bars : Collection<Bar>
    {
        public void AddRange(Bar[] bars) { foreach (var b in bars) Add(b); }
        public Bar this[string name] => this.FirstOrDefault(b => b.BarName == name);
    }

    public class BarItems : Collection<BarItem>
    {
        public void AddRange(BarItem[] items) { foreach (var i in items) if (!Contains(i)) Add(i); }
        public BarItem this[string name] => this.FirstOrDefault(i => i.Name == name);
    }

    /// <summary>The strip along a form edge where a BarManager puts its bars.</summary>
    public class BarDockControl : Panel
    {
        public BarDockControl() { Height = 0; Width = 0; }
        public BarManager Manager { get; set; }
        public new bool CausesValidation { get => base.CausesValidation; set => base.CausesValidation = value; }
    }
    public class StandaloneBarDockControl : BarDockControl
    {
    }
    public class BarDockControls : Collection<BarDockControl> { }

    public class BarManager : Component, ISupportInitialize, DevExpress.Utils.Serializing.ISupportXtraSerializer
    {
        Control form;
        int initCount;
        public BarManager() { }
        public BarManager(IContainer container) { container?.Add(this); }
        public Control Form { get => form; set { form = value; if (initCount == 0) Build(); } }
        public Bars Bars { get; } = new Bars();
        public BarItems Items { get; } = new BarItems();
        public BarDockControls DockControls { get; } = new BarDockControls();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public int MaxItemId { get; set; }
        public Bar StatusBar { get; set; }
        /// <summary>
        /// Images and LargeImages are only stored in this stub and never supply item images, unlike
        /// DevExpress.
        /// </summary>
        public object Images { get; set; }
        public object LargeImages { get; set; }
        public bool AllowQuickCustomization { get; set; } = true;
        public BarMdiMenuMergeStyle MdiMenuMergeStyle { get; set; }
        public bool HideBarsWhenMerging { get; set; } = true;
        public BarAndDockingController Controller { get; set; }
        public DevExpress.XtraBars.Styles.BarManagerPaintStyle PaintStyle => (Controller ?? BarAndDockingController.Default).PaintStyles.First();
        public event ItemClickEventHandler ItemClick;
        internal void RaiseItemClick(ItemClickEventArgs e) => ItemClick?.Invoke(this, e);
        protected virtual void FillAdditionalBarItemInfoCollection(DevExpress.XtraBars.Styles.BarItemInfoCollection coll) { }
        public void BeginInit() => initCount++;
        public void EndInit() { if (--initCount <= 0) { initCount = 0; Build(); } }
        public void BeginUpdate() => initCount++;
        public void EndUpdate() => EndInit();

        /// <summary>Puts each bar as a ToolStrip into the dock control of its edge (made if the form has none).</summary>
        void Build()
        {
            if (form == null) return;
            foreach (var i in Items) i.Manager = this;
            foreach (var bar in Bars)
            {
                if (!bar.Visible) continue;
                var dock = bar.DockStyle switch { BarDockStyle.Bottom => DockStyle.Bottom, BarDockStyle.Left => DockStyle.Left, BarDockStyle.Right => DockStyle.Right, _ => DockStyle.Top };
                var host = bar.StandaloneBarDockControl ?? DockControls.FirstOrDefault(d => d.Dock == dock && d.Parent == form);
                if (host == null) { host = new BarDockControl { Dock = dock, Manager = this }; form.Controls.Add(host); }
                var strip = bar.DockStyle == BarDockStyle.Bottom ? new StatusStrip() : (ToolStrip)new ToolStrip();
                strip.Dock = dock == DockStyle.Left || dock == DockStyle.Right ? dock : DockStyle.Top;
                strip.GripStyle = ToolStripGripStyle.Hidden;
                foreach (var (item, group) in bar.AllLinks())
                {
                    item.Manager = this;
                    if (group && strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                    strip.Items.Add(item.CreateToolStripItem());
                }
                host.Controls.Add(strip);
                if (dock == DockStyle.Top || dock == DockStyle.Bottom) host.Height = host.Controls.Cast<Control>().Sum(c => c.Height); else host.Width = strip.Width;
            }
        }

        /// <summary>
        /// These layout methods have empty bodies in this stub, so nothing is written or restored,
        /// whereas DevExpress saves and loads the bar layout.
        /// </summary>
        public void SaveLayoutToXml(string xmlFile) { }
        public void RestoreLayoutFromXml(string xmlFile) { }
        public void SaveLayoutToStream(System.IO.Stream stream) { }
        public void RestoreLayoutFromStream(System.IO.Stream stream) { }
    }

    public class BarAndDockingController : Component
    {
        public static BarAndDockingController Default { get; } = new BarAndDockingController();
        public DevExpress.XtraBars.Styles.BarManagerPaintStyleCollection PaintStyles { get; } = new DevExpress.XtraBars.Styles.BarManagerPaintStyleCollection { new DevExpress.XtraBars.Styles.BarManagerPaintStyle() };
    }

    /// <summary>A context menu of bar items.</summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        public PopupMenu() { }
        public void BeginInit() { }
        public void EndInit() { }
        public PopupMenu(IContainer container) { container?.Add(this); }
        public string Name { get; set; }
        public BarManager Manager { get; set; }
        public Ribbon.RibbonControl Ribbon { get; set; }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public void AddItems(BarItem[] items) { foreach (var i in items) AddItem(i); }
        public void ClearLinks() => ItemLinks.Clear();
        public void ShowPopup(Point screenPoint)
        {
            var m = new ContextMenuStrip();
            foreach (var (item, group) in LinksPersistInfo.Select(l => (l.Item, l.BeginGroup)).Concat(ItemLinks.Select(l => (l.Item, l.BeginGroup))))
            {
                if (group && m.Items.Count > 0) m.Items.Add(new ToolStripSeparator());
                var t = item.CreateToolStripItem();
                t.TextImageRelation = TextImageRelation.ImageBeforeText;
                m.Items.Add(t);
            }
            m.Show(screenPoint);
        }
    }
}

namespace DevExpress.XtraBars.Styles
{
    public class BarItemInfo
    {
        public BarItemInfo(string name, string caption, int imageIndex, Type itemType, Type linkType, Type viewInfoType, object linkPainter, bool visible, bool supportRibbon)
        { Name = name; Caption = caption; ImageIndex = imageIndex; ItemType = itemType; LinkType = linkType; ViewInfoType = viewInfoType; LinkPainter = linkPainter; Visible = visible; }
        public string Name { get; }
        public string Caption { get; }
        public int ImageIndex { get; }
        public Type ItemType { get; }
        public Type LinkType { get; }
        public Type ViewInfoType { get; }
        public object LinkPainter { get; }
        public bool Visible { get; }
    }
    public class BarItemInfoCollection : Collection<BarItemInfo>
    {
        public BarItemInfo this[string name] => this.FirstOrDefault(i => i.Name == name);
    }
    /// <summary>The item kinds a bar manager offers; painting itself is WinForms'.</summary>
    public class BarManagerPaintStyle
    {
        public BarManagerPaintStyle()
        {
            ItemInfoCollection.Add(new BarItemInfo("BarButtonItem", "Button", -1, typeof(BarButtonItem), typeof(BarItemLink), null, null, true, true));
        }
        public BarItemInfoCollection ItemInfoCollection { get; } = new BarItemInfoCollection();
    }
    public class BarManagerPaintStyleCollection : Collection<BarManagerPaintStyle> { }
}

namespace DevExpress.XtraBars.Ribbon
{
    [Flags] public enum RibbonItemStyles { Default = 0, Large = 1, SmallWithText = 2, SmallWithoutText = 4, All = 7 }
    public enum ShowPageHeadersMode { Default, Show, Hide, ShowOnMultiplePages }
    public enum RibbonQuickAccessToolbarLocation { Default, Above, Below, Hidden }

    public class RibbonPageGroup
    {
        public RibbonPageGroup() { ItemLinks.Changed += (s, e) => Page?.Ribbon?.Rebuild(); }
        public RibbonPageGroup(string text) : this() { Text = text; }
        public string Name { get; set; }
        /// <summary>
        /// Group Text is never shown here, because groups are only separated, whereas DevExpress
        /// draws each group's caption.
        /// </summary>
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
        public bool AllowTextClipping { get; set; } = true;
        public object Tag { get; set; }
        public RibbonPage Page { get; internal set; }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }

    public class RibbonPageGroupCollection : Collection<RibbonPageGroup>
    {
        readonly RibbonPage page;
        internal RibbonPageGroupCollection(RibbonPage page) { this.page = page; }
        public void AddRange(RibbonPageGroup[] groups) { foreach (var g in groups) Add(g); }
        public RibbonPageGroup GetGroupByName(string name) => this.FirstOrDefault(g => g.Name == name);
        public new int Add(RibbonPageGroup group) { base.Add(group); return Count - 1; }
        protected override void InsertItem(int index, RibbonPageGroup item) { item.Page = page; base.InsertItem(index, item); page.Ribbon?.Rebuild(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); page.Ribbon?.Rebuild(); }
    }

    public class RibbonPage
    {
        public RibbonPage() { Groups = new RibbonPageGroupCollection(this); }
        public RibbonPage(string text) : this() { Text = text; }
        public string Name { get; set; }
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }
        public RibbonControl Ribbon { get; internal set; }
        public RibbonPageGroupCollection Groups { get; }
    }

    public class RibbonPageCollection : Collection<RibbonPage>
    {
        readonly RibbonControl ribbon;
        internal RibbonPageCollection(RibbonControl ribbon) { this.ribbon = ribbon; }
        public void AddRange(RibbonPage[] pages) { foreach (var p in pages) Add(p); }
        protected override void InsertItem(int index, RibbonPage item) { item.Ribbon = ribbon; base.InsertItem(index, item); ribbon.Rebuild(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); ribbon.Rebuild(); }
    }

    public class RibbonQuickAccessToolbar
    {
        public bool ShowCustomizeItem { get; set; } = true;
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }

    /// <summary>The ribbon: one tab per visible page, each a ToolStrip with the page's groups side by side.</summary>
    public class RibbonControl : UserControl, ISupportInitialize
    {
        readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        int initCount;
        readonly BarManager manager = new BarManager();

        public RibbonControl()
        {
            Pages = new RibbonPageCollection(this);
            Dock = DockStyle.Top;
            Height = 96;
            Controls.Add(tabs);
            ExpandCollapseItem = new BarButtonItem { Name = "ExpandCollapseItem" };
            SearchEditItem = new BarEditItem { Name = "SearchEditItem" };
            manager.ItemClick += (s, e) => ItemClick?.Invoke(this, e);
        }
        public RibbonPageCollection Pages { get; }
        public BarItems Items => manager.Items;
        public RepositoryItemCollection RepositoryItems => manager.RepositoryItems;
        public BarManager Manager => manager;
        public BarButtonItem ExpandCollapseItem { get; }
        public BarEditItem SearchEditItem { get; }
        /// <summary>
        /// The quick access toolbar's links are never turned into items in this stub, so unlike
        /// DevExpress it does not appear.
        /// </summary>
        public RibbonQuickAccessToolbar Toolbar { get; } = new RibbonQuickAccessToolbar();
        public int MaxItemId { get; set; }
        public bool AutoSizeItems { get; set; }
        public string ApplicationButtonText { get; set; }
        public DefaultBoolean ShowApplicationButton { get; set; }
        public bool ShowToolbarCustomizeItem { get; set; } = true;
        public ShowPageHeadersMode ShowPageHeadersMode { get; set; }
        public RibbonQuickAccessToolbarLocation ToolbarLocation { get; set; }
        public RibbonStatusBar StatusBar { get; set; }
        public RibbonPage SelectedPage
        {
            get => tabs.SelectedTab?.Tag as RibbonPage;
            set { foreach (TabPage t in tabs.TabPages) if (t.Tag == value) tabs.SelectedTab = t; }
        }
        public event ItemClickEventHandler ItemClick;
        public void BeginInit() => initCount++;
        public void EndInit() { if (--initCount <= 0) { initCount = 0; Rebuild(); } }

        internal void Rebuild()
        {
            if (initCount > 0) return;
            var selected = SelectedPage;
            foreach (TabPage t in tabs.TabPages) foreach (Control c in t.Controls) if (c is ToolStrip ts) foreach (ToolStripItem i in ts.Items.Cast<ToolStripItem>().ToList()) i.Dispose();
            tabs.TabPages.Clear();
            foreach (var page in Pages.Where(p => p.Visible))
            {
                var strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, ImageScalingSize = new Size(32, 32), AutoSize = false };
                foreach (var g in page.Groups.Where(g => g.Visible))
                {
                    if (strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                    foreach (var l in g.ItemLinks)
                    {
                        l.Item.Manager = manager;
                        if (l.BeginGroup && strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                        strip.Items.Add(l.Item.CreateToolStripItem());
                    }
                }
                var tab = new TabPage(page.Text) { Tag = page };
                tab.Controls.Add(strip);
                tabs.TabPages.Add(tab);
            }
            if (selected != null) SelectedPage = selected;
        }
    }


    public class RibbonStatusBar : StatusStrip
    {
        public RibbonControl Ribbon { get; set; }
        /// <summary>
        /// These links are never turned into status strip items in this stub, whereas DevExpress
        /// shows them on the status bar.
        /// </summary>
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }
}
