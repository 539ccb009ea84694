/*
 * Checks the shell's plumbing on a signed-in device. It covers that the view model manager opens a
 * view model's page and initialises it before binding, that module menu items follow the
 * configured features, that the start grid lays out its cells once, and that the platform SQLite
 * and GPS classes behave. OpenNumberEditor and TopPage are also used by the count tests. Both read
 * Application.Current, so each test sets a fresh Application before navigating. Navigation work
 * lands on the UI queue and shows up only after MainThreadQueue.RunPending.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Autofac;
using Model.Interfaces;
using Model.Types.AppConfig;
using PortableTools.MVVMHelpers.Services.Impl;
using Shell.Droid.PlatformVM;
using Shell.PCL.Components;
using SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations;
using SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XF.QuickCount.ViewModels.Common;
using XF.QuickCount.Views.Common;
using Xunit;

namespace Tests.Shell
{
    [Collection("device")]
    public class NavigationTests
    {
        public NavigationTests() => TestDevice.SignedIn();

        /// <summary>Pushes the number editor through the app's view model manager; answers its view model.</summary>
        public static NumberEditorViewModel OpenNumberEditor(params object[] args)
        {
            // A NavigationPage root is needed because TopPage casts MainPage to one; a fresh
            // Application also keeps pages from earlier tests off the stack.
            Application.Current = new Application { MainPage = new NavigationPage(new ContentPage()) };
            ComponentsContainer.Context.Resolve<ViewModelManagerDefault>().PushNav<NumberEditorViewModel>(args);
            // Runs the queued push; without it the top page would still be the empty root.
            MainThreadQueue.RunPending();
            // The pushed view's binding context is the view model the manager created, returned so
            // callers can drive its commands.
            return (NumberEditorViewModel)Assert.IsType<NumberEditorView>(TopPage()).BindingContext;
        }

        /// <summary>
        /// Throws if MainPage is not a NavigationPage.
        /// </summary>
        public static Page TopPage() => ((NavigationPage)Application.Current.MainPage).CurrentPage;

        /// <summary>
        /// Walks the logical children depth-first, each element before its children, so every
        /// control on a page can be searched.
        /// </summary>
        static IEnumerable<Element> All(Element e) => ((IElementController)e).LogicalChildren.SelectMany(All).Prepend(e);

        [Fact]
        public void ViewModelOpensItsViewElseItsPageAndIsInitialisedBeforeBinding()
        {
            // No MainPage is set here, so NavigateToDestructive must set one, and TopPage's cast
            // shows it is a NavigationPage.
            Application.Current = new Application();
            ComponentsContainer.Context.Resolve<ViewModelManagerDefault>().NavigateToDestructive<global::Shell.PCL.ViewModels.EnrollmentViewModel>();
            MainThreadQueue.RunPending();
            Assert.IsType<global::Shell.PCL.Pages.EnrollmentPage>(TopPage());

            // Eight arguments in the editor's order; the second is the placeholder text.
            var editor = OpenNumberEditor("", "Counted quantity", null, null, null, null, null, null);
            Assert.Equal("Counted quantity", editor.PlaceholderText);
            // The keys' command is made in Init with no change notice: bound only if Init came first.
            Assert.Same(editor.EntryChangedCommand, All(TopPage()).OfType<Button>().First(b => b.Text == "1").Command);
        }

        [Fact]
        public async Task ModuleMenuItemsAreTheConfiguredFeaturesInTitleOrder()
        {
            var menu = ComponentsContainer.Context.Resolve<IMenuImplementation>();
            // Features given as Transactions, Counting come back as Counting, Transactions, so the
            // menu is sorted by title, not by configuration order; reloading after a change drops
            // the removed feature.
            AppConfig.CurrentAppConfiguration = Features("Transactions", "Counting");
            Assert.Equal(new[] { "Counting", "Transactions" }, (await menu.LoadMenuItems()).Select(i => i.MenuTitle));
            AppConfig.CurrentAppConfiguration = Features("Transactions");
            Assert.Equal(new[] { "Transactions" }, (await menu.LoadMenuItems()).Select(i => i.MenuTitle));
            // The server's zipped configuration is unpacked, read and applied.
            var zip = new MemoryStream();
            // Disposing the gzip stream flushes it and closes zip as well; ToArray still works on
            // a closed MemoryStream.
            using (var gz = new GZipStream(zip, CompressionMode.Compress))
                new DataContractSerializer(typeof(ApplicationConfigurationInfo)).WriteObject(gz, Features("Counting"));
            // Once GetAppConfig has unpacked and applied these bytes, the menu shows only
            // Counting.
            await ComponentsContainer.Context.Resolve<IAppConfigService>().GetAppConfig(zip.ToArray());
            Assert.Equal(new[] { "Counting" }, (await menu.LoadMenuItems()).Select(i => i.MenuTitle));
        }

        [Fact]
        public void StartGridPutsTheCellsOfItsRowsOnItsLayoutOnce()
        {
            // With 3 per row, 4 cells make a full row of 3 and a row of 1, and each cell is put on
            // the absolute layout exactly once.
            var grid = new global::Shell.PCL.Pages.CustomItems.StartGridView(3);
            for (int i = 0; i < 4; i++) grid.Add(new global::Shell.PCL.Pages.CustomItems.StartViewCell());
            grid.AddSubviews();
            Assert.Equal(new[] { 3, 1 }, grid.Rows.Select(r => r.Count));
            Assert.Equal(4, grid.ItemsAbsoluteLayout.Children.Count);
        }

        [Fact]
        public void PlatformSqliteClosesTheConnectionsItOpenedAndGpsUpdatesNeedNoHandler()
        {
            var sqlite = new SQLite_Android();
            var path = Path.Combine(TestDevice.DataDir, "closed.db");
            // Two connections are opened with CloseConnection between them. Both handles end null,
            // so each opened connection gets closed, the second when the database is deleted.
            var first = sqlite.GetConnection(path);
            sqlite.CloseConnection();
            var second = sqlite.GetConnection(path);
            sqlite.DeleteDatabase(path);
            Assert.Null(first.Handle);
            Assert.Null(second.Handle);
            Assert.False(File.Exists(path));
            // No handler is subscribed, and the test passes if this raises nothing.
            new DistanceLocationManager().LocationUpadted(new Xamarin.Essentials.Location { Latitude = 55.7, Longitude = 9.5 });
        }

        // As the server sends it: every settings list present.
        static ApplicationConfigurationInfo Features(params string[] names) => new ApplicationConfigurationInfo
        {
            Settings = new List<ConfigurationSettingInfo>(), ThemeSettings = new List<ConfigurationSettingInfo>(),
            Modules = new List<ModuleConfigurationInfo>
            {
                new ModuleConfigurationInfo
                {
                    // Every settings list is set, as in the server's payload, so code that reads
                    // them meets no null list.
                    Name = "Inventory", Settings = new List<ConfigurationSettingInfo>(), ThemeSettings = new List<ConfigurationSettingInfo>(),
                    Features = names.Select(n => new FeatureConfigurationInfo { Name = n, Settings = new List<ConfigurationSettingInfo>(), ThemeSettings = new List<ConfigurationSettingInfo>() }).ToList()
                }
            }
        };
    }
}
