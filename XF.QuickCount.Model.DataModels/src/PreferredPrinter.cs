/*
 * Stores the printer chosen for each printing scenario as an SQLite row. The scenario is the
 * primary key, so each scenario can hold at most one row.
 */
using SQLite;

namespace XF.QuickCount.Model.DataModels
{
    using global::Model.Print;

    public class PreferredPrinter
    {
        [PrimaryKey]
        public PrintingPreferenceKey PrintingUserScenario { get; set; }
        public string PrinterId { get; set; }
        public string PrinterName { get; set; }
        public LocalPrinterType PrinterType { get; set; }
        public string Extra { get; set; }
    }
}
