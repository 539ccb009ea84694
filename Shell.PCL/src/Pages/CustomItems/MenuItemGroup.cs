/*
 * An observable collection of home menu items that also carries a module title and a short name,
 * so it can serve as one group of a grouped list.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Serialization;
using Model.Types;

namespace Shell.PCL.Pages.CustomItems
{
    public class MenuItemGroup : ObservableCollection<HomeMenuItem>
    {
        private string _moduleTitle;
        private string _shortName;

        public string ModuleTitle
        {
            get { return _moduleTitle; }
            // The private setter means the title is fixed by the constructor; it raises a change
            // only when the value differs.
            private set
            {
                if (_moduleTitle == value) { return; }
                _moduleTitle = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ModuleTitle)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ModuleTitle)));
            }
        }

        public string ShortName
        {
            get { return _shortName; }
            private set
            {
                if (_shortName == value) { return; }
                _shortName = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ShortName)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ShortName)));
            }
        }

        /// <summary>
        /// Name becomes ModuleTitle; the ShortName parameter hides the property, hence
        /// this.ShortName.
        /// </summary>
        public MenuItemGroup(string Name, string ShortName)
        {
            ModuleTitle = Name;
            this.ShortName = ShortName;
        }
    }
}
