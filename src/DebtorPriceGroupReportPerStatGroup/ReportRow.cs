using System;

namespace Reports.Business.DebtorPriceGroupReportPerStatGroup
{
    /// <summary>
    /// PsaPerStatGroup's row, whose Psa members hold OE Shop, with the campaign figures added.
    /// </summary>
    public class ReportRow : PsaPerStatGroup.ReportRow
    {
        public Decimal CampaignAmount { get; set; }
        public Decimal CampaignQtyTotal { get; set; }
    }
}
