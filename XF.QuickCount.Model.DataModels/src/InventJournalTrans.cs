using System.Runtime.Serialization;
using SOLRIFEN.Tools;

namespace XF.QuickCount.Model.DataModels
{
    /// <summary>A line of a counting journal: the item and location counted, by whom, and the quantity.</summary>
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class InventJournalTrans
    {
        [DataMember] public inventdimcontainer inventdimContainer { get; set; }
        [DataMember] public string EmpId { get; set; }
        [DataMember] public double Qty { get; set; }
        [DataMember] public bool IsCounted { get; set; }

        public string DisplayEmpId => $"{"Counted by".Translated()} {EmpId}";
        public string DisplayQty => Qty.ToString();
    }
}
