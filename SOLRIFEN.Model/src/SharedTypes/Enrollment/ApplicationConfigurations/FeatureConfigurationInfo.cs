/*
 * Configuration of one feature inside a module. It points back to its parent through
 * ModuleConfigurationID rather than through an object reference, and besides its setting and theme
 * lists it carries native view definitions and HTML views.
 */
using SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations.Settings;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations
{
    [DataContract(Name = "FeatureConfigurationInfo", Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public class FeatureConfigurationInfo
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
        /// Holds the ID of the owning ModuleConfigurationInfo, and is Guid.Empty when the payload
        /// leaves it unset.
        /// </summary>
        [DataMember(Name = "ModuleConfigurationID")]
        public Guid ModuleConfigurationID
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

        /// <summary>
        /// Views and HtmlViews are separate lists; either one can be filled or empty, and a list
        /// absent from the payload deserializes as null.
        /// </summary>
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
