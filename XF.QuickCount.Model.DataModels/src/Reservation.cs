/*
 * Serializable reservation of an item: the item dimensions, a reservation type and reference id as
 * plain strings, a customer account name, an expected date and a quantity.
 */
using System;
using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
	[DataContract(Namespace="http://valnelio.brirerio.com/schemas")]
	public class Reservation
	{
        [DataMember]
		public itemdimcontainer Item { get; set; }
		[DataMember]
		public string ReservationType { get; set; }
		[DataMember]
		public string RefId { get; set; }
		[DataMember]
		public string CustomerAccountName { get; set;}
		[DataMember]
		public DateTime DateExpected { get; set;}
		[DataMember]
		public double Qty { get; set; }
	}
}
