/*
 * One task of an Elranex application: the assembly and CLR type names that implement it, its task
 * type name, an enabled flag and an execution context string.
 */
using System;
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment
{
    [DataContract(Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public class ElranexTaskInfo
    {
        [DataMember(Name = "Name")]
        public string Name
        {
            get;
            set;
        }

        [DataMember(Name = "ID")]
        public Guid ID
        {
            get;
            set;
        }

        [DataMember(Name = "AssemblyName")]
        public string AssemblyName
        {
            get;
            set;
        }

        [DataMember(Name = "ClrType")]
        public string ClrType
        {
            get;
            set;
        }

        /// <summary>
        /// Refers to the owning ElranexApplicationInfo by its ID.
        /// </summary>
        [DataMember]
        public Guid ElranexApplicationId { get; set; }

        [DataMember]
        public string TaskTypeName { get; set; }

        /// <summary>
        /// Enabled defaults to false, so a payload without it yields a disabled task.
        /// </summary>
        [DataMember]
        public bool Enabled { get; set; }

        [DataMember]
        public string ExecutionContext { get; set; }
    }
}
