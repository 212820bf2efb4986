/*
 * Maps an 1898-character fixed-width line starting with C, laid out by declaration order and width
 * like the other records of this set. Numeric and code fields aligned right with '0' are
 * zero-padded on the left, while fields without an alignment use the library default. Initial
 * values such as ProgressivoIntervento 1, NumeroUnita 1 and FlagUnitaImmobiliare A are written
 * unless the caller changes them.
 */
using FileHelpers;
using TormeRa.Tracciati.Converters;
using System;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2024 {
  [FixedLengthRecord]
  public class RecordC {

    [FieldFixedLength(1)]
    public readonly String TipoRecord = "C";

    [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
    public int ProgressivoEdificio;

    [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
    public int ProgressivoIntervento = 1;

    /// <summary>
    /// A code held as a string is still zero-padded, so 5 becomes 05.
    /// </summary>
    [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
    public String TipologiaIntervento = "";

    [FieldFixedLength(1), FieldAlign(AlignMode.Right, ' ')]
    public String Filler = "";

    [FieldFixedLength(1), FieldAlign(AlignMode.Right, ' ')]
    public String Superbonus = "";

    [FieldFixedLength(1)]
    public int ProsecuzioneIntervento = 1;

    /// <summary>
    /// Nine positions allow amounts up to 999999999; 1500 is written as 000001500.
    /// </summary>
    [FieldFixedLength(9), FieldAlign(AlignMode.Right, '0')]
    public int ImportoComplessivoBonifico;

    [FieldFixedLength(9), FieldAlign(AlignMode.Right, '0')]
    public int ImportoComplessivoAltro;

    [FieldFixedLength(1)]
    public string FlagUnitaImmobiliare = "A";

    /// <summary>
    /// Left alignment with '0' pads a shorter converter output on the right with zeros, unlike the
    /// space padding of the date in RecordB.
    /// </summary>
    [FieldFixedLength(8), FieldAlign(AlignMode.Left, '0')]
    [FieldConverter(typeof(DateTimeOptionalConverter), "ddMMyyyy", "")]
    public DateTime? DataDomandaAccatastamento;

    [FieldFixedLength(1)]
    public int SituazioniParticolari;

    [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
    public int NumeroUnita = 1;

    [FieldFixedLength(1)]
    public int DatiCatastaliPresenti = 1;

    [FieldFixedLength(9), FieldAlign(AlignMode.Right, '0')]
    public int ImportoSpeseUnita;

    [FieldFixedLength(20)]
    public String NumeroDomandaAccatastamento = "";

    [FieldFixedLength(2)]
    public String CodiceProvinciaDomandaAccatastamento = "";

    [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
    public String CodiceUnita = "";

    [FieldFixedLength(1)]
    public String TipologiaImmobile = "";

    [FieldFixedLength(4)]
    public String SezioneUrbana = "";

    [FieldFixedLength(5)]
    public String Foglio = "";

    [FieldFixedLength(5)]
    public String NumeroParticella = "";

    [FieldFixedLength(4)]
    public String EstensioneParticella = "";

    [FieldFixedLength(4)]
    public String Subalterno = "";

    [FieldFixedLength(16)]
    public String SoggettoCf = "";

    [FieldFixedLength(1)]
    public String SoggettoTipologia = "";

    [FieldFixedLength(9), FieldAlign(AlignMode.Right, '0')]
    public String ImportoSpesaSoggetto = "";

    [FieldFixedLength(1)]
    public String FlagPagamento = "";

    [FieldFixedLength(1)]
    public String CreditoCeduto = "";

    /// <summary>
    /// The fields before this take 131 characters, so the filler covers 132 to 1897 and the
    /// terminator sits at 1898.
    /// </summary>
    [FieldFixedLength(1766)]
    public String FillerDa132a1897 = "";
    [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
    public readonly String Terminatore = "A";

  }
}
