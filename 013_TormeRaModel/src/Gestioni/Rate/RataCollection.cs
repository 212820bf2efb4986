/*
 * A List of Rata that adds read-only totals, each summing one decimal member of every element with
 * no rounding.
 */
using System.Collections.Generic;
using TormeRa.Common;

namespace TormeRa.Model.Gestioni.Rate
{
    public class RataCollection : List<Rata>
    {
        public RataCollection()
        {
        }

        /// <summary>
        /// Copies the given sequence's items into the new list through the List&lt;Rata&gt; base
        /// constructor.
        /// </summary>
        public RataCollection(IEnumerable<Rata> collection) : base(collection)
        {
        }

        /// <summary>
        /// Every total is recomputed by a fresh loop on each get, so it reflects later additions
        /// and removals; an empty list gives 0M.
        /// </summary>
        public decimal ImportoCaricoBloccato
        {
            get
            {
                var result = 0M;

                foreach (var current in this)
                {
                    result += current.ImportoCaricoBloccato;
                }

                return result;
            }
        }

        /// <summary>
        /// Adds each Rata's Residuo, e.g. 10.50 and 4.50 give 15.00.
        /// </summary>
        public decimal ImportoResiduoDaPagare
        {
            get
            {
                var result = 0M;

                foreach (var current in this)
                {
                    result += current.Residuo;
                }

                return result;
            }
        }

        /// <summary>
        /// Adds each Rata's ImportoMoraRimanente.
        /// </summary>
        public decimal ImportoMoraDaPagare
        {
            get
            {
                var result = 0M;

                foreach (var current in this)
                {
                    result += current.ImportoMoraRimanente;
                }

                return result;
            }
        }

        public decimal ImportoResiduoInteressiLegale
        {
            get
            {
                var result = 0M;

                foreach (var current in this)
                {
                    result += current.ImportoInteressiLegaleRimanente;
                }

                return result;
            }
        }
    }
}
