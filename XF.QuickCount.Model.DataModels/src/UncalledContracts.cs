/*
 * Declares data contracts with no members and two enums with no members, all in the same schema
 * namespace as the other contracts, so service signatures that mention them compile and can be
 * serialized.
 */
using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
    // Contracts named only by operations (or members) the app never calls: no members are known.
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")] public class InventJournalTable { }
    /// <summary>
    /// An instance serializes as an empty element. On reading, DataContractSerializer skips child
    /// elements it does not know, so any content the service sends for these types is discarded.
    /// </summary>
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")] public class ItemLookupContainer { }
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")] public class InventSector { }
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")] public class LocationBeacon { }
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")] public class PickSalesOrder { }
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")] public class PickSalesLine { }
    /// <summary>
    /// A data contract's name defaults to its class name, so the lower-case names are part of the
    /// wire format and must stay as they are.
    /// </summary>
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")] public class pickticketparm { }
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")] public class WMSPalletLookupContainer { }
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")] public class vendorcontainer { }
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")] public class WMSShipment { }
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")] public class WMSShipmentTrans { }
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")] public class ShipmentServices { }
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")] public class ShipmentServices_Responds { }
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")] public class ShipmentPackage_Responds { }
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")] public class WMSStoreZone { }
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")] public class AddressContainer { }
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")] public class ProductionPickTicket { }
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")] public class ProjectPurch { }
    /// <summary>
    /// Neither enum declares a member, so its default value 0 matches no declared name, and only
    /// numeric casts can produce other values.
    /// </summary>
    public enum inventjournaltype { }
    public enum ProductionEnum { }
}
