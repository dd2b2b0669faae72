// Stand-in for the Excel interop assembly (Microsoft.Office.Interop.Excel). Excel is a host program:
// NuGet serves no interop package for it and there is no COM on this machine. Only the members that
// FormMain.OutputDataExcel calls are here; they write a real .xls workbook with one sheet, "Sheet1",
// through NPOI.
using System;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public bool Visible { get; set; }

        public Workbooks Workbooks { get; } = new Workbooks();

        /// <summary>The cells of the first sheet of the workbook added last.</summary>
        public Range Cells
        {
            get { return Workbooks.Active.Cells; }
        }
    }

    public class Workbooks
    {
        internal Workbook Active;

        public Workbook Add(object template)
        {
            Active = new Workbook();
            return Active;
        }
    }

    public class Workbook
    {
        private readonly HSSFWorkbook book = new HSSFWorkbook();
        internal readonly Range Cells;

        internal Workbook()
        {
            Cells = new Range(book.CreateSheet("Sheet1"));
        }

        public void SaveCopyAs(string filename)
        {
            using (FileStream stream = new FileStream(filename, FileMode.Create))
            {
                book.Write(stream);
            }
        }
    }

    public class Range
    {
        private readonly ISheet sheet;

        internal Range(ISheet sheet)
        {
            this.sheet = sheet;
        }

        /// <summary>Cells are numbered from 1. A text that begins with an apostrophe is stored as text without it.</summary>
        public object this[object row, object column]
        {
            set
            {
                int iRow = Convert.ToInt32(row) - 1;
                IRow line = sheet.GetRow(iRow) ?? sheet.CreateRow(iRow);
                string text = Convert.ToString(value);
                line.CreateCell(Convert.ToInt32(column) - 1).SetCellValue(text.StartsWith("'") ? text.Substring(1) : text);
            }
        }
    }
}
