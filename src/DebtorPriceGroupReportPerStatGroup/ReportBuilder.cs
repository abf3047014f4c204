using System;
using System.Collections.Generic;
using System.Linq;
using ReportItemTypes = Reports.Business.JALLATRAReport.DocumentLine.ReportItemTypes;

namespace Reports.Business.DebtorPriceGroupReportPerStatGroup
{
    /// <summary>
    /// Builds the rows as PsaPerStatGroup.ReportBuilder does, with a third channel, Kampagne, and
    /// year-to-date figures from the documents of the whole year up to To. Loads data in the
    /// constructor.
    /// </summary>
    public class ReportBuilder
    {
        #region private fields
        // Transaction type of the campaign channel (Kampagne); "80" is OE Shop and every other type EW.
        private const string CampaignTransactionType = "81";

        private List<DocumentBase> _documents;
        #endregion

        public ReportBuilder(string debtorPriceGroup, DateTime from, DateTime to)
        {
            DebtorPriceGroup = debtorPriceGroup;
            From = from;
            To = to;
            buildReportData();
        }

        #region public properties
        public string DebtorPriceGroup { get; }
        public DateTime From { get; }
        public DateTime To { get; }
        public Report Report { get; private set; }
        #endregion

        #region private methods
        private void buildReportData()
        {
            Report = new Report();

            _documents = Invoice.LoadListForDebtorPriceGroupInDaterange(DebtorPriceGroup, From, To).Cast<DocumentBase>().ToList();
            _documents.AddRange(Creditmemo.LoadListForDebtorPriceGroupInDaterange(DebtorPriceGroup, From, To));

            // Year-to-date figures come from 1 January of To's year, whatever From is.
            var yearToDate = Invoice.LoadListForDebtorPriceGroupYTD(DebtorPriceGroup, To).Cast<DocumentBase>().ToList();
            yearToDate.AddRange(Creditmemo.LoadListForDebtorPriceGroupYTD(DebtorPriceGroup, To));

            // Account numbers come from the debtor list, and debtors with no document in the period
            // get an empty placeholder invoice so they still get a row.
            var debtors = Data.Debtor.GetRowsForPriceGroup(DebtorPriceGroup);
            foreach (var deb in debtors)
                foreach (var p in _documents.Where(p => p.CustomerNo == deb.DebtorNo))
                    p.CustomerAccountNo = deb.AccountNo;
            foreach (var deb in debtors.Where(deb => _documents.All(p => p.CustomerNo != deb.DebtorNo)))
                _documents.Add(new Invoice {CustomerNo = deb.DebtorNo, CustomerName = deb.DebtorName, CustomerAccountNo = deb.AccountNo, Lines = new List<DocumentLine>()});

            foreach (var docs in _documents.GroupBy(p => p.CustomerNo))
            {
                var row = new ReportRow {DebtorNo = docs.Key, DebtorName = docs.First().CustomerName, DebtorAccountNo = docs.FirstOrDefault(p => !string.IsNullOrEmpty(p.CustomerAccountNo))?.CustomerAccountNo};
                var lines = docs.SelectMany(p => p.Lines).Where(p => p.ReportItemType != ReportItemTypes.Unknown).ToList();

                foreach (var category in lines.Where(p => p.TransactionType != CampaignTransactionType).GroupBy(p => p.ReportItemType))
                    PsaPerStatGroup.ReportBuilder.AddPeriodFigures(category.Key, category, row);

                // Campaign lines have no category columns: BomItem lines add to the amount only.
                var campaignLines = lines.Where(p => p.TransactionType == CampaignTransactionType).ToList();
                row.CampaignAmount = campaignLines.Sum(p => p.LineAmount);
                row.CampaignQtyTotal = campaignLines.Where(p => p.ReportItemType != ReportItemTypes.BomItem).Sum(p => p.Qty);

                foreach (var category in yearToDate.Where(p => p.CustomerNo == docs.Key).SelectMany(p => p.Lines).GroupBy(p => p.ReportItemType))
                    PsaPerStatGroup.ReportBuilder.AddYearToDate(category.Key, category, row);

                Report.ReportRows.Add(row);
            }
        }
        #endregion
    }
}
