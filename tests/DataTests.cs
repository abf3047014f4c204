/*
 * Seeds invoices and credit memos around March 2026 and checks that the head queries return only
 * the price group's documents dated on or between the two days.
 */
using System;
using System.Linq;
using Reports.Data;
using Xunit;

namespace Reports.Tests
{
    public class DataTests
    {
        [Fact]
        public void DateRangeIncludesBothDaysAndOnlyTheGroupComesBack()
        {
            var data = new TestData("DAT");
            data.Debtor("DAT-D1", "A1");
            // This debtor's documents fall mid-range, so only its price group keeps them out of
            // the results.
            data.Debtor("DAT-X1", "X1", "DATX");
            foreach (var (no, customer, date) in new[] {("DAT-I0", "DAT-D1", "2026-02-28"), ("DAT-I1", "DAT-D1", "2026-03-01"), ("DAT-I2", "DAT-D1", "2026-03-31"), ("DAT-I3", "DAT-D1", "2026-04-01"), ("DAT-IX", "DAT-X1", "2026-03-15")})
            {
                data.Invoice(no, customer, date);
                // DAT-I1 becomes DAT-C1, giving each invoice a credit memo on the same day.
                data.Creditmemo(no.Replace("-I", "-C"), customer, date);
            }

            // Times of day on from and to do not narrow the range.
            var from = new DateTime(2026, 3, 1, 10, 0, 0);
            var to = new DateTime(2026, 3, 31);
            // Feb 28 and Apr 1 fall outside; Mar 1 stays in despite the 10:00 start.
            Assert.Equal(new[] {"DAT-I1", "DAT-I2"}, InvoiceHead.GetRowsWithForGroupInDaterange("DAT", from, to).Select(p => p.InvoiceNo));
            Assert.Equal(new[] {"DAT-C1", "DAT-C2"}, CreditmemoHead.GetRowsWithForGroupInDaterange("DAT", from, to).Select(p => p.CreditmemoNo));
            Assert.Equal(new[] {"DAT-D1"}, Debtor.GetRowsForPriceGroup("DAT").Select(p => p.DebtorNo));
        }
    }
}
