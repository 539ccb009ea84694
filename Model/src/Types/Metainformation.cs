using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Model.Types
{
    public enum DashboardOrientation
    {
        Portrait,
        Landscape
    }

    /// <summary>
    /// Content of a user's dashboards meta file: the owner (EmployeeInfo) and the dashboards.
    /// </summary>
    [DataContract]
    [KnownType(typeof(EmployeeInfo))]
    [KnownType(typeof(DashboardInfo))]
    public class Metainformation
    {
        [DataMember]
        public List<object> Items { get; set; } = new List<object>();
    }

    [DataContract]
    public class EmployeeInfo
    {
        [DataMember]
        public string Username { get; set; }
    }
}
