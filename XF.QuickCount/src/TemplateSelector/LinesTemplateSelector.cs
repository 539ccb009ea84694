/*
 * Picks a cell template for each table item. Items with no section text get the line template,
 * editable extended items that are not secondary get the config cell, and every other item gets
 * the light cell.
 */
using System.Linq;
using Xamarin.Forms;
using XF.QuickCount.Model.Table;

namespace XF.QuickCount.TemplateSelector
{
    public class LinesTemplateSelector : DataTemplateSelector
    {
        public DataTemplate LineTemplate { get; set; }

        public DataTemplate DarkCell { get; set; }

        public DataTemplate LightCell { get; set; }

        public DataTemplate ConfigCell { get; set; }

        public LinesTemplateSelector()
        {
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // This cast throws if the selector is attached to anything other than a ListView, and
            // the item cast below throws for non-TableViewItem items.
            var listView = (ListView)container;

            var currentCount = listView.ItemsSource.OfType<TableViewItem>().Count();

            var tableViewItem = (TableViewItem)item;
            if (string.IsNullOrWhiteSpace(tableViewItem.Section))
            {   // header 
                return LineTemplate;
            }
            else
            {
                var tableViewItemExtended = tableViewItem as TableViewItemExtended;
                if (tableViewItemExtended != null)
                {
                    // Secondary rows fall through to the light cell even when they are editable.
                    if (tableViewItemExtended.AllowEdit && !tableViewItemExtended.IsSecondary)
                    {
                        return ConfigCell;
                    }
                }

                return LightCell;
            }
        }
    }
}
