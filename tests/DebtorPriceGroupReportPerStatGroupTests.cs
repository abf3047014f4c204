/*
 * Seeds two debtors and checks the campaign channel and the year-to-date totals, both in
 * ReportRows and in the written sheet.
 */
using System;
using System.IO;
using System.Linq;
using Reports.Business.DebtorPriceGroupReportPerStatGroup;
using Xunit;

namespace Reports.Tests
{
    public class DebtorPriceGroupReportPerStatGroupTests
    {
        [Fact]
        public void CountsCampaignApartAndTakesYearToDateFromTheWholeYear()
        {
            var data = new TestData("PSG");
            data.Item("PSG-ALU", 1);
            data.Item("PSG-TYRE", 4);
            data.Item("PSG-BOM", 7);
            data.Debtor("PSG-D1", "G1");
            // D2's only invoice is in January, so it has no document in March yet still gets a
            // row.
            data.Debtor("PSG-D2", "G2");
            data.Invoice("PSG-I1", "PSG-D1", "2026-03-05",
                ("PSG-ALU", 4, 400, "80"), ("PSG-TYRE", 4, 200, "20"), ("PSG-ALU", 2, 300, "81"), ("PSG-BOM", 1, 30, "81"));
            // The credit subtracts: OtherAmount 200 − 50 = 150 and OtherQtyTotal 4 − 1 = 3.
            data.Creditmemo("PSG-C1", "PSG-D1", "2026-03-25", ("PSG-TYRE", 1, 50, "20"));
            // Before From, so in the year to date only.
            data.Invoice("PSG-I0", "PSG-D1", "2026-02-10", ("PSG-ALU", 10, 1000, "80"), ("PSG-TYRE", 2, 90, "81"));
            data.Invoice("PSG-I9", "PSG-D2", "2026-01-15", ("PSG-TYRE", 4, 160, "20"));

            var builder = new ReportBuilder("PSG", new DateTime(2026, 3, 1), new DateTime(2026, 3, 31));
            var file = Path.Combine(Path.GetTempPath(), "DebtorPriceGroupReportPerStatGroup.xlsx");
            new ExcelBuilder(new[] {builder}.ToList()).GenerateExcel(file);

            var d1 = builder.Report.ReportRows.Single(p => p.DebtorNo == "PSG-D1");
            Assert.Equal((400m, 150m, 330m), (d1.PsaAmount, d1.OtherAmount, d1.CampaignAmount));
            // Campaign quantity 2 counts the ALU line but not the BOM line, whose 30 still reaches
            // CampaignAmount 300 + 30 = 330.
            Assert.Equal((4m, 3m, 2m), (d1.PsaQtyTotal, d1.OtherQtyTotal, d1.CampaignQtyTotal));
            // Year to date keeps type 81 lines as EW: 200 + 300 − 50 + 90 = 540 and 4 + 2 − 1 + 2
            // = 7, against PSA 400 + 1000 and 4 + 10.
            Assert.Equal((1400m, 540m, 14m, 7m), (d1.YTDPsaAmount, d1.YTDOtherAmount, d1.PsaQtyYTD, d1.OtherQtyYTD));
            Assert.Equal(new[] {"PSG-D1", "G1", "PSG-D1 name", "400", "150", "330", "4", "3", "2", "4", "0", "0", "0", "0", "0", "0", "0", "0", "3", "0", "0", "1400", "540", "14", "7", "400"},
                data.ReadRow(file, 3, 1, 26));
            Assert.Equal(new[] {"PSG-D2", "G2", "PSG-D2 name", "0", "0", "0"}, data.ReadRow(file, 4, 1, 6));
            // Columns 22 to 25 hold the four year-to-date figures, here D2's January 160 and 4.
            Assert.Equal(new[] {"0", "160", "0", "4"}, data.ReadRow(file, 4, 22, 25));
        }
    }
}
