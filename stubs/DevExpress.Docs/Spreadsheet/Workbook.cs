// Stand-in for DevExpress.Spreadsheet over EPPlus 4.5.3.3: workbooks, worksheets, cells, ranges, values, merging and
// sheet protection. EPPlus reads and writes only the OpenXml (xlsx) format, so DocumentFormat.Xls is written as
// xlsx content under the .xls name (the files the code writes and reads back are its own); a real binary (BIFF)
// .xls can't be read and gives NotSupportedException.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using OfficeOpenXml;

namespace DevExpress.Spreadsheet
{
    public enum DocumentFormat { Undefined, Xlsx, OpenXml, Xls, Xlsm }

    /// <summary>
    /// Only Default is defined here, unlike DevExpress, which has flags such as formatting cells or
    /// inserting rows that a protected sheet may still allow.
    /// </summary>
    [Flags] public enum WorksheetProtectionPermissions { Default = 0 }

    public class Workbook : IDisposable
    {
        internal ExcelPackage Package = New();

        private static ExcelPackage New()
        {
            var p = new ExcelPackage();
            p.Workbook.Worksheets.Add("Sheet1");
            return p;
        }

        public WorksheetCollection Worksheets => new WorksheetCollection(this);

        public void LoadDocument(string fileName) => LoadDocument(fileName, DocumentFormat.Undefined);
        public void LoadDocument(string fileName, DocumentFormat format) { using (var fs = File.OpenRead(fileName)) LoadDocument(fs, format); }

        public void LoadDocument(Stream stream, DocumentFormat format)
        {
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            byte[] b = ms.ToArray();
            if (b.Length >= 4 && b[0] == 0xD0 && b[1] == 0xCF && b[2] == 0x11 && b[3] == 0xE0)
                throw new NotSupportedException("Binary Excel 97-2003 (.xls) files can't be read by the Spreadsheet stand-in; save the file as .xlsx.");
            Package.Dispose();
            Package = new ExcelPackage(new MemoryStream(b));
        }

        public void SaveDocument(string fileName) => File.WriteAllBytes(fileName, Package.GetAsByteArray());
        /// <summary>
        /// The format argument is ignored, so Xlsm and the other formats are written as the same
        /// xlsx package bytes as the overload without a format.
        /// </summary>
        public void SaveDocument(string fileName, DocumentFormat format) => SaveDocument(fileName);
        public void SaveDocument(Stream stream, DocumentFormat format) { byte[] b = Package.GetAsByteArray(); stream.Write(b, 0, b.Length); }

        public void Dispose() => Package.Dispose();
    }

    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        private readonly Workbook _book;
        internal WorksheetCollection(Workbook book) { _book = book; }
        private ExcelWorksheets Sheets => _book.Package.Workbook.Worksheets;
        public int Count => Sheets.Count;
        public Worksheet this[int index] => new Worksheet(Sheets[index + 1]);
        public Worksheet this[string name] => Sheets[name] == null ? null : new Worksheet(Sheets[name]);
        public Worksheet Add(string name) => new Worksheet(Sheets.Add(name));
        public Worksheet Add() => Add("Sheet" + (Count + 1));
        public IEnumerator<Worksheet> GetEnumerator() => Sheets.Select(s => new Worksheet(s)).GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Worksheet
    {
        internal readonly ExcelWorksheet Ws;
        internal Worksheet(ExcelWorksheet ws) { Ws = ws; }

        public string Name { get => Ws.Name; set => Ws.Name = value; }
        public CellCollection Cells => new CellCollection(this);
        public RangeProvider Range => new RangeProvider(this);
        public RowCollection Rows => new RowCollection(this);

        /// <summary>From the first to the last used cell; A1 alone when the sheet is empty.</summary>
        public Range GetUsedRange()
        {
            var d = Ws.Dimension;
            return d == null ? new Range(this, 0, 0, 0, 0) : new Range(this, d.Start.Row - 1, d.Start.Column - 1, d.End.Row - 1, d.End.Column - 1);
        }

        public void MergeCells(Range range) => range.Cells.Merge = true;

        /// <summary>
        /// The permissions argument is ignored here, unlike DevExpress, which applies the given
        /// permissions to the protected sheet; only the password and the protected flag are set.
        /// </summary>
        public void Protect(string password, WorksheetProtectionPermissions permissions)
        {
            Ws.Protection.IsProtected = true;
            Ws.Protection.SetPassword(password);
        }

        /// <summary>
        /// The password is not checked here, so any string lifts the protection and nothing reports
        /// failure, unlike DevExpress, where Unprotect succeeds only when the password matches and
        /// returns whether it did.
        /// </summary>
        public void Unprotect(string password) => Ws.Protection.IsProtected = false;
    }

    public class CellCollection
    {
        private readonly Worksheet _sheet;
        internal CellCollection(Worksheet sheet) { _sheet = sheet; }
        public Cell this[int rowIndex, int columnIndex] => new Cell(_sheet, rowIndex, columnIndex);
        public Cell this[string reference] { get { var a = new ExcelAddress(reference); return new Cell(_sheet, a.Start.Row - 1, a.Start.Column - 1); } }
    }

    public class RowCollection
    {
        private readonly Worksheet _sheet;
        internal RowCollection(Worksheet sheet) { _sheet = sheet; }
        public Row this[int index] => new Row(_sheet, index);
    }

    public class Row : Range
    {
        internal Row(Worksheet sheet, int index) : base(sheet, index, 0, index, ExcelPackage.MaxColumns - 1) { }
    }

    public class RangeProvider
    {
        private readonly Worksheet _sheet;
        internal RangeProvider(Worksheet sheet) { _sheet = sheet; }

        /// <summary>An A1-style reference ("A2:I10", "$A:$XFD").</summary>
        public Range this[string reference]
        {
            get
            {
                var a = new ExcelAddress(Regex.Replace(reference, @"^\$?([A-Z]+):\$?([A-Z]+)$", m => $"{m.Groups[1].Value}1:{m.Groups[2].Value}{ExcelPackage.MaxRows}"));
                return new Range(_sheet, a.Start.Row - 1, a.Start.Column - 1, a.End.Row - 1, a.End.Column - 1);
            }
        }

        /// <summary>Zero-based left column, top row, right column, bottom row (swapped ends are put in order).</summary>
        public Range FromLTRB(int leftColumnIndex, int topRowIndex, int rightColumnIndex, int bottomRowIndex) =>
            new Range(_sheet, Math.Min(topRowIndex, bottomRowIndex), Math.Min(leftColumnIndex, rightColumnIndex),
                Math.Max(topRowIndex, bottomRowIndex), Math.Max(leftColumnIndex, rightColumnIndex));
    }

    public class Range
    {
        internal readonly Worksheet Sheet;
        internal Range(Worksheet sheet, int top, int left, int bottom, int right) { Sheet = sheet; TopRowIndex = top; LeftColumnIndex = left; BottomRowIndex = bottom; RightColumnIndex = right; }

        internal ExcelRange Cells => Sheet.Ws.Cells[TopRowIndex + 1, LeftColumnIndex + 1, BottomRowIndex + 1, RightColumnIndex + 1];

        public int TopRowIndex { get; }
        public int LeftColumnIndex { get; }
        public int BottomRowIndex { get; }
        public int RightColumnIndex { get; }
        public int RowCount => BottomRowIndex - TopRowIndex + 1;
        public int ColumnCount => RightColumnIndex - LeftColumnIndex + 1;

        /// <summary>The cell at the offsets from the range's top left corner.</summary>
        public Cell this[int rowOffset, int columnOffset] => new Cell(Sheet, TopRowIndex + rowOffset, LeftColumnIndex + columnOffset);
        /// <summary>The cell at the offset from the first cell, row by row.</summary>
        public Cell this[int position] => this[position / ColumnCount, position % ColumnCount];

        public RangeProtection Protection => new RangeProtection(this);
    }

    public class RangeProtection
    {
        private readonly Range _range;
        internal RangeProtection(Range range) { _range = range; }
        public bool Locked { get => _range.Cells.Style.Locked; set => _range.Cells.Style.Locked = value; }
    }

    public class Cell : Range
    {
        internal Cell(Worksheet sheet, int row, int column) : base(sheet, row, column, row, column) { }

        private ExcelRange Excel => Sheet.Ws.Cells[TopRowIndex + 1, LeftColumnIndex + 1];

        public int RowIndex => TopRowIndex;
        public int ColumnIndex => LeftColumnIndex;

        public CellValue Value
        {
            get
            {
                object v = Excel.Value;
                string fmt = Excel.Style.Numberformat.Format ?? "";
                bool dateFormat = Regex.IsMatch(Regex.Replace(fmt, "\"[^\"]*\"|\\[[^\\]]*\\]", ""), "[dmy]", RegexOptions.IgnoreCase) && !fmt.Contains("#");
                if (v is double d && dateFormat) return new CellValue(DateTime.FromOADate(d));
                return CellValue.FromObject(v);
            }
            set
            {
                object v = value?.Raw;
                Excel.Value = v;
                if (v is DateTime) Excel.Style.Numberformat.Format = "dd/mm/yyyy";
            }
        }

        public void SetValue(object value) => Value = CellValue.FromObject(value);
    }

    public class CellValue
    {
        internal readonly object Raw;
        internal CellValue(object raw) { Raw = raw; }

        public static readonly CellValue Empty = new CellValue(null);

        public static CellValue FromObject(object value)
        {
            switch (value)
            {
                case null: case DBNull _: return Empty;
                case CellValue c: return c;
                case string s: return s.Length == 0 ? Empty : new CellValue(s);
                case bool b: return new CellValue(b);
                case DateTime dt: return new CellValue(dt);
                case char ch: return new CellValue(ch.ToString());
                case Guid g: return new CellValue(g.ToString());
                case Enum e: return new CellValue(e.ToString());
                case IConvertible cv when !(value is string): return new CellValue(Convert.ToDouble(cv));
                default: return new CellValue(value.ToString());
            }
        }

        public bool IsEmpty => Raw == null;
        public bool IsNumeric => Raw is double;
        public bool IsText => Raw is string;
        public bool IsBoolean => Raw is bool;
        public bool IsDateTime => Raw is DateTime;

        public double NumericValue => Raw is double d ? d : Raw is DateTime dt ? dt.ToOADate() : 0;
        public string TextValue => Raw as string;
        public bool BooleanValue => Raw is bool b && b;
        public DateTime DateTimeValue => Raw is DateTime dt ? dt : Raw is double d ? DateTime.FromOADate(d) : DateTime.MinValue;

        public override string ToString() => Raw is double d ? d.ToString(System.Globalization.CultureInfo.CurrentCulture)
            : Raw is DateTime dt ? dt.ToShortDateString() : Raw?.ToString() ?? "";

        public static implicit operator CellValue(string value) => FromObject(value);
        public static implicit operator CellValue(double value) => new CellValue(value);
        public static implicit operator CellValue(decimal value) => new CellValue((double)value);
        public static implicit operator CellValue(int value) => new CellValue((double)value);
        public static implicit operator CellValue(long value) => new CellValue((double)value);
        public static implicit operator CellValue(bool value) => new CellValue(value);
        public static implicit operator CellValue(DateTime value) => new CellValue(value);
    }
}
