/*
 * Builds in-memory Invoice objects with their lines for one debtor price group, either for a given
 * period or from the start of the year. Both methods read invoice heads for the group and date
 * range, load each invoice's item lines, and look up every line's item to copy its type and
 * statistics group. The mapping is identical in both, so a change to one must be made in the
 * other.
 */
using System;
using System.Collections.Generic;
using Reports.Data;

namespace Reports.Business.DebtorPriceGroupReportPerStatGroup
{
    public class Invoice : DocumentBase
    {
        #region public methods
        // Fetch all Invoices by Debtor Group for period
        public static List<Invoice> LoadListForDebtorPriceGroupInDaterange(string debtorPriceGroup, DateTime from, DateTime to)
        {
            var invoiceHeads = InvoiceHead.GetRowsWithForGroupInDaterange(debtorPriceGroup, from, to);

            var invoices = new List<Invoice>();

            foreach (var invoiceHead in invoiceHeads)
            {
                // The invoice number is stored in CreditmemoNo, and each invoice starts with an
                // empty line list that the loop below fills.
                var invoice = new Invoice
                {
                    CreditmemoNo = invoiceHead.InvoiceNo,
                    CustomerNo = invoiceHead.CustomerNo,
                    CustomerName = invoiceHead.CustomerName,
                    TransactionDate = invoiceHead.TransactionDate,
                    Lines = new List<DocumentLine>()
                };

                var invoiceLines = InvoiceLine.GetItemRowsForInvoice(invoiceHead.InvoiceNo);
                foreach (var invoiceLine in invoiceLines)
                {
                    // One item lookup per invoice line, so the cost grows with the total number of
                    // lines in the range.
                    var item = Item.GetSingle(invoiceLine.ItemNo);

                    // The line takes its TransactionDate from the invoice head, so all lines of
                    // one invoice share the same date.
                    var docLine = new DocumentLine
                    {
                        ItemNo = invoiceLine.ItemNo,
                        ItemType = item.ItemType,
                        LineAmount = invoiceLine.LineAmount,
                        Qty = invoiceLine.Qty,
                        StatisticsGroup = item.StatisticsGroup,
                        TransactionType = invoiceLine.TransactionType,
                        TransactionDate = invoiceHead.TransactionDate,
                    };

                    invoice.Lines.Add(docLine);
                }
                invoices.Add(invoice);
            }

            return invoices;

        }

        // Fetch all Invoices by Debtor Group from start of year to end date

        public static List<Invoice> LoadListForDebtorPriceGroupYTD(string debtorPriceGroup, DateTime endDate)
        {
            // The range starts on January 1 of endDate's year; for example, an endDate in March
            // covers January through that day in March, regardless of the start date used for the
            // period report.
            var invoiceHeads = InvoiceHead.GetRowsWithForGroupInDaterange(debtorPriceGroup,
                new DateTime(endDate.Year, 1, 1), endDate);

            var invoices = new List<Invoice>();

            foreach (var invoiceHead in invoiceHeads)
            {
                var invoice = new Invoice
                {
                    CreditmemoNo = invoiceHead.InvoiceNo,
                    CustomerNo = invoiceHead.CustomerNo,
                    CustomerName = invoiceHead.CustomerName,
                    TransactionDate = invoiceHead.TransactionDate,
                    Lines = new List<DocumentLine>()
                };

                var invoiceLines = InvoiceLine.GetItemRowsForInvoice(invoiceHead.InvoiceNo);
                foreach (var invoiceLine in invoiceLines)
                {
                    var item = Item.GetSingle(invoiceLine.ItemNo);

                    var docLine = new DocumentLine
                    {
                        ItemNo = invoiceLine.ItemNo,
                        ItemType = item.ItemType,
                        LineAmount = invoiceLine.LineAmount,
                        Qty = invoiceLine.Qty,
                        StatisticsGroup = item.StatisticsGroup,
                        TransactionType = invoiceLine.TransactionType,
                        TransactionDate = invoiceHead.TransactionDate
                    };

                    invoice.Lines.Add(docLine);
                }
                invoices.Add(invoice);
            }

            return invoices;
        }
        #endregion
    }

}
