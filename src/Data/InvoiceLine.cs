using System.Collections.Generic;

namespace Reports.Data
{
    public class InvoiceLine
    {
        public string ItemNo { get; set; }
        public decimal Qty { get; set; }
        public decimal LineAmount { get; set; }
        public string TransactionType { get; set; }

        /// <summary>
        /// The invoice's lines that carry an item number; text lines carry none and are left out.
        /// </summary>
        public static List<InvoiceLine> GetItemRowsForInvoice(string documentNo)
        {
            return Database.Query(
                "SELECT item_no, qty, line_amount, transaction_type FROM invoice_line WHERE invoice_no = $1 AND item_no <> ''",
                r => new InvoiceLine {ItemNo = r.GetString(0), Qty = r.GetDecimal(1), LineAmount = r.GetDecimal(2), TransactionType = r[3] as string},
                documentNo);
        }
    }
}
