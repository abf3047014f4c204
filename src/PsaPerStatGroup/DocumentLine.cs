namespace Reports.Business.PsaPerStatGroup
{
    /// <summary>
    /// Empty subclass that gives this report its own line type while reusing the fields of
    /// JALLATRAReport.DocumentLine.
    /// </summary>
    public class DocumentLine : JALLATRAReport.DocumentLine
    {
    }
}
