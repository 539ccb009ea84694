/*
 * Base contract for every configuration setting: identity, name, a Type string and two
 * client-override flags. The value itself lives in a subclass.
 */
using System;
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations.Settings
{
    /// <summary>
    /// The KnownType list lets a List&lt;ConfigurationSettingInfo&gt; carry these eight subclasses;
    /// a new subclass must be added here, or the serializer rejects it.
    /// </summary>
    [DataContract(Name = "ConfigurationSettingInfo", Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    [KnownType(typeof(BooleanConfigurationSettingInfo))]
    [KnownType(typeof(ColorConfigurationSettingInfo))]
    [KnownType(typeof(DecimalConfigurationSettingInfo))]
    [KnownType(typeof(DepartmentConfigurationSettingInfo))]
    [KnownType(typeof(EmployeeConfigurationSettingInfo))]
    [KnownType(typeof(FontFamilyConfigurationSettingInfo))]
    [KnownType(typeof(IntegerConfigurationSettingInfo))]
    [KnownType(typeof(StringConfigurationSettingInfo))]
    public class ConfigurationSettingInfo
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
        /// A free string independent of the CLR subclass; the serializer picks the subclass from
        /// its own type marker, not from this value.
        /// </summary>
        [DataMember(Name = "Type")]
        public string Type
        {
            get;
            set;
        }

        /// <summary>
        /// Both flags default to false when absent, and they are independent booleans, so both can
        /// be true at once.
        /// </summary>
        [DataMember(Name = "AllowOverrideOnClient")]
        public bool AllowOverrideOnClient
        {
            get;
            set;
        }

        [DataMember(Name = "ForceOverrideOnClient")]
        public bool ForceOverrideOnClient
        {
            get;
            set;
        }
    }
}
