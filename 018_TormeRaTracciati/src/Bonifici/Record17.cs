/*
 * Describes a 120-character fixed-width line of type "17" that holds the parts of an account code
 * as separate columns. The layout follows declaration order, as in the other records.
 */
using FileHelpers;

namespace TormeRa.Tracciati.Bonifici
{
	[FixedLengthRecord(FixedMode.ExactLength)]
	public class Record17
	{
		[FieldFixedLength(2)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string TipoRecord;
		
		[FieldFixedLength(7)]
		[FieldAlign(AlignMode.Right, '0')]
		public int NumeroProgressivo;

		[FieldFixedLength(2)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string CodicePaese;
	
		[FieldFixedLength(2)]
		[FieldAlign(AlignMode.Left, '0')]
		public string CheckDigit;

		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Cin;

		/// <summary>
		/// The bank codes and the account number are strings but are padded on the left with '0',
		/// so "123" is written as "00123".
		/// </summary>
		[FieldFixedLength(5)]
		[FieldAlign(AlignMode.Right, '0')]
		public string Abi;

		[FieldFixedLength(5)]
		[FieldAlign(AlignMode.Right, '0')]
		public string Cab;

		[FieldFixedLength(12)]
		[FieldAlign(AlignMode.Right, '0')]
		public string ContoCorrente;

		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1 = "";

		[FieldFixedLength(83)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler38To120 = "";
		
		
		public Record17()
		{
			this.TipoRecord = "17";
		}
	}
}
