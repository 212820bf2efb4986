/*
 * Holds a set of used groupings with their accounts and builds one text listing the grouping
 * descriptions, one per line.
 */
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Gestioni.PianoDeiConti;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.DataSources
{
	public class SuddivisioneRaggruppamenti
	{
		public SuddivisioneRaggruppamenti()
		{
			Raggruppamenti = new List<RaggruppamentoUtilizzato>();
			Conti = new List<Model.Gestioni.PianoDeiConti.Conto>();
		}

		public List<RaggruppamentoUtilizzato> Raggruppamenti { get; set; }
		public List<Model.Gestioni.PianoDeiConti.Conto> Conti { get; set; }

		public string Descrizione
		{
			get
			{
				// Aggregate with no seed throws on an empty sequence, so an empty list returns an
				// empty string instead.
				if (Raggruppamenti.Count == 0) { return ""; }

				// Sorted by type, then description: for example, A (type 1), C (type 1) and B
				// (type 2) give A, C, B, joined with CRLF.
				return
				   Raggruppamenti
					   .OrderBy(x => x.Tipo)
					   .ThenBy(x => x.Descrizione).Select(x => x.Descrizione).Aggregate((cur, next) => cur + "\r\n" + next);
			}
		}
	}
}
