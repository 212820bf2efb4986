/*
 * Holds decoded invoice data: one Fornitore and the Fattura list, both created empty, plus the Xml
 * text.
 */
using System.Xml;
using System.Collections.Generic;

namespace TormeRa.ImportExport.Import.Fatture
{
	public class DecodificaFatture
	{
		public DecodificaFatture()
		{
			Fornitore = new Fornitore();
			Fatture = new List<Fattura>();
		}

		public Fornitore Fornitore { get; set; }
		public List<Fattura> Fatture { get; set; }
        public string Xml { get; set; }
    }
}
