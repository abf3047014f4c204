/*
 * Loads the credit memos of one debtor price group in a date range and turns each into a document
 * whose lines carry negated quantities and amounts. Because of the negation, ReportBuilder can sum
 * credit memo lines together with invoice lines, and returns are subtracted from sales. Each
 * line's item type and statistics group come from a per-line item lookup, and DocumentLine uses
 * them to classify the line.
 */
using System;
using System.Collections.Generic;
using Reports.Data;

namespace Reports.Business.DebtorPriceGroupReport
{
    public class Creditmemo : DocumentBase
    {
        public static List<Creditmemo> LoadListForDebtorPriceGroupInDaterange(string debtorPriceGroup, DateTime from, DateTime to)
        {
            List<Reports.Data.CreditmemoHead> creditmemos = Reports.Data.CreditmemoHead.GetRowsWithForGroupInDaterange(debtorPriceGroup, from, to);
            List<Creditmemo> result = new List<Creditmemo>();
            foreach (var creditmemo in creditmemos)
            {
                var c = new Creditmemo()
                           {
                               CreditmemoNo = creditmemo.CreditmemoNo,
                               CustomerNo = creditmemo.CustomerNo,
                               CustomerName = creditmemo.CustomerName,
                               Lines = new List<DocumentLine>()
                           };

                var itemRows = CreditmemoLine.GetItemRowsForInvoice(creditmemo.CreditmemoNo);
                foreach (var itemRow in itemRows)
                {
                    var item = Item.GetSingle(itemRow.ItemNo);
                    // Negating both values makes a credit memo line of 4 units and 400 become -4
                    // and -400, which cancels a matching invoice line when summed.
                    var docLine = new DocumentLine { ItemNo = itemRow.ItemNo, ItemType = item.ItemType, LineAmount = itemRow.LineAmount * -1, Qty = itemRow.Qty * -1, StatisticsGroup = item.StatisticsGroup };
                    c.Lines.Add(docLine);
                }
                result.Add(c);
            }
            return result;
        }
    }

    /// <summary>
    /// Shared shape for invoices and credit memos; CreditmemoNo holds the document number for both
    /// kinds, including invoice numbers.
    /// </summary>
    public abstract class DocumentBase
    {
        public string CreditmemoNo { get; set; }
        public string CustomerNo { get; set; }
        public string CustomerName { get; set; }
        public List<DocumentLine> Lines { get; set; }
    }
}
