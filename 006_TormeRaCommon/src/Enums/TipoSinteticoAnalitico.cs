/*
 * Two-way choice, Sintetico or Analitico; Sintetico is the default value zero.
 */
namespace TormeRa.Common.Enums
{
    public enum TipoSinteticoAnalitico
    {
        Sintetico,
        Analitico
    }
}
