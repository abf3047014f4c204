/*
 * Writes an EPPlus workbook with one worksheet per ReportBuilder, named after its debtor price
 * group, and saves it to the given file. Each sheet gets landscape A4 print settings, a page
 * header, two header rows and then one row per ReportRow. _currRow is shared by GenerateExcel and
 * addValueRow as the next row to write, and it is reset to 1 for every sheet. After saving, the
 * file is opened in Excel, or its folder in Explorer if Excel cannot be started.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using OfficeOpenXml;

namespace Reports.Business.DebtorPriceGroupReport
{
    public class ExcelBuilder : ReportBase
    {
        private ExcelPackage _book;
        private readonly List<ReportBuilder> _reportData;

        /// <summary>
        /// 1-based row index of the next row to write; addValueRow advances it after each data row.
        /// </summary>
        private int _currRow;

        public ExcelBuilder(List<ReportBuilder> reportData)
        {
            _reportData = reportData;
        }

        public void GenerateExcel(string filename)
        {
            // The package is disposed at the end of the block, so _book is unusable after
            // GenerateExcel returns.
            using (_book = new ExcelPackage())
            {

                foreach (var reportBuilder in _reportData)
                {
                    // The sheet name is the price group, so two builders with the same group name
                    // would collide in Worksheets.Add.
                    _book.Workbook.Worksheets.Add(reportBuilder.DebtorPriceGroup);
                    var sheet = _book.Workbook.Worksheets[reportBuilder.DebtorPriceGroup];
                    sheet.PrinterSettings.Orientation = eOrientation.Landscape;
                    sheet.PrinterSettings.PaperSize = ePaperSize.A4;
                    sheet.PrinterSettings.LeftMargin = 0.14m;
                    sheet.PrinterSettings.RightMargin = 0.14m;
                    sheet.View.PageLayoutView = true;
                    sheet.Cells.Style.Font.Size = 7f;
                    sheet.Cells.Style.Font.Name = "Helvetica";

                    sheet.HeaderFooter.FirstHeader.LeftAlignedText = "Lanmenex";
                    sheet.HeaderFooter.FirstHeader.CenteredText = string.Format("Debitorgruppe {0}. Fra {1:yyyy-MM-dd} til {2:yyyy-MM-dd}", reportBuilder.DebtorPriceGroup, reportBuilder.From, reportBuilder.To);
                    // "&P" and "&N" are Excel header codes for the current page number and the
                    // total page count; the chained assignment gives even and odd pages the same
                    // right-hand header.
                    sheet.HeaderFooter.EvenHeader.RightAlignedText = sheet.HeaderFooter.OddHeader.RightAlignedText = string.Format("{0:dd. MMM yyyy}\r\nPage: {1} / {2}", DateTime.Now, "&P", "&N");

                    // Columns 3 and 4 (quantity total and amount) get the decimal style, and
                    // columns 5 to 10 (the per-type unit counts) get the integer style, through
                    // the inherited helpers.
                    SetColumnStyleDecimal(3, ref sheet);
                    SetColumnStyleDecimal(4, ref sheet);
                    for (int i = 5; i <= 10; i++)
                    {
                        SetColumnStyleInteger(i, ref sheet);
                    }

                    _currRow = 1;

                    // The first header row groups the columns: 1–2 for the debtor, 3–4 for totals
                    // and 5–10 for unit counts, matching the labels on the next row.
                    CreateHeaderMergeCell(_currRow, 1, 2, "Debitor", ref sheet);
                    CreateHeaderMergeCell(_currRow, 3, 4, "Totaler", ref sheet);
                    CreateHeaderMergeCell(_currRow, 5, 10, "Antal Enheder", ref sheet);
                    _currRow++;

                    CreateHeaderCell(_currRow, 1, "Nr", ref sheet);
                    CreateHeaderCell(_currRow, 2, "Navn", ref sheet);
                    CreateHeaderCell(_currRow, 3, "Antal", ref sheet);
                    CreateHeaderCell(_currRow, 4, "Beløb Nt", ref sheet);
                    CreateHeaderCell(_currRow, 5, "Alu", ref sheet);
                    CreateHeaderCell(_currRow, 6, "Stål", ref sheet);
                    CreateHeaderCell(_currRow, 7, "Cobra", ref sheet);
                    CreateHeaderCell(_currRow, 8, "Dæk", ref sheet);
                    CreateHeaderCell(_currRow, 9, "Mont.", ref sheet);
                    CreateHeaderCell(_currRow, 10, "TPMS", ref sheet);
                    // The taller row, together with wrapping on columns 1–7, lets the column
                    // labels break over two lines within the narrow column widths set below.
                    sheet.Row(_currRow).Height = 32;

                    sheet.Cells[_currRow, 1, _currRow, 7].Style.WrapText = true;
                    _currRow++;

                    foreach (var reportRow in reportBuilder.Report.ReportRows)
                    {
                        addValueRow(reportRow, ref sheet);
                    }

                    // Widths are fixed values in the sheet's own units: 10 and 24 for number and
                    // name, about 9–10 for the totals and 6 for each unit column.
                    sheet.Column(1).Width = 10;
                    sheet.Column(2).Width = 24;
                    sheet.Column(3).Width = 8.75;
                    sheet.Column(4).Width = 9.9;
                    for (int i = 5; i <= 10; i++)
                    {
                        sheet.Column(i).Width = 6;
                    }
                }

                // The bytes are written inside the using block because the package is disposed at
                // its end.
                File.WriteAllBytes(filename, _book.GetAsByteArray());
            }
            // If starting excel.exe throws, the containing folder is opened instead; an exception
            // from that fallback is not caught and reaches the caller.
            try
            {
                Process.Start("excel.exe", string.Format("\"{0}\"", filename));
            }
            catch
            {
                Process.Start("explorer.exe", string.Format("\"{0}\"", Path.GetDirectoryName(filename)));
            }
        }

        /// <summary>
        /// Writes one ReportRow across columns 1 to 10 in the order of the header labels, then
        /// moves _currRow to the next row.
        /// </summary>
        private void addValueRow(ReportRow row, ref ExcelWorksheet sheet)
        {
            sheet.Cells[_currRow, 1].Value = row.DebtorNo;
            sheet.Cells[_currRow, 2].Value = row.DebtorName;
            sheet.Cells[_currRow, 3].Value = row.QtyTotal;
            sheet.Cells[_currRow, 4].Value = row.Amount;
            sheet.Cells[_currRow, 5].Value = row.QtyAlloyRim;
            sheet.Cells[_currRow, 6].Value = row.QtySteelRim;
            sheet.Cells[_currRow, 7].Value = row.QtyCobra;
            sheet.Cells[_currRow, 8].Value = row.QtyTyre;
            sheet.Cells[_currRow, 9].Value = row.QtyMountings;
            sheet.Cells[_currRow, 10].Value = row.QtyTPMS;
            _currRow++;
        }
    }
}
