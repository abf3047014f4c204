/*
 * Parses the command line into a report name, an output path, an inclusive date range and one or
 * more debtor price groups. It builds one ReportBuilder per group and hands the list to the
 * matching ExcelBuilder, which writes the workbook. The dates are parsed before the report name is
 * checked. A bad date and an unknown report both end in the usage text and exit code 2; success
 * prints the full path and returns 0.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Reports.Example
{
    /// <summary>
    /// Runs one of the four reports for one or more debtor price groups: one sheet per group in the
    /// workbook that the report's ExcelBuilder writes and opens.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            DateTime from = default, to = default;
            // Five arguments is the minimum because at least one price group must follow the two
            // dates.
            if (args.Length < 5 || !parseDate(args[2], ref from) || !parseDate(args[3], ref to))
                return usage();
            var file = Path.GetFullPath(args[1]);
            // Groups keep their command-line order and are not de-duplicated.
            var groups = args.Skip(4).ToList();
            switch (args[0])
            {
                case "DebtorPriceGroupReport":
                    // ToList builds every group's ReportBuilder before the ExcelBuilder is
                    // created.
                    new Business.DebtorPriceGroupReport.ExcelBuilder(groups.Select(g => new Business.DebtorPriceGroupReport.ReportBuilder(g, from, to)).ToList()).GenerateExcel(file);
                    break;
                case "DebtorPriceGroupReportPerStatGroup":
                    new Business.DebtorPriceGroupReportPerStatGroup.ExcelBuilder(groups.Select(g => new Business.DebtorPriceGroupReportPerStatGroup.ReportBuilder(g, from, to)).ToList()).GenerateExcel(file);
                    break;
                case "JALLATRAReport":
                    new Business.JALLATRAReport.ExcelBuilder(groups.Select(g => new Business.JALLATRAReport.ReportBuilder(g, from, to)).ToList()).GenerateExcel(file);
                    break;
                case "PsaPerStatGroup":
                    new Business.PsaPerStatGroup.ExcelBuilder(groups.Select(g => new Business.PsaPerStatGroup.ReportBuilder(g, from, to)).ToList()).GenerateExcel(file);
                    break;
                default:
                    return usage();
            }
            Console.WriteLine("Wrote " + file);
            return 0;
        }

        private static bool parseDate(string text, ref DateTime date)
        {
            // Only the exact form yyyy-MM-dd is accepted, so 2026-3-1 fails; the parsed date has
            // no time of day.
            return DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }

        private static int usage()
        {
            Console.Error.WriteLine("Usage: Reports.Example REPORT OUTPUT.xlsx FROM TO PRICEGROUP [PRICEGROUP ...]");
            Console.Error.WriteLine("  REPORT: DebtorPriceGroupReport, DebtorPriceGroupReportPerStatGroup, JALLATRAReport or PsaPerStatGroup");
            Console.Error.WriteLine("  FROM, TO: dates as yyyy-MM-dd, both days included");
            return 2;
        }
    }
}
