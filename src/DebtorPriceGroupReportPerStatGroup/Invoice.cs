using System;
using System.Collections.Generic;
using Reports.Data;

namespace Reports.Business.DebtorPriceGroupReportPerStatGroup
{
    /// <summary>
    /// Each Invoice carries its head fields plus the item lines, with item type and statistics
    /// group already looked up per line.
    /// </summary>
    public class Invoice : DocumentBase
    {
        #region public methods
        // Fetch all Invoices by Debtor Group for period
        public static List<Invoice> LoadListForDebtorPriceGroupInDaterange(string debtorPriceGroup, DateTime from, DateTime to)
        {
            // Head rows come only from the given price group and date range; an empty result gives
            // an empty list, never null.
            var creditmemosHeads = InvoiceHead.GetRowsWithForGroupInDaterange(debtorPriceGroup, from, to);

            var Creditmemos = new List<Invoice>();

            foreach (var crHead in creditmemosHeads)
            {
                var Creditmemo = new Invoice
                {
                    CreditmemoNo = crHead.InvoiceNo,
                    CustomerNo = crHead.CustomerNo,
                    CustomerName = crHead.CustomerName,
                    TransactionDate = crHead.TransactionDate,
                    Lines = new List<DocumentLine>()
                };

                // Only item rows of the invoice are loaded, so lines without an item number do not
                // reach the report.
                var thisCreditmemosLines = InvoiceLine.GetItemRowsForInvoice(crHead.InvoiceNo);
                foreach (var crLine in thisCreditmemosLines)
                {
                    // One item lookup per line; the item's type and statistics group are copied
                    // onto the line, and the result is used without a null check.
                    var item = Item.GetSingle(crLine.ItemNo);

                    var docLine = new DocumentLine
                    {
                        ItemNo = crLine.ItemNo,
                        ItemType = item.ItemType,
                        LineAmount = crLine.LineAmount,
                        Qty = crLine.Qty,
                        StatisticsGroup = item.StatisticsGroup,
                        TransactionType = crLine.TransactionType,
                        TransactionDate = crHead.TransactionDate,
                    };

                    Creditmemo.Lines.Add(docLine);
                }
                Creditmemos.Add(Creditmemo);
            }

            return Creditmemos;

        }

        // Fetch all Invoices by Debtor Group from start of year to end date

        public static List<Invoice> LoadListForDebtorPriceGroupYTD(string debtorPriceGroup, DateTime endDate)
        {
            // The range starts on 1 January of the end date's year, so an end date of 2015-03-10
            // covers 2015-01-01 to 2015-03-10.
            var creditmemosHeads = InvoiceHead.GetRowsWithForGroupInDaterange(debtorPriceGroup,
                new DateTime(endDate.Year, 1, 1), endDate);

            var Creditmemos = new List<Invoice>();

            foreach (var crHead in creditmemosHeads)
            {
                var Creditmemo = new Invoice
                {
                    CreditmemoNo = crHead.InvoiceNo,
                    CustomerNo = crHead.CustomerNo,
                    CustomerName = crHead.CustomerName,
                    TransactionDate = crHead.TransactionDate,
                    Lines = new List<DocumentLine>()
                };

                var thisCreditmemosLines = InvoiceLine.GetItemRowsForInvoice(crHead.InvoiceNo);
                foreach (var crLine in thisCreditmemosLines)
                {
                    var item = Item.GetSingle(crLine.ItemNo);

                    var docLine = new DocumentLine
                    {
                        ItemNo = crLine.ItemNo,
                        ItemType = item.ItemType,
                        LineAmount = crLine.LineAmount,
                        Qty = crLine.Qty,
                        StatisticsGroup = item.StatisticsGroup,
                        TransactionType = crLine.TransactionType,
                        TransactionDate = crHead.TransactionDate
                    };

                    Creditmemo.Lines.Add(docLine);
                }
                Creditmemos.Add(Creditmemo);
            }

            return Creditmemos;
        }
        #endregion
    }

}
