/*
 * Holds the rows produced by ReportBuilder, one per debtor; the list starts empty so rows can be
 * added without a null check.
 */
using System.Collections.Generic;

namespace Reports.Business.JALLATRAReport
{
    public class Report
    {
        public Report()
        {
            ReportRows = new List<ReportRow>();
        }

        public decimal QtyTotal { get; set; }
        public decimal AmountTotal { get; set; }
        public decimal PercentageAmountPsa { get; set; }
        public decimal PercentageAmountOther { get; set; }
        public List<ReportRow> ReportRows { get; set; }
    }
}
