using System.Collections.Generic;
using Reports.Data;

namespace Reports.Business.PsaPerStatGroup
{
    public class Creditmemo : DocumentBase
    {
        /// <summary>
        /// Loads every credit memo for the price group in the date range with its item lines, so
        /// each memo needs one line query and one item lookup per line.
        /// </summary>
        public static List<Creditmemo> LoadListForDebtorPriceGroupInDaterange(string debtorPriceGroup, System.DateTime from, System.DateTime to)
        {
            var invoiceHeads = CreditmemoHead.GetRowsWithForGroupInDaterange(debtorPriceGroup, from, to);

            var retval = new List<Creditmemo>();

            foreach (var invoiceHead in invoiceHeads)
            {
                var invoice = new Creditmemo{CreditmemoNo = invoiceHead.CreditmemoNo, CustomerNo = invoiceHead.CustomerNo, CustomerName = invoiceHead.CustomerName, TransactionDate = invoiceHead.TransactionDate, Lines = new List<DocumentLine>()};

                var invoiceLines = CreditmemoLine.GetItemRowsForInvoice(invoiceHead.CreditmemoNo);
                foreach (var invoiceLine in invoiceLines)
                {
                    //Hent item data
                    var item = Item.GetSingle(invoiceLine.ItemNo);

                    // Amount and quantity are negated so credit memo lines subtract from invoice
                    // totals when both are summed.
                    var tmp = new DocumentLine { ItemNo = invoiceLine.ItemNo, ItemType = item.ItemType, LineAmount = invoiceLine.LineAmount * -1, Qty = invoiceLine.Qty * -1, StatisticsGroup = item.StatisticsGroup, TransactionType = invoiceLine.TransactionType, TransactionDate = invoiceHead.TransactionDate};

                    invoice.Lines.Add(tmp);
                }

                retval.Add(invoice);

            }

            return retval;
        }
    }
}
