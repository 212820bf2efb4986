/*
 * Maps a 120-character fixed-width line of type "50" that carries a description; FileHelpers lays
 * out the columns in field order.
 */
using FileHelpers;
using TormeRa.Model;
using TormeRa.Common;

namespace TormeRa.Tracciati.Bonifici
{
    [FixedLengthRecord()]
    public class Record50
    {
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string TipoRecord;

        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')]
        public int NumeroProgressivo;

        [FieldFixedLength(90)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Descrizione;

        /// <summary>
        /// Empty fillers are padded with spaces to their width, so this field and the next end the
        /// line with 21 blanks in columns 100 to 120.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler1 = "";

        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler101To120 = "";

        public Record50()
        {
            TipoRecord = "50";
        }
    }
}
