using System;
using Reports.Data;

namespace Reports.Business.JALLATRAReport
{
    public class DocumentLine
    {
        #region ReportItemTypes enum
        /// <summary>
        /// Numeric values are not the statistics group numbers: TPMS is 5 and Mountings is 8, while
        /// BomItem and Unknown are negative so they never clash with a group.
        /// </summary>
        public enum ReportItemTypes
        {
            /// <summary>
            /// Fee item within bill of material (tire price for example)
            /// </summary>
            BomItem = -2,
            /// <summary>
            /// Item that is not in the report, but which is registered in MBS
            /// </summary>
            Unknown = -1,
            /// <summary>
            /// Item has not been registered in MBS
            /// </summary>
            Undefined = 0,
            /// <summary>
            /// ItemNumber for the statiscal group Alloy rim
            /// </summary>
            AlloyRim = 1,
            /// <summary>
            /// ItemNumber for the statiscal group Steel rim
            /// </summary>
            SteelRim = 2,
            /// <summary>
            /// ItemNumber for the statiscal group Cobra
            /// </summary>
            Cobra = 3,
            /// <summary>
            /// ItemNumber for the statiscal group Tyre
            /// </summary>
            Tyre = 4,
            /// <summary>
            /// ItemNumber for the statiscal group Mountings
            /// </summary>
            Mountings = 8,
            /// <summary>
            /// ItemNumber for the statiscal group TPMS
            /// </summary>
            TPMS = 5
        }
        #endregion

        /// <summary>
        /// Left at Undefined (0) until first read of ReportItemType, then cached for the life of
        /// the line.
        /// </summary>
        private ReportItemTypes _reportItemTypes;
        public string ItemNo { get; set; }
        public decimal Qty { get; set; }
        public decimal LineAmount { get; set; }
        public int StatisticsGroup { get; set; }
        public string ItemType { get; set; }
        public string TransactionType { get; set; }
        public DateTime TransactionDate { get; set; }
        public ReportItemTypes ReportItemType
        {
            get
            {
                // Only resolves while still Undefined, so changing StatisticsGroup or ItemType
                // after the first read has no effect on the cached type.
                if (_reportItemTypes == ReportItemTypes.Undefined)
                    switch (StatisticsGroup)
                    {
                        case 1:
                            _reportItemTypes = ReportItemTypes.AlloyRim;
                            break;
                        case 2:
                            _reportItemTypes = ReportItemTypes.SteelRim;
                            break;
                        case 3:
                            _reportItemTypes = ReportItemTypes.Cobra;
                            break;
                        case 4:
                            _reportItemTypes = ReportItemTypes.Tyre;
                            break;
                        // Statistics group 7 becomes BomItem, which the report counts for amounts
                        // only, never for quantities.
                        case 7:
                            _reportItemTypes = ReportItemTypes.BomItem;
                            break;
                        case 8:
                            _reportItemTypes = ReportItemTypes.Mountings;
                            break;
                        default:
                            // Group 5 alone is not enough: the item type must also be exactly
                            // "TPMS" (case sensitive), otherwise the line is Unknown and dropped
                            // from the report.
                            if (StatisticsGroup == 5 && ItemType == "TPMS")
                                _reportItemTypes = ReportItemTypes.TPMS;
                            else
                                _reportItemTypes = ReportItemTypes.Unknown;
                            break;
                    }
                return _reportItemTypes;
            }
        }
    }
}
