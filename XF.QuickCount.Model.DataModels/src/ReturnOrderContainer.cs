/*
 * Extends the salesordercontainer header fields with a serialized list of return order lines.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
    [Serializable]
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class ReturnOrderContainer : salesordercontainer
    {
        [DataMember]
        public List<ReturnOrderLineContainer> Lines { get; set; }
    }
}
