/*
 * Contract for grid styling: background and foreground colors for even rows, odd rows and the
 * focused row, plus a flag for a bold focused row.
 */
using System.Drawing;

namespace TormeRa.Utils
{
   public interface IGridColorProvider
   {
      Color Color_Even_Bg { get; }
      Color Color_Even_Fg { get; }
      Color Color_Odd_Bg { get; }
      Color Color_Odd_Fg { get; }
      Color FocusedRow_Bg { get; }
      Color FocusedRow_Fg { get; }
      bool FocusedRow_Bold { get; }
   }
}
