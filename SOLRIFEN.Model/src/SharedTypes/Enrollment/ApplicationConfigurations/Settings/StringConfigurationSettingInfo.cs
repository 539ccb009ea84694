/*
 * A configuration setting holding a free-form string; this type does not tell null and empty
 * strings apart.
 */
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations.Settings
{
    [DataContract(Name = "StringConfigurationSettingInfo",Namespace=SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public class StringConfigurationSettingInfo : ConfigurationSettingInfo
    {
        [DataMember(Name = "Value")]
        public string Value
        {
            get;
            set;
        }
    }
}
