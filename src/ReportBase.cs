/*
 * Static Excel formatting helpers shared by report builders: bold, centred header cells,
 * optionally merged across columns, and number formats applied to whole columns.
 */
using OfficeOpenXml;

namespace Reports.Business
{
    public abstract class ReportBase
    {
        /// <summary>
        /// A fontSize of 0, the default, or below keeps the cell's existing font size.
        /// </summary>
        protected static void CreateHeaderCell(int row, int col, string text, ref ExcelWorksheet sheet, int fontSize = 0)
        {
            sheet.Cells[row, col].Value = text;
            sheet.Cells[row, col].Style.Font.Bold = true;

            sheet.Cells[row, col].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;

            if (fontSize > 0) 
                sheet.Cells[row, col].Style.Font.Size = fontSize;
        }

        /// <summary>
        /// Text and style go only on the first cell. After the merge, Excel shows that top-left
        /// cell across colStart to colEnd.
        /// </summary>
        protected static void CreateHeaderMergeCell(int row, int colStart, int colEnd, string text, ref ExcelWorksheet sheet, int fontSize = 0)
        {
            CreateHeaderCell(row, colStart, text, ref sheet, fontSize);
            // Sets the size again; as in CreateHeaderCell, a fontSize of 0 or less leaves it
            // unchanged.
            if (fontSize > 0)
                sheet.Cells[row, colStart].Style.Font.Size = fontSize;
            sheet.Cells[row, colStart, row, colEnd].Merge = true;
        }


        protected static void SetColumnStyleDecimal(int col, ref ExcelWorksheet sheet)
        {
            sheet.Column(col).Style.Numberformat.Format = null;
            // Two decimals with thousands grouping, so 1234567.5 displays as 1,234,567.50, with
            // separators following Excel's locale.
            sheet.Column(col).Style.Numberformat.Format = "#,###,##0.00";
        }

        protected static void SetColumnStyleInteger(int col, ref ExcelWorksheet sheet)
        {
            sheet.Column(col).Style.Numberformat.Format = null;
            // Whole numbers only: 2.6 displays as 3 while the stored value stays 2.6.
            sheet.Column(col).Style.Numberformat.Format = "0";
        }

        protected void SetColumnStyleDateTime(int col, ref ExcelWorksheet sheet)
        {
            sheet.Column(col).Style.Numberformat.Format = null;
            // Uses the short date pattern of the culture running this code.
            sheet.Column(col).Style.Numberformat.Format = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
        }




    }
}
