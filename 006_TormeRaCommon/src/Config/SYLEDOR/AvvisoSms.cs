/*
 * Holds bracketed placeholder tags and an SMS reminder template built from them.
 */
using System;

namespace TormeRa.Common.Config.SYLEDOR
{
  public static class AvvisoSms
  {
		//Tag disponibili modello avviso sms
		public static readonly String TAG_SOGG_TITOLO = "[Soggetto.Titolo]";
		public static readonly String TAG_SOGG_DENOMINAZIONE = "[Soggetto.Denominazione]";
		public static readonly String TAG_COND_DENOMINAZIONE = "[Condominio.Denominazione]";
		/// <summary>
		/// The two rate tags start with "[." and have no entity name before the dot, so they must
		/// be matched exactly as written.
		/// </summary>
		public static readonly String TAG_RATE_DATASCADENZA = "[.DataScadenza]";
		public static readonly String TAG_RATE_RESIDUO = "[.Residuo]";

		/// <summary>
		/// Static field initializers run in textual order. If this field moved above the tag
		/// fields, it would be built while they are still null, and the tags would drop out of the
		/// text. The tags appear verbatim, and lines are separated by CRLF.
		/// </summary>
		public static readonly String TESTO_SMS = TAG_SOGG_TITOLO + " " + TAG_SOGG_DENOMINAZIONE + "\r\n"
			+ "Relativamente al condominio " + TAG_COND_DENOMINAZIONE + "\r\n"
			+ "Vi ricordiamo che in data " + TAG_RATE_DATASCADENZA + "\r\n"
			+ "scade l'importo di " + TAG_RATE_RESIDUO;
	}
}
