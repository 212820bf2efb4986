/*
 * Enumerations for barcode reading precision levels and storage kinds; unlike the other storage
 * values, Nessuno has no Description attribute.
 */
using System.ComponentModel;

namespace TormeRa.Barcodes
{
   public enum BarcodeReadingPrecision
   {
      Normale,
      Media,
      Alta
   }

   public enum BarcodeStorageType
   {
      Nessuno = 0,
      [Description("Pagamento")]
      Pagamento = 1,
      [Description("Protocollo")]
      Protocollo = 2
   }
}
