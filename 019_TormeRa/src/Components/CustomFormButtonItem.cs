/*
 * Bar button item that also implements IButtonControl, so it can carry a DialogResult. The static
 * constructor registers it with the default bar controller, and Register copies each paint style's
 * BarButtonItem info into a new CustomFormButtonItem entry so the item is linked and drawn like an
 * ordinary button.
 */
using DevExpress.XtraBars;
using DevExpress.XtraBars.Styles;
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace TormeRa.Components
{
    public class CustomFormButtonItem : BarButtonItem, IButtonControl
    {
        public const string BaseBarItemName = "CustomFormButtonItem";
        public const string BarItemName = "CustomFormButtonItem";
        public const string BarItemCaption = "Custom Form Button";
        private DialogResult _dialogResult;

        /// <summary>
        /// Runs once, before the type is first used, so the default controller's paint styles know
        /// the item before any instance exists.
        /// </summary>
        static CustomFormButtonItem()
        {
            Register();
        }

        public CustomFormButtonItem()
        {
            _dialogResult = DialogResult.None;
        }

        public CustomFormButtonItem(BarManager manager, string caption) : base(manager, caption)
        {
        }

        public CustomFormButtonItem(BarManager manager, string caption, int imageIndex) : base(manager, caption, imageIndex)
        {
        }

        public CustomFormButtonItem(BarManager manager, string caption, int imageIndex, BarShortcut shortcut) : base(manager, caption, imageIndex, shortcut)
        {
        }

        public static void Register()
        {
            Register(BarAndDockingController.Default);
        }

        public static void Register(BarAndDockingController controller)
        {
            Register(controller.PaintStyles);
        }

        /// <summary>
        /// Styles without BarButtonItem info are skipped, and a style that already has a
        /// CustomFormButtonItem entry is left alone, so repeated calls add no duplicates.
        /// </summary>
        public static void Register(BarManagerPaintStyleCollection styles)
        {
            foreach (BarManagerPaintStyle style in styles)
            {
                var info = style.ItemInfoCollection[nameof(BarButtonItem)];
                if (info != null && style.ItemInfoCollection["CustomFormButtonItem"] == null)
                {
                    style.ItemInfoCollection.Add(new BarItemInfo("CustomFormButtonItem", BarItemCaption, -1, typeof(CustomFormButtonItem), info.LinkType, info.ViewInfoType, info.LinkPainter, true, false));
                }
            }
        }

        public DialogResult DialogResult
        {
            get
            {
                return _dialogResult;
            }
            set
            {
                // Assigning the current value does nothing.
                if (DialogResult == value)
                {
                    return;
                }

                _dialogResult = value;
            }
        }

        public void NotifyDefault(bool value)
        {
        }
    }
}
