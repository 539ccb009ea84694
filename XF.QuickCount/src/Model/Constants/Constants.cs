namespace XF.QuickCount.Model.Constants
{
    /// <summary>
    /// Names, section titles and icons of the inventory screens. A MenuTitle must equal the name of a
    /// feature in the app configuration for its page to show in the menu.
    /// </summary>
    public static class Constants
    {
        // Module and menu entries
        public const string ModuleName_Inventory = "Inventory";
        public const string InventoryModuleName = ModuleName_Inventory;
        public const string InventoryModuleIcon = "Barcode.png";
        public const string MenuTitle_CountItems = "Counting";
        public const string Icon_CountItems = "ic_count.png";
        public const string DesktopItemImagePath_CountItems = "ic_count.png";
        public const string MenuTitle_Transactions = "Transactions";
        public const string Icon_Transactions = "ic_journal.png";
        public const string DesktopItemImagePath_Transactions = "ic_journal.png";

        // Sections of the row lists
        public const string ItemSectionName = "Item";
        public const string LocationSectionName = "Location";
        public const string OnhandSectionName = "On hand";
        public const string FromItemSectionName = "From item";
        public const string ToItemSectionName = "To item";

        // Dimension row subtitles ("<title> (<count>)"); the item details screen finds its rows by them
        public const string ColoursTitle = "Colors";
        public const string SizesTitle = "Sizes";
        public const string ConfigsTitle = "Configs";
        public const string BatchesTitle = "Batches";
        public const string SerialsTitle = "Serials";

        // WMS locations database kept in cloud storage (and its local copy)
        public const string InventoryServerFileName = "Inventory.db";

        // Icons
        public const string Icon_Inventory_Item = "box32.png";
        public const string Icon_Inventory_Box = "box32.png";
        public const string Icon_Inventory_Barcode = "Barcode.png";
        public const string Icon_Inventory_Batch = "ic_batch.png";
        public const string Icon_Inventory_Colour = "ic_colour.png";
        public const string Icon_Inventory_Config = "ic_config.png";
        public const string Icon_Inventory_Size = "ic_size.png";
        public const string Icon_Inventory_Date = "ic_date.png";
        public const string Icon_Inventory_Site = "ic_site.png";
        public const string Icon_Inventory_Location = "ic_location.png";
        public const string Icon_Inventory_WmsLocation = "ic_wmslocation.png";
        public const string Icon_Inventory_Pallet = "ic_pallet.png";
        public const string Icon_Warning_32 = "ic_warning32.png";
        public const string Icon_Cart = "ic_cart.png";
        public const string Icon_ProductionItems = "PickMenu.png";
        public const string Icon_Reservations = "ic_reservation.png";
    }
}
