/*
 * Builds the Y-type fixed-length record, which carries only the progressive number, the subject's
 * tax code and two 16-character codes; every other column is a filler. The constructor applies the
 * same pad-and-cut and blanking rules to the tax code as the C record. It pads the group and
 * category codes with trailing spaces.
 */
using System;
using System.Linq;
using FileHelpers;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2024
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordY
    {
        [FieldFixedLength(1)] public readonly string TipoRecord = "Y";

        [FieldFixedLength(11)] public readonly string ProgressivoRecord;

        [FieldFixedLength(3)] public readonly string FillerDa13a15 = "";

        [FieldFixedLength(21)] public readonly string FillerDa16a36 = "";

        [FieldFixedLength(7)] public readonly string FillerDa37a43 = "";

        [FieldFixedLength(40)] public readonly string FillerDa44a83 = "";

        [FieldFixedLength(500)] public readonly string FillerDa84a583 = "";

        [FieldFixedLength(40)] public readonly string FillerDa584a623 = "";

        [FieldFixedLength(21)] public readonly string FillerDa624a644 = "";

        [FieldFixedLength(16)] public readonly string CodiceFiscaleSoggettoCond;

        [FieldFixedLength(16)] public readonly string Gruppo;

        [FieldFixedLength(7)] public readonly string FillerDa678a684;

        [FieldFixedLength(16)] public readonly string Categoria;

        [FieldFixedLength(932)] public readonly string FillerDa701a1632 = "";

        [FieldFixedLength(17)] public readonly string FillerDa1633a1649 = "";

        [FieldFixedLength(1632)] public readonly string FillerDa1650a3281 = "";

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, ' ')] public readonly string
            Terminatore = "Y";

        public RecordY(
            long progressivo,
            TormeRa.Model.DetrazioniFiscali.DTSoggetto dtsoggetto,
            string gruppo,
            string categoria)
        {
            // Zero-filled to 11 characters, e.g. 12 becomes "00000000012".
            this.ProgressivoRecord = progressivo.ToString().PadLeft(11, '0');

            this.CodiceFiscaleSoggettoCond =
                (dtsoggetto.CodiceFiscale + new String(' ', 16)).Substring(0, 16);

            /*se la partita iva è 0 oppure manca, il codice fiscale resta vuoto*/
            if (dtsoggetto.CodiceFiscale.All(char.IsDigit) && !Common.CodiceFiscaleValido(dtsoggetto.CodiceFiscale))
            {
                // Blanked only for an all-digit value that Common.CodiceFiscaleValido rejects; a
                // null CodiceFiscale throws inside All.
                CodiceFiscaleSoggettoCond = "".PadRight(16, ' ');
            }

            // Right-pads to 16, so "G1" gets 14 trailing spaces. A value over 16 characters makes
            // PadRight throw ArgumentOutOfRangeException, and a null value throws
            // NullReferenceException on Length.
            this.Gruppo = gruppo + "".PadRight(16 - gruppo.Length, ' ');
            this.Categoria = categoria + "".PadRight(16 - categoria.Length, ' ');
        }
    }
}
