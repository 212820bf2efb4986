// Stand-in for DevExpress report data access and expressions: field paths on row objects (properties, dictionaries,
// data rows), value formatting ("{0:n2}" or "n2"), and the expression language as bindings use it: [Field.Path],
// [Parameters.X] or ?X, 'text', numbers, True/False/Null, + - and comparisons, and the functions FormatString, Iif,
// Concat, Trim, Upper, Lower, ToStr, IsNullOrEmpty, sumSum and sumCount (over the rows of the band's group or report).
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DevExpress.Docs.Native
{
    internal static class ReportText
    {
        public static List<object> ToList(object v)
        {
            if (v == null) return new List<object>();
            if (v is string) return new List<object> { v };
            if (v is IListSource ls) return ls.GetList().Cast<object>().ToList();
            if (v is IEnumerable e) return e.Cast<object>().ToList();
            return new List<object> { v };
        }

        /// <summary>Walks a dotted path; false when a name along it does not exist.</summary>
        public static bool Eval(object obj, string path, out object value)
        {
            value = obj;
            if (string.IsNullOrEmpty(path)) return true;
            foreach (string name in path.Split('.'))
            {
                if (value == null) return true;
                if (value is IDictionary d) { if (!d.Contains(name)) return false; value = d[name]; continue; }
                PropertyDescriptor p = TypeDescriptor.GetProperties(value).Find(name, false) ?? TypeDescriptor.GetProperties(value).Find(name, true);
                if (p != null) { value = p.GetValue(value); continue; }
                var field = value.GetType().GetField(name);
                if (field == null) { value = null; return false; }
                value = field.GetValue(value);
            }
            if (value is DBNull) value = null;
            return true;
        }

        public static string Format(object value, string format, string nullText)
        {
            if (value == null) return nullText ?? "";
            if (!string.IsNullOrEmpty(format))
                return format.Contains("{") ? string.Format(CultureInfo.CurrentCulture, format, value)
                    : value is IFormattable f ? f.ToString(format, CultureInfo.CurrentCulture) : value.ToString();
            return value is IFormattable g ? g.ToString(null, CultureInfo.CurrentCulture) : value.ToString();
        }

        public static string FromRtf(string rtf)
        {
            if (string.IsNullOrEmpty(rtf)) return "";
            var server = new DevExpress.XtraRichEdit.RichEditDocumentServer();
            if (rtf.TrimStart().StartsWith("{\\rtf")) server.RtfText = rtf; else server.Text = rtf;
            return server.Text;
        }

        public static readonly IComparer<object> Comparer = Comparer<object>.Create((a, b) =>
        {
            if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
            if (IsNumber(a) && IsNumber(b)) return Convert.ToDecimal(a).CompareTo(Convert.ToDecimal(b));
            if (a is IComparable c && a.GetType() == b.GetType()) return c.CompareTo(b);
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
        });

        public static bool IsNumber(object v) => v is int || v is long || v is short || v is byte || v is decimal || v is double || v is float || v is uint || v is ulong;

        public static bool Truthy(object v) => v is bool b ? b : v is string s ? s.Length > 0 : IsNumber(v) ? Convert.ToDecimal(v) != 0 : v != null;
    }

    internal sealed class ReportExpression
    {
        private static readonly Dictionary<string, Func<Scope, object>> Cache = new Dictionary<string, Func<Scope, object>>();
        private readonly string _s;
        private int _i;

        private ReportExpression(string s) { _s = s ?? ""; }

        public static Func<Scope, object> Compile(string expression)
        {
            lock (Cache)
            {
                if (!Cache.TryGetValue(expression ?? "", out var f))
                {
                    var p = new ReportExpression(expression);
                    f = p._s.Trim().Length == 0 ? (_ => null) : p.Comparison();
                    p.Ws();
                    if (p._i < p._s.Length) throw new FormatException($"Unexpected '{p._s.Substring(p._i)}' in expression '{expression}'.");
                    Cache[expression ?? ""] = f;
                }
                return f;
            }
        }

        private void Ws() { while (_i < _s.Length && char.IsWhiteSpace(_s[_i])) _i++; }
        private bool Eat(string token)
        {
            Ws();
            if (string.CompareOrdinal(_s, _i, token, 0, token.Length) != 0) return false;
            _i += token.Length;
            return true;
        }

        private Func<Scope, object> Comparison()
        {
            var left = Additive();
            // At most one comparison is read, and there are no And, Or, Not, * or / operators as
            // DevExpress expressions have. For [A] > 1 And [B] > 2, or [A] * 2, the rest of the
            // text is left unread, so Compile throws FormatException.
            foreach (string op in new[] { "==", "!=", "<>", "<=", ">=", "=", "<", ">" })
                if (Eat(op))
                {
                    var right = Additive();
                    return s =>
                    {
                        object a = left(s), b = right(s);
                        int c = ReportText.Comparer.Compare(a, b);
                        switch (op) { case "<": return c < 0; case ">": return c > 0; case "<=": return c <= 0; case ">=": return c >= 0; case "!=": case "<>": return c != 0; default: return c == 0; }
                    };
                }
            return left;
        }

        private Func<Scope, object> Additive()
        {
            var left = Primary();
            while (true)
            {
                if (Eat("+")) { var l = left; var r = Primary(); left = s => Add(l(s), r(s)); }
                else if (Eat("-")) { var l = left; var r = Primary(); left = s => Convert.ToDecimal(l(s) ?? 0) - Convert.ToDecimal(r(s) ?? 0); }
                else return left;
            }
        }

        private static object Add(object a, object b) =>
            ReportText.IsNumber(a) && ReportText.IsNumber(b) ? (object)(Convert.ToDecimal(a) + Convert.ToDecimal(b)) : ReportText.Format(a, null, null) + ReportText.Format(b, null, null);

        private Func<Scope, object> Primary()
        {
            Ws();
            if (_i >= _s.Length) throw new FormatException("Unexpected end of expression: " + _s);
            char c = _s[_i];
            if (c == '(') { _i++; var inner = Comparison(); Eat(")"); return inner; }
            if (c == '[')
            {
                int end = _s.IndexOf(']', _i);
                string path = _s.Substring(_i + 1, end - _i - 1);
                _i = end + 1;
                return s => ReportLayout.Resolve(s, path);
            }
            if (c == '?')
            {
                _i++;
                string name = Ident();
                return s => s?.Report?.Parameters[name]?.Value;
            }
            if (c == '\'')
            {
                var sb = new StringBuilder();
                for (_i++; _i < _s.Length; _i++)
                {
                    if (_s[_i] == '\'') { if (_i + 1 < _s.Length && _s[_i + 1] == '\'') { sb.Append('\''); _i++; continue; } _i++; break; }
                    sb.Append(_s[_i]);
                }
                string text = sb.ToString();
                return _ => text;
            }
            if (char.IsDigit(c))
            {
                int st = _i;
                while (_i < _s.Length && (char.IsDigit(_s[_i]) || _s[_i] == '.')) _i++;
                decimal n = decimal.Parse(_s.Substring(st, _i - st), CultureInfo.InvariantCulture);
                if (_i < _s.Length && "mMdDfF".IndexOf(_s[_i]) >= 0) _i++;
                return _ => n;
            }
            string id = Ident();
            switch (id.ToLowerInvariant())
            {
                case "true": return _ => true;
                case "false": return _ => false;
                case "null": return _ => null;
            }
            var args = new List<Func<Scope, object>>();
            if (Eat("("))
            {
                if (!Eat(")"))
                {
                    do args.Add(Comparison()); while (Eat(","));
                    Eat(")");
                }
            }
            return Function(id, args);
        }

        private string Ident()
        {
            int st = _i;
            while (_i < _s.Length && (char.IsLetterOrDigit(_s[_i]) || _s[_i] == '_')) _i++;
            if (st == _i) throw new FormatException($"Unexpected '{_s.Substring(_i)}' in expression '{_s}'.");
            return _s.Substring(st, _i - st);
        }

        private static Func<Scope, object> Function(string name, List<Func<Scope, object>> a)
        {
            switch (name.ToLowerInvariant())
            {
                case "formatstring": return s => string.Format(CultureInfo.CurrentCulture, Convert.ToString(a[0](s)), a.Skip(1).Select(f => f(s)).ToArray());
                case "iif":
                    return s =>
                    {
                        int k = 0;
                        for (; k + 1 < a.Count; k += 2) if (ReportText.Truthy(a[k](s))) return a[k + 1](s);
                        return k < a.Count ? a[k](s) : null;
                    };
                case "concat": return s => string.Concat(a.Select(f => ReportText.Format(f(s), null, null)));
                case "trim": return s => ReportText.Format(a[0](s), null, null).Trim();
                case "upper": return s => ReportText.Format(a[0](s), null, null).ToUpper();
                case "lower": return s => ReportText.Format(a[0](s), null, null).ToLower();
                case "tostr": return s => ReportText.Format(a[0](s), null, null);
                case "isnullorempty": return s => string.IsNullOrEmpty(ReportText.Format(a[0](s), null, null));
                case "sumsum": return s => Rows(s).Sum(r => Convert.ToDecimal(a[0](r) ?? 0));
                case "sumcount": return s => Rows(s).Count();
                // Only the functions in the cases above are recognised; any other name, including
                // functions DevExpress expressions do support such as Len or Substring, throws
                // NotSupportedException in this stub.
                default: throw new NotSupportedException($"Function {name} is not supported by the reporting stand-in.");
            }
        }

        /// <summary>A scope per row of the aggregate range (the group's or report's rows).</summary>
        private static IEnumerable<Scope> Rows(Scope s)
        {
            for (int i = s.AggStart; i < s.AggEnd && i < s.Rows.Count; i++)
                yield return new Scope { Parent = s.Parent, Owner = s.Owner, Report = s.Report, Member = s.Member, Rows = s.Rows, Row = s.Rows[i] };
        }
    }
}
