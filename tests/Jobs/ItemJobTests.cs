/*
 * Runs item jobs as scripted sessions of the program: transactions, the item details tabs, label
 * printing, WMS location sync, hardware and camera scanning, and GPS storage. Checks cover both
 * the screens and the files the program and its servers write under the session's directories.
 * Scripts such as Start, ToDetails, Login and Sync are joined in order, one command per line, so
 * fixed offsets like Menu and Details index the screen list. s[^2] is the screen after the last
 * command, because the list ends with a final screen. Settings for a session go into device.Env
 * before Run. A second class calls the cloud worker and GPS service directly in the test process
 * and shares static device state.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.IO.Compression;
using System.Linq;
using global::Model.Se;
using global::Model.Tools;
using global::Model.WCF.Services;
using SQLite;
using Xamarin.Forms.Platform.Android;
using Xunit;
using XF.QuickCount.Model.DataModels;

namespace Tests.Jobs
{
    /// <summary>Item transactions, item details, label printing, WMS locations, scanning and GPS (J17-J23) as a user does them.</summary>
    [Collection("screen")]
    public class ItemJobTests
    {
        // Enroll, log in, pin Counting and Transactions and open the menu: s[Menu] is the open menu.
        const string Start = "type Enrollment key = DEMO01\ntap Enroll\nwait\ntype Username = demo\ntype Password = demo1234\ntap Login\nwait\n" +
                             "menu\ntap Desktop Settings\nswitch Counting\nswitch Transactions\nback\nmenu";
        /// <summary>
        /// Start holds 13 commands, so s[13] is the open menu.
        /// </summary>
        const int Menu = 13;
        // Counting by item, scan the work glove (black, large) and tap its row: s[Menu + 6] is its details page.
        const string ToDetails = "tap Counting\ntap Item\nscan 5701234100014\nwait\ntap #1\nwait";
        /// <summary>
        /// ToDetails adds six commands, so the item details page is s[19].
        /// </summary>
        const int Details = Menu + 6;
        /// <summary>
        /// Login resumes a device already enrolled by an earlier Run of the same session and ends
        /// at the open menu.
        /// </summary>
        const string Login = "type Username = demo\ntype Password = demo1234\ntap Login\nwait\nmenu";
        /// <summary>
        /// Sync opens Logs and Sync, starts a sync of the newest data, waits for it and returns to
        /// the menu, adding six commands.
        /// </summary>
        const string Sync = "tap Logs and Sync\nwait 3\ntap sync.png\ntap Newest\nwait 6\nmenu";

        /// <summary>
        /// Finds the source tree by cutting the build output path where "tests/bin" begins, so
        /// camera.png is read from tests/Jobs. This only works when the tests run from under a
        /// tests/bin folder.
        /// </summary>
        static readonly string CameraImage = Path.Combine(AppContext.BaseDirectory.Substring(0,
            AppContext.BaseDirectory.IndexOf(Path.Combine("tests", "bin"))), "tests", "Jobs", "camera.png");

        [Fact]
        public void TransactionsOfAScannedItemNewestFirstAndAnUnknownItemRefused()
        {
            using var device = new Session();
            // s[Menu+2] follows typing the unknown id and s[Menu+5] the wait after the hardware
            // scan. Its rows must come newest date first: 11/25, then 11/18, then 11/3.
            var s = device.Run(Start, "tap Transactions", "type Enter item id = 999999", "tap Ok", "scan 5701234100014", "wait");
            Assert.Contains("=== Scan Item ===", s[Menu + 1]);
            Assert.Contains("Could not resolve barcode: 999999", s[Menu + 2]);
            Assert.Contains("=== Latest Transactions ===", s[Menu + 5]);
            Assert.Contains("#1 Work glove | 1000 | WH2/B-01-01 | 12 | 11/25/2026 | Transfer\n  #2 Work glove | 1000 | WH1/A-01-01 | -24 | 11/18/2026 | Sales order\n" +
                            "  #3 Work glove | 1000 | WH1/A-01-01 | 100 | 11/3/2026 | Purchase receipt", s[Menu + 5]);
        }

        [Fact]
        public void ItemDetailsTabsDimensionChooserOnHandHistoryAndPhotoUpload()
        {
            using var device = new Session();
            device.Env["DEVICE_CAMERA_IMAGE"] = CameraImage;
            // Traced from Details: +1 is the reservations tab, +2 the on-hand tab and +3 the color
            // chooser opened by row #2. Then +5 is the wait after Grey, +8 the wait after Medium,
            // +9 the swipe on row #4, +12 tapping the placeholder image and +14 the wait after the
            // capture.
            var s = device.Run(Start, ToDetails, "tap ReservationsTabView", "tap OnHandItemView", "tap #2", "tap Grey", "wait", "tap #3", "tap Medium", "wait",
                "swipe #4 History", "back", "tap InfoTabView", "tap item_placeholder.png", "tap Capture image", "wait");
            Assert.Contains("#1 Sales order: SO-10025 | 12/21/2026 - Jensen Byg A/S | 10", s[Details + 1]);
            Assert.Contains("#2 Black | Colors (2)\n  #3 Large | Sizes (3)\n  On hand\n  #4 Main warehouse | S1/WH1/A-01-01 | 120\n  #5 Outlet store | S2/WH2/B-01-01 | 12", s[Details + 2]);
            Assert.Contains("#1 Black | BLK\n  #2 Grey | GRY", s[Details + 3]);
            Assert.DoesNotContain("On hand", s[Details + 5]); // no grey large on hand
            Assert.Contains("#2 Grey | Colors (2)\n  #3 Medium | Sizes (3)\n  On hand\n  #4 Main warehouse | S1/WH1/A-01-02 | 35", s[Details + 8]);
            Assert.Contains("#1 Work glove | 1000 | WH1/A-01-01 | -24 | 11/18/2026 | Sales order", s[Details + 9]); // the warehouse's history
            Assert.Contains("!! New Image", s[Details + 12]);
            Assert.Contains("[img photo]", s[Details + 14]);
            // The uploaded photo is stored under the item id 1000 with any extension, and it must
            // equal the camera image byte for byte.
            Assert.Equal(File.ReadAllBytes(CameraImage), File.ReadAllBytes(Directory.GetFiles(Path.Combine(device.StateDir, "inventory", "images"), "1000.*").Single()));
        }

        [Fact]
        public void ItemDetailsShowProductionsAndOrdersAndAnOnHandLineOpensInItsOwnDetails()
        {
            using var device = new Session();
            // +1 is the productions tab and +4 the info of on-hand row #5 after its swipe and
            // wait. +12 is the productions tab of the second item, opened after two backs, Cancel
            // and a new scan.
            var s = device.Run(Start, ToDetails, "tap ProductionsOrdersTabView", "tap OnHandItemView", "swipe #5 Info", "wait",
                "back", "back", "tap Cancel", "scan 5701234600019", "wait", "tap #1", "wait", "tap ProductionsOrdersTabView");
            Assert.Contains("*ProductionsOrdersTabView*\n  Production BOMs\n  #1 PRD-0042 | 12/16/2026 | 4", s[Details + 1]);
            // The first item has production BOMs but no orders section, while the second item at
            // +12 shows orders.
            Assert.DoesNotContain("  Orders", s[Details + 1]);
            Assert.Contains("*InfoTabView*", s[Details + 4]);
            Assert.Contains("#2 Black | BLK\n  #3 Large | L\n  Location\n  #4 Vejle | S2\n  #5 Outlet store | WH2\n  #6 Pick | B-01-01", s[Details + 4]);
            Assert.Contains("*ProductionsOrdersTabView*\n  Orders\n  #1 100\n  #2 SO-10019 | Nordic Build ApS | 6", s[Details + 12]);
        }

        [Fact]
        public void LabelsPrintOnAServerOrBluetoothZebraPrinterAndThePreferredPrinterIsKept()
        {
            using var device = new Session();
            var zebra = device.Env["PRINTER_OUTPUT_DIR"] = Path.Combine(device.StateDir, "zebra");
            device.Env["BLUETOOTH_PRINTERS"] = "ZQ520=AC:3F:A4:11:22:33";
            // The first Print shows the server printer at +2, and tapping + raises the copies to
            // 2. After the swipe on on-hand row #5, three taps on > reach the bluetooth printer at
            // +9 before the second Print.
            var s = device.Run(Start, ToDetails, "tap OnHandItemView", "tap Print", "tap +", "tap Print", "wait", "swipe #5 Print", "tap >", "tap >", "tap >", "tap Print", "wait");
            Assert.Contains("Set Printer\n[<]\nWH1-Zebra-ZD420\n[>]", s[Details + 2]);
            Assert.Contains("logisticsItemLabel.png copies=2 Barcode=1000", File.ReadAllText(Path.Combine(device.StateDir, "printers", "WH1-Zebra-ZD420", "jobs.log")));
            Assert.Contains("[<]\nZQ520\n[>]", s[Details + 9]);
            var zpl = File.ReadAllText(Directory.GetFiles(zebra, "*.zpl").Single());
            Assert.Contains("~DYR:RECEIPT,A,P,", zpl); // the label image is stored, then recalled and printed
            // The file is read as Latin1 so each byte maps to one character. "tEXt" is the PNG
            // text chunk type, followed by the keyword Barcode, a zero byte and B-01-01, the
            // location of the printed row.
            Assert.Contains("tEXtBarcode\0B-01-01", File.ReadAllText(Directory.GetFiles(zebra, "*_RECEIPT.png").Single(), System.Text.Encoding.Latin1));
            Assert.Contains("^XA^POI^XGR:RECEIPT.GRF^FS^PQ1^XZ", zpl);
            // A later session on the same device opens the printer chooser on ZQ520, so the last
            // printer used is kept.
            Assert.Contains("[<]\nZQ520\n[>]", device.Run(Login, ToDetails, "tap OnHandItemView", "tap Print")[^2]);
        }

        [Fact]
        public void WmsLocationsSyncFromTheServiceElseTheCloudAndAScanInTwoWarehousesOffersTheChooser()
        {
            using var device = new Session();
            // After a sync, scanning RECV-1 under Counting by location finds it in two warehouses
            // and shows the chooser at s[Menu+10]. Choosing #2 at s[Menu+11] opens the WH2
            // location.
            var s = device.Run(Start, Sync, "tap Counting", "tap Location", "scan RECV-1", "wait", "tap #2");
            Assert.Contains("=== Select Location ===", s[Menu + 10]);
            Assert.Contains("#1 RECV-1 | S1/WH1/RECV-1\n  #2 RECV-1 | S2/WH2/RECV-1", s[Menu + 10]);
            Assert.Contains("#2 Outlet store | WH2\n  #3 Inbound | RECV-1", s[Menu + 11]);
            // The cloud's inventory database, when there is one, gives the locations.
            var cloud = device.Env["AZURE_STORAGE_ROOT"] = Path.Combine(device.StateDir, "cloud");
            // Builds the cloud's Inventory.db with DOCK-9 in both warehouses. The using block
            // closes the connection before the next session syncs it.
            using (var db = new SQLiteConnection(Directory.CreateDirectory(Path.Combine(cloud, "demostorage", "data", "xf.quickcount.droid")).FullName + "/Inventory.db"))
            {
                db.CreateTable<locationdimcontainer>();
                db.InsertAll(new[] { "WH1", "WH2" }.Select(w => new locationdimcontainer { InventLocationId = w, WMSLocationId = "DOCK-9" }));
            }
            // The device is already enrolled, so this session starts with Login and then syncs
            // again.
            s = device.Run(Login, Sync, "tap Counting", "tap Location", "scan DOCK-9", "wait");
            Assert.Contains("#1 DOCK-9 | WH1/DOCK-9\n  #2 DOCK-9 | WH2/DOCK-9", s[^2]);
            // A zip archive in place of the gzip one cannot be unpacked: the database synced before stays in use.
            var folder = Path.Combine(cloud, "demostorage", "data", "xf.quickcount.droid");
            using (var zip = ZipFile.Open(Path.Combine(folder, "Inventory.db.zip"), ZipArchiveMode.Create)) zip.CreateEntryFromFile(Path.Combine(folder, "Inventory.db"), "Inventory.db");
            s = device.Run(Login, Sync, "tap Counting", "tap Location", "scan DOCK-9", "wait");
            // The same two DOCK-9 rows as before show that the locations come from the database
            // synced in the previous session.
            Assert.Contains("#1 DOCK-9 | WH1/DOCK-9\n  #2 DOCK-9 | WH2/DOCK-9", s[^2]);
        }

        [Fact]
        public void HardwareScansReachTheScanPageOnGenericZebraAndHoneywellDevices()
        {
            using var device = new Session();
            device.Run(Start);
            // Each manufacturer is set in the environment before its own session, and the same
            // hardware scan must reach the transactions page under all three.
            foreach (var maker in new[] { "Generic", "Zebra Technologies", "Honeywell" })
            {
                device.Env["DEVICE_MANUFACTURER"] = maker;
                // Every loop session starts with Login because Start enrolled the device once
                // before the loop.
                var s = device.Run(Login, "tap Transactions", "scan 5701234200011", "wait");
                Assert.Contains("#1 Safety helmet | 2000 | WH1/A-01-02 | -5 | 12/2/2026 | Sales order", s[^2]);
            }
        }

        [Fact]
        public void CameraScanOnACountPageReadsTheItem()
        {
            using var device = new Session();
            // Tapping Barcode.png opens the camera scanner at s[Menu+3], and the camera command
            // feeds it the barcode. s[Menu+5] shows the item after the wait.
            var s = device.Run(Start, "tap Counting", "tap Item", "tap Barcode.png", "camera 5701234200011", "wait");
            Assert.Contains("=== Scan barcode ===", s[Menu + 3]);
            Assert.Contains("#1 Safety helmet | 2000 (189 USD) | pcs", s[Menu + 5]);
        }

        [Fact]
        public void GpsPositionAndItsAddressAreStoredWhileTheAppRuns()
        {
            using var device = new Session();
            device.Env["DEVICE_GPS"] = "55.7089,9.5362";
            // The session only waits, without enrolling or logging in, and the position is still
            // stored.
            device.Run("wait 3");
            using var db = new SQLiteConnection(Path.Combine(device.DataDir, "files", "privatedb.db"));
            var place = db.Table<global::Model.Types.LocationHolder>().Single();
            Assert.Equal((55.7089, 9.5362, "Vestergade", "7100", "Vejle", "Denmark"), (place.Latitude, place.Longitude, place.Street, place.Zip, place.City, place.Country));
            // The street, zip, city and country come from a reverse geocode request for the same
            // coordinates, which the server logs.
            Assert.Contains("GET /maps/api/geocode/xml?latlng=55.7089,9.5362", File.ReadAllText(Path.Combine(device.StateDir, "server.log")));
        }
    }

    /// <summary>The cloud storage worker (J20) and the GPS tracking service (J23) in the test process.</summary>
    [Collection("device")]
    public class ItemJobServiceTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts from a signed-in
        /// device.
        /// </summary>
        public ItemJobServiceTests() => TestDevice.SignedIn();

        [Fact]
        public void ACloudFolderListsOnlyItsBlobsAndOneDownloadsIntoTemp()
        {
            // Folders are nested as storage account name, then data, then the container bundle,
            // then one folder per user.
            var data = Path.Combine(TestDevice.DataDir, "azure", SOLRIFEN.Solrifen.LoginResult.EnrollmentSetup.StorageAccount.Name, "data", "bundle");
            foreach (var user in new[] { "E1", "E2" })
                File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(data, user)).FullName, "Notes.TXT"), user);
            var worker = new AzureWorker();
            // Listing folder E1 must return exactly E1's blob and not E2's.
            var blob = worker.GetBlobsInFolder("bundle", "E1").Result.Single();
            Assert.Null(worker.DownloadBlob(blob).Result);
            // The download lands in Documents/Temp under a lower-case file name and keeps E1's
            // content.
            Assert.Equal("E1", File.ReadAllText(Path.Combine(Tool.DocumentsPath, "Temp", "notes.txt")));
        }

        [Fact]
        public void GpsTimersDoNotPileUpOverSleepAndResumeAndAnUnfoundAddressStaysUnresolved()
        {
            // The interval is static, so it is saved here and restored in finally for the other
            // tests that share it.
            var interval = Constants.DeviceLocationUpdateInterval;
            // The interval is in minutes: 0.005 minutes is 0.3 s, so the timer ticks within the
            // 1.5 s loop below.
            Constants.DeviceLocationUpdateInterval = 0.005; // 0.3 s
            try
            {
                var gps = new GeoLocatorBackgroundService();
                var updates = 0;
                gps.OnCurrentPositionChanged += (s, e) => updates++;
                // Two resume and sleep pairs: the count below checks that the timer from the first
                // resume does not keep adding updates.
                gps.OnAppResume(); gps.OnAppSleep(); gps.OnAppResume(); gps.OnAppSleep();
                for (var clock = Stopwatch.StartNew(); clock.Elapsed < TimeSpan.FromSeconds(1.5);)
                    if (MainThreadQueue.WaitForWork(TimeSpan.FromMilliseconds(50))) MainThreadQueue.RunPending();
                Assert.Equal(3, updates); // one at each resume, one at the running timer's last tick
                // The stand-in geocoder finds no address by name.
                var place = new global::Model.Se.Location { Street = "Vestergade", Zip = "7100", City = "Vejle", Country = "Denmark" };
                // Geocoding by street and city returns a result whose GpsResolved stays false.
                Assert.False(gps.GeocodeMapItem(place).Result.GpsResolved);
            }
            finally { Constants.DeviceLocationUpdateInterval = interval; }
        }
    }
}
