/*
 * A start-screen tile that draws a bordered box with a menu item's title and icon, or an empty
 * bordered box when no item is given. Each constructor that takes a border color assigns the item
 * first. SetProperties then records whether the tile is empty, styles the border and calls
 * LoadUIElements. LoadUIElements fills in the title and image and wires the box's Clicked event to
 * pass the item to the shared master page's Selected method.
 */
using Model.Types;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Shell.PCL.Helpers;

namespace Shell.PCL.Pages.CustomItems
{
    public partial class StartViewCell : ContentView
    {
        private string path;
        private bool IsEmpty;
        private Color itemBorderColor;
        private HomeMenuItem menuItem;


        public StartViewCell()
        {
            InitializeComponent();
        }

        public StartViewCell(Color borderColor, HomeMenuItem module)
        {
            InitializeComponent();

            // MenuItem must be assigned before SetProperties, because LoadUIElements reads it to
            // fill the title and attach the click handler.
            MenuItem = module;

            SetProperties(borderColor, module);
        }

        public StartViewCell(Color borderColor)
        {
            InitializeComponent();
            SetProperties(borderColor, null);
        }

        private void SetProperties(Color borderColor, HomeMenuItem module)
        {
            IsEmpty = (module == null) ? true : false;
            this.itemBoxView.BorderColor = borderColor;
            this.itemBoxView.BorderWidth = 2;

            LoadUIElements();

        }

        private void OnViewTapped(HomeMenuItem item)
        {
            FormsConstants.MyMaster.Selected(item);
        }

        public HomeMenuItem MenuItem
        {
            get => menuItem;
            private set
            {
                if (object.Equals(menuItem, value))
                {
                    return;
                }

                menuItem = value;

                OnPropertyChanged(nameof(MenuItem));
            }
        }

        private void LoadUIElements()
        {
            // An empty tile keeps only its border; the title, image and overlay are hidden.
            if (IsEmpty)
            {
                txtTitle.IsVisible = false;
                this.myImage.IsVisible = false;
                this.itemOverlay.IsVisible = false;
            }

            try
            {
                if (MenuItem == null)
                {
                    txtTitle.Text = "";
                }
                else
                {
                    var description = MenuItem.MenuTitle;
                    var imagePath = MenuItem.DesktopIconPath;

                    txtTitle.Text = description;

                    this.myImage.Source = ((ImageSource)imagePath);

                    // The lambda reads MenuItem when the click fires, not when the handler is
                    // attached.
                    this.itemBoxView.Clicked += (sender, args) => OnViewTapped(MenuItem);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
    }
}
