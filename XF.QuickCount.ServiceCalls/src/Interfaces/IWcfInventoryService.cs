/*
 * Declares the WCF service contract a client uses to call a remote inventory service. Each method
 * is one SOAP operation, identified on the wire by its explicit Action and ReplyAction URIs rather
 * than by this interface's name. The operations cover barcode and dimension lookup, inventory
 * journals and counting, picking, production, purchasing and receiving, pallets, shipments and
 * reference lookups, and they exchange the model types from the data-model namespace. None is
 * marked one-way, so every call, including the void ones, is request-reply. The contract sets no
 * session mode and no call order, so any sequencing between calls rests with the caller and the
 * service.
 */
namespace XF.QuickCount.ServiceCalls.Interfaces
{
    using System;
    using XF.QuickCount.Model.DataModels;
    using System.Collections.Generic;
    using System.ServiceModel;

    /// <summary>
    /// The Namespace sets the XML namespace of the contract's messages and metadata. Because the
    /// operations below spell out their Action values, the action URIs stay under the IInventory
    /// path whatever this interface is called, so renaming the interface leaves them unchanged.
    /// Changing this namespace or any Action breaks calls to a service that expects the current
    /// values.
    /// </summary>
    [ServiceContractAttribute(Namespace = "http://inventory-services.example/services")]
    public interface IWcfInventoryService 
    {
        /// <summary>
        /// Most operations follow one pattern: namespace, contract path and operation name for the
        /// Action, and the same with a Response suffix for the ReplyAction. WCF dispatches incoming
        /// requests on the Action header, so it has to match the server exactly. Parameter names
        /// such as barcode and dim become element names in the request body, so renaming a
        /// parameter changes the message.
        /// </summary>
        [OperationContract(Action = "http://inventory-services.example/services/IInventory/CreateBarcodeFromInventDim", ReplyAction = "http://inventory-services.example/services/IInventory/CreateBarcodeFromInventDimResponse")]
        string CreateBarcodeFromInventDim(string barcode, inventdimcontainer dim);
    
        /// <summary>
        /// expDate is serialized together with its DateTimeKind, so a Local, Utc or Unspecified
        /// value reaches the service in different forms. Callers should set the kind on purpose
        /// before sending a date.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/CreateBatchId", ReplyAction="http://inventory-services.example/services/IInventory/CreateBatchIdResponse")]
        string CreateBatchId(string batchId, string name, string itemid, DateTime expDate);

        /// <summary>
        /// The two dimension containers travel as separate elements named from and to in one
        /// request. Swapping the arguments, or renaming either parameter, changes which dimension
        /// the service reads as source and which as target.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/CreateInventJournalLine", ReplyAction="http://inventory-services.example/services/IInventory/CreateInventJournalLineResponse")]
        void CreateInventJournalLine(string journalid, string itemid, double qty, inventdimcontainer from, inventdimcontainer to);

        /// <summary>
        /// inventjournaltype is an enum, and enums are serialized by member name. Adding, removing
        /// or renaming a member on this side must stay in step with the service, or the request
        /// fails to deserialize there.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/CreateInventJournalTable", ReplyAction="http://inventory-services.example/services/IInventory/CreateInventJournalTableResponse")]
        string CreateInventJournalTable(inventjournaltype type, string name);

        /// <summary>
        /// The image byte array is encoded inline in the message body, base64 under text encodings.
        /// A large photo therefore counts against the binding's message size and array length
        /// quotas, and a call that exceeds them fails before it reaches the operation.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/CreateMovementDocumentation", ReplyAction="http://inventory-services.example/services/IInventory/CreateMovementDocumentationResponse")]
        void CreateMovementDocumentation(string idx, string reasoncode, byte[] image, string note);

        /// <summary>
        /// Returns a string reply and takes the quantity as a double. Fractional quantities pass
        /// through unchanged, subject only to floating-point precision.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/CreateProduction", ReplyAction="http://inventory-services.example/services/IInventory/CreateProductionResponse")]
        string CreateProduction(string itemid, double qty, inventdimcontainer dim);

        /// <summary>
        /// Sends a single ProductionLine data object. It has the same type that GetProductionLines
        /// returns and UpdateProductionLine accepts, so a line fetched from the service can be
        /// passed back here.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/CreateProductionBOM", ReplyAction="http://inventory-services.example/services/IInventory/CreateProductionBOMResponse")]
        void CreateProductionBOM(ProductionLine args);

        /// <summary>
        /// The list, despite its parameter name type, is a collection of ReceivingInfo objects
        /// serialized as repeated elements. An empty list still produces a well-formed request.
        /// GetReceivingInfos returns the same element type and SetReceiveJournal accepts it.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/CreatePurchJournalTable", ReplyAction="http://inventory-services.example/services/IInventory/CreatePurchJournalTableResponse")]
        void CreatePurchJournalTable(List<ReceivingInfo> type);

        /// <summary>
        /// Returns a string reply for the given serial, name and item identifiers, all sent as
        /// plain strings with no client-side validation.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/CreateSerialId", ReplyAction="http://inventory-services.example/services/IInventory/CreateSerialIdResponse")]
        string CreateSerialId(string serialId, string name, string itemid);

        /// <summary>
        /// All four identifiers are sent as plain strings in the order declared. Argument order
        /// matters only to the caller, because on the wire each value is keyed by its parameter
        /// name.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/CreateWMSPalletId", ReplyAction="http://inventory-services.example/services/IInventory/CreateWMSPalletIdResponse")]
        string CreateWMSPalletId(string palletId, string palletType, string inventLocationId, string wmsLocationId);

        /// <summary>
        /// Declared void but still request-reply, because IsOneWay is not set. A synchronous call
        /// waits for the empty reply, and any fault the service returns surfaces as an exception at
        /// the call site.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/DeleteJournalLine", ReplyAction="http://inventory-services.example/services/IInventory/DeleteJournalLineResponse")]
        void DeleteJournalLine(string idx, string journalId);

        /// <summary>
        /// This is the only operation here that declares a fault contract. When the service raises
        /// the declared fault, the client receives it as a typed FaultException carrying a
        /// BarcodeNotResolvedFault, which callers can catch apart from other failures. The fault's
        /// Action is set to the same URI as the request Action.
        /// </summary>
        [FaultContractAttribute(typeof(BarcodeNotResolvedFault), Action="http://inventory-services.example/services/IInventory/GetInventDimFromBarcode")]
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetInventDimFromBarcode", ReplyAction="http://inventory-services.example/services/IInventory/GetInventDimFromBarcodeResponse")]
        inventdimcontainer GetInventDimFromBarcode(string barcode, string itemId);

        /// <summary>
        /// Takes no arguments, so the request body is an empty wrapper element. The whole result
        /// list arrives in one reply and is bounded by the binding's received-message size.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetInventJournalTable", ReplyAction="http://inventory-services.example/services/IInventory/GetInventJournalTableResponse")]
        List<InventJournalTable> GetInventJournalTable();

        /// <summary>
        /// Also parameterless, with its own Action, so the service tells it apart from
        /// GetInventJournalTable by the Action header alone. Both return the same
        /// InventJournalTable element type.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetInventJournalTableOpen", ReplyAction="http://inventory-services.example/services/IInventory/GetInventJournalTableOpenResponse")]
        List<InventJournalTable> GetInventJournalTableOpen();

        /// <summary>
        /// Takes a journal id string and returns transaction lines of the same InventJournalTrans
        /// type that GetInventJournalTransForCounting returns.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetInventJournalTrans", ReplyAction="http://inventory-services.example/services/IInventory/GetInventJournalTransResponse")]
        List<InventJournalTrans> GetInventJournalTrans(string journalid);

        /// <summary>
        /// Has the same signature and result type as GetInventJournalTrans but a distinct Action.
        /// Callers choose between the two by operation, not by argument.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetInventJournalTransForCounting", ReplyAction="http://inventory-services.example/services/IInventory/GetInventJournalTransForCountingResponse")]
        List<InventJournalTrans> GetInventJournalTransForCounting(string journalid);

        /// <summary>
        /// Returns a single ItemLookupContainer for the given id rather than a list.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetInventTableById", ReplyAction="http://inventory-services.example/services/IInventory/GetInventTableByIdResponse")]
        ItemLookupContainer GetInventTableById(string id);

        /// <summary>
        /// Returns locationdimcontainer objects, the same type GetWMSLocations returns. These can
        /// be passed back as location arguments to GetOnHand, TransferItem, TransferDimension,
        /// TransferPallet and UpdatePurchLine.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetInventoryLocations", ReplyAction="http://inventory-services.example/services/IInventory/GetInventoryLocationsResponse")]
        List<locationdimcontainer> GetInventoryLocations();

        /// <summary>
        /// Takes a location id string and returns the InventSector list for it in one reply.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetInventSectors", ReplyAction="http://inventory-services.example/services/IInventory/GetInventSectorsResponse")]
        List<InventSector> GetInventSectors(string locationId);

        /// <summary>
        /// Returns the item's ItemTransContainer list in one reply, so a long history is limited by
        /// the binding's message size quota.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetItemTransactions", ReplyAction="http://inventory-services.example/services/IInventory/GetItemTransactionsResponse")]
        List<ItemTransContainer> GetItemTransactions(string itemid);

        /// <summary>
        /// Returns a list of LocationBeacon objects for the given id, so several entries, or none,
        /// can come back for one id.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetLocationBeaconsFromBeaconId", ReplyAction="http://inventory-services.example/services/IInventory/GetLocationBeaconsFromBeaconIdResponse")]
        List<LocationBeacon> GetLocationBeaconsFromBeaconId(string id);

        /// <summary>
        /// Returns a single locationdimcontainer for a barcode within a warehouse id. It declares
        /// no fault contract, so a service-side failure arrives as an untyped fault.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetLocationDimFromBarcode", ReplyAction="http://inventory-services.example/services/IInventory/GetLocationDimFromBarcodeResponse")]
        locationdimcontainer GetLocationDimFromBarcode(string barcode, string inventLocationId);

        /// <summary>
        /// Returns one PickSalesOrder for a sales id, while GetOpenPickSalesOrders returns every
        /// open order as a list of the same type.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetOpenPickSalesOrder", ReplyAction="http://inventory-services.example/services/IInventory/GetOpenPickSalesOrderResponse")]
        PickSalesOrder GetOpenPickSalesOrder(string salesId);

        /// <summary>
        /// Parameterless, so the full list of open orders is sent in a single reply.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetOpenPickSalesOrders", ReplyAction="http://inventory-services.example/services/IInventory/GetOpenPickSalesOrdersResponse")]
        List<PickSalesOrder> GetOpenPickSalesOrders();

        /// <summary>
        /// GetPickList returns the header container, and GetPickListLines returns the line
        /// containers for the same picking list id. A caller needs both calls to get a complete
        /// pick list.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetPickList", ReplyAction="http://inventory-services.example/services/IInventory/GetPickListResponse")]
        pickticketcontainer GetPickList(string pickingListId);

        /// <summary>
        /// The line containers returned here have the same type that UpdatePickTicketLine accepts,
        /// so edited lines can be sent back one at a time.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetPickListLines", ReplyAction="http://inventory-services.example/services/IInventory/GetPickListLinesResponse")]
        List<pickticketlinescontainer> GetPickListLines(string pickingListId);

        /// <summary>
        /// Returns PickSalesLine objects for a sales id. PickSalesLines takes a list of the same
        /// type, so lines fetched here can be posted back.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetPickSalesLines", ReplyAction="http://inventory-services.example/services/IInventory/GetPickSalesLinesResponse")]
        List<PickSalesLine> GetPickSalesLines(string salesId);

        /// <summary>
        /// Returns one pickticketcontainer for an employee and warehouse pair, rather than a list
        /// like GetPickTickets.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetPickTicketByEmployee", ReplyAction="http://inventory-services.example/services/IInventory/GetPickTicketByEmployeeResponse")]
        pickticketcontainer GetPickTicketByEmployee(string employee, string inventLocationId);

        /// <summary>
        /// The date is serialized with its DateTimeKind, so a local date near midnight can fall on
        /// a different day on the service side if the kinds differ.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetPickTickets", ReplyAction="http://inventory-services.example/services/IInventory/GetPickTicketsResponse")]
        List<pickticketcontainer> GetPickTickets(DateTime date, string inventLocationId);

        /// <summary>
        /// The Production object is sent whole together with the isReturn flag, and the lines come
        /// back as ProductionLine objects that ReturnProductionLines and UpdateProductionLine
        /// accept.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetProductionLines", ReplyAction="http://inventory-services.example/services/IInventory/GetProductionLinesResponse")]
        List<ProductionLine> GetProductionLines(Production production, bool isReturn);

        /// <summary>
        /// The isReturn flag and the warehouse id together select the productions returned.
        /// GetProductionsFromId pairs the same flag with an id instead.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetProductions", ReplyAction="http://inventory-services.example/services/IInventory/GetProductionsResponse")]
        List<Production> GetProductions(bool isReturn, string inventLocationId);

        /// <summary>
        /// Returns a list even though it is given one id, so more than one production, or none, can
        /// come back.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetProductionsFromId", ReplyAction="http://inventory-services.example/services/IInventory/GetProductionsFromIdResponse")]
        List<Production> GetProductionsFromId(string id, bool isReturn);

        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetProject", ReplyAction="http://inventory-services.example/services/IInventory/GetProjectResponse")]
        Project GetProject(string projectId);

        /// <summary>
        /// Returns the box ids for one pick id. GetBoxIdsFromList does the same for many picks in a
        /// single round trip.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetBoxIds", ReplyAction="http://inventory-services.example/services/IInventory/GetBoxIdsResponse")]
        List<string> GetBoxIds(string pickId);

        /// <summary>
        /// Dictionary values are serialized as a sequence of key and value pairs. A client
        /// generated from metadata must be configured to map them back to a dictionary, or it sees
        /// an array of pairs instead.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetBoxIdsFromList", ReplyAction="http://inventory-services.example/services/IInventory/GetBoxIdsFromListResponse")]
        Dictionary<string, List<string>> GetBoxIdsFromList(List<string> pickIds);

        /// <summary>
        /// AddBoxToPick and RemoveBoxFromPick take the same pick and box id pair. After either
        /// call, GetBoxIds reflects whatever the service has stored.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/AddBoxToPick", ReplyAction="http://inventory-services.example/services/IInventory/AddBoxToPickResponse")]
        void AddBoxToPick(string pickId, string boxId);

        /// <summary>
        /// The document is sent inline as a byte array, so its size is limited by the binding's
        /// quotas just as the images are. The folder string travels alongside it unchanged.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/AddDocumentToPick", ReplyAction="http://inventory-services.example/services/IInventory/AddDocumentToPickResponse")]
        void AddDocumentToPick(string pickId, byte[] document, string folder);

        /// <summary>
        /// Has the same shape as AddDocumentToPick but a separate Action, so the service receives
        /// it as a distinct operation even with identical arguments.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/AddDocumentToSalesOrder", ReplyAction="http://inventory-services.example/services/IInventory/AddDocumentToSalesOrderResponse")]
        void AddDocumentToSalesOrder(string pickId, byte[] document, string folder);

        /// <summary>
        /// Returns a bool reply for an id and a double quantity. It is the only yes-or-no query in
        /// the contract.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/CanPurchLineBeClosed", ReplyAction="http://inventory-services.example/services/IInventory/CanPurchLineBeClosedResponse")]
        bool CanPurchLineBeClosed(string id, double qty);

        /// <summary>
        /// Declared void but request-reply, so a synchronous caller waits for the reply before
        /// continuing.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/RemoveBoxFromPick", ReplyAction="http://inventory-services.example/services/IInventory/RemoveBoxFromPickResponse")]
        void RemoveBoxFromPick(string pickId, string boxId);

        /// <summary>
        /// Returns WMSPalletLookupContainer objects, the same type GetWMSPalletLookUp returns, here
        /// keyed by a single string argument.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetPalletByShipment", ReplyAction="http://inventory-services.example/services/IInventory/GetPalletByShipmentResponse")]
        List<WMSPalletLookupContainer> GetPalletByShipment(string args);

        /// <summary>
        /// Parameterless, and returns pallet types as plain strings.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetPalletTypes", ReplyAction="http://inventory-services.example/services/IInventory/GetPalletTypesResponse")]
        List<string> GetPalletTypes();

        /// <summary>
        /// GetBatchLookUp and GetSerialLookUp each take an item id and return lists of their own
        /// lookup container type.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetBatchLookUp", ReplyAction="http://inventory-services.example/services/IInventory/GetBatchLookUpResponse")]
        List<BatchLookupContainer> GetBatchLookUp(string itemId);

        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetSerialLookUp", ReplyAction="http://inventory-services.example/services/IInventory/GetSerialLookUpResponse")]
        List<SerialLookupContainer> GetSerialLookUp(string itemId);

        /// <summary>
        /// Takes an itemdimcontainer, the item-dimension type also used by GetOnHand,
        /// GetProductionPicks, GetReceivingInfos, GetReservations and TransferItem.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetBOMs", ReplyAction="http://inventory-services.example/services/IInventory/GetBOMsResponse")]
        List<BOMInfo> GetBOMs(itemdimcontainer item);

        /// <summary>
        /// Colour, config and size lookups all take an item id string and return a list of their
        /// own container type.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetColourLookup", ReplyAction="http://inventory-services.example/services/IInventory/GetColourLookupResponse")]
        List<colourlookupcontainer> GetColourLookup(string itemId);

        /// <summary>
        /// Returns the ReturnOrderContainer type that SetReturnOrder accepts, so one object shape
        /// serves both reading and writing return orders.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetCompletedOrder", ReplyAction="http://inventory-services.example/services/IInventory/GetCompletedOrderResponse")]
        ReturnOrderContainer GetCompletedOrder(string arg);

        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetConfigLookup", ReplyAction="http://inventory-services.example/services/IInventory/GetConfigLookupResponse")]
        List<configlookupcontainer> GetConfigLookup(string itemId);

        /// <summary>
        /// GetDefaultWMSLocation returns a string location for an inventdimcontainer.
        /// SetDefaultWMSLocation takes the same container type to change it.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetDefaultWMSLocation", ReplyAction="http://inventory-services.example/services/IInventory/GetDefaultWMSLocationResponse")]
        string GetDefaultWMSLocation(inventdimcontainer item);

        /// <summary>
        /// Returns a new batch id string for the item as the reply body.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetNewBatchId", ReplyAction="http://inventory-services.example/services/IInventory/GetNewBatchIdResponse")]
        string GetNewBatchId(string itemid);

        /// <summary>
        /// Parameter names mix casing, and these exact names become element names in the request.
        /// Normalizing them would change the message the service receives.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetNewPalletId", ReplyAction="http://inventory-services.example/services/IInventory/GetNewPalletIdResponse")]
        string GetNewPalletId(string inventlocationid, string wmslocationid, string PalletId, string PalletType);

        /// <summary>
        /// Returns onhandcontainer objects, the type CountItem, CountItem_Quick and
        /// CountInventJournalLine accept. A counting flow can therefore fetch on-hand rows here and
        /// send them back to one of those operations.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetOnHand", ReplyAction="http://inventory-services.example/services/IInventory/GetOnHandResponse")]
        List<onhandcontainer> GetOnHand(itemdimcontainer itemDim, locationdimcontainer locationDim);

        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetProductionPicks", ReplyAction="http://inventory-services.example/services/IInventory/GetProductionPicksResponse")]
        List<ProductionPick> GetProductionPicks(itemdimcontainer item);

        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetPurch", ReplyAction="http://inventory-services.example/services/IInventory/GetPurchResponse")]
        purchcontainer GetPurch(string purchId);

        /// <summary>
        /// plusDays and minusDays are plain ints passed through unchanged. No range or sign check
        /// is applied before sending.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetPurches", ReplyAction="http://inventory-services.example/services/IInventory/GetPurchesResponse")]
        List<purchcontainer> GetPurches(string vendorId, string wareHouseId, int plusDays, int minusDays);

        /// <summary>
        /// Takes a list of item ids where GetPurches takes a single vendor id. The other three
        /// arguments and the result type are the same.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetPurchesByItemId", ReplyAction="http://inventory-services.example/services/IInventory/GetPurchesByItemIdResponse")]
        List<purchcontainer> GetPurchesByItemId(List<string> itemIds, string wareHouseId, int plusDays, int minusDays);

        /// <summary>
        /// Returns purchlinecontainer objects, the same element type ReceivePurch takes as its list
        /// of lines.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetPurchLines", ReplyAction="http://inventory-services.example/services/IInventory/GetPurchLinesResponse")]
        List<purchlinecontainer> GetPurchLines(string purchId);

        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetReceivingInfos", ReplyAction="http://inventory-services.example/services/IInventory/GetReceivingInfosResponse")]
        List<ReceivingInfo> GetReceivingInfos(itemdimcontainer item);

        /// <summary>
        /// Returns WMSShipmentTrans objects, the same type GetShipmentLines returns and
        /// UpdateShipmentLine accepts.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetRoutes", ReplyAction="http://inventory-services.example/services/IInventory/GetRoutesResponse")]
        List<WMSShipmentTrans> GetRoutes(string shipmentId);

        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetReservations", ReplyAction="http://inventory-services.example/services/IInventory/GetReservationsResponse")]
        List<Reservation> GetReservations(itemdimcontainer item);

        /// <summary>
        /// The two AddressContainer arguments are told apart on the wire only by their element
        /// names, from and To. Their capitalization must stay as it is.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetShipmentCarrier", ReplyAction="http://inventory-services.example/services/IInventory/GetShipmentCarrierResponse")]
        List<ShipmentCarrier> GetShipmentCarrier(AddressContainer from, AddressContainer To);

        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetShipments", ReplyAction="http://inventory-services.example/services/IInventory/GetShipmentsResponse")]
        List<WMSShipment> GetShipments(string inventlocationid);

        /// <summary>
        /// GetShipments returns every shipment for a warehouse, while GetShipmentById returns a
        /// single one.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetShipmentById", ReplyAction="http://inventory-services.example/services/IInventory/GetShipmentByIdResponse")]
        WMSShipment GetShipmentById(string id);

        /// <summary>
        /// Returns one WMSShipmentTrans for a shipment id, where GetShipmentLines returns a list
        /// for the same argument.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetShipmentLine", ReplyAction="http://inventory-services.example/services/IInventory/GetShipmentLineResponse")]
        WMSShipmentTrans GetShipmentLine(string shipmentid);

        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetShipmentLines", ReplyAction="http://inventory-services.example/services/IInventory/GetShipmentLinesResponse")]
        List<WMSShipmentTrans> GetShipmentLines(string shipmentid);

        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetShipmentServices", ReplyAction="http://inventory-services.example/services/IInventory/GetShipmentCarrierResponse")]
        List<ShipmentServices> GetShipmentServices(string carrierId);

        /// <summary>
        /// A separately named operation with its own Action, so it and GetShipmentServices can both
        /// be offered. A WCF contract cannot distinguish two operations by overloading alone.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetShipmentServices_V2", ReplyAction="http://inventory-services.example/services/IInventory/GetShipmentServices_V2Response")]
        List<ShipmentServices> GetShipmentServices_V2(string carrierId, string senderCountryCode, string receiverCountryCode, string orderId);

        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetSizeLookup", ReplyAction="http://inventory-services.example/services/IInventory/GetSizeLookupResponse")]
        List<sizelookupcontainer> GetSizeLookup(string itemId);

        /// <summary>
        /// The byItems flag is the only input and is sent as a boolean element.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetVendors", ReplyAction="http://inventory-services.example/services/IInventory/GetVendorsResponse")]
        List<vendorcontainer> GetVendors(bool byItems);

        /// <summary>
        /// Parameterless, and returns the same locationdimcontainer type as GetInventoryLocations.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetWMSLocations", ReplyAction="http://inventory-services.example/services/IInventory/GetWMSLocationsResponse")]
        List<locationdimcontainer> GetWMSLocations();

        /// <summary>
        /// GetWMSPalletLookUp takes a pallet id and returns a list, so a pallet can yield several
        /// lookup rows.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetWMSPalletLookUp", ReplyAction="http://inventory-services.example/services/IInventory/GetWMSPalletLookUpResponse")]
        List<WMSPalletLookupContainer> GetWMSPalletLookUp(string WMSPalletId);

        [OperationContract(Action="http://inventory-services.example/services/IInventory/GetWMSStoreZone", ReplyAction="http://inventory-services.example/services/IInventory/GetWMSStoreZoneResponse")]
        List<WMSStoreZone> GetWMSStoreZone(string inventLocationId);

        /// <summary>
        /// Takes no arguments and returns nothing, but as a request-reply operation it still
        /// surfaces any fault to the caller.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/InitializeElranexApplicationInstance", ReplyAction="http://inventory-services.example/services/IInventory/InitializeElranexApplicationInstanceResponse")]
        void InitializeElranexApplicationInstance();

        /// <summary>
        /// Carries an order id, a pallet id, a location container and a double quantity in one
        /// request.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/MoveItemToPallet", ReplyAction="http://inventory-services.example/services/IInventory/MoveItemToPalletResponse")]
        void MoveItemToPallet(string orderid, string palletid, locationdimcontainer item, double qty);

        /// <summary>
        /// The Project, its items and the isReturn flag are sent in one request. ProjectItem is
        /// also the type UpdatePickToProjectLine accepts.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/PickItemsForProject", ReplyAction="http://inventory-services.example/services/IInventory/PickItemsForProjectResponse")]
        void PickItemsForProject(Project project, List<ProjectItem> projectItems, bool isReturn);

        /// <summary>
        /// pickDate is serialized with its DateTimeKind, and the lines are the PickSalesLine
        /// objects GetPickSalesLines returns.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/PickSalesLines", ReplyAction="http://inventory-services.example/services/IInventory/PickSalesLinesResponse")]
        void PickSalesLines(List<PickSalesLine> lines, DateTime pickDate);

        /// <summary>
        /// Takes only the journal id string and returns nothing. A synchronous caller still waits
        /// for the reply.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/PostJournal", ReplyAction="http://inventory-services.example/services/IInventory/PostJournalResponse")]
        void PostJournal(string journalId);

        /// <summary>
        /// receivepostparams and the purchase line list travel together, so the whole receipt is
        /// submitted in one request.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/ReceivePurch", ReplyAction="http://inventory-services.example/services/IInventory/ReceivePurchResponse")]
        void ReceivePurch(receivepostparams receivePostParams, List<purchlinecontainer> lines);

        /// <summary>
        /// changeDefaultLocation is sent with the item, the quantity and both location containers
        /// as one request. Everything is applied on the service side in a single call.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/TransferItem", ReplyAction="http://inventory-services.example/services/IInventory/TransferItemResponse")]
        void TransferItem(itemdimcontainer itemContainer, double qty, locationdimcontainer fromContainer, locationdimcontainer toContainer, bool changeDefaultLocation);

        /// <summary>
        /// Has the same from and to location containers as TransferItem but no item container or
        /// flag.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/TransferDimension", ReplyAction="http://inventory-services.example/services/IInventory/TransferDimensionResponse")]
        void TransferDimension(double qty, locationdimcontainer fromContainer, locationdimcontainer toContainer);

        /// <summary>
        /// CountItem, CountItem_Quick and CountInventJournalLine all take an onhandcontainer. They
        /// differ only in the extra manualCount flag or journal id and in their Action.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/CountItem", ReplyAction="http://inventory-services.example/services/IInventory/CountItemResponse")]
        void CountItem(onhandcontainer item, bool manualCount);

        [OperationContract(Action="http://inventory-services.example/services/IInventory/CountItem_Quick", ReplyAction="http://inventory-services.example/services/IInventory/CountItem_QuickResponse")]
        void CountItem_Quick(onhandcontainer item);

        [OperationContract(Action="http://inventory-services.example/services/IInventory/CountInventJournalLine", ReplyAction="http://inventory-services.example/services/IInventory/CountInventJournalLineResponse")]
        void CountInventJournalLine(onhandcontainer item, string JournalId);

        /// <summary>
        /// FinishPickTicketParm takes the same picking list id plus a pickticketparm. It has its
        /// own Action, so the two finish operations are separate on the wire.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/FinishPickTicket", ReplyAction="http://inventory-services.example/services/IInventory/FinishPickTicketResponse")]
        void FinishPickTicket(string pickingListId);

        [OperationContract(Action="http://inventory-services.example/services/IInventory/FinishPickTicketParm", ReplyAction="http://inventory-services.example/services/IInventory/FinishPickTicketParmResponse")]
        void FinishPickTicketParm(string pickingListId, pickticketparm parm);

        /// <summary>
        /// FinishProduction sends the whole Production object. FinishProductionSimple sends only an
        /// id, a quantity and a location container.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/FinishProduction", ReplyAction="http://inventory-services.example/services/IInventory/FinishProductionResponse")]
        void FinishProduction(Production production);

        [OperationContract(Action="http://inventory-services.example/services/IInventory/FinishProductionSimple", ReplyAction="http://inventory-services.example/services/IInventory/FinishProductionSimpleResponse")]
        void FinishProductionSimple(string productionId, double qty, locationdimcontainer dim);

        /// <summary>
        /// This operation's Action and ReplyAction sit under the IProduction path instead of
        /// IInventory. The receiving service must expose an operation with exactly these URIs for
        /// the call to be dispatched.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IProduction/SetProductionRoute", ReplyAction="http://inventory-services.example/services/IProduction/SetProductionRouteResponse")]
        void SetProductionRoute(ProductionRoute args);

        /// <summary>
        /// Takes the ProductionLine list type that GetProductionLines returns.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/ReturnProductionLines", ReplyAction="http://inventory-services.example/services/IInventory/ReturnProductionLinesResponse")]
        void ReturnProductionLines(List<ProductionLine> lines);

        [OperationContract(Action="http://inventory-services.example/services/IInventory/SetDefaultWMSLocation", ReplyAction="http://inventory-services.example/services/IInventory/SetDefaultWMSLocationResponse")]
        void SetDefaultWMSLocation(inventdimcontainer inventDim);

        /// <summary>
        /// The shipment container and two response lists are sent together in one request. An empty
        /// list still serializes as an empty collection element.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/SetEndShipment", ReplyAction="http://inventory-services.example/services/IInventory/SetEndShipmentResponse")]
        void SetEndShipment(ShipmentContainer args, List<ShipmentServices_Responds> services, List<ShipmentPackage_Responds> package);

        /// <summary>
        /// SetImage sends the image bytes inline, so image size is bounded by the binding's quotas.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/SetImage", ReplyAction="http://inventory-services.example/services/IInventory/SetImageResponse")]
        void SetImage(byte[] image, string itemid);

        [OperationContract(Action="http://inventory-services.example/services/IInventory/SetPicklistLineMissing", ReplyAction="http://inventory-services.example/services/IInventory/SetPicklistLineMissingResponse")]
        void SetPicklistLineMissing(string pickticketid, string itemid);

        /// <summary>
        /// Takes a single string argument named args and returns nothing.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/SetPickListEnd", ReplyAction="http://inventory-services.example/services/IInventory/SetPickListEndResponse")]
        void SetPickListEnd(string args);

        /// <summary>
        /// Sends one primary inventdimcontainer and a list of the same type in one request.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/SetProductBuilder", ReplyAction="http://inventory-services.example/services/IInventory/SetProductBuilderResponse")]
        void SetProductBuilder(inventdimcontainer primary, List<inventdimcontainer> args);

        /// <summary>
        /// Sends a vendor id and a list of ReceivingInfo objects, the type GetReceivingInfos
        /// returns.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/SetReceiveJournal", ReplyAction="http://inventory-services.example/services/IInventory/SetReceiveJournalResponse")]
        void SetReceiveJournal(string vendor, List<ReceivingInfo> args);

        [OperationContract(Action="http://inventory-services.example/services/IInventory/SetReturnOrder", ReplyAction="http://inventory-services.example/services/IInventory/SetReturnOrderResponse")]
        void SetReturnOrder(ReturnOrderContainer arg);

        /// <summary>
        /// The weight is sent as a double, with no unit or range check applied on this side.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/SetWeightOnPallet", ReplyAction="http://inventory-services.example/services/IInventory/SetWeightOnPalletResponse")]
        void SetWeightOnPallet(string palletid, double weight);

        /// <summary>
        /// Two byte arrays, image and signature, travel inline in the same message, so their
        /// combined size counts against the binding's message quota.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/SetWMSShipment", ReplyAction="http://inventory-services.example/services/IInventory/SetWMSShipmentResponse")]
        void SetWMSShipment(string shipmentId, bool update, byte[] image, byte[] signature);

        /// <summary>
        /// StartPickTicket and FinishPickTicket take the same picking list id string.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/StartPickTicket", ReplyAction="http://inventory-services.example/services/IInventory/StartPickTicketResponse")]
        void StartPickTicket(string pickingListId);

        /// <summary>
        /// StartProduction takes a production id string, the same form FinishProductionSimple uses.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/StartProduction", ReplyAction="http://inventory-services.example/services/IInventory/StartProductionResponse")]
        void StartProduction(string productionId);

        /// <summary>
        /// The pallet id and both location containers go in one request, with the containers named
        /// from and to.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/TransferPallet", ReplyAction="http://inventory-services.example/services/IInventory/TransferPalletResponse")]
        void TransferPallet(string palletid, locationdimcontainer from, locationdimcontainer to);

        /// <summary>
        /// UpdatePickToProjectLine, UpdatePickTicketLine and UpdateProductionLine each take a
        /// single line object of the type the matching read or pick operation uses.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/UpdatePickToProjectLine", ReplyAction="http://inventory-services.example/services/IInventory/UpdatePickToProjectLineResponse")]
        void UpdatePickToProjectLine(ProjectItem lineUpdate);

        [OperationContract(Action="http://inventory-services.example/services/IInventory/UpdatePickTicketLine", ReplyAction="http://inventory-services.example/services/IInventory/UpdatePickTicketLineResponse")]
        void UpdatePickTicketLine(pickticketlinescontainer lineUpdate);

        [OperationContract(Action="http://inventory-services.example/services/IInventory/UpdateProductionLine", ReplyAction="http://inventory-services.example/services/IInventory/UpdateProductionLineResponse")]
        void UpdateProductionLine(ProductionLine lineUpdate);

        /// <summary>
        /// Takes a line id string, a double quantity and a location container. It returns nothing,
        /// so the caller learns of failure only through a fault.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/UpdatePurchLine", ReplyAction="http://inventory-services.example/services/IInventory/UpdatePurchLineResponse")]
        void UpdatePurchLine(string idx, double qty, locationdimcontainer dim);

        /// <summary>
        /// Takes the line id and a WMSShipmentTrans, the type GetShipmentLines returns, so a
        /// fetched line can be edited and sent back.
        /// </summary>
        [OperationContract(Action="http://inventory-services.example/services/IInventory/UpdateShipmentLine", ReplyAction="http://inventory-services.example/services/IInventory/UpdateShipmentLineResponse")]
        void UpdateShipmentLine(string idx, WMSShipmentTrans args);
    }
}
