// Stand-in for the inventory server's ERP data: what data/inventory.json holds (read once at start), and what the
// server changes (counting journal lines, created batches and barcodes), kept in <state>/inventory/state.json so it
// survives restarts. On-hand is the data's on-hand with the kept counting lines applied in order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace StandIn.Servers
{
    public sealed class InventoryData
    {
        public List<Warehouse> Warehouses { get; set; } = new List<Warehouse>();
        public List<Item> Items { get; set; } = new List<Item>();
        public List<Line> OnHand { get; set; } = new List<Line>();
        public List<Line> Transactions { get; set; } = new List<Line>();
        public List<Bom> Boms { get; set; } = new List<Bom>();
        public List<Line> Reservations { get; set; } = new List<Line>();
        public List<Line> ProductionPicks { get; set; } = new List<Line>();
        public List<Line> Receiving { get; set; } = new List<Line>();
    }

    public sealed class Warehouse
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string SiteId { get; set; }
        public string SiteName { get; set; }
        public List<WmsLocation> Locations { get; set; } = new List<WmsLocation>();
    }

    public sealed class WmsLocation
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public string Barcode { get; set; }
    }

    public sealed class Item
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Unit { get; set; }
        public double Price { get; set; }
        public string Status { get; set; }
        public List<Named> Configs { get; set; } = new List<Named>();
        public List<Named> Colours { get; set; } = new List<Named>();
        public List<Named> Sizes { get; set; } = new List<Named>();
        public bool ConfigRequired { get; set; }
        public bool ColourRequired { get; set; }
        public bool SizeRequired { get; set; }
        public bool Batch { get; set; }
        public bool BatchRequired { get; set; }
        public bool Serial { get; set; }
        public bool SerialRequired { get; set; }
        public List<BatchInfo> Batches { get; set; } = new List<BatchInfo>();
        public List<Named> Serials { get; set; } = new List<Named>();
        /// <summary>Warehouse id to the item's default WMS location there.</summary>
        public Dictionary<string, string> DefaultLocations { get; set; } = new Dictionary<string, string>();
        /// <summary>Barcode lines: Barcode, the dimensions it fixes and the pack quantity (Qty).</summary>
        public List<Line> Barcodes { get; set; } = new List<Line>();
    }

    public sealed class Named
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public sealed class BatchInfo
    {
        public string ItemId { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public DateTime ExpDate { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>An item with dimensions at a place, and the values of one data line (on-hand, transaction, ...).</summary>
    public class Line
    {
        public string ItemId { get; set; }
        public string Config { get; set; }
        public string Colour { get; set; }
        public string Size { get; set; }
        public string Batch { get; set; }
        public string Serial { get; set; }
        public string Warehouse { get; set; }
        public string WmsLocation { get; set; }
        public string Pallet { get; set; }
        public string Barcode { get; set; }
        public double Qty { get; set; }
        public double QtyReserved { get; set; }
        public DateTime Date { get; set; }
        public string Type { get; set; }
        public string RefId { get; set; }
        public string Name { get; set; }
        public string VendorId { get; set; }
        public string Reference { get; set; }
        public double QtySerie { get; set; }
        public string Unit { get; set; }
        public string ItemType { get; set; }

        public Line Copy() => (Line)MemberwiseClone();

        static bool Eq(string a, string b) => string.Equals(a ?? "", b ?? "", StringComparison.OrdinalIgnoreCase);

        /// <summary>Same item, dimensions and place (the key of an on-hand line).</summary>
        public bool SameDims(Line o) => Eq(ItemId, o.ItemId) && Eq(Config, o.Config) && Eq(Colour, o.Colour) && Eq(Size, o.Size) &&
            Eq(Batch, o.Batch) && Eq(Serial, o.Serial) && Eq(Warehouse, o.Warehouse) && Eq(WmsLocation, o.WmsLocation) && Eq(Pallet, o.Pallet);
    }

    /// <summary>A posted counting journal line: the counted quantity (Qty) and the on-hand before it.</summary>
    public sealed class CountLine : Line
    {
        public double Before { get; set; }
        public string EmpId { get; set; }
        public string JournalId { get; set; }
    }

    public sealed class Bom
    {
        public string ItemId { get; set; }
        public List<Line> Lines { get; set; } = new List<Line>();
    }

    /// <summary>What the inventory server changes, saved as JSON after each change.</summary>
    public sealed class InventoryState
    {
        public List<CountLine> Counts { get; set; } = new List<CountLine>();
        public List<BatchInfo> Batches { get; set; } = new List<BatchInfo>();
        public List<Line> Barcodes { get; set; } = new List<Line>();

        public static InventoryState Load(string file) =>
            File.Exists(file) ? JsonSerializer.Deserialize<InventoryState>(File.ReadAllText(file), ServerData.Json) : new InventoryState();

        public void Save(string file) => File.WriteAllText(file, JsonSerializer.Serialize(this, ServerData.Json));

        /// <summary>The data's on-hand with the counts applied: a count sets its line's quantity (or adds the line).</summary>
        public List<Line> OnHand(InventoryData data)
        {
            var onHand = data.OnHand.Select(l => l.Copy()).ToList();
            foreach (var count in Counts) Apply(onHand, count);
            return onHand;
        }

        public static void Apply(List<Line> onHand, CountLine count)
        {
            var line = onHand.FirstOrDefault(l => l.SameDims(count));
            if (line == null)
            {
                onHand.Add(line = new Line { ItemId = count.ItemId, Config = count.Config, Colour = count.Colour, Size = count.Size,
                    Batch = count.Batch, Serial = count.Serial, Warehouse = count.Warehouse, WmsLocation = count.WmsLocation, Pallet = count.Pallet });
            }
            line.Qty = count.Qty;
            line.Date = count.Date;
        }
    }
}
