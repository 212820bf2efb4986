/*
 * Pairs a TipoSezione with an IdExtra string list, which starts null.
 */
using System.Collections.Generic;

namespace TormeRa.Dto
{
    public class ArticoliUguali
    {
        public ArticoliUguali() { }

        public Common.Enums.TipoSezione Tipo { get; set; }
        public List<string> IdExtra { get; set; }
    }
}
