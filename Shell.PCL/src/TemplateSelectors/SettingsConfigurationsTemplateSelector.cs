using Model.Types;
using Shell.PCL.ViewCellTemplates;
using SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations.Settings;
using Xamarin.Forms;

namespace Shell.PCL.TemplateSelectors
{
    /// <summary>
    /// Picks the app-settings cell by the type of the setting: integer and decimal settings get
    /// their numeric cells, every other setting the text cell.
    /// </summary>
    public class SettingsConfigurationsTemplateSelector : DataTemplateSelector
    {
        // The list recycles cells, so each type of cell must come from one template instance.
        private readonly DataTemplate _stringTemplate = new DataTemplate(typeof(SettingsStringConfigurationCell));
        private readonly DataTemplate _integerTemplate = new DataTemplate(typeof(SettingsIntegerConfigurationCell));
        private readonly DataTemplate _decimalTemplate = new DataTemplate(typeof(SettingsDecimalConfigurationCell));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var config = (item as SettingsItemModel)?.Config;
            if (config is IntegerConfigurationSettingInfo)
                return _integerTemplate;
            if (config is DecimalConfigurationSettingInfo)
                return _decimalTemplate;
            return _stringTemplate;
        }
    }
}
