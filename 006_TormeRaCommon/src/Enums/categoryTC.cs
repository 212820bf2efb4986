/*
 * Defines integer categories that start at a zero "Nothing" value.
 */
namespace TormeRa.Common.Enums
{
  public enum CategoryTC
  {
    Nothing=0,
    EMAIL = 1,
    BSEPA = 2,
    CU_FORNITORE_TIPOLOGIA = 3,
    EMAIL_ATTACHMENTS = 4,
    ASSEMBLEA_CODICI = 5

  }
}
