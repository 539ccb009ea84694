/*
 * Describes a dashboard view by its id, name, package name, orientation and type, all kept as
 * plain strings and not parsed here. Orientation and type are not enums, so any value the server
 * sends passes through unchanged.
 */
using System;
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations
{
    [DataContract(Name="ViewConfigurationInfo", Namespace=SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public class ViewConfigurationInfo
    {
        [DataMember(Name = "ID")]
        public Guid ID
        {
            get;
            set;
        }

        [DataMember(Name = "DashboardName")]
        public string DashboardName
        {
            get;
            set;
        }

        [DataMember(Name = "DashboardPackageName")]
        public string DashboardPackageName
        {
            get;
            set;
        }

        [DataMember(Name = "DashboardOrientation")]
        public string DashboardOrientation
        {
            get;
            set;
        }

        [DataMember(Name = "DashboardType")]
        public string DashboardType
        {
            get;
            set;
        }
    }
}
