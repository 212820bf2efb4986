/*
 * Converts a TipoMaggioranza rule into the threshold a vote must reach, either in shares or in a
 * head count. "Presenti" rules take the attending amount as their base and "Convocati" rules take
 * the convened amount. The share threshold is rounded to four decimals, while the head count is
 * always rounded up to a whole number.
 */
using System;
using TormeRa.Common.Enums;

namespace TormeRa.Model.Assemblee
{
    public static class AssembleeUtils
    {
        /// <summary>
        /// For a share quorum, the method picks the base and fraction from the rule and rounds to 4
        /// decimals using the default Math.Round (round half to even). For example, PresentiUnTerzo
        /// with 1000 attending shares gives 333.3333.
        /// </summary>
        public static decimal CalcolaQuorumMillesimi(TipoMaggioranza tipoMaggioranza, decimal millesimiConvocati, decimal millesimiItervenuti)
        {
            switch (tipoMaggioranza)
            {
                case TipoMaggioranza.Nessuna:
                    return 0;
                case TipoMaggioranza.PresentiUnTerzo:
                    return Math.Round(millesimiItervenuti / 3, 4);
                case TipoMaggioranza.PresentiMeta:
                    return Math.Round(millesimiItervenuti / 2, 4);
                case TipoMaggioranza.PresentiDueTerzi:
                    // The code divides before it multiplies: 1000 / 3 * 2 = 666.666…, which rounds
                    // to 666.6667. The small truncation from dividing first disappears in the
                    // 4-decimal rounding.
                    return Math.Round(millesimiItervenuti / 3 * 2, 4);
                case TipoMaggioranza.PresentiQuattroQuinti:
                    return Math.Round(millesimiItervenuti / 5 * 4, 4);
                case TipoMaggioranza.PresentiUnanimita:
                    // The unanimity rules return the base itself without rounding.
                    return millesimiItervenuti;
                case TipoMaggioranza.ConvocatiUnTerzo:
                    return Math.Round(millesimiConvocati / 3, 4);
                case TipoMaggioranza.ConvocatiMeta:
                    return Math.Round(millesimiConvocati / 2, 4);
                case TipoMaggioranza.ConvocatiDueTerzi:
                    return Math.Round(millesimiConvocati / 3 * 2, 4);
                case TipoMaggioranza.ConvocatiQuattroQuinti:
                    return Math.Round(millesimiConvocati / 5 * 4, 4);
                case TipoMaggioranza.ConvocatiUnanimita:
                    return millesimiConvocati;
            }

            // Nessuna and any value not listed in the switch give 0, which means no threshold.
            return 0;
        }

        /// <summary>
        /// The head-count fraction is computed in decimal and then rounded up with Ceiling, so the
        /// result is the smallest whole number not below the fraction.
        /// </summary>
        public static int CalcolaQuorumVoti(TipoMaggioranza tipoMaggioranza, int convocati, int interventui)
        {
            switch (tipoMaggioranza)
            {
                case TipoMaggioranza.Nessuna:
                    return 0;
                case TipoMaggioranza.PresentiUnTerzo:
                    return (int)Math.Ceiling((decimal)interventui / 3);
                case TipoMaggioranza.PresentiMeta:
                    // With 10 attendees this gives 5, exactly half. With 11 it gives 6.
                    return (int)Math.Ceiling((decimal)interventui / 2);
                case TipoMaggioranza.PresentiDueTerzi:
                    // With 10 attendees, 10 / 3 * 2 = 6.666…, which rounds up to 7. With 9,
                    // QuattroQuinti gives 9 / 5 * 4 = 7.2, which rounds up to 8.
                    return (int)Math.Ceiling((decimal)interventui / 3 * 2);
                case TipoMaggioranza.PresentiQuattroQuinti:
                    return (int)Math.Ceiling((decimal)interventui / 5 * 4);
                case TipoMaggioranza.PresentiUnanimita:
                    return interventui;
                case TipoMaggioranza.ConvocatiUnTerzo:
                    return (int)Math.Ceiling((decimal)convocati / 3);
                case TipoMaggioranza.ConvocatiMeta:
                    return (int)Math.Ceiling((decimal)convocati / 2);
                case TipoMaggioranza.ConvocatiDueTerzi:
                    return (int)Math.Ceiling((decimal)convocati / 3 * 2);
                case TipoMaggioranza.ConvocatiQuattroQuinti:
                    return (int)Math.Ceiling((decimal)convocati / 5 * 4);
                case TipoMaggioranza.ConvocatiUnanimita:
                    return convocati;
            }

            return 0;
        }
    }
}
