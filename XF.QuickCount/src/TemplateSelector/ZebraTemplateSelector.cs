/*
 * Alternates light and dark cell templates for a list's rows, starting each new section on light.
 * The stripe and counter persist between calls, so the result depends on the order in which the
 * list requests templates.
 */
using System.Linq;
using Xamarin.Forms;
using XF.QuickCount.Model.Table;

namespace XF.QuickCount.TemplateSelector
{
    public class ZebraTemplateSelector : DataTemplateSelector
    {
        private int _itemCount = 0;
        public DataTemplate DarkCell { get; set; }
        public DataTemplate LightCell { get; set; }

        public bool IsEven { get; set; }

        private string _lastSection;

        public ZebraTemplateSelector()
        {
            IsEven = true;
            _itemCount = 0;
        }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var listView = (ListView)container;

            var currentCount = listView.ItemsSource.OfType<TableViewItem>().Count();

            var tableViewItem = (TableViewItem)item;
            // A change of section resets the stripe; for example, rows in sections A, A, B get
            // light, dark, light.
            if (!string.Equals(tableViewItem.Section, _lastSection))
            {
                IsEven = true;
                _lastSection = tableViewItem.Section;
            }

            var retVal = IsEven ? LightCell : DarkCell;
            IsEven = !IsEven;
            _itemCount++;

            // Once as many rows as the source holds have been served, the counter and stripe
            // restart for the next pass.
            if (_itemCount >= currentCount)
            {
                IsEven = true;
                _itemCount = 0;
            }
            return retVal;
        }
    }
}
