/*
 * Connects one device to a device-management backend. Initialize enrolls with a key, picks the
 * service URL and builds the service header, then sends a first ping. Each ping returns an
 * interval that resets the ping and info timers. Ping sends an authenticated status update when
 * the header has a security token and an anonymous ping otherwise. SendInfo needs that token to
 * upload the compressed logs, database-file list, queue items and app details. Login stores the
 * server's result and a salted password hash, so LoginOffline can later accept the same employee
 * without the server. PutQueue and PutDbFiles set volatile flags while they rewrite their tables,
 * and SendInfo waits until both flags are clear.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.ServiceModel;
using SOLRIFEN.Model;
using SOLRIFEN.Model.DB;
using SOLRIFEN.Model.DeviceManagementService;
using SOLRIFEN.Model.Enrollment;
using SOLRIFEN.Model.Enums;
using SOLRIFEN.Model.Interafces;
using SOLRIFEN.Model.Internal;
using SOLRIFEN.Model.SharedTypes.Enrollment;
using SOLRIFEN.Tools;
using SOLRIFEN.WCF;
using SOLRIFEN.WCF.Interfaces;
using SOLRIFEN.WCF.Services;
using SOLRIFEN.WCF.Tools;
using SOLRIFEN.WCF.Tools.Azure;
using DeviceApp = SOLRIFEN.Model.DeviceManagementService.DeviceApp;
using DeviceAppInfo = SOLRIFEN.Model.DeviceManagementService.DeviceAppInfo;
using DeviceIntervalInfo = SOLRIFEN.Model.DeviceManagementService.DeviceIntervalInfo;
using DeviceQueueItem = SOLRIFEN.Model.DeviceManagementService.DeviceQueueItem;
using DeviceStatusInfo = SOLRIFEN.Model.DeviceManagementService.DeviceStatusInfo;
using Timer = System.Threading.Timer;

namespace SOLRIFEN
{
    //supply functionality for the SolrifenAppInstance wrapper
    //to be used together with the admin panel for sample remote device management
    //meant only for small capacity and testing environments

    //To connect to a different solrifen
    //Initialize SolrifenInstance with a third party enrollment key

    internal class SolrifenInstance
    {
        /// <summary>
        /// Both timers stay null until the first successful ping reaches UpdateTimers. UnInitialize
        /// disposes and clears them, so the next initialization creates new ones with the latest
        /// intervals.
        /// </summary>
        private Timer _pingTimer, _infoTimer;
        /// <summary>
        /// GetService creates this client on first use from ServiceHeader and SolrifenUrl.
        /// UnInitialize sets it to null, so the next call builds a new client from the new header.
        /// </summary>
        private IDeviceAdminServiceInstance _service;
        private readonly InternalDb _db = new InternalDb();
        private readonly TranslationDb _transDb = new TranslationDb();
        /// <summary>
        /// This flag is set only after the language database has been downloaded and written. After
        /// that, GetLanguageDb returns at once for the rest of this instance's life.
        /// </summary>
        bool _langDbSynced;
        DeviceIntervalInfo _intervalInfo;
        /// <summary>
        /// PutQueue and PutDbFiles set these flags while they replace their tables. SendInfo spins
        /// until both are false so it does not read a half-rewritten table. A second Put call made
        /// while its flag is set returns without doing anything.
        /// </summary>
        volatile bool _updatingQueueItems;
        volatile bool _updatingDbFiles;
        /// <summary>
        /// This is an in-memory copy of the DeviceLog rows. The Logs property loads it on first
        /// access, and CreateLogEntry trims it to LogsToKeep entries.
        /// </summary>
        List<DeviceLog> _logs;
        /// <summary>
        /// One cap serves both the in-memory list and the table, so both keep only the newest 100
        /// entries.
        /// </summary>
        private const int LogsToKeep = 100;

        /// <summary>
        /// After this runs, GetService cannot build a client because the header is null. Service
        /// calls then throw inside their try blocks and return false, until initialization runs
        /// again.
        /// </summary>
        public void UnInitialize()
        {
            _service = null;
            _pingTimer?.Dispose();
            _pingTimer = null;
            _infoTimer?.Dispose();
            _infoTimer = null;
            ServiceHeader = null;
        }

        /// <summary>
        /// Any exception, including one thrown while tearing down the old state, is turned into
        /// false. Otherwise the result of the enrollment and setup is returned.
        /// </summary>
        public bool Initialize(string enrollmentKey)
        {
            try
            {
                UnInitialize();
                return InitializeEnviroment(enrollmentKey);
            }
            catch (Exception e)
            {
                return false;
            }
        }

        //check if the app has a DeviceId and set it
        private void GetDeviceId()
        {
            // A stored, non-blank "deviceid" is reused, so the device keeps the same identity
            // across runs. Only when that setting is missing or blank is an id taken from the
            // platform and saved under the same key.
            var setting = _db.GetConnection().Table<Setting>().FirstOrDefault(i => i.Key == "deviceid");
            if (!string.IsNullOrWhiteSpace(setting?.Value))
            {
                DeviceId = setting.Value;
                return;
            }
            setting=new Setting(){Key = "deviceid"};
            IPlatform platform = Tools.Instance.Resolve<IPlatform>();
            DeviceId = platform.GetOrCreateDeviceId();
            setting.Value = DeviceId;
            _db.GetConnection().InsertOrReplace(setting);
        }

        //Initialization method called at the first (offline) login of the user
        //Use the supplied enrollment key to setup the Solrifen service url and device headers
        private bool InitializeEnviroment(string enrollmentKey)
        {
            try
            {
                //Try to enroll device to the backend server with the sample enrolment service
                EnrollmentResult result = ServiceInitializer.GetEnrollmentService().EnrollDevice(enrollmentKey);

                //if enrollment fails -> we cannot continue -> return false
                if (result?.Services == null || !result.Services.Any()) return false;

                //select the Solrifen service type
                ElranexServiceInfo enrollmentInfo = result.Services.FirstOrDefault(i => i.ServiceType == "SOLRIFEN");

                //if no Solrifen service is found -> we cannot continue -> return false
                if (string.IsNullOrWhiteSpace(enrollmentInfo?.ServiceUrl)) return false;

                //Set the Solrifen service connection info
                OrganizationId = result.OrganizationId.ToString();
                
                // This must run before the header is built, because the header's DeviceID is read
                // from DeviceId.
                GetDeviceId();

                IPlatform platform = Tools.Instance.Resolve<IPlatform>();
                IDeviceStatusInfo stats = platform.GetStatusInfo();
                IDeviceApp app = platform.GetAppInfo();

                SolrifenUrl = enrollmentInfo.ServiceUrl;
                // SecurityToken starts empty. So Ping sends anonymous pings, and SendInfo uploads
                // nothing, until a token is put on this header.
                ServiceHeader = new ElranexServiceHeader()
                {
                    DeviceID = DeviceId,
                    DeviceName = platform.DeviceName,
                    DeviceType = platform.DeviceType,
                    EnrollmentKey = enrollmentKey,
                    AccountID = OrganizationId,
                    AccountName = string.Empty,
                    BundleId = app.BundleId,
                    SecurityToken = string.Empty,
                    DevicePlatform = stats.PlatformType
                };

                // These register factories that return this instance's own database objects, so
                // code that resolves them from the container uses the same connections.
                Tools.Instance.Register<InternalDb>(()=>_db);
                Tools.Instance.Register<TranslationDb>(()=>_transDb);
                TranslationService.LoadCurrentLanguage();
                Ping(); // the first ping starts the ping and info timers
                return true;
            }
            catch (Exception ex)
            {
                // A failure in enrollment, device-id lookup, platform queries or the first ping
                // setup is written to the local log, and false is returned.
                Log("Failed to initialize SOLRIFEN", ex, TimeSpan.Zero, DeviceLogLevel.Error);
                return false;
            }
        }


        private void GetService()
        {
            // One client is kept per initialization. No client is created while one already exists
            // or while no header is set.
            if (_service != null || ServiceHeader == null) return;
            _service = ServiceInitializer.GetSolrifenService(ServiceHeader, SolrifenUrl);
        }

         public String SolrifenUrl { get; set; }
        public string OrganizationId { get; set; }
         public string DeviceId { get; set; }
        /// <summary>
        /// The list is loaded from the DeviceLog table on first access. CreateLogEntry and ClearLog
        /// lock on it when they change it.
        /// </summary>
        public List<DeviceLog> Logs => _logs ?? (_logs = _db.GetConnection().Table<DeviceLog>().ToList());
        public List<DeviceDbFile> DbFiles { get; set; }
         public List<DeviceQueueItem> QueueItems { get; set; }
        /// <summary>
        /// The getter falls back to a 5-minute info interval and a 60-second ping interval whenever
        /// the field is null. It also stores that default, so later reads return the same object.
        /// </summary>
        public DeviceIntervalInfo IntervalInfo
        {
            get => _intervalInfo ??
                   (_intervalInfo =
                       new DeviceIntervalInfo() {DeviceInfoIntervalInMinutes = 5, DevicePingIntervalInSeconds = 60});
            private set => _intervalInfo = value;
        }

        public ElranexServiceHeader ServiceHeader { get; internal set; }
         public LoginResult LoginResult { get; private set; }

        public DeviceUser LoggedInUser { get; set; }

        public string DeviceToken { get; set; }

        /// <summary>
        /// The ping timer is created once, with due time and period both set to the ping interval.
        /// Later calls re-time it with Change, so a new interval from the server takes effect. The
        /// info timer is created only on the first call: info is sent once directly, then the timer
        /// ticks at due time 0 and repeats at the info interval.
        /// </summary>
        void UpdateTimers()
        {
            if (_pingTimer == null) _pingTimer = new Timer(OnPingTick, null, IntervalInfo.DevicePingIntervalInMs, IntervalInfo.DevicePingIntervalInMs);
            else
            {
                _pingTimer.Change(IntervalInfo.DevicePingIntervalInMs, IntervalInfo.DevicePingIntervalInMs);
            }

            if (_infoTimer != null) return;
            SendInfo();
            _infoTimer = new Timer(OnInfoTick, null, 0, IntervalInfo.DeviceInfoIntervalInMs);
        }

        //core method to initialize all timer callbacks, it will be called at every timer callback thereafter
        //this way we can change the ping and info update intervals remotely
        private bool Ping()
        {
            // The security token decides the route: with a token the status update is sent,
            // without one the anonymous ping. Both routes return false on any exception and leave
            // the timers as they were.
            if (!string.IsNullOrWhiteSpace(ServiceHeader?.SecurityToken))
            {
                return CallUpdateStatusInfoOnServer();
            }

            return CallPingOnServer();
        }

        //Call the service with authenticated device info when the device is logged in on the device
        private bool CallUpdateStatusInfoOnServer()
        {
            if (string.IsNullOrWhiteSpace(ServiceHeader?.SecurityToken)) return false;
            try
            {
                var stats = Tools.Instance.Resolve<IPlatform>().GetStatusInfo();
                GetService();

                // The status is serialized into a memory stream and compressed before it is sent.
                var status = DeviceStatusInfo.FromInterface(stats);
                using (var ms = new MemoryStream())
                {
                    ms.Serialize(status);
                    var compDevInfo = ms.Compress();
                    var devInfo = _service.UpdateDeviceStatus_Compressed(compDevInfo);
                    // If the reply is null, the field becomes null and the IntervalInfo getter
                    // falls back to the 5-minute and 60-second defaults.
                    IntervalInfo = devInfo;
                    UpdateTimers();
                    return true;
                }
            }
            catch (Exception)
            {

                return false;
            }
        }

        //Call the service with non authenticated device info when the device is not logged in on the device
        //This happens the first time the device is used to install the app and after the user has chosen to
        //Logout from the app

        private bool CallPingOnServer()
        {
            try
            {
                GetService();
                // A null ping reply is replaced with the same default intervals that the
                // IntervalInfo getter uses.
                var interval = _service.Ping() ?? new DeviceIntervalInfo()
                {
                    DeviceInfoIntervalInMinutes = 5,
                    DevicePingIntervalInSeconds = 60
                };
                IntervalInfo = interval;
                UpdateTimers();
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        #region Access to authentication methods

        //Login method to authenticate against the local solrifen
        public LoginResult Login(string username, string password)
        {
            // On success, LoginResult and LoggedInUser are set, the result is saved through the
            // platform for offline use, a salted hash is stored and the language database is
            // synced. If authentication throws, the exception reaches the caller and the earlier
            // LoginResult is left unchanged.
            try
            {
                GetService();
                var logReq = new LoginRequest()
                {
                    Password = password,
                    Username = username
                };
                LoginResult = _service.AuthenticateEnrollment(logReq);

                LoggedInUser = new DeviceUser()
                {
                    EmployeeId = LoginResult.EmployeeNumber,
                    EmployeeName = LoginResult.Firstname + " " + LoginResult.Lastname,
                    LoginDate = DateTime.Now,
                    UserName = username
                };
                Tools.Instance.Resolve<IPlatform>().WriteLoginResult(LoginResult);
                //the password is kept only as a salted hash, for the offline login to check against
                var salt = Guid.NewGuid().ToString("N");
                // The value is stored as "salt:hash". A GUID formatted with "N" is 32 hex digits,
                // and Base64 has no colon, so LoginOffline can split on ':' into exactly two
                // parts.
                _db.GetConnection().InsertOrReplace(new Setting() { Key = "loginhash", Value = salt + ":" + HashPassword(salt, password) });
                // The language sync runs once per instance. Its error message is ignored here, so
                // a failed sync does not fail the login.
                GetLanguageDb();
                return LoginResult;
            }
            catch (Exception)
            {

                throw;
            }
        }

        public string GetLanguageDb()
        {
            // An empty string is returned both when the database was already synced and when this
            // call succeeds. A non-empty result is the message of the exception that stopped the
            // sync.
            if (_langDbSynced) return string.Empty;
            Stopwatch sw = Stopwatch.StartNew();
            var message = string.Empty;
            try
            {
                var pl = Tools.Instance.Resolve<IPlatform>();
                var da = pl.GetAppInfo();
                var bytes=_service.GetLanguageDatabase(da.BundleId);
                var path = _transDb.GetConnection().DatabasePath;
                // The service sends compressed bytes. They are decompressed and written over the
                // file at the translation connection's database path. The finally block reloads
                // the current language whether or not the write worked.
                var readBytes = bytes.Decompress();
                pl.WriteFile(path,readBytes);
                _langDbSynced = true;
            }
            catch (Exception e)
            {
                message = e.Message;
            }
            finally
            {
                TranslationService.LoadCurrentLanguage();
            }
            sw.Stop();
            return message;
        }


        //Login method to authenticate against the local solrifen when offline
        public LoginResult LoginOffline(string username, string password, string emplNum)
        {
            // LoginResult is cleared first, so every rejected check returns null and leaves
            // LoginResult null.
            LoginResult = null;
            var result = Tools.Instance.Resolve<IPlatform>().ReadLoginResult();
            if (result == null)
                return null;
            // Three checks must all pass: a stored login result exists, its employee number equals
            // emplNum, and the stored hash matches the password. The username is not checked; it
            // is only recorded on LoggedInUser.
            if (result.EmployeeNumber!=emplNum)
                return null;
            var hash = _db.GetConnection().Table<Setting>().FirstOrDefault(i => i.Key == "loginhash")?.Value?.Split(':');
            // If the setting is missing, hash is null and hash?.Length != 2 is true, so a device
            // that never logged in online is rejected.
            if (hash?.Length != 2 || hash[1] != HashPassword(hash[0], password))
                return null;
            LoginResult = result;
            LoggedInUser = new DeviceUser()
            {
                EmployeeId = LoginResult.EmployeeNumber,
                EmployeeName = LoginResult.Firstname + " " + LoginResult.Lastname,
                LoginDate = DateTime.Now,
                UserName = username
            };
            return LoginResult;
        }

        /// <summary>
        /// The hash uses PBKDF2 with SHA-256, 10000 iterations and a 32-byte output. Base64 turns
        /// the 32 bytes into a 44-character string.
        /// </summary>
        private static string HashPassword(string salt, string password) =>
            Convert.ToBase64String(Rfc2898DeriveBytes.Pbkdf2(password, Encoding.UTF8.GetBytes(salt), 10000, HashAlgorithmName.SHA256, 32));

        /// <summary>
        /// Only the in-memory login state is cleared. The stored login result and password hash
        /// stay, so LoginOffline still works after logout.
        /// </summary>
        public void Logout()
        {
            LoginResult = null;
            LoggedInUser = null;
        }

        #endregion

        #region Device tracking and logging methods

        //Private method to handle the device info updates
        private void OnInfoTick(object obj)
        {
            // This runs on the info timer's thread-pool thread.
            SendInfo();
        }

        //Private method to handle the device pings
        private void OnPingTick(object Obj)
        {
            // The ping runs on the ping timer's thread-pool thread. Its result is ignored; a
            // failed ping keeps the current timer schedule.
            Ping();
        }

        internal void SendInfo()
        {
            try
            {
                // Without a security token, the method returns at once and writes no log entry.
                if (string.IsNullOrWhiteSpace(ServiceHeader?.SecurityToken)) return;
                var pl = Tools.Instance.Resolve<IPlatform>();
                var sta = pl.GetStatusInfo();
                GetService();
                // This blocks the timer thread until neither Put method is rewriting its table.
                System.Threading.SpinWait.SpinUntil(() => !_updatingQueueItems && !_updatingDbFiles);
                var logs = _db.GetConnection().Table<DeviceLog>().ToList();
                var dbFiles = _db.GetConnection().Table<DeviceDbFile>().ToList();
                var queueItems = _db.GetConnection().Table<DeviceQueueItem>().ToList();
                var app = DeviceApp.FromInterface(pl.GetAppInfo());
                // Every writable DateTime property on a queue item that is earlier than year 1901
                // is set to 1 January 1900 before upload. For example, DateTime.MinValue (year 1)
                // becomes 1 January 1900.
                foreach (var q in queueItems)
                {
                    foreach (var prop in q.GetType().GetRuntimeProperties().Where(p => p.PropertyType == typeof(DateTime) && p.CanWrite).ToList())
                        if (((DateTime) prop.GetValue(q)).Year<1901)
                            prop.SetValue(q,new DateTime(1900,1,1));
                    
                }

                var status = DeviceStatusInfo.FromInterface(sta);
                var info = new DeviceAppInfo()
                {
                    Logs = logs,
                    CurrentUser = LoggedInUser,
                    DbFiles = dbFiles,
                    Queue = queueItems,
                    BundleId = app.BundleId,
                    AppName = app.AppName,
                    AppVersion = app.Version,
                    DeviceNotificationToken = DeviceToken?.Replace(" ", "")
                };
                // The app info and the device status are serialized and compressed as two separate
                // payloads. The server's reply re-times only the info timer; the ping timer keeps
                // its schedule.
                using (var ms = new MemoryStream())
                {
                    ms.Serialize(info);
                    byte[] compAppInfo = ms.Compress();
                    using (var ms2 = new MemoryStream())
                    {
                        ms2.Serialize(status);
                        byte[] compDevInfo = ms2.Compress();
                        var intervalInfo = _service.UpdateDeviceApp_Compressed(compDevInfo, compAppInfo);
                        _infoTimer?.Change(intervalInfo.DeviceInfoIntervalInMs,
                            intervalInfo.DeviceInfoIntervalInMs);
                    }
                }

                // A successful upload writes this log entry, which is then included in the next
                // upload.
                Log("SOLRIFEN info sent", "SOLRIFEN App info is sent to the server", TimeSpan.Zero, DeviceLogLevel.Information);
            }
            catch (Exception e)
            {
                Log("Failed to send SOLRIFEN info to server",e, TimeSpan.Zero, DeviceLogLevel.Error);
            }
        }
        /// <summary>
        /// This keeps the LogsToKeep rows with the highest ROWIDs. The inner query skips the first
        /// 100 rows in descending order, and LIMIT -1 puts no bound on the rest. With 103 rows, the
        /// 3 lowest ROWIDs are deleted.
        /// </summary>
        private void PurgeLogs()
        {
            var query = $"DELETE FROM DeviceLog WHERE ROWID IN (SELECT ROWID FROM DeviceLog ORDER BY ROWID DESC LIMIT -1 OFFSET {LogsToKeep})";
            _db.GetConnection().Execute(query);
        }
        public void Log(string message, string content, TimeSpan duration, DeviceLogLevel severity = DeviceLogLevel.Information, string methodInfo ="")
        {
            CreateLogEntry(message,content,duration,severity, methodInfo);
        }

        /// <summary>
        /// The exception is turned into text with ToContent, and it is logged at Error level by
        /// default.
        /// </summary>
        public void Log(string message, Exception exception, TimeSpan duration, DeviceLogLevel severity = DeviceLogLevel.Error, string methodInfo = "")
        {
            CreateLogEntry(message,exception.ToContent(),duration,severity,methodInfo);
        }

        private void CreateLogEntry(string name, string content, TimeSpan duration, DeviceLogLevel severity, string methodName="")
        {
            // Any failure here is swallowed, so logging never throws to callers, including from
            // inside SendInfo's catch.
            try
            {
                if (!string.IsNullOrWhiteSpace(methodName))
                {
                    // When a method name is given, it is added before the content with a "\n\r"
                    // separator, and it is also stored in MethodName.
                    content = methodName + "\n\r" + content;
                }
                var entry = new DeviceLog()
                {
                    Content = content,
                    Date = DateTime.Now,
                    Duration = duration,
                    Name = name,
                    Severity = severity,
                    MethodName = methodName
                };
                lock (Logs)
                {
                    Logs.Add(entry);
                    // The oldest entries are removed from the front of the list. With 101 entries,
                    // RemoveRange(0, 1) drops the first one.
                    if (Logs.Count > LogsToKeep) Logs.RemoveRange(0, Logs.Count - LogsToKeep);
                }
                // The database insert and purge run outside the lock, so the list and the table
                // are trimmed separately.
                _db.GetConnection().Insert(entry);
                PurgeLogs();
            }
            catch (Exception)
            {

            }
        }

        public void ClearLog()
        {
            // The table is emptied first, then the in-memory list under its lock.
            var query = $"DELETE FROM DeviceLog";
            _db.GetConnection().Execute(query);
            lock (Logs) Logs.Clear();
        }

        //Private methods to handle the updating of the device queue items sent by the server
        #endregion

        public void PutDbFiles(List<IDeviceDbFile> dbFiles)
        {
            try
            {
                // A call made while a rewrite is running returns without changes. The finally
                // block clears the flag even when the rewrite throws, so a failed call does not
                // block SendInfo forever.
                if (_updatingDbFiles) return;
                _updatingDbFiles = true;
                DbFiles = dbFiles.Select(DeviceDbFile.FromInterface).ToList();
                // The table is emptied and then refilled with the new list, so only the latest
                // list from the server stays stored.
                _db.GetConnection().DeleteAll<DeviceDbFile>();
                _db.GetConnection().InsertAll(DbFiles, true);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                _updatingDbFiles = false;
            }
        }

        public void PutQueue(List<IDeviceQueueItem> queueItems)
        {
            try
            {
                // This works like PutDbFiles: a concurrent call is skipped, and the table is fully
                // replaced while SendInfo waits.
                if (_updatingQueueItems) return;
                _updatingQueueItems = true;
                QueueItems = queueItems.Select(DeviceQueueItem.FromInterface).ToList();
                _db.GetConnection().DeleteAll<DeviceQueueItem>();
                _db.GetConnection().InsertAll(QueueItems, true);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                _updatingQueueItems = false;
            }
        }
    }
}
