/*
 * Builds one ReportRow per debtor of a price group from invoices and credit memos. Documents from
 * both loaders are merged and given account numbers from the debtor list. Each debtor without
 * documents gets an empty Invoice, and the documents are then grouped by customer number. Within
 * each customer, lines are grouped by ReportItemType, and buildReportRow sums each group into the
 * row, split into PSA shop and other transaction types. ExcelBuilder reads the finished rows
 * through Report.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Reports.Business.JALLATRAReport
{
    /// <summary>
    /// Loads data in the constructor, so creating a builder queries all documents and debtors for
    /// the group and for the period and year to date at once.
    /// </summary>
    public class ReportBuilder
    {
        private List<DocumentBase> _documents;

        public string DebtorPriceGroup { get; }

        public DateTime From { get; }

        public DateTime To { get; }
        /// <summary>
        /// DebtorPriceGroup, From and To are assigned before buildReportData runs, because loading
        /// and filtering read them.
        /// </summary>
        public ReportBuilder(string debtorPriceGroup, DateTime from, DateTime to)
        {
            DebtorPriceGroup = debtorPriceGroup;
            From = from;
            To = to;
            // ReSharper disable DoNotCallOverridableMethodsInConstructor
            buildReportData();
            // ReSharper restore DoNotCallOverridableMethodsInConstructor
        }
        /// <summary>
        /// Set once by buildReportData, so it is complete as soon as the constructor returns.
        /// </summary>
        public Report Report { get; private set; }

        private void buildReportData()
        {
            Report = new Report();

            // Documents are loaded from 1 January of To's year when that is before From, so the
            // year-to-date figures see the months before the period; buildReportRow keeps the
            // period figures to From–To.
            var loadFrom = new DateTime(To.Year, 1, 1) < From ? new DateTime(To.Year, 1, 1) : From;
            // Invoices are cast to DocumentBase so credit memos can be added to the same list.
            _documents = Invoice.LoadListForDebtorPriceGroupInDaterange(DebtorPriceGroup, loadFrom, To).Cast<DocumentBase>().ToList();
            _documents.AddRange(Creditmemo.LoadListForDebtorPriceGroupInDaterange(DebtorPriceGroup, loadFrom, To));

            // adding debtors that has no transactions in the period
            var debtors = Data.Debtor.GetRowsForPriceGroup(DebtorPriceGroup);
            // Account numbers come only from the debtor list; documents whose CustomerNo is not
            // among these debtors keep no account number.
            foreach (Data.Debtor deb in debtors)
                foreach (DocumentBase p in _documents.Where(p => p.CustomerNo == deb.DebtorNo))
                    p.CustomerAccountNo = deb.AccountNo;
            // A debtor with no documents gets a placeholder Invoice with no lines, so it still
            // produces a report row, with no figures added.
            foreach (Data.Debtor deb in debtors.Where(deb => _documents.All(p => p.CustomerNo != deb.DebtorNo)))
                _documents.Add(new Invoice {CustomerNo = deb.DebtorNo, CustomerName = deb.DebtorName, CustomerAccountNo = deb.AccountNo, Lines = new List<DocumentLine>()});

            // Grouping by CustomerNo gives one report row per customer, combining invoices, credit
            // memos and any placeholder.
            foreach (KeyValuePair<string, List<DocumentBase>> docs in _documents.GroupBy(p => p.CustomerNo).ToList().ToDictionary(p => p.Key, p => p.ToList()))
            {
                DocumentBase doc = docs.Value.FirstOrDefault();
                if (doc == null)
                    continue;
                string debtorNo = docs.Key;
                string debtorName = doc.CustomerName;
                // The name is taken from the first document, while the account number comes from
                // the first document that has one, so a group where none has one gets null.
                string debtorAccNo = docs.Value.FirstOrDefault(p => !string.IsNullOrEmpty(p.CustomerAccountNo))?.CustomerAccountNo;
                // Lines of all the customer's documents are grouped by ReportItemType and Unknown
                // lines are dropped. The per-document groups are then merged, so each type appears
                // once with all its lines.
                Dictionary<DocumentLine.ReportItemTypes, IEnumerable<DocumentLine>> items = docs.Value.SelectMany(p => p.Lines.GroupBy(q => q.ReportItemType)).Where(p => p.Key != DocumentLine.ReportItemTypes.Unknown).GroupBy(p => p.Key).ToDictionary(p => p.Key, p => p.SelectMany(q => q.ToList()));
                var rr = new ReportRow {DebtorNo = debtorNo, DebtorName = debtorName, DebtorAccountNo = debtorAccNo};
                foreach (KeyValuePair<DocumentLine.ReportItemTypes, IEnumerable<DocumentLine>> item in items)
                    buildReportRow(item, rr);
                Report.ReportRows.Add(rr);
            }
        }

        /// <summary>
        /// Adds one item type's lines to the row, split into PSA shop and other by TransactionType.
        /// Item types set their own quantity pair and add to the amount totals, quantity totals and
        /// year-to-date figures, while BomItem lines only add to the period amounts. Example:
        /// AlloyRim lines of 4 at 400 and 2 at 200, both PSA shop and on or after From, give
        /// PsaQtyAlloyRim 6, PsaAmount +600 and PsaQtyTotal +6.
        /// </summary>
        private void buildReportRow(KeyValuePair<DocumentLine.ReportItemTypes, IEnumerable<DocumentLine>> itemType, ReportRow row)
        {
            var psaList = new List<DocumentLine>(itemType.Value.Where(q => q.TransactionType == PsaPerStatGroup.ReportBuilder.PsaShopTransactionType && q.TransactionDate >= From));
            var otherList = new List<DocumentLine>(itemType.Value.Where(q => q.TransactionType != PsaPerStatGroup.ReportBuilder.PsaShopTransactionType && q.TransactionDate >= From));
            var psaQty = psaList.Sum(p => p.Qty);
            var otherQty = otherList.Sum(p => p.Qty);
            // Quantity fields are assigned, not added, since each item type reaches this method
            // once per row.
            switch (itemType.Key)
            {
                case DocumentLine.ReportItemTypes.AlloyRim:
                    row.PsaQtyAlloyRim = psaQty;
                    row.OtherQtyAlloyRim = otherQty;
                    break;
                case DocumentLine.ReportItemTypes.SteelRim:
                    row.PsaQtySteelRim = psaQty;
                    row.OtherQtySteelRim = otherQty;
                    break;
                case DocumentLine.ReportItemTypes.Cobra:
                    row.PsaQtyCobra = psaQty;
                    row.OtherQtyCobra = otherQty;
                    break;
                case DocumentLine.ReportItemTypes.Tyre:
                    row.PsaQtyTyre = psaQty;
                    row.OtherQtyTyre = otherQty;
                    break;
                case DocumentLine.ReportItemTypes.Mountings:
                    row.PsaQtyMountings = psaQty;
                    row.OtherQtyMountings = otherQty;
                    break;
                case DocumentLine.ReportItemTypes.TPMS:
                    row.PsaQtyTPMS = psaQty;
                    row.OtherQtyTPMS = otherQty;
                    break;
                case DocumentLine.ReportItemTypes.BomItem:
                    row.PsaAmount += psaList.Sum(p => p.LineAmount);
                    row.OtherAmount += otherList.Sum(p => p.LineAmount);
                    break;
                case DocumentLine.ReportItemTypes.Unknown:
                case DocumentLine.ReportItemTypes.Undefined:
                    return;
                default:
                    return;
            }

            // BomItem has already added its amounts above and must not count toward quantities or
            // year-to-date figures.
            if (itemType.Key == DocumentLine.ReportItemTypes.BomItem)
                return;

            row.PsaAmount += psaList.Sum(p => p.LineAmount);
            row.OtherAmount += otherList.Sum(p => p.LineAmount);
            row.PsaQtyTotal += psaQty;
            row.OtherQtyTotal += otherQty;
            
            // Year-to-date runs from 1 January of To's year up to To, whatever From is.
            var yearlyStart = new DateTime(To.Year, 1, 1);
            List<DocumentLine> psaYearList = itemType.Value.Where(q => q.TransactionType == PsaPerStatGroup.ReportBuilder.PsaShopTransactionType && q.TransactionDate >= yearlyStart && q.TransactionDate <= To).ToList();
            List<DocumentLine> otherYearList = itemType.Value.Where(q => q.TransactionType != PsaPerStatGroup.ReportBuilder.PsaShopTransactionType && q.TransactionDate >= yearlyStart && q.TransactionDate <= To).ToList();
            var psaQtyYear = psaYearList.Sum(p => p.Qty);
            var otherQtyYear = otherYearList.Sum(p => p.Qty);
            var psaAmountYear = psaYearList.Sum(p => p.LineAmount);
            var otherAmountYear = otherYearList.Sum(p => p.LineAmount);
            row.YTDPsaAmount += psaAmountYear;
            row.YTDOtherAmount += otherAmountYear;
            row.PsaQtyYTD += psaQtyYear;
            row.OtherQtyYTD += otherQtyYear;
        }
    }
}
