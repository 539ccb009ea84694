/*
 * Wraps one configuration setting for a settings list. It exposes the setting's name as Title and
 * whether the client may override it as AllowEditing, both derived from Config. Assigning Config
 * raises notifications for Config, Title and AllowEditing so bindings refresh all three.
 */
using SOLRIFEN;
using SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations.Settings;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Model.Types
{
    public class SettingsItemModel: INotifyPropertyChanged
    {
        string _section;
        public string Title
        {
            get 
            {
                return Config?.Name;
            }
        }
        public bool AllowEditing
        {
            get
            {
                // A null Config gives false, so editing stays off until a setting is assigned.
                return Config?.AllowOverrideOnClient??false;
            }
        }
        public string Section
        {
            get { return _section; }
            set { _section = value; OnPropertyChanged(); }
        }

        ConfigurationSettingInfo _config;
        public ConfigurationSettingInfo Config
        {
            get { return _config; }
            set {
                _config = value; OnPropertyChanged();
                // Title and AllowEditing have no setters, so these explicit notifications are the
                // only way bindings learn that they changed.
                OnPropertyChanged(nameof(Title));
                OnPropertyChanged(nameof(AllowEditing));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged([CallerMemberName] string propertName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertName));
        }

        public SettingsItemModel()
        {

        }


        public string KeyPrefix { get; set; }
    }

}
