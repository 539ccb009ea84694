/*
 * The value is a nullable 64-bit long, so it spans about ±9.2 quintillion, and null stays distinct
 * from zero.
 */
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations.Settings
{
    [DataContract(Name = "IntegerConfigurationSettingInfo", Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public class IntegerConfigurationSettingInfo : ConfigurationSettingInfo
    {
        [DataMember(Name = "Value")]
        public long? Value
        {
            get;
            set;
        }
    }
}
