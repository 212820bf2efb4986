/*
 * Defines a print-process setting with a zero "none" value and one other option.
 */
namespace TormeRa.Common.Enums
{
  public enum ConfigurazioneProcessoStampa
  {
    Nessuna = 0,
    StampaUnitaImmobiliare = 1
  }
}
