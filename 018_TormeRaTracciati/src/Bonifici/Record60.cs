/*
 * Describes a 120-character fixed-width line of type "60" whose content is a 90-character free
 * description followed by blank filler.
 */
using FileHelpers;

namespace TormeRa.Tracciati.Bonifici
{
	[FixedLengthRecord(FixedMode.ExactLength)]
	public class Record60
	{
		/// <summary>
		/// This field is not readonly here, so callers can overwrite the "60" that the constructor
		/// sets.
		/// </summary>
		[FieldFixedLength(2)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string TipoRecord;
		
		[FieldFixedLength(7)]
		[FieldAlign(AlignMode.Right, '0')]
		public int NumeroProgressivo;
		
		[FieldFixedLength(90)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Descrizione;

		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1 = "";
		
		[FieldFixedLength(20)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler101To120 = "";

		
		public Record60()
		{
			this.TipoRecord = "60";
		}
	}
}
