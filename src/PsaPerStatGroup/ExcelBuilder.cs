/*
 * Writes one Excel workbook from a list of ReportBuilder results, with one worksheet per debtor
 * price group, and then tries to open the file. GenerateExcel sets up each sheet's print layout,
 * two header rows and column formats, then hands each ReportRow to addValueRow, which fills one
 * row of 35 cells. The two methods share the _currRow cursor. GenerateExcel resets it to 1 for
 * every sheet and moves it past the headers, and addValueRow writes at it and then moves it down
 * one row. Header cells and column formats come from the static helpers in ReportBase.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using OfficeOpenXml;
using Reports.Data;

namespace Reports.Business.PsaPerStatGroup
{
    public class ExcelBuilder : ReportBase
    {
        /// <summary>
        /// Valid only inside the using block in GenerateExcel. The package is disposed when that
        /// block ends, after its bytes have been written to disk.
        /// </summary>
        private ExcelPackage _book;
        private readonly List<ReportBuilder> _reportData;

        /// <summary>
        /// Next row to write on the current sheet. It is shared with addValueRow and reset to 1 at
        /// the start of each sheet.
        /// </summary>
        private int _currRow;
        
        /// <summary>
        /// The list is kept by reference, and its order sets the order of the worksheets.
        /// </summary>
        public ExcelBuilder(List<ReportBuilder> reportData)
        {
            _reportData = reportData;
        }

        public void GenerateExcel(string filename)
        {
            
            using (_book = new ExcelPackage())
            {
                // Each builder's DebtorPriceGroup is used as the new sheet's name and again to
                // look the sheet up. The values must therefore be distinct and valid as worksheet
                // names.
                foreach (var reportBuilder in _reportData)
                {
                    //Tilføj sheet
                    _book.Workbook.Worksheets.Add(reportBuilder.DebtorPriceGroup);

                    //Vælg det netop tilføjet udsnit
                    var sheet = _book.Workbook.Worksheets[reportBuilder.DebtorPriceGroup];

                    // Print setup for the 35-column layout: landscape A4 with narrow left and
                    // right margins.
                    sheet.PrinterSettings.Orientation = eOrientation.Landscape;
                    sheet.PrinterSettings.PaperSize = ePaperSize.A4;
                    sheet.PrinterSettings.LeftMargin = 0.14m;
                    sheet.PrinterSettings.RightMargin = 0.05m;

                    sheet.View.PageLayoutView = true;
                    // Small default font for every cell. Header cells raise it to 11 through the
                    // fontSize argument.
                    sheet.Cells.Style.Font.Size = 7;
                    sheet.Cells.Style.Font.Name = "Helvetica";
                    sheet.HeaderFooter.FirstHeader.LeftAlignedText = "Lanmenex";
                    // The first-page header names the price group and the From and To dates in
                    // yyyy-MM-dd form.
                    sheet.HeaderFooter.FirstHeader.CenteredText = string.Format("Debitorgruppe {0}. Fra {1:yyyy-MM-dd} til {2:yyyy-MM-dd}", reportBuilder.DebtorPriceGroup, reportBuilder.From, reportBuilder.To);
                    // Even and odd pages both get the print date and a page counter. &P and &N are
                    // Excel header codes that Excel replaces with the current page number and the
                    // total page count.
                    sheet.HeaderFooter.EvenHeader.RightAlignedText = sheet.HeaderFooter.OddHeader.RightAlignedText = string.Format("{0:dd. MMM yyyy}\r\nPage: {1} / {2}", DateTime.Now, "&P", "&N");

                   
                    //Kolonneformat
                    SetColumnStyleDecimal(5, ref sheet);
                    // Column numbers here must match the positions written in addValueRow: 4-5
                    // decimal, 6-19 integer quantities, 20-35 decimal amounts.
                    SetColumnStyleDecimal(4, ref sheet);

                    for (var i = 6; i <= 19; i++)
                    {
                        SetColumnStyleInteger(i, ref sheet);
                    }

                    for (var i = 20; i <= 35; i++)
                    {
                        SetColumnStyleDecimal(i, ref sheet);
                    }



                    //Header
                    _currRow = 1;
                    // Row 1 holds group captions merged over the columns that the row-2 captions
                    // and addValueRow fill. The ranges 1-3, 4-5, 6-7, 8-13, 14-19, 20-23, 24-29
                    // and 30-35 cover columns 1 to 35 with no gap, so moving a column means
                    // changing all three places.
                    CreateHeaderMergeCell(_currRow, 1, 3, "Debitor", ref sheet, 11);
                    CreateHeaderMergeCell(_currRow, 4, 5, "Total Nt beløb", ref sheet, 11);
                    CreateHeaderMergeCell(_currRow, 6, 7, "Total antal", ref sheet, 11);
                    CreateHeaderMergeCell(_currRow, 8, 13, "PSA Shop Antal Enheder", ref sheet, 11);
                    CreateHeaderMergeCell(_currRow, 14, 19, "EW Øvrige Antal Enheder", ref sheet, 11);
                    CreateHeaderMergeCell(_currRow, 20, 23, "År til dato", ref sheet, 11);
                    CreateHeaderMergeCell(_currRow, 24, 29, "PSA Shop Beløb", ref sheet, 11);
                    CreateHeaderMergeCell(_currRow, 30, 35, "EW Øvrige Beløb", ref sheet, 11);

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
                    CreateHeaderCell(_currRow, 24, "Alu", ref sheet);
                    CreateHeaderCell(_currRow, 25, "Stål", ref sheet);
                    CreateHeaderCell(_currRow, 26, "Cobra", ref sheet);
                    CreateHeaderCell(_currRow, 27, "Dæk", ref sheet);
                    CreateHeaderCell(_currRow, 28, "Mont.", ref sheet);
                    CreateHeaderCell(_currRow, 29, "TPMS", ref sheet);
                    CreateHeaderCell(_currRow, 30, "Alu", ref sheet);
                    CreateHeaderCell(_currRow, 31, "Stål", ref sheet);
                    CreateHeaderCell(_currRow, 32, "Cobra", ref sheet);
                    CreateHeaderCell(_currRow, 33, "Dæk", ref sheet);
                    CreateHeaderCell(_currRow, 34, "Mont.", ref sheet);
                    CreateHeaderCell(_currRow, 35, "TPMS", ref sheet);
                    // A taller row plus wrapping lets captions such as "PSA Shop" break onto a
                    // second line in the narrow columns.
                    sheet.Row(_currRow).Height = 32;
                    sheet.Cells[_currRow, 1, _currRow, 35].Style.WrapText = true;

                    // Data starts on row 3.
                    _currRow++;

                    // An empty ReportRows list leaves a sheet with only the two header rows.
                    foreach (ReportRow row in reportBuilder.Report.ReportRows)
                    {
                        addValueRow(row, ref sheet);
                    }

                    // Widths are in Excel character units and are set after the data is written.
                    // Columns 8-23 get 5.4 and the amount columns 24-35 get 6.5.
                    sheet.Column(1).Width = 7;
                    sheet.Column(2).Width = 5;
                    sheet.Column(3).Width = 20;
                    sheet.Column(4).Width = 7.5;
                    sheet.Column(5).Width = 7.5;
                    sheet.Column(6).Width = 5;
                    sheet.Column(7).Width = 5;

                    for (int i = 8; i <= 23; i++)
                    {
                        sheet.Column(i).Width = 5.4;
                    }

                    for (int i = 24; i <= 35; i++)
                    {
                        sheet.Column(i).Width = 6.5;
                    }

                   


                }


                // Serialises the whole package and overwrites any existing file at filename. This
                // must run before the using block disposes _book.
                File.WriteAllBytes(filename, _book.GetAsByteArray());
            }

            // The file is already saved at this point. If starting Excel throws, for instance
            // because excel.exe cannot be found, the folder holding the file is opened in Explorer
            // instead. A failure in that fallback is not caught and reaches the caller.
            try
            {
                Process.Start("excel.exe", $"\"{filename}\"");
            }
            catch
            {
                Process.Start("explorer.exe", $"\"{Path.GetDirectoryName(filename)}\"");
            }
            
        }

        /// <summary>
        /// Writes one ReportRow across columns 1 to 35 of the row at _currRow, then advances
        /// _currRow. Values are assigned unconverted, so the column number formats set in
        /// GenerateExcel decide how they display. The column order here must match the captions
        /// built in GenerateExcel.
        /// </summary>
        private void addValueRow(ReportRow row, ref ExcelWorksheet sheet)
        {
            //Nr
            sheet.Cells[_currRow, 1].Value = row.DebtorNo;

            //Konto
            sheet.Cells[_currRow, 2].Value = row.DebtorAccountNo;

            
            //Navn
            sheet.Cells[_currRow, 3].Value = row.DebtorName;

            //PSA Nt beløb
            sheet.Cells[_currRow, 4].Value = row.PsaAmount;

            //PSA Other beløb
            sheet.Cells[_currRow, 5].Value = row.OtherAmount;


            //PSA Qty
            sheet.Cells[_currRow, 6].Value = row.PsaQtyTotal;

            //Other Qty
            sheet.Cells[_currRow, 7].Value = row.OtherQtyTotal;



            //PSA rim
            sheet.Cells[_currRow, 8].Value = row.PsaQtyAlloyRim;

            //PSA stål
            sheet.Cells[_currRow, 9].Value = row.PsaQtySteelRim;

            //PSA cobra
            sheet.Cells[_currRow, 10].Value = row.PsaQtyCobra;

            //PSA tyre
            sheet.Cells[_currRow, 11].Value = row.PsaQtyTyre;

            //PSA mounting
            sheet.Cells[_currRow, 12].Value = row.PsaQtyMountings;

            //PSA TPMS
            sheet.Cells[_currRow, 13].Value = row.PsaQtyTPMS;
 

            //Other rim
            sheet.Cells[_currRow, 14].Value = row.OtherQtyAlloyRim;

            //Other stål
            sheet.Cells[_currRow, 15].Value = row.OtherQtySteelRim;

            //Other cobra
            sheet.Cells[_currRow, 16].Value = row.OtherQtyCobra;

            //Other tyre
            sheet.Cells[_currRow, 17].Value = row.OtherQtyTyre;

            //Other mounting
            sheet.Cells[_currRow, 18].Value = row.OtherQtyMountings;

            //Other TPMS
            sheet.Cells[_currRow, 19].Value = row.OtherQtyTPMS;
            
            

            //Beløb år til dato PSA Shop
            sheet.Cells[_currRow, 20].Value = row.YTDPsaAmount;

            //Beløb år til dato EW andet
            sheet.Cells[_currRow, 21].Value = row.YTDOtherAmount;




            //Antal PSA År til dato
            sheet.Cells[_currRow, 22].Value = row.PsaQtyYTD;

            //Antal EW År til dato
            sheet.Cells[_currRow, 23].Value = row.OtherQtyYTD;




            //Beløb PSA Shop
            sheet.Cells[_currRow, 24].Value = row.PsaAmountAlloyRim;

            //Beløb PSA Shop
            sheet.Cells[_currRow, 25].Value = row.PsaAmountSteelRim;

            //Beløb PSA Shop
            sheet.Cells[_currRow, 26].Value = row.PsaAmountCobra;

            //Beløb PSA Shop
            sheet.Cells[_currRow, 27].Value = row.PsaAmountTyre;

            //Beløb PSA Shop
            sheet.Cells[_currRow, 28].Value = row.PsaAmountMountings;

            //Beløb PSA Shop
            sheet.Cells[_currRow, 29].Value = row.PsaAmountTPMS;



            //Beløb EW Other
            sheet.Cells[_currRow, 30].Value = row.OtherAmountAlloyRim;

            //Beløb EW Other
            sheet.Cells[_currRow, 31].Value = row.OtherAmountSteelRim;

            //Beløb EW Other
            sheet.Cells[_currRow, 32].Value = row.OtherAmountCobra;

            //Beløb EW Other
            sheet.Cells[_currRow, 33].Value = row.OtherAmountTyre;

            //Beløb EW Other
            sheet.Cells[_currRow, 34].Value = row.OtherAmountMountings;

            //Beløb EW Other
            sheet.Cells[_currRow, 35].Value = row.OtherAmountTPMS;


            
            // Moving the cursor here lets GenerateExcel call this once per row without tracking
            // positions itself.
            _currRow++;
            
        }

    }
}
