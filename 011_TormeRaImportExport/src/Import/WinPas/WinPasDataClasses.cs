/*
 * Property-only carriers with no behaviour; they hold schedule rows, receipt headers and lines as
 * flat integer ids, dates and amounts, plus an amount tied to a model object.
 */
using System;

using TormeRa.Model.Gestioni.Intestatari;

namespace TormeRa.ImportExport.Import.WinPas {
	class WinPasRataPreventivo {
		public int IdImmobile { get; set; }
		public int IdGestione { get; set; }
		public int IdRata { get; set; }
		public string Anticipata { get; set; }
		public DateTime Scadenza { get; set; }
	}

	class WinPasIncassoTestata {
		public int IdImmobile { get; set; }
		public DateTime DataRegistrazione { get; set; }
		public int IdMovimento { get; set; }
		public int IdGestione { get; set; }
	}

	/// <summary>
	/// A line repeats its header's IdImmobile, IdMovimento and DataRegistrazione, so lines can be
	/// matched to a header by those values.
	/// </summary>
	class WinPasIncassoRiga {
		public int IdImmobile { get; set; }
		public int IdMovimento { get; set; }
		public DateTime DataRegistrazione { get; set; }
		public int IdMovimentoRiga { get; set; }
		public string Tipo { get; set; }
		public int IdUnitaImmobiliare { get; set; }
		public int IdDatiUnitaImmobiliare { get; set; }
		public string TipoUi { get; set; }
		public decimal Dare { get; set; }
		public decimal Avere { get; set; }
		public int IdRata { get; set; }
	}

	class WinPasRipartizioneVersamento {
		/// <summary>
		/// Unlike the other classes, this one holds a model object reference rather than an integer
		/// id.
		/// </summary>
		public IntestatarioUnitaImmobiliare Intestatario { get; set; }
		public int IdRata { get; set; }
		public decimal Importo { get; set; }
	}
}
