/*
 * Allocation table kinds are numbered from 1, so the default value 0 matches no member.
 */
namespace TormeRa.Model.Gestioni.PreventiviConsuntivi {
    public enum TipoTabellaRiparto {
        TabellaMillesimale = 1,
        TabellaMillesimalePeriodo = 2,
        NucleiFamilairi = 3,
        NucleiFamiliariPerPiano = 4,
        ProIntestatario = 5,
        Lettura = 6,
        ProSoggetto = 7,
    }
}
