// The iText 7 stand-in: iText.Layout (Document, Table, Cell, Image, Paragraph, UnitValue, the
// alignment enums and Border), only the members that OperationController calls, handing the
// drawing on to PDFsharp 6. Text is held but never drawn, so no fonts are needed.
using System;
using System.Collections.Generic;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using iText.IO.Image;
using iText.Layout.Borders;
using iText.Layout.Element;
using iText.Layout.Properties;

namespace iText.Layout
{
    /// <summary>
    /// Lays elements out top-down on A4 pages of a PdfDocument, inside 36 pt margins.
    /// Close() also closes the PdfDocument, which writes the file.
    /// </summary>
    public class Document
    {
        private const double Margin = 36;

        private readonly iText.Kernel.Pdf.PdfDocument pdf;
        private PdfPage page;
        private double cursorY;

        public Document(iText.Kernel.Pdf.PdfDocument pdfDoc)
        {
            pdf = pdfDoc ?? throw new ArgumentNullException(nameof(pdfDoc));
        }

        public Document Add(Table table)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));
            EnsurePage();
            double contentWidth = page.Width.Point - 2 * Margin;
            double contentHeight = page.Height.Point - 2 * Margin;
            double[] columnWidths = table.ColumnWidthsFor(contentWidth);

            IReadOnlyList<Cell> cells = table.Cells;
            for (int rowStart = 0; rowStart < cells.Count; rowStart += columnWidths.Length)
            {
                // Measure the row: each cell's images stack in its column at the column's width.
                int rowEnd = Math.Min(rowStart + columnWidths.Length, cells.Count);
                double rowHeight = 0;
                for (int i = rowStart; i < rowEnd; i++)
                {
                    rowHeight = Math.Max(rowHeight, cells[i].MeasureHeight(columnWidths[i - rowStart], contentHeight));
                }
                if (cursorY + rowHeight > Margin + contentHeight && cursorY > Margin)
                {
                    NewPage();
                }

                using (XGraphics gfx = XGraphics.FromPdfPage(page))
                {
                    double x = Margin;
                    for (int i = rowStart; i < rowEnd; i++)
                    {
                        double width = columnWidths[i - rowStart];
                        cells[i].Draw(gfx, x, cursorY, width, contentHeight);
                        x += width;
                    }
                }
                cursorY += rowHeight;
            }
            return this;
        }

        public void Close()
        {
            pdf.Close();
        }

        private void EnsurePage()
        {
            if (page == null) NewPage();
        }

        private void NewPage()
        {
            page = pdf.Inner.AddPage();
            page.Width = XUnit.FromMillimeter(210);
            page.Height = XUnit.FromMillimeter(297);
            cursorY = Margin;
        }
    }
}

namespace iText.Layout.Properties
{
    public enum TextAlignment { LEFT, CENTER, RIGHT, JUSTIFIED, JUSTIFIED_ALL }

    public enum VerticalAlignment { TOP, MIDDLE, BOTTOM }

    /// <summary>A length in points or in percent.</summary>
    public class UnitValue
    {
        internal bool IsPercent { get; }
        internal float Value { get; }

        private UnitValue(bool isPercent, float value)
        {
            IsPercent = isPercent;
            Value = value;
        }

        public static UnitValue CreatePercentValue(float percent)
        {
            return new UnitValue(true, percent);
        }

        /// <summary>Turns relative widths into percents of the whole, e.g. {1, 2} → {33.3 %, 66.7 %}.</summary>
        public static UnitValue[] CreatePercentArray(float[] columnWidths)
        {
            if (columnWidths == null) throw new ArgumentNullException(nameof(columnWidths));
            float sum = 0;
            foreach (float w in columnWidths) sum += w;
            var result = new UnitValue[columnWidths.Length];
            for (int i = 0; i < columnWidths.Length; i++)
            {
                result[i] = CreatePercentValue(sum > 0 ? columnWidths[i] * 100f / sum : 100f / columnWidths.Length);
            }
            return result;
        }

        /// <summary>The length in points, percents taken of the given whole.</summary>
        internal double Resolve(double whole)
        {
            return IsPercent ? whole * Value / 100.0 : Value;
        }
    }
}

namespace iText.Layout.Borders
{
    /// <summary>A cell border. Borders are not drawn by this stand-in.</summary>
    public class Border
    {
        public static readonly Border NO_BORDER = new Border();

        private Border() { }
    }
}

namespace iText.Layout.Element
{
    /// <summary>Cells placed left to right, wrapping into rows of the column count.</summary>
    public class Table
    {
        private readonly UnitValue[] columnWidths;
        private readonly List<Cell> cells = new List<Cell>();

        public Table(UnitValue[] columnWidths)
        {
            if (columnWidths == null || columnWidths.Length == 0)
                throw new ArgumentException("A table needs at least one column.", nameof(columnWidths));
            this.columnWidths = (UnitValue[])columnWidths.Clone();
        }

        public Table AddCell(Cell cell)
        {
            cells.Add(cell ?? throw new ArgumentNullException(nameof(cell)));
            return this;
        }

        internal IReadOnlyList<Cell> Cells => cells;

        internal double[] ColumnWidthsFor(double tableWidth)
        {
            var result = new double[columnWidths.Length];
            for (int i = 0; i < result.Length; i++) result[i] = columnWidths[i].Resolve(tableWidth);
            return result;
        }
    }

    /// <summary>A table cell holding images and paragraphs; only images are drawn.</summary>
    public class Cell
    {
        private readonly List<object> content = new List<object>();
        private Border border;
        private VerticalAlignment? verticalAlignment;

        public Cell Add(Image image)
        {
            content.Add(image ?? throw new ArgumentNullException(nameof(image)));
            return this;
        }

        public Cell Add(Paragraph paragraph)
        {
            content.Add(paragraph ?? throw new ArgumentNullException(nameof(paragraph)));
            return this;
        }

        public Cell SetBorder(Border border)
        {
            this.border = border;
            return this;
        }

        public Cell SetVerticalAlignment(VerticalAlignment alignment)
        {
            verticalAlignment = alignment;
            return this;
        }

        internal double MeasureHeight(double columnWidth, double maxHeight)
        {
            double height = 0;
            foreach (object item in content)
            {
                if (item is Image image) height += image.Size(columnWidth, maxHeight).Height;
            }
            return height;
        }

        internal void Draw(XGraphics gfx, double x, double y, double columnWidth, double maxHeight)
        {
            foreach (object item in content)
            {
                if (item is Image image)
                {
                    XSize size = image.Size(columnWidth, maxHeight);
                    image.Draw(gfx, x, y, size);
                    y += size.Height;
                }
            }
        }
    }

    /// <summary>A raster image; SetWidth with a percent is relative to the column width.</summary>
    public class Image
    {
        private readonly ImageData data;
        private UnitValue width;

        public Image(ImageData data)
        {
            this.data = data ?? throw new ArgumentNullException(nameof(data));
        }

        public Image SetWidth(UnitValue width)
        {
            this.width = width;
            return this;
        }

        /// <summary>Drawn size: the set width (or the natural width capped at the column), keeping the
        /// aspect ratio, scaled down if taller than maxHeight.</summary>
        internal XSize Size(double columnWidth, double maxHeight)
        {
            double w = width != null ? width.Resolve(columnWidth) : Math.Min(data.PointWidth, columnWidth);
            double h = w * data.PixelHeight / data.PixelWidth;
            if (h > maxHeight)
            {
                w *= maxHeight / h;
                h = maxHeight;
            }
            return new XSize(w, h);
        }

        internal void Draw(XGraphics gfx, double x, double y, XSize size)
        {
            using (XImage image = data.Open())
            {
                gfx.DrawImage(image, x, y, size.Width, size.Height);
            }
        }
    }

    /// <summary>A paragraph of text. The stand-in keeps the text but does not draw it.</summary>
    public class Paragraph
    {
        internal string Text { get; }
        internal TextAlignment? Alignment { get; private set; }

        public Paragraph(string text)
        {
            Text = text;
        }

        public Paragraph SetTextAlignment(TextAlignment alignment)
        {
            Alignment = alignment;
            return this;
        }
    }
}
