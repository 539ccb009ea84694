/*
 * A configuration setting whose value is a nullable bool, so null stays distinct from false.
 */
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations.Settings
{
    [DataContract(Name = "BooleanConfigurationSettingInfo", Namespace=SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public class BooleanConfigurationSettingInfo : ConfigurationSettingInfo
    {
        [DataMember(Name = "Value")]
        public bool? Value
        {
            get;
            set;
        }
    }
}
