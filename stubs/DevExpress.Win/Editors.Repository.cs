// Stand-in for DevExpress WinForms (DevExpress.XtraEditors.Repository): the editor settings ("Properties")
// shared by stand-alone editors, grid column editors and bar edit items. Each item formats values for display
// and can build the matching editor.
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        bool readOnly, enabled = true;
        public string Name { get; set; }
        public bool Enabled { get => enabled; set { enabled = value; OnChanged(); } }
        public bool AutoHeight { get; set; } = true;
        public bool ReadOnly { get => readOnly; set { readOnly = value; OnChanged(); } }
        public string NullText { get; set; } = "";
        public object Tag { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public BaseEdit OwnerEdit { get; internal set; }

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event CustomDisplayTextEventHandler CustomDisplayText;
        public event EventHandler Click;
        internal event EventHandler Changed;

        internal void RaiseEditValueChanged(object editor) => EditValueChanged?.Invoke(editor, EventArgs.Empty);
        internal void RaiseEditValueChanging(object editor, ChangingEventArgs e) => EditValueChanging?.Invoke(editor, e);
        internal void RaiseClick(object editor) => Click?.Invoke(editor, EventArgs.Empty);
        protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        /// <summary>The text an editor with these settings shows for a value.</summary>
        public virtual string GetDisplayText(object value)
        {
            var text = FormatValue(value);
            if (CustomDisplayText != null) { var e = new CustomDisplayTextEventArgs(value, text); CustomDisplayText(this, e); text = e.DisplayText; }
            return text;
        }
        public string GetDisplayText(FormatInfo format, object value) => format.FormatType == FormatType.None ? GetDisplayText(value) : format.GetDisplayText(value);

        protected virtual string FormatValue(object value) =>
            value == null || value == DBNull.Value ? NullText ?? "" : DisplayFormat.GetDisplayText(value);

        /// <summary>Builds an editor that uses these very settings (and raises their events).</summary>
        public BaseEdit CreateEditor() { var e = NewEditor(); e.UseProperties(this); return e; }
        internal virtual BaseEdit NewEditor() => new TextEdit();

        public void BeginInit() { }
        public void EndInit() { OnChanged(); }
        /// <summary>
        /// BeginUpdate does nothing here, so every setter called before EndUpdate still raises
        /// Changed at once, and EndUpdate raises it once more, whereas DevExpress holds changes
        /// back until EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { OnChanged(); }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        int maxLength; bool usePassword; char passwordChar;
        public int MaxLength { get => maxLength; set { maxLength = value; OnChanged(); } }
        public MaskProperties Mask { get; } = new MaskProperties();
        public bool UseSystemPasswordChar { get => usePassword; set { usePassword = value; OnChanged(); } }
        public char PasswordChar { get => passwordChar; set { passwordChar = value; OnChanged(); } }
        public CharacterCasing CharacterCasing { get; set; }
        public string NullValuePrompt { get; set; }
        public DefaultBoolean AllowNullInput { get; set; }
        public HorzAlignment HAlignment { get; set; }
        public event SpinEventHandler Spin;
        internal void RaiseSpin(object editor, SpinEventArgs e) => Spin?.Invoke(editor, e);
        internal override BaseEdit NewEditor() => new TextEdit();

        /// <summary>
        /// UseMaskAsDisplayFormat is never read in this stub. Whenever no display format is set, a
        /// formattable value is shown through the edit mask, whereas DevExpress formats the display
        /// text with the mask only when that flag is true.
        /// </summary>
        protected override string FormatValue(object value)
        {
            if (value != null && value != DBNull.Value && DisplayFormat.FormatType == FormatType.None && !string.IsNullOrEmpty(Mask.EditMask)
                && value is IFormattable f && Mask.MaskType != MaskType.RegEx && Mask.MaskType != MaskType.Regular && Mask.MaskType != MaskType.Simple)
            {
                try { return f.ToString(Mask.EditMask, CultureInfo.CurrentCulture); } catch (FormatException) { }
            }
            return base.FormatValue(value);
        }

        /// <summary>The typed value for the text the user wrote, as the mask kind implies (date, number or text).</summary>
        internal object ParseText(string text)
        {
            switch (Mask.MaskType)
            {
                case MaskType.DateTime:
                case MaskType.DateTimeAdvancingCaret:
                    if (string.IsNullOrWhiteSpace(text)) return null;
                    if (!string.IsNullOrEmpty(Mask.EditMask) && DateTime.TryParseExact(text, Mask.EditMask, CultureInfo.CurrentCulture, DateTimeStyles.None, out var d)) return d;
                    return DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out d) ? d : (object)null;
                case MaskType.Numeric:
                    if (string.IsNullOrWhiteSpace(text)) return null;
                    return decimal.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out var n) ? n : (object)null;
                default:
                    return text;
            }
        }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        public ScrollBars ScrollBars { get; set; } = ScrollBars.Vertical;
        public bool WordWrap { get; set; } = true;
        internal override BaseEdit NewEditor() => new MemoEdit();
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        TextEditStyles textEditStyle;
        public RepositoryItemButtonEdit() { Buttons.Changed += (s, e) => OnChanged(); }
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get => textEditStyle; set { textEditStyle = value; OnChanged(); } }
        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;
        /// <summary>
        /// Both events fire together from this one call, ButtonPressed first, whereas DevExpress
        /// raises ButtonPressed when the button is pushed down and ButtonClick only after it is
        /// released.
        /// </summary>
        internal void RaiseButtonClick(object editor, EditorButton b)
        {
            ButtonPressed?.Invoke(editor, new ButtonPressedEventArgs(b));
            ButtonClick?.Invoke(editor, new ButtonPressedEventArgs(b));
        }
        internal override BaseEdit NewEditor() => new ButtonEdit();
    }

    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public bool ShowDropDown { get; set; }
        public event EventHandler Popup;
        public event EventHandler CloseUp;
        public event CancelEventHandler QueryPopUp;
        internal void RaisePopup(object editor) => Popup?.Invoke(editor, EventArgs.Empty);
        internal void RaiseCloseUp(object editor) => CloseUp?.Invoke(editor, EventArgs.Empty);
        internal bool RaiseQueryPopUp(object editor) { var e = new CancelEventArgs(); QueryPopUp?.Invoke(editor, e); return !e.Cancel; }
    }

    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        public RepositoryItemDateEdit() { DisplayFormat.FormatType = FormatType.DateTime; DisplayFormat.FormatString = "d"; }
        public RepositoryItemButtonEdit CalendarTimeProperties { get; } = new RepositoryItemButtonEdit();
        public DateTime MinValue { get; set; } = DateTime.MinValue;
        public DateTime MaxValue { get; set; } = DateTime.MinValue;
        internal override BaseEdit NewEditor() => new DateEdit();
    }

    public class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        readonly ComboBoxItemCollection items;
        public RepositoryItemComboBox() { items = CreateItems(); items.Changed += (s, e) => OnChanged(); }
        public ComboBoxItemCollection Items => items;
        internal virtual ComboBoxItemCollection CreateItems() => new ComboBoxItemCollection();
        public int DropDownRows { get; set; } = 7;
        public bool Sorted { get; set; }
        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;
        internal void RaiseSelectedIndexChanged(object editor) { SelectedIndexChanged?.Invoke(editor, EventArgs.Empty); SelectedValueChanged?.Invoke(editor, EventArgs.Empty); }
        internal override BaseEdit NewEditor() => new ComboBoxEdit();
    }

    public class RepositoryItemImageComboBox : RepositoryItemComboBox
    {
        internal override ComboBoxItemCollection CreateItems() => new ImageComboBoxItemCollection();
        public new ImageComboBoxItemCollection Items => (ImageComboBoxItemCollection)base.Items;
        public object SmallImages { get; set; }
        public object LargeImages { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }
        internal override BaseEdit NewEditor() => new ImageComboBoxEdit();
        protected override string FormatValue(object value)
        {
            var item = Items.GetItem(value);
            if (item != null) return item.Description ?? "";
            return value == null ? NullText ?? "" : base.FormatValue(value);
        }
        /// <summary>The image for a value, when SmallImages holds an image list and the item names an index.</summary>
        internal Image GetImage(object value)
        {
            var item = Items.GetItem(value);
            var list = SmallImages as ImageList ?? (SmallImages is ImageCollection c ? (ImageList)c : null);
            return item != null && list != null && item.ImageIndex >= 0 && item.ImageIndex < list.Images.Count ? list.Images[item.ImageIndex] : null;
        }
    }

    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemPopupBase
    {
        public CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();
        public char SeparatorChar { get; set; } = ',';
        public object DataSource { get; set; }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        /// <summary>When a DataSource is given, its rows become the items (value and text by ValueMember/DisplayMember).</summary>
        internal void LoadDataSource()
        {
            if (DataSource == null || Items.Count > 0) return;
            var src = DataSource is IListSource ls ? ls.GetList() : DataSource as IEnumerable;
            if (src == null) return;
            foreach (var r in src)
                Items.Add(RepositoryItemLookUpEditBase.GetMember(r, ValueMember), Convert.ToString(RepositoryItemLookUpEditBase.GetMember(r, DisplayMember)));
        }
        internal override BaseEdit NewEditor() => new CheckedComboBoxEdit();
    }

    public class RepositoryItemLookUpEditBase : RepositoryItemPopupBase
    {
        object dataSource; string displayMember = "", valueMember = "";
        public object DataSource { get => dataSource; set { dataSource = value; OnChanged(); } }
        public string DisplayMember { get => displayMember; set { displayMember = value ?? ""; OnChanged(); } }
        public string ValueMember { get => valueMember; set { valueMember = value ?? ""; OnChanged(); } }
        public BestFitMode BestFitMode { get; set; }
        public PopupFilterMode PopupFilterMode { get; set; }

        /// <summary>The rows of DataSource (lists, list sources such as DataTable, or any sequence).</summary>
        internal IList GetRows()
        {
            object ds = dataSource is IListSource ls ? ls.GetList() : dataSource;
            if (ds is IList l) return l;
            var list = new ArrayList();
            if (ds is IEnumerable e) foreach (var o in e) list.Add(o);
            return list;
        }
        internal static object GetMember(object row, string member)
        {
            if (row == null || string.IsNullOrEmpty(member)) return row;
            return TypeDescriptor.GetProperties(row).Find(member, true)?.GetValue(row);
        }
        internal object GetValue(object row) => string.IsNullOrEmpty(valueMember) ? row : GetMember(row, valueMember);
        public object GetDataSourceRowByKeyValue(object key)
        {
            foreach (var r in GetRows()) if (Equals(GetValue(r), key)) return r;
            return null;
        }
        public object GetKeyValueByDisplayText(string text)
        {
            foreach (var r in GetRows()) if (Convert.ToString(GetMember(r, displayMember)) == text) return GetValue(r);
            return null;
        }
        protected override string FormatValue(object value)
        {
            if (value == null || value == DBNull.Value) return NullText ?? "";
            var row = GetDataSourceRowByKeyValue(value);
            return row != null ? Convert.ToString(GetMember(row, displayMember)) : base.FormatValue(value);
        }
    }


    public class RepositoryItemLookUpEdit : RepositoryItemLookUpEditBase
    {
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
        public bool ShowFooter { get; set; } = true;
        public int DropDownRows { get; set; } = 7;
        public SearchMode SearchMode { get; set; }
        internal override BaseEdit NewEditor() => new LookUpEdit();
    }

    public class RepositoryItemGridLookUpEdit : RepositoryItemLookUpEditBase
    {
        XtraGrid.Views.Grid.GridView view;
        public XtraGrid.Views.Grid.GridView PopupView { get => view ??= new XtraGrid.Views.Grid.GridView(); set => view = value; }
        public XtraGrid.Views.Grid.GridView View { get => PopupView; set => PopupView = value; }
        internal override BaseEdit NewEditor() => new GridLookUpEdit();
    }

    public class RepositoryItemSearchLookUpEdit : RepositoryItemGridLookUpEdit
    {
        internal override BaseEdit NewEditor() => new SearchLookUpEdit();
    }

    /// <summary>Colour editor settings; the WinForms property grid edits Color values itself.</summary>
    public class RepositoryItemColorEdit : RepositoryItem { }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        string caption = "";
        public string Caption { get => caption; set { caption = value; OnChanged(); } }
        public CheckStyles CheckStyle { get; set; }
        public Image PictureChecked { get; set; }
        public Image PictureUnchecked { get; set; }
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
        public object ValueGrayed { get; set; }
        public bool AllowGrayed { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }
        public DevExpress.XtraEditors.Controls.CheckEditImageOptions ImageOptions { get; } = new DevExpress.XtraEditors.Controls.CheckEditImageOptions();
        public event EventHandler CheckedChanged;
        internal void RaiseCheckedChanged(object editor) => CheckedChanged?.Invoke(editor, EventArgs.Empty);
        internal override BaseEdit NewEditor() => new CheckEdit();
        protected override string FormatValue(object value) => Equals(value, ValueChecked) ? "Sì" : "";
    }


    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
        public decimal Increment { get; set; } = 1;
        public bool IsFloatValue { get; set; } = true;
        internal override BaseEdit NewEditor() => new SpinEdit();
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        public int Minimum { get; set; }
        public int Maximum { get; set; } = 100;
        public int Step { get; set; } = 10;
        public bool ShowTitle { get; set; }
        public bool PercentView { get; set; } = true;
        internal override BaseEdit NewEditor() => new ProgressBarControl();
    }




    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { foreach (var i in items) Add(i); }
        public RepositoryItem this[string name] { get { foreach (var i in this) if (i.Name == name) return i; return null; } }
    }

}

namespace DevExpress.XtraEditors.Controls
{
    public class CheckEditImageOptions
    {
        public Image ImageChecked { get; set; }
        public Image ImageUnchecked { get; set; }
    }
}
