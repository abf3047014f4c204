/*
 * Loads the credit memos of one debtor price group and date range, each with its item lines, and
 * flips the sign of every line's amount and quantity.
 */
using System.Collections.Generic;
using Reports.Data;

namespace Reports.Business.PsaPerStatGroup
{
    public class Creditmemo : DocumentBase
    {
        public static List<Creditmemo> LoadListForDebtorPriceGroupInDaterange(string debtorPriceGroup, System.DateTime from, System.DateTime to)
        {
            var creditmemoHeads = CreditmemoHead.GetRowsWithForGroupInDaterange(debtorPriceGroup, from, to);

            var retval = new List<Creditmemo>();

            foreach (var creditmemoHead in creditmemoHeads)
            {
                var creditmemo = new Creditmemo{CreditmemoNo = creditmemoHead.CreditmemoNo, CustomerNo = creditmemoHead.CustomerNo, CustomerName = creditmemoHead.CustomerName, TransactionDate = creditmemoHead.TransactionDate, Lines = new List<DocumentLine>()};

                var creditmemoLines = CreditmemoLine.GetItemRowsForInvoice(creditmemoHead.CreditmemoNo);
                foreach (var creditmemoLine in creditmemoLines)
                {
                    //Hent item data
                    var item = Item.GetSingle(creditmemoLine.ItemNo);

                    // Amount and quantity are negated, so a line of 150.00 for 2 units becomes
                    // -150.00 and -2. Invoice lines keep their stored sign, so these lines carry
                    // the opposite sign. ItemType and StatisticsGroup come from the Item fetched
                    // for this line, and the date comes from the head row.
                    creditmemo.Lines.Add(new DocumentLine { ItemNo = creditmemoLine.ItemNo, ItemType = item.ItemType, LineAmount = creditmemoLine.LineAmount * -1, Qty = creditmemoLine.Qty * -1, StatisticsGroup = item.StatisticsGroup, TransactionType = creditmemoLine.TransactionType, TransactionDate = creditmemoHead.TransactionDate});
                }

                retval.Add(creditmemo);

            }

            return retval;
        }
    }
}
