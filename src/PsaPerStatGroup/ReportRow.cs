/*
 * Adds per-category PSA Shop and EW amounts to the inherited row; AddPeriodFigures assigns them
 * once per category from the period's lines.
 */
using System;

namespace Reports.Business.PsaPerStatGroup
{
    /// <summary>
    /// JALLATRAReport's row with each category's PSA Shop and EW amount added.
    /// </summary>
    public class ReportRow : JALLATRAReport.ReportRow
    {
        /// <summary>
        /// Psa members take lines of transaction type 80; a category with no lines keeps 0.
        /// </summary>
        public Decimal PsaAmountAlloyRim { get; set; }
        public Decimal PsaAmountSteelRim { get; set; }
        public Decimal PsaAmountCobra { get; set; }
        public Decimal PsaAmountTyre { get; set; }
        public Decimal PsaAmountMountings { get; set; }
        public Decimal PsaAmountTPMS { get; set; }

        /// <summary>
        /// Other members take every other type, null included; credit memo lines arrive already
        /// negated.
        /// </summary>
        public Decimal OtherAmountAlloyRim { get; set; }
        public Decimal OtherAmountSteelRim { get; set; }
        public Decimal OtherAmountCobra { get; set; }
        public Decimal OtherAmountTyre { get; set; }
        public Decimal OtherAmountMountings { get; set; }
        public Decimal OtherAmountTPMS { get; set; }
    }
}
