/*
 * Writes an Excel workbook with one worksheet per entry in the report list, saves it to a file,
 * then tries to open it. For each entry, GenerateExcel sets the print layout and page headers,
 * applies number styles to column ranges, writes two header rows, then hands each report row to
 * addValueRow, which fills one worksheet row of 37 columns. The shared _currRow field carries the
 * next free row between GenerateExcel and addValueRow. It is reset to 1 for every sheet and must
 * point past the header rows before the first data row is written.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using OfficeOpenXml;

namespace Reports.Business.DebtorPriceGroupReportPerStatGroup
{
    public class ExcelBuilder : ReportBase
    {
        #region private fields
        /// <summary>
        /// The package lives only inside the using block of GenerateExcel and is disposed once the
        /// bytes are written, so the field cannot be used after that method returns.
        /// </summary>
        private ExcelPackage _book;
        /// <summary>
        /// Each entry becomes one worksheet, in list order.
        /// </summary>
        private readonly List<ReportBuilder> _reportData;
        /// <summary>
        /// Next worksheet row to write, 1-based like EPPlus cell addresses; rows 1 and 2 hold
        /// headers, so data starts at row 3.
        /// </summary>
        private int _currRow;
        #endregion

        public ExcelBuilder(List<ReportBuilder> reportData)
        {
            _reportData = reportData;
        }

        #region public methods
        public void GenerateExcel(string filename)
        {
            using (_book = new ExcelPackage())
            {
                foreach (var reportBuilder in _reportData)
                {
                    // The sheet is named by DebtorPriceGroup, so names must be distinct across the
                    // list, because EPPlus rejects a second sheet with an existing name; the new
                    // sheet is then fetched back by that name.
                    _book.Workbook.Worksheets.Add(reportBuilder.DebtorPriceGroup);
                    var sheet = _book.Workbook.Worksheets[reportBuilder.DebtorPriceGroup];

                    sheet.PrinterSettings.Orientation = eOrientation.Landscape;
                    sheet.PrinterSettings.PaperSize = ePaperSize.A4;
                    sheet.PrinterSettings.LeftMargin = 0.14m;
                    sheet.PrinterSettings.RightMargin = 0.05m;
                    sheet.View.PageLayoutView = false;
                    // Freezes the two header rows and the debtor columns 1 to 3, so the other
                    // columns scroll beside them.
                    sheet.View.FreezePanes(3, 4);
                    // Filter buttons sit on the column-header row 2, so sorting and filtering act
                    // on the data rows below it.
                    sheet.Cells[2, 1, 2, 40].AutoFilter = true;
                    // Set on all cells of the sheet before anything is written, so every later
                    // cell starts from 7-point Helvetica.
                    sheet.Cells.Style.Font.Size = 7f;
                    sheet.Cells.Style.Font.Name = "Helvetica";

                    sheet.HeaderFooter.FirstHeader.LeftAlignedText = "Lanmenex";
                    // The first-page header names the price group and the period, with From and To
                    // formatted as year-month-day.
                    sheet.HeaderFooter.FirstHeader.CenteredText = string.Format("Debitorgruppe {0}. Fra {1:yyyy-MM-dd} til {2:yyyy-MM-dd}",
                        reportBuilder.DebtorPriceGroup, reportBuilder.From, reportBuilder.To);
                    // Even and odd pages share one right-aligned text: the date the file was
                    // generated, a line break, and the codes &P and &N, which Excel replaces with
                    // the current page number and the page count when printing.
                    sheet.HeaderFooter.EvenHeader.RightAlignedText = sheet.HeaderFooter.OddHeader.RightAlignedText =
                        string.Format("{0:dd. MMM yyyy}\r\nPage: {1} / {2}", DateTime.Now, "&P", "&N");

                    // Number formats are applied per column before data is written and follow the
                    // header groups below: columns 3 to 6 decimal, quantity counts 7 to 21
                    // integer, year-to-date amounts 22 to 23 decimal, year-to-date quantities 24
                    // to 25 integer, and per-category amounts 26 to 37 decimal.
                    SetColumnStyleDecimal(3, ref sheet);
                    SetColumnStyleDecimal(4, ref sheet);
                    SetColumnStyleDecimal(5, ref sheet);
                    SetColumnStyleDecimal(6, ref sheet);
                    for (var col = 7; col <= 21; col++)
                    {
                        SetColumnStyleInteger(col, ref sheet);
                    }
                    for (var col = 22; col <= 23; col++)
                    {
                        SetColumnStyleDecimal(col, ref sheet);
                    }
                    for (var col = 24; col <= 25; col++)
                    {
                        SetColumnStyleInteger(col, ref sheet);
                    }
                    for (var col = 26; col <= 37; col++)
                    {
                        SetColumnStyleDecimal(col, ref sheet);
                    }

                    // Reset for each sheet, because the previous sheet left _currRow one past its
                    // last data row.
                    _currRow = 1;
                    // Row 1 groups the columns by merging ranges; for example, 4 to 6 spans the
                    // three amount columns OE Shop, EW and Kampagne labelled in row 2. The ranges
                    // must cover 1 to 37 without overlap and match the layout in addValueRow.
                    CreateHeaderMergeCell(_currRow, 1, 3, "Debitor", ref sheet, 11);
                    CreateHeaderMergeCell(_currRow, 4, 6, "Total Nt beløb", ref sheet, 11);
                    CreateHeaderMergeCell(_currRow, 7, 9, "Total antal", ref sheet, 11);
                    CreateHeaderMergeCell(_currRow, 10, 15, "OE Shop Antal Enheder", ref sheet, 11);
                    CreateHeaderMergeCell(_currRow, 16, 21, "EW Øvrige Antal Enheder", ref sheet, 11);
                    CreateHeaderMergeCell(_currRow, 22, 25, "År til dato", ref sheet, 11);
                    CreateHeaderMergeCell(_currRow, 26, 31, "OE Shop Beløb", ref sheet, 11);
                    CreateHeaderMergeCell(_currRow, 32, 37, "EW Øvrige Beløb", ref sheet, 11);
                    _currRow++;

                    // Row 2 labels each column, and the label order must match the order of values
                    // in addValueRow.
                    CreateHeaderCell(_currRow, 1, "Nr", ref sheet, 0);
                    CreateHeaderCell(_currRow, 2, "Konto", ref sheet, 0);
                    CreateHeaderCell(_currRow, 3, "Navn", ref sheet, 0);
                    CreateHeaderCell(_currRow, 4, "OE Shop", ref sheet, 0);
                    CreateHeaderCell(_currRow, 5, "EW", ref sheet, 0);
                    CreateHeaderCell(_currRow, 6, "Kampagne", ref sheet, 0);
                    CreateHeaderCell(_currRow, 7, "OE Shop", ref sheet, 0);
                    CreateHeaderCell(_currRow, 8, "EW", ref sheet, 0);
                    CreateHeaderCell(_currRow, 9, "Kampagne", ref sheet, 0);
                    CreateHeaderCell(_currRow, 10, "Alu", ref sheet, 0);
                    CreateHeaderCell(_currRow, 11, "Stål", ref sheet, 0);
                    CreateHeaderCell(_currRow, 12, "Cobra", ref sheet, 0);
                    CreateHeaderCell(_currRow, 13, "Dæk", ref sheet, 0);
                    CreateHeaderCell(_currRow, 14, "Mont.", ref sheet, 0);
                    CreateHeaderCell(_currRow, 15, "TPMS", ref sheet, 0);
                    CreateHeaderCell(_currRow, 16, "Alu", ref sheet, 0);
                    CreateHeaderCell(_currRow, 17, "Stål", ref sheet, 0);
                    CreateHeaderCell(_currRow, 18, "Cobra", ref sheet, 0);
                    CreateHeaderCell(_currRow, 19, "Dæk", ref sheet, 0);
                    CreateHeaderCell(_currRow, 20, "Mont.", ref sheet, 0);
                    CreateHeaderCell(_currRow, 21, "TPMS", ref sheet, 0);
                    CreateHeaderCell(_currRow, 22, "OE Beløb", ref sheet, 0);
                    CreateHeaderCell(_currRow, 23, "EW Beløb", ref sheet, 0);
                    CreateHeaderCell(_currRow, 24, "OE Antal", ref sheet, 0);
                    CreateHeaderCell(_currRow, 25, "EW Antal", ref sheet, 0);
                    CreateHeaderCell(_currRow, 26, "Alu", ref sheet, 0);
                    CreateHeaderCell(_currRow, 27, "Stål", ref sheet, 0);
                    CreateHeaderCell(_currRow, 28, "Cobra", ref sheet, 0);
                    CreateHeaderCell(_currRow, 29, "Dæk", ref sheet, 0);
                    CreateHeaderCell(_currRow, 30, "Mont.", ref sheet, 0);
                    CreateHeaderCell(_currRow, 31, "TPMS", ref sheet, 0);
                    CreateHeaderCell(_currRow, 32, "Alu", ref sheet, 0);
                    CreateHeaderCell(_currRow, 33, "Stål", ref sheet, 0);
                    CreateHeaderCell(_currRow, 34, "Cobra", ref sheet, 0);
                    CreateHeaderCell(_currRow, 35, "Dæk", ref sheet, 0);
                    CreateHeaderCell(_currRow, 36, "Mont.", ref sheet, 0);
                    CreateHeaderCell(_currRow, 37, "TPMS", ref sheet, 0);
                    // The taller row and wrapping let two-word labels such as "OE Beløb" break
                    // onto two lines in the narrow columns.
                    sheet.Row(_currRow).Height = 32d;
                    sheet.Cells[_currRow, 1, _currRow, 37].Style.WrapText = true;
                    _currRow++;

                    // Each call advances _currRow, so the first row lands on row 3; an empty
                    // ReportRows leaves a sheet with only the headers.
                    foreach (var row in reportBuilder.Report.ReportRows)
                    {
                        addValueRow(row, ref sheet);
                    }

                    // Widths are set after the data, in character units. The name column 3 is
                    // widest and the rest are narrow, so that 37 columns at font size 7 fit a
                    // landscape A4 page.
                    sheet.Column(1).Width = 7d;
                    sheet.Column(2).Width = 5d;
                    sheet.Column(3).Width = 19d;
                    sheet.Column(4).Width = 6.5;
                    sheet.Column(5).Width = 6.5;
                    sheet.Column(6).Width = 6.5;
                    sheet.Column(7).Width = 5d;
                    sheet.Column(8).Width = 5d;
                    sheet.Column(9).Width = 5d;
                    for (var col = 10; col <= 21; col++)
                    {
                        sheet.Column(col).Width = 5.4;
                    }
                    for (var col = 22; col <= 23; col++)
                    {
                        sheet.Column(col).Width = 6.5;
                    }
                    for (var col = 24; col <= 37; col++)
                    {
                        sheet.Column(col).Width = 6.5;
                    }
                }

                // Written while the package is still open inside the using block; any existing
                // file at filename is overwritten.
                File.WriteAllBytes(filename, _book.GetAsByteArray());
            }

            // Opening the file happens only after it is saved, and the path is quoted so that
            // spaces stay within one argument.
            try
            {
                Process.Start("excel.exe", string.Format("\"{0}\"", filename));
            }
            catch
            {
                // If excel.exe cannot be started, any exception falls back to opening the
                // containing folder in Explorer. A failure there is not caught and reaches the
                // caller after the file has already been written.
                Process.Start("explorer.exe", string.Format("\"{0}\"", Path.GetDirectoryName(filename)));
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Writes one report row into row _currRow, then advances it. Psa fields go under the OE
        /// Shop headers and Other fields under EW; for example, PsaQtyTyre lands in column 13 (OE
        /// Shop Antal Enheder, Dæk) and OtherQtyTyre in column 19. Moving a column here needs the
        /// same move in the headers, styles and widths.
        /// </summary>
        private void addValueRow(ReportRow row, ref ExcelWorksheet sheet)
        {
            sheet.Cells[_currRow, 1].Value = row.DebtorNo;
            sheet.Cells[_currRow, 2].Value = row.DebtorAccountNo;
            sheet.Cells[_currRow, 3].Value = row.DebtorName;
            sheet.Cells[_currRow, 4].Value = row.PsaAmount;
            sheet.Cells[_currRow, 5].Value = row.OtherAmount;
            sheet.Cells[_currRow, 6].Value = row.CampaignAmount;
            sheet.Cells[_currRow, 7].Value = row.PsaQtyTotal;
            sheet.Cells[_currRow, 8].Value = row.OtherQtyTotal;
            sheet.Cells[_currRow, 9].Value = row.CampaignQtyTotal;
            sheet.Cells[_currRow, 10].Value = row.PsaQtyAlloyRim;
            sheet.Cells[_currRow, 11].Value = row.PsaQtySteelRim;
            sheet.Cells[_currRow, 12].Value = row.PsaQtyCobra;
            sheet.Cells[_currRow, 13].Value = row.PsaQtyTyre;
            sheet.Cells[_currRow, 14].Value = row.PsaQtyMountings;
            sheet.Cells[_currRow, 15].Value = row.PsaQtyTPMS;
            sheet.Cells[_currRow, 16].Value = row.OtherQtyAlloyRim;
            sheet.Cells[_currRow, 17].Value = row.OtherQtySteelRim;
            sheet.Cells[_currRow, 18].Value = row.OtherQtyCobra;
            sheet.Cells[_currRow, 19].Value = row.OtherQtyTyre;
            sheet.Cells[_currRow, 20].Value = row.OtherQtyMountings;
            sheet.Cells[_currRow, 21].Value = row.OtherQtyTPMS;
            sheet.Cells[_currRow, 22].Value = row.YTDPsaAmount;
            sheet.Cells[_currRow, 23].Value = row.YTDOtherAmount;
            sheet.Cells[_currRow, 24].Value = row.PsaQtyYTD;
            sheet.Cells[_currRow, 25].Value = row.OtherQtyYTD;
            sheet.Cells[_currRow, 26].Value = row.PsaAmountAlloyRim;
            sheet.Cells[_currRow, 27].Value = row.PsaAmountSteelRim;
            sheet.Cells[_currRow, 28].Value = row.PsaAmountCobra;
            sheet.Cells[_currRow, 29].Value = row.PsaAmountTyre;
            sheet.Cells[_currRow, 30].Value = row.PsaAmountMountings;
            sheet.Cells[_currRow, 31].Value = row.PsaAmountTPMS;
            sheet.Cells[_currRow, 32].Value = row.OtherAmountAlloyRim;
            sheet.Cells[_currRow, 33].Value = row.OtherAmountSteelRim;
            sheet.Cells[_currRow, 34].Value = row.OtherAmountCobra;
            sheet.Cells[_currRow, 35].Value = row.OtherAmountTyre;
            sheet.Cells[_currRow, 36].Value = row.OtherAmountMountings;
            sheet.Cells[_currRow, 37].Value = row.OtherAmountTPMS;
            _currRow++;
        }
        #endregion
    }
}
