/*
 * Compares any values through their ToString text. Each text is split into alternating runs of
 * digits and non-digits, and the runs are compared pair by pair: digit runs by numeric size, other
 * runs by culture-aware case-insensitive text. For example, "a2" comes before "a10".
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace TormeRa.Common.Utils
{
    /// <summary>Orders texts with their digit runs compared as numbers ("2" before "10").</summary>
    public class NaturalSortComparer<T> : IComparer<T>
    {
        private static readonly Regex Parti = new Regex(@"\d+|\D+");
        private readonly bool _crescente;

        public NaturalSortComparer(bool crescente = true)
        {
            _crescente = crescente;
        }

        public int Compare(T x, T y)
        {
            // Null values compare as empty text; descending order negates the result.
            var r = Confronta(x?.ToString() ?? "", y?.ToString() ?? "");
            return _crescente ? r : -r;
        }

        private static int Confronta(string a, string b)
        {
            var pa = Parti.Matches(a);
            var pb = Parti.Matches(b);
            for (int i = 0; i < pa.Count && i < pb.Count; i++)
            {
                var sa = pa[i].Value;
                var sb = pb[i].Value;
                int r;
                if (char.IsDigit(sa[0]) && char.IsDigit(sb[0]))
                {
                    sa = sa.TrimStart('0');
                    sb = sb.TrimStart('0');
                    // Leading zeros are dropped, then the longer run is the larger, so "007"
                    // equals "7". Runs of any length compare this way without parsing or overflow.
                    r = sa.Length != sb.Length ? sa.Length.CompareTo(sb.Length) : string.CompareOrdinal(sa, sb);
                }
                else
                {
                    r = string.Compare(sa, sb, System.StringComparison.CurrentCultureIgnoreCase);
                }
                if (r != 0) return r;
            }
            // When all paired runs match, the text with fewer runs sorts first, so "a" comes
            // before "a1".
            return pa.Count.CompareTo(pb.Count);
        }
    }
}
