// STAND-IN for Microsoft.Office.Interop.Excel: Excel is a host program that is not here. It holds
// the members DataLogForm and EventLogForm call; the cells are kept in memory and SaveCopyAs writes
// them as tab-separated text, one line a row. The forms take this path only where
// HKCR\excel.application exists.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlHAlign { xlHAlignLeft = -4131 }

    public class Application
    {
        internal readonly SortedDictionary<int, SortedDictionary<int, object>> Sheet = new SortedDictionary<int, SortedDictionary<int, object>>();
        public bool DisplayAlerts { get; set; }
        public bool Visible { get; set; }
        public Workbooks Workbooks { get; }
        public Range Cells { get; }

        public Application()
        {
            Workbooks = new Workbooks(this);
            Cells = new Range(this, 0, 0);
        }

        public Range get_Range(object first, object last) { return new Range(this, 0, 0); }

        public void Quit() { }
    }

    public class ApplicationClass : Application { }

    public class Workbooks
    {
        readonly Application excel;
        internal Workbooks(Application excel) { this.excel = excel; }
        public Workbook Add(object template) { return this[1]; }
        public Workbook this[int index] { get { return new Workbook(excel); } }
    }

    public class Workbook
    {
        readonly Application excel;
        internal Workbook(Application excel) { this.excel = excel; }

        public void SaveCopyAs(string fileName)
        {
            File.WriteAllLines(fileName, excel.Sheet.Values.Select(row =>
                string.Join("\t", Enumerable.Range(1, row.Keys.Max()).Select(c => row.TryGetValue(c, out object v) ? Convert.ToString(v) : ""))));
        }
    }

    public class Font
    {
        public object Bold { get; set; }
        public object Italic { get; set; }
    }

    public class Interior
    {
        public object ColorIndex { get; set; }
    }

    /// <summary>A cell (row, column from 1) or, with 0, a block whose formatting is kept nowhere.</summary>
    public class Range
    {
        readonly Application excel;
        readonly int row, column;
        internal Range(Application excel, int row, int column) { this.excel = excel; this.row = row; this.column = column; }

        public Range Cells { get { return this; } }
        public Range EntireColumn { get { return this; } }
        public object MergeCells { get; set; }
        public object HorizontalAlignment { get; set; }
        public object NumberFormat { get; set; }
        public Font Font { get; } = new Font();
        public Interior Interior { get; } = new Interior();
        public void AutoFit() { }

        public dynamic this[object Row, object Column]
        {
            get { return new Range(excel, Convert.ToInt32(Row), Convert.ToInt32(Column)); }
            set
            {
                int r = Convert.ToInt32(Row);
                if (!excel.Sheet.ContainsKey(r)) excel.Sheet[r] = new SortedDictionary<int, object>();
                excel.Sheet[r][Convert.ToInt32(Column)] = value;
            }
        }
    }
}
