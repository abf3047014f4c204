/*
 * Writes the built report data to an Excel workbook with EPPlus, one worksheet per ReportBuilder,
 * then tries to open the saved file. For each builder it sets up printing and page headers, writes
 * two header rows, writes one data row per ReportRow through addValueRow, and then sets column
 * widths. _currRow is shared between GenerateExcel and addValueRow and is reset to 1 for each
 * sheet. The 23-column layout is fixed and must stay the same in the merged titles, the header
 * cells, the column styles and addValueRow.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using OfficeOpenXml;

namespace Reports.Business.JALLATRAReport
{
    public class ExcelBuilder : ReportBase
    {
        private ExcelPackage _book;
        private readonly List<ReportBuilder> _reportData;
        /// <summary>
        /// Next worksheet row to write; data rows start at 3 because rows 1 and 2 hold the two
        /// header rows.
        /// </summary>
        private int _currRow;

        public ExcelBuilder(List<ReportBuilder> reportData)
        {
            _reportData = reportData;
        }

        public void GenerateExcel(string filename)
        {
            // The package lives only inside this block; the bytes are written to disk before it is
            // disposed, so the launch below works on the finished file.
            using (_book = new ExcelPackage())
            {
                foreach (var rep in _reportData)
                {
                    // Each sheet is named after its builder's price group and then fetched back by
                    // that same name.
                    _book.Workbook.Worksheets.Add(rep.DebtorPriceGroup);
                    var sheet = _book.Workbook.Worksheets[rep.DebtorPriceGroup];
                    sheet.PrinterSettings.Orientation = eOrientation.Landscape;
                    sheet.PrinterSettings.PaperSize = ePaperSize.A4;
                    sheet.PrinterSettings.LeftMargin = 0.14m;
                    sheet.PrinterSettings.RightMargin = 0.05m;
                    sheet.View.PageLayoutView = true;
                    sheet.Cells.Style.Font.Size = 7;
                    sheet.Cells.Style.Font.Name = "Helvetica";

                    sheet.HeaderFooter.FirstHeader.LeftAlignedText = "Lanmenex";
                    sheet.HeaderFooter.FirstHeader.CenteredText = string.Format("Debitorgruppe {0}. Fra {1:yyyy-MM-dd} til {2:yyyy-MM-dd}",
                                                                                rep.DebtorPriceGroup, rep.From, rep.To);
                    // &P and &N are Excel header codes for the current page number and the page
                    // count, so the right-hand text is filled in on each printed page; the
                    // first-page header carries the group and period instead.
                    sheet.HeaderFooter.EvenHeader.RightAlignedText = sheet.HeaderFooter.OddHeader.RightAlignedText =
                    string.Format("{0:dd. MMM yyyy}\r\nPage: {1} / {2}", DateTime.Now, "&P", "&N");

                    // Column formats follow the data layout in addValueRow: 4 and 5 are period
                    // amounts, 6 to 19 are quantities, 20 and 21 are year-to-date amounts, and 22
                    // and 23 are year-to-date quantities.
                    SetColumnStyleDecimal(5, ref sheet);
                    SetColumnStyleDecimal(4, ref sheet);
                    for (int i = 6; i <= 19; i++)
                        SetColumnStyleInteger(i, ref sheet);
                    SetColumnStyleDecimal(20, ref sheet);
                    SetColumnStyleDecimal(21, ref sheet);
                    SetColumnStyleInteger(22, ref sheet);
                    SetColumnStyleInteger(23, ref sheet);

                    // Row 1 holds merged group titles whose spans (1–3, 4–5, 6–7, 8–13, 14–19,
                    // 20–23) cover exactly the 23 columns labelled in row 2.
                    _currRow = 1;
                    // ReSharper disable CanBeReplacedWithTryCastAndCheckForNull
                    CreateHeaderMergeCell(_currRow, 1, 3, "Debitor", ref sheet, 11);
                    CreateHeaderMergeCell(_currRow, 4, 5, "Total Nt beløb", ref sheet, 11);
                    CreateHeaderMergeCell(_currRow, 6, 7, "Total antal", ref sheet, 11);
                    CreateHeaderMergeCell(_currRow, 8, 13, "PSA Shop Antal Enheder", ref sheet, 11);
                    CreateHeaderMergeCell(_currRow, 14, 19, "EW Øvrige Antal Enheder", ref sheet, 11);
                    CreateHeaderMergeCell(_currRow, 20, 23, "År til dato", ref sheet, 11);
                    _currRow++;
                    CreateHeaderCell(_currRow, 1, "Nr", ref sheet);
                    CreateHeaderCell(_currRow, 2, "Konto", ref sheet);
                    CreateHeaderCell(_currRow, 3, "Navn", ref sheet);
                    CreateHeaderCell(_currRow, 4, "PSA Shop", ref sheet);
                    CreateHeaderCell(_currRow, 5, "EW", ref sheet);
                    CreateHeaderCell(_currRow, 6, "PSA Shop", ref sheet);
                    CreateHeaderCell(_currRow, 7, "EW", ref sheet);
                    CreateHeaderCell(_currRow, 8, "Alu", ref sheet);
                    CreateHeaderCell(_currRow, 9, "Stål", ref sheet);
                    CreateHeaderCell(_currRow, 10, "Cobra", ref sheet);
                    CreateHeaderCell(_currRow, 11, "Dæk", ref sheet);
                    CreateHeaderCell(_currRow, 12, "Mont.", ref sheet);
                    CreateHeaderCell(_currRow, 13, "TPMS", ref sheet);
                    CreateHeaderCell(_currRow, 14, "Alu", ref sheet);
                    CreateHeaderCell(_currRow, 15, "Stål", ref sheet);
                    CreateHeaderCell(_currRow, 16, "Cobra", ref sheet);
                    CreateHeaderCell(_currRow, 17, "Dæk", ref sheet);
                    CreateHeaderCell(_currRow, 18, "Mont.", ref sheet);
                    CreateHeaderCell(_currRow, 19, "TPMS", ref sheet);
                    CreateHeaderCell(_currRow, 20, "PSA Beløb", ref sheet);
                    CreateHeaderCell(_currRow, 21, "EW Beløb", ref sheet);
                    CreateHeaderCell(_currRow, 22, "PSA Antal", ref sheet);
                    CreateHeaderCell(_currRow, 23, "EW Antal", ref sheet);
                    // ReSharper restore CanBeReplacedWithTryCastAndCheckForNull
                    sheet.Row(_currRow).Height = 32;
                    // Only the second header row gets the taller height and wrapping, since its
                    // labels sit in columns that are set to small widths below.
                    sheet.Cells[_currRow, 1, _currRow, 23].Style.WrapText = true;
                    _currRow++;
                    // Rows are written in the order of rep.Report.ReportRows, and addValueRow
                    // advances _currRow after each one.
                    foreach (var row in rep.Report.ReportRows)
                        addValueRow(row, ref sheet);

                    // Columns 8 to 23, the per-item counts and all four year-to-date columns,
                    // share one width of 5.4.
                    sheet.Column(1).Width = 7;
                    sheet.Column(2).Width = 5;
                    sheet.Column(3).Width = 20;
                    sheet.Column(4).Width = 7.5;
                    sheet.Column(5).Width = 7.5;
                    sheet.Column(6).Width = 5;
                    sheet.Column(7).Width = 5;
                    for (int i = 8; i <= 23; i++)
                        sheet.Column(i).Width = 5.4;
                }
                // GetAsByteArray serializes the whole workbook, and WriteAllBytes overwrites any
                // existing file at filename.
                File.WriteAllBytes(filename, _book.GetAsByteArray());
            }

            // If starting Excel throws for any reason, the catch opens the file's folder in
            // Explorer instead; an exception from that second call is not caught here.
            try
            {
                Process.Start("excel.exe", String.Format("\"{0}\"", filename));
            }
            catch
            {
                Process.Start("explorer.exe", String.Format("\"{0}\"", Path.GetDirectoryName(filename)));
            }
        }

        /// <summary>
        /// Writes one ReportRow into the current row in the same 23-column order as the header row,
        /// then moves _currRow down by one; it relies on GenerateExcel having set _currRow to the
        /// first free row.
        /// </summary>
        private void addValueRow(ReportRow row, ref ExcelWorksheet sheet)
        {
            // ReSharper disable CanBeReplacedWithTryCastAndCheckForNull
            sheet.Cells[_currRow, 1].Value = row.DebtorNo;
            sheet.Cells[_currRow, 2].Value = row.DebtorAccountNo;
            sheet.Cells[_currRow, 3].Value = row.DebtorName;
            sheet.Cells[_currRow, 4].Value = row.PsaAmount;
            sheet.Cells[_currRow, 5].Value = row.OtherAmount;
            sheet.Cells[_currRow, 6].Value = row.PsaQtyTotal;
            sheet.Cells[_currRow, 7].Value = row.OtherQtyTotal;

            sheet.Cells[_currRow, 8].Value = row.PsaQtyAlloyRim;
            sheet.Cells[_currRow, 9].Value = row.PsaQtySteelRim;
            sheet.Cells[_currRow, 10].Value = row.PsaQtyCobra;
            sheet.Cells[_currRow, 11].Value = row.PsaQtyTyre;
            sheet.Cells[_currRow, 12].Value = row.PsaQtyMountings;
            sheet.Cells[_currRow, 13].Value = row.PsaQtyTPMS;

            sheet.Cells[_currRow, 14].Value = row.OtherQtyAlloyRim;
            sheet.Cells[_currRow, 15].Value = row.OtherQtySteelRim;
            sheet.Cells[_currRow, 16].Value = row.OtherQtyCobra;
            sheet.Cells[_currRow, 17].Value = row.OtherQtyTyre;
            sheet.Cells[_currRow, 18].Value = row.OtherQtyMountings;
            sheet.Cells[_currRow, 19].Value = row.OtherQtyTPMS;

            sheet.Cells[_currRow, 20].Value = row.YTDPsaAmount;
            sheet.Cells[_currRow, 21].Value = row.YTDOtherAmount;

            sheet.Cells[_currRow, 22].Value = row.PsaQtyYTD;
            sheet.Cells[_currRow, 23].Value = row.OtherQtyYTD;
            // ReSharper restore CanBeReplacedWithTryCastAndCheckForNull
            _currRow++;
        }
    }
}
