/*
 * Drives the whole program as a user would, through Session: each test types a script of screen
 * commands and checks the text printed after chosen commands. Session.Run answers the start screen
 * at index 0 and then one printed block per typed line. Enroll and Login expand to three and four
 * lines, so the indexes count lines, not arguments. A Session's data and server folders outlive
 * each Run, so a second Run starts out enrolled and needs only a fresh Login to check what was
 * saved.
 */
using System.IO;
using Xunit;

namespace Tests.Jobs
{
    /// <summary>The shell's jobs (J5-J10, J12) as a user does them on the screen.</summary>
    [Collection("screen")]
    public class ShellJobTests
    {
        /// <summary>
        /// Each line of this string is typed as its own command, so it fills one output slot per
        /// line.
        /// </summary>
        const string Enroll = "type Enrollment key = DEMO01\ntap Enroll\nwait";
        const string Login = "type Username = demo\ntype Password = demo1234\ntap Login\nwait";

        [Fact]
        public void MenuItemsAndDesktopTilesOpenTheirPagesAndBackReturnsHome()
        {
            using var device = new Session();
            // 1-3 enroll, 4-7 login
            var s = device.Run(Enroll, Login, "menu", "tap Desktop Settings", "switch Counting", "back", "tap Counting", "back", "menu", "tap Languages", "back");
            Assert.Contains("=== Home ===", s[11]);
            Assert.Contains("Counting", s[11]);
            Assert.Contains("=== Counting ===\n[Item]\n[Location]\n[Quick]", s[12]);
            Assert.Contains("=== Home ===", s[13]);
            Assert.Contains("=== Languages ===", s[15]);
            Assert.Contains("=== Home ===", s[16]);
        }

        [Fact]
        public void DesktopSettingsPinsAndUnpinsModuleItemsForGood()
        {
            using var device = new Session();
            // Counting is switched twice and ends off, while Transactions is switched once and
            // ends on.
            device.Run(Enroll, Login, "menu", "tap Desktop Settings", "switch Counting", "switch Transactions", "switch Counting");
            // A new run on the same device with only Login typed, so the earlier choices must have
            // been stored; s[5] is the menu and s[6] the Desktop Settings list.
            var s = device.Run(Login, "menu", "tap Desktop Settings");
            Assert.Contains("-- Inventory --\n  #6 Transactions", s[5]);
            Assert.DoesNotContain("Counting", s[5]);
            Assert.Contains("  #1 Counting | off\n  #2 Transactions | on", s[6]);
        }

        [Fact]
        public void PickedLanguageChangesTheTexts()
        {
            using var device = new Session();
            // s[10] is the confirmation after tapping de, and s[13] is the menu reopened once the
            // choice took effect.
            var s = device.Run(Enroll, Login, "menu", "tap Languages", "tap de", "tap Ok", "back", "menu");
            Assert.Contains("Set language?", s[10]);
            Assert.Contains("  #2 Sprachen\n  #3 Desktop Settings\n  #4 App-Einstellungen", s[13]);
            // Run with no commands answers only the start screen, the login page; its German texts
            // show that the choice lasts past a restart.
            Assert.Contains("entry \"Benutzername\" = \"\"\nentry \"Passwort\" = \"\"\n[Gerät abmelden]\n[Anmelden]", device.Run()[0]);
        }

        [Fact]
        public void AppSettingsEditedAndSavedAreTheConfigurationAfterARestart()
        {
            using var device = new Session();
            // s[9] is the settings page before any edit, still showing 100 and WH1.
            var s = device.Run(Enroll, Login, "menu", "tap App Settings", "type InventLocationFilter = WH2", "type Search result = 50", "tap Save", "wait");
            Assert.Contains("  #1 Search result | 100\n  Inventory Settings\n  #2 InventLocationFilter | WH1", s[9]);
            // After a restart, s[6] must show the saved values rather than the earlier ones.
            s = device.Run(Login, "menu", "tap App Settings");
            Assert.Contains("  #1 Search result | 50\n  Inventory Settings\n  #2 InventLocationFilter | WH2", s[6]);
        }

        [Fact]
        public void LogsShowDetailsShareSyncAndClear()
        {
            using var device = new Session();
            // Index 9 is the log list, 10 the first entry's details, 11 Share, 13 the sync
            // question, 14 the answer Newest and 15 the list after clearing.
            var s = device.Run(Enroll, Login, "menu", "tap Logs and Sync", "tap #1", "tap Share", "back", "tap sync.png", "tap Newest", "tap clearlogs.png");
            Assert.Contains("toolbar: [queue.png] [sync.png] [clearlogs.png]\n  #1 Last User Logged In", s[9]);
            Assert.Contains("Content\nSaved the New User (demo) and his Employee Number (E1001)", s[10]);
            // Share writes the entry to shared.txt in the device's data folder, which is read here
            // straight from disk.
            Assert.Contains("Last User Logged In", File.ReadAllText(Path.Combine(device.DataDir, "shared.txt")));
            Assert.Contains("Would you like to sync everything or the newest items only?", s[13]);
            Assert.Contains("Starting DownloadDB Task for Inventory.db", s[14]);
            Assert.DoesNotContain("#1 ", s[15]);
        }

        [Fact]
        public void LogoutAfterEnrollingReturnsToLogin()
        {
            using var device = new Session();
            // s[10] is the question after the second Logout tap and s[11] the login page after
            // Yes; the Login after it ends on home at s[15].
            var s = device.Run(Enroll, Login, "menu", "tap Logout", "tap Logout", "tap Yes", Login);
            Assert.Contains("Would you like to logout?", s[10]);
            Assert.Contains("=== LoginView ===", s[11]);
            Assert.Contains("=== Home ===", s[15]);
        }

        [Fact]
        public void DashboardsFromTheCloudArePinnedAndOpen()
        {
            using var device = new Session();
            // s[11] lists the dashboards after Analyzer and a wait, both off; after both are
            // switched on and two backs, s[15] is home with their tiles.
            var s = device.Run(Enroll, Login, "menu", "tap Desktop Settings", "tap Analyzer", "wait", "switch Stock value", "switch Counting progress", "back", "back");
            Assert.Contains("  #1 Stock value | off\n  #2 Counting progress | off", s[11]);
            Assert.Contains("Stock value\n[]\n[img chart_barBig.png]\nCounting progress", s[15]);
            // Tapping a tile opens its web view (indexes 5 and 7) and back returns home (6);
            // tapping the first tile again at 9 opens the same address.
            s = device.Run(Login, "tap Stock value", "back", "tap Counting progress", "back", "tap Stock value");
            Assert.Contains("web https://dashboards.example/Dashboard/Fullscreen/Stock value/stock-value", s[5]);
            Assert.Contains("=== Home ===", s[6]);
            Assert.Contains("web https://dashboards.example/Dashboard/Fullscreen/Counting progress/counting-progress", s[7]);
            Assert.Contains("web https://dashboards.example/Dashboard/Fullscreen/Stock value/stock-value", s[9]);
        }
    }
}
