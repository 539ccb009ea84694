/*
 * Enrollment answer: the organization id and a list of service info entries, serialized under its
 * own schema namespace.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SOLRIFEN.Model.SharedTypes.Enrollment;

namespace SOLRIFEN.Model.Enrollment
{
    [DataContract(Namespace = "http://mobienrollment.brirerio.com/schemas")]
    public class EnrollmentResult
    {
        [DataMember]
        public Guid OrganizationId { get; set; }
        [DataMember]
        public List<ElranexServiceInfo> Services { get; set; }
    }
}
