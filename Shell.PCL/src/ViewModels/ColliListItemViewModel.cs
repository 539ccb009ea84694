/*
 * Keeps a bindable list of ColliItem records that grows through AddColliItem.
 */
using System;
using System.Collections.ObjectModel;

namespace Shell.PCL.ViewModels
{
    /// <summary>
    /// The colli registered on the Colli page.
    /// </summary>
    public class ColliListItemViewModel
    {
        /// <summary>
        /// Get-only and created once, so bindings keep the same collection, and additions raise
        /// CollectionChanged.
        /// </summary>
        public ObservableCollection<ColliItem> ColliList { get; } = new ObservableCollection<ColliItem>();

        public void AddColliItem(ColliItem item)
        {
            ColliList.Add(item);
        }
    }

    /// <summary>
    /// Plain record without change notification, so later edits to an added item do not update a
    /// bound view.
    /// </summary>
    public class ColliItem
    {
        public string Colli { get; set; }
        public string Master { get; set; }
        public string Truck { get; set; }
        public DateTime Date { get; set; }
    }
}
