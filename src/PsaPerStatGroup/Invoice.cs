/*
 * Loads the invoices of one debtor price group and date range, each with its item lines enriched
 * by item data. It follows the same steps as the credit memo loader but keeps line signs as
 * stored.
 */
using System.Collections.Generic;
using Reports.Data;

namespace Reports.Business.PsaPerStatGroup
{
    public class Invoice : DocumentBase
    {
        public static List<Invoice> LoadListForDebtorPriceGroupInDaterange(string debtorPriceGroup, System.DateTime from, System.DateTime to)
        {
            var invoiceHeads = InvoiceHead.GetRowsWithForGroupInDaterange(debtorPriceGroup, from, to);

            var retval = new List<Invoice>();

            foreach (var invoiceHead in invoiceHeads)
            {
                // The invoice number is stored in CreditmemoNo, the only document-number property
                // that DocumentBase has.
                var invoice = new Invoice{CreditmemoNo = invoiceHead.InvoiceNo, CustomerNo = invoiceHead.CustomerNo, CustomerName = invoiceHead.CustomerName, TransactionDate = invoiceHead.TransactionDate, Lines = new List<DocumentLine>()};

                var invoiceLines = InvoiceLine.GetItemRowsForInvoice(invoiceHead.InvoiceNo);
                foreach (var invoiceLine in invoiceLines)
                {
                    //Hent item data
                    var item = Item.GetSingle(invoiceLine.ItemNo);

                    // Amount and quantity are copied with their stored signs. One Item lookup per
                    // line supplies ItemType and StatisticsGroup.
                    invoice.Lines.Add(new DocumentLine { ItemNo = invoiceLine.ItemNo, ItemType = item.ItemType, LineAmount = invoiceLine.LineAmount, Qty = invoiceLine.Qty, StatisticsGroup = item.StatisticsGroup, TransactionType = invoiceLine.TransactionType, TransactionDate = invoiceHead.TransactionDate});
                }

                retval.Add(invoice);

            }

            return retval;
        }
    }
}
