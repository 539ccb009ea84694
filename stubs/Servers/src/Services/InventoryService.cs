// Stand-in for the app's inventory server (contract XF.QuickCount.ServiceCalls.Interfaces.IWcfInventoryService): only
// the operations the app calls, answered from data/inventory.json. Barcodes resolve to items (item barcodes, serial
// numbers, item ids) or locations (location barcodes, WMS location ids, warehouse ids); counting posts a counting
// journal line, sets the on-hand line to the counted quantity and adds an item transaction; created batches and
// barcodes and counts are kept in <state>/inventory/state.json, item images in <state>/inventory/images/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SOLRIFEN.WCF.Tools;
using StandIn.Servers.Soap;
using XF.QuickCount.Model.DataModels;

namespace StandIn.Servers.Services
{
    public sealed class InventoryService
    {
        readonly object _gate = new object();
        readonly ServerData _server;
        readonly InventoryData _data;
        readonly InventoryState _state;
        readonly List<Line> _onHand;
        readonly string _stateFile, _imageDir;

        public InventoryService(ServerData server, string stateDir)
        {
            _server = server;
            _data = server.Read<InventoryData>("inventory.json");
            var dir = Directory.CreateDirectory(Path.Combine(stateDir, "inventory")).FullName;
            _stateFile = Path.Combine(dir, "state.json");
            _imageDir = Path.Combine(dir, "images");
            _state = InventoryState.Load(_stateFile);
            _onHand = _state.OnHand(_data);
        }

        // ---- Barcodes and locations

        public inventdimcontainer GetInventDimFromBarcode(string barcode, string itemId)
        {
            lock (_gate)
            {
                var line = ItemLines(barcode).FirstOrDefault(l => Has(itemId, l.ItemId));
                if (line != null)
                {
                    var item = Dim(new itemdimcontainer(), line);
                    item.DefaultQty = line.Qty > 0 ? line.Qty : 1;
                    var image = Directory.Exists(_imageDir) ? Directory.GetFiles(_imageDir, item.ItemId + ".*").FirstOrDefault() : null;
                    item.Image = image == null ? null : File.ReadAllBytes(image);
                    return item;
                }
                var place = string.IsNullOrEmpty(itemId) ? FindLocation(barcode, null) : null;
                if (place != null) return Loc(new locationdimcontainer(), place.Value.W.Id, place.Value.L?.Id, null);
                throw new SoapFault($"Could not resolve barcode: {barcode}", new BarcodeNotResolvedFault());
            }
        }

        /// <summary>An unknown code gives an empty location (the app reports that no valid location was found).</summary>
        public locationdimcontainer GetLocationDimFromBarcode(string barcode, string inventLocationId)
        {
            var place = FindLocation(barcode, inventLocationId);
            return place == null ? new locationdimcontainer() : Loc(new locationdimcontainer(), place.Value.W.Id, place.Value.L?.Id, null);
        }

        /// <summary>The item's default WMS location in the container's warehouse, or in its first warehouse when none is given.</summary>
        public string GetDefaultWMSLocation(inventdimcontainer item) => DefaultLocation(FindItem(item?.ItemId), item?.InventLocationId);

        public List<locationdimcontainer> GetWMSLocations() =>
            _data.Warehouses.SelectMany(w => w.Locations.Select(l => Loc(new locationdimcontainer(), w.Id, l.Id, null))).ToList();

        public string CreateBarcodeFromInventDim(string barcode, inventdimcontainer dim)
        {
            lock (_gate)
            {
                var item = FindItem(dim?.ItemId) ?? throw new SoapFault($"Unknown item '{dim?.ItemId}'.");
                if (string.IsNullOrWhiteSpace(barcode)) throw new SoapFault("The barcode is empty.");
                if (ItemLines(barcode).Any() || FindLocation(barcode, null) != null) throw new SoapFault($"Barcode {barcode} is already in use.");
                _state.Barcodes.Add(new Line { Barcode = barcode, ItemId = item.Id, Config = dim.ConfigId, Colour = dim.InventColourId,
                    Size = dim.InventSizeId, Batch = dim.BatchId, Serial = dim.SerialId, Qty = 1 });
                _state.Save(_stateFile);
                return barcode;
            }
        }

        // ---- Dimension lookups

        public List<colourlookupcontainer> GetColourLookup(string itemId) =>
            (FindItem(itemId)?.Colours ?? new List<Named>()).Select(c => new colourlookupcontainer { InventColourId = c.Id, Name = c.Name }).ToList();

        public List<configlookupcontainer> GetConfigLookup(string itemId) =>
            (FindItem(itemId)?.Configs ?? new List<Named>()).Select(c => new configlookupcontainer { ConfigId = c.Id, Name = c.Name }).ToList();

        public List<sizelookupcontainer> GetSizeLookup(string itemId) =>
            (FindItem(itemId)?.Sizes ?? new List<Named>()).Select(c => new sizelookupcontainer { InventSizeId = c.Id, Name = c.Name }).ToList();

        public List<SerialLookupContainer> GetSerialLookUp(string itemId) =>
            (FindItem(itemId)?.Serials ?? new List<Named>()).Select(s => new SerialLookupContainer { InventSerialId = s.Id, Name = s.Name, ItemId = FindItem(itemId).Id }).ToList();

        /// <summary>The item's batches with their on-hand total and the location holding most of it.</summary>
        public List<BatchLookupContainer> GetBatchLookUp(string itemId)
        {
            lock (_gate)
            {
                return Batches(FindItem(itemId)).Select(b =>
                {
                    var lines = _onHand.Where(l => Is(l.ItemId, b.ItemId) && Is(l.Batch, b.Id) && l.Qty != 0).OrderByDescending(l => l.Qty).ToList();
                    return new BatchLookupContainer
                    {
                        ItemId = b.ItemId, InventBatchId = b.Id, ExpDate = b.ExpDate, CreatedDate = b.CreatedDate, Qty = lines.Sum(l => l.Qty),
                        Location = lines.Count == 0 ? null : Loc(new locationdimcontainer(), lines[0].Warehouse, lines[0].WmsLocation, lines[0].Pallet)
                    };
                }).ToList();
            }
        }

        public string CreateBatchId(string batchId, string name, string itemid, DateTime expDate)
        {
            lock (_gate)
            {
                var item = FindItem(itemid) ?? throw new SoapFault($"Unknown item '{itemid}'.");
                var batches = Batches(item);
                if (string.IsNullOrWhiteSpace(batchId))
                {
                    var prefix = "B" + DateTime.Now.ToString("yyMM");
                    batchId = Enumerable.Range(1, 999).Select(n => prefix + n.ToString("00")).First(id => !batches.Any(b => Is(b.Id, id)));
                }
                else if (batches.Any(b => Is(b.Id, batchId)))
                    throw new SoapFault($"Batch {batchId} already exists for item {item.Id}.");
                _state.Batches.Add(new BatchInfo { ItemId = item.Id, Id = batchId, Name = name ?? item.Name, ExpDate = expDate, CreatedDate = DateTime.Now });
                _state.Save(_stateFile);
                return batchId;
            }
        }

        // ---- On-hand and counting

        /// <summary>On-hand lines of the given item (and the dimensions it sets) at the given place; either may be empty.</summary>
        public List<onhandcontainer> GetOnHand(itemdimcontainer itemDim, locationdimcontainer locationDim)
        {
            lock (_gate)
            {
                return _onHand.Where(l => MatchesItem(l, itemDim) && MatchesPlace(l, locationDim)).Select(OnHandLine).ToList();
            }
        }

        public void CountItem(onhandcontainer item, bool manualCount) => Count(item, "Counting");

        public void CountItem_Quick(onhandcontainer item) => Count(item, "Quick count");

        /// <summary>Posted counting lines, newest first; an empty journal id gives the lines of every counting journal.</summary>
        public List<InventJournalTrans> GetInventJournalTransForCounting(string journalid)
        {
            lock (_gate)
            {
                return _state.Counts.Where(c => string.IsNullOrEmpty(journalid) || Is(c.JournalId, journalid)).Reverse()
                    .Select(c => new InventJournalTrans { inventdimContainer = Dim(new inventdimcontainer(), c), EmpId = c.EmpId, Qty = c.Qty, IsCounted = true })
                    .ToList();
            }
        }

        public List<ItemTransContainer> GetItemTransactions(string itemid)
        {
            lock (_gate)
            {
                var counts = _state.Counts.Select(c => { var t = c.Copy(); t.Qty = c.Qty - c.Before; return t; });
                return _data.Transactions.Concat(counts).Where(t => Is(t.ItemId, itemid)).Select(t => new ItemTransContainer
                {
                    itemId = t.ItemId, itemName = FindItem(t.ItemId)?.Name, qty = t.Qty, transtype = t.Type, transDate = t.Date,
                    inventDimLocation = Loc(new locationdimcontainer(), t.Warehouse, t.WmsLocation, t.Pallet)
                }).ToList();
            }
        }

        // ---- Item details

        public List<ProductionPick> GetProductionPicks(itemdimcontainer item) =>
            _data.ProductionPicks.Where(l => MatchesItem(l, item)).Select(l => new ProductionPick
            {
                Item = Dim(new itemdimcontainer(), l), ProductionId = l.RefId, TransDate = l.Date, BOMProposal = l.Qty
            }).ToList();

        public List<ReceivingInfo> GetReceivingInfos(itemdimcontainer item) =>
            _data.Receiving.Where(l => MatchesItem(l, item)).Select(l => (l, sales: Is(l.Type, "Sales"))).Select(r => new ReceivingInfo
            {
                Item = Dim(new itemdimcontainer(), r.l), Location = Loc(new locationdimcontainer(), r.l.Warehouse, r.l.WmsLocation, r.l.Pallet),
                PurchId = r.sales ? null : r.l.RefId, VendorName = r.sales ? null : r.l.Name,
                SalesId = r.sales ? r.l.RefId : null, CustomerName = r.sales ? r.l.Name : null,
                VendorId = r.l.VendorId, Reference = r.l.Reference, DeliveryDate = r.l.Date, Qty = r.l.Qty
            }).ToList();

        public List<Reservation> GetReservations(itemdimcontainer item) =>
            _data.Reservations.Where(l => MatchesItem(l, item)).Select(l => new Reservation
            {
                Item = Dim(new itemdimcontainer(), l), ReservationType = l.Type, RefId = l.RefId, CustomerAccountName = l.Name,
                DateExpected = l.Date, Qty = l.Qty
            }).ToList();

        /// <summary>The lines of the item's bill of materials.</summary>
        public List<BOMInfo> GetBOMs(itemdimcontainer item) =>
            _data.Boms.Where(b => Is(b.ItemId, item?.ItemId)).SelectMany(b => b.Lines).Select(l => new BOMInfo
            {
                Item = Dim(new itemdimcontainer(), l), Qty = l.Qty, QtySerie = l.QtySerie, UnitName = l.Unit ?? FindItem(l.ItemId).Unit,
                ItemType = l.ItemType
            }).ToList();

        public void SetImage(byte[] image, string itemid)
        {
            var item = FindItem(itemid) ?? throw new SoapFault($"Unknown item '{itemid}'.");
            if (image == null || image.Length == 0) throw new SoapFault("The image is empty.");
            var ext = image.Length > 3 && image[0] == 0x89 && image[1] == 'P' ? ".png" : image[0] == 0xFF && image[1] == 0xD8 ? ".jpg" : ".bin";
            lock (_gate)
            {
                Directory.CreateDirectory(_imageDir);
                foreach (var old in Directory.GetFiles(_imageDir, item.Id + ".*")) File.Delete(old);
                File.WriteAllBytes(Path.Combine(_imageDir, item.Id + ext), image);
            }
        }

        // ---- Helpers

        void Count(onhandcontainer counted, string kind)
        {
            lock (_gate)
            {
                var item = FindItem(counted?.ItemId) ?? throw new SoapFault($"Unknown item '{counted?.ItemId}'.");
                var place = FindLocation(counted.WMSLocationId, counted.InventLocationId);
                if (_data.Warehouses.All(w => !Is(w.Id, counted.InventLocationId)) || (!string.IsNullOrEmpty(counted.WMSLocationId) && place?.L == null))
                    throw new SoapFault($"Unknown location '{counted.GetComposedLocation(false)}'.");
                var count = new CountLine
                {
                    ItemId = item.Id, Config = counted.InventConfigId, Colour = counted.InventColorId, Size = counted.InventSizeId,
                    Batch = counted.InventBatchId, Serial = counted.InventSerialId, Warehouse = counted.InventLocationId,
                    WmsLocation = counted.WMSLocationId, Pallet = counted.WMSPalletId, Qty = counted.Qty, Date = DateTime.Now, Type = kind,
                    JournalId = "CNT-" + DateTime.Now.ToString("yyyyMMdd"), EmpId = CurrentEmployee()
                };
                count.Before = _onHand.FirstOrDefault(l => l.SameDims(count))?.Qty ?? 0;
                InventoryState.Apply(_onHand, count);
                _state.Counts.Add(count);
                _state.Save(_stateFile);
            }
        }

        /// <summary>The employee number of the user named in the request's ServiceHeader (set there at sign-in).</summary>
        string CurrentEmployee()
        {
            var header = SoapContext.Current?.GetHeader<ElranexServiceHeaderImpl>(ElranexServiceHeader.HeaderName, ElranexServiceHeader.HeaderNamespace);
            var org = _server.FindByEnrollmentKey(header?.EnrollmentKey);
            return _server.Users.FirstOrDefault(u => u.OrganizationId == org?.OrganizationId && Is(u.Username, header.Username))?.EmployeeNumber
                   ?? header?.Username ?? "";
        }

        static bool Is(string a, string b) => string.Equals(a ?? "", b ?? "", StringComparison.OrdinalIgnoreCase);

        /// <summary>A filter value that is set must equal the line's.</summary>
        static bool Has(string filter, string value) => string.IsNullOrEmpty(filter) || Is(filter, value);

        static bool MatchesItem(Line l, inventdimcontainer f) => f == null || Has(f.ItemId, l.ItemId) && Has(f.ConfigId, l.Config) &&
            Has(f.InventColourId, l.Colour) && Has(f.InventSizeId, l.Size) && Has(f.BatchId, l.Batch) && Has(f.SerialId, l.Serial);

        static bool MatchesPlace(Line l, inventdimcontainer f) => f == null || Has(f.InventLocationId, l.Warehouse) && Has(f.WMSLocationId, l.WmsLocation);

        Item FindItem(string id) => string.IsNullOrEmpty(id) ? null : _data.Items.FirstOrDefault(i => Is(i.Id, id));

        IEnumerable<BatchInfo> Batches(Item item) => item == null ? Enumerable.Empty<BatchInfo>() :
            item.Batches.Select(b => { b.ItemId = item.Id; return b; }).Concat(_state.Batches.Where(b => Is(b.ItemId, item.Id)));

        static string DefaultLocation(Item item, string warehouse) => item == null ? null :
            string.IsNullOrEmpty(warehouse) ? item.DefaultLocations.Values.FirstOrDefault()
            : item.DefaultLocations.FirstOrDefault(d => Is(d.Key, warehouse)).Value;

        /// <summary>The item lines a code resolves to: item barcodes (data and created), serial numbers, item ids.</summary>
        IEnumerable<Line> ItemLines(string code)
        {
            if (string.IsNullOrWhiteSpace(code)) yield break;
            foreach (var item in _data.Items)
                foreach (var b in item.Barcodes.Where(b => Is(b.Barcode, code)))
                {
                    var l = b.Copy();
                    l.ItemId = item.Id;
                    yield return l;
                }
            foreach (var b in _state.Barcodes.Where(b => Is(b.Barcode, code))) yield return b;
            foreach (var item in _data.Items.Where(i => i.Serials.Any(s => Is(s.Id, code))))
                yield return new Line { ItemId = item.Id, Serial = item.Serials.First(s => Is(s.Id, code)).Id };
            foreach (var item in _data.Items.Where(i => Is(i.Id, code))) yield return new Line { ItemId = item.Id };
        }

        /// <summary>A location barcode, WMS location id or warehouse id (within the given warehouse when one is given).</summary>
        (Warehouse W, WmsLocation L)? FindLocation(string code, string warehouse)
        {
            if (string.IsNullOrWhiteSpace(code)) return null;
            var houses = _data.Warehouses.Where(w => Has(warehouse, w.Id)).ToList();
            foreach (var w in houses)
                foreach (var l in w.Locations.Where(l => Is(l.Barcode, code) || Is(l.Id, code)))
                    return (w, l);
            var house = houses.FirstOrDefault(w => Is(w.Id, code));
            return house == null ? ((Warehouse, WmsLocation)?)null : (house, null);
        }

        /// <summary>Fills the item, its dimensions with their names and flags, and the line's place.</summary>
        T Dim<T>(T c, Line l) where T : inventdimcontainer
        {
            var item = FindItem(l.ItemId);
            c.ItemId = item.Id; c.ItemName = item.Name; c.UnitId = item.Unit; c.DefaultQty = 1;
            c.ConfigId = l.Config; c.ConfigName = item.Configs.FirstOrDefault(x => Is(x.Id, l.Config))?.Name;
            c.InventColourId = l.Colour; c.ColourName = item.Colours.FirstOrDefault(x => Is(x.Id, l.Colour))?.Name;
            c.InventSizeId = l.Size; c.SizeName = item.Sizes.FirstOrDefault(x => Is(x.Id, l.Size))?.Name;
            c.BatchId = l.Batch; c.BatchExp = Batches(item).FirstOrDefault(b => Is(b.Id, l.Batch))?.ExpDate ?? default;
            c.SerialId = l.Serial;
            c.IsConfig = item.Configs.Count > 0; c.IsConfigRequired = item.ConfigRequired;
            c.IsColor = item.Colours.Count > 0; c.IsColorRequired = item.ColourRequired;
            c.IsSize = item.Sizes.Count > 0; c.IsSizeRequired = item.SizeRequired;
            c.IsBatch = item.Batch; c.IsBatchRequired = item.BatchRequired;
            c.IsSerial = item.Serial; c.IsSerialRequired = item.SerialRequired;
            c.DefaultPickWmsLocationId = DefaultLocation(item, l.Warehouse);
            c.OnhandQty = _onHand.Where(o => Is(o.ItemId, item.Id) && Has(l.Config, o.Config) && Has(l.Colour, o.Colour) && Has(l.Size, o.Size) &&
                                             Has(l.Batch, o.Batch) && Has(l.Serial, o.Serial)).Sum(o => o.Qty);
            if (c is itemdimcontainer i)
            {
                i.Price = item.Price;
                i.Status = item.Status;
            }
            return Loc(c, l.Warehouse, l.WmsLocation, l.Pallet);
        }

        T Loc<T>(T c, string warehouse, string wmsLocation, string pallet) where T : inventdimcontainer
        {
            var w = _data.Warehouses.FirstOrDefault(x => Is(x.Id, warehouse));
            var l = w?.Locations.FirstOrDefault(x => Is(x.Id, wmsLocation));
            c.InventSiteId = w?.SiteId; c.SiteName = w?.SiteName; c.InventLocationId = w?.Id; c.LocationName = w?.Name;
            c.WMSLocationId = l?.Id; c.WMSLocationType = l?.Type; c.WMSPalletId = pallet;
            return c;
        }

        onhandcontainer OnHandLine(Line l)
        {
            var item = FindItem(l.ItemId);
            var place = Loc(new locationdimcontainer(), l.Warehouse, l.WmsLocation, l.Pallet);
            return new onhandcontainer
            {
                ItemId = item.Id, ItemName = item.Name, InventConfigId = l.Config, InventColorId = l.Colour, InventSizeId = l.Size,
                InventBatchId = l.Batch, InventSerialId = l.Serial, InventSiteId = place.InventSiteId, SiteName = place.SiteName,
                InventLocationId = place.InventLocationId, LocationName = place.LocationName, WMSLocationId = place.WMSLocationId,
                WMSLocationType = place.WMSLocationType, WMSPalletId = l.Pallet, Qty = l.Qty, QtyReserved = l.QtyReserved, LastCounted = l.Date,
                // Counted in today's journal, which is still open.
                OpenCount = _state.Counts.Any(c => c.SameDims(l) && c.JournalId == "CNT-" + DateTime.Now.ToString("yyyyMMdd"))
            };
        }
    }
}
