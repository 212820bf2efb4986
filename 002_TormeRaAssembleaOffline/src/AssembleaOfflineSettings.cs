/*
 * Gathers settings behind three provider interfaces: color members return fixed values and have no
 * setters, while folder paths and the data layer are settable and stay null until assigned.
 */
using TormeRa.Utils;
using DevExpress.Xpo;
using System.Drawing;

namespace TormeRa.AssembleaOffline
{
  #region AssembleaOfflineSettings
  public class AssembleaOfflineSettings : IColorProvider, IGridColorProvider, IDirectoryProvider
  {
    #region IColorProvider Members
    public Color Color_Highlight_A
    {
      get
      {
        return Color.Tomato;
      }
    }
    public Color Color_Highlight_B
    {
      get
      {
        return Color.Wheat;
      }
    }
    public Color Color_Highlight_C
    {
      get
      {
        return Color.Pink;
      }
    }
    public Color Color_Highlight_D
    {
      get
      {
        return Color.Orange;
      }
    }
    public Color Color_Highlight_E
    {
      get
      {
        return Color.LightSteelBlue;
      }
    }
    #endregion

    #region IGridColorProvider Members
    /// <summary>
    /// Even and odd rows alternate between gray and white backgrounds with black text on both.
    /// </summary>
    public Color Color_Even_Bg => Color.Gainsboro;

    public Color Color_Even_Fg => Color.Black;

    public Color Color_Odd_Bg => Color.White;

    public Color Color_Odd_Fg => Color.Black;

    /// <summary>
    /// The focused row reuses the same light steel blue as Color_Highlight_E, drawn bold.
    /// </summary>
    public Color FocusedRow_Bg => Color.LightSteelBlue;

    public Color FocusedRow_Fg => Color.Black;

    public bool FocusedRow_Bold => true;
    #endregion

    #region IDirectoryProvider Members
    public string Folder_Documenti_Transito { get; set; }
    public string Folder_DbAssemblee { get; set; }
    public string Folder_LocalData { get; set; }
    #endregion

    /// <summary>
    /// Holds whatever XPO data layer is assigned; nothing here creates or disposes it.
    /// </summary>
    public IDataLayer AppDataLayer { get; set; }
  }
  #endregion
}
