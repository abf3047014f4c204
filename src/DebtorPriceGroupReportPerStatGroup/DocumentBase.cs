/*
 * Shared shape of this report's invoices and credit memos; ReportBuilder fills CustomerAccountNo
 * from the debtor list, so it is empty until then.
 */
using System;
using System.Collections.Generic;

namespace Reports.Business.DebtorPriceGroupReportPerStatGroup
{
    public abstract class DocumentBase
    {
        public string CreditmemoNo { get; set; }
        public string CustomerNo { get; set; }
        public string CustomerAccountNo { get; set; }
        public string CustomerName { get; set; }
        public DateTime TransactionDate { get; set; }
        public List<DocumentLine> Lines { get; set; }
    }
}
