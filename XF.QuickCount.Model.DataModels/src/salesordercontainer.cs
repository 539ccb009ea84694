/*
 * Serializable sales order header with id, account number, account name and delivery date;
 * ReturnOrderContainer builds on it by adding lines.
 */
using System;
using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
    [Serializable]
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class salesordercontainer
    {
        [DataMember]
        public string salesid { get; set; }
        [DataMember]
        public string accountnum { get; set; }
        [DataMember]
        public string AccountName { get; set; }
        [DataMember]
        public DateTime DlvDate { get; set; }
    }
}
