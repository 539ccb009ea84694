/*
 * Serializable record of one route operation of a production: WrkCtrlGroupId and WrkCtrlId, the
 * operation number and the next one, time consumed, released and produced quantities, and a
 * reported-as-finished flag. The start and the end are each split into a DateTime date and a
 * TimeSpan time.
 */
using System;
using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class ProductionRoute
    {
        [DataMember]
        public string ExternalId { get; set; }
        [DataMember]
        public bool ReportedAsFinished { get; set; }
        [DataMember]
        public string WrkCtrlGroupId { get; set; }
        [DataMember]
        public string WrkCtrlId { get; set; }
        [DataMember]
        public string ProductionId { get; set; }
        [DataMember]
        public string OprNum { get; set; }
        [DataMember]
        public string OprNumNext { get; set; }
        [DataMember]
        public double TimeConsumed { get; set; }
        [DataMember]
        public DateTime FromDate { get; set; }
        [DataMember]
        public DateTime ToDate { get; set; }
        [DataMember]
        public TimeSpan ToTime { get; set; }
        [DataMember]
        public TimeSpan FromTime { get; set; }
        [DataMember]
        public double QtyReleased { get; set; }
        [DataMember]
        public double QtyProducted { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public double ItemProducted { get; set; }
        [DataMember]
        public double ItemError { get; set; }

        /// <summary>
        /// Selected has no DataMember, so it is never serialized and is false on each deserialized
        /// route.
        /// </summary>
        public bool Selected { get; set; }
    }
}
