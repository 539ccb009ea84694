/*
 * Runtime view of one Elranex application as the server reports it: whether it runs, its WCF HTTP
 * and remoting TCP ports, user and company strings, and the services, tasks and extension files
 * attached to it. Tasks refer back to it through ElranexTaskInfo.ElranexApplicationId.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment
{
    [DataContract(Name = "ElranexApplicationInfo", Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public class ElranexApplicationInfo
    {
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

        [DataMember(Name = "Running")]
        public bool Running
        {
            get;
            set;
        }

        /// <summary>
        /// Ports are plain ints with no range check; an unset port deserializes as 0, which lies
        /// outside the valid range of 1 to 65535.
        /// </summary>
        [DataMember(Name = "WcfHttpPort")]
        public int WcfHttpPort
        {
            get;
            set;
        }

        [DataMember(Name = "RemotingTcpPort")]
        public int RemotingTcpPort
        {
            get;
            set;
        }

        [DataMember(Name = "Username")]
        public string Username
        {
            get;
            set;
        }

        /// <summary>
        /// Here the company is a name string, unlike the Company contracts listed in
        /// ServerInfoResult.Companies.
        /// </summary>
        [DataMember(Name = "Company")]
        public string Company
        {
            get;
            set;
        }

        [DataMember(Name = "Services")]
        public List<ElranexServiceInfo> Services
        {
            get;
            set;
        }

        [DataMember(Name = "Tasks")]
        public List<ElranexTaskInfo> Tasks
        {
            get;
            set;
        }

        /// <summary>
        /// Links to the ElranexApplicationPackage with the same ID; PackageName is carried alongside
        /// for display.
        /// </summary>
        [DataMember(Name = "PackageID")]
        public Guid PackageID
        {
            get;
            set;
        }

        [DataMember(Name = "PackageName")]
        public string PackageName
        {
            get;
            set;
        }

        /// <summary>
        /// The extension files are declared in the integrator namespace, not the enrollment
        /// namespace this contract uses.
        /// </summary>
        [DataMember(Name = "ExtensionFiles")]
        public List<ExtensionFile> ExtensionFiles
        {
            get;
            set;
        }
    }
}
