/*
 * Maps an 1898-character line starting with Y that carries one 9-position integer; the rest is
 * filler up to the terminator at position 1898.
 */
using FileHelpers;
using TormeRa.Tracciati.Converters;
using System;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2024 {
  [FixedLengthRecord]
  public class RecordY {
    [FieldFixedLength(1)]
    public readonly String TipoRecord = "Y";

    [FieldFixedLength(9)]
    public int NumeroRecordC;

    [FieldFixedLength(1887)]
    public readonly String FillerDa11a1897 = "";

    [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
    public readonly String Terminatore = "A";

  }
}
