/*
 * Describes, through FileHelpers attributes, the fixed-length records of a 770 (2015) supply, each
 * exactly 1898 characters: header A, module records E, F, H and J, and trailer Z. Readonly fields
 * carry the constant parts (record type, supply code, fillers, terminator "A"), and the other
 * fields are the data a caller fills in before writing. The module records share one head:
 * declarant tax code, an 8-digit module number and 16-character blocks. After the head, Contenuto
 * collects non-positional fields appended as plain text. RecordH adds accodaTestoLungo, which
 * splits long values across several fields that share one key.
 */
using FileHelpers;

namespace TormeRa.Tracciati.AgenziaEntrate.M770.M770_2015
{
    /// <summary>
    /// Header record of the 770 (2015) file: 1+14+5+2+16+483+4+4+100+1068+200+1 = 1898
    /// characters, the same layout as the other Agenzia Entrate supplies.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordA
    {
        /// <summary>
        /// Record type at position 1; every record, whatever its type, also ends with "A" at
        /// position 1898 (Terminatore).
        /// </summary>
        [FieldFixedLength(1)] public readonly string TipoRecord = "A";
        [FieldFixedLength(14), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler2to15 = "";
        /// <summary>
        /// Constant supply code at positions 16-20, right after the 14-character filler at 2-15.
        /// </summary>
        [FieldFixedLength(5)] public readonly string CodiceFornitura = "77S15";
        /// <summary>
        /// Positions 21-22, padded with '0' on the left, so a one-character value "1" would be
        /// written "01"; the default is "10".
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')] public string TipoFornitore = "10";
        /// <summary>
        /// Supplier tax code at positions 23-38, padded with spaces on the right up to 16
        /// characters.
        /// </summary>
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string CodiceFiscaleFornitore = "";
        [FieldFixedLength(483), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler39to521 = "";
        /// <summary>Positions 522-525 and 526-529: both 0 when the supply is sent in one piece.</summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')] public int ProgressivoInvio;
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')] public int TotaleInvii;
        /// <summary>
        /// Positions 530-629, written as 100 spaces.
        /// </summary>
        [FieldFixedLength(100), FieldAlign(AlignMode.Left, ' ')] public readonly string Utente530to629 = "";
        [FieldFixedLength(1068), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler630to1697 = "";
        /// <summary>
        /// Positions 1698-1897, written as spaces, just before the terminator.
        /// </summary>
        [FieldFixedLength(200), FieldAlign(AlignMode.Left, ' ')] public readonly string Riservato = "";
        [FieldFixedLength(1)] public readonly string Terminatore = "A";
    }

    /// <summary>
    /// Quadro ST modules: positional head (1+16+8+3+25+20+16), 1800 characters of 24-character
    /// non-positional fields (Contenuto), filler and terminator: 1898 characters.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordE
    {
        /// <summary>
        /// E at position 1; RecordF and RecordJ repeat this layout position for position and differ
        /// only in this letter.
        /// </summary>
        [FieldFixedLength(1)] public readonly string TipoRecord = "E";
        /// <summary>
        /// Declarant tax code at positions 2-17, padded with spaces on the right.
        /// </summary>
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string CodiceFiscaleDichiarante = "";
        /// <summary>
        /// Module number at positions 18-25, zero-padded to eight digits, so the default 1 is
        /// written "00000001".
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')] public int ProgressivoModulo = 1;
        [FieldFixedLength(3), FieldAlign(AlignMode.Left, ' ')] public readonly string Utente26to28 = "";
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler29to53 = "";
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')] public readonly string Utente54to73 = "";
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public readonly string IdentificativoProduttoreSoftware = "";
        /// <summary>
        /// Positions 90-1889: callers append whole fields here as text, 1800 characters being room
        /// for 75 fields of 24 characters; any part left unused is padded with spaces on write.
        /// </summary>
        [FieldFixedLength(1800), FieldAlign(AlignMode.Left, ' ')] public string Contenuto = "";
        [FieldFixedLength(8), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler1890to1897 = "";
        [FieldFixedLength(1)] public readonly string Terminatore = "A";
    }

    /// <summary>
    /// Prospetto SX, laid out like RecordE.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordF
    {
        [FieldFixedLength(1)] public readonly string TipoRecord = "F";
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string CodiceFiscaleDichiarante = "";
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')] public int ProgressivoModulo = 1;
        [FieldFixedLength(3), FieldAlign(AlignMode.Left, ' ')] public readonly string Utente26to28 = "";
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler29to53 = "";
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')] public readonly string Utente54to73 = "";
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public readonly string IdentificativoProduttoreSoftware = "";
        /// <summary>
        /// Same span (90-1889) and use as RecordE.Contenuto.
        /// </summary>
        [FieldFixedLength(1800), FieldAlign(AlignMode.Left, ' ')] public string Contenuto = "";
        [FieldFixedLength(8), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler1890to1897 = "";
        [FieldFixedLength(1)] public readonly string Terminatore = "A";
    }

    /// <summary>
    /// One supplier (percipiente): like RecordE with the supplier's tax code at 26-41.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordH
    {
        [FieldFixedLength(1)] public readonly string TipoRecord = "H";
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string CodiceFiscaleDichiarante = "";
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')] public int ProgressivoModulo = 1;
        /// <summary>
        /// Supplier tax code at positions 26-41, in place of RecordE's 3-character user area and
        /// the first 13 characters of its filler; the 12 filler characters at 42-53 make up the
        /// difference, so the following fields keep their positions.
        /// </summary>
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string CodiceFiscalePercipiente = "";
        [FieldFixedLength(12), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler42to53 = "";
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')] public readonly string Utente54to73 = "";
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public readonly string IdentificativoProduttoreSoftware = "";
        [FieldFixedLength(1800), FieldAlign(AlignMode.Left, ' ')] public string Contenuto = "";
        [FieldFixedLength(8), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler1890to1897 = "";
        [FieldFixedLength(1)] public readonly string Terminatore = "A";

        /// <summary>
        /// Appends a text field that may be longer than 16 characters: the first 16 go under the
        /// key, the rest in further fields of the same key, each "+" and 15 characters. Blank text
        /// appends nothing.
        /// </summary>
        public void accodaTestoLungo(string chiave, string testo)
        {
            // Null, empty or whitespace-only text returns before anything is appended, so no empty
            // field is written under the key.
            if (string.IsNullOrWhiteSpace(testo)) return;
            // First field: the key plus the first 16 characters of the text, padded on the right
            // with spaces when shorter; with an 8-character key this gives one 24-character field.
            Contenuto += chiave + string.Format("{0,-16}", testo.Length > 16 ? testo.Substring(0, 16) : testo);
            // Example: a 40-character text yields characters 1-16 in the first field, then the
            // loop takes 17-31 and 32-40 (the last padded to 15), three fields in all; a text of
            // exactly 16 characters starts the loop with an empty remainder and adds nothing.
            for (var resto = testo.Length > 16 ? testo.Substring(16) : ""; resto.Length > 0; resto = resto.Length > 15 ? resto.Substring(15) : "")
            {
                // The "+" takes the first of the 16 value positions, so each continuation carries
                // only 15 characters and keeps the same width as the first field.
                Contenuto += chiave + "+" + string.Format("{0,-15}", resto.Length > 15 ? resto.Substring(0, 15) : resto);
            }
        }
    }

    /// <summary>
    /// Prospetto SS, laid out like RecordE.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordJ
    {
        /// <summary>
        /// Only this letter separates a J record from E and F; all other positions are identical.
        /// </summary>
        [FieldFixedLength(1)] public readonly string TipoRecord = "J";
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string CodiceFiscaleDichiarante = "";
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')] public int ProgressivoModulo = 1;
        [FieldFixedLength(3), FieldAlign(AlignMode.Left, ' ')] public readonly string Utente26to28 = "";
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler29to53 = "";
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')] public readonly string Utente54to73 = "";
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public readonly string IdentificativoProduttoreSoftware = "";
        /// <summary>
        /// Positions 90-1889, filled by the caller in the same way as RecordE.Contenuto.
        /// </summary>
        [FieldFixedLength(1800), FieldAlign(AlignMode.Left, ' ')] public string Contenuto = "";
        [FieldFixedLength(8), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler1890to1897 = "";
        [FieldFixedLength(1)] public readonly string Terminatore = "A";
    }

    /// <summary>Trailer with the record counts: 1+14+7*9+1819+1 = 1898.</summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordZ
    {
        /// <summary>
        /// Z closes the file; its counts start at position 16, after a 14-character filler.
        /// </summary>
        [FieldFixedLength(1)] public readonly string TipoRecord = "Z";
        [FieldFixedLength(14), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler2to15 = "";
        /// <summary>
        /// Each count has nine zero-padded digits, so 3 records are written "000000003"; B sits at
        /// 16-24, then D, E, F, G, H and J follow in consecutive nine-character slots ending at 78.
        /// </summary>
        [FieldFixedLength(9), FieldAlign(AlignMode.Right, '0')] public int NumRecordB;
        [FieldFixedLength(9), FieldAlign(AlignMode.Right, '0')] public int NumRecordD;
        [FieldFixedLength(9), FieldAlign(AlignMode.Right, '0')] public int NumRecordE;
        [FieldFixedLength(9), FieldAlign(AlignMode.Right, '0')] public int NumRecordF;
        [FieldFixedLength(9), FieldAlign(AlignMode.Right, '0')] public int NumRecordG;
        [FieldFixedLength(9), FieldAlign(AlignMode.Right, '0')] public int NumRecordH;
        [FieldFixedLength(9), FieldAlign(AlignMode.Right, '0')] public int NumRecordJ;
        /// <summary>
        /// Positions 79-1897, written as spaces before the terminator at 1898.
        /// </summary>
        [FieldFixedLength(1819), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler79to1897 = "";
        [FieldFixedLength(1)] public readonly string Terminatore = "A";
    }
}
