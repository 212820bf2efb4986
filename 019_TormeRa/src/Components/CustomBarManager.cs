/*
 * Bar manager that offers a custom form button next to the standard bar items, reusing the
 * standard button's link and painting types; only the parameterless constructor registers that
 * button with the default controller's paint styles.
 */
using DevExpress.XtraBars;
using DevExpress.XtraBars.Styles;
using System.ComponentModel;
using System.Windows.Forms;

namespace TormeRa.Components
{
    [ToolboxItem(true)]
    public class CustomBarManager : BarManager
    {
        public CustomBarManager(IContainer container) : base(container)
        {
            
        }

        public CustomBarManager()
        {
            CustomFormButtonItem.Register();
        }

        /// <summary>
        /// Adds at most one entry, copied from the first BarButtonItem info in the current paint
        /// style; a style without one gets nothing.
        /// </summary>
        protected override void FillAdditionalBarItemInfoCollection(BarItemInfoCollection coll)
        {
            foreach (BarItemInfo item in this.PaintStyle.ItemInfoCollection)
            {
                if (item.ItemType == typeof(BarButtonItem))
                {
                    coll.Add(new BarItemInfo("CustomFormButtonItem", "Custom Form Button", -1, typeof(CustomFormButtonItem), item.LinkType, item.ViewInfoType, item.LinkPainter, true, false));
                    return;
                }
            }
        }
    }
}
