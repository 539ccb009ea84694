/*
 * An extension file shipped with an Elranex application: identity, name, version, assembly, target
 * directory, file name, and the content as bytes. Unlike the enrollment contracts, it is declared
 * in the integrator namespace.
 */
using System;
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment
{
    [DataContract(Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_MOBIINTEGRATOR)]
    public class ExtensionFile
    {
        public ExtensionFile()
        {
            
        }
        
        public ExtensionFile(Guid id)
            : this()
        {
            ID = id;
        }

        /// <summary>
        /// Chains to the id constructor, which in turn chains to the empty one.
        /// </summary>
        public ExtensionFile(Guid id, string name)
            : this(id)
        {
            Name = name;
        }

        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public string AssemblyName { get; set; }

        [DataMember]
        public string Directory { get; set; }

        [DataMember]
        public string FileName { get; set; }
        [DataMember]

        public byte[] FileContent { get; set; }


        /// <summary>
        /// Builds a new instance from the listed values; FileContent is assigned by reference, so
        /// both objects share one byte array, and a write to it through one object shows in the
        /// other.
        /// </summary>
        public ExtensionFile Clone()
        {
            return new ExtensionFile() { ID = this.ID, AssemblyName = this.AssemblyName, Name = this.Name, Version = this.Version, FileName = this.FileName, FileContent = this.FileContent };

        }

    }
}
