// Docs.Excel: a small stand-in for the outside library Docs.Excel, written for this project.
// It has only the members CertificateGenerator.cs calls and writes the .xls (Excel 97-2003)
// through NPOI's HSSF. Worksheets and cells are numbered from 0, as the caller uses them.
// Numbers (int, double, decimal, ...) become numeric cells, null an empty cell, anything else
// (strings, dates) text.

using System;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Docs.Excel
{
    public class ExcelWorkbook
    {
        private readonly HSSFWorkbook workbook = new HSSFWorkbook();

        public ExcelWorkbook()
        {
            Worksheets = new ExcelWorksheetCollection(workbook);
        }

        public ExcelWorksheetCollection Worksheets { get; private set; }

        public void WriteXLS(string path)
        {
            using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(file);
            }
        }
    }

    public class ExcelWorksheetCollection
    {
        private readonly IWorkbook workbook;
        private readonly List<ExcelWorksheet> worksheets = new List<ExcelWorksheet>();

        internal ExcelWorksheetCollection(IWorkbook workbook)
        {
            this.workbook = workbook;
        }

        public ExcelWorksheet this[int index]
        {
            get { return worksheets[index]; }
        }

        public ExcelWorksheet Add(string name)
        {
            ExcelWorksheet worksheet = new ExcelWorksheet(workbook.CreateSheet(name));
            worksheets.Add(worksheet);
            return worksheet;
        }
    }

    public class ExcelWorksheet
    {
        internal ExcelWorksheet(ISheet sheet)
        {
            Cells = new ExcelCellCollection(sheet);
        }

        public ExcelCellCollection Cells { get; private set; }
    }

    public class ExcelCellCollection
    {
        private readonly ISheet sheet;

        internal ExcelCellCollection(ISheet sheet)
        {
            this.sheet = sheet;
        }

        public ExcelCell this[int row, int column]
        {
            get
            {
                IRow sheetrow = sheet.GetRow(row) ?? sheet.CreateRow(row);
                return new ExcelCell(sheetrow.GetCell(column) ?? sheetrow.CreateCell(column));
            }
        }
    }

    public class ExcelCell
    {
        private readonly ICell cell;

        internal ExcelCell(ICell cell)
        {
            this.cell = cell;
        }

        public object Value
        {
            set
            {
                TypeCode type = Convert.GetTypeCode(value);
                if (value == null)
                {
                    cell.SetCellType(CellType.Blank);
                }
                else if (type >= TypeCode.SByte && type <= TypeCode.Decimal)
                {
                    cell.SetCellValue(Convert.ToDouble(value));
                }
                else
                {
                    cell.SetCellValue(value.ToString());
                }
            }
        }
    }
}
