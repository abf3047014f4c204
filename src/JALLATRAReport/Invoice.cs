/*
 * Loads the invoices of one debtor price group in a date range and turns each head and its item
 * lines into an Invoice with DocumentLine entries.
 */
using System;
using System.Collections.Generic;

namespace Reports.Business.JALLATRAReport
{
    public class Invoice : DocumentBase
    {
        public static List<Invoice> LoadListForDebtorPriceGroupInDaterange(string debtorPriceGroup, DateTime from, DateTime to)
        {
            List<Data.InvoiceHead> invoices = Data.InvoiceHead.GetRowsWithForGroupInDaterange(debtorPriceGroup, from, to);
            var list = new List<Invoice>();
            foreach (Data.InvoiceHead invoice in invoices)
            {
                // The invoice number goes into CreditmemoNo; CustomerAccountNo is left empty here
                // and is filled in later by ReportBuilder from the debtor list.
                Invoice i = new Invoice {CreditmemoNo = invoice.InvoiceNo, CustomerNo = invoice.CustomerNo, CustomerName = invoice.CustomerName, TransactionDate = invoice.TransactionDate, Lines = new List<DocumentLine>()};
                foreach (Data.InvoiceLine line in Data.InvoiceLine.GetItemRowsForInvoice(invoice.InvoiceNo))
                {
                    // Each line does one item lookup, and the statistics group and item type it
                    // returns later decide the line's ReportItemType.
                    Data.Item item = Data.Item.GetSingle(line.ItemNo);
                    var l = new DocumentLine {ItemNo = line.ItemNo, ItemType = item.ItemType, LineAmount = line.LineAmount, Qty = line.Qty, StatisticsGroup = item.StatisticsGroup, TransactionType = line.TransactionType, TransactionDate = invoice.TransactionDate};
                    i.Lines.Add(l);
                }
                list.Add(i);
            }
            return list;
        }
    }
}
