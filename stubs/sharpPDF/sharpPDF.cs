// sharpPDF: a small stand-in for the outside library sharpPDF, written for this project.
// It has only the members CertificateGenerator.cs calls and does the work through PDFsharp 6.
// As in sharpPDF, pages are 612 x 792 points and the caller's coordinates are measured up from
// the bottom-left corner; they are turned into PDFsharp's top-left coordinates here. Tables are
// laid out the way sharpPDF lays them out: each row is font size + 2 x cellpadding high, drawn
// downward from the table's top-left corner, and a cell's text is cut to fit its column.

using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using sharpPDF.Enumerators;
using sharpPDF.Tables;

namespace sharpPDF.Enumerators
{
    public enum predefinedFont { csHelvetica, csHelveticaBold }

    public enum predefinedColor { csBlack, csWhite, csGray, csLightGray }

    public enum predefinedAlignment { csLeft }
}

namespace sharpPDF.Tables
{
    /// <summary>Header row of a table: the columns, with their titles and widths.</summary>
    public class pdfTableHeader
    {
        internal readonly List<pdfTableColumn> columns = new List<pdfTableColumn>();

        public void addColumn(pdfTableColumn column)
        {
            columns.Add(column);
        }
    }
}

namespace sharpPDF
{
    public class pdfColor
    {
        internal readonly XColor color;

        public pdfColor(predefinedColor predefined)
        {
            // The grey levels are sharpPDF's: gray 0.5, light gray 0.75.
            double level = predefined == predefinedColor.csWhite ? 1.0
                : predefined == predefinedColor.csLightGray ? 0.75
                : predefined == predefinedColor.csGray ? 0.5 : 0.0;
            int value = (int)Math.Round(level * 255);
            color = XColor.FromArgb(value, value, value);
        }
    }

    public class pdfDocument
    {
        private readonly string title;
        private readonly string author;
        private readonly List<pdfPage> pages = new List<pdfPage>();

        public pdfDocument(string title, string author, bool persistentMode)
        {
            this.title = title;
            this.author = author;
            if (GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new DejaVuFontResolver();
            }
        }

        public pdfPage addPage()
        {
            pdfPage page = new pdfPage();
            pages.Add(page);
            return page;
        }

        public void createPDF(string path)
        {
            PdfDocument document = new PdfDocument();
            document.Info.Title = title;
            document.Info.Author = author;
            foreach (pdfPage page in pages)
            {
                PdfPage pdfpage = document.AddPage();
                pdfpage.Width = XUnit.FromPoint(pdfPage.width);
                pdfpage.Height = XUnit.FromPoint(pdfPage.height);
                using (XGraphics graphics = XGraphics.FromPdfPage(pdfpage))
                {
                    foreach (Action<XGraphics> drawing in page.drawings)
                    {
                        drawing(graphics);
                    }
                }
            }
            document.Save(path);
        }
    }

    public class pdfPage
    {
        internal const double width = 612;
        internal const double height = 792;
        // What was added to the page, in order; pdfDocument.createPDF draws it.
        internal readonly List<Action<XGraphics>> drawings = new List<Action<XGraphics>>();

        /// <summary>Draws one line of text whose baseline starts at (x, y).</summary>
        public void addText(string text, int x, int y, predefinedFont font, int size, pdfColor color)
        {
            addText(text, x, y, font, size, color, double.MaxValue);
        }

        /// <summary>Draws the image at its size in pixels taken as points, its bottom-left corner at (x, y).</summary>
        public void addImage(System.Drawing.Image image, int x, int y)
        {
            MemoryStream png = new MemoryStream();
            image.Save(png, ImageFormat.Png);
            int imagewidth = image.Width;
            int imageheight = image.Height;
            drawings.Add(g =>
            {
                png.Position = 0;
                g.DrawImage(XImage.FromStream(png), x, height - y - imageheight, imagewidth, imageheight);
            });
        }

        /// <summary>Draws the table downward from its top-left corner (x, y): the header row, then the rows.</summary>
        public void addTable(pdfTable table, int x, int y)
        {
            List<pdfTableColumn> columns = table.tableHeader.columns;
            int tablewidth = table.borderSize;
            foreach (pdfTableColumn column in columns)
            {
                tablewidth += table.borderSize + column.width;
            }
            int top = y;
            top -= addTableRow(table, columns, table.tableHeaderStyle, x, top, tablewidth);
            foreach (pdfTableRow row in table.rows)
            {
                top -= addTableRow(table, row.columns, table.rowStyle, x, top, tablewidth);
            }
        }

        /// <summary>Draws a rectangle from corner (x, y) to the opposite corner (x1, y1).</summary>
        public void drawRectangle(int x, int y, int x1, int y1, pdfColor stroke, pdfColor fill)
        {
            addRectangle(x, y, x1, y1, stroke, fill, 1);
        }

        private int addTableRow(pdfTable table, List<pdfTableColumn> cells, pdfTableRowStyle style, int x, int top, int tablewidth)
        {
            List<pdfTableColumn> columns = table.tableHeader.columns;
            int rowheight = style.fontSize + 2 * table.cellpadding;
            addRectangle(x, top, x + tablewidth, top - rowheight, table.borderColor, style.bgColor, table.borderSize);
            int left = x;
            for (int i = 0; i < columns.Count; i++)
            {
                string text = i < cells.Count ? cells[i].columnValue : "";
                addText(text, left + table.cellpadding, top - rowheight + table.cellpadding, style.fontType, style.fontSize,
                    style.fontColor, columns[i].width - 2 * table.cellpadding);
                left += columns[i].width + table.borderSize;
                if (i < columns.Count - 1 && table.borderSize > 0)
                {
                    int linex = left;
                    XPen pen = new XPen(table.borderColor.color, table.borderSize);
                    drawings.Add(g => g.DrawLine(pen, linex, height - top, linex, height - top + rowheight));
                }
            }
            return rowheight;
        }

        private void addText(string text, int x, int y, predefinedFont font, int size, pdfColor color, double maxwidth)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            XFont xfont = new XFont("Helvetica", size, font == predefinedFont.csHelveticaBold ? XFontStyleEx.Bold : XFontStyleEx.Regular);
            drawings.Add(g =>
            {
                string shown = text;
                while (shown.Length > 0 && g.MeasureString(shown, xfont).Width > maxwidth)
                {
                    shown = shown.Substring(0, shown.Length - 1);
                }
                if (shown.Length > 0)
                {
                    g.DrawString(shown, xfont, new XSolidBrush(color.color), x, height - y, XStringFormats.BaseLineLeft);
                }
            });
        }

        private void addRectangle(int x, int y, int x1, int y1, pdfColor stroke, pdfColor fill, int borderwidth)
        {
            XPen pen = borderwidth > 0 ? new XPen(stroke.color, borderwidth) : null;
            drawings.Add(g => g.DrawRectangle(pen, new XSolidBrush(fill.color), Math.Min(x, x1), height - Math.Max(y, y1), Math.Abs(x1 - x), Math.Abs(y1 - y)));
        }
    }

    public class pdfTable
    {
        internal readonly List<pdfTableRow> rows = new List<pdfTableRow>();

        public pdfTable()
        {
            tableHeader = new pdfTableHeader();
            borderSize = 1;
            borderColor = new pdfColor(predefinedColor.csBlack);
            tableHeaderStyle = new pdfTableRowStyle(predefinedFont.csHelveticaBold, 10, new pdfColor(predefinedColor.csBlack), new pdfColor(predefinedColor.csWhite));
            rowStyle = new pdfTableRowStyle(predefinedFont.csHelvetica, 10, new pdfColor(predefinedColor.csBlack), new pdfColor(predefinedColor.csWhite));
        }

        public int borderSize { get; set; }

        public pdfColor borderColor { get; set; }

        public int cellpadding { get; set; }

        public pdfTableHeader tableHeader { get; private set; }

        public pdfTableRowStyle tableHeaderStyle { get; set; }

        public pdfTableRowStyle rowStyle { get; set; }

        /// <summary>A new empty row with one cell per header column; addRow puts it in the table.</summary>
        public pdfTableRow createRow()
        {
            pdfTableRow row = new pdfTableRow();
            foreach (pdfTableColumn column in tableHeader.columns)
            {
                row.columns.Add(new pdfTableColumn("", column.alignment, column.width));
            }
            return row;
        }

        public void addRow(pdfTableRow row)
        {
            rows.Add(row);
        }
    }

    public class pdfTableRow
    {
        internal readonly List<pdfTableColumn> columns = new List<pdfTableColumn>();

        public pdfTableColumn this[int index]
        {
            get { return columns[index]; }
        }
    }

    public class pdfTableColumn
    {
        internal readonly predefinedAlignment alignment;
        internal readonly int width;

        public pdfTableColumn(string value, predefinedAlignment alignment, int width)
        {
            columnValue = value;
            this.alignment = alignment;
            this.width = width;
        }

        public string columnValue { get; set; }
    }

    public class pdfTableRowStyle
    {
        internal readonly predefinedFont fontType;
        internal readonly int fontSize;
        internal readonly pdfColor fontColor;
        internal readonly pdfColor bgColor;

        public pdfTableRowStyle(predefinedFont fontType, int fontSize, pdfColor fontColor, pdfColor bgColor)
        {
            this.fontType = fontType;
            this.fontSize = fontSize;
            this.fontColor = fontColor;
            this.bgColor = bgColor;
        }
    }

    /// <summary>Gives PDFsharp DejaVu Sans (Debian fonts-dejavu-core) for Helvetica and DejaVu Sans Bold for Helvetica-Bold.</summary>
    internal class DejaVuFontResolver : IFontResolver
    {
        private const string folder = "/usr/share/fonts/truetype/dejavu/";

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            bool bold = isBold || familyName.EndsWith("-Bold", StringComparison.OrdinalIgnoreCase);
            return new FontResolverInfo(bold ? "DejaVuSans-Bold" : "DejaVuSans");
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(folder + faceName + ".ttf");
        }
    }
}
