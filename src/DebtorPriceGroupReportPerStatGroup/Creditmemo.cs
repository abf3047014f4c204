using System;
using System.Collections.Generic;
using Reports.Data;

namespace Reports.Business.DebtorPriceGroupReportPerStatGroup
{
    /// <summary>
    /// Each Creditmemo carries its head fields plus the item lines, with amounts and quantities
    /// negated so that credits subtract from the invoiced totals.
    /// </summary>
    public class Creditmemo : DocumentBase
    {
        #region public methods
        // Fetch all Creditmemos by Debtor Group for period
        public static List<Creditmemo> LoadListForDebtorPriceGroupInDaterange(string debtorPriceGroup, DateTime from, DateTime to)
        {
            var creditmemos = new List<Creditmemo>();

            foreach (var crHead in CreditmemoHead.GetRowsWithForGroupInDaterange(debtorPriceGroup, from, to))
            {
                var creditmemo = new Creditmemo
                {
                    CreditmemoNo = crHead.CreditmemoNo,
                    CustomerNo = crHead.CustomerNo,
                    CustomerName = crHead.CustomerName,
                    TransactionDate = crHead.TransactionDate,
                    Lines = new List<DocumentLine>()
                };

                foreach (var crLine in CreditmemoLine.GetItemRowsForInvoice(crHead.CreditmemoNo))
                {
                    var item = Item.GetSingle(crLine.ItemNo);

                    creditmemo.Lines.Add(new DocumentLine
                    {
                        ItemNo = crLine.ItemNo,
                        ItemType = item.ItemType,
                        LineAmount = crLine.LineAmount * -1,
                        Qty = crLine.Qty * -1,
                        StatisticsGroup = item.StatisticsGroup,
                        TransactionType = crLine.TransactionType,
                        TransactionDate = crHead.TransactionDate
                    });
                }
                creditmemos.Add(creditmemo);
            }

            return creditmemos;
        }

        // Fetch all Creditmemos by Debtor Group from start of year to end date
        public static List<Creditmemo> LoadListForDebtorPriceGroupYTD(string debtorPriceGroup, DateTime endDate)
        {
            return LoadListForDebtorPriceGroupInDaterange(debtorPriceGroup, new DateTime(endDate.Year, 1, 1), endDate);
        }
        #endregion
    }
}
