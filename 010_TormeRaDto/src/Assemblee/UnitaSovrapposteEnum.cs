/*
 * Flags for overlapping co-owned units; Conflict equals Slave | Deputy, value 3, so HasFlag(Slave)
 * also holds for Conflict.
 */
using System;
using System.ComponentModel;

namespace TormeRa.Dto.Assemblee
{
    [Flags]
    public enum UnitaSovrapposteEnum
    {
        [Description("Nessun conflitto")]
        Ok = 0,

        [Description("Comproprietario non votante")]
        Slave = 1,

        [Description("Comproprietario votante")]
        Deputy = 2,

        [Description("Conflitto")]
        Conflict = 3
    }
}
