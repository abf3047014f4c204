using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Npgsql;
using OfficeOpenXml;

namespace Reports.Tests
{
    /// <summary>
    /// Inserts a test's rows into the PostgreSQL database under its own price group. Every key
    /// starts with the group's name, so the rows an earlier run left are deleted first.
    /// </summary>
    internal class TestData
    {
        private static readonly string ConnectionString = Environment.GetEnvironmentVariable("REPORTS_DB") ?? "Host=localhost;Username=reports;Password=reports;Database=reports";

        static TestData()
        {
            // GenerateExcel starts excel.exe, which the stand-in in stubs/ answers.
            var dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "excel.exe")))
                dir = Path.GetDirectoryName(dir);
            Environment.SetEnvironmentVariable("PATH", Path.Combine(dir, "stubs") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        }

        public TestData(string group)
        {
            Group = group;
            foreach (var (table, key) in new[] {("invoice_line", "invoice_no"), ("invoice_head", "invoice_no"), ("creditmemo_line", "creditmemo_no"), ("creditmemo_head", "creditmemo_no"), ("item", "item_no"), ("debtor", "debtor_no")})
                Execute($"DELETE FROM {table} WHERE {key} LIKE $1", group + "-%");
        }

        public string Group { get; }

        public void Debtor(string no, string accountNo, string priceGroup = null)
        {
            Execute("INSERT INTO debtor VALUES ($1, $2, $3, $4)", no, no + " name", accountNo, priceGroup ?? Group);
        }

        public void Item(string no, int statisticsGroup, string itemType = null)
        {
            Execute("INSERT INTO item VALUES ($1, $2, $3)", no, (object) itemType ?? DBNull.Value, statisticsGroup);
        }

        /// <summary>
        /// Each line is item number (null for a text line), quantity, amount and transaction type.
        /// </summary>
        public void Invoice(string no, string customerNo, string date, params (string, decimal, decimal, string)[] lines)
        {
            document("invoice", no, customerNo, date, lines);
        }

        public void Creditmemo(string no, string customerNo, string date, params (string, decimal, decimal, string)[] lines)
        {
            document("creditmemo", no, customerNo, date, lines);
        }

        /// <summary>
        /// Returns the cells from firstCol to lastCol of one row of the sheet named after the group,
        /// as invariant text.
        /// </summary>
        public string[] ReadRow(string file, int row, int firstCol, int lastCol)
        {
            using (var package = new ExcelPackage(new FileInfo(file)))
            {
                var sheet = package.Workbook.Worksheets[Group];
                return Enumerable.Range(firstCol, lastCol - firstCol + 1).Select(col => Convert.ToString(sheet.Cells[row, col].Value, CultureInfo.InvariantCulture)).ToArray();
            }
        }

        private void document(string kind, string no, string customerNo, string date, (string, decimal, decimal, string)[] lines)
        {
            Execute($"INSERT INTO {kind}_head VALUES ($1, $2, $3, $4::date)", no, customerNo, customerNo + " name", date);
            foreach (var (item, qty, amount, type) in lines)
                Execute($"INSERT INTO {kind}_line VALUES ($1, $2, $3, $4, $5)", no, (object) item ?? DBNull.Value, qty, amount, (object) type ?? DBNull.Value);
        }

        private static void Execute(string sql, params object[] values)
        {
            using (var connection = new NpgsqlConnection(ConnectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                foreach (var value in values)
                    command.Parameters.Add(new NpgsqlParameter {Value = value});
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
    }
}
