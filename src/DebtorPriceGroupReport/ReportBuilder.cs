/*
 * Builds the report data for one debtor price group and date range as soon as it is constructed.
 * It loads invoices and credit memos and adds an empty document for each debtor in the group that
 * has neither. It then groups all documents by customer number and sums line quantities and
 * amounts per report item type into one ReportRow per debtor. ExcelBuilder reads DebtorPriceGroup,
 * From, To and Report afterwards.
 */
using System;
using System.Linq;
using Reports.Data;
using System.Collections.Generic;

namespace Reports.Business.DebtorPriceGroupReport
{
    public class ReportBuilder
    {
        public string DebtorPriceGroup { get; private set; }
        public DateTime From { get; private set; }
        public DateTime To { get; private set; }

        private List<DocumentBase> _documents;

        /// <summary>
        /// All data loading happens here, so constructing a builder already queries invoices,
        /// credit memos, items and debtors.
        /// </summary>
        public ReportBuilder(string debtorPriceGroup, DateTime from, DateTime to)
        {
            DebtorPriceGroup = debtorPriceGroup;
            From = from;
            To = to;
            buildReportData();
        }

        public Report Report { get; private set; }

        private void buildReportData()
        {
            Report = new Report();

            // The invoice list is cast to DocumentBase so credit memos can be added to the same
            // list.
            _documents = Invoice.LoadListForDebtorPriceGroupInDaterange(DebtorPriceGroup, From,To).Cast<DocumentBase>().ToList();
            _documents.AddRange(Creditmemo.LoadListForDebtorPriceGroupInDaterange(DebtorPriceGroup, From, To));
            
            // Load debtors where no documents are found
            var debtorsWithoutDocuments = Debtor.GetRowsForPriceGroup(DebtorPriceGroup).Where(
                deb => _documents.All(p => p.CustomerNo != deb.DebtorNo)).ToList();
            foreach (var debtor in debtorsWithoutDocuments)
            {
                // A lineless placeholder gives such a debtor a report row with every value zero.
                _documents.Add(new Invoice() {CustomerNo = debtor.DebtorNo, CustomerName = debtor.DebtorName, Lines = new List<DocumentLine>()});
            }

            // Create report Rows
            var documentsPerDebtor = _documents.GroupBy(p => p.CustomerNo).ToList().ToDictionary(p => p.Key, p=> p.ToList());
            foreach (var debtorDocuments in documentsPerDebtor)
            {
                // The debtor name comes from the first document; invoices are added before credit
                // memos, so an invoice's name is used when one exists.
                var document = debtorDocuments.Value.FirstOrDefault();
                if (document == null) continue;

                var debtorNo = debtorDocuments.Key;
                var debtorName = document.CustomerName;
                // Lines are grouped by type within each document, Unknown is dropped, and the
                // groups are merged across documents. For example, an invoice line of 4 alloy rims
                // and a credit memo line of -1 give one AlloyRim entry with both lines, which sums
                // to 3.
                var groupedData =
                    debtorDocuments.Value.SelectMany(p => p.Lines.GroupBy(q => q.ReportItemType))
                        .Where(p => p.Key != DocumentLine.ReportItemTypes.Unknown)
                        .GroupBy(p => p.Key)
                        .ToDictionary(p => p.Key, p => p.SelectMany(q => q.ToList()));
                var rep = new ReportRow {DebtorNo = debtorNo, DebtorName = debtorName};
                foreach (var itemType in groupedData)
                {
                    buildReportRow(itemType, rep);
                }
                Report.ReportRows.Add(rep);
            }
        }

        /// <summary>
        /// Each type occurs at most once per debtor after grouping, so the per-type quantity is
        /// assigned rather than added. BomItem lines add only to Amount. For example, alloy rims of
        /// 3 units for 600 plus BomItem lines for 50 give Amount 650 and QtyTotal 3.
        /// </summary>
        private static void buildReportRow(KeyValuePair<DocumentLine.ReportItemTypes, IEnumerable<DocumentLine>> itemType, ReportRow row)
        {
            var list = itemType.Value.ToList();
            var qty = list.Sum(p => p.Qty);
            switch (itemType.Key)
            {
                case DocumentLine.ReportItemTypes.AlloyRim:
                    row.QtyAlloyRim = qty;
                    break;
                case DocumentLine.ReportItemTypes.SteelRim:
                    row.QtySteelRim = qty;
                    break;
                case DocumentLine.ReportItemTypes.Cobra:
                    row.QtyCobra = qty;
                    break;
                case DocumentLine.ReportItemTypes.Tyre:
                    row.QtyTyre = qty;
                    break;
                case DocumentLine.ReportItemTypes.Mountings:
                    row.QtyMountings = qty;
                    break;
                case DocumentLine.ReportItemTypes.TPMS:
                    row.QtyTPMS = qty;
                    break;
                case DocumentLine.ReportItemTypes.BomItem:
                    row.Amount += list.Sum(p => p.LineAmount);
                    break;
                case DocumentLine.ReportItemTypes.Unknown:
                case DocumentLine.ReportItemTypes.Undefined:
                default:
                    return;
            }
            // BomItem already added its amount in the switch; returning here keeps it out of
            // QtyTotal and avoids adding its amount twice.
            if (itemType.Key == DocumentLine.ReportItemTypes.BomItem) return;
            row.Amount += list.Sum(p => p.LineAmount);
            row.QtyTotal += qty;
        }


    }
}
