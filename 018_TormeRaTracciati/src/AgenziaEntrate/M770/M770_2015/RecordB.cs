/*
 * Describes one fixed-width text line of 1898 characters as a FileHelpers record. Each public
 * field is one column, taken in declaration order. Its width comes from FieldFixedLength and its
 * padding from FieldAlign. A FileHelpers engine built on this type writes an instance out as a
 * line or reads a line back into an instance. The line starts with the constant "B" and ends with
 * the constant "A". Readonly fields hold fixed content that callers cannot change, so a caller
 * fills only the writable fields before handing the object to the engine.
 */
using System;

using FileHelpers;

namespace TormeRa.Tracciati.AgenziaEntrate.M770.M770_2015
{
	/// <summary>
	/// ExactLength makes the engine expect lines whose length equals the sum of the widths below.
	/// Adding, removing or resizing any field shifts every later column and changes that sum. A
	/// width change must therefore be balanced by a filler to keep the 1898 total and the positions
	/// the filler names record.
	/// </summary>
	[FixedLengthRecord (FixedMode.ExactLength)]
	public class RecordB
	{
		/// <summary>
		/// Column 1. Because the field is readonly, callers cannot change the record type, so every
		/// written line begins with "B".
		/// </summary>
		[FieldFixedLength(1)]
		public readonly string TipoRecord = "B";

		/// <summary>
		/// Columns 2-17, left-aligned and space-padded, so an 11-character code is followed by five
		/// spaces.
		/// </summary>
		[FieldFixedLength (16)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string CodiceFiscaleDichiarante = "";

		/// <summary>
		/// Columns 18-25. Right alignment with '0' pads the number on the left, so the default 1 is
		/// written as "00000001".
		/// </summary>
		[FieldFixedLength (8)]
		[FieldAlign(AlignMode.Right, '0')]
		public int ProgressivoModulo = 1;

		/// <summary>
		/// Columns 26-73 are reserved areas held empty, so they are written as spaces.
		/// </summary>
		[FieldFixedLength (3)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Utente26to28 = "";

		[FieldFixedLength(25)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler29to53 = "";

		[FieldFixedLength(20)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Utente54to73 = "";

		/// <summary>
		/// Columns 74-89. The default eleven zeros are left-aligned, so five spaces follow them in
		/// the line.
		/// </summary>
		[FieldFixedLength(16)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string IdentificativoProduttoreSoftware = "00000000000";

		/// <summary>
		/// Columns 90-94 are one-character boxes. With a width of one, left and right alignment
		/// give the same result: an empty value becomes "0". With the defaults these five columns
		/// read "10000".
		/// </summary>
		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string CbFlagConferma = "1";

		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Right, '0')]
		public string CbDichiarazioneCorrettiva = "0";

		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string CbDichiarazioneCorrettivaParziale = "0"; //Il campo riguarda le dichiarazioni presentate a partire dal periodo d’imposta 2014 (cfr. paragrafo 3.2) non si potrà effettuare una «correttiva parziale» per i casi che prevedono la «possibilità di presentazione di una Dichiarazione Correttiva» sottolineata nelle note alle pagine relative. In questo caso per correggere i dati del quadro ST occorre presentare una dichiarazione integrativa.

		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Right, '0')]
		public string CbDichiarazioneIntegrativa = "0";

		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Right, '0')]
		public string EventiEccezionali = "0"; //0 = Il dichiarante non è soggetto a eventi eccezionali, 1 = Il dichiarante è soggetto a eventi eccezionali

		/// <summary>
		/// Columns 95-198 hold surname, given name and name. Each is padded with spaces up to its
		/// width of 24, 20 or 60.
		/// </summary>
		[FieldFixedLength (24)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Cognome = "";

		[FieldFixedLength (20)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Nome = "";

		[FieldFixedLength (60)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Denominazione = "";

		/// <summary>
		/// Columns 199-211 are reserved and written as spaces.
		/// </summary>
		[FieldFixedLength (11)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler199to209 = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler210 = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler211 = "";

		/// <summary>
		/// Columns 212-383 hold the activity code, e-mail, phone, fax and birthplace, all as
		/// space-padded text.
		/// </summary>
		[FieldFixedLength (6)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string CodiceAttivita = "";

		[FieldFixedLength (100)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string IndirizzoEmail = "";

		[FieldFixedLength (12)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Telefono = "";

		[FieldFixedLength (12)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Fax = "";

		[FieldFixedLength (40)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string ComuneNascita = "";

		[FieldFixedLength (2)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string ProvinciaNascita = "";

		/// <summary>
		/// Columns 384-391. The converter is given the "ddMMyyyy" pattern, under which 5 March 1980
		/// reads "05031980". Left alignment with '0' pads whatever the converter produces to eight
		/// characters on the right.
		/// </summary>
		[FieldFixedLength(8)]
		[FieldAlign(AlignMode.Left, '0')]
		[FieldConverter(typeof(Converters.DateTimeOptionalConverter), "ddMMyyyy", "")]
		public DateTime? DataNascita; //Valido se record << DICHIARAZIONE DEL SOSTITUTO D’IMPOSTA>> - Data di nascita del dichiarante (se persona fisica)

		/// <summary>
		/// Column 392, followed by the residence block at 393-478.
		/// </summary>
		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Sesso = "";

		[FieldFixedLength (40)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Comune = "";

		[FieldFixedLength (2)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string SiglaProvincia = "";

		/// <summary>
		/// Columns 435-439. Right alignment with '0' pads on the left, so an empty value is written
		/// as "00000" and "123" as "00123".
		/// </summary>
		[FieldFixedLength (5)]
		[FieldAlign(AlignMode.Right, '0')]
		public string Cap = "";

		[FieldFixedLength (4)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string CodiceComune = "";

		[FieldFixedLength (35)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Indirizzo = "";

		/// <summary>
		/// Columns 479-486, with the same converter and padding as the birth date.
		/// </summary>
		[FieldFixedLength(8)]
		[FieldAlign(AlignMode.Left, '0')]
		[FieldConverter(typeof(Converters.DateTimeOptionalConverter), "ddMMyyyy", "")]
		public DateTime? DataVariazionePersonaFisica;

		/// <summary>
		/// Columns 487-488 are zero-padded on the left: "" becomes "00" and "5" becomes "05".
		/// </summary>
		[FieldFixedLength (2)]
		[FieldAlign(AlignMode.Right, '0')]
		public string NaturaGiuridica = "";

		/// <summary>
		/// Columns 489-574 hold the registered-office block, with the same widths as the residence
		/// block (40, 2, 5, 4, 35).
		/// </summary>
		[FieldFixedLength (40)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string ComuneSedeLegale = "";

		[FieldFixedLength (2)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string SiglaProvinciaSedeLegale = "";

		[FieldFixedLength (5)]
		[FieldAlign(AlignMode.Right, '0')]
		public string CapSedeLegale = "";

		[FieldFixedLength (4)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string CodiceComuneSedeLegale = "";

		[FieldFixedLength (35)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string IndirizzoSedeLegale = "";

		/// <summary>
		/// Columns 575-580. Only month and year are stored: the "MMyyyy" pattern writes March 2014
		/// as "032014", in six characters instead of eight.
		/// </summary>
		[FieldFixedLength(6)]
		[FieldAlign(AlignMode.Left, '0')]
		[FieldConverter(typeof(Converters.DateTimeOptionalConverter), "MMyyyy", "")]
		public DateTime? DataVariazioneSedeLegale;

		/// <summary>
		/// Columns 581-672 hold the fiscal-domicile block, again 40+2+5+4+35, followed by a
		/// six-character month-year date.
		/// </summary>
		[FieldFixedLength (40)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string ComuneDomicilioFiscale = "";

		[FieldFixedLength (2)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string SiglaProvinciaDomicilioFiscale = "";

		[FieldFixedLength (5)]
		[FieldAlign(AlignMode.Right, '0')]
		public string CapDomicilioFiscale = "";

		[FieldFixedLength (4)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string CodiceComuneDomicilioFiscale = "";

		[FieldFixedLength (35)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string IndirizzoDomicilioFiscale = "";

		[FieldFixedLength(6)]
		[FieldAlign(AlignMode.Left, '0')]
		[FieldConverter(typeof(Converters.DateTimeOptionalConverter), "MMyyyy", "")]
		public DateTime? DataVariazioneDomicilioFiscale;

		/// <summary>
		/// Columns 673-674 and the code at 675-685 are zero-padded on the left. Empty values
		/// therefore come out as "0", "0" and eleven zeros.
		/// </summary>
		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Right, '0')]
		public string Stato = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Right, '0')]
		public string Situazione = "";

		[FieldFixedLength (11)]
		[FieldAlign(AlignMode.Right, '0')]
		public string CodiceFiscalediscastero = "";

		/// <summary>
		/// Columns 686-796 are reserved. All are written as spaces except 764 and 781, which are
		/// written as "0".
		/// </summary>
		[FieldFixedLength (24)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler686to709 = "";

		[FieldFixedLength (3)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler710to712 = "";

		[FieldFixedLength (24)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler713to736 = "";

		[FieldFixedLength (8)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler737to744 = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler745 = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler746 = "";

		[FieldFixedLength (16)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler747to762 = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler763 = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler764 = "0";

		[FieldFixedLength (16)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler765to780 = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler781 = "0";

		[FieldFixedLength (15)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler782to796 = "";

		/// <summary>
		/// Column 797 is zero-padded, so an empty value becomes "0". The six one-character boxes at
		/// 798-803 follow, each "0" unless set.
		/// </summary>
		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Right, '0')]
		public string RedazioneDellaDichiarazione = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string CbProspettoSS = "0";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string CbProspettoST = "0";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string CbProspettoSV = "0";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string CbProspettoSX = "0";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string CbProspettoSY = "0";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string Cb770Ordinario = "0";

		/// <summary>
		/// Columns 804-819, a space-padded code.
		/// </summary>
		[FieldFixedLength (16)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string CodiceFiscalePresentatario = "";

		/// <summary>
		/// Columns 820-824 are the partial counterparts of the boxes at 798-802, in the same order:
		/// SS, ST, SV, SX, SY.
		/// </summary>
		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string CbProspettoSSParziale = "0";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string CbProspettoSTParziale = "0";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string CbProspettoSVParziale = "0";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string CbProspettoSXParziale = "0";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string CbProspettoSYParziale = "0";

		/// <summary>
		/// Columns 825-843 hold a signature box, a 16-character code, a one-digit type and a second
		/// signature box.
		/// </summary>
		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string CbFirmaDelDichiarante = "0";

		[FieldFixedLength (16)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string CodiceFiscaleIncaricato = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Right, '0')]
		public string Soggetto = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string CbFirmaIncaricato = "0";

		/// <summary>
		/// Columns 844-915 hold four signer groups of 18 characters each: a 16-character code, a
		/// one-digit type that is zero-padded when empty, and a signature box. Group n starts at
		/// column 844 + 18×(n−1), so group 4 starts at 898.
		/// </summary>
		[FieldFixedLength (16)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string FirmaSoggetto_1_CodiceFiscale = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Right, '0')]
		public string FirmaSoggetto_1_Tipo = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string FirmaSoggetto_1_Firma = "0";

		[FieldFixedLength (16)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string FirmaSoggetto_2_CodiceFiscale = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Right, '0')]
		public string FirmaSoggetto_2_Tipo = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string FirmaSoggetto_2_Firma = "0";

		[FieldFixedLength (16)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string FirmaSoggetto_3_CodiceFiscale = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Right, '0')]
		public string FirmaSoggetto_3_Tipo = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string FirmaSoggetto_3_Firma = "0";

		[FieldFixedLength (16)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string FirmaSoggetto_4_CodiceFiscale = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Right, '0')]
		public string FirmaSoggetto_4_Tipo = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string FirmaSoggetto_4_Firma = "0";

		/// <summary>
		/// Columns 916-917. The defaults are empty, but the '0' padding writes them as "0".
		/// </summary>
		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string CasellaNonTrasmissioneProspettiST_SV_SX = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string CasellaAttestazione = "";

		/// <summary>
		/// Columns 918-933 hold two counts of eight digits each, zero-padded on the left. A count
		/// of 12 is written "00000012", and the default 0 is written "00000000".
		/// </summary>
		[FieldFixedLength(8)]
		[FieldAlign(AlignMode.Right, '0')]
		public int NrComunicazioniLavoroDipednente;

		[FieldFixedLength(8)]
		[FieldAlign(AlignMode.Right, '0')]
		public int NrComunicazioniLavoroAutonomo;

		/// <summary>
		/// Columns 934-956. The 17-digit identifier needs long, because int holds at most 10
		/// digits. The six-digit progressive number follows.
		/// </summary>
		[FieldFixedLength(17)]
		[FieldAlign(AlignMode.Right, '0')]
		public long NuovoInvioIdentificativo;

		[FieldFixedLength(6)]
		[FieldAlign(AlignMode.Right, '0')]
		public int NuovoInvioProgressivo;

		/// <summary>
		/// Columns 957-972 are the partial counterparts of the two counts at 918-933, in the same
		/// format.
		/// </summary>
		[FieldFixedLength(8)]
		[FieldAlign(AlignMode.Right, '0')]
		public int NrComunicazioniLavoroDipednenteParziale;

		[FieldFixedLength(8)]
		[FieldAlign(AlignMode.Right, '0')]
		public int NrComunicazioniLavoroAutonomoParziale;

		/// <summary>
		/// Columns 973-1179 are reserved and written as spaces.
		/// </summary>
		[FieldFixedLength (123)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler973to1095 = "";

		[FieldFixedLength (24)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1096to1119 = "";

		[FieldFixedLength (20)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1120to1139 = "";

		[FieldFixedLength (40)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1140to1179 = "";

		/// <summary>
		/// Columns 1180-1181. The field is readonly and never assigned, so it stays 0 and is
		/// written as "00".
		/// </summary>
		[FieldFixedLength(2)]
		[FieldAlign(AlignMode.Right, '0')]
		public readonly int CodiceSituazioniParticolari;

		/// <summary>
		/// Columns 1182-1395 are reserved. The ones padded with '0' (1186-1190 and 1310-1312) are
		/// written as zeros, and the rest as spaces.
		/// </summary>
		[FieldFixedLength (4)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1182to1185 = "";

		[FieldFixedLength (5)]
		[FieldAlign(AlignMode.Left, '0')]
		public readonly string Filler1186to1190 = "";

		[FieldFixedLength (15)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1191to1205 = "";

		[FieldFixedLength (35)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1206to1240 = "";

		[FieldFixedLength (10)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1241to1250 = "";

		[FieldFixedLength (35)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1251to1285 = "";

		[FieldFixedLength (24)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1286to1309 = "";

		[FieldFixedLength (3)]
		[FieldAlign(AlignMode.Right, '0')]
		public readonly string Filler1310to1312 = "";

		[FieldFixedLength (83)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1313to1395 = "";

		/// <summary>
		/// Columns 1396-1421 hold the signer's code, a two-digit role code zero-padded on the left,
		/// and the role date in "ddMMyyyy".
		/// </summary>
		[FieldFixedLength (16)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Firmatario_CodiceFiscale = "";

		[FieldFixedLength (2)]
		[FieldAlign(AlignMode.Right, '0')]
		public string Firmatario_CodiceCarica = "";

		[FieldFixedLength(8)]
		[FieldAlign(AlignMode.Left, '0')]
		[FieldConverter(typeof(Converters.DateTimeOptionalConverter), "ddMMyyyy", "")]
		public DateTime? Firmatario_DataCarica;

		/// <summary>
		/// Columns 1422-1492 are reserved and written as spaces.
		/// </summary>
		[FieldFixedLength (11)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1422to1432 = "";

		[FieldFixedLength (60)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1433to1492 = "";

		/// <summary>
		/// Columns 1493-1545 hold the signer's surname, name, sex and birth date. The birthplace
		/// follows at 1546-1587.
		/// </summary>
		[FieldFixedLength (24)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Firmatario_Cognome = "";

		[FieldFixedLength (20)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Firmatario_Nome = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Firmatario_Sesso = "";

		[FieldFixedLength(8)]
		[FieldAlign(AlignMode.Left, '0')]
		[FieldConverter(typeof(Converters.DateTimeOptionalConverter), "ddMMyyyy", "")]
		public DateTime? Firmatario_DataNascita;

		[FieldFixedLength (40)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Firmatario_ComuneNascita = "";

		[FieldFixedLength (2)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Firmatario_SiglaProvinciaNascita = "";

		/// <summary>
		/// Columns 1588-1590 are left-aligned with '0', so shorter values get zeros on the right:
		/// "" becomes "000" and "12" becomes "120".
		/// </summary>
		[FieldFixedLength (3)]
		[FieldAlign(AlignMode.Left, '0')]
		public string Firmatario_CodiceStatoEstero = "";

		/// <summary>
		/// Columns 1591-1685 hold the foreign address and phone, all space-padded.
		/// </summary>
		[FieldFixedLength (24)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Firmatario_StatoFederato = "";

		[FieldFixedLength (24)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Firmatario_LocalitaResidenza = "";

		[FieldFixedLength (35)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Firmatario_IndirizzoEstero = "";

		[FieldFixedLength (12)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Firmatario_Telefono = "";

		/// <summary>
		/// Columns 1686-1696 are zero-padded on the left like the code at 675-685. The date at
		/// 1697-1704 follows.
		/// </summary>
		[FieldFixedLength (11)]
		[FieldAlign(AlignMode.Right, '0')]
		public string Firmatario_CodiceFiscaleEnteDichiarante = "";

		[FieldFixedLength(8)]
		[FieldAlign(AlignMode.Left, '0')]
		[FieldConverter(typeof(Converters.DateTimeOptionalConverter), "ddMMyyyy", "")]
		public DateTime? Firmatario_DataAperturaFallimento;

		[FieldFixedLength (8)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1705to1712 = "";

		/// <summary>
		/// Column 1713. Unlike its neighbours this field is not readonly, so a caller can place a
		/// character here. Left as "" it is written as a space.
		/// </summary>
		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Filler1713 = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1714 = "";

		/// <summary>
		/// Columns 1715-1716 are boxes, followed by the 16-character code at 1717-1732.
		/// </summary>
		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string CbInvioTelematicoIntermediario = "0";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string CbRicezioneAvvisoTelematico = "0";

		[FieldFixedLength (16)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Intermediario_CodiceFiscale = "";

		/// <summary>
		/// Columns 1733-1737 are zero-padded on the left, so "42" is written "00042". Column 1738
		/// follows, defaulting to "2", then the date at 1739-1746 and a box at 1747.
		/// </summary>
		[FieldFixedLength (5)]
		[FieldAlign(AlignMode.Right, '0')]
		public string Intermediario_IscrizioneCAF = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Right, '0')]
		public string Intermediario_ImpegnoTrasmissione = "2";

		[FieldFixedLength(8)]
		[FieldAlign(AlignMode.Left, '0')]
		[FieldConverter(typeof(Converters.DateTimeOptionalConverter), "ddMMyyyy", "")]
		public DateTime? Intermediario_DataImpegno;

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string Intermediario_CbFirma = "0";

		/// <summary>
		/// Columns 1748-1791 hold the compliance block. The 11-character code at 1764-1774 is
		/// left-aligned with '0', so a shorter value gets zeros on the right rather than on the
		/// left as at 675-685.
		/// </summary>
		[FieldFixedLength (16)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Conformita_CodiceFiscaleRappresentanteCAF = "";

		[FieldFixedLength (11)]
		[FieldAlign(AlignMode.Left, '0')]
		public string Conformita_CodiceFiscaleCAF = "";

		[FieldFixedLength (16)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Conformita_CodiceFiscaleProfessionista = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, '0')]
		public string Conformita_CbFirma = "0";

		/// <summary>
		/// Columns 1792-1843 are reserved. Column 1809 is written as "0" and the rest as spaces.
		/// </summary>
		[FieldFixedLength (16)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1792to1807 = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1808 = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, '0')]
		public readonly string Filler1809 = "0";

		[FieldFixedLength (7)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1810to1816 = "";

		[FieldFixedLength (27)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1817to1843 = "";

		/// <summary>
		/// Columns 1844-1863 are held empty and written as 20 spaces.
		/// </summary>
		[FieldFixedLength (20)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string SpazioServizioTelematico = "";

		/// <summary>
		/// Columns 1864-1897 are reserved and written as spaces.
		/// </summary>
		[FieldFixedLength (7)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1864to1870 = "";

		[FieldFixedLength (3)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1871to1873 = "";

		[FieldFixedLength (3)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1874to1876 = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1877 = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1878 = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1879 = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1880 = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1881 = "";

		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1882 = "";

		[FieldFixedLength (15)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1883to1897 = "";

		/// <summary>
		/// Column 1898, the last, is readonly, so every line ends with "A". Any error in an earlier
		/// width shows here: if the sum drifts, "A" no longer lands at 1898.
		/// </summary>
		[FieldFixedLength (1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Terminatore = "A";

	}
}
