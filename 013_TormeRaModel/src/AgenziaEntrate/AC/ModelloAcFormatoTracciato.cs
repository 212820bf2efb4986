/*
 * Enum choosing which record-layout output to produce: both .TXT and .BIN (zero, the default), or
 * only one of them.
 */
using TormeRa.Common;
using System.ComponentModel;

namespace TormeRa.Model.AgenziaEntrate.AC {
    public enum ModelloAcFormatoTracciato {
        [Description(".TXT e .BIN")]
        All = 0,

        [Description(".TXT")]
        Txt,

        [Description(".BIN")]
        Bin
    }
}
