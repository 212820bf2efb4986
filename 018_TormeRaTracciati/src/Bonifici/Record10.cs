/*
 * Maps one 120-character fixed-width line of type "10" of a transfer file to fields through
 * FileHelpers attributes. FileHelpers reads and writes the fields in declaration order at their
 * declared widths, so moving or resizing a field shifts every later column and breaks the exact
 * 120-character length. The constructor sets the record type, and the field initializers supply
 * the constant columns.
 */
using System;
using FileHelpers;
using TormeRa.Tracciati.Converters;

namespace TormeRa.Tracciati.Bonifici
{
	[FixedLengthRecord(FixedMode.ExactLength)]
	public class Record10
	{
		[FieldFixedLength(2)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string TipoRecord;
		
		/// <summary>
		/// Right-aligned and zero-filled to seven digits, so 42 is written as "0000042".
		/// </summary>
		[FieldFixedLength(7)]
		[FieldAlign(AlignMode.Right, '0')]
		public int NumeroProgressivo;
		
		/// <summary>
		/// Six characters in day, month, two-digit-year order.
		/// </summary>
		[FieldFixedLength(6)]
		[FieldAlign(AlignMode.Left, '0')]
		[FieldConverter(ConverterKind.Date, "ddMMyy")]
		public DateTime? DataEsecuzioneDisposizione;
		
		[FieldFixedLength(6)]
		[FieldAlign(AlignMode.Left, '0')]
		[FieldConverter(ConverterKind.Date, "ddMMyy")]
		public DateTime? DataValuta;
		
		[FieldFixedLength(13)]
		[FieldAlign(AlignMode.Right, '0')]
		[FieldConverter(typeof(TwoDecimalConverter))]
		public decimal  Importo;
		
		[FieldFixedLength(5)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string AbiOrdinante;
		
		[FieldFixedLength(5)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string CabOrdinante;
		
		[FieldFixedLength(12)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string ContoOrdinante;
		
		[FieldFixedLength(5)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string AbiDestinatario;
		
		[FieldFixedLength(5)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string CabDestinatario;
		
		[FieldFixedLength(12)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string ContoDestinatario;
		
		[FieldFixedLength(5)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string SiaOrdinante;
		
		/// <summary>
		/// Empty readonly strings are written as spaces at their full width, so this filler and the
		/// later empty ones only hold column positions.
		/// </summary>
		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1 = "";
		
		[FieldFixedLength(6)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler11To16 = "";
		
		/// <summary>
		/// Fixed values written on every line: "48000" here, "+" for Segno, "1" for
		/// ModalitaPagamento and "E" for CodiceDivisa.
		/// </summary>
		[FieldFixedLength(5)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Causale = "48000";
		
		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Segno = "+";
		
		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string TipoCodice = "";
		
		[FieldFixedLength(16)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string CodiceClienteBeneficiario = "";
		
		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Right, '0')]
		public readonly int ModalitaPagamento = 1;
		
		[FieldFixedLength(4)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler115To118 = "";
		
		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string FlagPriorita = "";
		
		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string CodiceDivisa = "E";

		

		/// <summary>
		/// TipoRecord has no initializer and gets "10" only here; the other three assignments
		/// repeat the values of their initializers.
		/// </summary>
		public Record10()
		{
			this.TipoRecord = "10";
			this.CodiceDivisa = "E";
			this.Segno = "+";
			this.ModalitaPagamento = 1;
		}
	}
}
