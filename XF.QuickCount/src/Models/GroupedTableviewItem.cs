/*
 * Observable group of table view items, filled by copying the given list and labelled by a section
 * name.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using XF.QuickCount.Model.Table;

namespace XF.QuickCount.Models
{
    public class GroupedTableviewItem : ObservableCollection<TableViewItem>
    {
        public GroupedTableviewItem(List<TableViewItem> lst) : base(lst)
        {
        }

        public string Section { get; set; }
    }
}
