/*
 * Sends the device and account context as a SOAP header and takes values back from the server's
 * reply header. On send, OnWriteHeaderContents fills an ElranexServiceHeaderImpl from this object
 * and serializes it inside the header element given by Name and Namespace. On receive, ToSh merges
 * a deserialized Impl into this instance and keeps local values where the reply's are null. Both
 * classes implement IElranexServiceHeader, and its properties decide what ToSh copies.
 */
using System.Reflection;
using System.Runtime.Serialization;
using System.ServiceModel.Channels;
using System.Xml;
using SOLRIFEN.Model.Enums;
using SOLRIFEN.WCF.Interfaces;

namespace SOLRIFEN.WCF.Tools
{
    /// <summary>
    /// The SOAP header "ServiceHeader" sent with every call to the services; its content is the data contract
    /// <see cref="ElranexServiceHeaderImpl"/>, which is also how the server's reply header is read.
    /// </summary>
    public class ElranexServiceHeader : MessageHeader, IElranexServiceHeader
    {
        public const string HeaderName = "ServiceHeader";
        public const string HeaderNamespace = "http://www.brirerio.com/mobiserver/servicecontext";

        public string DeviceID { get; set; }
        public string AccountID { get; set; }
        public string DeviceName { get; set; }
        public string AccountName { get; set; }
        /// <summary>
        /// As a value type it never reads as null in ToSh, so the null check there cannot keep the
        /// local value.
        /// </summary>
        public DevicePlatformType DevicePlatform { get; set; }
        public string Language { get; set; }
        public string SecurityToken { get; set; }
        public string BundleId { get; set; }
        public string DeviceType { get; set; }
        public string EnrollmentKey { get; set; }
        public string Username { get; set; }

        public override string Name => HeaderName;
        public override string Namespace => HeaderNamespace;

        protected override void OnWriteHeaderContents(XmlDictionaryWriter writer, MessageVersion messageVersion)
        {
            // A new contract is built on every write, so the wire carries this instance's state
            // when the message is written, not when the header was created.
            var impl = new ElranexServiceHeaderImpl();
            // The contract is passed to the shared tool together with this header before
            // serialization; only what it holds afterwards reaches the wire.
            SOLRIFEN.Tools.Tool.SetProperties(this, impl);
            // WriteObjectContent writes the members without a wrapper element, because the header
            // element named by Name and Namespace is already open.
            new DataContractSerializer(typeof(ElranexServiceHeaderImpl)).WriteObjectContent(writer, impl);
        }

        /// <summary>Takes over the values the server sent back in its reply header (e.g. the security token).</summary>
        public void ToSh(ElranexServiceHeaderImpl header)
        {
            // A reply without the header leaves every value as it was.
            if (header == null) return;
            // Properties are taken from the interface type, so only members it declares are
            // merged, and each PropertyInfo works on both implementations.
            foreach (var prop in typeof(IElranexServiceHeader).GetRuntimeProperties())
            {
                var value = prop.GetValue(header);
                // Null keeps the local value, but an empty string is not null and does overwrite
                // it.
                if (value != null) prop.SetValue(this, value);
            }
        }
    }

    /// <summary>
    /// The contract reuses the header's name and namespace constants, so it matches the element
    /// that the header writes and that the reply is read from.
    /// </summary>
    [DataContract(Name = ElranexServiceHeader.HeaderName, Namespace = ElranexServiceHeader.HeaderNamespace)]
    public class ElranexServiceHeaderImpl : IElranexServiceHeader
    {
        [DataMember] public string DeviceID { get; set; }
        [DataMember] public string AccountID { get; set; }
        [DataMember] public string DeviceName { get; set; }
        [DataMember] public string AccountName { get; set; }
        [DataMember] public DevicePlatformType DevicePlatform { get; set; }
        [DataMember] public string Language { get; set; }
        [DataMember] public string SecurityToken { get; set; }
        [DataMember] public string BundleId { get; set; }
        [DataMember] public string DeviceType { get; set; }
        [DataMember] public string EnrollmentKey { get; set; }
        [DataMember] public string Username { get; set; }
    }
}
