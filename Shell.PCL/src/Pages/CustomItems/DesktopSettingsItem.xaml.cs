/*
 * Backs a list cell whose switch pins or unpins the bound HomeMenuItem.
 */
using System;
using Model.BusinessLogic;
using Model.Types;
using Autofac;
using Shell.PCL.Components;
using Shell.PCL.ViewModels;
using Xamarin.Forms;
using SOLRIFEN.Tools;

namespace Shell.PCL.Pages.CustomItems
{
    public partial class DesktopSettingsItem : ViewCell
    {
        public DesktopSettingsItem()
        {
            InitializeComponent();
        }

        private void HandleValueChanged(object sender, EventArgs e)
        {
            var sw = (Switch)sender;
            var menuItem = (HomeMenuItem)sw.BindingContext;
            // Each change resolves MenuBusinessLogic afresh and passes it the item and mSwitch's
            // state on the main thread.
            Device.BeginInvokeOnMainThread(() => ComponentsContainer.Context.Resolve<MenuBusinessLogic>().SetPinnedItem(menuItem, mSwitch.IsToggled));
        }
    }
}
