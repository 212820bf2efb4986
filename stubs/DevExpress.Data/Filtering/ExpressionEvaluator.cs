// Stand-in for DevExpress.Data.Filtering.Helpers.ExpressionEvaluator: evaluates a criteria tree against an object,
// reading properties (and "A.B" paths, and collections for aggregates) by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace DevExpress.Data.Filtering.Helpers
{
    public class ExpressionEvaluator
    {
        readonly CriteriaOperator _criteria;
        public ExpressionEvaluator(CriteriaOperator criteria) { _criteria = criteria; }

        public object Evaluate(object target) => Eval(_criteria, target);

        /// <summary>True when the criteria is null or evaluates to true on the target.</summary>
        public bool Fit(object target) => ReferenceEquals(_criteria, null) || IsTrue(Eval(_criteria, target));

        public static object Evaluate(object target, CriteriaOperator criteria) => new ExpressionEvaluator(criteria).Evaluate(target);

        static bool IsTrue(object v) => v is bool b && b;

        static object Eval(CriteriaOperator op, object target)
        {
            switch (op)
            {
                case null: return null;
                case OperandProperty p: return GetPath(target, p.PropertyName);
                case OperandValue v: return v.Value;
                case GroupOperator g:
                    if (g.OperatorType == GroupOperatorType.And) { foreach (var o in g.Operands) if (!IsTrue(Eval(o, target))) return false; return true; }
                    foreach (var o in g.Operands) if (IsTrue(Eval(o, target))) return true;
                    return false;
                case UnaryOperator u:
                    var uv = Eval(u.Operand, target);
                    switch (u.OperatorType)
                    {
                        case UnaryOperatorType.Not: return uv == null ? (object)null : !IsTrue(uv);
                        case UnaryOperatorType.IsNull: return uv == null;
                        case UnaryOperatorType.Minus: return uv == null ? null : Arith(0, uv, BinaryOperatorType.Minus);
                        case UnaryOperatorType.BitwiseNot: return uv == null ? null : (object)~Convert.ToInt64(uv);
                        default: return uv;
                    }
                case BinaryOperator b: return Binary(Eval(b.LeftOperand, target), Eval(b.RightOperand, target), b.OperatorType);
                case InOperator i:
                    var left = Eval(i.LeftOperand, target);
                    return i.Operands.Any(o => Compare(left, Eval(o, target)) == 0);
                case BetweenOperator bt:
                    var t = Eval(bt.TestExpression, target);
                    return t != null && Compare(t, Eval(bt.BeginExpression, target)) >= 0 && Compare(t, Eval(bt.EndExpression, target)) <= 0;
                case AggregateOperand a: return Aggregate(a, target);
                case FunctionOperator f: return Function(f, target);
            }
            throw new NotSupportedException(op.GetType().Name);
        }

        /// <summary>Reads a property path; a null along the path gives null.</summary>
        public static object GetPath(object target, string path)
        {
            object current = target;
            // In this stub a path is split only on dots and each segment is read by reflection
            // from the current object. A "^" segment is looked up as an ordinary property name and
            // throws. DevExpress instead resolves "^" to the enclosing object inside an aggregate
            // condition.
            foreach (var part in path.Split('.'))
            {
                if (current == null) return null;
                if (part == "This" || part == "this") continue;
                var prop = FindProperty(current.GetType(), part);
                if (prop == null) throw new InvalidOperationException($"Property '{part}' not found on {current.GetType().FullName}");
                current = prop.GetValue(current, null);
            }
            return current;
        }

        static PropertyInfo FindProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var p = t.GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null && p.GetIndexParameters().Length == 0) return p;
            }
            return null;
        }

        static object Aggregate(AggregateOperand a, object target)
        {
            var coll = GetPath(target, a.CollectionProperty.PropertyName) as IEnumerable;
            var items = coll == null ? new List<object>() : coll.Cast<object>().ToList();
            if (!ReferenceEquals(a.Condition, null)) items = items.Where(x => IsTrue(Eval(a.Condition, x))).ToList();
            switch (a.AggregateType)
            {
                case Filtering.Aggregate.Exists: return items.Count > 0;
                case Filtering.Aggregate.Count: return items.Count;
                case Filtering.Aggregate.Single: return items.SingleOrDefault();
            }
            var values = items.Select(x => Eval(a.AggregatedExpression, x)).Where(v => v != null).ToList();
            if (values.Count == 0) return null;
            switch (a.AggregateType)
            {
                case Filtering.Aggregate.Sum: return values.Aggregate((x, y) => Arith(x, y, BinaryOperatorType.Plus));
                case Filtering.Aggregate.Avg:
                    var sum = values.Aggregate((x, y) => Arith(x, y, BinaryOperatorType.Plus));
                    return sum is decimal m ? (object)(m / values.Count) : Convert.ToDouble(sum) / values.Count;
                case Filtering.Aggregate.Min: return values.Aggregate((x, y) => Compare(x, y) <= 0 ? x : y);
                default: return values.Aggregate((x, y) => Compare(x, y) >= 0 ? x : y);
            }
        }

        static object Function(FunctionOperator f, object target)
        {
            var args = f.Operands;
            object A(int i) => Eval(args[i], target);
            var inv = CultureInfo.InvariantCulture;
            switch (f.OperatorType)
            {
                case FunctionOperatorType.Iif:
                    for (int i = 0; i + 1 < args.Count; i += 2) if (IsTrue(A(i))) return A(i + 1);
                    return args.Count % 2 == 1 ? A(args.Count - 1) : null;
                case FunctionOperatorType.IsNull:
                    if (args.Count == 1) return A(0) == null;
                    return A(0) ?? A(1);
                case FunctionOperatorType.IsNullOrEmpty: var s0 = A(0); return s0 == null || (s0 as string) == "";
                case FunctionOperatorType.ToStr: return Str(A(0));
                case FunctionOperatorType.Len: return Str(A(0))?.Length;
                case FunctionOperatorType.Trim: return Str(A(0))?.Trim();
                case FunctionOperatorType.Upper: return Str(A(0))?.ToUpperInvariant();
                case FunctionOperatorType.Lower: return Str(A(0))?.ToLowerInvariant();
                case FunctionOperatorType.Concat: return string.Concat(args.Select((x, i) => Str(A(i))));
                case FunctionOperatorType.Substring:
                    var sub = Str(A(0)); if (sub == null) return null;
                    int st = Convert.ToInt32(A(1));
                    return args.Count > 2 ? sub.Substring(st, Math.Min(Convert.ToInt32(A(2)), sub.Length - st)) : sub.Substring(st);
                case FunctionOperatorType.PadLeft:
                case FunctionOperatorType.PadRight:
                    var ps = Str(A(0)); if (ps == null) return null;
                    int w = Convert.ToInt32(A(1)); char ch = args.Count > 2 ? Str(A(2))[0] : ' ';
                    return f.OperatorType == FunctionOperatorType.PadLeft ? ps.PadLeft(w, ch) : ps.PadRight(w, ch);
                case FunctionOperatorType.StartsWith: return Str(A(0))?.StartsWith(Str(A(1)) ?? "") ?? false;
                case FunctionOperatorType.EndsWith: return Str(A(0))?.EndsWith(Str(A(1)) ?? "") ?? false;
                case FunctionOperatorType.Contains: return Str(A(0))?.Contains(Str(A(1)) ?? "") ?? false;
                case FunctionOperatorType.Abs:
                    var av = A(0);
                    return av == null ? null : Compare(av, 0) < 0 ? Arith(0, av, BinaryOperatorType.Minus) : av;
                case FunctionOperatorType.Round:
                    var rv = A(0); int dec = args.Count > 1 ? Convert.ToInt32(A(1)) : 0;
                    return rv is decimal rm ? (object)Math.Round(rm, dec, MidpointRounding.AwayFromZero) : rv == null ? null : (object)Math.Round(Convert.ToDouble(rv), dec, MidpointRounding.AwayFromZero);
                case FunctionOperatorType.Floor: var fv = A(0); return fv is decimal fm ? (object)Math.Floor(fm) : fv == null ? null : (object)Math.Floor(Convert.ToDouble(fv));
                case FunctionOperatorType.Ceiling: var cv = A(0); return cv is decimal cm ? (object)Math.Ceiling(cm) : cv == null ? null : (object)Math.Ceiling(Convert.ToDouble(cv));
                case FunctionOperatorType.Max: return Compare(A(0), A(1)) >= 0 ? A(0) : A(1);
                case FunctionOperatorType.Min: return Compare(A(0), A(1)) <= 0 ? A(0) : A(1);
                case FunctionOperatorType.Now: return DateTime.Now;
                case FunctionOperatorType.Today: return DateTime.Today;
                case FunctionOperatorType.GetYear: return (A(0) as DateTime?)?.Year;
                case FunctionOperatorType.GetMonth: return (A(0) as DateTime?)?.Month;
                case FunctionOperatorType.GetDay: return (A(0) as DateTime?)?.Day;
                case FunctionOperatorType.GetDate: return (A(0) as DateTime?)?.Date;
            }
            // Only the function types handled above are evaluated in this stub; any other, such as
            // Replace, AddDays or a registered custom function, throws NotSupportedException here,
            // whereas DevExpress evaluates them.
            throw new NotSupportedException("Criteria function " + (f.Name ?? f.OperatorType.ToString()));
        }

        static string Str(object v) => v == null ? null : v is IFormattable fo ? fo.ToString(null, CultureInfo.InvariantCulture) : v.ToString();

        static object Binary(object l, object r, BinaryOperatorType type)
        {
            switch (type)
            {
                case BinaryOperatorType.Equal: return Compare(l, r) == 0;
                case BinaryOperatorType.NotEqual: return Compare(l, r) != 0;
                case BinaryOperatorType.Greater: return l != null && r != null && Compare(l, r) > 0;
                case BinaryOperatorType.Less: return l != null && r != null && Compare(l, r) < 0;
                case BinaryOperatorType.GreaterOrEqual: return l != null && r != null && Compare(l, r) >= 0;
                case BinaryOperatorType.LessOrEqual: return l != null && r != null && Compare(l, r) <= 0;
                case BinaryOperatorType.Like:
                    if (l == null || r == null) return false;
                    var rx = "^" + Regex.Escape(Str(r)).Replace("%", ".*").Replace("_", ".") + "$";
                    return Regex.IsMatch(Str(l), rx, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            }
            if (l == null || r == null) return null;
            if (type == BinaryOperatorType.Plus && (l is string || r is string)) return Str(l) + Str(r);
            return Arith(l, r, type);
        }

        static bool IsNumeric(object v) => v is byte || v is sbyte || v is short || v is ushort || v is int || v is uint || v is long || v is ulong || v is float || v is double || v is decimal || v is Enum;

        public static object Arith(object l, object r, BinaryOperatorType type)
        {
            if (l is Enum) l = Convert.ToInt64(l); if (r is Enum) r = Convert.ToInt64(r);
            if (l is decimal || r is decimal)
            {
                decimal a = Convert.ToDecimal(l), b = Convert.ToDecimal(r);
                switch (type) { case BinaryOperatorType.Plus: return a + b; case BinaryOperatorType.Minus: return a - b; case BinaryOperatorType.Multiply: return a * b; case BinaryOperatorType.Divide: return a / b; case BinaryOperatorType.Modulo: return a % b; }
            }
            else if (l is double || r is double || l is float || r is float)
            {
                double a = Convert.ToDouble(l), b = Convert.ToDouble(r);
                switch (type) { case BinaryOperatorType.Plus: return a + b; case BinaryOperatorType.Minus: return a - b; case BinaryOperatorType.Multiply: return a * b; case BinaryOperatorType.Divide: return a / b; case BinaryOperatorType.Modulo: return a % b; }
            }
            else if (l is DateTime ld && r is TimeSpan rt) return type == BinaryOperatorType.Minus ? ld - rt : ld + rt;
            else if (l is DateTime ld2 && r is DateTime rd2 && type == BinaryOperatorType.Minus) return ld2 - rd2;
            else
            {
                long a = Convert.ToInt64(l), b = Convert.ToInt64(r); long res;
                switch (type)
                {
                    case BinaryOperatorType.Plus: res = a + b; break; case BinaryOperatorType.Minus: res = a - b; break;
                    case BinaryOperatorType.Multiply: res = a * b; break; case BinaryOperatorType.Divide: res = a / b; break;
                    case BinaryOperatorType.Modulo: res = a % b; break; case BinaryOperatorType.BitwiseAnd: res = a & b; break;
                    case BinaryOperatorType.BitwiseOr: res = a | b; break; default: res = a ^ b; break;
                }
                return (l is long || r is long || res > int.MaxValue || res < int.MinValue) ? (object)res : (int)res;
            }
            throw new NotSupportedException(type.ToString());
        }

        /// <summary>Compares two values with numeric promotion (enums as numbers); nulls sort first.</summary>
        public static int Compare(object l, object r)
        {
            if (l == null && r == null) return 0;
            if (l == null) return -1;
            if (r == null) return 1;
            if (l is bool lb && IsNumeric(r)) l = lb ? 1 : 0;
            if (r is bool rb && IsNumeric(l)) r = rb ? 1 : 0;
            if (IsNumeric(l) && IsNumeric(r))
            {
                if (l is Enum) l = Convert.ToInt64(l); if (r is Enum) r = Convert.ToInt64(r);
                if (l is double || l is float || r is double || r is float) return Convert.ToDouble(l).CompareTo(Convert.ToDouble(r));
                return Convert.ToDecimal(l).CompareTo(Convert.ToDecimal(r));
            }
            if (l is string ls && r is string rs) return string.Compare(ls, rs, StringComparison.Ordinal);
            if (l is char || r is char) return string.Compare(Str(l), Str(r), StringComparison.Ordinal);
            if (l.GetType() == r.GetType() && l is IComparable c) return c.CompareTo(r);
            if (l is Enum || r is Enum) return Convert.ToInt64(l).CompareTo(Convert.ToInt64(r));
            return Equals(l, r) ? 0 : 1;
        }
    }
}
