using System.ComponentModel;

namespace TormeRa.Common.Enums
{
  /// <summary>
  /// Betl da operare
  /// </summary>
  public enum AuditActivityOperation
  {
    /// <summary>
    /// Sblocca il soggetto e ne consente la modifica
    /// Assoc: nessuna conseguenza nell'associazione con il tronco comune
    /// </summary>
    [Description("Sblocca subentro")]
    SUBENTRO_SBLOCCA = 01,
    /// <summary>
    /// Conferma il risultato del subentro, blocca il soggetto e non consente modifiche
    /// Assoc: crea l'associazione tra il soggetto e le unità assegnate nel subentro
    /// </summary>
    [Description("Conferma subentro")]
    SUBENTRO_CONFERMA = 02,
  }
}
