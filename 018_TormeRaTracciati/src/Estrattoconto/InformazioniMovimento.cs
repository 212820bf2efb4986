/*
 * Maps the 120-character detail lines of type 63 that follow a transaction in a bank statement,
 * one FileHelpers fixed-length class per variant. All variants share the same 16-character head: a
 * blank, the type "63", a 7-digit progressive, a 3-digit transaction progressive and a 3-character
 * structure flag. They differ only in how positions 17-120 are split. Their defaults differ only
 * in that flag, so the flag is the part of the head that tells the layouts apart. Through
 * IInformazioneMovimento each variant exposes one trimmed text, taken from the field that holds
 * its meaning.
 */
using FileHelpers;
using TormeRa.Common.Extensions;

namespace TormeRa.Tracciati.Estrattoconto
{
    /// <summary>A detail line (type 63) attached to a transaction; its text joins the transaction description.</summary>
    public interface IInformazioneMovimento
    {
        /// <summary>
        /// Each implementation chooses its own source: the whole payload, the operation reference,
        /// the ordering party's description, the name, or the address joined with the locality.
        /// </summary>
        string DescrizioneInformazioneMovimento { get; }
    }

    /// <summary>
    /// Detail line of type 63 with no structure flag: free description. Laid out like InformazioniMovimentoZ3: 7+3+104+1+2+3 = 120.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public sealed class InformazioniMovimento : IInformazioneMovimento
    {
        /// <summary>
        /// Position 1, a single blank.
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Filler1 = "";

        /// <summary>
        /// Positions 2-3, "63" in every variant.
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string TipoRecord = "63";

        /// <summary>
        /// Positions 4-10, zero-padded to seven digits, so 12 is written "0000012".
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public int NumeroProgressivo;

        /// <summary>
        /// Positions 11-13, zero-padded to three digits.
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public int ProgressivoMovimento;

        /// <summary>
        /// Positions 14-16, blank in this variant, which is what separates it from the KKK, YYY,
        /// ZZ1 and ZZ2 layouts.
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Left, ' ')]
        public string FlagStruttura = "";

        /// <summary>
        /// Positions 17-120, the whole payload read as one description.
        /// </summary>
        [FieldFixedLength(104), FieldAlign(AlignMode.Left, ' ')]
        public string Descrizione;

        /// <summary>
        /// The padding of the 104-character field goes through SafeTrim before the text joins the
        /// transaction description.
        /// </summary>
        public string DescrizioneInformazioneMovimento => Descrizione.SafeTrim();
    }

    /// <summary>
    /// Detail line of type 63 with flag KKK: the unique reference of the operation. Laid out like InformazioniMovimentoZ3: 7+3+104+1+2+3 = 120.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public sealed class InformazioniMovimentoK : IInformazioneMovimento
    {
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Filler1 = "";

        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string TipoRecord = "63";

        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public int NumeroProgressivo;

        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public int ProgressivoMovimento;

        /// <summary>
        /// KKK at positions 14-16 marks this layout.
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Left, ' ')]
        public string FlagStruttura = "KKK";

        /// <summary>
        /// Positions 17-51; the 69 characters after it (52-120) are filler and play no part in the
        /// description.
        /// </summary>
        [FieldFixedLength(35), FieldAlign(AlignMode.Left, ' ')]
        public string IdentificativoOperazione;

        [FieldFixedLength(69), FieldAlign(AlignMode.Left, ' ')]
        public string Filler2;

        public string DescrizioneInformazioneMovimento => IdentificativoOperazione.SafeTrim();
    }

    /// <summary>
    /// Detail line of type 63 with flag YYY: the ordering party (tax code and description). Laid out like InformazioniMovimentoZ3: 7+3+104+1+2+3 = 120.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public sealed class InformazioniMovimentoY : IInformazioneMovimento
    {
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Filler1 = "";

        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string TipoRecord = "63";

        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public int NumeroProgressivo;

        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public int ProgressivoMovimento;

        [FieldFixedLength(3), FieldAlign(AlignMode.Left, ' ')]
        public string FlagStruttura = "YYY";

        /// <summary>
        /// Positions 17-32; the tax code stays out of the description, which comes only from
        /// DescrizioneOrdinante at 33-120.
        /// </summary>
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')]
        public string CodiceFiscaleOrdinante;

        [FieldFixedLength(88), FieldAlign(AlignMode.Left, ' ')]
        public string DescrizioneOrdinante;

        public string DescrizioneInformazioneMovimento => DescrizioneOrdinante.SafeTrim();
    }

    /// <summary>
    /// Detail line of type 63 with flag ZZ1: the ordering party's name. Laid out like InformazioniMovimentoZ3: 7+3+104+1+2+3 = 120.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public sealed class InformazioniMovimentoZ1 : IInformazioneMovimento
    {
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Filler1 = "";

        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string TipoRecord = "63";

        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public int NumeroProgressivo;

        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public int ProgressivoMovimento;

        [FieldFixedLength(3), FieldAlign(AlignMode.Left, ' ')]
        public string FlagStruttura = "ZZ1";

        /// <summary>
        /// Positions 17-66; the 54-character filler at 67-120 adds nothing to the description.
        /// </summary>
        [FieldFixedLength(50), FieldAlign(AlignMode.Left, ' ')]
        public string Ordinante;

        [FieldFixedLength(54), FieldAlign(AlignMode.Left, ' ')]
        public string Filler2;

        public string DescrizioneInformazioneMovimento => Ordinante.SafeTrim();
    }

    /// <summary>
    /// Detail line of type 63 with flag ZZ2: the ordering party's address. Laid out like InformazioniMovimentoZ3: 7+3+104+1+2+3 = 120.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public sealed class InformazioniMovimentoZ2 : IInformazioneMovimento
    {
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Filler1 = "";

        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string TipoRecord = "63";

        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public int NumeroProgressivo;

        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public int ProgressivoMovimento;

        [FieldFixedLength(3), FieldAlign(AlignMode.Left, ' ')]
        public string FlagStruttura = "ZZ2";

        /// <summary>
        /// Address at positions 17-66, locality at 67-120.
        /// </summary>
        [FieldFixedLength(50), FieldAlign(AlignMode.Left, ' ')]
        public string IndirizzoOrdinante;

        [FieldFixedLength(54), FieldAlign(AlignMode.Left, ' ')]
        public string LocalitaOrdinante;

        /// <summary>
        /// Address and locality are joined with one space and only the combined string is trimmed,
        /// so any padding kept at the end of the address stays between the two parts; an empty
        /// locality leaves just a trailing space for SafeTrim.
        /// </summary>
        public string DescrizioneInformazioneMovimento => string.Format("{0} {1}", IndirizzoOrdinante, LocalitaOrdinante).SafeTrim();
    }
}
