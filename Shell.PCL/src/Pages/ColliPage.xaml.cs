/*
 * Lets the user enter colli records and lists the records collected so far. The page's own view
 * model is the binding context, and the list view reads its ColliList. A button click builds a
 * ColliItem from the entry fields and adds it to that list.
 */
using System;
using Autofac;
using Model.Tools;
using Shell.PCL.Helpers;
using Shell.PCL.Pages.CustomItems;
using Shell.PCL.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shell.PCL.Pages
{
    public partial class ColliPage : ContentPage
    {
        private ColliListItemViewModel vm = new ColliListItemViewModel();

        public ColliPage()
        {
            InitializeComponent();
            this.BindingContext = vm;
            colliListView.ItemTemplate = new DataTemplate(typeof(MyCustomCell));
            // Resolves against the BindingContext set just above, so the list follows
            // vm.ColliList.
            colliListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(ColliListItemViewModel.ColliList));
            colliListView.IsPullToRefreshEnabled = true;
            colliListView.ItemTapped += async (sender, e) =>
            {
                await DisplayAlert("Tapped", e.Item + " row was tapped", "OK");
                ((ListView)sender).SelectedItem = null; // de-select the row
            };
            btnColli.Clicked += BtnColli_Clicked;
        }

        private void BtnColli_Clicked(object sender, EventArgs e)
        {
            // Date is stamped with the local time of the click, and the text fields are taken
            // exactly as typed.
            ColliItem c = new ColliItem
            {
                Colli = txtColli.Text,
                Date = DateTime.Now,
                Master = lblMaster.Text,
                Truck = txtTruckID.Text
            };

            vm.AddColliItem(c);

            DisplayAlert("a", "there are " + vm.ColliList.Count + " items in the list", "ok", "cancel");
        }


        /// <summary>
        /// Static metadata that describes this page as a module and menu entry.
        /// </summary>
        public static string ModuleTitle { get; } = Constants.ModuleName_Service;
        public static string ModuleIconPath { get; } = Constants.ModuleIcon_Service;

        public static string MenuTitle { get; } = "Colli";
        public static string MenuIconPath { get; } = Constants.Icon_Mileage;
        public static string DesktopIconPath { get; } = Constants.DesktopItemImagePath_Mileage;

    }
}
