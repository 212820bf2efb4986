/*
 * Maps an 1898-character fixed-width line starting with B, whose positions come from field
 * declaration order and widths. Fields with initializers write those values unless the caller sets
 * others, and the readonly type letter, fillers and terminator cannot be reassigned by callers.
 */
using FileHelpers;
using TormeRa.Tracciati.Converters;
using System;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2024 {
  [FixedLengthRecord]
  public class RecordB {
    [FieldFixedLength(1)]
    public readonly String TipoRecord = "B";

    [FieldFixedLength(17), FieldAlign(AlignMode.Right, ' ')]
    public String ProtocolloTelematico = "";

    [FieldFixedLength(1)]
    public int TipologiaComunicazione;

    /// <summary>
    /// The ddMMyyyy pattern fills all 8 positions, for example 05031970; any shorter converter
    /// output is padded on the right with spaces.
    /// </summary>
    [FieldFixedLength(8), FieldAlign(AlignMode.Left, ' ')]
    [FieldConverter(typeof(DateTimeOptionalConverter), "ddMMyyyy", "")]
    public DateTime? AmministratorePFDataNascita;

    [FieldFixedLength(6)] //6 x FILLER
    public readonly String FillerDa20a25 = "";

    [FieldFixedLength(4)]
    public int AnnoRiferimento = 2023;

    [FieldFixedLength(1)]
    public String TipologiaSoggetto = "";

    [FieldFixedLength(16)]
    public String CodiceFiscaleSoggetto = "";

    [FieldFixedLength(24)]
    public String AmministratorePFCognome = "";

    [FieldFixedLength(20)]
    public String AmministratorePFNome = "";

    [FieldFixedLength(1)]
    public String AmministratorePFSesso = "";

    [FieldFixedLength(40)]
    public String AmministratorePFComuneNascita = "";

    [FieldFixedLength(2)]
    public String AmministratorePFProvinciaNascita = "";

    [FieldFixedLength(60)]
    public String AmministratorePGDenominazione = "";

    [FieldFixedLength(40)]
    public String AmministratorePGComuneDomicilioFiscale = "";

    [FieldFixedLength(2)]
    public String AmministratorePGProvinciaDomicilioFiscale = "";

    [FieldFixedLength(1)]
    public String FlagCondominioMinimo = "0";//0: Non relativo a singolo "Condominio minimo"; 1: Relativo a singolo "Condominio minimo"

    [FieldFixedLength(11)]
    public String CodiceFiscaleCondominio = "";

    /// <summary>
    /// Right alignment with '0' pads the counter, so 7 is written as 007; values above 999 need
    /// more than three positions.
    /// </summary>
    [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
    public int ProgressivoCondominioMinimo;

    [FieldFixedLength(4)]
    public String CodiceCatastaleCondominio = "";

    /// <summary>
    /// Starts at 263 because the preceding fields take 262 characters; 1635 more reach 1897,
    /// leaving the last position for the terminator.
    /// </summary>
    [FieldFixedLength(1635)]
    public readonly String FillerDa263a1897 = "";

    [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
    public readonly String Terminatore = "A";

  }
}
