/*
 * Contract shared by the yearly deduction generators: report items come back as a non-generic
 * list, and GeneraFile writes the file at the given name.
 */
using System.Collections;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali
{
    /// <summary>The yearly tax-deduction file generators (DetrazioniFiscaliUtils.GetGeneratore).</summary>
    public interface ITracciatoDetrazioneFiscale
    {
        IList GetReportItems();

        void GeneraFile(string nomeFile);
    }
}
