/*
 * Maps the 120-character fixed-width line of type "70". Only three fields can be set: the
 * progressive number, a one-character request flag and a 30-character unique code. Every other
 * field apart from the type code is readonly and empty, so it is written as blanks. The
 * constructor sets the type code, which always leads the line because FileHelpers writes the
 * fields in declaration order.
 */
using FileHelpers;
using TormeRa.Model;
using TormeRa.Common;

namespace TormeRa.Tracciati.Bonifici
{
    [FixedLengthRecord()]
    public class Record70
    {
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string TipoRecord;

        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')]
        public int NumeroProgressivo;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler1 = "";

        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler11To25 = "";

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string CampoNonDisponibile = "";

        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string QualificatoreFlusso = "";

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string CodiceMp = "";

        [FieldFixedLength(27)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler43To69 = "";

        /// <summary>
        /// This field and CodiceUnivoco fill columns 70 to 100. They sit between the blank run that
        /// ends at column 69 and the one that starts at column 101.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string FlagRichiesta = "";

        [FieldFixedLength(30)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CodiceUnivoco = "";

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler101To110 = "";

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string CinCoordinateBancarie = "";
        
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler112 = "";

        /// <summary>
        /// Occupies columns 113 to 120 and closes the line at exactly 120 characters.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string ChiaviDiControllo = "";

        public Record70()
        {
            TipoRecord = "70";
        }
    }
}
