/*
 * Describes the fixed-width header record of a CIR20 supply, which FileHelpers writes as one line
 * of 1898 characters. Field widths, in declaration order, fix each position, and the alignment
 * attributes choose the pad character. Only TipoRecord, CodiceFiscaleFornitore and Utente530to629
 * can be changed; the other fields are readonly constants or empty fillers, so the two 4-character
 * fillers at 522-529 come out as zeros.
 */
using FileHelpers;
namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali.CIR_2021
{
    /// <summary>
    /// ExactLength makes FileHelpers reject, when reading, any line whose length is not exactly the
    /// sum of the field widths.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordA
    {
        #region "Campi Dati"
        /// <summary>
        /// Position 1; the widths below add up to 1898, so changing any width shifts every later
        /// column.
        /// </summary>
        [FieldFixedLength(1)]
        public string TipoRecord = "A";
        [FieldFixedLength(14)]
        public readonly string Filler2to15 = "";
        /// <summary>
        /// Positions 16-20.
        /// </summary>
        [FieldFixedLength(5)]
        public readonly string CodiceFornitura = "CIR20";
        /// <summary>
        /// Positions 21-22, right-aligned and padded with '0', so a one-digit value would get a
        /// leading zero.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public readonly string TipoFornitore = "10";
        /// <summary>
        /// Positions 23-38, left-aligned and padded with spaces.
        /// </summary>
        [FieldFixedLength(16)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CodiceFiscaleFornitore = "";
        /// <summary>
        /// filler da 39 a 521
        /// </summary>
        [FieldFixedLength(483)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler39to521 = "";
        /// <summary>
        /// filler da 522 a 525
        /// </summary>
        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Left, '0')]
        public readonly string Filler522to525 = "";
        /// <summary>
        /// filler da 526 a 529
        /// </summary>
        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Left, '0')]
        public readonly string Filler526to529 = "";
        /// <summary>
        /// dalla 530 alla 629
        /// </summary>
        [FieldFixedLength(100)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Utente530to629 = "";
        /// <summary>
        /// filler da 630 a 1697
        /// </summary>
        [FieldFixedLength(1068)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler630to1697 = "";
        [FieldFixedLength(200)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Riservato = "";
        /// <summary>
        /// Position 1898, the last character of the line.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Terminatore = "A";
        #endregion
    }
}
