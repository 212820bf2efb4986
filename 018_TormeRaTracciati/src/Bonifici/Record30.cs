/*
 * Maps one 120-character fixed-width line of type "30" to and from FileHelpers; the line holds a
 * progressive number, a recipient name and a tax code. Columns follow the order in which the
 * fields are declared, so reordering or resizing a field shifts every later one.
 */
using FileHelpers;
using TormeRa.Model;
using TormeRa.Common;

namespace TormeRa.Tracciati.Bonifici
{
    [FixedLengthRecord()]
    public class Record30
    {
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string TipoRecord;

        /// <summary>
        /// Padded with zeros on the left, so 42 becomes "0000042".
        /// </summary>
        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')]
        public int NumeroProgressivo;

        [FieldFixedLength(90)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Destinatario;

        [FieldFixedLength(16)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CodiceFiscale;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Filler117To120;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler1 = "";

        public Record30()
        {
            TipoRecord = "30";
        }
    }
}
