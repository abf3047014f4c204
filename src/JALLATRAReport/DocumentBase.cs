/*
 * Shared shape of a loaded sales document: the customer, the date, and the item lines that the
 * report builder later groups and sums for each customer.
 */
using System;
using System.Collections.Generic;

namespace Reports.Business.JALLATRAReport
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
