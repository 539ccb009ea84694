using System.Collections.Generic;
using System.Runtime.Serialization;
using SQLite;

namespace Model.Types
{
    // Data contracts of the print service (schema namespace = Elranex.Printing.ServiceCalls.ElranexConstants.TYPE_NAMESPACE);
    // the reports are also kept in the private database.
    [DataContract(Namespace = "http://printservice.example/schemas")]
    public class ReportInfo
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember, Ignore]
        public List<ParmInfo> Parameters { get; set; }
    }

    [DataContract(Namespace = "http://printservice.example/schemas")]
    public class ParmInfo
    {
        public int ReportId { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Set just before printing, so it is not stored.
        /// </summary>
        [DataMember, Ignore]
        public object Value { get; set; }
    }

    [DataContract(Namespace = "http://printservice.example/schemas")]
    public enum ReportExportFormat
    {
        [EnumMember]
        Png
    }
}
