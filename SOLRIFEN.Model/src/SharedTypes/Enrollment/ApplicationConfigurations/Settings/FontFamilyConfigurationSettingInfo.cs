/*
 * A configuration setting whose font family value is a plain string; this type does not check it
 * against any list.
 */
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations.Settings
{
    [DataContract(Name = "FontFamilyConfigurationSettingInfo", Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public class FontFamilyConfigurationSettingInfo : ConfigurationSettingInfo
    {
        [DataMember(Name = "Value")]
        public string Value
        {
            get;
            set;
        }

    }
}
