/*
 * Contract supplying a single Image through its Excel property.
 */
using System.Drawing;

namespace TormeRa.Utils
{

   public interface IGridIconProvider
   {
      Image Excel { get; }
   }
}
