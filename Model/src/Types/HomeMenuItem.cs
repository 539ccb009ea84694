/*
 * Holds one menu entry, either a module view described by its assembly type name and icons, or an
 * analyzer entry for a dashboard. It is stored through SQLite with MenuTitle as the primary key.
 * ShowViewCommand and Type are marked Ignore, so they are not stored as columns. Pinned is the
 * only property that raises PropertyChanged. Other setters change their values without
 * notification.
 */
using SQLite;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Model.Types
{
    public class HomeMenuItem: INotifyPropertyChanged
    {
        bool _selected;
        public EventHandler<HomeMenuItem> MenuItemChanged;

        public event PropertyChangedEventHandler PropertyChanged;
        [Ignore]
        public System.Windows.Input.ICommand ShowViewCommand { get; set; }
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public HomeMenuItem()
        {
        }
        /// <summary>
        /// Analyzer entries set only IsAnalyzer, the pinned flag, the module title and the menu
        /// title. The type name and icon paths stay null.
        /// </summary>
        public HomeMenuItem(string module, string dashboardName, string DashboardPackage, bool pinned)
        {
            IsAnalyzer = true;
            // Writes the backing field directly, so construction raises no PropertyChanged.
            this._pinned = pinned;
            this.ModuleTitle = module;
            MenuTitle = dashboardName;
        }
        public HomeMenuItem(string fullAssemblyTypeName, string moduleTitle, string moduleIconPath, string menuTitle, string menuIconPath, string desktopIconPath, bool pinned)
        {
            FullAssemblyTypeName = fullAssemblyTypeName;
            ModuleTitle = moduleTitle;
            ModuleIcon = moduleIconPath;
            MenuTitle = menuTitle;
            MenuIcon = menuIconPath;
            DesktopIconPath = desktopIconPath;
            // As in the analyzer constructor, the pinned flag goes straight to the field without
            // notification.
            this._pinned = pinned;
        }
        /// <summary>
        /// As the primary key, MenuTitle must be unique among stored items, so two entries with the
        /// same title collide in the table.
        /// </summary>
        [PrimaryKey]
        public string MenuTitle { get; set; }

        public string MenuTitleTranslated
        {
            get
            {
                // Computed from MenuTitle on every read rather than stored, and no change
                // notification is raised for it.
                return SOLRIFEN.Tools.TranslationService.Translated(MenuTitle);
            }
        }

        public string FullAssemblyTypeName { get; set; }
        public string ModuleIcon { get; set; }
        public string ModuleTitle { get; set; }
        public string MenuIcon { get; set; }
        public string FontFamily { get; set; }

        [Ignore]
        public Type Type { get; set; }
        public bool IsAnalyzer { get; set; }
        public string DesktopIconPath { get; set; }
        bool _pinned;
        public bool Pinned
        {
            get { return _pinned; }
            set { _pinned = value; OnPropertyChanged(); }
        }

        void OnPinnedChanged()
        {
        }
    }
}
