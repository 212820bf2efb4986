using FileHelpers;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali.CIR_2022
{
    /// <summary>
    /// FileHelpers writes the fields in declaration order with these widths, 1898 characters in
    /// all, so changing a width or the order shifts every later position.
    /// </summary>
    [FixedLengthRecord()]
    public class RecordA
    {
        [FieldFixedLength(1)]
        public string TipoRecord = "A";

        [FieldFixedLength(14)]
        public readonly string Filler2to15 = "";

        /// <summary>
        /// Servizi a supporto dei sostituti d’imposta che prestano assistenza fiscale / Integrazione con processo AssCo
        /// </summary>
        [FieldFixedLength(5)]
        public readonly string CodiceFornitura = "CIR20";
        /// <summary>
        /// Utenze negli uffici delle Entrate (Validazioni e Presentazioni)
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public readonly string TipoFornitore = "10";

        /// <summary>
        /// Vale il Codice Fiscale del Sostituto che ha consegnato il Certificato Unico CU all’Utente delle Entrate.
        /// </summary>
        [FieldFixedLength(16)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CodiceFiscaleFornitore = "";

        /// <summary>
        /// The tax code ends at position 38, so this 483-character filler covers 39 to 521 (39 +
        /// 483 - 1).
        /// </summary>
        [FieldFixedLength(483)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler39to521 = "";

        //a cura dell'Agenzia delle Entrate
        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Left, '0')]
        public readonly string Filler522to525 = "";


        //ELIMINATO DALLO SPECIFICHE TECNICHE 2021

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Left, '0')]
        public readonly string Filler526to529 = "";

        /// <summary>
        /// Utenze esterne - Non verrá piú utilizzato
        /// </summary>
        [FieldFixedLength(100)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Utente530to629 = "";

        [FieldFixedLength(1068)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler630to1697 = "";

        /// <summary>
        /// Positions 1698 to 1897, directly after Filler630to1697.
        /// </summary>
        [FieldFixedLength(200)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Riservato = "";

        /// <summary>
        /// Position 1898, the last character of the record.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Terminatore = "A";



    }
}
