/*
 * A storage account entry with an id, a name, a key and an optional system flag.
 */
using System;
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment
{
    [DataContract(Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public class StorageAccount
    {
        public StorageAccount()
        {
            
        }

        [DataMember]
        public Guid ID { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Key { get; set; }
        [DataMember]
        public Nullable<bool> IsSystem { get; set; }

        /// <summary>
        /// Builds a new instance from this one's ID, Name and Key, so later property changes on
        /// either object do not affect the other.
        /// </summary>
        public StorageAccount Clone()
        {
            return new StorageAccount() { ID = this.ID, Name = this.Name, Key = this.Key };
        }
    }
}
