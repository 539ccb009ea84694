/*
 * Middle level of the configuration tree: a module belongs to an application through
 * ApplicationConfigurationID and owns its features, which point back through
 * ModuleConfigurationID. Like a feature, it also carries settings, theme settings, views and HTML
 * views of its own.
 */
using SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations.Settings;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations
{
    [DataContract(Name = "ModuleConfigurationInfo", Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public class ModuleConfigurationInfo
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

        /// <summary>
        /// Matches the ID of the parent ApplicationConfigurationInfo; the link is by value, so a
        /// module holds no reference to its parent and serializing the tree creates no cycle.
        /// </summary>
        [DataMember(Name = "ApplicationConfigurationID")]
        public Guid ApplicationConfigurationID
        {
            get;
            set;
        }

        /// <summary>
        /// Each feature refers back to this module by its ID, not by an object reference.
        /// </summary>
        [DataMember(Name = "Features")]
        public List<FeatureConfigurationInfo> Features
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

        [DataMember(Name = "Views")]
        public List<ViewConfigurationInfo> Views
        {
            get;
            set;
        }

        [DataMember(Name = "HtmlViews")]
        public List<HtmlViewConfigurationInfo> HtmlViews
        {
            get;
            set;
        }
    }
}
