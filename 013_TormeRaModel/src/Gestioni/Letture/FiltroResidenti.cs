/*
 * Resident filter; only NonResidenti has a Description, which puts a space in the name.
 */
using System.ComponentModel;

namespace TormeRa.Model.Gestioni.Letture
{
    public enum FiltroResidenti
    {
        Tutti = 0,
        Residenti = 1,
        [Description("Non residenti")]
        NonResidenti = 2,
    }
}
