/*
 * A configuration setting whose department value is a plain string; nothing here links it to
 * another contract.
 */
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations.Settings
{
    [DataContract(Name = "DepartmentConfigurationSettingInfo", Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public class DepartmentConfigurationSettingInfo : ConfigurationSettingInfo
    {
        [DataMember(Name = "Value")]
        public string Value
        {
            get;
            set;
        }

    }
}
