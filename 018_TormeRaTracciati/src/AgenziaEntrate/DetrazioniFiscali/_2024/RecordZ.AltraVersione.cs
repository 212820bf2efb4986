/*
 * Builds the closing Z-type record of counters. The constructor writes each count as an 11-digit
 * zero-filled number and derives one further column from the others.
 */
using FileHelpers;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2024
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordZ
    {
        [FieldFixedLength(1)] public readonly string TipoRecord = "Z";

        [FieldFixedLength(11)] public readonly string TotaleRecord;

        [FieldFixedLength(11)] public readonly string TotaleRecordSoggetto;

        [FieldFixedLength(11)] public readonly string TotaleRecordSoggettoConfCredito;

        [FieldFixedLength(11)] public readonly string TotaleRecordSoggettoAltraTipologia;

        [FieldFixedLength(11)] public readonly string TotaleRecordSoggettoConfDetrazione;

        [FieldFixedLength(1474)] public readonly string FillerDa61a1534;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, ' ')] public readonly string
            Terminatore = "Z";

        public RecordZ(long totaleRecord,
            long totaleSoggetto,
            long totaleSoggettoConCessione,
            long totaleSoggettoAltraTipologia)
        {
            this.TotaleRecord = totaleRecord.ToString().PadLeft(11, '0');
            this.TotaleRecordSoggetto = totaleSoggetto.ToString().PadLeft(11, '0');
            this.TotaleRecordSoggettoConfCredito = totaleSoggettoConCessione.ToString().PadLeft(11, '0');
            this.TotaleRecordSoggettoAltraTipologia = totaleSoggettoAltraTipologia.ToString().PadLeft(11, '0');
            // Counts subjects that are neither with cession nor of the other type. For example, 10
            // subjects with 3 cessions and 2 of the other type give 5, written "00000000005".
            this.TotaleRecordSoggettoConfDetrazione = (totaleSoggetto - totaleSoggettoConCessione - totaleSoggettoAltraTipologia).ToString().PadLeft(11, '0');
        }
    }
}
