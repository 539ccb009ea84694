/*
 * Loads per-user dashboard definitions from a meta file in the app's Dashboards folder into the
 * shared analyzer view model, and refreshes that file from Azure blob storage.
 * DownloadDashboardsTask runs the download on a worker thread. AzureViewModel writes the blob into
 * the same folder under the name LoadDashboards reads, and the download then reloads it. Both
 * paths first check the logged-in user and the folder through EnsureRequirements. Failures are
 * reported by returning an Exception, not by throwing it.
 */
using Autofac;
using Shell.Droid.Helpers;
using Shell.PCL.Components;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AndroidTools.Helpers;
using SOLRIFEN;
using SOLRIFEN.Model;
using Model;
using System.Security.Cryptography;


namespace Shell.Droid.PlatformVM
{
    public class AnalyzerDroid : Model.Interfaces.IAnalyzerViewModel
    {
        /// <summary>
        /// Resolved from the container when this object is created; its Dashboards list is what
        /// LoadDashboards replaces.
        /// </summary>
        private Model.ViewModels.AnalyzerViewModel vm = ComponentsContainer.Context.Resolve<Model.ViewModels.AnalyzerViewModel>();
        private readonly AzureViewModel _azrVm = new AzureViewModel();

        private static readonly string DashFolder = Path.Combine(iUtil.DocumentsPath, "Dashboards");
        private static readonly string DashName = "dashboards.meta";
        /// <summary>
        /// The download saves the blob under its last URI segment, which is also dashboards.meta,
        /// so the downloaded file lands at exactly this path.
        /// </summary>
        private static readonly string DashPath = Path.Combine(DashFolder, DashName);

        public Exception LoadDashboards()
        {
            var w = Stopwatch.StartNew();

            var err = EnsureRequirements();

            if (err != null)
                return err;

            try
            {
                if (!File.Exists(DashPath))
                    return new FileNotFoundException("Dashboard meta file is not found");

                Model.Types.Metainformation dataObj;

                using (var r = new FileStream(DashPath, FileMode.Open))
                    dataObj = iUtil.Deserialize<Model.Types.Metainformation>(r);

                // The list is cleared before the user check, so a missing or mismatched
                // EmployeeInfo leaves it empty rather than holding the previous dashboards.
                vm.Dashboards.Clear();

                // ensure EmployeeInfo exists and is for this user
                var empObj = ((Model.Types.EmployeeInfo)(dataObj.Items.FirstOrDefault(i => i is Model.Types.EmployeeInfo)));

                if (empObj == null)
                    return new Exception("EmployeeInfo is not found in dashboards file");

                // After this check only DashboardInfo items whose orientation equals
                // SupportedOrientation are kept, so that property must be set before loading.
                if (empObj.Username != Solrifen.LoggedInUser.UserName)
                    return new Exception("LoggedIn User and User in dashboards file do not match");

                // Add dashboards from file to the list
                vm.Dashboards.AddRange(dataObj.Items.OfType<Model.Types.DashboardInfo>());

                // remove dashboards made for other orientations
                vm.Dashboards.Where(l => l.DashboardOrientation != SupportedOrientation).ToList().All(a => vm.Dashboards.Remove(a));
            }
            catch (Exception e)
            {
                Solrifen.Log(
                    "Failed to load dashboards file",
                    e,
                    w.Elapsed,
                    SOLRIFEN.Model.Enums.DeviceLogLevel.Critical,
                    nameof(LoadDashboards));

                return e;
            }

            return null;
        }

        private Exception EnsureRequirements(bool checkStorage = false)
        {
            if (Solrifen.LoggedInUser == null)
                return new Exception("Solrifen.LoggedInUser is null");

            // Creating the folder first lets a first run pass the existence check below even
            // before any file has been downloaded.
            EnsureDashboardFolder();

            if (!Directory.Exists(DashFolder))
                return new DirectoryNotFoundException("Dashboard directory is not found.");

            // Storage details are only needed to build the blob address, so loading from disk
            // skips them.
            if (!checkStorage)
                return null;

            // only check storage if we need to
            if (string.IsNullOrWhiteSpace(Solrifen.LoginResult?.EnrollmentSetup?.StorageAccount.Key) || string.IsNullOrWhiteSpace(Solrifen.LoginResult?.EnrollmentSetup?.StorageAccount.Name))
                return new Exception("Error in Azure storage info");

            return null;
        }

        public Task<Exception> DownloadDashboardsTask(bool ignoreDate)
        {
            // Runs on a thread-pool thread because the download blocks on the result of the blob
            // transfer.
            return Task.Run(() => DownloadDashboardsMetaFile(ignoreDate));
        }

        private Exception DownloadDashboardsMetaFile(bool ignoreDate)
        {
            var w = Stopwatch.StartNew();

            var err = EnsureRequirements(true);

            if (err != null)
                return err;

            try
            {
                // For an account named acct and user u1, this addresses dashboards.meta under the
                // u1 folder of the dashboards container at acct's blob endpoint.
                var ep = new Uri("https://"
                    + Solrifen.LoginResult.EnrollmentSetup.StorageAccount.Name
                    + ".blob.core.windows.net/dashboards/" + Solrifen.LoggedInUser.UserName + "/dashboards.meta");

                var dtask = _azrVm.DownloadBlob(ep, DashFolder);

                // DownloadBlob returns null both after a successful download and when the blob is
                // absent from the cloud; in the latter case the load below reads whatever file is
                // already on disk.
                if (dtask.Result != null) // download error
                    return dtask.Result;

                // load whatever was in the file; a file that cannot be loaded is the download's error
                if ((err = LoadDashboards()) != null)
                    return err;
            }
            catch (Exception e)
            {
                Solrifen.Log(
                    "Failed to download dashboards file",
                    e,
                    w.Elapsed,
                    SOLRIFEN.Model.Enums.DeviceLogLevel.Critical,
                    nameof(DownloadDashboardsMetaFile));

                return e;
            }

            return null;
        }

        public List<SOLRIFEN.Model.Interafces.IDeviceDbFile> GetDirectoryInfo()
        {
            // Lists every .db file under the documents folder and all its subfolders, with name,
            // size and creation time.
            return new DirectoryInfo(iUtil.DocumentsPath).GetFiles("*.db", SearchOption.AllDirectories)
                .Select(i => new DeviceDbInfo(i.Name, (int)i.Length, i.CreationTime)).Cast<SOLRIFEN.Model.Interafces.IDeviceDbFile>().ToList();
        }

        private void EnsureDashboardFolder()
        {
            if (!Directory.Exists(DashFolder))
                Directory.CreateDirectory(DashFolder);
        }

        public string DashboardsServerUrl => Solrifen.LoginResult?.EnrollmentSetup?.DashboardServerAddress;

        public Model.Types.DashboardOrientation SupportedOrientation { get; set; }
    }
}
