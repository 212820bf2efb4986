/*
 * Repetition modes with Italian display labels and explicit values 0 to 2.
 */
namespace TormeRa
{
   public enum TipoRipetizione
   {
      [System.ComponentModel.Description("Sempre")]
      Sempre = 0,
      [System.ComponentModel.Description("Se nuovo")]
      Nuovo = 1,
      [System.ComponentModel.Description("Mai")]
      Mai = 2
   }
}
