// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): forms, buttons, labels, panels and list controls
// as plain WinForms controls, plus the DXErrorProvider component over WinForms' ErrorProvider.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>Without a control box the title bar comes and goes with the text: the client size stays (Mono keeps the outer size).</summary>
        public override string Text
        {
            get => base.Text;
            set { var size = ClientSize; var bar = ControlBox || base.Text != ""; base.Text = value; if (bar != (ControlBox || Text != "")) ClientSize = size; }
        }
    }


    public class XtraUserControl : UserControl
    {
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
    }

    public class SimpleButtonImageOptions
    {
        readonly Button owner;
        internal SimpleButtonImageOptions(Button owner) { this.owner = owner; }
        public Image Image { get => owner.Image; set { owner.Image = value; owner.TextImageRelation = TextImageRelation.ImageBeforeText; } }
        public Image LargeImage { get; set; }
    }

    public class SimpleButton : Button
    {
        public SimpleButton() { ImageOptions = new SimpleButtonImageOptions(this); }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public SimpleButtonImageOptions ImageOptions { get; }
        public object StyleController { get; set; }
        public new Image Image { get => base.Image; set => ImageOptions.Image = value; }
        public bool AllowFocus { get => GetStyle(ControlStyles.Selectable); set => SetStyle(ControlStyles.Selectable, value); }
        protected override void OnCreateControl() { base.OnCreateControl(); Appearance.ApplyTo(this); }
    }

    /// <summary>A button that opens its popup menu under itself.</summary>
    public class DropDownButton : SimpleButton
    {
        public DevExpress.XtraBars.PopupMenu DropDownControl { get; set; }
        public void ShowDropDown() => DropDownControl?.ShowPopup(PointToScreen(new Point(0, Height)));
    }

    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    public class LabelControl : Label
    {
        LabelAutoSizeMode autoSizeMode = LabelAutoSizeMode.Default;
        public LabelControl() { AutoSize = true; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// LineVisible is only stored here and no line is drawn, whereas the DevExpress label draws
        /// a horizontal line beside its text when it is true.
        /// </summary>
        public bool LineVisible { get; set; }
        /// <summary>Horizontal/Default grow with the text; Vertical keeps the width and wraps; None keeps the size.</summary>
        public new LabelAutoSizeMode AutoSizeMode
        {
            get => autoSizeMode;
            set { autoSizeMode = value; AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal; }
        }
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            Appearance.ApplyTo(this);
            if (Appearance.Image != null) { Image = Appearance.Image; ImageAlign = Appearance.ImageAlign; }
            TextAlign = Appearance.TextOptions.HAlignment switch { HorzAlignment.Center => ContentAlignment.MiddleCenter, HorzAlignment.Far => ContentAlignment.MiddleRight, _ => ContentAlignment.TopLeft };
        }
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (autoSizeMode == LabelAutoSizeMode.Vertical)
                Height = Math.Max(Height, TextRenderer.MeasureText(Text ?? "", Font, new Size(Width, int.MaxValue), TextFormatFlags.WordBreak).Height);
        }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// BorderStyle is only stored here. It hides Panel.BorderStyle, so the panel keeps its
        /// plain WinForms border, whereas the DevExpress panel draws the chosen border style.
        /// </summary>
        public new BorderStyles BorderStyle { get; set; }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public enum SplitFixedPanel { None, Panel1, Panel2 }

    public class SplitContainerControl : SplitContainer
    {
        public bool Horizontal { get => Orientation == Orientation.Vertical; set => Orientation = value ? Orientation.Vertical : Orientation.Horizontal; }
        public int SplitterPosition
        {
            get => SplitterDistance;
            set { try { SplitterDistance = Math.Max(Panel1MinSize, value); } catch (InvalidOperationException) { } catch (ArgumentException) { } }
        }
        public new SplitFixedPanel FixedPanel { get => (SplitFixedPanel)base.FixedPanel; set => base.FixedPanel = (FixedPanel)value; }
    }

    public class CheckedListBoxControl : CheckedListBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public CheckedListBoxControl() { base.Items.Clear(); Items.Changed += (s, e) => Sync(); ItemCheck += (s, e) => Items[e.Index].CheckState = e.NewValue; }
        public new CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();
        /// <summary>The checked CheckedListBoxItem objects.</summary>
        public new IList CheckedItems => Items.Cast<CheckedListBoxItem>().Where(i => i.CheckState == CheckState.Checked).ToList();
        void Sync()
        {
            base.Items.Clear();
            foreach (CheckedListBoxItem i in Items) { base.Items.Add(i, i.CheckState); i.CheckStateChanged -= ItemCheckStateChanged; i.CheckStateChanged += ItemCheckStateChanged; }
        }
        void ItemCheckStateChanged(object sender, EventArgs e)
        {
            var i = Items.IndexOf(sender);
            if (i >= 0 && i < base.Items.Count && GetItemCheckState(i) != ((CheckedListBoxItem)sender).CheckState) SetItemCheckState(i, ((CheckedListBoxItem)sender).CheckState);
        }
        public void CheckAll() { for (int i = 0; i < Items.Count; i++) SetItemCheckState(i, CheckState.Checked); }
        public void UnCheckAll() { for (int i = 0; i < Items.Count; i++) SetItemCheckState(i, CheckState.Unchecked); }
    }

}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    /// <summary>Shows the errors an IDXDataErrorInfo data source reports next to the controls bound to it.</summary>
    public class DXErrorProvider : Component, ISupportInitialize
    {
        readonly ErrorProvider provider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
        readonly Dictionary<Control, string> errors = new Dictionary<Control, string>();
        public DXErrorProvider() { }
        public DXErrorProvider(IContainer container) { container?.Add(this); }
        public ContainerControl ContainerControl { get => provider.ContainerControl; set => provider.ContainerControl = value; }
        public object DataSource { get; set; }
        public string DataMember { get; set; }

        public void SetError(Control control, string text) => SetError(control, text, ErrorType.Default);
        /// <summary>
        /// The type argument is ignored in this stub, so every error shows the same WinForms error
        /// icon, whereas DevExpress picks a different icon for critical, warning and information
        /// errors.
        /// </summary>
        public void SetError(Control control, string text, ErrorType type)
        {
            provider.SetError(control, text ?? "");
            if (string.IsNullOrEmpty(text)) errors.Remove(control); else errors[control] = text;
        }
        public string GetError(Control control) => errors.TryGetValue(control, out var t) ? t : "";
        public Control[] GetControlsWithError() => errors.Keys.OrderBy(c => c.TabIndex).ToArray();
        public void ClearErrors() { foreach (var c in errors.Keys.ToList()) SetError(c, ""); }

        /// <summary>Asks the data source for the error of each bound property and shows it beside its control.</summary>
        public void UpdateBinding()
        {
            ClearErrors();
            if (!(DataSource is IDXDataErrorInfo info) || ContainerControl == null) return;
            foreach (var c in All(ContainerControl))
                foreach (Binding b in c.DataBindings)
                {
                    if (!ReferenceEquals(b.DataSource, DataSource)) continue;
                    var e = new ErrorInfo();
                    info.GetPropertyError(b.BindingMemberInfo.BindingField, e);
                    if (e.ErrorType != ErrorType.None && !string.IsNullOrEmpty(e.ErrorText)) SetError(c, e.ErrorText, e.ErrorType);
                }
        }
        static IEnumerable<Control> All(Control root)
        {
            foreach (Control c in root.Controls) { yield return c; foreach (var d in All(c)) yield return d; }
        }
        public void BeginInit() { }
        public void EndInit() { }
        protected override void Dispose(bool disposing) { if (disposing) provider.Dispose(); base.Dispose(disposing); }
    }
}

namespace DevExpress.LookAndFeel
{

    /// <summary>Skins only style the real controls: the stand-in keeps the names it is given.</summary>
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
        public string SkinName { get; set; } = "DevExpress Style";
        public void SetSkinStyle(string skinName) => SkinName = skinName;
    }
}
