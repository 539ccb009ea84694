/*
 * A configuration setting whose employee value is a plain string; nothing here links it to another
 * contract.
 */
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations.Settings
{
    [DataContract(Name = "EmployeeConfigurationSettingInfo", Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public class EmployeeConfigurationSettingInfo : ConfigurationSettingInfo
    {
        [DataMember(Name = "Value")]
        public string Value
        {
            get;
            set;
        }

    }
}
