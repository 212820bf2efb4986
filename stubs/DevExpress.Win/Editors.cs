// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the value editors. Each one is a WinForms control
// hosting a plain inner control (TextBox, ComboBox, DateTimePicker, CheckBox, NumericUpDown) and keeps EditValue
// in step with it, raising EditValueChanging/EditValueChanged like the real editors.
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class BaseControl : Control
    {
        /// <summary>
        /// StyleController, SuperTip and ToolTip are only stored in this stub and nothing here
        /// reads them, whereas in DevExpress a style controller sets the editor's look and both
        /// tool tips are shown when the pointer rests on the control.
        /// </summary>
        public object StyleController { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public string ToolTip { get; set; }
        /// <summary>
        /// BorderStyle is only stored here, and the inner text boxes always get a fixed single
        /// border whatever it holds, whereas DevExpress draws the editor with the border style that
        /// is set.
        /// </summary>
        public BorderStyles BorderStyle { get; set; }
    }

    public class BaseEdit : BaseControl
    {
        object editValue;
        bool updating;
        RepositoryItem properties;
        internal Control inner;
        readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false, Margin = Padding.Empty, Padding = Padding.Empty };

        public BaseEdit()
        {
            properties = CreateRepositoryItem();
            properties.OwnerEdit = this;
            properties.Changed += (s, e) => ApplyProperties();
            inner = CreateInner();
            Size = new Size(100, 20);
            if (inner != null)
            {
                inner.Dock = DockStyle.Fill;
                Controls.Add(inner);
                inner.KeyDown += (s, e) => { OnKeyDown(e); if (e.KeyCode == Keys.Enter && EnterMoveNextControl && !e.Handled) { Parent?.SelectNextControl(this, true, true, true, true); e.Handled = true; } };
                inner.Leave += (s, e) => { if (!updating) UpdateDisplay(); };
                inner.Click += (s, e) => OnClick(e);
                inner.DoubleClick += (s, e) => OnDoubleClick(e);
            }
            Controls.Add(buttonPanel);
            DataBindings.CollectionChanged += (s, e) => { if (e.Action == CollectionChangeAction.Add && e.Element is Binding b) { FollowSource(b); if (TakesNull(SourceProperty(b))) b.DataSourceNullValue = null; } };
        }

        /// <summary>Mono's bindings do not follow INotifyPropertyChanged on plain objects: re-read the value when the source says it changed.</summary>
        void FollowSource(Binding b)
        {
            if (!(b.DataSource is INotifyPropertyChanged npc)) return;
            PropertyChangedEventHandler h = (s, e) =>
            {
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == b.BindingMemberInfo.BindingField)
                    try { b.ReadValue(); } catch (Exception) { }
            };
            npc.PropertyChanged += h;
            Disposed += (s, e) => npc.PropertyChanged -= h;
        }

        static PropertyDescriptor SourceProperty(Binding b) => b.DataSource == null ? null : TypeDescriptor.GetProperties(b.DataSource).Find(b.BindingMemberInfo.BindingField, false);
        /// <summary>Mono writes an empty editor value as DBNull, which no property takes (validating the editor then fails): a property that takes null gets null.</summary>
        static bool TakesNull(PropertyDescriptor p) => p != null && (!p.PropertyType.IsValueType || Nullable.GetUnderlyingType(p.PropertyType) != null);

        /// <summary>Mono does not write a null EditValue to a nullable source property, nor any value before the editor's handle exists
        /// (it then reads the source back over it): write such values directly for immediate bindings.</summary>
        void WriteToSources(object value)
        {
            foreach (Binding b in DataBindings)
            {
                if (b.PropertyName != nameof(EditValue) || b.DataSourceUpdateMode != DataSourceUpdateMode.OnPropertyChanged || b.DataSource == null || (value != null && b.IsBinding)) continue;
                var p = SourceProperty(b);
                if (p != null && !p.IsReadOnly && (value == null ? TakesNull(p) : (Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType).IsInstanceOfType(value))) p.SetValue(b.DataSource, value);
            }
        }

        protected virtual RepositoryItem CreateRepositoryItem() => new RepositoryItem();
        /// <summary>Makes this editor use a repository item built elsewhere (grid column or bar item editors).</summary>
        internal void UseProperties(RepositoryItem item)
        {
            if (!CreateRepositoryItem().GetType().IsInstanceOfType(item)) return;
            properties = item;
            EventHandler h = (s, e) => ApplyProperties();
            item.Changed += h;
            Disposed += (s, e) => item.Changed -= h;
            ApplyProperties();
        }
        internal virtual Control CreateInner() => null;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItem Properties => properties;
        public bool EnterMoveNextControl { get; set; }
        public bool IsModified { get; set; }
        /// <summary>
        /// ErrorText is only stored in this stub, whereas DevExpress shows an error icon beside the
        /// editor for as long as the text is not empty.
        /// </summary>
        public string ErrorText { get; set; }
        public bool ReadOnly { get => properties.ReadOnly; set => properties.ReadOnly = value; }

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event CustomDisplayTextEventHandler CustomDisplayText;

        [Bindable(true)]
        public virtual object EditValue
        {
            get => editValue;
            set => SetEditValue(value, false);
        }

        public virtual object OldEditValue { get; private set; }

        /// <summary>Stores a new value (from code or from the inner control), raising the changing/changed events.</summary>
        internal void SetEditValue(object value, bool fromInner)
        {
            if (value == DBNull.Value) value = null;
            if (Equals(editValue, value)) return;
            var changing = new ChangingEventArgs(editValue, value);
            EditValueChanging?.Invoke(this, changing);
            properties.RaiseEditValueChanging(this, changing);
            if (changing.Cancel) { UpdateDisplay(); return; }
            OldEditValue = editValue;
            editValue = changing.NewValue;
            IsModified = true;
            if (!fromInner) UpdateDisplay();
            OnEditValueChanged();
        }

        protected virtual void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            properties.RaiseEditValueChanged(this);
            if (DataBindings.Count > 0) WriteToSources(editValue);
        }

        /// <summary>Writes EditValue to the inner control without feeding back.</summary>
        internal void UpdateDisplay()
        {
            if (inner == null || updating) return;
            updating = true;
            try { ShowValue(editValue); } finally { updating = false; }
        }
        internal virtual void ShowValue(object value) { if (inner != null) inner.Text = DisplayText; }
        /// <summary>Called by the inner control's change events.</summary>
        internal void InnerChanged(object value) { if (!updating) SetEditValue(value, true); }
        internal bool Updating => updating;

        public virtual string DisplayText
        {
            get
            {
                var text = properties.GetDisplayText(editValue);
                if (CustomDisplayText != null) { var e = new CustomDisplayTextEventArgs(editValue, text); CustomDisplayText(this, e); text = e.DisplayText; }
                return text;
            }
        }

        public override string Text
        {
            get => DisplayText;
            set => EditValue = value;
        }

        internal virtual void ApplyProperties()
        {
            if (inner != null) inner.Enabled = properties.Enabled;
            if (inner is TextBoxBase tb) tb.ReadOnly = properties.ReadOnly;
            else if (inner != null && !(inner is Label)) inner.Enabled = !properties.ReadOnly;
            properties.Appearance.ApplyTo(inner ?? this);
            if (inner is TextBox t)
                t.TextAlign = properties.Appearance.TextOptions.HAlignment switch { HorzAlignment.Center => HorizontalAlignment.Center, HorzAlignment.Far => HorizontalAlignment.Right, _ => HorizontalAlignment.Left };
            RebuildButtons();
            UpdateDisplay();
        }

        internal void RebuildButtons()
        {
            buttonPanel.Controls.Clear();
            if (!(properties is RepositoryItemButtonEdit be)) return;
            foreach (var b in be.Buttons)
            {
                if (!b.Visible || (HidesComboButton && (b.Kind == ButtonPredefines.Combo || b.Kind == ButtonPredefines.DropDown))) continue;
                var eb = b;
                var btn = new Button { Text = eb.Glyph, Image = eb.Image ?? eb.ImageOptions.Image, Width = eb.Width > 0 ? eb.Width : 22, Height = 20, Margin = Padding.Empty, Enabled = eb.Enabled, Tag = eb };
                btn.Click += (s, e) => PerformClick(eb);
                buttonPanel.Controls.Add(btn);
            }
        }
        /// <summary>Editors with their own drop-down (combo, date, lookup) show no separate drop-down button.</summary>
        internal virtual bool HidesComboButton => false;

        /// <summary>Presses an editor button as a click on it would.</summary>
        public void PerformClick(EditorButton button)
        {
            if (properties is RepositoryItemButtonEdit be) be.RaiseButtonClick(this, button);
            OnButtonClick(button);
        }
        internal virtual void OnButtonClick(EditorButton button) { }

        protected override void OnEnter(EventArgs e) { base.OnEnter(e); inner?.Focus(); }
        /// <summary>Focus given to the editor itself (Focus() while its text box has it) goes on to the text box, as in the real editors.</summary>
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); inner?.Focus(); }
        protected override void OnCreateControl() { base.OnCreateControl(); ApplyProperties(); }
        public virtual void SelectAll() { (inner as TextBoxBase)?.SelectAll(); }
        public bool DoValidate() { var e = new CancelEventArgs(); OnValidating(e); if (!e.Cancel) OnValidated(EventArgs.Empty); return !e.Cancel; }
        public virtual void ShowPopup() { }
        public virtual void ClosePopup() { }
        public virtual void Refresh(bool data) => UpdateDisplay();
    }


    public class TextEdit : BaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemTextEdit();
        public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;
        internal override Control CreateInner()
        {
            var t = new TextBoxMaskBox { BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle };
            t.TextChanged += (s, e) => InnerChanged(ParseInner(t.Text));
            return t;
        }
        internal virtual object ParseInner(string text) => Properties.ParseText(text);
        internal override void ApplyProperties()
        {
            if (inner is TextBox t)
            {
                t.MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767;
                t.UseSystemPasswordChar = Properties.UseSystemPasswordChar;
                if (Properties.PasswordChar != '\0') t.PasswordChar = Properties.PasswordChar;
                t.CharacterCasing = Properties.CharacterCasing;
            }
            base.ApplyProperties();
        }
        public void Select(int start, int length) => (inner as TextBoxBase)?.Select(start, length);
        public event SpinEventHandler Spin;
        /// <summary>
        /// Spin is raised here only for the mouse wheel, whereas DevExpress TextEdit also raises it
        /// when the Up or Down arrow key is pressed.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            var s = new SpinEventArgs(e.Delta > 0);
            Spin?.Invoke(this, s);
            Properties.RaiseSpin(this, s);
            if (!s.Handled) base.OnMouseWheel(e);
        }
        public int SelectionStart { get => (inner as TextBoxBase)?.SelectionStart ?? 0; set { if (inner is TextBoxBase t) t.SelectionStart = value; } }
        public int SelectionLength { get => (inner as TextBoxBase)?.SelectionLength ?? 0; set { if (inner is TextBoxBase t) t.SelectionLength = value; } }
        public string SelectedText { get => (inner as TextBoxBase)?.SelectedText ?? ""; set { if (inner is TextBoxBase t) t.SelectedText = value; } }
    }

    /// <summary>The text box inside the text editors.</summary>
    public class TextBoxMaskBox : TextBox
    {
        /// <summary>Mono sets a multi-line box back to its last explicitly set height when its handle is made: the height the editor gives it counts as set.</summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified) =>
            base.SetBoundsCore(x, y, width, height, Multiline ? specified | BoundsSpecified.Height : specified);
    }

    public class MemoEdit : TextEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemMemoEdit();
        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;
        internal override Control CreateInner()
        {
            var t = (TextBox)base.CreateInner();
            t.Multiline = true; t.AcceptsReturn = true; t.ScrollBars = ScrollBars.Vertical;
            return t;
        }
        internal override void ApplyProperties()
        {
            if (inner is TextBox t) { t.ScrollBars = Properties.ScrollBars; t.WordWrap = Properties.WordWrap; }
            base.ApplyProperties();
        }
        public string[] Lines { get => ((TextBox)inner).Lines; set => EditValue = string.Join(Environment.NewLine, value ?? new string[0]); }
    }

    public class ButtonEdit : TextEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemButtonEdit();
        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;
        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;
        internal override void OnButtonClick(EditorButton button)
        {
            ButtonPressed?.Invoke(this, new ButtonPressedEventArgs(button));
            ButtonClick?.Invoke(this, new ButtonPressedEventArgs(button));
        }
        internal override void ApplyProperties()
        {
            if (inner is TextBox t && Properties.TextEditStyle != TextEditStyles.Standard) t.ReadOnly = true;
            base.ApplyProperties();
            if (inner is TextBox t2 && Properties.TextEditStyle != TextEditStyles.Standard) t2.ReadOnly = true;
        }
    }

    public class PopupBaseEdit : ButtonEdit
    {
        public new RepositoryItemPopupBase Properties => (RepositoryItemPopupBase)base.Properties;
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemPopupBase();
        internal override bool HidesComboButton => true;
        /// <summary>
        /// ShowPopup does nothing in this stub when the inner control is not a combo box, as for
        /// DateEdit with its date picker, whereas the DevExpress DateEdit opens its calendar
        /// drop-down.
        /// </summary>
        public override void ShowPopup() { if (inner is ComboBox c && Properties.RaiseQueryPopUp(this)) { c.DroppedDown = true; Properties.RaisePopup(this); } }
        public override void ClosePopup() { if (inner is ComboBox c) c.DroppedDown = false; }
        public event EventHandler Popup { add => Properties.Popup += value; remove => Properties.Popup -= value; }
        public event EventHandler Closed;
        /// <summary>A drop-down list over the inner ComboBox, raising the popup events.</summary>
        internal ComboBox CreateCombo(bool dropDownList)
        {
            var c = new ComboBox { DropDownStyle = dropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown };
            c.DropDown += (s, e) => Properties.RaisePopup(this);
            c.DropDownClosed += (s, e) => { Properties.RaiseCloseUp(this); Closed?.Invoke(this, EventArgs.Empty); };
            return c;
        }
        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            if (inner is ComboBox c) c.Enabled = !Properties.ReadOnly;
        }
    }

    public class DateEdit : PopupBaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemDateEdit();
        public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;
        internal override Control CreateInner()
        {
            var p = new DateTimePicker { ShowCheckBox = true, Checked = false, Format = DateTimePickerFormat.Custom };
            p.ValueChanged += (s, e) => InnerChanged(p.Checked ? (object)p.Value : null);
            return p;
        }
        internal override void ShowValue(object value)
        {
            var p = (DateTimePicker)inner;
            p.CustomFormat = PickerFormat();
            if (value is DateTime d && d > DateTimePicker.MinimumDateTime && d < DateTimePicker.MaximumDateTime) { p.Value = d; p.Checked = true; }
            else p.Checked = false;
        }
        string PickerFormat()
        {
            var f = !string.IsNullOrEmpty(Properties.Mask.EditMask) ? Properties.Mask.EditMask : Properties.DisplayFormat.FormatString;
            var dtf = CultureInfo.CurrentCulture.DateTimeFormat;
            return f switch
            {
                null or "" or "d" => dtf.ShortDatePattern,
                "D" => dtf.LongDatePattern,
                "g" => dtf.ShortDatePattern + " " + dtf.ShortTimePattern,
                "G" => dtf.ShortDatePattern + " " + dtf.LongTimePattern,
                "t" => dtf.ShortTimePattern,
                _ => f
            };
        }
        public DateTime DateTime
        {
            get => EditValue is DateTime d ? d : DateTime.MinValue;
            set => EditValue = value == DateTime.MinValue ? null : (object)value;
        }
    }

    public class ComboBoxEdit : PopupBaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemComboBox();
        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;
        internal override Control CreateInner()
        {
            var c = CreateCombo(false);
            c.TextChanged += (s, e) => { if (c.SelectedIndex < 0) InnerChanged(c.Text); };
            c.SelectedIndexChanged += (s, e) =>
            {
                if (c.SelectedIndex >= 0) InnerChanged(Properties.Items[c.SelectedIndex]);
                if (!Updating) { Properties.RaiseSelectedIndexChanged(this); SelectedIndexChanged?.Invoke(this, EventArgs.Empty); }
            };
            return c;
        }
        internal override void ApplyProperties()
        {
            var c = (ComboBox)inner;
            c.DropDownStyle = Properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            c.Items.Clear();
            foreach (var i in Properties.Items) c.Items.Add(i);
            base.ApplyProperties();
        }
        internal override void ShowValue(object value)
        {
            var c = (ComboBox)inner;
            if (c.Items.Count != Properties.Items.Count) { c.Items.Clear(); foreach (var i in Properties.Items) c.Items.Add(i); }
            var idx = Properties.Items.IndexOf(value);
            if (idx < 0) for (int i = 0; i < Properties.Items.Count; i++) if (Properties.Items[i] is ComboBoxItem ci && Equals(ci.Value, value)) idx = i;
            c.SelectedIndex = idx;
            if (idx < 0 && c.DropDownStyle == ComboBoxStyle.DropDown) c.Text = DisplayText;
        }
        public int SelectedIndex
        {
            get => Properties.Items.IndexOf(EditValue);
            set => EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null;
        }
        public object SelectedItem { get => SelectedIndex >= 0 ? EditValue : null; set => EditValue = value; }
        public event EventHandler SelectedIndexChanged;
    }

    public class ImageComboBoxEdit : ComboBoxEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemImageComboBox();
        public new RepositoryItemImageComboBox Properties => (RepositoryItemImageComboBox)base.Properties;
        internal override Control CreateInner()
        {
            var c = CreateCombo(true);
            c.SelectedIndexChanged += (s, e) =>
            {
                if (c.SelectedIndex >= 0) InnerChanged(Properties.Items[c.SelectedIndex].Value);
                if (!Updating) { Properties.RaiseSelectedIndexChanged(this); RaiseSelectedIndexChanged(); }
            };
            return c;
        }
        /// <summary>
        /// This skips the base setup, so the repository item's appearance is never applied, and the
        /// list shows the items without their images, whereas DevExpress applies the appearance and
        /// draws each item's image beside its text.
        /// </summary>
        internal override void ApplyProperties()
        {
            var c = (ComboBox)inner;
            c.Items.Clear();
            foreach (var i in Properties.Items) c.Items.Add(i);
            RebuildButtons();
            UpdateDisplay();
            c.Enabled = !Properties.ReadOnly;
        }
        internal override void ShowValue(object value)
        {
            var c = (ComboBox)inner;
            if (c.Items.Count != Properties.Items.Count) { c.Items.Clear(); foreach (var i in Properties.Items) c.Items.Add(i); }
            c.SelectedItem = Properties.Items.GetItem(value);
        }
        void RaiseSelectedIndexChanged() => selectedIndexChanged?.Invoke(this, EventArgs.Empty);
        EventHandler selectedIndexChanged;
        public new event EventHandler SelectedIndexChanged { add => selectedIndexChanged += value; remove => selectedIndexChanged -= value; }
        public new int SelectedIndex
        {
            get => Properties.Items.IndexOf(Properties.Items.GetItem(EditValue));
            set => EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value].Value : null;
        }
        public new ImageComboBoxItem SelectedItem { get => Properties.Items.GetItem(EditValue); set => EditValue = value?.Value; }
    }

    public class CheckedComboBoxEdit : PopupBaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemCheckedComboBoxEdit();
        public new RepositoryItemCheckedComboBoxEdit Properties => (RepositoryItemCheckedComboBoxEdit)base.Properties;
        internal override bool HidesComboButton => false;
        /// <summary>The checked items' values, joined by the separator, as the real editor's EditValue.</summary>
        internal string CheckedText() => string.Join(Properties.SeparatorChar + " ", Properties.Items.Cast<CheckedListBoxItem>().Where(i => i.CheckState == CheckState.Checked).Select(i => i.Value));
        internal override Control CreateInner()
        {
            var t = new TextBox { ReadOnly = true, BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle };
            return t;
        }
        internal override void ApplyProperties()
        {
            if (Properties.Buttons.Count == 0) Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
            Properties.LoadDataSource();
            base.ApplyProperties();
        }
        internal override void OnButtonClick(EditorButton button) => ShowPopup();
        /// <summary>Opens a checked list of the items under the editor; closing it stores the checked values.</summary>
        public override void ShowPopup()
        {
            var list = new CheckedListBox { CheckOnClick = true, Height = 150, Width = Math.Max(Width, 150) };
            foreach (CheckedListBoxItem i in Properties.Items) list.Items.Add(i, i.CheckState == CheckState.Checked);
            var host = new ToolStripControlHost(list) { AutoSize = false, Size = list.Size };
            var drop = new ToolStripDropDown { Padding = Padding.Empty };
            drop.Items.Add(host);
            drop.Closed += (s, e) =>
            {
                for (int i = 0; i < list.Items.Count; i++) ((CheckedListBoxItem)list.Items[i]).CheckState = list.GetItemCheckState(i);
                EditValue = CheckedText();
            };
            drop.Show(this, new Point(0, Height));
        }
        public void SetEditValue(object value)
        {
            var parts = Convert.ToString(value ?? "").Split(Properties.SeparatorChar).Select(p => p.Trim()).ToList();
            foreach (CheckedListBoxItem i in Properties.Items) i.CheckState = parts.Contains(Convert.ToString(i.Value)) ? CheckState.Checked : CheckState.Unchecked;
            EditValue = CheckedText();
        }
        public void CheckAll() { foreach (CheckedListBoxItem i in Properties.Items) i.CheckState = CheckState.Checked; EditValue = CheckedText(); }
    }

    public class LookUpEditBase : PopupBaseEdit
    {
        public new RepositoryItemLookUpEditBase Properties => (RepositoryItemLookUpEditBase)base.Properties;
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemLookUpEditBase();
        IList rows = new ArrayList();
        internal override Control CreateInner()
        {
            var c = CreateCombo(true);
            c.SelectedIndexChanged += (s, e) => { if (c.SelectedIndex >= 0 && c.SelectedIndex < rows.Count) InnerChanged(Properties.GetValue(rows[c.SelectedIndex])); };
            return c;
        }
        internal override void ApplyProperties()
        {
            var c = (ComboBox)inner;
            rows = Properties.GetRows();
            c.Items.Clear();
            foreach (var r in rows) c.Items.Add(Convert.ToString(RepositoryItemLookUpEditBase.GetMember(r, Properties.DisplayMember)) ?? "");
            RebuildButtons();
            UpdateDisplay();
            c.Enabled = !Properties.ReadOnly;
        }
        internal override void ShowValue(object value)
        {
            var c = (ComboBox)inner;
            if (!ReferenceEquals(rows, Properties.GetRows()) || c.Items.Count != rows.Count) { ApplyProperties(); return; }
            int idx = -1;
            for (int i = 0; i < rows.Count && value != null; i++) if (Equals(Properties.GetValue(rows[i]), value)) { idx = i; break; }
            c.SelectedIndex = idx;
        }
        public int ItemIndex
        {
            get { var r = Properties.GetRows(); for (int i = 0; i < r.Count; i++) if (Equals(Properties.GetValue(r[i]), EditValue)) return i; return -1; }
            set { var r = Properties.GetRows(); EditValue = value >= 0 && value < r.Count ? Properties.GetValue(r[value]) : null; }
        }
        public object GetSelectedDataRow() => EditValue == null ? null : Properties.GetDataSourceRowByKeyValue(EditValue);
    }

    public class LookUpEdit : LookUpEditBase
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemLookUpEdit();
        public new RepositoryItemLookUpEdit Properties => (RepositoryItemLookUpEdit)base.Properties;
    }

    /// <summary>
    /// Both this editor and SearchLookUpEdit drop down the same plain list of display-member texts
    /// as LookUpEdit in this stub, whereas DevExpress drops down a grid, and for SearchLookUpEdit
    /// adds a search box above it.
    /// </summary>
    public class GridLookUpEdit : LookUpEditBase
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemGridLookUpEdit();
        public new RepositoryItemGridLookUpEdit Properties => (RepositoryItemGridLookUpEdit)base.Properties;
    }

    public class SearchLookUpEdit : GridLookUpEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemSearchLookUpEdit();
        public new RepositoryItemSearchLookUpEdit Properties => (RepositoryItemSearchLookUpEdit)base.Properties;
    }

    public class CheckEdit : BaseEdit
    {
        public CheckEdit() { EditValue = false; }
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemCheckEdit();
        public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)base.Properties;
        internal override Control CreateInner()
        {
            var c = new CheckBox();
            c.CheckStateChanged += (s, e) => InnerChanged(c.CheckState == CheckState.Checked ? Properties.ValueChecked : c.CheckState == CheckState.Indeterminate ? Properties.ValueGrayed : Properties.ValueUnchecked);
            return c;
        }
        internal override void ShowValue(object value)
        {
            var c = (CheckBox)inner;
            c.ThreeState = Properties.AllowGrayed;
            c.CheckState = Equals(value, Properties.ValueChecked) ? CheckState.Checked : Equals(value, Properties.ValueUnchecked) || !Properties.AllowGrayed ? CheckState.Unchecked : CheckState.Indeterminate;
        }
        internal override void ApplyProperties()
        {
            inner.Text = Properties.Caption;
            base.ApplyProperties();
        }
        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            CheckedChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseCheckedChanged(this);
        }
        public bool Checked { get => Equals(EditValue, Properties.ValueChecked); set => EditValue = value ? Properties.ValueChecked : Properties.ValueUnchecked; }
        public CheckState CheckState
        {
            get => Checked ? CheckState.Checked : Equals(EditValue, Properties.ValueUnchecked) ? CheckState.Unchecked : CheckState.Indeterminate;
            set => EditValue = value == CheckState.Checked ? Properties.ValueChecked : value == CheckState.Unchecked ? Properties.ValueUnchecked : Properties.ValueGrayed;
        }
        public override string Text { get => Properties.Caption; set => Properties.Caption = value; }
        public event EventHandler CheckedChanged;
    }

    public class SpinEdit : ButtonEdit
    {
        public SpinEdit() { EditValue = 0m; }
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemSpinEdit();
        public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)base.Properties;
        internal override Control CreateInner()
        {
            var n = new NumericUpDown { Minimum = decimal.MinValue, Maximum = decimal.MaxValue, DecimalPlaces = 2 };
            n.ValueChanged += (s, e) => InnerChanged(n.Value);
            return n;
        }
        internal override void ShowValue(object value)
        {
            var n = (NumericUpDown)inner;
            n.DecimalPlaces = Properties.IsFloatValue ? 2 : 0;
            n.Increment = Properties.Increment;
            if (Properties.MinValue != 0 || Properties.MaxValue != 0) { n.Minimum = Properties.MinValue; n.Maximum = Properties.MaxValue; }
            n.Value = Math.Min(n.Maximum, Math.Max(n.Minimum, value == null ? 0 : Convert.ToDecimal(value)));
        }
        public decimal Value { get => EditValue == null ? 0 : Convert.ToDecimal(EditValue); set => EditValue = value; }
    }

    public class ProgressBarControl : BaseEdit
    {
        public ProgressBarControl() { EditValue = 0; }
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemProgressBar();
        public new RepositoryItemProgressBar Properties => (RepositoryItemProgressBar)base.Properties;
        internal override Control CreateInner()
        {
            var p = new ProgressBar();
            p.Paint += (s, e) => { if (Properties.ShowTitle) TextRenderer.DrawText(e.Graphics, DisplayText, p.Font, p.ClientRectangle, Properties.Appearance.ForeColor.IsEmpty ? SystemColors.ControlText : p.ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter); };
            return p;
        }
        internal override void ShowValue(object value)
        {
            var p = (ProgressBar)inner;
            p.Minimum = Properties.Minimum; p.Maximum = Math.Max(Properties.Minimum, Properties.Maximum);
            p.Value = Math.Min(p.Maximum, Math.Max(p.Minimum, Position));
            p.Invalidate();
        }
        public int Position { get => EditValue == null ? 0 : Convert.ToInt32(EditValue); set => EditValue = value; }
        public void Increment(int value) => Position += value;
    }
}
