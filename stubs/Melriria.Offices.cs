// Stand-in for the maker's Melriria.DotNetCore.Tools.Offices export library: the factory, its
// builder, Cell, CellStyle and the enums the controllers call, writing a real .xlsx with NPOI
// to the current response.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Melriria.DotNetCore.Tools.Offices;
using Melriria.DotNetCore.Tools.Offices.Core;
using Microsoft.AspNetCore.Http;
using Microsoft.Net.Http.Headers;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace Melriria.DotNetCore.Tools.Offices.Core
{
    public enum ExportFormat { Excel }

    // Values are NPOI's, so they cast straight across.
    public enum HorizontalAlignment { Center = 2 }

    public enum VerticalAlignment { Center = 1 }

    public enum FillPattern { SolidForeground = 1 }

    public enum Color { Black = 8, Yellow = 13 }

    public class Cell
    {
        public Cell(object value, int columnSpan = 1, int rowSpan = 1)
        {
            Value = value;
            ColumnSpan = columnSpan;
            RowSpan = rowSpan;
        }

        public object Value { get; set; }
        public int ColumnSpan { get; set; }
        public int RowSpan { get; set; }
    }

    public class CellStyle
    {
        public HorizontalAlignment Alignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public Color BackgroundColor { get; set; }
        public FillPattern FillPattern { get; set; }
        public Color BorderColor { get; set; }
        public Color FontColor { get; set; }
        public short FontSize { get; set; }
        public short FontBoldWeight { get; set; }
        public bool IsWrap { get; set; }
    }
}

namespace Melriria.DotNetCore.Tools.Offices
{
    public interface IExportFactory
    {
        IExportBuilder Create(ExportFormat format);
    }

    public interface IExportBuilder
    {
        IExportBuilder Head(params Cell[] cells);
        IExportBuilder HeadStyle(CellStyle style);
        IExportBuilder Body<T>(IEnumerable<T> list, params string[] fields);
        IExportBuilder BodyStyle(CellStyle style);
        Task DownloadAsync(string fileName);
    }
}

namespace Melriria.DotNetCore.Tools
{
    public class ExportFactory : IExportFactory
    {
        private readonly IHttpContextAccessor httpContextAccessor;

        public ExportFactory(IHttpContextAccessor httpContextAccessor)
        {
            this.httpContextAccessor = httpContextAccessor;
        }

        public IExportBuilder Create(ExportFormat format)
        {
            return new ExcelExportBuilder(httpContextAccessor.HttpContext);
        }
    }

    /// <summary>
    /// Head rows are laid out left to right around the cells that earlier rows span into.
    /// </summary>
    public class ExcelExportBuilder : IExportBuilder
    {
        private readonly HttpContext httpContext;
        private readonly XSSFWorkbook workbook = new XSSFWorkbook();
        private readonly ISheet sheet;
        private readonly HashSet<(int, int)> taken = new HashSet<(int, int)>();
        private readonly List<ICell> headCells = new List<ICell>();
        private readonly List<ICell> bodyCells = new List<ICell>();
        private int rowIndex;

        public ExcelExportBuilder(HttpContext httpContext)
        {
            this.httpContext = httpContext;
            sheet = workbook.CreateSheet();
        }

        private IRow Row(int index)
        {
            return sheet.GetRow(index) ?? sheet.CreateRow(index);
        }

        public IExportBuilder Head(params Cell[] cells)
        {
            var column = 0;
            foreach (var cell in cells)
            {
                while (taken.Contains((rowIndex, column)))
                {
                    column++;
                }
                var excelCell = Row(rowIndex).CreateCell(column);
                excelCell.SetCellValue(Convert.ToString(cell.Value));
                headCells.Add(excelCell);
                for (var r = 0; r < cell.RowSpan; r++)
                {
                    for (var c = 0; c < cell.ColumnSpan; c++)
                    {
                        taken.Add((rowIndex + r, column + c));
                    }
                }
                if (cell.RowSpan > 1 || cell.ColumnSpan > 1)
                {
                    sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex + cell.RowSpan - 1, column, column + cell.ColumnSpan - 1));
                }
                column += cell.ColumnSpan;
            }
            rowIndex++;
            return this;
        }

        public IExportBuilder HeadStyle(CellStyle style)
        {
            Apply(headCells, style);
            return this;
        }

        public IExportBuilder Body<T>(IEnumerable<T> list, params string[] fields)
        {
            var properties = fields.Select(f => typeof(T).GetProperty(f, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)).ToArray();
            foreach (var item in list)
            {
                var row = Row(rowIndex++);
                for (var i = 0; i < properties.Length; i++)
                {
                    var excelCell = row.CreateCell(i);
                    var value = properties[i]?.GetValue(item);
                    if (value is IConvertible && !(value is string) && !(value is DateTime) && !(value is bool))
                    {
                        excelCell.SetCellValue(Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else if (value is DateTime date)
                    {
                        // Dates as yyyy-MM-dd (with the time when there is one), not the invariant MM/dd/yyyy.
                        excelCell.SetCellValue(date.ToString(date.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        excelCell.SetCellValue(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                    }
                    bodyCells.Add(excelCell);
                }
            }
            return this;
        }

        public IExportBuilder BodyStyle(CellStyle style)
        {
            Apply(bodyCells, style);
            return this;
        }

        private void Apply(List<ICell> cells, CellStyle style)
        {
            var cellStyle = workbook.CreateCellStyle();
            cellStyle.Alignment = (NPOI.SS.UserModel.HorizontalAlignment)style.Alignment;
            cellStyle.VerticalAlignment = (NPOI.SS.UserModel.VerticalAlignment)style.VerticalAlignment;
            cellStyle.FillPattern = (NPOI.SS.UserModel.FillPattern)style.FillPattern;
            cellStyle.FillForegroundColor = (short)style.BackgroundColor;
            cellStyle.WrapText = style.IsWrap;
            if (style.BorderColor != 0)
            {
                cellStyle.BorderTop = cellStyle.BorderBottom = cellStyle.BorderLeft = cellStyle.BorderRight = BorderStyle.Thin;
                cellStyle.TopBorderColor = cellStyle.BottomBorderColor = cellStyle.LeftBorderColor = cellStyle.RightBorderColor = (short)style.BorderColor;
            }
            var font = workbook.CreateFont();
            font.FontHeightInPoints = style.FontSize;
            font.IsBold = style.FontBoldWeight >= 700;
            if (style.FontColor != 0)
            {
                font.Color = (short)style.FontColor;
            }
            cellStyle.SetFont(font);
            cells.ForEach(c => c.CellStyle = cellStyle);
        }

        public async Task DownloadAsync(string fileName)
        {
            using var stream = new MemoryStream();
            workbook.Write(stream, true);
            var response = httpContext.Response;
            response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
            var disposition = new ContentDispositionHeaderValue("attachment");
            disposition.SetHttpFileName((string.IsNullOrEmpty(fileName) ? "export" : fileName) + ".xlsx");
            response.Headers.ContentDisposition = disposition.ToString();
            await response.Body.WriteAsync(stream.ToArray()).ConfigureAwait(false);
        }
    }
}
