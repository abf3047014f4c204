/*
 * Holds the result that ReportBuilder fills and ExcelBuilder prints: a Report holding a list of
 * per-debtor ReportRow values.
 */
using System;
using System.Collections.Generic;

namespace Reports.Business.DebtorPriceGroupReport
{
    public class Report
    {
        /// <summary>
        /// The list is created up front so ReportBuilder can add rows without a null check.
        /// </summary>
        public Report()
        {
            ReportRows = new List<ReportRow>();
        }

        public Decimal QtyTotal { get; set; }
        public Decimal AmountTotal { get; set; }
        public Decimal PercentageAmount { get; set; }

        public List<ReportRow> ReportRows { get; set; }

    }

    public class ReportRow
    {
        public string DebtorNo { get; set; }
        public string DebtorName { get; set; }

        /// <summary>
        /// Amount includes BomItem line amounts, but QtyTotal counts only the six unit types.
        /// </summary>
        public Decimal Amount { get; set; }
        public Decimal QtyAlloyRim { get; set; }
        public Decimal QtySteelRim { get; set; }
        public Decimal QtyCobra { get; set; }
        public Decimal QtyTyre { get; set; }
        public Decimal QtyMountings { get; set; }
        public Decimal QtyTPMS { get; set; }
        public Decimal QtyTotal { get; set; }

        /// <summary>
        /// A short text for debugging and logging that shows the debtor number, amount and total
        /// quantity.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Deb:{0}, Amount:{1}, QtyTotal:{2}", DebtorNo, Amount, QtyTotal);
        }
    }
}
