/*
 * One-way binding converter that splits an ObservableCollection of HomeMenuItem into rotator pages
 * of up to four items each. Convert builds one DesktopPagerTemplate per group of four, fills its
 * slots in order, and returns the pages as an ObservableCollection of RotatorView.
 */
using Model.Types;
using PortableTools.Controls.CustomRotator.Components;
using Shell.PCL.Controls;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Xamarin.Forms;

namespace Shell.PCL.Converters
{
    public class PinnedItemToRotatorPage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ObservableCollection<RotatorView> items = new ObservableCollection<RotatorView>();
            try
            {
                var pinnedItems = (ObservableCollection<HomeMenuItem>)value;
                // Rounds up so a partial last group still gets a page: 10 items give ceil(2.5) = 3
                // pages.
                int totalPages = (int)Math.Ceiling(pinnedItems.Count / 4.0);
                for (int i = 0; i < totalPages; i++)
                {
                    var item = new DesktopPagerTemplate();
                    var index = i * 4;
                    // Each check fills a slot only if that item exists; with 10 items the third
                    // page (index 8) gets slots one and two, and slots three and four stay unset.
                    if (pinnedItems.Count >= index + 1)
                    {
                        item.MenuItemOne = pinnedItems[index];
                    }
                    if (pinnedItems.Count >= index + 2)
                    {
                        item.MenuItemTwo = pinnedItems[index + 1];
                    }
                    if (pinnedItems.Count >= index + 3)
                    {
                        item.MenuItemThree = pinnedItems[index + 2];
                    }
                    if (pinnedItems.Count >= index + 4)
                    {
                        item.MenuItemFour = pinnedItems[index + 3];
                    }

                    items.Add(item);
                }
            }
            catch (Exception) { }
            // A null value or a value of another type throws before any page is added, and the
            // exception is swallowed, so an empty collection comes back.
            return items;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported; converting back always throws.
            throw new NotImplementedException();
        }
    }
}
