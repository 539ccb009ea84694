/*
 * Client-side proxy for the remote inventory service: every service method hands its arguments
 * unchanged to ClientBase's Channel and returns the reply, with no caching, retry or checks in
 * between. Binding and endpoint address come from the constructor. Arguments and results pass
 * through the data contract serializer, which carries DataMember properties only; computed members
 * such as itemdimcontainer.DimValid or onhandcontainer.DisplayDimensions are worked out on the
 * device from the received fields. A call that returns a value blocks its thread until the reply
 * arrives or the binding's timeout runs out.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using SOLRIFEN.WCF.Tools;
using XF.QuickCount.Model.DataModels;
using XF.QuickCount.ServiceCalls.Interfaces;

namespace XF.QuickCount.ServiceCalls.Droid.Service
{
    /// <summary>
    /// WCF client proxy of the inventory service: each call goes straight to the server through
    /// Channel, so server faults reach the caller unchanged.
    /// </summary>
    public class WcfInventoryService : ClientBase<IWcfInventoryService>, IWcfInventoryService
    {
        // This WCF client has no endpoint configuration files, so there are no configuration-name constructors.
        public WcfInventoryService(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }

        public ElranexServiceHeader ElranexServiceHeader { get; set; }

        /// <summary>
        /// The first Channel access opens the underlying channel factory, after which the endpoint,
        /// binding and credentials of this proxy can no longer be changed. After a timeout or
        /// communication error the channel is Faulted: later calls through this instance throw,
        /// Close throws as well, and the proxy has to be aborted and replaced.
        /// </summary>
        public string CreateBarcodeFromInventDim(string barcode, inventdimcontainer dim) => Channel.CreateBarcodeFromInventDim(barcode, dim);
        /// <summary>
        /// expDate is written with its DateTimeKind: a Local value carries the device's offset, a
        /// Utc value is marked as UTC, and an Unspecified value has no zone, so the server can
        /// place the same calendar date at a different instant.
        /// </summary>
        public string CreateBatchId(string batchId, string name, string itemid, DateTime expDate) => Channel.CreateBatchId(batchId, name, itemid, expDate);
        /// <summary>
        /// from and to travel as inventdimcontainer data contracts; the serializer accepts a
        /// derived object such as an itemdimcontainer only where the contract knows that type, and
        /// a plain inventdimcontainer copy does not depend on it.
        /// </summary>
        public void CreateInventJournalLine(string journalid, string itemid, double qty, inventdimcontainer from, inventdimcontainer to) => Channel.CreateInventJournalLine(journalid, itemid, qty, from, to);
        public string CreateInventJournalTable(inventjournaltype type, string name) => Channel.CreateInventJournalTable(type, name);
        /// <summary>
        /// The image bytes go inside the message, base64-encoded under text encodings, so large
        /// images count against the binding's message size quotas.
        /// </summary>
        public void CreateMovementDocumentation(string idx, string reasoncode, byte[] image, string note) => Channel.CreateMovementDocumentation(idx, reasoncode, image, note);
        public string CreateProduction(string itemid, double qty, inventdimcontainer dim) => Channel.CreateProduction(itemid, qty, dim);
        public void CreateProductionBOM(ProductionLine args) => Channel.CreateProductionBOM(args);
        /// <summary>
        /// The whole ReceivingInfo list goes in one message; an empty list is sent as an empty
        /// collection, which differs from null.
        /// </summary>
        public void CreatePurchJournalTable(List<ReceivingInfo> type) => Channel.CreatePurchJournalTable(type);
        public string CreateSerialId(string serialId, string name, string itemid) => Channel.CreateSerialId(serialId, name, itemid);
        public string CreateWMSPalletId(string palletId, string palletType, string inventLocationId, string wmsLocationId) => Channel.CreateWMSPalletId(palletId, palletType, inventLocationId, wmsLocationId);
        public void DeleteJournalLine(string idx, string journalId) => Channel.DeleteJournalLine(idx, journalId);
        /// <summary>
        /// The server's reply is returned as is, so a null result reaches the caller as null and
        /// must be checked before reading its fields.
        /// </summary>
        public inventdimcontainer GetInventDimFromBarcode(string barcode, string itemId) => Channel.GetInventDimFromBarcode(barcode, itemId);
        public List<InventJournalTable> GetInventJournalTable() => Channel.GetInventJournalTable();
        public List<InventJournalTable> GetInventJournalTableOpen() => Channel.GetInventJournalTableOpen();
        public List<InventJournalTrans> GetInventJournalTrans(string journalid) => Channel.GetInventJournalTrans(journalid);
        public List<InventJournalTrans> GetInventJournalTransForCounting(string journalid) => Channel.GetInventJournalTransForCounting(journalid);
        public ItemLookupContainer GetInventTableById(string id) => Channel.GetInventTableById(id);
        /// <summary>
        /// IsValidLocation on these rows is computed on the device from InventLocationId, so a row
        /// with a blank warehouse id reports false.
        /// </summary>
        public List<locationdimcontainer> GetInventoryLocations() => Channel.GetInventoryLocations();
        public List<InventSector> GetInventSectors(string locationId) => Channel.GetInventSectors(locationId);
        public List<ItemTransContainer> GetItemTransactions(string itemid) => Channel.GetItemTransactions(itemid);
        public List<LocationBeacon> GetLocationBeaconsFromBeaconId(string id) => Channel.GetLocationBeaconsFromBeaconId(id);
        public locationdimcontainer GetLocationDimFromBarcode(string barcode, string inventLocationId) => Channel.GetLocationDimFromBarcode(barcode, inventLocationId);
        public PickSalesOrder GetOpenPickSalesOrder(string salesId) => Channel.GetOpenPickSalesOrder(salesId);
        public List<PickSalesOrder> GetOpenPickSalesOrders() => Channel.GetOpenPickSalesOrders();
        /// <summary>
        /// Header and lines come from two separate requests with the same pickingListId; nothing
        /// here ties the two replies together.
        /// </summary>
        public pickticketcontainer GetPickList(string pickingListId) => Channel.GetPickList(pickingListId);
        public List<pickticketlinescontainer> GetPickListLines(string pickingListId) => Channel.GetPickListLines(pickingListId);
        public List<PickSalesLine> GetPickSalesLines(string salesId) => Channel.GetPickSalesLines(salesId);
        public pickticketcontainer GetPickTicketByEmployee(string employee, string inventLocationId) => Channel.GetPickTicketByEmployee(employee, inventLocationId);
        /// <summary>
        /// date carries its DateTimeKind in the same way as expDate in CreateBatchId.
        /// </summary>
        public List<pickticketcontainer> GetPickTickets(DateTime date, string inventLocationId) => Channel.GetPickTickets(date, inventLocationId);
        public List<ProductionLine> GetProductionLines(Production production, bool isReturn) => Channel.GetProductionLines(production, isReturn);
        public List<Production> GetProductions(bool isReturn, string inventLocationId) => Channel.GetProductions(isReturn, inventLocationId);
        public List<Production> GetProductionsFromId(string id, bool isReturn) => Channel.GetProductionsFromId(id, isReturn);
        public Project GetProject(string projectId) => Channel.GetProject(projectId);
        public List<string> GetBoxIds(string pickId) => Channel.GetBoxIds(pickId);
        /// <summary>
        /// The dictionary is serialized as a list of key/value entries; an empty pickIds list is
        /// sent as an empty collection.
        /// </summary>
        public Dictionary<string, List<string>> GetBoxIdsFromList(List<string> pickIds) => Channel.GetBoxIdsFromList(pickIds);
        public void AddBoxToPick(string pickId, string boxId) => Channel.AddBoxToPick(pickId, boxId);
        public void AddDocumentToPick(string pickId, byte[] document, string folder) => Channel.AddDocumentToPick(pickId, document, folder);
        public void AddDocumentToSalesOrder(string pickId, byte[] document, string folder) => Channel.AddDocumentToSalesOrder(pickId, document, folder);
        public bool CanPurchLineBeClosed(string id, double qty) => Channel.CanPurchLineBeClosed(id, qty);
        public void RemoveBoxFromPick(string pickId, string boxId) => Channel.RemoveBoxFromPick(pickId, boxId);
        public List<WMSPalletLookupContainer> GetPalletByShipment(string args) => Channel.GetPalletByShipment(args);
        public List<string> GetPalletTypes() => Channel.GetPalletTypes();
        public List<BatchLookupContainer> GetBatchLookUp(string itemId) => Channel.GetBatchLookUp(itemId);
        public List<SerialLookupContainer> GetSerialLookUp(string itemId) => Channel.GetSerialLookUp(itemId);
        /// <summary>
        /// Only item's DataMember fields travel: Price, Status and those of inventdimcontainer. The
        /// Colours, Sizes, Configs, Batches and Serials lists stay on the device, so filling them
        /// before the call adds nothing to the request.
        /// </summary>
        public List<BOMInfo> GetBOMs(itemdimcontainer item) => Channel.GetBOMs(item);
        public List<colourlookupcontainer> GetColourLookup(string itemId) => Channel.GetColourLookup(itemId);
        public ReturnOrderContainer GetCompletedOrder(string arg) => Channel.GetCompletedOrder(arg);
        public List<configlookupcontainer> GetConfigLookup(string itemId) => Channel.GetConfigLookup(itemId);
        public string GetDefaultWMSLocation(inventdimcontainer item) => Channel.GetDefaultWMSLocation(item);
        public string GetNewBatchId(string itemid) => Channel.GetNewBatchId(itemid);
        public string GetNewPalletId(string inventlocationid, string wmslocationid, string PalletId, string PalletType) => Channel.GetNewPalletId(inventlocationid, wmslocationid, PalletId, PalletType);
        /// <summary>
        /// onhandcontainer.SameItemValues can test a returned line against the same itemDim and
        /// locationDim, treating null and empty ids as equal.
        /// </summary>
        public List<onhandcontainer> GetOnHand(itemdimcontainer itemDim, locationdimcontainer locationDim) => Channel.GetOnHand(itemDim, locationDim);
        public List<ProductionPick> GetProductionPicks(itemdimcontainer item) => Channel.GetProductionPicks(item);
        public purchcontainer GetPurch(string purchId) => Channel.GetPurch(purchId);
        /// <summary>
        /// plusDays and minusDays are passed without range checks, so negative or very large values
        /// reach the server as given.
        /// </summary>
        public List<purchcontainer> GetPurches(string vendorId, string wareHouseId, int plusDays, int minusDays) => Channel.GetPurches(vendorId, wareHouseId, plusDays, minusDays);
        public List<purchcontainer> GetPurchesByItemId(List<string> itemIds, string wareHouseId, int plusDays, int minusDays) => Channel.GetPurchesByItemId(itemIds, wareHouseId, plusDays, minusDays);
        public List<purchlinecontainer> GetPurchLines(string purchId) => Channel.GetPurchLines(purchId);
        public List<ReceivingInfo> GetReceivingInfos(itemdimcontainer item) => Channel.GetReceivingInfos(item);
        public List<WMSShipmentTrans> GetRoutes(string shipmentId) => Channel.GetRoutes(shipmentId);
        public List<Reservation> GetReservations(itemdimcontainer item) => Channel.GetReservations(item);
        public List<ShipmentCarrier> GetShipmentCarrier(AddressContainer from, AddressContainer To) => Channel.GetShipmentCarrier(from, To);
        public List<WMSShipment> GetShipments(string inventlocationid) => Channel.GetShipments(inventlocationid);
        public WMSShipment GetShipmentById(string id) => Channel.GetShipmentById(id);
        public WMSShipmentTrans GetShipmentLine(string shipmentid) => Channel.GetShipmentLine(shipmentid);
        public List<WMSShipmentTrans> GetShipmentLines(string shipmentid) => Channel.GetShipmentLines(shipmentid);
        public List<ShipmentServices> GetShipmentServices(string carrierId) => Channel.GetShipmentServices(carrierId);
        /// <summary>
        /// A separate service operation from GetShipmentServices, taking country codes and an order
        /// id besides carrierId; neither overload calls the other here.
        /// </summary>
        public List<ShipmentServices> GetShipmentServices_V2(string carrierId, string senderCountryCode, string receiverCountryCode, string orderId) => Channel.GetShipmentServices_V2(carrierId, senderCountryCode, receiverCountryCode, orderId);
        public List<sizelookupcontainer> GetSizeLookup(string itemId) => Channel.GetSizeLookup(itemId);
        public List<vendorcontainer> GetVendors(bool byItems) => Channel.GetVendors(byItems);
        public List<locationdimcontainer> GetWMSLocations() => Channel.GetWMSLocations();
        public List<WMSPalletLookupContainer> GetWMSPalletLookUp(string WMSPalletId) => Channel.GetWMSPalletLookUp(WMSPalletId);
        public List<WMSStoreZone> GetWMSStoreZone(string inventLocationId) => Channel.GetWMSStoreZone(inventLocationId);
        public void InitializeElranexApplicationInstance() => Channel.InitializeElranexApplicationInstance();
        /// <summary>
        /// item sends whatever DataMember fields its locationdimcontainer holds; one built by
        /// locationdimcontainer.FromInventDimContainer carries storage dimensions only.
        /// </summary>
        public void MoveItemToPallet(string orderid, string palletid, locationdimcontainer item, double qty) => Channel.MoveItemToPallet(orderid, palletid, item, qty);
        public void PickItemsForProject(Project project, List<ProjectItem> projectItems, bool isReturn) => Channel.PickItemsForProject(project, projectItems, isReturn);
        public void PickSalesLines(List<PickSalesLine> lines, DateTime pickDate) => Channel.PickSalesLines(lines, pickDate);
        public void PostJournal(string journalId) => Channel.PostJournal(journalId);
        public void ReceivePurch(receivepostparams receivePostParams, List<purchlinecontainer> lines) => Channel.ReceivePurch(receivePostParams, lines);
        /// <summary>
        /// itemContainer's lookup lists are not sent; fromContainer and toContainer go as separate
        /// location contracts, and changeDefaultLocation is forwarded as given.
        /// </summary>
        public void TransferItem(itemdimcontainer itemContainer, double qty, locationdimcontainer fromContainer, locationdimcontainer toContainer, bool changeDefaultLocation) => Channel.TransferItem(itemContainer, qty, fromContainer, toContainer, changeDefaultLocation);
        public void TransferDimension(double qty, locationdimcontainer fromContainer, locationdimcontainer toContainer) => Channel.TransferDimension(qty, fromContainer, toContainer);
        /// <summary>
        /// The whole line is sent, including Image bytes, LastCounted and OpenCount;
        /// DisplayDimensions and DisplayLocationName are computed properties and do not travel.
        /// </summary>
        public void CountItem(onhandcontainer item, bool manualCount) => Channel.CountItem(item, manualCount);
        /// <summary>
        /// Takes the same onhandcontainer as CountItem but no manualCount flag; the two are
        /// distinct service operations.
        /// </summary>
        public void CountItem_Quick(onhandcontainer item) => Channel.CountItem_Quick(item);
        public void CountInventJournalLine(onhandcontainer item, string JournalId) => Channel.CountInventJournalLine(item, JournalId);
        public void FinishPickTicket(string pickingListId) => Channel.FinishPickTicket(pickingListId);
        /// <summary>
        /// Differs from FinishPickTicket only by also sending a pickticketparm with the id.
        /// </summary>
        public void FinishPickTicketParm(string pickingListId, pickticketparm parm) => Channel.FinishPickTicketParm(pickingListId, parm);
        public void FinishProduction(Production production) => Channel.FinishProduction(production);
        public void FinishProductionSimple(string productionId, double qty, locationdimcontainer dim) => Channel.FinishProductionSimple(productionId, qty, dim);
        public void SetProductionRoute(ProductionRoute args) => Channel.SetProductionRoute(args);
        public void ReturnProductionLines(List<ProductionLine> lines) => Channel.ReturnProductionLines(lines);
        public void SetDefaultWMSLocation(inventdimcontainer inventDim) => Channel.SetDefaultWMSLocation(inventDim);
        /// <summary>
        /// services and package go in the same message as args; a null list and an empty list
        /// serialize differently.
        /// </summary>
        public void SetEndShipment(ShipmentContainer args, List<ShipmentServices_Responds> services, List<ShipmentPackage_Responds> package) => Channel.SetEndShipment(args, services, package);
        public void SetImage(byte[] image, string itemid) => Channel.SetImage(image, itemid);
        public void SetPicklistLineMissing(string pickticketid, string itemid) => Channel.SetPicklistLineMissing(pickticketid, itemid);
        public void SetPickListEnd(string args) => Channel.SetPickListEnd(args);
        public void SetProductBuilder(inventdimcontainer primary, List<inventdimcontainer> args) => Channel.SetProductBuilder(primary, args);
        public void SetReceiveJournal(string vendor, List<ReceivingInfo> args) => Channel.SetReceiveJournal(vendor, args);
        public void SetReturnOrder(ReturnOrderContainer arg) => Channel.SetReturnOrder(arg);
        public void SetWeightOnPallet(string palletid, double weight) => Channel.SetWeightOnPallet(palletid, weight);
        /// <summary>
        /// image and signature travel in one message, so their combined size counts against the
        /// message size quota.
        /// </summary>
        public void SetWMSShipment(string shipmentId, bool update, byte[] image, byte[] signature) => Channel.SetWMSShipment(shipmentId, update, image, signature);
        public void StartPickTicket(string pickingListId) => Channel.StartPickTicket(pickingListId);
        public void StartProduction(string productionId) => Channel.StartProduction(productionId);
        public void TransferPallet(string palletid, locationdimcontainer from, locationdimcontainer to) => Channel.TransferPallet(palletid, from, to);
        public void UpdatePickToProjectLine(ProjectItem lineUpdate) => Channel.UpdatePickToProjectLine(lineUpdate);
        public void UpdatePickTicketLine(pickticketlinescontainer lineUpdate) => Channel.UpdatePickTicketLine(lineUpdate);
        public void UpdateProductionLine(ProductionLine lineUpdate) => Channel.UpdateProductionLine(lineUpdate);
        public void UpdatePurchLine(string idx, double qty, locationdimcontainer dim) => Channel.UpdatePurchLine(idx, qty, dim);
        public void UpdateShipmentLine(string idx, WMSShipmentTrans args) => Channel.UpdateShipmentLine(idx, args);
    }
}
