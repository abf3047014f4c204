/*
 * Builds the June report for one debtor whose documents cover several statistics groups, then
 * checks the channel amounts per category, the totals and the year to date. It checks them on the
 * row object and in the written sheet.
 */
using System;
using System.IO;
using System.Linq;
using Reports.Business.PsaPerStatGroup;
using Xunit;

namespace Reports.Tests
{
    public class PsaPerStatGroupTests
    {
        [Fact]
        public void SumsEachCategorysAmountPerChannel()
        {
            var data = new TestData("PSA");
            data.Item("PSA-ALU", 1);
            data.Item("PSA-STEEL", 2);
            data.Item("PSA-TYRE", 4);
            data.Item("PSA-TPMS", 5, "TPMS");
            data.Item("PSA-BOM", 7);
            data.Debtor("PSA-D1", "P1");
            data.Invoice("PSA-I1", "PSA-D1", "2026-06-10",
                ("PSA-ALU", 4, 400, "80"), ("PSA-ALU", 2, 220, "20"), ("PSA-STEEL", 4, 240, "80"), ("PSA-TYRE", 8, 400, "20"),
                ("PSA-TPMS", 4, 120, "80"), ("PSA-BOM", 1, 40, "20"));
            data.Creditmemo("PSA-C1", "PSA-D1", "2026-06-20", ("PSA-ALU", 1, 100, "80"), ("PSA-TYRE", 2, 100, "20"));
            data.Invoice("PSA-I0", "PSA-D1", "2026-02-10", ("PSA-TYRE", 2, 100, "20"));

            var builder = new ReportBuilder("PSA", new DateTime(2026, 6, 1), new DateTime(2026, 6, 30));
            var file = Path.Combine(Path.GetTempPath(), "PsaPerStatGroup.xlsx");
            new ExcelBuilder(new[] {builder}.ToList()).GenerateExcel(file);

            var row = builder.Report.ReportRows.Single();
            // Credits reduce their own category, so alloy rim on type 80 is 400 − 100 and tyre on
            // type 20 is 400 − 100.
            Assert.Equal((300m, 220m, 240m, 0m, 0m, 300m, 120m), (row.PsaAmountAlloyRim, row.OtherAmountAlloyRim, row.PsaAmountSteelRim, row.OtherAmountSteelRim, row.PsaAmountTyre, row.OtherAmountTyre, row.PsaAmountTPMS));
            // The group 7 line adds 40 to OtherAmount (220 + 300 + 40 = 560) but nothing to
            // quantities, so OtherQtyTotal is 2 + 8 − 2 = 8.
            Assert.Equal((660m, 560m, 11m, 8m), (row.PsaAmount, row.OtherAmount, row.PsaQtyTotal, row.OtherQtyTotal));
            // The February invoice adds 100 and 2, while the group 7 line's 40 is left out, giving
            // 560 + 100 − 40 = 620.
            Assert.Equal((660m, 620m, 11m, 10m), (row.YTDPsaAmount, row.YTDOtherAmount, row.PsaQtyYTD, row.OtherQtyYTD));
            Assert.Equal(new[] {"PSA-D1", "P1", "PSA-D1 name", "660", "560", "11", "8"}, data.ReadRow(file, 3, 1, 7));
            // Columns 24 to 29 hold the type 80 category amounts and 30 to 35 the others, each
            // block starting with alloy rim.
            Assert.Equal(new[] {"300", "240", "0", "0", "0", "120", "220", "0", "0", "300", "0", "0"}, data.ReadRow(file, 3, 24, 35));
        }
    }
}
