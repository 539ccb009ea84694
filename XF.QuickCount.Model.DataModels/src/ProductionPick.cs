/*
 * Carries an item's dimensions, a production id, a transaction date and a BOM proposal quantity as
 * a serializable data contract.
 */
using System;
using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
	[DataContract(Namespace="http://valnelio.brirerio.com/schemas")]
	public class ProductionPick
	{
		[DataMember]
		public itemdimcontainer Item { get; set;}
		[DataMember]
		public string ProductionId { get; set;}
		[DataMember]
		public DateTime TransDate { get; set; }
		[DataMember]
		public double BOMProposal { get; set; }
	}
}
