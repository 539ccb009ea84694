/*
 * Static helpers and shared session state for the app. They hold the signed-in employee,
 * enrollment and application configuration, build file paths under a per-enrollment documents
 * folder, filter typed text, and track whether the device is online. They also pull database files
 * from blob storage and swap them in for the local copies, read geocoding XML, compute distances
 * and play sounds. Most members resolve their services from
 * Shell.PCL.Components.ComponentsContainer.Context on each call. EnrollmentId must be set before
 * anything that touches DocumentsPath, and ResolveOnlineStatus must run before IsOnline can report
 * true.
 */
using Acr.UserDialogs;
using Autofac;
using SOLRIFEN;
using SOLRIFEN.Model;
using SOLRIFEN.Model.DeviceManagementService;
using SOLRIFEN.Model.Enums;
using SOLRIFEN.Model.SharedTypes.Enrollment;
using SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations;
using Xamarin.Forms;
using Newtonsoft.Json;
using PortableTools.Interfaces;
using System;
using System.Collections;
using Model.Databases;
using Model.Types;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Model.Se;
using Xamarin.Essentials;
using Plugin.Connectivity;
using System.IO;
using AppDomain.Abstractions;
using Model.ViewModels;
using System.IO.Compression;
using Model.Types.AppConfig;
using Model.Interfaces;
using Model.Helpers;
using SQLite;
using Plugin.SimpleAudioPlayer;
using System.Collections.Generic;

namespace Model.Tools
{
    public static class Tool
    {
        /// <summary>
        /// Resolved once during type initialization, so the container must be built before any Tool
        /// member is first used; a resolve failure here surfaces as a TypeInitializationException
        /// on that first use.
        /// </summary>
        private static readonly IFileHelper _fileHelper = Shell.PCL.Components.ComponentsContainer.Context.Resolve<IFileHelper>();

        public static string EmployeeNumber { get; set; }
        /// <summary>
        /// Feeds DocumentsPath, which passes it to Path.Combine, so every path helper throws
        /// ArgumentNullException while this is still null.
        /// </summary>
        public static string EnrollmentId { get; set; }
        public static string UserName { get; set; }

        private static ApplicationConfigurationInfo _appConfiguration;
        /// <summary>
        /// The setter copies the value into AppConfig.CurrentAppConfiguration, so assigning through
        /// this property keeps both in step; writing _appConfiguration directly would leave the
        /// other one stale.
        /// </summary>
        public static ApplicationConfigurationInfo AppConfiguration { get => _appConfiguration; set { _appConfiguration = value; AppConfig.CurrentAppConfiguration = value; } }

        /// <summary>
        /// Creates the folder under DocumentsPath on first use and returns its path joined with
        /// '/'; e.g. "Temp" gives "&lt;DocumentsPath&gt;/Temp". DocumentsPath is re-evaluated on
        /// each call.
        /// </summary>
        public static string GetFolder(string folder)
        {
            var fileService = Shell.PCL.Components.ComponentsContainer.Context.Resolve<IDirectoryWrapper>();

            if (!fileService.Exists(DocumentsPath + "/" + folder))
            {
                fileService.CreateDirectory(DocumentsPath + "/" + folder);
            }

            return DocumentsPath + "/" + folder;
        }

        /// <summary>
        /// Same existence check and creation as GetFolder, without returning the path.
        /// </summary>
        public static void CreateFolder(string folder)
        {
            var fileService = Shell.PCL.Components.ComponentsContainer.Context.Resolve<IDirectoryWrapper>();

            if (!fileService.Exists($"{DocumentsPath}/{folder}"))
            {
                fileService.CreateDirectory($"{DocumentsPath}/{folder}");
            }
        }

        /// <summary>
        /// Built for per-keystroke filtering: only the last character is tested, so a non-digit
        /// earlier in the text survives. A length of 0 means no cap. A null text throws at
        /// ToCharArray.
        /// </summary>
        public static string AllowOnlyDigits(string text, int length, bool allowDouble, bool deleteZeroFromStart = false)
        {
            var newText = text;
            var c = text.ToCharArray();
            // Taken from the text before leading zeros are stripped. E.g. "00a" with
            // deleteZeroFromStart becomes "a", cLast is 'a', and the result is "".
            var cLast = c.Length > 0 ? c[c.Length - 1] : default(char);

            if (deleteZeroFromStart)
                newText = RemoveBeginningZero(newText);

            if (!allowDouble)
            {
                if (newText.Length > 0 && !char.IsDigit(cLast))
                {
                    newText = newText.Substring(0, newText.Length - 1);
                }
            }
            else
            {
                // char.IsPunctuation accepts any Unicode punctuation, such as '.', ',' or '-', so
                // decimal separators pass here and so do some other marks.
                if (newText.Length > 0 && !char.IsDigit(cLast) && !char.IsPunctuation(cLast))
                {
                    newText = newText.Substring(0, newText.Length - 1);
                }
            }

            // E.g. length 3 turns "12345" into "123".
            if (length != 0 && newText.Length > length)
            {
                newText = newText.Substring(0, length);
            }

            return newText;
        }

        /// <summary>
        /// Strips one zero per call and recurses while the text still starts with '0': "007" gives
        /// "07" and then "7", and "000" ends as "". The recursion depth equals the number of
        /// leading zeros.
        /// </summary>
        private static string RemoveBeginningZero(string text)
        {
            if (text.StartsWith("0"))
            {
                text = text.Substring(1);
            }

            if (text.StartsWith("0"))
                return RemoveBeginningZero(text);

            return text;
        }

        /// <summary>
        /// char.ToUpper uses the current culture. A one-character string is uppercased whole, an
        /// empty one comes back empty, and null comes back as null.
        /// </summary>
        public static string FirstLetterToUpper(this string str)
        {
            if (str == null)
                return null;

            if (str.Length > 1)
                return char.ToUpper(str[0]) + str.Substring(1);

            return str.ToUpper();
        }

        public static bool ForcedOffline { get; set; } = false;
        /// <summary>
        /// Starts false and only changes in ResolveOnlineStatus, so IsOnline reports offline until
        /// that has run.
        /// </summary>
        private static bool OnlineStatus { get; set; } = false;
        /// <summary>
        /// ForcedOffline wins only when includeForced is true. Passing false returns the status
        /// from the last ResolveOnlineStatus call.
        /// </summary>
        public static bool IsOnline(bool includeForced = true)
        {
            if (includeForced && ForcedOffline)
                return false;

            return OnlineStatus;
        }

        /// <summary>
        /// Checks the local network first and probes a remote host (port 80, 5000 ms timeout) only
        /// when a connection exists. On an exception it logs a warning and returns false, but
        /// OnlineStatus keeps its previous value.
        /// </summary>
        public static async Task<bool> ResolveOnlineStatus()
        {
            try
            {
                var connectivityStatus = CrossConnectivity.Current.IsConnected;

                if (!connectivityStatus)
                {
                    OnlineStatus = connectivityStatus;
                    return connectivityStatus;
                }
                OnlineStatus = await CrossConnectivity.Current.IsRemoteReachable("google.com", 80, 5000);
                return OnlineStatus;
            }
            catch (Exception ex)
            {
                Solrifen.Log("Device is Offline", ex, TimeSpan.Zero, DeviceLogLevel.Warning);
                return false;
            }
        }

        /// <summary>
        /// A null or empty host throws ArgumentNullException.
        /// </summary>
        public static async Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000)
        {
            if (String.IsNullOrEmpty(host))
                throw new ArgumentNullException("host");

            host = host.Replace("http://www.", string.Empty)
                       .Replace("http://", string.Empty)
                       .Replace("https://www.", string.Empty)
                       .Replace("https://", string.Empty);

            return await Task.Run(() =>
            {
                try
                {
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }

        public static void WriteExceptionMessagesToOutputBox(this Exception e)
        {
        }

        /// <summary>
        /// Each read goes through GetFolder, so the Temp folder is created if it is missing.
        /// </summary>
        public static string TempFolder => GetFolder("Temp");

        /// <summary>
        /// Failures are returned, not thrown. The result is null both after a swap and when nothing
        /// needed downloading. DBDownloaded receives true only after a swap, false on failure, and
        /// is not invoked when the local copy is current.
        /// </summary>
        public static async Task<Exception> DownloadDB<T>(bool ignoreDate, string dbFileName, string bundleId, bool userFile, SettingsKey settingsKeyForURL, SynchronizeService.FinishedDelegate DBDownloaded = null)
        {
            try
            {
                Solrifen.Log("Starting DownloadDB Task for " + dbFileName, "Starting DownloadDB Task for " + dbFileName);

                var storageAccountName = Solrifen.LoginResult?.EnrollmentSetup?.StorageAccount?.Name;
                // A missing storage account throws into the catch below, so the caller gets this
                // exception back.
                if (storageAccountName.IsNullOrWhiteSpace())
                {
                    Solrifen.Log("DownloadDB Task for " + dbFileName + " Failed", "Failed to Retrieve Azure Storage Account");
                    throw new Exception("No storage account found");
                }

                // Looks up the Preference row keyed by settingsKeyForURL in PrivateDB, then finds
                // the logged-in application that has a service with that URL. Its Company is
                // appended to bundleId; e.g. "bundle" with Company "X" becomes "bundle/X".
                var urlPref = await Shell.PCL.Components.ComponentsContainer.Context.Resolve<PrivateDB>().GetAsyncConnection().Table<Preference>().Where(i => i.PrefName == settingsKeyForURL).FirstOrDefaultAsync();
                var currentServiceUrl = urlPref == null ? null : Solrifen.LoginResult?.ServerInfo?.Applications?.FirstOrDefault(i => i.Services.Any(s => s.ServiceUrl == urlPref.PrefValue));
                if (currentServiceUrl != null && !currentServiceUrl.Company.IsNullOrWhiteSpace())
                    bundleId += $"/{currentServiceUrl.Company}";

                var zippedFileName = dbFileName + ".zip";
                // For user files the URL also carries Util.EmployeeNumber, so each employee has
                // their own blob.
                var sourceFileUrl = userFile ? Util.GetAzureStorageFileUrl(storageAccountName, bundleId, Util.EmployeeNumber, dbFileName) : Util.GetAzureStorageFileUrl(storageAccountName, bundleId, dbFileName);
                var sourceZippedFileUrl = userFile ? Util.GetAzureStorageFileUrl(storageAccountName, bundleId, Util.EmployeeNumber, zippedFileName) : Util.GetAzureStorageFileUrl(storageAccountName, bundleId, zippedFileName);

                Uri dURL = null;
                var normalDBUri = new Uri(sourceFileUrl);
                var zippedUri = new Uri(sourceZippedFileUrl);

                var worker = Shell.PCL.Components.ComponentsContainer.Context.Resolve<AzureWorker>();
                var zip = false;

                // The zipped blob is preferred; the plain .db blob is used only when no zip
                // exists.
                if (await worker.BlobExists(zippedUri))
                {
                    Solrifen.Log("Found zip db on Blob", "DownloadDB Task for " + dbFileName);
                    dURL = zippedUri;
                    zip = true;
                }
                else
                {
                    Solrifen.Log("Searching with normal db Extension (No Zip Found)", "DownloadDB Task for " + dbFileName);
                    dURL = normalDBUri;
                }
                var db = Shell.PCL.Components.ComponentsContainer.Context.Resolve<T>();
                // The local file whose age is checked is built from the resolved database's own
                // DBFileName, or from null when T is not a BaseDB.
                var path = $"{GetDBFilePath(((db as BaseDB)?.DBFileName), userFile)}";
                var fileWrapper = Shell.PCL.Components.ComponentsContainer.Context.Resolve<IFileWrapper>();
                var fileDate = DateTime.MinValue;
                // fInfo.Name is the key under which the last download time is stored by
                // UpdateFileDate and read by GetFileUpdatedDate.
                var fInfo = Shell.PCL.Components.ComponentsContainer.Context.Resolve<IFileInfoWrapper>(new NamedParameter("fileName", path));
                string tExt = zip ? "zip" : "db";
                // A new GUID per call keeps concurrent downloads from sharing a temp file, e.g.
                // "<Temp>/<guid>.zip".
                var tPath = Path.Combine(TempFolder, $"{Guid.NewGuid()}.{tExt}");

                if (fileWrapper.Exists(path))
                {
                    // The date comes from a stored preference, not from the file system, so a file
                    // copied in by other means counts as never downloaded.
                    fileDate = await GetFileUpdatedDate(fInfo.Name);
                }

                // Downloads when the blob's date is later than the recorded local date, or when no
                // date is recorded, because DateTime.MinValue forces it.
                var blobChanged = await worker.GetBlobInfo(dURL) > fileDate || fileDate == DateTime.MinValue;
                if (blobChanged)
                    Solrifen.Log("DB on Blob is Newer than Local. NEW DB will be Downloaded", "DownloadDB Task for " + dbFileName);
                else
                    Solrifen.Log("DB on Blob is Not Newer than Local. NO DB will be Downloaded", "DownloadDB Task for " + dbFileName);

                if (ignoreDate || blobChanged)
                {
                    var downloadError = await worker.DownloadBlob(dURL, tPath, false);
                    if (downloadError != null)
                    {
                        Solrifen.Log("Error while Downloading Blob DB", "DownloadDB Task for " + dbFileName + "\n " + downloadError.ToString());
                        throw downloadError;
                    }
                    Solrifen.Log("Blob DB Downloaded Successfully", "DownloadDB Task for " + dbFileName);

                    if (zip)
                    {
                        Solrifen.Log("UnZipping Blob DB", "DownloadDB Task for " + dbFileName);
                        // Example: Temp/<guid>.zip is unzipped to Temp/<guid>.db, which then
                        // becomes the file copied into place. Unzipped before the live file is
                        // touched, so a failure here leaves it open and in place.
                        GZUnZip(tPath, tPath.Replace(".zip", ".db"));
                        fileWrapper.Delete(tPath);
                        tPath = tPath.Replace(".zip", ".db");
                    }

                    // Closed through the database, so its next use opens a connection again even
                    // when the swap below fails.
                    (db as BaseDB)?.CloseConnection();
                    // The instance is released and a collection forced before the live file is
                    // deleted; a fresh instance is resolved after the copy.
                    db = default(T);
                    GC.Collect();

                    // E.g. employee "123" and "x.db" with userFile give
                    // "<DocumentsPath>/123_x.db"; without userFile it is "<DocumentsPath>/x.db".
                    var dbPath = GetDBFilePath(dbFileName, userFile);
                    fileWrapper.Delete(dbPath);

                    Solrifen.Log("Replacing UpPacked Blob DB with Local DB", "DownloadDB Task for " + dbFileName);
                    _fileHelper.Copy(tPath, dbPath);

                    // Resolved again and reconnected so that later database calls open the newly
                    // copied file.
                    db = Shell.PCL.Components.ComponentsContainer.Context.Resolve<T>();
                    (db as BaseDB)?.CreateConnection();

                    fileWrapper.Delete(tPath);

                    Solrifen.Log($"SUCCESS: {dbFileName} synchronized from cloud", string.Empty, TimeSpan.Zero, DeviceLogLevel.Success);
                    // Recording the current time means the next call skips the download until the
                    // blob's date passes it.
                    await UpdateFileDate(fInfo.Name);

                    DBDownloaded?.Invoke(true);
                }

                return null;
            }
            catch (Exception ex)
            {
                Solrifen.Log("FAILED: " + dbFileName + " synchronized from cloud", ex, TimeSpan.Zero, DeviceLogLevel.Error);

                DBDownloaded?.Invoke(false);

                return ex;
            }
        }

        /// <summary>
        /// Works like DownloadDB, but the plain blob URL is always downloaded and its content is
        /// treated as gzip. Download progress goes to progressChanged when one is given. After the
        /// swap, Temp keeps the compressed copy and its size, time and name are published in the
        /// InventoryDBZipped properties. On failure the user also sees a snackbar.
        /// </summary>
        public async static Task<Exception> DownloadInventoryDB<T>(bool ignoreDate, string dbFileName, string bundleId, bool userFile, SynchronizeService.FinishedDelegate DBDownloaded = null, Action<double> progressChanged = null)
        {
            // Declared outside the try so the catch can choose its message; it becomes true only
            // once a local file has been found.
            bool oldDBExists = false;
            try
            {
                Solrifen.Log("Starting DownloadDB Task for " + dbFileName, "Starting DownloadDB Task for " + dbFileName);

                var storageAccountName = Solrifen.LoginResult?.EnrollmentSetup?.StorageAccount?.Name;
                if (storageAccountName.IsNullOrWhiteSpace())
                {
                    Solrifen.Log("DownloadDB Task for " + dbFileName + " Failed", "Failed to Retrieve Azure Storage Account");
                    throw new Exception("No storage account found");
                }

                var zippedFileName = dbFileName + ".zip";
                var sourceFileUrl = userFile ? Util.GetAzureStorageFileUrl(storageAccountName, bundleId, Util.EmployeeNumber, dbFileName) : Util.GetAzureStorageFileUrl(storageAccountName, bundleId, dbFileName);
                var sourceZippedFileUrl = userFile ? Util.GetAzureStorageFileUrl(storageAccountName, bundleId, Util.EmployeeNumber, zippedFileName) : Util.GetAzureStorageFileUrl(storageAccountName, bundleId, zippedFileName);

                var normalDBUri = new Uri(sourceFileUrl);
                var zippedUri = new Uri(sourceZippedFileUrl);
                var worker = Shell.PCL.Components.ComponentsContainer.Context.Resolve<AzureWorker>();
                var zip = false;

                Uri sourceFileUri = null;

                Solrifen.Log("Searching with normal db Extension (No Zip Found)", "DownloadDB Task for " + dbFileName);
                sourceFileUri = normalDBUri;

                var db = Shell.PCL.Components.ComponentsContainer.Context.Resolve<T>();
                var path = $"{GetDBFilePath(((db as BaseDB)?.DBFileName), userFile)}";
                var fileWrapper = Shell.PCL.Components.ComponentsContainer.Context.Resolve<IFileWrapper>();
                var fileDate = DateTime.MinValue;
                var fInfo = Shell.PCL.Components.ComponentsContainer.Context.Resolve<IFileInfoWrapper>(new NamedParameter("fileName", path));
                // A fixed temp name, Temp/dbFileName, so every call for the same database reuses
                // one path.
                var tPath = Path.Combine(TempFolder, $"{dbFileName}");

                if (fileWrapper.Exists(path))
                {
                    fileDate = await GetFileUpdatedDate(fInfo.Name);
                    oldDBExists = true;
                }

                var blobChanged = await worker.GetBlobInfo(sourceFileUri) > fileDate || fileDate == DateTime.MinValue;
                if (blobChanged)
                    Solrifen.Log("DB on Blob is Newer than Local. NEW DB will be Downloaded", "DownloadDB Task for " + dbFileName);
                else
                    Solrifen.Log("DB on Blob is Not Newer than Local. NO DB will be Downloaded", "DownloadDB Task for " + dbFileName);

                if (ignoreDate || blobChanged)
                {
                    Exception downloadError = null;
                    if (progressChanged != null)
                    {
                        downloadError = await worker.DownloadBlob(sourceFileUri, tPath, progressChanged, false);
                    }
                    else
                    {
                        downloadError = await worker.DownloadBlob(sourceFileUri, tPath, false);
                    }

                    if (downloadError != null)
                    {
                        Solrifen.Log("Error while Downloading Blob DB", "DownloadDB Task for " + dbFileName + "\n " + downloadError.ToString());
                        throw downloadError;
                    }
                    Solrifen.Log("Blob DB Downloaded Successfully", "DownloadDB Task for " + dbFileName);

                    // E.g. Temp/inv.db is renamed to Temp/inv.db.zip, its metadata is captured,
                    // and it is then unzipped back to Temp/inv.db.
                    var tPathZip = tPath + ".zip";
                    fileWrapper.Move(tPath, tPathZip);
                    zip = true;

                    var fileInfo = Shell.PCL.Components.ComponentsContainer.Context.Resolve<IFileInfoWrapper>(new NamedParameter("fileName", tPathZip));

                    // These values describe the compressed download and are set only on this
                    // successful path.
                    InventoryDBZippedLength = fileInfo.Length;
                    InventoryDBZippedLastModified = fileInfo.LastModified;
                    InventoryDBZippedName = fileInfo.Name;

                    // Unzipped before the live file is touched, as in DownloadDB.
                    if (zip)
                    {
                        Solrifen.Log("UnZipping Blob DB", "DownloadDB Task for " + dbFileName);
                        GZUnZip(tPathZip, tPath);
                    }

                    (db as BaseDB)?.CloseConnection();
                    GC.Collect();

                    // Same naming as in DownloadDB: the employee prefix is added only for user
                    // files.
                    var dbPath = $"{GetDBFilePath(dbFileName, userFile)}";

                    fileWrapper.Delete(dbPath);

                    Solrifen.Log("Replacing UpPacked Blob DB with Local DB", "DownloadDB Task for " + dbFileName);

                    _fileHelper.Copy(tPath, dbPath);

                    db = Shell.PCL.Components.ComponentsContainer.Context.Resolve<T>();
                    (db as BaseDB)?.CreateConnection();

                    // The unzipped temp copy is removed and the compressed file is moved back to
                    // tPath, so Temp ends holding the gzip bytes under the plain database name.
                    fileWrapper.Delete(tPath);
                    fileWrapper.Move(tPathZip, tPath);

                    Solrifen.Log($"SUCCESS: {dbFileName} synchronized from cloud", string.Empty, TimeSpan.Zero, DeviceLogLevel.Success);
                    await UpdateFileDate(fInfo.Name);

                    DBDownloaded?.Invoke(true);
                }

                return null;
            }
            catch (Exception ex)
            {
                Solrifen.Log("FAILED: " + dbFileName + " synchronized from cloud", ex, TimeSpan.Zero, DeviceLogLevel.Error);

                var ns = Shell.PCL.Components.ComponentsContainer.Context.Resolve<ICustomNotificator>();
                // Failures raised before a local file was checked, such as a missing storage
                // account, leave this false and show the "no databases" message.
                if (oldDBExists == true)
                {
                    ns.ShowSnackbar("Failed to Sync Database. You're using older version.", CustomNotificatorReportLevels.Warning);
                }
                else
                {
                    ns.ShowSnackbar("Failed to Sync Database and No Databases found on Device.", CustomNotificatorReportLevels.Error);
                }
                DBDownloaded?.Invoke(false);

                return ex;
            }
        }

        /// <summary>
        /// These three hold their defaults until DownloadInventoryDB completes a download.
        /// </summary>
        public static string InventoryDBZippedName { get; set; }
        public static DateTime InventoryDBZippedLastModified { get; set; }
        public static long InventoryDBZippedLength { get; set; }

        /// <summary>
        /// Stores DateTime.Now.Ticks as a decimal user preference keyed by path; GetFileUpdatedDate
        /// turns it back into a DateTime.
        /// </summary>
        private static async Task UpdateFileDate(string path)
        {
            var sVM = Shell.PCL.Components.ComponentsContainer.Context.Resolve<SettingsViewModel>();
            await sVM.SaveUserDecimalPref(path, DateTime.Now.Ticks);
        }

        /// <summary>
        /// Expects gzip data whatever the file's extension is; GZipStream rejects other formats
        /// with an exception that reaches the caller.
        /// </summary>
        public static void GZUnZip(string filePath, string destinationPath)
        {
            var fileWrapper = Shell.PCL.Components.ComponentsContainer.Context.Resolve<IFileWrapper>();
            var fileInfo = Shell.PCL.Components.ComponentsContainer.Context.Resolve<IFileInfoWrapper>(new NamedParameter("fileName", filePath));

            using (Stream openedStream = fileInfo.OpenRead())
            {
                string currentFilePath = fileInfo.FullName;
                string destinationFilePath = string.Empty;

                if (string.IsNullOrWhiteSpace(destinationPath))
                {
                    // With no destination, the extension is cut from the full name; e.g. with
                    // Extension ".zip", "/t/a.db.zip" becomes "/t/a.db".
                    destinationFilePath = currentFilePath.Remove(currentFilePath.Length - fileInfo.Extension.Length);
                }
                else
                {
                    destinationFilePath = destinationPath;
                }

                // The nested usings close the destination and gzip streams before the source
                // stream.
                using (Stream fileStream = fileWrapper.Create(destinationFilePath))
                {
                    using (GZipStream gZipStream =
                                       new GZipStream(openedStream, CompressionMode.Decompress))
                    {
                        gZipStream.CopyTo(fileStream);
                    }
                }
            }
        }

        /// <summary>
        /// userFile defaults to true, so callers that omit it get the employee-prefixed name
        /// "&lt;EmployeeNumber&gt;_&lt;dbname&gt;".
        /// </summary>
        public static string GetDBFilePath(string dbname, bool userFile = true)
        {
            return Path.Combine(DocumentsPath, userFile ? Util.EmployeeNumber + "_" + dbname : dbname);
        }

        /// <summary>
        /// No stored value gives DateTime.MinValue, which makes the download methods fetch the
        /// blob.
        /// </summary>
        public static async Task<DateTime> GetFileUpdatedDate(string path)
        {
            DateTime fileDate = DateTime.MinValue;
            var date = await Shell.PCL.Components.ComponentsContainer.Context.Resolve<SettingsViewModel>().GetUserDecimalPref(path);
            if (!date.HasValue) return fileDate;

            try
            {
                // A value beyond the long range throws OverflowException at the cast, and ticks
                // outside DateTime's range throw ArgumentOutOfRangeException; both fall back to
                // MinValue.
                fileDate = new DateTime((long)date.Value);
            }
            catch (Exception)
            {
                fileDate = DateTime.MinValue;
            }

            return fileDate;
        }
        public static void DeletePersonalDatabases()
        {
            try
            {
                var sVM = Shell.PCL.Components.ComponentsContainer.Context.Resolve<SettingsViewModel>();
                foreach (var f in Directory.EnumerateFiles(DocumentsPath))
                {
                    Path.Combine(DocumentsPath, $"PersonalDB_{{0}}.db");
                    var fileToDelete = "";

                    if (!string.IsNullOrEmpty(fileToDelete))
                    {
                        File.Delete(fileToDelete);
                    }
                }
                // Blocks until LastDBSyncDate is removed; a failure, wrapped in an
                // AggregateException by Wait, is logged below and not rethrown.
                sVM.DeleteSetting(SettingsKey.LastDBSyncDate).Wait();
            }
            catch (Exception ex)
            {
                Solrifen.Log("FAILED: personal databases deleted", ex, TimeSpan.Zero, DeviceLogLevel.Error);
            }

        }

        /// <summary>
        /// Closes the connection of every registered BaseDB except PrivateDB instances; no files
        /// are removed. Errors are logged, not rethrown.
        /// </summary>
        public static void DeleteAlllDatabases()
        {
            try
            {
                var sVM = Shell.PCL.Components.ComponentsContainer.Context.Resolve<SettingsViewModel>();
                var dbList = Shell.PCL.Components.ComponentsContainer.Context.Resolve<IEnumerable<BaseDB>>()?.ToList();
                dbList.RemoveAll(t => t is PrivateDB);
                foreach (var db in dbList)
                {
                    db.CloseConnection();
                }
            }
            catch (Exception ex)
            {
                Model.Tools.Tool.WriteExceptionMessagesToOutputBox(ex);
                Solrifen.Log("FAILED: databases closed", ex, TimeSpan.Zero, DeviceLogLevel.Error);
            }
        }
        public static void ResetDatabases()
        {
        }

        /// <summary>
        /// Recomputed on each read from the platform's document path and EnrollmentId, so each
        /// enrollment gets its own folder.
        /// </summary>
        public static string DocumentsPath => System.IO.Path.Combine(InternalDocumentsPath, EnrollmentId);

        public static string InternalDocumentsPath => Shell.PCL.Components.ComponentsContainer.Context.Resolve<IPlatform>().DocumentPath;

        /// <summary>
        /// Haversine great-circle distance: the degree differences are scaled by Util.D2r, the
        /// central angle comes from Atan2, and the result is in the units of
        /// Util.EquatorialEarthRadius. Identical points give 0.
        /// </summary>
        public static double HaversineInKM(double lat1, double long1, double lat2, double long2)
        {
            var d = (long2 - long1) * Util.D2r;

            var haversine = Math.Pow(Math.Sin((lat2 - lat1) * Util.D2r / 2d), 2d) + Math.Cos(lat1 * Util.D2r) * Math.Cos(lat2 * Util.D2r) * Math.Pow(Math.Sin(d / 2.0), 2.0);

            var centralAngle = 2 * Math.Atan2(Math.Sqrt(haversine), Math.Sqrt((1.0 - haversine)));

            return Util.EquatorialEarthRadius * centralAngle;
        }

        public static DeviceLog SelectedLog { get; set; }
        public static HomeMenuItem SelectedDesktopItem { get; set; }
        /// <summary>
        /// Stays 0 until something assigns the measured width.
        /// </summary>
        public static double DeviceWidth { get; set; } = 0;
        public static bool IsFirstTime { get; set; }

        /// <summary>
        /// Works only when the root is GeocodeResponse with status "OK". It maps each
        /// address_component of the first result from its first type to its long_name. A repeated
        /// type makes ToDictionary throw, and a missing element throws NullReferenceException; both
        /// are swallowed and null is returned.
        /// </summary>
        public static IDictionary GetReverseGeocodeResultAsDictionary(this XDocument doc)
        {
            try
            {
                var root = doc.Element("GeocodeResponse");
                var firstElement = root.Element("status");

                if (firstElement != null && firstElement.Value == "OK")
                    return root.Element("result").Elements("address_component").ToDictionary(d => d.Element("type").Value, d => d.Element("long_name").Value);
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Unlike the reverse version there is no catch: a missing root or a missing result,
        /// geometry or location element throws to the caller. E.g.
        /// &lt;location&gt;&lt;lat&gt;1.5&lt;/lat&gt;&lt;lng&gt;2.5&lt;/lng&gt;&lt;/location&gt;
        /// gives {"lat":"1.5","lng":"2.5"}.
        /// </summary>
        public static IDictionary GetGeocodeResultAsDictionary(this XDocument doc)
        {
            var root = doc.Element("GeocodeResponse");
            var firstElement = root.Element("status");

            if (firstElement != null && firstElement.Value == "OK")
                return root.Element("result").Element("geometry").Element("location").Descendants().ToDictionary(d => d.Name.LocalName, d => d.Value);

            return null;
        }

        /// <summary>
        /// Lazy: nothing runs until enumeration, then keySelector is called once per element. The
        /// first element for each key is kept and source order is preserved.
        /// </summary>
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            var seenKeys = new HashSet<TKey>();
            foreach (TSource element in source)
                if (seenKeys.Add(keySelector(element)))
                    yield return element;
        }

        /// <summary>
        /// Loads the file into CrossSimpleAudioPlayer.Current and returns that player, so a later
        /// Load or PlaySound(string) on the same player replaces this sound.
        /// </summary>
        public static ISimpleAudioPlayer LoadSound(string fileName)
        {
            var _mediaPlayer = CrossSimpleAudioPlayer.Current;
            _mediaPlayer.Load(fileName);
            return _mediaPlayer;
        }

        public static void PlaySound(ISimpleAudioPlayer player)
        {
            player.Play();
        }

        /// <summary>
        /// Sets full volume on every call, then loads and plays; with no argument it plays
        /// "Sounds/error.mp3".
        /// </summary>
        public static void PlaySound(string fileName = "Sounds/error.mp3")
        {
            var _mediaPlayer = CrossSimpleAudioPlayer.Current;
            _mediaPlayer.Volume = 1.0;
            _mediaPlayer.Load(fileName);
            _mediaPlayer.Play();
        }
    }
}
