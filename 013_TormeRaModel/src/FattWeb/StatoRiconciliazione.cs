/*
 * Defines a four-level reconciliation status with fixed numeric values 0 to 3, plus a helper that
 * converts each level to the same-named StatoRiconciliazioneEsteso member.
 */
namespace TormeRa.Model.FattWeb
{
    using TormeRa.Common;

    public enum StatoRiconciliazione
    {
        Nessuno		= 0,
        Ok			= 1,
        Warning		= 2,
        Errore		= 3,
    }

    public static class StatoRiconciliazioneUtils
    {
        public static StatoRiconciliazioneEsteso GetStatoEsteso(StatoRiconciliazione stato)
        {
            switch (stato)
            {
                case StatoRiconciliazione.Nessuno:
                    return StatoRiconciliazioneEsteso.Nessuno;
                case StatoRiconciliazione.Ok:
                    return StatoRiconciliazioneEsteso.Ok;
                case StatoRiconciliazione.Warning:
                    return StatoRiconciliazioneEsteso.Warning;
                case StatoRiconciliazione.Errore:
                    return StatoRiconciliazioneEsteso.Errore;
                // Any value outside 0 to 3, such as a stored 7 cast to the enum, falls back to
                // Nessuno.
                default:
                    return StatoRiconciliazioneEsteso.Nessuno;
            }
        }
    }
}
