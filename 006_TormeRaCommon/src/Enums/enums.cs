/*
 * Defines the shared enumerations. Many members carry a Description attribute with display text,
 * and some add ShortDescription or XmlDescription from this library's attributes. A few enums are
 * bit flags. Values are given explicitly and several enums skip numbers, so conversions to and
 * from int must use these exact values, not positions. DetrazioniFiscaliSuperbonusFattura also
 * carries a percentage attribute on each member.
 */
using System;
using System.ComponentModel;

using TormeRa.Common.Attributes;

namespace TormeRa.Common.Enums
{
	//
	// Utilizzato in alcune classi, impedisci di modificare il Testo (Label)
	public enum StatoGenerico
	{
		Nessuno = 0,
		Ok = 1,
		Attenzione = 2,
		Errore = 3,
    Speciale = 4
  }

	/// <summary>
	/// Only 0 and 1 are named; casting any other int gives an unnamed value.
	/// </summary>
	public enum StatiSiNo
	{
		NonInviato = 0,
		Inviato = 1,
	}

	public enum LivelloArchiviazioneEnum
	{
		/// <summary>
		/// The Description text differs from the member name ("DB" shows as "DatabaseStorage").
		/// Numbering starts at 1, so the default value 0 matches no member.
		/// </summary>
		[Description("DatabaseStorage")]
		DB = 1,
		[Description("AzureBlobStorage")]
		BLOB = 2
	}

	public enum CreationOrigin
	{
		/// <summary>
		/// Description lookups and ToString give different text here, for example the ELRATIA
		/// member shows as "TormeRa".
		/// </summary>
		[Description("-")]
		Unknown = 0,
		[Description("App")]
		App = 1,
		[Description("TormeRa")]
		ELRATIA = 2
	}

	public enum ModalitaGenerica
	{
		[Description("Soggetto")]
		Soggetto = 0,
		[Description("Unita Immobiliare")]
		Unita = 1
	}

	public enum ModalitaCopiaComunicazioni
	{
		[Description("Nascosta (Ccn)")]
		Ccn = 0,
		[Description("Visibile (Cc)")]
		Cc = 1
	}

	public enum ExportFilenameFattura
	{
		[Description("Anno e numero protocollo")]
		AnnoNumeroProtocollo = 0,
		[Description("Data e numero fattura con nome fornitore")]
		DataNumeroFatturaNomeFornitore = 1
	}

	public enum F24FatturazioneGrouping
	{
		[Description("Per singolo F24")]
		Singolo = 0,
		[Description("Per codice tributo nel F24")]
		CodiceTributo = 1,
		[Description("Per riga esclusi tributi e interessi")]
		RigaErario = 2
	}

	/// <summary>
	/// Each member is a single bit, so values combine, for example Posta | Email = 3.
	/// NessunaCorrispondenza is 0x100 = 256, leaving 0x10 to 0x80 unused. No member is 0, so an
	/// empty combination has no name.
	/// </summary>
	[Flags]
	public enum ModalitaComunicazioni
	{
		Posta = 0x01,
		Email = 0x02,
		Sms = 0x04,
		[Description("Consegna manuale")]
		ConsegnaManuale = 0x08,
		[Description("Nessuna corrispondenza")]
		NessunaCorrispondenza = 0x100
	}

	public enum MetodoSelezione
	{
		Soggetti = 0,
		Intestatari = 1
	}

	/// <summary>
	/// The values go 0, 1, 2, 4, 5 with no 3. This is not a flags enum, so 4 is not a bit and 5 is
	/// not Manuale plus Bonifico.
	/// </summary>
	public enum ModalitaPagamento
	{
		[Description("Manuale/Portiere")]
		Manuale = 0,
		[Description("Bollettino postale")]
		BollettinoPostale = 1,
		[Description("MAV")]
		Mav = 2,
		[Description("Bonifico")]
		Bonifico = 4,
    [Description("896")]
    Bollettino896 = 5
  }

	public enum ModalitaAccorpamentoRataMobypay
	{
		[Description("Non accorpato")]
		NonAccorpato = 0,
		[Description("Soggetto e data scadenza")]
		SoggettoData = 1,
		[Description("Soggetto")]
		Soggetto = 2
	}

	// C'e' un convertitore StatoPagamentoRataConverter che genera le descrizioni nella
	// grid per soggetto, va di pari passo con il DisplayConverter cioe' va aggiornato
	// di pari passo con i valori della enum.
	public enum StatoPagamentoRata
	{
		[Description("PAGATA")]
		Pagata = 0,
		[Description("DA PAGARE")]
		DaPagare = 1,
		[Description("SCADUTA")]
		Scaduta = 2,
		[Description("IN SCADENZA")]
		InScadenza = 3,
		[Description("DA UTILIZZARE PER INTERO")]
		CreditoDisponibile = 4,
		[Description("PARZIALMENTE UTILIZZATE")]
		CreditoDisponibileParziale = 5,
		[Description("TOTALMENTE UTILIZZATE")]
		CreditoFinito = 6
	}

	/// <summary>
	/// Fax, Skype and Altro have no ShortDescription, so a short-text lookup finds no attribute for
	/// those three.
	/// </summary>
	public enum TipoContatto
	{
		[Description("Telefono Fisso")]
		[ShortDescription("Tel.")]
		Telefono = 0,
		[Description("Telefono Cellulare")]
		[ShortDescription("Cell.")]
		Cellulare = 1,
		[Description("Fax")]
		Fax = 2,
		[Description("Email")]
		[ShortDescription("Email")]
		Email = 3,
		[Description("Web")]
		[ShortDescription("Web")]
		Web = 4,
		[Description("Skype")]
		Skype = 5,
		[Description("Altro")]
		Altro = 6,
    [Description("Email (PEC)")]
    [ShortDescription("PEC")]
    EmailPec = 7
  }

  public enum TipoIndirizzoEmail
  {
		//  Solo a fini descrittivi
    Normale = 0,
    Pec = 1
  }

		// Valori Bit/Flag
	[Flags]
	public enum AbilitazioniIndirizzoEmail
	{
		/// <summary>
		/// Only bit 1 is defined. Any added member needs its own bit (2, 4, ...) to keep
		/// combinations decodable.
		/// </summary>
		Comunicazioni = 1
	}

	public enum TipoReport
	{
		Normale = 0,
		Lettera = 1
	}

  public enum TipoFatturazione
	{
		/// <summary>
		/// The zero member is named with a single underscore and displays as "-".
		/// </summary>
		[Description("-")]
    _ = 0,
    [Description("Da fatturare")]
    Da_Fatturare = 1,
    [Description("Inviato a CHA")]
    Inviato_A_CHA = 2,
    [Description("Fatturato")]
    Fatturato = 3
}
	public enum StatoFatturazioneDetrazioniFiscali
	{
		[Description("-")]
		Nessuno = 0,
		[Description("Fatturato parzialmente")]
		Parziale = 1,
		[Description("Fatturato interamente")]
		Totale = 2
	}

	public enum TipoFornitore
	{
    [Description("")]
		Nessuno = 0,
		[Description("Portiere")]
		Portiere = 1
	}

  /// <summary>
  /// The numbers rise from Nessuna 0 to Alta 3, so numeric comparisons follow this order.
  /// </summary>
  public enum LivelloPriorita
  {
    Nessuna = 0,
    Normale = 1,
    Media = 2,
    Alta = 3
  }

  public enum TipoIntervalloGiorni
  {
    /// <summary>
    /// Valore di default: 15 giorni prima e 15 giorni dopo a dataInizio
    /// </summary>
    Intorno = 0,
    /// <summary>
    /// 30 giorni precedenti a dataInizio
    /// </summary>
    Precedenti = 1,
    /// <summary>
    /// 30 giorni a partire da dataInizio
    /// </summary>
    Successivi = 2
  }

  /// <summary>
  /// XmlDescription and Description hold the same text for every member.
  /// </summary>
  public enum MessaggioEmailTipoOrigine
  {
    [Description("Mittente")]
    [XmlDescription("Mittente")]
    Mittente = 0,
    [Description("Destinatario")]
    [XmlDescription("Destinatario")]
    Destinatario = 1,
    [Description("CC")]
    [XmlDescription("CC")]
    CC = 2,
    [Description("CCN")]
    [XmlDescription("CCN")]
    CCN = 3
  }

  /// <summary>
  /// XmlDescription and Description hold the same text for every member.
  /// </summary>
  public enum MessaggioEmailEntityOrigine
  {
    [Description("Soggetto")]
    [XmlDescription("Soggetto")]
    Soggetto = 0,
    [Description("Fornitore")]
    [XmlDescription("Fornitore")]
    Fornitore = 1,
    [Description("Operatore")]
    [XmlDescription("Operatore")]
    Operatore = 2
  }

  public enum NotificheInterventiConfigurazione
  {
    [Description("Mail e Push")]
    MailPush = 0,
    [Description("Solo mail")]
    Mail = 1,
    [Description("Solo push")]
    Push = 2
  }

  public enum StatoPratica
  {
	  [Description("SBLOCCATA")]
    Sbloccata = 0,
	  [Description("BLOCCATA")]
    Bloccata = 1
  }

  public enum ModalitaInclusioneSollecito
  {
    [Description("Genera sempre")]
    SEMPRE = 0,
    [Description("Genera ma escludi solo la rata già sollecitata manualmente")]
    ESCLUDI_RATA_SINGOLA = 1,
    [Description("Non generare se una delle rate è già stata sollecitata manualmente")]
    ESCLUDI_SOGGETTO_INTERO = 2
  }

  public enum Nexi
  {
    [Description("nessuna azione")]
    Nulla = 0,
    [Description("inviato")]
    Inviato = 1,
    [Description("pagato")]
    Pagato = 2,
  }

  public enum SMSVettore
  {
    [Description("Nessuna voce selezionata")]
    NessunaVoce = 0,
    [Description("Documenti postali")]
    DocumentiPostali = 1
  }

  public enum SmtpSecurityModel
  {
    [Description("nessuna sicurezza")]
    NoSecurity = 0,
    [Description("utilizza SSL")]
    SSL = 1,
    [Description("utilizza TLS")]
    TLS = 2
  }

	/// <summary>
	/// RecTipoInserimento viene utilizzato in alcune classi per indicare
	/// la origine dei un record e non deve essere soggetto a modifica
	/// dalle interfacce utente.
	/// Impedisci di modificare il Label elementi presenti in RecTipoInserimento
	/// </summary>
	public enum ModalitaInserimento
	{		
		/// <summary>
		/// Automatica, dal Sistema
		/// </summary>
		[Description("Automatica")]
		Automatica = 0,

		/// <summary>
		/// Specificato dall'utente
		/// </summary>
		[Description("Conferma utente")]
		Manuale = 1
	}

	/// <summary>
	/// Description gives the display text, while XmlDescription gives a different code. For
	/// example, Prioritaria maps to "posta4" and Pec to "emailcert". The casing of the codes varies
	/// from member to member ("posta1" versus "SMS").
	/// </summary>
	public enum DpSpedizione
	{
    [Description("Posta4 (ex. Prioritaria)")]
    [XmlDescription("posta4")]
    Prioritaria = 0,
    [Description("Raccomandata A/R")]
    [XmlDescription("Raccomandata A/R")]
    RaccomandataAR = 1,
    [Description("Raccomandata")]
    [XmlDescription("Raccomandata")]
    Raccomandata = 2,
    [Description("Raccomandata 1")]
    [XmlDescription("Raccomandata 1")]
    RaccomandataUno = 3,
    [Description("Raccomandata 1 A/R")]
    [XmlDescription("Raccomandata 1 A/R")]
    RaccomandataUnoAR = 4,
		[Description("Email PEC")]
    [XmlDescription("emailcert")]
    Pec = 5,
		[Description("Posta1")]
    [XmlDescription("posta1")]
    Posta1 = 6,
		[Description("Fax")]
    [XmlDescription("fax")]
    Fax = 7,
		[Description("D1 - cassetta ordinario")]
    [XmlDescription("D1")]
    D1 = 8,
		[Description("D2 - cassetta espresso")]
    [XmlDescription("D2")]
    D2 = 9,
		[Description("Raccomandata Spid")]
    [XmlDescription("RS")]
    RS = 10,
		[Description("Raccomandata Spid AR")]
    [XmlDescription("ARS")]
    ARS = 11,
		[Description("Sms")]
    [XmlDescription("SMS")]
    Sms = 12,
		[Description("Email")]
    [XmlDescription("MAIL")]
    Email = 13
  }

  /// <summary>
  /// Values are 1, 2, 3 and there is no Flags attribute. Since 3 equals 1 | 2, these values cannot
  /// be combined as bits, and the default 0 is unnamed.
  /// </summary>
  public enum StatoSegnalanteIntervento
  {
    OK = 0x01,
    NORMALE = 0x02,
    NEGATIVO = 0x03
  }

  /// <summary>
  /// Aperto is 0, so an uninitialized value of this type reads as Aperto.
  /// </summary>
  public enum StatoConsuntivo
  {
    Aperto = 0x00,
    InAttesaApprovazione = 0x01,
    Confermato = 0x02
  }

  /// <summary>
  /// The display text is short: Sistemato shows "Si" and Sistemare shows "No".
  /// </summary>
  public enum StatoImportazione
  {
    [Description("-")]
    Nessuno = 0x00,
    [Description("Si")]
    Sistemato = 0x01,
    [Description("No")]
    Sistemare = 0x02,
    [Description("Da risistemare")]
    Risistemare = 0x03
  }

  /// <summary>
  /// Numbering starts at 1, so the default value 0 is not a named mode.
  /// </summary>
  public enum FatturazioneModalita
	{
		[Description("Percepiente")]
		Percepiente = 0x01,
		[Description("Millesimi")]
		Millesimi = 0x02
	}

	public enum TipoRicerca
	{
		[Description("Corrispondenza esatta di un singolo movimento")]
		Esatta = 0,
		[Description("Ricerca soluzione composta da 1 o più movimenti")]
		Soluzione = 1
	}

	/// <summary>
	/// The six members run from 1 to 6 in sequence, and 0 is unnamed.
	/// </summary>
	public enum TipoOrigineInterventoAttivita
	{
		[Description("ELRATIA")]
		ELRATIA = 0x01,
		[Description("CHC")]
		CHC = 0x02,
		[Description("APP")]
		APP = 0x03,
		[Description("Portale Condomini")]
		PORTALE_CONDOMINI = 0x04,
		[Description("Portale Interventi")]
		PORTALE_INTERVENTI = 0x05,
		[Description("Gecow")]
		GECOW = 0x06
	}

  /// <summary>
  /// The numbers have gaps (0, 1, 2, 5, 10, 11, 20); casts from int must use exactly these.
  /// </summary>
  public enum FolderType
  {
    NONE = 0,
    INBOX = 1,
    SPAM = 2,
    ARCHIVE = 5,
    SENT = 10,
    DRAFTS = 11,
    TRASH = 20
  }

  /// <summary>
  /// The enum number is not the percentage. Superbonus90 is 1 but carries 90, and Superbonus70 is 3
  /// but carries 70. The percentage must come from the attribute, and sorting by value does not
  /// sort by percent.
  /// </summary>
  public enum DetrazioniFiscaliSuperbonusFattura
  {
    [Description("No superbonus")]
    [DetrazioniFiscaliSuperbonusFatturaConfig(0)]
    NoSuperbonus = 0,
    [Description("90%")]
    [DetrazioniFiscaliSuperbonusFatturaConfig(90)]
    Superbonus90 = 1,
    [Description("110%")]
    [DetrazioniFiscaliSuperbonusFatturaConfig(110)]
    Superbonus110 = 2,
    [Description("70%")]
    [DetrazioniFiscaliSuperbonusFatturaConfig(70)]
    Superbonus70 = 3
  }

  /// <summary>
  /// Astenuto is 0, so a default vote value reads as abstained.
  /// </summary>
  public enum EsitoAssembleaVotazioneVoto
  {
    [Description("Astenuto")]
    Astenuto = 0x00,
    [Description("Approvato")]
    Approvato = 0x01,
    [Description("Non approvato")]
    NonApprovato = 0x02
  }

}
