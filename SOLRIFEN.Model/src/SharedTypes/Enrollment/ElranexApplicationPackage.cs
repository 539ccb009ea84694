/*
 * Describes a deployable Elranex package: name, category, version and assembly details, an
 * anonymous flag, and the cab file itself as raw bytes. The constructors chain, so an ID, and
 * optionally a name, can be set at creation.
 */
using System;
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment
{
    /// <summary>
    /// The wire contract name is ElranexApplicationPackageInfo, not the class name, so clients must
    /// match that name.
    /// </summary>
    [DataContract(Name = "ElranexApplicationPackageInfo", Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public class ElranexApplicationPackage
    {
        /// <summary>
        /// The serializer bypasses constructors, so a received package gets its ID and Name only
        /// from the payload.
        /// </summary>
        public ElranexApplicationPackage()
        {
        }
        public ElranexApplicationPackage(Guid id)
            : this()
        {
            ID = id;
        }

        /// <summary>
        /// Runs the id constructor first, which runs the empty one, and then sets Name; for
        /// example, new ElranexApplicationPackage(g, "Core") leaves Category and every other member
        /// null.
        /// </summary>
        public ElranexApplicationPackage(Guid id, string name)
            : this(id)
        {
            Name = name;
        }

        [DataMember(Name = "ID")]
        public Guid ID
        {
            get;
            set;
        }

        [DataMember(Name = "Name")]
        public string Name
        {
            get;
            set;
        }

        [DataMember(Name = "Category")]
        public string Category
        {
            get;
            set;
        }

        /// <summary>
        /// Version and AssemblyVersion are separate strings, and nothing here keeps them in step.
        /// </summary>
        [DataMember(Name = "Version")]
        public string Version
        {
            get;
            set;
        }

        [DataMember(Name = "AssemblyVersion")]
        public string AssemblyVersion
        {
            get;
            set;
        }

        [DataMember(Name = "Description")]
        public string Description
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

        [DataMember(Name = "IsAnonymous")]
        public bool IsAnonymous
        {
            get;
            set;
        }

        [DataMember(Name = "CabFileName")]
        public string CabFileName
        {
            get;
            set;
        }

        /// <summary>
        /// The whole cab file travels inline, so the serialized size grows with the full length of
        /// the file.
        /// </summary>
        [DataMember(Name = "CabFileContent")]
        public byte[] CabFileContent
        {
            get;
            set;
        }
    }
}
