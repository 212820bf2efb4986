using System.Drawing;
using System.IO;

namespace TormeRa.AssembleaOffline.Properties
{
    /// <summary>
    /// The program's resources. The original icon is not in the tree: `app` is a blank (transparent)
    /// 16x16 icon built in code.
    /// </summary>
    internal static class Resources
    {
        private static Icon _app;

        internal static Icon app => _app ?? (_app = IconaVuota(16));

        /// <summary>An .ico with one 32-bit image, all pixels transparent.</summary>
        private static Icon IconaVuota(int lato)
        {
            int pixel = lato * lato * 4, maschera = lato * ((lato + 31) / 32 * 4);
            using (var ms = new MemoryStream())
            using (var w = new BinaryWriter(ms))
            {
                w.Write((short)0); w.Write((short)1); w.Write((short)1);                  // ICONDIR
                w.Write((byte)lato); w.Write((byte)lato); w.Write((byte)0); w.Write((byte)0);
                w.Write((short)1); w.Write((short)32); w.Write(40 + pixel + maschera); w.Write(22);
                w.Write(40); w.Write(lato); w.Write(lato * 2); w.Write((short)1); w.Write((short)32); // BITMAPINFOHEADER
                w.Write(0); w.Write(pixel + maschera); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
                w.Write(new byte[pixel + maschera]);
                ms.Position = 0;
                return new Icon(ms);
            }
        }
    }
}
