/*
 * Maps an 1898-character line starting with Z that holds no data: filler from 2 to 1897, then the
 * terminator.
 */
using FileHelpers;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2024 {
  [FixedLengthRecord]
  public class RecordZ {

    [FieldFixedLength(1)]
    public readonly string TipoRecord = "Z";

    [FieldFixedLength(1896)]
    public readonly string FillerDa2a1897 = "";

    [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
    public readonly string Terminatore = "A";
  }
}
