using System;
using TormeRa.Common.Extensions;
using System.Collections.Generic;

namespace TormeRa.ImportExport.Import.Fatture
{
    public class Fattura
    {
        /// <summary>
        /// Starts empty, never null.
        /// </summary>
        public List<Guid> IdInvii { get; set; } = new List<Guid>();

        #region Costruttori
        public Fattura()
        {
            SuddivisioneImporti = new List<SuddivisioneImporto>();
            NumeriDistinte = new List<int>();
        }

        #endregion

        #region Intestazione

        public string Denominazione { get; set; }
		public string CodiceFiscale { get; set; }
		public DateTime Data { get; set; }
		public DateTime? Scadenza { get; set; }
		public string Numero { get; set; }
		public string Serie { get; set; }

        #endregion

        #region Descrizioni Prestazione

        public string Descrizione { get; set; }
		/// <summary>
		/// Appends a line with CRLF between lines; blank lines are dropped, and no separator is put
		/// before the first one.
		/// </summary>
		public void AccodaDescrizione(string descrizioneRiga)
		{
			if (string.IsNullOrWhiteSpace(descrizioneRiga)) return;
			if (!string.IsNullOrWhiteSpace(Descrizione)) Descrizione += "\r\n";
			Descrizione += descrizioneRiga;
		}

		public decimal Imponibile { get; set; }
		public decimal Ritenute { get; set; }
		public decimal PercentualeRitenute { get; set; }
		public decimal CassaPrevidenziale { get; set; }
		public decimal SpeseConIva { get; set; }
		public decimal SpeseSenzaIva { get; set; }
		public decimal RimborsiConIva { get; set; }
		public decimal RimborsiSenzaIva { get; set; }

        /// <summary>
        /// Rimborsi assoggettati a iva e a ritenuta.
        /// </summary>
        public decimal RimborsiRitenuteConIva { get; set; }
        public decimal TotaleIva { get; set; }
        /// <summary>
        /// Campo 2.27 indica il totale importo lordo di tutte le prestazioni contenute in tutte le linee di dettaglio, ad esclusione degli sconti/maggiorazioni e degli altri dati gestionali.
        /// </summary>
        public decimal TotaleImportoLordo { get; set; }
		public decimal NettoAPagare { get; set; }

		public List<int> NumeriDistinte { get; set; }
		public List<SuddivisioneImporto> SuddivisioneImporti { get; set; }
        public bool AddebitoAutomatico { get; set; }

		public string NomeFile { get; set; }
		public DateTime? DataPagamento { get; set; }

		/// <summary>
		/// Valore del tag XML corrispondente al tag FatturaElettronicaBody/FatturaElettronicaBody che rappresenta il singolo documento.
		/// Utile per via dell'import dati relativo al magazzino.
		/// </summary>
		public string Xml { get; set; }
        public string XmlHeaderContent { get; set; }
        public string XmlBodyContent { get; set; }
        public string VersioneFattura { get; set; }

        public bool Regimeminimi { get; set; }

        /// <summary>
        /// Sum of the amounts, rounded to 2 decimals half away from zero, e.g. 100 + 22 + 0.005
        /// gives 122.01. Ritenute and PercentualeRitenute are not included.
        /// </summary>
        public decimal GetTotaleImportoLordo()
		{
			return (Imponibile + TotaleIva+RimborsiRitenuteConIva+RimborsiConIva + RimborsiSenzaIva + SpeseConIva + SpeseSenzaIva + CassaPrevidenziale).Round(2, MidpointRounding.AwayFromZero);
		}
		#endregion
	}
}
