using System;
using System.Collections.Generic;

namespace Reports.Business.JALLATRAReport
{
    /// <summary>
    /// A credit memo is loaded as a DocumentBase with one DocumentLine per item line, amounts and
    /// quantities negated.
    /// </summary>
    public class Creditmemo : DocumentBase
    {
        public static List<Creditmemo> LoadListForDebtorPriceGroupInDaterange(string debtorPriceGroup, DateTime from, DateTime to)
        {
            List<Data.CreditmemoHead> creditmemos = Data.CreditmemoHead.GetRowsWithForGroupInDaterange(debtorPriceGroup, from, to);
            var list = new List<Creditmemo>();
            foreach (Data.CreditmemoHead creditmemo in creditmemos)
            {
                Creditmemo c = new Creditmemo {CreditmemoNo = creditmemo.CreditmemoNo, CustomerNo = creditmemo.CustomerNo, CustomerName = creditmemo.CustomerName, TransactionDate = creditmemo.TransactionDate, Lines = new List<DocumentLine>()};
                foreach (Data.CreditmemoLine line in Data.CreditmemoLine.GetItemRowsForInvoice(creditmemo.CreditmemoNo))
                {
                    Data.Item item = Data.Item.GetSingle(line.ItemNo);
                    // Amount and quantity are multiplied by -1 so that credits subtract from the
                    // invoiced totals.
                    var l = new DocumentLine {ItemNo = line.ItemNo, ItemType = item.ItemType, LineAmount = line.LineAmount * -1, Qty = line.Qty * -1, StatisticsGroup = item.StatisticsGroup, TransactionType = line.TransactionType, TransactionDate = creditmemo.TransactionDate};
                    c.Lines.Add(l);
                }
                list.Add(c);
            }
            return list;
        }
    }
}
