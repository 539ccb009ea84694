/*
 * Holds an employee's id, name and optional login date for the enrollment schema; only members
 * marked DataMember are serialized, so Password and UserName stay out of the data contract.
 */
using SOLRIFEN.Model.Interafces;
using System;
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.DeviceManagementService
{
    [DataContract(Namespace = "http://mobienrollment.brirerio.com/schemas")]
    public class DeviceUser : IDeviceUser
    {
        [DataMember]
        public string EmployeeId { get; set; }
        [DataMember]
        public string EmployeeName { get; set; }
        [DataMember]
        public DateTime? LoginDate { get; set; }

        public string Password { get; set; }

        public string UserName { get; set; }
    }
}
