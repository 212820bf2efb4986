/*
 * Contract supplying five highlight colors, A to E, as System.Drawing.Color values.
 */
using System.Drawing;

namespace TormeRa.Utils
{
   public interface IColorProvider
   {
      Color Color_Highlight_A { get; }
      Color Color_Highlight_B { get; }
      Color Color_Highlight_C { get; }
      Color Color_Highlight_D { get; }
      Color Color_Highlight_E { get; }
   }
}
