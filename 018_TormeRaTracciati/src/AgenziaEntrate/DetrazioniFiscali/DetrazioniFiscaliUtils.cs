/*
 * Returns the detrazioni fiscali generator for a tax year, or null for years before 2020, so
 * callers must check the result.
 */
using FileHelpers;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali
{
    public class DetrazioniFiscaliUtils
    {
        public static ITracciatoDetrazioneFiscale GetGeneratore(int anno)
        {
            switch (anno)
            {
                // Years up to 2022 get the next year's layout. For example, 2021 returns
                // TracciatoDetrazioneFiscale2022, and 2023 onward all share the _2024 generator.
                case 2020:
                    return new _2021.TracciatoDetrazioneFiscale2021();
                case 2021:
                    return new _2022.TracciatoDetrazioneFiscale2022();
                case 2022:
                    return new _2023.TracciatoDetrazioneFiscale2023();
                default:
                    if(anno >= 2023)
                    {
                        return new _2024.TracciatoDetrazioneFiscale();
                    }
                    return null;
            }
        }
    }
}
