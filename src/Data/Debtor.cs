/*
 * Loads the debtors of one price group, ordered by debtor number, which the report builders use
 * for account numbers and for rows of debtors without documents.
 */
using System.Collections.Generic;

namespace Reports.Data
{
    public class Debtor
    {
        public string DebtorNo { get; set; }
        public string DebtorName { get; set; }
        public string AccountNo { get; set; }

        public static List<Debtor> GetRowsForPriceGroup(string debtorPriceGroup)
        {
            // Name and account number may come back null.
            return Database.Query(
                "SELECT debtor_no, debtor_name, account_no FROM debtor WHERE price_group = $1 ORDER BY debtor_no",
                r => new Debtor {DebtorNo = r.GetString(0), DebtorName = r[1] as string, AccountNo = r[2] as string},
                debtorPriceGroup);
        }
    }
}
