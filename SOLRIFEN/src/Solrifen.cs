/*
 * Exposes one process-wide static entry point that forwards its operations to a single
 * SolrifenInstance, which is created on first access and kept afterwards. Initialize stores the
 * instance's own initialization result in IsInitialized, and UnInitialize sets the flag back to
 * false. Uploading files or queue items, Login and Logout reach the instance only while that flag
 * is true. Logging, SendInfo and LoginOffline are forwarded whatever the flag says.
 */
using System;
using System.Collections.Generic;
using SOLRIFEN.Model.DeviceManagementService;
using SOLRIFEN.Model.Enums;
using SOLRIFEN.Model.Interafces;
using SOLRIFEN.Model.SharedTypes.Enrollment;
using SOLRIFEN.WCF.Tools;

namespace SOLRIFEN
{
    public static class Solrifen
    {
        public static void UnInitialize()
        {
            Instance.UnInitialize();
            // The flag is cleared only after the instance call returns, so an exception thrown
            // there leaves IsInitialized true.
            IsInitialized = false;
        }

        public static bool Initialize(string enrollmentKey)
        {
            IsInitialized = Instance.Initialize(enrollmentKey);
            return IsInitialized;
        }



        #region Private fields

        private static SolrifenInstance _instance;

        #endregion

        #region Internal properties

        /// <summary>
        /// The null-coalescing assignment creates the instance once; UnInitialize does not discard
        /// it, so a later Initialize reuses the same object.
        /// </summary>
        internal static SolrifenInstance Instance => (_instance = _instance ?? new SolrifenInstance());

        #endregion

        #region Public properties

        public static List<DeviceLog> Logs => Instance.Logs;

        public static bool IsInitialized { get; set; }

        /// <summary>
        /// Before initialization this falls back to 15 × 60 × 1000 = 900000 ms, which is 15
        /// minutes; afterwards the value comes from the instance's interval info.
        /// </summary>
        public static int DeviceInfoUpdateIntervalInMs => IsInitialized
            ? Instance.IntervalInfo.DeviceInfoIntervalInMs
            : 15*60*1000;

        public static LoginResult LoginResult => Instance.LoginResult;

        public static ElranexServiceHeader ServiceHeader => Instance?.ServiceHeader;

        public static IDeviceUser LoggedInUser => Instance?.LoggedInUser;

        public static string DeviceToken
        {
            get { return Instance.DeviceToken; }
            set { Instance.DeviceToken = value; }
        }

        #endregion

        #region Logging

        public static void Log(string message, string content, TimeSpan duration = default,
            DeviceLogLevel type = DeviceLogLevel.Information, string methodInfo = "")
        {
            Instance.Log(message, content, duration, type, methodInfo);
        }

        public static void Log(string message, Exception exception, TimeSpan duration = default,
            DeviceLogLevel type = DeviceLogLevel.Error, string methodInfo = "")
        {
            Instance.Log(message, exception, duration, type, methodInfo);
        }

        public static void ClearLog()
        {
            Instance.ClearLog();
        }

        #endregion

        /// <summary>
        /// While not initialized the files are dropped here without being forwarded or kept.
        /// </summary>
        public static void PutDbFiles(List<IDeviceDbFile> dbFiles)
        {
            if (IsInitialized)
            {
                Instance.PutDbFiles(dbFiles);
            }
        }

        public static void PutQueue(List<IDeviceQueueItem> queueItems)
        {
            if (IsInitialized)
            {
                Instance.PutQueue(queueItems);
            }
        }

        /// <summary>
        /// Returns null when not initialized, so callers must check for null before using the
        /// result.
        /// </summary>
        public static LoginResult Login(string username, string password)
        {
            if (!IsInitialized)
            {
                return null;
            }

            return Instance.Login(username, password);
        }
        public static void Logout()
        {
            if (IsInitialized)
            {
                Instance.Logout();
            }
        }
        public static void SendInfo()
        {
            Instance.SendInfo();
        }

        /// <summary>
        /// Unlike Login, this forwards without checking IsInitialized.
        /// </summary>
        public static LoginResult LoginOffline(string username, string password, string emplNum)
        {
           
            return Instance.LoginOffline(username, password, emplNum);

        }
    }
}
