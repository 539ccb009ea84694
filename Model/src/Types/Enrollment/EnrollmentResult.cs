using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Model.Types.Enrollment
{
    /// <summary>
    /// Answer of the app's enrollment service: the organization and company, and the service URLs.
    /// </summary>
    [DataContract(Namespace = "http://mobienrollment.example/schemas")]
    public class EnrollmentResult
    {
        [DataMember] public Guid OrganizationId { get; set; }
        [DataMember] public Guid CompanyId { get; set; }
        [DataMember] public List<ElranexServiceInfo> Services { get; set; }
    }
}
