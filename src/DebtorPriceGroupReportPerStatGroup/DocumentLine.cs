namespace Reports.Business.DebtorPriceGroupReportPerStatGroup
{
    /// <summary>
    /// This report's line type, reusing the fields of JALLATRAReport.DocumentLine.
    /// </summary>
    public class DocumentLine : JALLATRAReport.DocumentLine
    {
    }
}
