/*
 * Ranks RuoloIntestatario values so that the highest-ranking role in a list can be chosen.
 */
using System.Collections.Generic;
using System.Linq;
using MoreLinq;

namespace TormeRa.Model.Gestioni
{
  public class RuoloIntestatarioUtils
  {


    /// <summary>
    /// Ranks roles from Leasing (0) up to ProprietarioInquilino (5). Any other value, such as
    /// Nessuno, gets -1 and loses to every ranked role.
    /// </summary>
    public static int GetValoreRuolo(RuoloIntestatario ruolo)
    {
      switch (ruolo)
      {
        case RuoloIntestatario.Leasing:
          return 0;
        case RuoloIntestatario.NudoProprietario:
          return 1;
        case RuoloIntestatario.Usufruttuario:
          return 2;
        case RuoloIntestatario.Inquilino:
          return 3;
        case RuoloIntestatario.Proprietario:
          return 4;
        case RuoloIntestatario.ProprietarioInquilino:
          return 5;

        default:
          return -1;
      }
    }

    public static RuoloIntestatario GetMaxRuolo(List<RuoloIntestatario> elenco)
    {
      if (elenco == null || elenco.Count == 0)
      {
        return RuoloIntestatario.Nessuno;
      }
      // MaxBy yields every role tied for the top rank, and FirstOrDefault takes the earliest. For
      // example, [Inquilino, Usufruttuario, Inquilino] ranks 3, 2, 3 and returns Inquilino.
      return elenco.MaxBy(RuoloIntestatarioUtils.GetValoreRuolo).FirstOrDefault();
    }
  }
}
