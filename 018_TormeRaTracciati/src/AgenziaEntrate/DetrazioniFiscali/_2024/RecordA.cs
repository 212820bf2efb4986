/*
 * Describes one fixed-width line of 1898 characters that FileHelpers reads or writes. Fields are
 * laid out in declaration order, so each width shifts every later field along. The line opens with
 * the type letter A and ends with the terminator A.
 */
using FileHelpers;
using System;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2024 {
  [FixedLengthRecord]
  public class RecordA {

    [FieldFixedLength(1)]
    public readonly String TipoRecord = "A";
    [FieldFixedLength(14)]
    public readonly String FillerDa2a15 = "";
    [FieldFixedLength(5)]
    public String CodiceIdentificativoFornitura = "SAC";

    [FieldFixedLength(2)]
    public String TipoFornitore = "10";

    [FieldFixedLength(16)]
    public String CodiceFiscaleFornitore = "";

    [FieldFixedLength(16)]
    public String CodiceFiscaleSoggettoObbligato = "";
    /// <summary>
    /// Filler names give 1-based inclusive positions: 55 to 151 is 97 characters, matching the
    /// width.
    /// </summary>
    [FieldFixedLength(97)]
    public readonly String FillerDa55a151 = "";

    [FieldFixedLength(16)]
    public String CodiceFiscaleIntermediarioTrasmissione = "";

    [FieldFixedLength(1)]
    public String ImpegnoFornituraTelematica = "";

    [FieldFixedLength(100)]
    public String IndirizzoEmail = "";

    [FieldFixedLength(1429)]
    public readonly String FillerDa269a1697 = "";
    [FieldFixedLength(200)]
    public readonly String SpazioServizioTelematico = "";

    [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
    public readonly String Terminatore = "A";

  }
}
