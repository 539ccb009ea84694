/*
 * Drives the real program through scripted counting jobs: by item, by location, quick count and
 * the last-counted list. Each test puts the shared ToCounting script first, and every newline in
 * it counts as one command. A session returns one screen before the first command, one after each
 * command and a final one. So s[Hub + k] is the screen after the k-th command that follows the
 * script. The tests run one at a time in the "screen" collection.
 */
using Xunit;

namespace Tests.Jobs
{
    /// <summary>Counting (J13-J16) as a user does it, from the host start on the stand-in servers.</summary>
    [Collection("screen")]
    public class CountJobTests
    {
        // Enroll, log in, pin Counting in Desktop Settings and open it: s[Hub] is the counting page.
        const string ToCounting = "type Enrollment key = DEMO01\ntap Enroll\nwait\ntype Username = demo\ntype Password = demo1234\ntap Login\nwait\n" +
                                  "menu\ntap Desktop Settings\nswitch Counting\nback\nmenu\ntap Counting";
        /// <summary>
        /// ToCounting splits into 13 commands, seven to enroll and log in and six to pin and open
        /// Counting, so the screen after its last command, tap Counting, is s[13].
        /// </summary>
        const int Hub = 13;

        [Fact]
        public void CountItemByHardwareScanPostsTheQuantityAndMarksTheOpenCount()
        {
            using var device = new Session();
            // Traced from Hub: +3 is the wait after typing 999, +6 the wait after the hardware
            // scan, +7 tapping row #4, +10 the key 8 after 9, +12 the wait after Save, +13 hiding
            // the open count, +15 Cancel and +17 the wait after scanning again.
            var s = device.Run(ToCounting, "tap Item", "type Scan item = 999", "wait", "tap Ok", "scan 5701234100014", "wait", "tap #4", "tap Count",
                "tap 9", "tap 8", "tap Save", "wait", "tap Hide open count", "tap Show open count", "tap Cancel", "scan 5701234100014", "wait");
            Assert.Contains("[Item]\n[Location]\n[Quick]", s[Hub]);
            Assert.Contains("Could not resolve barcode: 999", s[Hub + 3]);
            Assert.Contains("#4 1000. Work glove | S1/WH1/A-01-01 | 120 |", s[Hub + 6]);
            // Opening the row starts the count from the on-hand quantity of 120.
            Assert.Contains("#7 120 | Qty", s[Hub + 7]);
            Assert.Contains("entry \"Counted quantity\" = \"98\"", s[Hub + 10]);
            Assert.Contains("#4 S1/WH1/A-01-01 | 1000. Work glove | 98\n", s[Hub + 12]); // counted: an open count
            Assert.DoesNotContain("A-01-01", s[Hub + 13]);
            Assert.Contains("[Show open count]", s[Hub + 13]);
            // After Cancel the page no longer lists the item until it is scanned again.
            Assert.DoesNotContain("Work glove", s[Hub + 15]);
            Assert.Contains("#4 S1/WH1/A-01-01 | 1000. Work glove | 98\n", s[Hub + 17]);
        }

        [Fact]
        public void CountItemAndItsDetailsShowUnderALanguageWithoutARegion()
        {
            using var device = new Session();
            // The locale "en" names a language with no region, and the item list and its details
            // must still render.
            device.Env["DEVICE_LOCALE"] = "en";
            var s = device.Run(ToCounting, "tap Item", "scan 5701234100014", "wait", "tap #1", "wait", "tap OnHandItemView");
            Assert.Contains("#4 1000. Work glove | S1/WH1/A-01-01 | 120 |", s[Hub + 3]);
            Assert.Contains("#2 Black | Colors (2)", s[Hub + 6]);
        }

        [Fact]
        public void CountLocationPicksAnItemLineAndCountsIt()
        {
            using var device = new Session();
            // Traced from Hub: +3 is the wait after the unknown location, +6 the wait after
            // LOC-A0101, +7 picking line #6 and +11 the wait after saving the quantity 4.
            var s = device.Run(ToCounting, "tap Location", "type Scan location = NOPE", "wait", "tap Ok", "type Scan location = LOC-A0101", "wait",
                "tap #6", "tap Count", "tap 4", "tap Save", "wait");
            Assert.Contains("No valid location found with barcode: NOPE", s[Hub + 3]);
            Assert.Contains("#6 5000. Tool kit | S1/WH1/A-01-01 | 6 |", s[Hub + 6]);
            Assert.Contains("#1 Tool kit | 5000\n", s[Hub + 7]);
            Assert.Contains("#6 S1/WH1/A-01-01 | 5000. Tool kit | 4\n", s[Hub + 11]);
        }

        [Fact]
        public void QuickCountAtTheScannedLocationPostsTheQuantity()
        {
            using var device = new Session();
            // The keys 1, 9 and 5 enter 195. After Save, s[Hub+11] no longer shows the item, and
            // scanning it again at s[Hub+13] shows 195 where s[Hub+5] showed 200.
            var s = device.Run(ToCounting, "tap Quick", "type Scan location = LOC-A0201", "wait", "type Scan item = 5701234600019", "wait",
                "tap Count", "tap 1", "tap 9", "tap 5", "tap Save", "wait", "type Scan item = 5701234600019", "wait");
            Assert.Contains("entry \"Scan location\" = \"\"\n[Skip]", s[Hub + 1]);
            Assert.Contains("#3 Buffer | A-02-01", s[Hub + 3]);
            Assert.Contains("#5 200 | Qty", s[Hub + 5]);
            Assert.DoesNotContain("Shelf bracket", s[Hub + 11]);
            Assert.Contains("#5 195 | Qty", s[Hub + 13]);
        }

        [Fact]
        public void LastCountedListsTheCountsAndFiltersByItem()
        {
            using var device = new Session();
            var s = device.Run(ToCounting, "tap Quick", "type Scan location = LOC-A0101", "wait", "type Scan item = 5701234500012", "wait",
                "tap Count", "tap 5", "tap Save", "wait", "tap Counted", "wait", "type Filter by item id = 1000", "tap Clear");
            // The count of 5 for item 5000 is listed at the wait after Counted. Filtering by item
            // 1000 finds nothing at s[Hub+12], and Clear brings the row back at s[Hub+13].
            const string row = "#1 Tool kit | 5 | 5000 | Counted by E1001 | S1/WH1/A-01-01";
            Assert.Contains(row, s[Hub + 11]);
            Assert.Contains("No records retrieved", s[Hub + 12]);
            Assert.Contains(row, s[Hub + 13]);
        }
    }
}
