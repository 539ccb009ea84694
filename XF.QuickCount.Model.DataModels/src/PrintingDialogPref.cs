/*
 * Holds a name and a boolean Show flag as a plain preference record.
 */
namespace XF.QuickCount.Model.DataModels
{
    public class PrintingDialogPref
    {
        public string Name { get; set; }
        public bool Show { get; set; }
    }
}
