/*
 * Runs the program's first-start jobs as scripts: enrollment, login, the menu, unenrollment and
 * the device status sent to the server. A Session keeps its stored state between Run calls, so
 * each later Run starts where the stored enrollment and login leave it. device.Run() with no
 * commands returns the start page at [0]. Screens are indexed from s[0], the page before the first
 * command, then one per command and a final one.
 */
using System.IO;
using System.Linq;
using Model.Types;
using SQLite;
using Xunit;

namespace Tests.Jobs
{
    /// <summary>The jobs as a user does them: scripted sessions of the real program; each answer is the screen after a command.</summary>
    [Collection("screen")]
    public class JobTests
    {
        /// <summary>
        /// These are three commands, so enrolling ends at the screen after the wait.
        /// </summary>
        const string Enroll = "type Enrollment key = DEMO01\ntap Enroll\nwait";
        /// <summary>
        /// These are four commands, ending with the wait after tapping Login.
        /// </summary>
        const string Login = "type Username = demo\ntype Password = demo1234\ntap Login\nwait";

        [Fact]
        public void NewDeviceShowsTheEnrollmentPageAndTakesInput()
        {
            using var device = new Session();
            // Tapping Enroll with an empty key shows the warning at s[1], and back clears it at
            // s[2]. s[4] is the final screen, where the session has quit.
            var s = device.Run("tap Enroll", "back", "type Enrollment key = AB12");
            Assert.Contains("=== Enrollment ===", s[0]);
            Assert.Contains("Don't leave the field empty!", s[1]);
            Assert.DoesNotContain("!!", s[2]);
            Assert.Contains("entry \"Enrollment key\" = \"AB12\"", s[3]);
            Assert.EndsWith("(quit)", s[4].Trim());
        }

        [Fact]
        public void EnrollRefusesAnUnknownKeyAndKeepsAKnownOne()
        {
            using var device = new Session();
            // s[3] follows the first wait and s[6] the wait of the second try. s[7] follows
            // dismissing that refusal, and s[10] the wait at the end of Enroll.
            var s = device.Run("type Enrollment key = NOPE01", "tap Enroll", "wait", "tap OK", "tap Enroll", "wait", "tap OK", Enroll);
            Assert.Contains("Failed to enroll", s[3]);
            Assert.Contains("=== Enrollment ===", s[3]);
            // A second try shows its refusal once.
            Assert.Contains("Failed to enroll", s[6]);
            Assert.DoesNotContain("!!", s[7]);
            Assert.Contains("=== LoginView ===", s[10]);
            // A new session opens at login, so the accepted key was stored.
            Assert.Contains("=== LoginView ===", device.Run()[0]);
        }

        [Fact]
        public void EnrollOfflineWithTheStoredKeyKeepsTheEnrollment()
        {
            using var device = new Session();
            // The server's configuration asks for enrollment at every start.
            var data = device.Env["SERVERS_DATA_DIR"] = Directory.CreateDirectory(Path.Combine(device.StateDir, "data")).FullName;
            // Copies the servers' data files into the session's own folder, so the configuration
            // edit below touches only this test.
            foreach (var file in Directory.GetFiles(StandIn.Servers.ServerHost.DataDir)) File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
            var config = Path.Combine(data, "applicationconfiguration.xml");
            // Inserts a Boolean setting named Ask for enrollment with the value true, right after
            // the opening Settings tag.
            File.WriteAllText(config, File.ReadAllText(config).Replace("\n  <Settings>\n", "\n  <Settings>\n<ConfigurationSettingInfo i:type=\"BooleanConfigurationSettingInfo\">" +
                "<AllowOverrideOnClient>false</AllowOverrideOnClient><ForceOverrideOnClient>false</ForceOverrideOnClient><Name>Ask for enrollment</Name><Type>Boolean</Type><Value>true</Value></ConfigurationSettingInfo>"));
            device.Run(Enroll, Login);
            device.Env["DEVICE_INTERNET"] = "127.0.0.1:1"; // offline
            // Offline, the device shows Enrollment again at s[0], and the stored key still leads
            // to Home at s[7], the wait after Login.
            var s = device.Run(Enroll, Login);
            Assert.Contains("=== Enrollment ===", s[0]);
            Assert.Contains("=== Home ===", s[7]);
        }

        [Fact]
        public void LoginRefusesAWrongPasswordAndOpensHomeWithTheMenu()
        {
            using var device = new Session();
            device.Run(Enroll);
            // s[4] follows the wait after the wrong password, s[9] the wait after the second Login
            // and s[10] the open menu.
            var s = device.Run("type Username = demo", "type Password = wrong", "tap Login", "wait", "tap Ok", Login, "menu");
            Assert.Contains("Login failed", s[4]);
            Assert.Contains("=== LoginView ===", s[4]);
            Assert.Contains("=== Home ===", s[9]);
            // The employee number from the login is stored as a preference in the device's private
            // database.
            using (var db = new SQLiteConnection(Path.Combine(device.DataDir, "files", "privatedb.db")))
                Assert.Equal("E1001", db.Find<Preference>(SettingsKey.EmployeeNumber).PrefValue);
            // The fixed menu items (IFixedMenuItem pages) in their MenuIndex order.
            Assert.Contains("Demo User\n-- Start --\n  #1 Logs and Sync\n  #2 Languages\n  #3 Desktop Settings\n  #4 App Settings\n  #5 Logout", s[10]);
        }

        [Fact]
        public void UnenrollReturnsToEnrollmentForGood()
        {
            using var device = new Session();
            device.Run(Enroll);
            // s[2] follows the wait after Unenroll, and the next session starts at Enrollment
            // again.
            Assert.Contains("=== Enrollment ===", device.Run("tap Unenroll", "wait")[2]);
            Assert.Contains("=== Enrollment ===", device.Run()[0]);
        }

        [Fact]
        public void SignedInDeviceSendsItsStatusAndAppInfoToTheServer()
        {
            using var device = new Session();
            // The two-second wait after login lets the status and app info files reach the server.
            device.Run(Enroll, Login, "wait 2");
            var files = Directory.GetFiles(Path.Combine(device.StateDir, "devices"), "*.json", SearchOption.AllDirectories);
            Assert.Equal(new[] { "app.json", "status.json" }, files.Select(Path.GetFileName).OrderBy(f => f));
            var app = File.ReadAllText(files.First(f => f.EndsWith("app.json")));
            Assert.Contains("\"EmployeeId\": \"E1001\"", app);
            // The personal database entry needs a date and a size whose first digit is not zero.
            Assert.Matches("\"FileName\": \"PersonalDB_E1001.db\",\\s+\"FileDate\": \"[^\"]+\",\\s+\"FileSize\": [1-9]", app);
            Assert.Contains("\"FileName\": \"Inventory.db\"", app);
            // A second user logs in on the same device, and the same app.json file is rewritten
            // with that user's database name.
            device.Run("type Username = anna\ntype Password = anna5678\ntap Login\nwait", "wait 2");
            Assert.Contains("\"FileName\": \"PersonalDB_E1002.db\"", File.ReadAllText(files.First(f => f.EndsWith("app.json"))));
        }
    }
}
