/*
 * Holds the rows ReportBuilder appends, one per debtor; the list starts empty, never null.
 */
using System.Collections.Generic;

namespace Reports.Business.DebtorPriceGroupReportPerStatGroup
{
    public class Report
    {
        public Report()
        {
            ReportRows = new List<ReportRow>();
        }

        public List<ReportRow> ReportRows { get; set; }
    }
}
