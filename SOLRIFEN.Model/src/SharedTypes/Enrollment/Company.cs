/*
 * An organisation entry with a Guid and a name; the data members have no explicit names, so
 * renaming a property changes its wire name.
 */
using System;
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment
{
    [DataContract(Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public class Company
    {
        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public string Name { get; set; }



    }
}
