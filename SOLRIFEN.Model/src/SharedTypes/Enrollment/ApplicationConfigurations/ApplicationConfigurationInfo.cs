/*
 * Root of the application configuration tree sent during enrollment: an application holds modules,
 * each module holds features, and all three levels carry general and theme setting lists. The
 * setting lists are typed as the ConfigurationSettingInfo base, so entries arrive as its KnownType
 * subclasses. The lists have no initializer, and the data contract serializer runs no constructor,
 * so a list missing from the payload stays null.
 */
using SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations.Settings;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations
{
    [DataContract(Name = "ApplicationConfigurationInfo", Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public class ApplicationConfigurationInfo
    {
        [DataMember(Name = "ID")]
        public Guid ID
        {
            get;
            set;
        }

        [DataMember(Name = "Name")]
        public string Name
        {
            get;
            set;
        }

        [DataMember(Name = "Modules")]
        public List<ModuleConfigurationInfo> Modules
        {
            get;
            set;
        }

        [DataMember(Name = "Settings")]
        public List<ConfigurationSettingInfo> Settings
        {
            get;
            set;
        }

        [DataMember(Name = "ThemeSettings")]
        public List<ConfigurationSettingInfo> ThemeSettings
        {
            get;
            set;
        }

    }
}
