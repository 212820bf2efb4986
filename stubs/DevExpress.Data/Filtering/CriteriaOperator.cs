// Stand-in for DevExpress.Data.Filtering: the criteria language (operator tree, Parse, ToString) and a small
// evaluator of it over objects, written from the expressions this code writes (PersistentAlias attributes:
// Iif, IsNull, ToStr, PadLeft, Abs, comparisons, AND/OR/!, arithmetic, Collection[filter].Sum(x)/Count()).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DevExpress.Data.Filtering
{
    public enum BinaryOperatorType { Equal, NotEqual, Greater, Less, LessOrEqual, GreaterOrEqual, Plus, Minus, Multiply, Divide, Modulo, BitwiseAnd, BitwiseOr, BitwiseXor, Like }
    public enum GroupOperatorType { And, Or }
    public enum UnaryOperatorType { Not, Minus, Plus, IsNull, BitwiseNot }
    public enum Aggregate { Exists, Count, Max, Min, Avg, Sum, Single }
    /// <summary>
    /// This stub lists only the functions below, while DevExpress's FunctionOperatorType has many
    /// more (Replace, Sqr and Cos among them). ParseFunction turns any name missing here into a
    /// Custom function.
    /// </summary>
    public enum FunctionOperatorType
    {
        None, Iif, IsNull, IsNullOrEmpty, Trim, Len, Substring, Upper, Lower, Concat, PadLeft, PadRight, ToStr, Abs, Round,
        Floor, Ceiling, Max, Min, StartsWith, EndsWith, Contains, Now, Today, GetYear, GetMonth, GetDay, GetDate, Custom
    }

    public abstract class CriteriaOperator
    {
        public static CriteriaOperator Parse(string criteria, params object[] parameters)
        {
            if (string.IsNullOrWhiteSpace(criteria)) return null;
            return new CriteriaParser(criteria, parameters).ParseAll();
        }

        public static string ToString(CriteriaOperator criteria) => criteria?.ToString();

        public static CriteriaOperator And(params CriteriaOperator[] operands) => GroupOperator.Combine(GroupOperatorType.And, operands);
        public static CriteriaOperator Or(params CriteriaOperator[] operands) => GroupOperator.Combine(GroupOperatorType.Or, operands);

        public static bool operator true(CriteriaOperator c) => false;
        public static bool operator false(CriteriaOperator c) => false;
        public static CriteriaOperator operator &(CriteriaOperator a, CriteriaOperator b) => And(a, b);
        public static CriteriaOperator operator |(CriteriaOperator a, CriteriaOperator b) => Or(a, b);
        public static CriteriaOperator operator !(CriteriaOperator a) => new UnaryOperator(UnaryOperatorType.Not, a);

        internal abstract void Write(StringBuilder sb);
        public override string ToString() { var sb = new StringBuilder(); Write(sb); return sb.ToString(); }
        public override bool Equals(object obj) => obj is CriteriaOperator c && c.GetType() == GetType() && c.ToString() == ToString();
        public override int GetHashCode() => ToString().GetHashCode();
    }

    public class OperandProperty : CriteriaOperator
    {
        public OperandProperty() { }
        public OperandProperty(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; set; }
        internal override void Write(StringBuilder sb) => sb.Append('[').Append(PropertyName).Append(']');
    }

    public class OperandValue : CriteriaOperator
    {
        public OperandValue() { }
        public OperandValue(object value) { Value = value; }
        public object Value { get; set; }
        internal override void Write(StringBuilder sb)
        {
            switch (Value)
            {
                case null: sb.Append("null"); break;
                case string s: sb.Append('\'').Append(s.Replace("'", "''")).Append('\''); break;
                case bool b: sb.Append(b ? "True" : "False"); break;
                case DateTime d: sb.Append('#').Append(d.ToString(d.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)).Append('#'); break;
                case Guid g: sb.Append("{").Append(g).Append("}"); break;
                case decimal m: sb.Append(m.ToString(CultureInfo.InvariantCulture)).Append('m'); break;
                case Enum e: sb.Append(Convert.ToInt64(e, CultureInfo.InvariantCulture)); break;
                case IFormattable f: sb.Append(f.ToString(null, CultureInfo.InvariantCulture)); break;
                default: sb.Append(Value); break;
            }
        }
    }

    public class ConstantValue : OperandValue
    {
        public ConstantValue() { }
        public ConstantValue(object value) : base(value) { }
    }

    public class OperandParameter : OperandValue
    {
        public OperandParameter() { }
        public OperandParameter(string name, object value) : base(value) { ParameterName = name; }
        public string ParameterName { get; set; }
    }

    public class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator() { }
        public BinaryOperator(CriteriaOperator left, CriteriaOperator right, BinaryOperatorType type) { LeftOperand = left; RightOperand = right; OperatorType = type; }
        public BinaryOperator(string propertyName, object value, BinaryOperatorType type) : this(new OperandProperty(propertyName), value as CriteriaOperator ?? new OperandValue(value), type) { }
        public BinaryOperator(string propertyName, object value) : this(propertyName, value, BinaryOperatorType.Equal) { }
        public CriteriaOperator LeftOperand { get; set; }
        public CriteriaOperator RightOperand { get; set; }
        public BinaryOperatorType OperatorType { get; set; }
        internal static readonly Dictionary<BinaryOperatorType, string> Symbols = new Dictionary<BinaryOperatorType, string> {
            { BinaryOperatorType.Equal, "=" }, { BinaryOperatorType.NotEqual, "<>" }, { BinaryOperatorType.Greater, ">" }, { BinaryOperatorType.Less, "<" },
            { BinaryOperatorType.LessOrEqual, "<=" }, { BinaryOperatorType.GreaterOrEqual, ">=" }, { BinaryOperatorType.Plus, "+" }, { BinaryOperatorType.Minus, "-" },
            { BinaryOperatorType.Multiply, "*" }, { BinaryOperatorType.Divide, "/" }, { BinaryOperatorType.Modulo, "%" }, { BinaryOperatorType.BitwiseAnd, "&" },
            { BinaryOperatorType.BitwiseOr, "|" }, { BinaryOperatorType.BitwiseXor, "^" }, { BinaryOperatorType.Like, "Like" } };
        internal override void Write(StringBuilder sb)
        {
            bool arith = OperatorType >= BinaryOperatorType.Plus && OperatorType <= BinaryOperatorType.BitwiseXor;
            if (arith) sb.Append('(');
            LeftOperand.Write(sb); sb.Append(' ').Append(Symbols[OperatorType]).Append(' '); RightOperand.Write(sb);
            if (arith) sb.Append(')');
        }
    }

    public class GroupOperator : CriteriaOperator
    {
        public GroupOperator() { Operands = new List<CriteriaOperator>(); }
        public GroupOperator(params CriteriaOperator[] operands) : this(GroupOperatorType.And, operands) { }
        public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands) : this(type, (IEnumerable<CriteriaOperator>)operands) { }
        public GroupOperator(GroupOperatorType type, IEnumerable<CriteriaOperator> operands) { OperatorType = type; Operands = operands.Where(o => !ReferenceEquals(o, null)).ToList(); }
        public GroupOperatorType OperatorType { get; set; }
        public List<CriteriaOperator> Operands { get; private set; }
        public static CriteriaOperator Combine(GroupOperatorType type, params CriteriaOperator[] operands)
        {
            var list = operands.Where(o => !ReferenceEquals(o, null)).ToList();
            return list.Count == 0 ? null : list.Count == 1 ? list[0] : new GroupOperator(type, list);
        }
        internal override void Write(StringBuilder sb)
        {
            sb.Append('(');
            for (int i = 0; i < Operands.Count; i++)
            {
                if (i > 0) sb.Append(OperatorType == GroupOperatorType.And ? " And " : " Or ");
                Operands[i].Write(sb);
            }
            sb.Append(')');
        }
    }

    public class UnaryOperator : CriteriaOperator
    {
        public UnaryOperator() { }
        public UnaryOperator(UnaryOperatorType type, CriteriaOperator operand) { OperatorType = type; Operand = operand; }
        public UnaryOperator(UnaryOperatorType type, string propertyName) : this(type, new OperandProperty(propertyName)) { }
        public UnaryOperatorType OperatorType { get; set; }
        public CriteriaOperator Operand { get; set; }
        internal override void Write(StringBuilder sb)
        {
            if (OperatorType == UnaryOperatorType.IsNull) { Operand.Write(sb); sb.Append(" Is Null"); return; }
            sb.Append(OperatorType == UnaryOperatorType.Not ? "Not " : OperatorType == UnaryOperatorType.Minus ? "-" : OperatorType == UnaryOperatorType.BitwiseNot ? "~" : "+");
            Operand.Write(sb);
        }
    }

    public class NotOperator : UnaryOperator
    {
        public NotOperator(CriteriaOperator operand) : base(UnaryOperatorType.Not, operand) { }
    }

    public class FunctionOperator : CriteriaOperator
    {
        public FunctionOperator() { Operands = new List<CriteriaOperator>(); }
        public FunctionOperator(FunctionOperatorType type, params CriteriaOperator[] operands) { OperatorType = type; Operands = operands.ToList(); }
        /// <summary>
        /// This stub keeps a custom function's name in Name and leaves it out of Operands.
        /// DevExpress stores the name as Operands[0], an OperandValue, so in this stub Operands[0]
        /// is the first argument instead.
        /// </summary>
        public FunctionOperator(string customName, params CriteriaOperator[] operands) { OperatorType = FunctionOperatorType.Custom; Name = customName; Operands = operands.ToList(); }
        public FunctionOperatorType OperatorType { get; set; }
        internal string Name { get; set; }
        public List<CriteriaOperator> Operands { get; private set; }
        internal override void Write(StringBuilder sb)
        {
            sb.Append(OperatorType == FunctionOperatorType.Custom ? Name : OperatorType.ToString()).Append('(');
            for (int i = 0; i < Operands.Count; i++) { if (i > 0) sb.Append(", "); Operands[i].Write(sb); }
            sb.Append(')');
        }
    }

    public class InOperator : CriteriaOperator
    {
        public InOperator() { Operands = new List<CriteriaOperator>(); }
        public InOperator(CriteriaOperator left, IEnumerable<CriteriaOperator> operands) { LeftOperand = left; Operands = operands.ToList(); }
        public InOperator(string propertyName, IEnumerable values)
            : this(new OperandProperty(propertyName), values.Cast<object>().Select(v => v as CriteriaOperator ?? new OperandValue(v))) { }
        public InOperator(string propertyName, params object[] values) : this(propertyName, (IEnumerable)values) { }
        public CriteriaOperator LeftOperand { get; set; }
        public List<CriteriaOperator> Operands { get; private set; }
        internal override void Write(StringBuilder sb)
        {
            LeftOperand.Write(sb); sb.Append(" In (");
            for (int i = 0; i < Operands.Count; i++) { if (i > 0) sb.Append(", "); Operands[i].Write(sb); }
            sb.Append(')');
        }
    }

    public class BetweenOperator : CriteriaOperator
    {
        public BetweenOperator() { }
        public BetweenOperator(CriteriaOperator test, CriteriaOperator begin, CriteriaOperator end) { TestExpression = test; BeginExpression = begin; EndExpression = end; }
        public BetweenOperator(string propertyName, object begin, object end) : this(new OperandProperty(propertyName), new OperandValue(begin), new OperandValue(end)) { }
        public CriteriaOperator TestExpression { get; set; }
        public CriteriaOperator BeginExpression { get; set; }
        public CriteriaOperator EndExpression { get; set; }
        internal override void Write(StringBuilder sb)
        {
            TestExpression.Write(sb); sb.Append(" Between("); BeginExpression.Write(sb); sb.Append(", "); EndExpression.Write(sb); sb.Append(')');
        }
    }

    /// <summary>Collection[Condition].Aggregate(Expression).</summary>
    public class AggregateOperand : CriteriaOperator
    {
        public AggregateOperand() { }
        public AggregateOperand(OperandProperty collectionProperty, CriteriaOperator aggregatedExpression, Aggregate type, CriteriaOperator condition)
        { CollectionProperty = collectionProperty; AggregatedExpression = aggregatedExpression; AggregateType = type; Condition = condition; }
        public AggregateOperand(string collectionProperty, string aggregatedExpression, Aggregate type)
            : this(new OperandProperty(collectionProperty), Parse(aggregatedExpression), type, null) { }
        public OperandProperty CollectionProperty { get; set; }
        public CriteriaOperator AggregatedExpression { get; set; }
        public Aggregate AggregateType { get; set; }
        public CriteriaOperator Condition { get; set; }
        internal override void Write(StringBuilder sb)
        {
            CollectionProperty.Write(sb);
            if (!ReferenceEquals(Condition, null)) { sb.Append('['); Condition.Write(sb); sb.Append(']'); }
            sb.Append('.').Append(AggregateType).Append('(');
            if (!ReferenceEquals(AggregatedExpression, null)) AggregatedExpression.Write(sb);
            sb.Append(')');
        }
    }

    public class CriteriaParserException : Exception
    {
        public CriteriaParserException(string message) : base(message) { }
    }

    /// <summary>Recursive-descent parser of the criteria language.</summary>
    internal class CriteriaParser
    {
        readonly string _s; readonly object[] _params; int _pos; int _paramIndex;
        public CriteriaParser(string s, object[] parameters) { _s = s; _params = parameters ?? new object[0]; }

        public CriteriaOperator ParseAll()
        {
            var result = ParseOr();
            SkipWs();
            if (_pos < _s.Length) throw Error("unexpected text");
            return result;
        }

        Exception Error(string what) => new CriteriaParserException($"Criteria '{_s}': {what} at position {_pos}");
        void SkipWs() { while (_pos < _s.Length && char.IsWhiteSpace(_s[_pos])) _pos++; }
        bool Peek(string token)
        {
            SkipWs();
            if (string.Compare(_s, _pos, token, 0, token.Length, StringComparison.OrdinalIgnoreCase) != 0) return false;
            if (char.IsLetter(token[0]))
            {
                int end = _pos + token.Length;
                if (end < _s.Length && (char.IsLetterOrDigit(_s[end]) || _s[end] == '_')) return false;
            }
            return true;
        }
        bool Accept(string token) { if (!Peek(token)) return false; _pos += token.Length; return true; }
        void Expect(string token) { if (!Accept(token)) throw Error("expected '" + token + "'"); }

        CriteriaOperator ParseOr()
        {
            var left = ParseAnd();
            while (Accept("||") || Accept("OR")) left = Join(GroupOperatorType.Or, left, ParseAnd());
            return left;
        }
        /// <summary>
        /// Only &amp;&amp; and AND join terms here. No part of this stub reads a single &amp; or |
        /// as a bitwise operator, so '[A] &amp; 1' leaves text behind and ParseAll throws, while
        /// DevExpress parses bitwise &amp; and |. Trees with BitwiseAnd, BitwiseOr or BitwiseXor
        /// can only be built in code.
        /// </summary>
        CriteriaOperator ParseAnd()
        {
            var left = ParseNot();
            while (Accept("&&") || Accept("AND")) left = Join(GroupOperatorType.And, left, ParseNot());
            return left;
        }
        static CriteriaOperator Join(GroupOperatorType type, CriteriaOperator left, CriteriaOperator right)
        {
            if (left is GroupOperator g && g.OperatorType == type) { g.Operands.Add(right); return g; }
            return new GroupOperator(type, left, right);
        }
        CriteriaOperator ParseNot()
        {
            if (Peek("!=")) throw Error("unexpected '!='");
            if (Accept("!") || Accept("NOT")) return new UnaryOperator(UnaryOperatorType.Not, ParseNot());
            return ParseComparison();
        }
        CriteriaOperator ParseComparison()
        {
            var left = ParseAdditive();
            while (true)
            {
                BinaryOperatorType t;
                if (Accept("==") || Accept("=")) t = BinaryOperatorType.Equal;
                else if (Accept("!=") || Accept("<>")) t = BinaryOperatorType.NotEqual;
                else if (Accept("<=")) t = BinaryOperatorType.LessOrEqual;
                else if (Accept(">=")) t = BinaryOperatorType.GreaterOrEqual;
                else if (Accept("<")) t = BinaryOperatorType.Less;
                else if (Accept(">")) t = BinaryOperatorType.Greater;
                else if (Accept("LIKE")) t = BinaryOperatorType.Like;
                else if (Accept("IS"))
                {
                    bool not = Accept("NOT"); Expect("NULL");
                    CriteriaOperator isNull = new UnaryOperator(UnaryOperatorType.IsNull, left);
                    left = not ? new UnaryOperator(UnaryOperatorType.Not, isNull) : isNull;
                    continue;
                }
                else if (Accept("IN"))
                {
                    Expect("("); var items = new List<CriteriaOperator>();
                    if (!Accept(")")) { do items.Add(ParseOr()); while (Accept(",")); Expect(")"); }
                    left = new InOperator(left, items); continue;
                }
                else if (Accept("BETWEEN"))
                {
                    Expect("("); var b = ParseOr(); Expect(","); var e = ParseOr(); Expect(")");
                    left = new BetweenOperator(left, b, e); continue;
                }
                else return left;
                left = new BinaryOperator(left, ParseAdditive(), t);
            }
        }
        CriteriaOperator ParseAdditive()
        {
            var left = ParseMultiplicative();
            while (true)
            {
                if (Accept("+")) left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.Plus);
                else if (Accept("-")) left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.Minus);
                else return left;
            }
        }
        CriteriaOperator ParseMultiplicative()
        {
            var left = ParseUnary();
            while (true)
            {
                if (Accept("*")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Multiply);
                else if (Accept("/")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Divide);
                else if (Accept("%")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Modulo);
                else return left;
            }
        }
        CriteriaOperator ParseUnary()
        {
            if (Accept("-")) return new UnaryOperator(UnaryOperatorType.Minus, ParseUnary());
            if (Accept("+")) return ParseUnary();
            if (Accept("~")) return new UnaryOperator(UnaryOperatorType.BitwiseNot, ParseUnary());
            return ParsePrimary();
        }

        CriteriaOperator ParsePrimary()
        {
            SkipWs();
            if (_pos >= _s.Length) throw Error("unexpected end");
            char c = _s[_pos];
            if (c == '(') { _pos++; var inner = ParseOr(); Expect(")"); return inner; }
            if (c == '?') { _pos++; return new OperandValue(_paramIndex < _params.Length ? _params[_paramIndex++] : null); }
            if (c == '\'') return new OperandValue(ReadString());
            if (c == '#') { int end = _s.IndexOf('#', _pos + 1); var d = DateTime.Parse(_s.Substring(_pos + 1, end - _pos - 1), CultureInfo.InvariantCulture); _pos = end + 1; return new OperandValue(d); }
            if (c == '{') { int end = _s.IndexOf('}', _pos); var g = Guid.Parse(_s.Substring(_pos + 1, end - _pos - 1)); _pos = end + 1; return new OperandValue(g); }
            if (char.IsDigit(c) || (c == '.' && _pos + 1 < _s.Length && char.IsDigit(_s[_pos + 1]))) return new OperandValue(ReadNumber());
            if (c == '[') { _pos++; int end = _s.IndexOf(']', _pos); var name = _s.Substring(_pos, end - _pos); _pos = end + 1; return ParsePostfix(name); }
            if (char.IsLetter(c) || c == '_' || c == '^')
            {
                int start = _pos;
                while (_pos < _s.Length && (char.IsLetterOrDigit(_s[_pos]) || _s[_pos] == '_' || _s[_pos] == '.' || _s[_pos] == '^')) _pos++;
                var word = _s.Substring(start, _pos - start).TrimEnd('.');
                _pos = start + word.Length;
                switch (word.ToLowerInvariant())
                {
                    case "true": return new OperandValue(true);
                    case "false": return new OperandValue(false);
                    case "null": return new OperandValue(null);
                }
                SkipWs();
                if (_pos < _s.Length && _s[_pos] == '(' && word.IndexOf('.') < 0) return ParseFunction(word);
                // Name.Aggregate( … ) on a collection written without brackets.
                int dot = word.LastIndexOf('.');
                if (dot > 0 && _pos < _s.Length && _s[_pos] == '(' && Enum.TryParse(word.Substring(dot + 1), true, out Aggregate agg))
                {
                    _pos++;
                    var expr = Accept(")") ? null : ParseThenClose();
                    return new AggregateOperand(new OperandProperty(word.Substring(0, dot)), expr, agg, null);
                }
                return ParsePostfix(word);
            }
            throw Error("unexpected '" + c + "'");
        }

        CriteriaOperator ParseThenClose() { var e = ParseOr(); Expect(")"); return e; }

        CriteriaOperator ParsePostfix(string name)
        {
            CriteriaOperator condition = null;
            if (Accept("["))
            {
                condition = Peek("]") ? null : ParseOr();
                Expect("]");
                if (!Accept(".")) return new AggregateOperand(new OperandProperty(name), null, Aggregate.Exists, condition);
            }
            else if (!Accept(".")) return new OperandProperty(name);
            SkipWs();
            int start = _pos;
            while (_pos < _s.Length && char.IsLetter(_s[_pos])) _pos++;
            if (!Enum.TryParse(_s.Substring(start, _pos - start), true, out Aggregate agg)) throw Error("unknown aggregate");
            Expect("(");
            var expr = Accept(")") ? null : ParseThenClose();
            return new AggregateOperand(new OperandProperty(name), expr, agg, condition);
        }

        CriteriaOperator ParseFunction(string name)
        {
            Expect("(");
            var args = new List<CriteriaOperator>();
            if (!Accept(")")) { do args.Add(ParseOr()); while (Accept(",")); Expect(")"); }
            if (Enum.TryParse(name, true, out FunctionOperatorType t) && t != FunctionOperatorType.Custom && t != FunctionOperatorType.None)
                return new FunctionOperator(t, args.ToArray());
            return new FunctionOperator(name, args.ToArray());
        }

        /// <summary>
        /// Returns a string even for a single character, so 'a' parses to a string value in this
        /// stub, where DevExpress gives a char.
        /// </summary>
        string ReadString()
        {
            var sb = new StringBuilder(); _pos++;
            while (true)
            {
                if (_pos >= _s.Length) throw Error("unterminated string");
                char c = _s[_pos++];
                if (c == '\'') { if (_pos < _s.Length && _s[_pos] == '\'') { sb.Append('\''); _pos++; continue; } break; }
                sb.Append(c);
            }
            // A one-character literal is a char in the criteria language.
            return sb.ToString();
        }

        object ReadNumber()
        {
            int start = _pos;
            while (_pos < _s.Length && (char.IsDigit(_s[_pos]) || _s[_pos] == '.')) _pos++;
            var text = _s.Substring(start, _pos - start);
            char suffix = _pos < _s.Length ? char.ToLowerInvariant(_s[_pos]) : '\0';
            var inv = CultureInfo.InvariantCulture;
            switch (suffix)
            {
                case 'm': _pos++; return decimal.Parse(text, inv);
                case 'f': _pos++; return float.Parse(text, inv);
                case 'd': _pos++; return double.Parse(text, inv);
                case 'l': _pos++; return long.Parse(text, inv);
            }
            if (text.Contains(".")) return double.Parse(text, inv);
            return long.TryParse(text, NumberStyles.Integer, inv, out long l) && l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
        }
    }
}
