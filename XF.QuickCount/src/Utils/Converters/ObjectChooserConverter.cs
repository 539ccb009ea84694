/*
 * Maps pick tickets and purchase orders into chooser rows that are grouped into sections by
 * delivery date. Pick ticket rows get a colour that compares the ticket's employee with the
 * PickTicketEmployee setting, read from a settings view model resolved once for the whole class.
 */
using Autofac;
using Model.ViewModels;
using Shell.PCL.Components;
using XF.QuickCount.Model.Controls;
using XF.QuickCount.Model.DataModels;
using Xamarin.Forms;

namespace XF.QuickCount.Utils.Converters
{
    public static class ObjectChooserConverter
    {
        private static global::Model.ViewModels.SettingsViewModel _setVm;
        /// <summary>
        /// Runs once, on first use of the class, so every call shares one resolved settings view
        /// model.
        /// </summary>
        static ObjectChooserConverter()
        {
            _setVm = ComponentsContainer.Context.Resolve<SettingsViewModel>();
        }

        /// <summary>
        /// Green when no employee is assigned, yellow when the assigned employee equals the saved
        /// setting, red otherwise. If the setting is missing, empId stays "", so any assigned
        /// employee gives red.
        /// </summary>
        public static ObjectChooserSectionItem ToObjChooserSectionItem(pickticketcontainer i) 
        {
            var result = new ObjectChooserSectionItem
            {
                Detail = i.DeliveryName,
                Title = i.PickingListId,
                Section = i.DeliveryDate.ToString("d"),
                TagObj = i.DeliveryDate,
            };
            var prefVal = _setVm.GetSettings(global::Model.Types.SettingsKey.PickTicketEmployee);
            string empId = string.Empty;
            if (prefVal != null)
            {
                empId = prefVal.PrefValue;
            }

            if (global::Model.Tools.Util.IsNullOrWhiteSpace(i.PickEmployee))
            {
                result.IndicatorColor = Color.LightGreen;
            }
            else if (i.PickEmployee == empId)
            {
                result.IndicatorColor = Color.Yellow;
            }
            else 
            {
                result.IndicatorColor = Color.Red;
            }
            return result;
        }

        /// <summary>
        /// Purchase rows also show OurRef as Info and get no indicator colour.
        /// </summary>
        public static ObjectChooserSectionItem ToObjChooserSectionItem(this purchcontainer i) => new ObjectChooserSectionItem
        {
            Detail = i.OrderAccountName,
            Title = i.PurchId,
            Info = i.OurRef,
            Section = i.DeliveryDate.ToString("d"),
            TagObj = i.DeliveryDate,
        };
    }
}
