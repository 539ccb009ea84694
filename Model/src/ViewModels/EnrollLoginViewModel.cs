using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using SOLRIFEN.Model.SharedTypes.Enrollment;
using SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations;
using Model.Interfaces;
using Model.Types;
using Model.Types.AppConfig;
using Model.Tools;
using Xamarin.Essentials;
using Xamarin.Forms;
using DeviceLogLevel = SOLRIFEN.Model.Enums.DeviceLogLevel;
using EnrollmentResult = Model.Types.Enrollment.EnrollmentResult;
using ElranexServiceInfo = Model.Types.Enrollment.ElranexServiceInfo;

namespace Model.ViewModels {
	using SOLRIFEN = SOLRIFEN.Solrifen;
	/// <summary>
	/// Drives device enrollment, user login, logout and unenrollment, and writes each outcome into
	/// the settings held by settingsViewModel.
	/// </summary>
	public class EnrollLoginViewModel : PortableTools.MVVMHelpers.BaseViewModel {
		protected SettingsViewModel settingsViewModel;

		private bool _isEnrolling;

		public bool IsEnrolling {
			get { return _isEnrolling; }
			set { _isEnrolling = value; OnPropertyChanged("IsEnrolling"); }
		}

		private bool _isAuthenticating;

		public bool IsAuthenticating {
			get { return _isAuthenticating; }
			set { _isAuthenticating = value; OnPropertyChanged("IsAuthenticating"); }
		}

		private bool _isSyncing;

		public bool IsSyncing {
			get { return _isSyncing; }
			set { _isSyncing = value; OnPropertyChanged("IsSyncing"); }
		}

		private bool _isExtracting;

		public bool IsExtracting {
			get { return _isExtracting; }
			set { _isExtracting = value; OnPropertyChanged("IsExtracting"); }
		}

		private bool _isSyncingCompleted;

		public bool IsSyncingCompleted {
			get { return _isSyncingCompleted; }
			set { _isSyncingCompleted = value; OnPropertyChanged("IsSyncingCompleted"); }
		}

		private byte[] _defaultBackgroundImage;
		public byte[] DefaultBackgroundImage {
			get { return _defaultBackgroundImage; }
			set { _defaultBackgroundImage = value; OnPropertyChanged("DefaultBackgroundImage"); }
		}

		public string Username = string.Empty;




		public delegate void EnrollCompletedDelegate(EnrollmentResult result, Exception exceptionThrown = null);

		public delegate void LoginCompletedDelegate(Exception exceptionThrown = null);




		public event EnrollCompletedDelegate OnEnrollCompleted;


		public event LoginCompletedDelegate OnAuthenticationCompleted;

		public event LoginCompletedDelegate OnLogoutCompleted;




		#region Platforms & Vars

		/// <summary>
		/// Field initializers run before the constructor body, so a failure to resolve IPlatform is
		/// thrown from the constructor as well.
		/// </summary>
		private IPlatform _platform = Shell.PCL.Components.ComponentsContainer.Context.Resolve<IPlatform>();

		#endregion




		/// <summary>
		/// The device id is requested at construction, so it exists before any enrollment or login
		/// call.
		/// </summary>
		public EnrollLoginViewModel() {
            try {
				settingsViewModel = Shell.PCL.Components.ComponentsContainer.Context.Resolve<SettingsViewModel>();
				_platform.GetOrCreateDeviceId();
			} catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Empty key, a failed service call or an offline key mismatch all end in Unenroll, so a
        /// failed re-enrollment also drops the current enrollment. OnEnrollCompleted is raised on
        /// every path, with a null result on failure.
        /// </summary>
        public void Enroll(string enrollmentKey, string description) {
			Exception exceptionThrown = null;
			EnrollmentResult result = null;

			var solrifenInit = Shell.PCL.Components.ComponentsContainer.Context.Resolve<ISolrifenInitializer>();
			solrifenInit.Initialize(enrollmentKey);
			if (string.IsNullOrEmpty(enrollmentKey)) {
				exceptionThrown = new Exception("The enrollment key is empty.");
			} else if (Tool.IsOnline(false)) {
				var client = GetDefaultEnrollmentServiceClient();

				// Only the online path sets this, but it is reset on every path after the branch.
				IsEnrolling = true;
				// Service errors are captured rather than thrown, and result stays null.
				try { result = client.EnrollDevice(enrollmentKey); } catch (Exception ex) { exceptionThrown = ex; }
			} else {
				// Offline, the key can only be checked against the one already stored; a device
				// that was never enrolled cannot enroll offline.
				var el = settingsViewModel.GetSettingsValue(SettingsKey.EnrollmentKey);
				if (string.IsNullOrEmpty(el)) {
					exceptionThrown = new Exception("Your device seem to not have an available internet connection at the moment. Please try again later.");
				} else if (el != enrollmentKey) {
					exceptionThrown = new Exception("Invalid enrollment key.");
				}
			}

			IsEnrolling = false;

			// Online with neither a result nor an exception, this branch and the Unenroll branch
			// are both skipped, so stored settings stay unchanged.
			if (exceptionThrown == null && result != null) {
				// Old URLs and user data are cleared first, so services missing from the new
				// result and data from the previous enrollment do not survive.
				ClearAllServicesUrl();
				ClearOldSettings();
				// result.Services must not be null: a null list throws outside any catch, so the
				// exception leaves Enroll and OnEnrollCompleted is not raised.
				foreach (ElranexServiceInfo service in result.Services) {
					SettingsKey key = GetSettingsKeyForService(service.ServiceType);
					if (key != SettingsKey.Unknown)
						settingsViewModel.SetSetting(new Preference { PrefName = key, PrefType = PrefType.STRING, PrefValue = service.ServiceUrl }).Wait();
				}
				settingsViewModel.SetSetting(new Preference { PrefName = SettingsKey.OrginazationsId, PrefType = PrefType.STRING, PrefValue = result.OrganizationId.ToString() }).Wait();
				settingsViewModel.SetSetting(new Preference { PrefName = SettingsKey.CompanyId, PrefType = PrefType.STRING, PrefValue = result.CompanyId.ToString() }).Wait();
				settingsViewModel.SetSetting(new Preference { PrefName = SettingsKey.EnrollmentKey, PrefType = PrefType.STRING, PrefValue = enrollmentKey }).Wait();
				// Enrolled is written last, after the ids and key, so an interrupted sequence
				// never leaves a device marked enrolled without them.
				settingsViewModel.SetSetting(new Preference { PrefName = SettingsKey.Enrolled, PrefType = PrefType.BOOL, PrefValue = bool.TrueString }).Wait();
				SaveEnrollment(enrollmentKey, description);

				// The key becomes a folder name under the documents path; CreateDirectory does
				// nothing when the folder already exists.
				Directory.CreateDirectory(Path.Combine(Tool.InternalDocumentsPath, enrollmentKey));
			} else if (exceptionThrown != null) {
				// Offline with the stored key there is neither error nor result: the enrollment is kept.
				Unenroll().Wait();
            }

			// When called through EnrollAsync, handlers run on a thread-pool thread, not the UI
			// thread.
			if (OnEnrollCompleted != null)
				OnEnrollCompleted(result, exceptionThrown);
		}

        /// <summary>
        /// Adds the key to the saved list only when no entry has the same Key, so re-enrolling with
        /// a known key never duplicates it.
        /// </summary>
        public void SaveEnrollment(string enrollment, string desc) {
            if (!settingsViewModel.GetEnrollmentKeys().Result.Any(i => i.Key == enrollment))
                settingsViewModel.SaveEnrollmentKey(enrollment, desc);
        }

        #region Token

        /// <summary>
        /// Returns the failure instead of throwing; null means success. Every failure, including
        /// empty input, ends in Logout, which also clears credentials from an earlier session.
        /// </summary>
        public async Task<Exception> Authenticate(string username, string password) {
            // Log In to SOLRIFEN
            SOLRIFEN.Log($"Authenticating User: {username} ...", "Logging In", type: DeviceLogLevel.Information);

            Exception thrownException = null;
            string emplNumber = "";

            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password)) {
                SOLRIFEN.Log("Either Username or Password was empty.", "Logging In", type: DeviceLogLevel.Fault);
                thrownException = new Exception("Either Username or Password is empty.");
            } else {
                try {
                    IsAuthenticating = true;
                    // Username is set before the server answers and keeps the new value even when
                    // login fails.
                    Username = username;

                    #region WCF Authentication (Authenticate3)

                    LoginResult result = SOLRIFEN.Login(username, password);

                    if (result != null) {
                        SOLRIFEN.Log("User is Authenticated", $"Logging In", type: DeviceLogLevel.Information);
                        SOLRIFEN.Log("Retreiving App Configurations Respectively...", $"Logging In", type: DeviceLogLevel.Information);

                        // Save Server App Configurations
                        await GetAppConfig(result.EnrollmentSetup?.ApplicationConfiguration);

                        emplNumber = result.EmployeeNumber;
                        // Stored service URLs are replaced only when the server sends a non-empty
                        // list; otherwise the existing URLs stay in use.
                        if (result.EnrollmentSetup?.Services != null && result.EnrollmentSetup.Services.Any()) {
                            ClearAllServicesUrl();
                            SOLRIFEN.Log($"Services URLs Count {result.EnrollmentSetup?.Services?.Count}", $"Services URLs Count {result.EnrollmentSetup?.Services?.Count}", type: DeviceLogLevel.Information);

                            foreach (var service in result.EnrollmentSetup.Services) {
                                var key = GetSettingsKeyForService(service.ServiceType);
                                SOLRIFEN.Log("Service URL Retrieved", $"{key} retrieved successfully.", type: DeviceLogLevel.Information);

                                if (key != SettingsKey.Unknown)
                                    await settingsViewModel.SetSetting(new Preference {
                                        PrefName = key,
                                        PrefType = PrefType.STRING,
                                        PrefValue = service.ServiceUrl
                                    });
                            }
                        }
                    } else {
                        SOLRIFEN.Log("The server did not return a login result", "Logging In", type: DeviceLogLevel.Fault);
                        // A null login result becomes an exception, so it takes the same
                        // catch-and-logout path as a server error.
                        throw new Exception("The server did not return a login result");
                    }
                    #endregion
                } catch (Exception ex) {
                    thrownException = ex;
                    Tool.WriteExceptionMessagesToOutputBox(ex);
                    SOLRIFEN.Log($"Exception at EnrllLoginViewModel Authenticate", ex, type: DeviceLogLevel.Fault);
                }
            }

            if (thrownException == null) {
                // Check if the old logged in user is different from {username}
                var lastLoggedInUsername = GetLoggedInUserName();
                // Skipped on first login, when no user is stored. A different user loses the
                // previous LastDBSyncDate, so their sync does not resume from another user's date.
                if (!string.IsNullOrEmpty(lastLoggedInUsername) && Username != lastLoggedInUsername) {
                    SOLRIFEN.Log("Last User Logged In", $"Deleting Last Logged In User ({lastLoggedInUsername}) to Save the New User.", type: DeviceLogLevel.Information);

                    // Clear stuffs
                    settingsViewModel.DeleteSetting(SettingsKey.LastDBSyncDate).Wait();
                }

                // Both static holders get the number before it is persisted.
                Tool.EmployeeNumber = emplNumber;
                Util.EmployeeNumber = emplNumber;

                // Save Login Preferences
                settingsViewModel.SetSetting(new Preference { PrefName = SettingsKey.EmployeeNumber, PrefType = PrefType.STRING, PrefValue = emplNumber }).Wait();
                settingsViewModel.SetSetting(new Preference { PrefName = SettingsKey.UserName, PrefType = PrefType.STRING, PrefValue = username }).Wait();
                settingsViewModel.SetSetting(new Preference { PrefName = SettingsKey.UserPassword, PrefType = PrefType.STRING, PrefValue = password }).Wait();
                // LoggedIn is written after the username, password and employee number.
                settingsViewModel.SetSetting(new Preference { PrefName = SettingsKey.LoggedIn, PrefType = PrefType.BOOL, PrefValue = bool.TrueString }).Wait();
                // The signed-in device reports its database files and app info to SOLRIFEN, once the user's databases are open.
                foreach (var db in Shell.PCL.Components.ComponentsContainer.Context.Resolve<System.Collections.Generic.IEnumerable<Model.Databases.BaseDB>>()) db.GetConnection();
                SOLRIFEN.PutDbFiles(Shell.PCL.Components.ComponentsContainer.Context.Resolve<IAnalyzerViewModel>().GetDirectoryInfo());
                SOLRIFEN.SendInfo();

                SOLRIFEN.Log("Last User Logged In", $"Saved the New User ({username}) and his Employee Number ({emplNumber})", type: DeviceLogLevel.Information);
            } else {
                SOLRIFEN.Log("Logging Out", "Logging In process failed, Logging Out Right Now.", type: DeviceLogLevel.Fault);
                await Logout();
                SOLRIFEN.Log("Logged Out", "Logged Out", type: DeviceLogLevel.Information);
            }

            return thrownException;
        }

        private async Task GetServerInfo(ServerInfoResult serverinfo = null) {
        }




        /// <summary>Saves app configurations returned from server</summary>
        private async Task GetAppConfig(ApplicationConfigurationInfo appconfig = null) {
            var appConfigService = Shell.PCL.Components.ComponentsContainer.Context.Resolve<IAppConfigService>();

            await appConfigService.GetAppConfig(appconfig);

            SOLRIFEN.Log("App Configurations Retrieved.", "Logging In", type: DeviceLogLevel.Information);
        }

        /// <summary>
        /// Never throws; errors are logged. OnLogoutCompleted fires only when the deletes and
        /// SOLRIFEN.Logout succeed. A failure clearing the remembered password is logged and does
        /// not stop the event.
        /// </summary>
        public async Task Logout() {
			try {
				settingsViewModel.DeleteSetting(SettingsKey.UserName).Wait();
				settingsViewModel.DeleteSetting(SettingsKey.UserPassword).Wait();
				settingsViewModel.DeleteSetting(SettingsKey.LoggedIn).Wait();
				SOLRIFEN.Logout(); // Logout from SOLRIFEN

				try {
					await settingsViewModel.SaveUserBoolPref("rememberpwd", false);
					await settingsViewModel.SaveUserStringPref("pwd", string.Empty);
				} catch (Exception ex) {
					Tool.WriteExceptionMessagesToOutputBox(ex);
					SOLRIFEN.Log($"Exception at EnrllLoginViewModel LogOut", ex, type: DeviceLogLevel.Fault);
				}

				if (OnLogoutCompleted != null)
					OnLogoutCompleted(null);
			} catch (Exception ex) {
				SOLRIFEN.Log($"Exception at EnrllLoginViewModel LogOut", ex, type: DeviceLogLevel.Fault);
			}
		}

        public string GetEnrollmentKey() {
            return settingsViewModel.GetSettingsValue(SettingsKey.EnrollmentKey);
        }

        public string GetLoggedInUserName() {
            return settingsViewModel.GetSettingsValue(SettingsKey.UserName);
        }

        /// <summary>
        /// Removes the enrollment ids and stored credentials, uninitializes SOLRIFEN, then runs
        /// Logout. Saved service URLs and the saved enrollment key list are left in place.
        /// </summary>
        public async Task Unenroll() {
            SOLRIFEN.Log("UnEnrolling...", "Will Delete Saved Enrollment Info.", type: DeviceLogLevel.Information);

            await settingsViewModel.DeleteSetting(SettingsKey.OrginazationsId);
            await settingsViewModel.DeleteSetting(SettingsKey.CompanyId);
            await settingsViewModel.DeleteSetting(SettingsKey.EnrollmentKey);
            await settingsViewModel.DeleteSetting(SettingsKey.Enrolled);

            await settingsViewModel.DeleteSetting(SettingsKey.UserName);
            await settingsViewModel.DeleteSetting(SettingsKey.UserPassword);
            await settingsViewModel.DeleteSetting(SettingsKey.RememberMe);

            SOLRIFEN.Log("UnEnrolled", "Enrollment Info Deleted Successfully", type: DeviceLogLevel.Information);

            var solrifenInit = Shell.PCL.Components.ComponentsContainer.Context.Resolve<ISolrifenInitializer>();
            solrifenInit.Uninitialize();

            await Logout();
        }

        #endregion

        #region WCF Service Clients
        protected WCF.Services.Enrollment.IEnrollmentService GetDefaultEnrollmentServiceClient() {
            return WCF.Services.Services.GetEnrollmentService();
        }

		protected WCF.Services.Connect.IConnectService GetDefaultConnectServiceClient() {
			return WCF.Services.Services.GetConnectService();
		}
		#endregion

		/// <summary>
		/// The match ignores case through ToLower, so "SyncStream" maps to SyncStreamServiceURL.
		/// Unmatched types give Unknown, and a null serviceType throws. A new service needs a case
		/// here and a delete in ClearAllServicesUrl.
		/// </summary>
		public SettingsKey GetSettingsKeyForService(string serviceType) {
            SOLRIFEN.Log($"Looking for the Key of Service {serviceType}", "Starting Map between Key and ServiceType.", type: DeviceLogLevel.Information);

            var key = SettingsKey.Unknown;
            switch (serviceType.ToLower()) {
                case "connect service":
                    key = SettingsKey.ConnectServiceURL;
                    break;
                case "syncstream":
                    key = SettingsKey.SyncStreamServiceURL;
                    break;
                case "timematerial":
                    key = SettingsKey.TimeMaterialURL;
                    break;
                case "expense":
                    key = SettingsKey.ExpenseURL;
                    break;
                case "sales":
                    key = SettingsKey.SalesServiceURL;
                    break;
                case "inventory":
                    key = SettingsKey.InventoryUrl;
                    break;
                case "store":
                    key = SettingsKey.StoreUrl;
                    break;
                case "service":
                    key = SettingsKey.ServiceServiceUrl;
                    break;
                case "print":
                    key = SettingsKey.PrintServiceURL;
                    break;
                case "comeandgo":
                    key = SettingsKey.ComeAndGoServiceURL;
                    break;
			}

            SOLRIFEN.Log($"Retrieved {key} for Service {serviceType}", $"{(key == SettingsKey.Unknown ? "Mapping Failed" : "Mapping Successfull")}", type: DeviceLogLevel.Information);

            return key;
        }

        /// <summary>
        /// Must cover the same keys that GetSettingsKeyForService can return.
        /// </summary>
        void ClearAllServicesUrl() {
            SOLRIFEN.Log("Clearing Old Services", "Clearing Saved Services Urls...", type: DeviceLogLevel.Information);

            settingsViewModel.DeleteSetting(SettingsKey.ConnectServiceURL).Wait();
            settingsViewModel.DeleteSetting(SettingsKey.SyncStreamServiceURL).Wait();
            settingsViewModel.DeleteSetting(SettingsKey.TimeMaterialURL).Wait();
            settingsViewModel.DeleteSetting(SettingsKey.ExpenseURL).Wait();
            settingsViewModel.DeleteSetting(SettingsKey.SalesServiceURL).Wait();
            settingsViewModel.DeleteSetting(SettingsKey.InventoryUrl).Wait();
            settingsViewModel.DeleteSetting(SettingsKey.StoreUrl).Wait();
            settingsViewModel.DeleteSetting(SettingsKey.ServiceServiceUrl).Wait();
            settingsViewModel.DeleteSetting(SettingsKey.PrintServiceURL).Wait();
            settingsViewModel.DeleteSetting(SettingsKey.ComeAndGoServiceURL).Wait();

            SOLRIFEN.Log("Cleared Old Services", "Services Urls Cleared!", type: DeviceLogLevel.Information);
        }

        void ClearOldSettings() {
            SOLRIFEN.Log("Clearing Old Settings", "ClearOldSettings() called.", type: DeviceLogLevel.Information);


            settingsViewModel.DeleteSetting(SettingsKey.EmployeeNumber).Wait();
            settingsViewModel.DeleteSetting(SettingsKey.AzureAccount).Wait();
            settingsViewModel.DeleteSetting(SettingsKey.AzureKey).Wait();
            settingsViewModel.DeleteSetting(SettingsKey.EmployeeIdSignedIn).Wait();
            settingsViewModel.DeleteSetting(SettingsKey.LastDBSyncDate).Wait();

            SOLRIFEN.Log("Cleared Old Settings", "ClearOldSettings() finished.\n Cleared EmployeeNumber, AzureAccount, AzureKey, EmployeeIdSignedIn and LastDBSyncDate.", type: DeviceLogLevel.Information);
        }

        #region Async stuff
        /// <summary>
        /// Enroll blocks on several Wait calls, so it runs on a thread-pool thread. An exception
        /// escaping Enroll faults the returned task.
        /// </summary>
        public Task EnrollAsync(string enrollmentKey, string description) {
            return Task.Factory.StartNew(() => {
                Enroll(enrollmentKey, description);
            });
        }

        public async Task<Exception> LoginAsync(string username, string password) {
            return await Authenticate(username, password);
        }

        private async Task<bool> UseNewAuthenticateMethod() {
            var pref = await settingsViewModel.GetSettingsAsync(SettingsKey.ConnectServiceURL);
            if (pref.PrefValue.EndsWith("?Login=Authenticate2")) {
                return true;
            }

            return false;
		}
        #endregion
    }
}
