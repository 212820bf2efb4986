/*
 * Describes a 120-character fixed-width line of type "40" with an address, postal code, town and
 * province, and a 50-character branch text, laid out in declaration order.
 */
using FileHelpers;

namespace TormeRa.Tracciati.Bonifici
{
	[FixedLengthRecord(FixedMode.ExactLength)]
	public class Record40
	{
		[FieldFixedLength(2)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string TipoRecord;
		
		[FieldFixedLength(7)]
		[FieldAlign(AlignMode.Right, '0')]
		public int NumeroProgressivo;
		
		[FieldFixedLength(30)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Indirizzo;
		
		/// <summary>
		/// Zero-filled on the left, so "123" is written as "00123".
		/// </summary>
		[FieldFixedLength(5)]
		[FieldAlign(AlignMode.Right, '0')]
		public string Cap;
		
		[FieldFixedLength(25)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string ComuneProvincia;
		
		[FieldFixedLength(50)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Sportello;
		
		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1 = "";
		
		public Record40()
		{
			this.TipoRecord = "40";
		}
	}
}
