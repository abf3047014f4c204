/*
 * Seeds one debtor with a line per category plus lines that must not count. It then checks the
 * per-category quantities, the totals and the written rows for all three debtors.
 */
using System;
using System.IO;
using System.Linq;
using OfficeOpenXml;
using Reports.Business.DebtorPriceGroupReport;
using Xunit;

namespace Reports.Tests
{
    public class DebtorPriceGroupReportTests
    {
        [Fact]
        public void CountsEachCategoryNetOfCreditsAndWritesOneRowPerDebtor()
        {
            var data = new TestData("DPG");
            data.Item("DPG-ALU", 1);
            data.Item("DPG-STEEL", 2);
            data.Item("DPG-COBRA", 3);
            data.Item("DPG-TYRE", 4);
            data.Item("DPG-TPMS", 5, "TPMS");
            // Same statistics group as DPG-TPMS but another type; the asserted totals leave its 3
            // and 30 out.
            data.Item("DPG-SENSOR", 5, "Sensor");
            // DPG-BOM's 25 counts in Amount, but its quantity stays out of QtyTotal.
            data.Item("DPG-BOM", 7);
            data.Item("DPG-MOUNT", 8);
            data.Debtor("DPG-D1", "A1");
            data.Debtor("DPG-D2", "A2");
            data.Debtor("DPG-D3", "A3");
            // DPG-NONE has no item row and the last line has no item number; neither reaches the
            // totals.
            data.Invoice("DPG-I1", "DPG-D1", "2026-03-10",
                ("DPG-ALU", 4, 400, null), ("DPG-STEEL", 2, 150, null), ("DPG-COBRA", 1, 90, null), ("DPG-TYRE", 8, 320, null),
                ("DPG-TPMS", 4, 100, null), ("DPG-SENSOR", 3, 30, null), ("DPG-BOM", 1, 25, null), ("DPG-MOUNT", 16, 48, null),
                ("DPG-NONE", 5, 500, null), (null, 0, 999, null));
            data.Invoice("DPG-I2", "DPG-D2", "2026-03-15", ("DPG-TYRE", 4, 200, null));
            data.Creditmemo("DPG-C1", "DPG-D1", "2026-03-20", ("DPG-ALU", 1, 100, null));

            var builder = new ReportBuilder("DPG", new DateTime(2026, 3, 1), new DateTime(2026, 3, 31));
            var file = Path.Combine(Path.GetTempPath(), "DebtorPriceGroupReport.xlsx");
            new ExcelBuilder(new[] {builder}.ToList()).GenerateExcel(file);

            var d1 = builder.Report.ReportRows.Single(p => p.DebtorNo == "DPG-D1");
            Assert.Equal((3m, 2m, 1m, 8m, 16m, 4m), (d1.QtyAlloyRim, d1.QtySteelRim, d1.QtyCobra, d1.QtyTyre, d1.QtyMountings, d1.QtyTPMS));
            // QtyTotal is 3 + 2 + 1 + 8 + 16 + 4 = 34. Amount is 300 + 150 + 90 + 320 + 100 + 25 +
            // 48 = 1033, with the ALU net of the 100 credit.
            Assert.Equal((34m, 1033m), (d1.QtyTotal, d1.Amount));
            Assert.Equal(new[] {"DPG-D1", "DPG-D1 name", "34", "1033", "3", "2", "1", "8", "16", "4"}, data.ReadRow(file, 3, 1, 10));
            Assert.Equal(new[] {"DPG-D2", "DPG-D2 name", "4", "200", "0", "0", "0", "4", "0", "0"}, data.ReadRow(file, 4, 1, 10));
            // D3 has no documents yet still gets a row of zeros; the rows run D1, D2, D3 from
            // sheet row 3.
            Assert.Equal(new[] {"DPG-D3", "DPG-D3 name", "0", "0", "0", "0", "0", "0", "0", "0"}, data.ReadRow(file, 5, 1, 10));
            // The merged headers take no size of their own, so they keep the sheet's.
            using (var package = new ExcelPackage(new FileInfo(file)))
                Assert.Equal(7f, package.Workbook.Worksheets["DPG"].Cells[1, 1].Style.Font.Size);
        }
    }
}
