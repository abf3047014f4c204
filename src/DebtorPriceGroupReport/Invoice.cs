/*
 * Loads the invoices of one debtor price group in a date range as documents. This mirrors the
 * Creditmemo loader, but the line quantities and amounts keep their signs. Each invoice line looks
 * up its item, so the line can later be classified by statistics group and item type.
 */
using System;
using System.Collections.Generic;
using Reports.Data;

namespace Reports.Business.DebtorPriceGroupReport
{
    public class Invoice : DocumentBase
    {
        public static List<Invoice> LoadListForDebtorPriceGroupInDaterange(string debtorPriceGroup, DateTime from, DateTime to)
        {
            var invoices = Reports.Data.InvoiceHead.GetRowsWithForGroupInDaterange(debtorPriceGroup, from, to);
            var result = new List<Invoice>();
            foreach (var invoice in invoices)
            {
                // The invoice number goes into CreditmemoNo, the document number property shared
                // through DocumentBase.
                var i = new Invoice()
                                  {
                                      CreditmemoNo = invoice.InvoiceNo,
                                      CustomerNo = invoice.CustomerNo,
                                      CustomerName = invoice.CustomerName,
                                      Lines = new List<DocumentLine>()
                                  };

                var itemRows = InvoiceLine.GetItemRowsForInvoice(invoice.InvoiceNo);
                foreach (var itemRow in itemRows)
                {
                    // One item lookup per line supplies ItemType and StatisticsGroup, which decide
                    // the line's ReportItemType.
                    var item = Item.GetSingle(itemRow.ItemNo);
                    var docLine = new DocumentLine {ItemNo = itemRow.ItemNo, ItemType = item.ItemType, LineAmount = itemRow.LineAmount, Qty = itemRow.Qty, StatisticsGroup = item.StatisticsGroup};
                    i.Lines.Add(docLine);
                }
                result.Add(i);
            }
            return result;
        }
    }
}
