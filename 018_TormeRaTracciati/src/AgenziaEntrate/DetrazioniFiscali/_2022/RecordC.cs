/*
 * Defines the C record of the 2022 deduction file, one line for each intervention and property
 * unit. It holds the unit's cadastral data, the amounts spent and paid, and the data of the party
 * the expense is attributed to. FileHelpers pads each field to its width, so a record is written
 * as a single text line.
 */
using TormeRa.Tracciati.Converters;
using FileHelpers;
using System;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2022
{
    /// <summary>
    /// ExactLength requires the widths to add up exactly to 1898 characters, the same as the Y and
    /// Z records. Changing one width means adjusting the filler.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordC
    {
        [FieldFixedLength(1)]
        public readonly string TipoRecord = "C";

        /// <summary>
        /// Right alignment with zeros turns the default 1 into "001".
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public int ProgressivoIntervento = 1;

        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipologiaIntervento = "";

        [FieldFixedLength(1)]
        public string Superbonus110 = "";

        [FieldFixedLength(1)]
        public int ProsecuzioneIntervento = 1;

        [FieldFixedLength(1)]
        public int FlagIntervento18;

        [FieldFixedLength(1)]
        public string FlagUnitaImmobiliare = "A";

        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public int NumeroUnita = 1;

        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public int ProgressivoEdificio;

        [FieldFixedLength(1)]
        public int DatiCatastaliPresenti = 1;

        [FieldFixedLength(20)]
        public string NumeroDomandaAccatastamento = "";

        [FieldFixedLength(2)]
        public string CodiceProvinciaDomandaAccatastamento = "";

        /// <summary>
        /// Eight characters fit the ddMMyyyy pattern (two digits for the day, two for the month,
        /// four for the year). The optional converter receives "" as its second argument.
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Left, '0'), FieldConverter(typeof(DateTimeOptionalConverter), "ddMMyyyy", "")]
        public DateTime? DataDomandaAccatastamento;

        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string CodiceUnita = "";

        [FieldFixedLength(1)]
        public string TipologiaImmobile = "";

        [FieldFixedLength(1)]
        public int SituazioniParticolari;

        [FieldFixedLength(4)]
        public string SezioneUrbana = "";

        [FieldFixedLength(5)]
        public string Foglio = "";

        [FieldFixedLength(5)]
        public string NumeroParticella = "";

        [FieldFixedLength(4)]
        public string EstensioneParticella = "";

        [FieldFixedLength(4)]
        public string Subalterno = "";

        /// <summary>
        /// Integer amounts are padded on the left with zeros, so 1234 becomes "000001234". Values
        /// with more than nine digits do not fit the width.
        /// </summary>
        [FieldFixedLength(9), FieldAlign(AlignMode.Right, '0')]
        public int ImportoComplessivoBonifico;

        [FieldFixedLength(9), FieldAlign(AlignMode.Right, '0')]
        public int ImportoComplessivoAltro;

        [FieldFixedLength(9), FieldAlign(AlignMode.Right, '0')]
        public int ImportoSpeseUnita;

        [FieldFixedLength(16)]
        public string SoggettoCf = "";

        [FieldFixedLength(1)]
        public string SoggettoTipologia = "";

        /// <summary>
        /// Unlike the other amounts, this is a string, so it must already contain digits only;
        /// "1234" is padded to "000001234".
        /// </summary>
        [FieldFixedLength(9), FieldAlign(AlignMode.Right, '0')]
        public string ImportoSpesaSoggetto = "";       

        [FieldFixedLength(1)]
        public string FlagPagamento = "";

        [FieldFixedLength(1)]
        public string CreditoCeduto = "";

        /// <summary>
        /// Covers positions 132 to 1897, the 1766 characters after the credit-transfer flag.
        /// </summary>
        [FieldFixedLength(1766)]
        public string FillerDa132a1897 = "";

        /// <summary>
        /// Character 1898, the fixed end-of-record marker shared by the Y and Z records.
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public readonly string Terminatore = "A";

    }
}
