/*
 * Holds file bytes, a file name and error messages; ListaErrori starts null.
 */
using System.Collections.Generic;

namespace TormeRa.Model.Pagamenti
{
    public class ZipPagamento
    {
        public byte[] FileStream { get; set; }

        public string FileName { get; set; }

        public List<string> ListaErrori { get; set; }
    }
}
