using TormeRa.Common.Extensions;
using TormeRa.Common.Interfaces;
using TormeRa.Common.Utils;

namespace TormeRa.Reporting.ModelloDataSources.Assemblee
{
    /// <summary>A row order the attendance sheet can be printed in, as offered for picking.</summary>
    public class DefinizioneOrdinamento : ILookupItem
    {
        public DefinizioneOrdinamento(ModalitaOrdinamento valore)
        {
            Valore = valore;
        }

        public ModalitaOrdinamento Valore { get; }

        public string DescrizioneLookup => Valore.GetDescrizione();
    }
}
