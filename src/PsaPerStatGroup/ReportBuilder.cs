using System;
using System.Collections.Generic;
using System.Linq;
using ReportItemTypes = Reports.Business.JALLATRAReport.DocumentLine.ReportItemTypes;

namespace Reports.Business.PsaPerStatGroup
{
    /// <summary>
    /// Builds the rows as JALLATRAReport.ReportBuilder does and adds each category's PSA Shop and
    /// EW amounts. Loads data in the constructor.
    /// </summary>
    public class ReportBuilder
    {
        /// <summary>
        /// Transaction type of the PSA Shop channel; every other type, including null, counts as EW.
        /// </summary>
        internal const string PsaShopTransactionType = "80";

        private List<DocumentBase> _documents;

        public string DebtorPriceGroup { get; }
        public DateTime From { get; }
        public DateTime To { get; }
        public Report Report { get; private set; }

        public ReportBuilder(string debtorPriceGroup, DateTime from, DateTime to)
        {
            DebtorPriceGroup = debtorPriceGroup;
            From = from;
            To = to;
            buildReportData();
        }

        private void buildReportData()
        {
            Report = new Report();

            // As in JALLATRAReport, documents are loaded from 1 January of To's year when that is
            // before From, and the period figures keep to From–To.
            var yearlyStart = new DateTime(To.Year, 1, 1);
            var loadFrom = yearlyStart < From ? yearlyStart : From;
            _documents = Invoice.LoadListForDebtorPriceGroupInDaterange(DebtorPriceGroup, loadFrom, To).Cast<DocumentBase>().ToList();
            _documents.AddRange(Creditmemo.LoadListForDebtorPriceGroupInDaterange(DebtorPriceGroup, loadFrom, To));

            // Account numbers come from the debtor list, and debtors with no document get an empty
            // placeholder invoice so they still get a row of zeros.
            var debtors = Data.Debtor.GetRowsForPriceGroup(DebtorPriceGroup);
            foreach (var deb in debtors)
                foreach (var p in _documents.Where(p => p.CustomerNo == deb.DebtorNo))
                    p.CustomerAccountNo = deb.AccountNo;
            foreach (var deb in debtors.Where(deb => _documents.All(p => p.CustomerNo != deb.DebtorNo)))
                _documents.Add(new Invoice {CustomerNo = deb.DebtorNo, CustomerName = deb.DebtorName, CustomerAccountNo = deb.AccountNo, Lines = new List<DocumentLine>()});

            // Year-to-date runs from 1 January of To's year up to To, whatever From is.
            foreach (var docs in _documents.GroupBy(p => p.CustomerNo))
            {
                var row = new ReportRow {DebtorNo = docs.Key, DebtorName = docs.First().CustomerName, DebtorAccountNo = docs.FirstOrDefault(p => !string.IsNullOrEmpty(p.CustomerAccountNo))?.CustomerAccountNo};
                foreach (var category in docs.SelectMany(p => p.Lines).GroupBy(p => p.ReportItemType))
                {
                    AddPeriodFigures(category.Key, category.Where(q => q.TransactionDate >= From), row);
                    AddYearToDate(category.Key, category.Where(q => q.TransactionDate >= yearlyStart && q.TransactionDate <= To), row);
                }
                Report.ReportRows.Add(row);
            }
        }

        /// <summary>
        /// Sets one category's quantities and amounts per channel and adds them to the totals.
        /// BomItem lines add to the amounts only; Unknown lines are left out.
        /// </summary>
        internal static void AddPeriodFigures(ReportItemTypes category, IEnumerable<JALLATRAReport.DocumentLine> lines, ReportRow row)
        {
            var psaList = lines.Where(q => q.TransactionType == PsaShopTransactionType).ToList();
            var otherList = lines.Where(q => q.TransactionType != PsaShopTransactionType).ToList();
            var psaQty = psaList.Sum(p => p.Qty);
            var otherQty = otherList.Sum(p => p.Qty);
            var psaAmount = psaList.Sum(p => p.LineAmount);
            var otherAmount = otherList.Sum(p => p.LineAmount);
            switch (category)
            {
                case ReportItemTypes.AlloyRim:
                    row.PsaQtyAlloyRim = psaQty;
                    row.OtherQtyAlloyRim = otherQty;
                    row.PsaAmountAlloyRim = psaAmount;
                    row.OtherAmountAlloyRim = otherAmount;
                    break;
                case ReportItemTypes.SteelRim:
                    row.PsaQtySteelRim = psaQty;
                    row.OtherQtySteelRim = otherQty;
                    row.PsaAmountSteelRim = psaAmount;
                    row.OtherAmountSteelRim = otherAmount;
                    break;
                case ReportItemTypes.Cobra:
                    row.PsaQtyCobra = psaQty;
                    row.OtherQtyCobra = otherQty;
                    row.PsaAmountCobra = psaAmount;
                    row.OtherAmountCobra = otherAmount;
                    break;
                case ReportItemTypes.Tyre:
                    row.PsaQtyTyre = psaQty;
                    row.OtherQtyTyre = otherQty;
                    row.PsaAmountTyre = psaAmount;
                    row.OtherAmountTyre = otherAmount;
                    break;
                case ReportItemTypes.Mountings:
                    row.PsaQtyMountings = psaQty;
                    row.OtherQtyMountings = otherQty;
                    row.PsaAmountMountings = psaAmount;
                    row.OtherAmountMountings = otherAmount;
                    break;
                case ReportItemTypes.TPMS:
                    row.PsaQtyTPMS = psaQty;
                    row.OtherQtyTPMS = otherQty;
                    row.PsaAmountTPMS = psaAmount;
                    row.OtherAmountTPMS = otherAmount;
                    break;
                case ReportItemTypes.BomItem:
                    row.PsaAmount += psaAmount;
                    row.OtherAmount += otherAmount;
                    return;
                default:
                    return;
            }
            row.PsaAmount += psaAmount;
            row.OtherAmount += otherAmount;
            row.PsaQtyTotal += psaQty;
            row.OtherQtyTotal += otherQty;
        }

        /// <summary>
        /// Adds one category's lines to the year-to-date figures, PSA Shop against every other
        /// type; BomItem and Unknown lines are left out.
        /// </summary>
        internal static void AddYearToDate(ReportItemTypes category, IEnumerable<JALLATRAReport.DocumentLine> lines, ReportRow row)
        {
            if (category == ReportItemTypes.BomItem || category == ReportItemTypes.Unknown)
                return;
            foreach (var line in lines)
            {
                if (line.TransactionType == PsaShopTransactionType)
                {
                    row.YTDPsaAmount += line.LineAmount;
                    row.PsaQtyYTD += line.Qty;
                }
                else
                {
                    row.YTDOtherAmount += line.LineAmount;
                    row.OtherQtyYTD += line.Qty;
                }
            }
        }
    }
}
