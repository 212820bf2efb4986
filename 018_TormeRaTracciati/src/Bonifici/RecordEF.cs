/*
 * Describes the 120-character closing line of type "EF" of a transfer file. It holds sender and
 * receiver codes, the creation date, a file name, counts of orders and lines, and totals of
 * negative and positive amounts. Columns follow declaration order, so the fillers and constants
 * declared after NumeroRecord are what bring the line to 120 characters.
 */
using System;
using FileHelpers;
using TormeRa.Tracciati.Converters;

namespace TormeRa.Tracciati.Bonifici
{
	[FixedLengthRecord(FixedMode.ExactLength)]
	public class RecordEF
	{
		[FieldFixedLength(2)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string TipoRecord;
 
		[FieldFixedLength(5)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Mittente;
 
		[FieldFixedLength(5)]
		[FieldAlign(AlignMode.Right, '0')]
		public string Ricevente;

		/// <summary>
		/// Not nullable, unlike the dates in Record10, so a field left unset still holds the
		/// default DateTime value and is written as that value.
		/// </summary>
		[FieldFixedLength(6)]
		[FieldAlign(AlignMode.Left, '0')]
		[FieldConverter(ConverterKind.Date, "ddMMyy")]
		public DateTime DataCreazione;
 
		[FieldFixedLength(20)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string NomeSupporto;

		[FieldFixedLength(6)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Filler40To45;

		[FieldFixedLength(7)]
		[FieldAlign(AlignMode.Right, '0')]
		public int NumeroDisposizioni;

		/// <summary>
		/// Readonly and never assigned in the constructor, so a record built with the constructor
		/// carries 0 here.
		/// </summary>
		[FieldFixedLength(15)]
		[FieldAlign(AlignMode.Right, '0')]
		[FieldConverter(typeof(TwoDecimalConverter))]
		public readonly decimal  TotImportiNegativi;

		[FieldFixedLength(15)]
		[FieldAlign(AlignMode.Right, '0')]
		[FieldConverter(typeof(TwoDecimalConverter))]
		public decimal  TotImportiPositivi;

		[FieldFixedLength(7)]
		[FieldAlign(AlignMode.Right, '0')]
		public int NumeroRecord;

		[FieldFixedLength(6)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Filler115To120;


		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1 = "";
		
		[FieldFixedLength(23)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler90To112 = "";
		
		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string FlagPriorita = "";
		
		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string CodiceDivisa = "E";

		

		public RecordEF()
		{
			this.TipoRecord = "EF";
			this.CodiceDivisa = "E";
		}
	}
}
