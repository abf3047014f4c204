using System;
using System.Collections.Generic;

namespace Reports.Data
{
    public class InvoiceHead
    {
        public string InvoiceNo { get; set; }
        public string CustomerNo { get; set; }
        public string CustomerName { get; set; }
        public DateTime TransactionDate { get; set; }

        /// <summary>
        /// Invoices of the debtors in the price group dated from the day of from to the day of to,
        /// both days included.
        /// </summary>
        public static List<InvoiceHead> GetRowsWithForGroupInDaterange(string debtorPriceGroup, DateTime from, DateTime to)
        {
            return Database.Query(
                "SELECT h.invoice_no, h.customer_no, h.customer_name, h.transaction_date FROM invoice_head h JOIN debtor d ON d.debtor_no = h.customer_no " +
                "WHERE d.price_group = $1 AND h.transaction_date BETWEEN $2::date AND $3::date ORDER BY h.transaction_date, h.invoice_no",
                r => new InvoiceHead {InvoiceNo = r.GetString(0), CustomerNo = r.GetString(1), CustomerName = r[2] as string, TransactionDate = r.GetDateTime(3)},
                debtorPriceGroup, from, to);
        }
    }
}
