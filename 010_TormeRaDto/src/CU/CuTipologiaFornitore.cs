/*
 * Supplies a supplier type's lookup text built from its description and its causals.
 */
using TormeRa.Common.Interfaces;

namespace TormeRa.Dto.CU
{
    public class CuTipologiaFornitore: ILookupItem
    {
        /// <summary>
        /// Rebuilt on each read: Descrizione "X" with Causali ["A","B"] gives "X - A/B"; an empty
        /// array gives "X - ".
        /// </summary>
        public string DescrizioneLookup { get => Descrizione + " - " + string.Join("/",Causali); }


        public string Descrizione { get; set; }

        public string[] Causali { get; set; }
    }
}
