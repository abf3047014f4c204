/*
 * Holds one debtor's values for a report that splits figures into a Psa set and an Other set. Each
 * set has an amount, unit counts for six item kinds, a quantity total and year-to-date figures. It
 * has no behaviour beyond a debugging text.
 */
using System;

namespace Reports.Business.JALLATRAReport
{
    public class ReportRow
    {
        public string DebtorNo { get; set; }
        public string DebtorAccountNo { get; set;}
        public string DebtorName { get; set; }

        public Decimal PsaAmount { get ; set; }
        public Decimal OtherAmount { get; set; }

        public Decimal YTDPsaAmount { get; set; }
        public Decimal YTDOtherAmount { get; set; }


        public Decimal PsaQtyAlloyRim { get; set; }
        public Decimal PsaQtySteelRim { get; set; }
        public Decimal PsaQtyCobra    { get; set; }
        public Decimal PsaQtyTyre { get; set; }
        
        public Decimal PsaQtyMountings { get; set; }
        public Decimal PsaQtyTPMS { get; set; }

        public Decimal PsaQtyTotal { get; set; }
        public Decimal PsaQtyYTD { get; set; }


        public Decimal OtherQtyAlloyRim { get; set; }
        public Decimal OtherQtySteelRim { get; set; }
        public Decimal OtherQtyCobra    { get; set; }
        public Decimal OtherQtyTyre { get; set; }
        
        public Decimal OtherQtyMountings { get; set; }
        public Decimal OtherQtyTPMS { get; set; }

        public Decimal OtherQtyTotal { get; set; }
        public Decimal OtherQtyYTD { get; set; }

        /// <summary>
        /// Format indexes are out of argument order: {5} is YTDPsaAmount, {6} is YTDOtherAmount,
        /// {7} is OtherQtyYTD and {8} is PsaQtyYTD, so each period value appears next to its
        /// year-to-date value.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Deb:{0}, PSAAmount/YTD:{1}/{5}, PSAQtyTotal/YTD:{2}/{8}, OtherAmount/YTD:{3}/{6}, OtherQtyTotal/YTD:{4}/{7}",
                DebtorNo, PsaAmount, PsaQtyTotal, OtherAmount, OtherQtyTotal, YTDPsaAmount, YTDOtherAmount, OtherQtyYTD, PsaQtyYTD);
        }
    }
}
