using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
    /// <summary>
    /// Fault detail of GetInventDimFromBarcode when the barcode resolves to nothing; the client
    /// receives it as FaultException&lt;BarcodeNotResolvedFault&gt; (reason text in its Message).
    /// </summary>
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class BarcodeNotResolvedFault
    {
    }
}
