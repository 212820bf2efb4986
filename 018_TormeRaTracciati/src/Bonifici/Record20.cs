/*
 * Describes a 120-character fixed-width line of type "20" with the company name, address, locality
 * and tax code as space-padded text columns.
 */
using FileHelpers;

namespace TormeRa.Tracciati.Bonifici
{
	[FixedLengthRecord(FixedMode.ExactLength)]
	public class Record20
	{
		[FieldFixedLength(2)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string TipoRecord;
		
		[FieldFixedLength(7)]
		[FieldAlign(AlignMode.Right, '0')]
		public int NumeroProgressivo;

		[FieldFixedLength(30)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string DenominazioneAzienda;
		
		[FieldFixedLength(30)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Indirizzo;

		[FieldFixedLength(30)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Localita;

		[FieldFixedLength(16)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string CodiceFiscale;
		
		/// <summary>
		/// Unlike Filler1, this filler is writable and has no initializer, so the caller decides
		/// what fills its four columns.
		/// </summary>
		[FieldFixedLength(4)]
		[FieldAlign(AlignMode.Left, ' ')]
		public string Filler17To120;


		[FieldFixedLength(1)]
		[FieldAlign(AlignMode.Left, ' ')]
		public readonly string Filler1 = "";

		
		
		public Record20()
		{
			this.TipoRecord = "20";
		}
	}
}
