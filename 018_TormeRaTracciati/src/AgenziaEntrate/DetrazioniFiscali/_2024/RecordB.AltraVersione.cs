/*
 * Builds the B-type fixed-length record from values computed by the caller. The constructor
 * zero-fills the progressive number, stores the tax codes as given, and splits each amount into a
 * sign column plus a zero-padded magnitude. Fields it never assigns keep their initializer or stay
 * null. FileHelpers takes column order from declaration order, so moving a field moves its column.
 */
using System;
using FileHelpers;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2024
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordB
    {
        [FieldFixedLength(1)] public readonly string TipoRecord = "B";

        [FieldFixedLength(11)] public readonly string ProgressivoRecord;

        [FieldFixedLength(16)] public readonly string FillerDa13a28;

        [FieldFixedLength(16)] public readonly string CodiceFiscaleSoggettoCondominiale;

        [FieldFixedLength(16)] public readonly string FillerDa45a60;

        [FieldFixedLength(4)] public readonly string AnnoImposta;

        /// <summary>
        /// Three characters wide, but the constructor only ever stores "-" or a single space here.
        /// </summary>
        [FieldFixedLength(3)] public readonly string SegnoImportoSpeseSostenute = " ";

        [FieldFixedLength(15)] public readonly string ImportoSpeseSostenute;

        [FieldFixedLength(3)] public readonly string SegnoEccedenzaDetrazione;

        [FieldFixedLength(13)] public readonly string EccedenzaDetrazione;

        [FieldFixedLength(16)] public readonly string CodiceFiscaleDichiarante = " ";

        [FieldFixedLength(2)] public readonly string CodiceCaricaDichiarante = " ";

        [FieldFixedLength(16)] public readonly string CodiceFiscaleAmministratore;

        [FieldFixedLength(1798)] public readonly string FillerDa136a1933;

        [FieldFixedLength(16)] public readonly string CodiceFiscaleCssociazioneSportivaDilettantistica;

        [FieldFixedLength(16)] public readonly string CodiceFiscaleAssociazioneInPartecipazione;

        [FieldFixedLength(1)] public readonly string FillerDa977a1276;

        [FieldFixedLength(1)] public readonly string TipoIncaricoAmministratore;

        [FieldFixedLength(68)] public readonly string FillerDa1278a1345 = "";

        [FieldFixedLength(1)] [FieldAlign(AlignMode.Right, ' ')] public readonly string Terminatore = "B";

        public RecordB(
            string progressivoRecord,
            string codiceFiscaleCondominio,
            string codiceFiscaleAmministratore,
            int annoImposta,
            decimal importoSpetanzeAttuale,
            decimal eccedenzaDetrazione,
            string codiceFiscaleAssociazioneInPartecipazione,
            string codiceFiscaleAssociazioneSportivaDilettantistica,
            string tipoIncaricoAmministratore)
        {
            // Zero-fills on the left, so "42" becomes "00000000042". PadLeft never shortens, so a
            // value longer than 11 characters passes through unchanged.
            this.ProgressivoRecord = progressivoRecord.PadLeft(11, '0');
            // Tax codes are stored as passed, with no padding or length check.
            this.CodiceFiscaleSoggettoCondominiale = codiceFiscaleCondominio;
            this.CodiceFiscaleAmministratore = codiceFiscaleAmministratore;
            // The integer year becomes plain digits, e.g. 2024 gives "2024".
            this.AnnoImposta = annoImposta.ToString();
            // The decimal is narrowed to double before Common.ScriviImporto formats it. A leading
            // "-" moves to the sign column and is stripped from the digits, e.g. text "-1550"
            // gives sign "-" and amount "000000000001550".
            var sommaDecimaliSpesaSostenuta = Common.ScriviImporto((double)importoSpetanzeAttuale);
            this.SegnoImportoSpeseSostenute = sommaDecimaliSpesaSostenuta.StartsWith("-") ? "-" : " ";
            this.ImportoSpeseSostenute = sommaDecimaliSpesaSostenuta.Replace("-", "").PadLeft(15, '0');
            // The excess gets the same sign split, but its magnitude is padded to 13 characters
            // instead of 15.
            var sommaDecimaliEccedenza = Common.ScriviImporto((double)eccedenzaDetrazione);
            this.SegnoEccedenzaDetrazione = sommaDecimaliEccedenza.StartsWith("-") ? "-" : " ";
            this.EccedenzaDetrazione = sommaDecimaliEccedenza.Replace("-", "").PadLeft(13, '0');
            this.CodiceFiscaleAssociazioneInPartecipazione = codiceFiscaleAssociazioneInPartecipazione;
            this.CodiceFiscaleCssociazioneSportivaDilettantistica = codiceFiscaleAssociazioneSportivaDilettantistica;
            this.TipoIncaricoAmministratore = tipoIncaricoAmministratore;
        }
    }
}
