/*
 * Seeds one price group's items, debtors and documents, builds the May report, writes it to a
 * workbook, and checks both the builder's row objects and the written cells. Lines with
 * transaction type "80" go to the Psa figures. Every other type, null included, goes to the Other
 * figures, and credit memo lines are subtracted.
 */
using System;
using System.IO;
using System.Linq;
using Reports.Business.JALLATRAReport;
using Xunit;

namespace Reports.Tests
{
    public class JALLATRAReportTests
    {
        [Fact]
        public void SplitsPsaShopFromEwSubtractsCreditsAndTakesAccountsFromDebtors()
        {
            var data = new TestData("JAL");
            data.Item("JAL-ALU", 1);
            data.Item("JAL-TYRE", 4);
            data.Item("JAL-BOM", 7);
            data.Debtor("JAL-D1", "K1");
            data.Debtor("JAL-D2", "K2");
            data.Invoice("JAL-I1", "JAL-D1", "2026-05-02",
                ("JAL-ALU", 4, 400, "80"), ("JAL-ALU", 2, 160, "20"), ("JAL-TYRE", 4, 200, null), ("JAL-BOM", 1, 30, "80"));
            data.Creditmemo("JAL-C1", "JAL-D1", "2026-05-20", ("JAL-ALU", 1, 100, "80"), ("JAL-TYRE", 1, 50, "20"));
            // Before the period, so in the year to date only.
            data.Invoice("JAL-I0", "JAL-D1", "2026-02-10", ("JAL-ALU", 1, 100, "80"));

            var builder = new ReportBuilder("JAL", new DateTime(2026, 5, 1), new DateTime(2026, 5, 31));
            var file = Path.Combine(Path.GetTempPath(), "JALLATRAReport.xlsx");
            new ExcelBuilder(new[] {builder}.ToList()).GenerateExcel(file);

            var d1 = builder.Report.ReportRows.Single(p => p.DebtorNo == "JAL-D1");
            Assert.Equal("K1", d1.DebtorAccountNo);
            // Psa is 400 + 30 − 100 = 330 and Other is 160 + 200 − 50 = 310. Quantities leave out
            // the statistics group 7 line, giving 4 − 1 = 3 and 2 + 4 − 1 = 5.
            Assert.Equal((330m, 310m, 3m, 5m), (d1.PsaAmount, d1.OtherAmount, d1.PsaQtyTotal, d1.OtherQtyTotal));
            Assert.Equal((3m, 2m, 0m, 3m), (d1.PsaQtyAlloyRim, d1.OtherQtyAlloyRim, d1.PsaQtyTyre, d1.OtherQtyTyre));
            // BomItem lines count in the amounts only, not in the year to date.
            Assert.Equal((400m, 310m, 4m, 5m), (d1.YTDPsaAmount, d1.YTDOtherAmount, d1.PsaQtyYTD, d1.OtherQtyYTD));
            // Row 3 is the first data row. D2 has no documents but still gets row 4, filled with
            // zeros.
            Assert.Equal(new[] {"JAL-D1", "K1", "JAL-D1 name", "330", "310", "3", "5", "3", "0", "0", "0", "0", "0", "2", "0", "0", "3", "0", "0", "400", "310", "4", "5"},
                data.ReadRow(file, 3, 1, 23));
            Assert.Equal(new[] {"JAL-D2", "K2", "JAL-D2 name", "0", "0"}, data.ReadRow(file, 4, 1, 5));
        }
    }
}
