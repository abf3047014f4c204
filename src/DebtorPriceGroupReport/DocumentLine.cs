/*
 * Describes one line of a sales document and derives its report category from StatisticsGroup and
 * ItemType. The category is worked out on the first read of ReportItemType and cached in a private
 * field, so later reads return the same value.
 */
using System;

namespace Reports.Business.DebtorPriceGroupReport
{
    public class DocumentLine
    {
        private ReportItemTypes _reportItemTypes = ReportItemTypes.Undefined;

        public string ItemNo { get; set; }
        public Decimal Qty { get; set; }
        public Decimal LineAmount { get; set; }

        public int StatisticsGroup { get; set; }
        public string ItemType { get; set; }
        public ReportItemTypes ReportItemType
        {
            get
            {
                // Undefined marks "not yet computed"; once a category is stored, later changes to
                // StatisticsGroup or ItemType no longer change the result.
                if (_reportItemTypes != ReportItemTypes.Undefined) return _reportItemTypes;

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
                    case 7:
                        _reportItemTypes = ReportItemTypes.BomItem;
                        break;
                    case 8:
                        _reportItemTypes = ReportItemTypes.Mountings;
                        break;
                    // Group 5 becomes TPMS only when ItemType is exactly "TPMS" (case-sensitive).
                    // Any other group 5 line, and groups 6, 0 or above 8, become Unknown, which
                    // ReportBuilder leaves out of every total.
                    default:
                        _reportItemTypes = StatisticsGroup == 5 && ItemType == "TPMS"
                                               ? ReportItemTypes.TPMS
                                               : ReportItemTypes.Unknown;
                        break;
                }
                return _reportItemTypes;
            }
        }

        /// <summary>
        /// The positive values equal the statistics group numbers mapped above, and BomItem and
        /// Unknown are negative so they cannot collide with a group. Undefined is 0, the default
        /// value of the field.
        /// </summary>
        public enum ReportItemTypes
        {
            BomItem = -2,
            Unknown = -1,
            Undefined = 0,
            AlloyRim = 1,
            SteelRim = 2,
            Cobra = 3,
            Tyre = 4,
            Mountings = 8,
            TPMS = 5
        } 
    }
}
