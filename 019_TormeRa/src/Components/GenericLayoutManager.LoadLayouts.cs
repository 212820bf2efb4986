using System.Collections;
using DevExpress.Utils.Serializing;
using TormeRa.Core.Logging;

namespace TormeRa.Components
{
    public partial class GenericLayoutManager
    {
        /// <summary>
        /// Keeps each tracked control's designed layout as its default (for the resets), then
        /// applies the layout the user saved for it in this container, if any. A failure is logged
        /// and the remaining controls keep their designed layout.
        /// </summary>
        public void LoadLayouts(string containerName)
        {
            try
            {
                foreach (DictionaryEntry item in _properties)
                {
                    var props = item.Value as LayoutProperties;
                    var control = item.Key as ISupportXtraSerializer;
                    if (control == null || props == null) continue;
                    props.DefaultLayout = LayoutUtils.GetLayout(control);
                    if (!string.IsNullOrWhiteSpace(props.LayoutKey))
                        LayoutUtils.LoadLayout(control, SuiteApp.GetLayout(containerName, props.LayoutKey));
                }
            }
            catch (Exception ex)
            {
                Log.ErrorException("LoadLayouts", ex);
            }
        }
    }
}
