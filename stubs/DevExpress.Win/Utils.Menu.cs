// Stand-in for DevExpress WinForms (DevExpress.Utils.Menu): context-menu items, shown as a WinForms ContextMenuStrip.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem() { }
        public DXMenuItem(string caption) { Caption = caption; }
        public DXMenuItem(string caption, EventHandler click) : this(caption) { if (click != null) Click += click; }
        public DXMenuItem(string caption, EventHandler click, Image image) : this(caption, click) { Image = image; }
        public string Caption { get; set; }
        public Image Image { get => ImageOptions.Image; set => ImageOptions.Image = value; }
        public DXMenuItemImageOptions ImageOptions { get; } = new DXMenuItemImageOptions();
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool BeginGroup { get; set; }
        public object Tag { get; set; }
        public event EventHandler Click;
        public void PerformClick() => Click?.Invoke(this, EventArgs.Empty);

        internal virtual ToolStripItem ToToolStrip()
        {
            var t = new ToolStripMenuItem(Caption, Image) { Enabled = Enabled, Visible = Visible, Tag = Tag };
            t.Click += (s, e) => PerformClick();
            return t;
        }
    }
    /// <summary>
    /// SvgImage is kept, but ToToolStrip passes only Image to the menu item, so an item with only
    /// an SVG image shows no image, unlike in DevExpress.
    /// </summary>
    public class DXMenuItemImageOptions { public Image Image { get; set; } public Image SvgImage { get; set; } }


    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem() { }
        public DXSubMenuItem(string caption) : base(caption) { }
        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();
        internal override ToolStripItem ToToolStrip()
        {
            var t = (ToolStripMenuItem)base.ToToolStrip();
            foreach (var i in Items) { if (i.BeginGroup) t.DropDownItems.Add(new ToolStripSeparator()); t.DropDownItems.Add(i.ToToolStrip()); }
            return t;
        }
    }

    public class DXPopupMenu : DXSubMenuItem
    {
        /// <summary>The items as a WinForms context menu.</summary>
        internal ContextMenuStrip ToContextMenu()
        {
            var m = new ContextMenuStrip();
            foreach (var i in Items) { if (i.BeginGroup && m.Items.Count > 0) m.Items.Add(new ToolStripSeparator()); m.Items.Add(i.ToToolStrip()); }
            return m;
        }
    }

    public class DXMenuItemCollection : Collection<DXMenuItem> { }
}
