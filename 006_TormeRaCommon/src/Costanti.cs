/*
 * Defines three pairs of integer constants, each pair using 0 and 1. Because the grouping and
 * ordering pairs share the same numbers, an int alone does not show which pair it came from.
 */
using System;

namespace TormeRa.Common
{
  public static class Costanti
	{
    public const Int32 RAGGRUPPAMENTO_SOGGETTO = 0;
    public const Int32 RAGGRUPPAMENTO_UNITA = 1;

    public const Int32 ORDINAMENTO_SOGGETTO = 0;
    public const Int32 ORDINAMENTO_UNITA = 1;

    public const Int32 BOLLETTINIPOSTALI_NONUTILIZZATI = 0;
    public const Int32 BOLLETTINIPOSTALI_STAMPA = 1;
	}
}
