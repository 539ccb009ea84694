/*
 * A configuration setting whose color value is a plain string; this type does not check its
 * format.
 */
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations.Settings
{
    [DataContract(Name = "ColorConfigurationSettingInfo", Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public class ColorConfigurationSettingInfo : ConfigurationSettingInfo
    {
        [DataMember(Name = "Value")]
        public string Value
        {
            get;
            set;
        }

    }
}
