using System.IO;
using DevExpress.Utils.Serializing;

namespace TormeRa.Components
{
    /// <summary>
    /// Layouts of the serializable controls (grids, layout controls...) as bytes, kept per user in
    /// the configuration database through SuiteApp.
    /// </summary>
    public static class LayoutUtils
    {
        public static byte[] GetLayout(ISupportXtraSerializer control)
        {
            using (var ms = new MemoryStream())
            {
                control.SaveLayoutToStream(ms);
                return ms.ToArray();
            }
        }

        /// <summary>An empty or missing layout leaves the control as it is.</summary>
        public static void LoadLayout(ISupportXtraSerializer control, byte[] layout)
        {
            if (layout == null || layout.Length == 0) return;
            using (var ms = new MemoryStream(layout))
                control.RestoreLayoutFromStream(ms);
        }

        public static void SaveLayout(ISupportXtraSerializer control, string containerName, string layoutKey)
        {
            if (string.IsNullOrWhiteSpace(containerName) || string.IsNullOrWhiteSpace(layoutKey)) return;
            SuiteApp.StoreLayout(containerName, layoutKey, GetLayout(control));
        }
    }
}
