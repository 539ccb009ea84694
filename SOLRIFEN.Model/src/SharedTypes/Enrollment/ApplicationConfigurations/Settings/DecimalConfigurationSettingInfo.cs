/*
 * A configuration setting with a nullable decimal value, so null stays distinct from zero.
 */
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations.Settings
{
    [DataContract(Name="DecimalConfigurationSettingInfo", Namespace=SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public class DecimalConfigurationSettingInfo : ConfigurationSettingInfo
    {
        [DataMember(Name = "Value")]
        public decimal? Value
        {
            get;
            set;
        }
    }
}
