/*
 * Serializable project record with its id, an optional ParentProjectId, a journal id, a name and a
 * postal address. OpenInventoryJournals and HasSubProjects are plain flags set by whoever fills
 * the record; nothing here derives them.
 */
using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class Project
    {
        [DataMember]
        public string ParentProjectId { get; set; }
        [DataMember]
        public bool OpenInventoryJournals { get; set; }
        [DataMember]
        public string ProjectId { get; set; }
        [DataMember]
        public string JournalId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Street { get; set; }
        [DataMember]
        public string ZipCode { get; set; }
        [DataMember]
        public string City { get; set; }
        [DataMember]
        public string State { get; set; }
        [DataMember]
        public string Country { get; set; }
        [DataMember]
        public bool HasSubProjects { get; set; }
    }
}
