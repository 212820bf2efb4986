/*
 * Copies three properties from one DTSoggetto onto another, overwriting the target's values and
 * leaving the source unchanged.
 */
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.DetrazioniFiscali;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2024
{
    public static partial class TracciatoExtensions
    {
        /// <summary>
        /// Copies the unit data, and the subject's tax code (SoggettoCf).
        /// </summary>
        public static void AccettaDatiSoggetto(this DTSoggetto DTSoggetto2024Native, DTSoggetto target)
        {
            // A null source or target throws NullReferenceException on the first property access.
            target.DatiCatastaliPresenti = DTSoggetto2024Native.DatiCatastaliPresenti;
            target.CodiceUnita = DTSoggetto2024Native.CodiceUnita;
            target.SoggettoCf = DTSoggetto2024Native.SoggettoCf;
        }
    }
}
