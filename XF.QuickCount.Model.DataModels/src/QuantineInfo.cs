/*
 * Name and id pair, marked both Serializable and as a data contract so either serializer accepts
 * it.
 */
using System;
using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
    [Serializable]
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class QuantineInfo
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Id { get; set; }
    }
}
