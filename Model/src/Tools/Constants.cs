/*
 * Shared values for the whole app: culture and folder names, service type identifiers, preference
 * keys, menu titles, icon file names, geocoder URL templates and database file names. Members
 * marked const are copied into the calling code when it is compiled. The static fields are read at
 * run time and any code can reassign them.
 */
namespace Model.Tools
{
  using PCLStorage;
  /// <summary>
  /// A static class, so it cannot be instantiated and holds only shared members.
  /// </summary>
  public static class Constants
  {
    public const string DefaultCulture = "en-US";
    public const string ConfigFolder = "Config";
    public const int OnlineCheckTimeout = 3000;
    public const int LogsToKeep = 100;

    #region ServiceTypes

    /// <summary>
    /// Service type identifiers are lowercase consts, so another assembly picks up a changed value
    /// only after it is rebuilt.
    /// </summary>
    public const string ServiceType_SyncStream = "syncstream";

    public const string ServiceType_TimeMaterial = "timematerial";

    public const string ServiceType_Expense = "expense";

    public const string ServiceType_ComeAndGo = "comeandgo";

    /// <summary>
    /// This is the only service type value that contains a space.
    /// </summary>
    public const string ServiceType_ConnectService = "connect service";

    public const string ServiceType_Sales = "sales";

    public const string ServiceType_Inventory = "inventory";

    public const string ServiceType_Store = "store";

    public const string ServiceType_Service = "service";

    public const string ServiceType_Print = "print";
    #endregion

    /// <summary>
    /// Composite format template, for example string.Format(PersonalDbLocalFileName, "42") gives
    /// "PersonalDB_42.db", so each value passed in gets its own file name.
    /// </summary>
    public const string PersonalDbLocalFileName = "PersonalDB_{0}.db";

    //These are used for saving settings on the phone

    public const string Username_setting = "_internal_.username";
    /// <summary>
    /// These preference keys, like the username key above, share the "_internal_." prefix and are
    /// plain consts.
    /// </summary>
    public const string Password_setting = "_internal_.password";
    public const string Remember_setting = "_internal_.remember";
    public const string Location_setting = "_internal_.location";

    //These are mostly used by IMenuAndDesktopSupported modules for considering defaults (title, icons, IsSupported etc.)

    public const string MenuItemTitle = "MenuTitle";
    /// <summary>
    /// Like the other keys in this group, the value is a key name, and the desktop order key is the
    /// next one.
    /// </summary>
    public const string MenuItemIconPath = "MenuIconPath";
    public const string MenuItemDesktopIconPath = "DesktopIconPath";
    public const string MenuItemIndex = "MenuIndex"; //Desktop Order
    public const string MenuItemModuleTitle = "ModuleTitle";
    public const string MenuItemModuleIconPath = "ModuleIconPath";

    //CACHE Folders
    public const string TempFolderName = "Temp";

    //ICONS
    public const string AnalyzerPrivateDashboard = "lock_locked.png";
    public const string AnalyzerPublicDashboard = "lock_unlocked.png";

    public const string AnalyzerDesktopIconPath = "chart_barBig.png";
    public const string ReportsDesktopIconPath = "reportsBig.png";
    public const string AnalyzerMenuIconPath = "chart_bar.png";
    public const string ReportsMenuIconPath = "reports.png";

    #region //ModulesIcons and titles

    //PrinterSettings

    public const string MenuTitle_PrinterSettings = "Printer Settings";
    public const string MenuIconPath_PrinterSettings = "printer.png";

    /// <summary>
    /// Holds the same file name as MenuIconPath_PrinterSettings but is a separate constant, so
    /// changing one leaves the other as it is.
    /// </summary>
    public const string Icon_Printer = "printer.png";
    public const string Icon_Printer_64 = "printer_64.png";
    public const string Icon_Printer_BT = "printer_bluetooth.png";
    public const string Icon_Printer_Wifi = "printer_wifi.png";

    //Path template for the web api endpoints
    public static string GoogleGeocoderUri = "http://maps.googleapis.com/maps/api/geocode/xml?address={0}&sensor=false";
    /// <summary>
    /// Composite format template that takes latitude as {0} and longitude as {1}, in that order. If
    /// doubles are formatted under a culture with a comma decimal separator, the comma collides
    /// with the separator between latitude and longitude in the query.
    /// </summary>
    public static string GoogleReverseGeocoderUri = "http://maps.googleapis.com/maps/api/geocode/xml?latlng={0},{1}&sensor=false";

    /// <summary>
    /// From here on, most values are static fields rather than consts, so any code can replace them
    /// at run time and readers see the new value.
    /// </summary>
    public static double DeviceLocationUpdateInterval = 2.0;

    /// <summary>
    /// A single fixed file name, unlike PersonalDbLocalFileName, which needs a format argument.
    /// </summary>
    public static string PrivateDbFileName = "privatedb.db";

    #region Database

    /// <summary>
    /// A static field, so the enrollment endpoint can be reassigned at run time without rebuilding
    /// the code that reads it.
    /// </summary>
    public static string EnrollmentServiceEndpointUrl = "https://cloud.service.example/EnrollmentService.svc";
    #endregion

    #region //Logout strings

    public static string MenuTitle_Logout = "Logout";
    public static string MenuIconPath_LogOut = "power.png";
    #endregion

    #region //Absences

    public static string MenuTitle_Absence = "Absence";
    public static string Icon_Absence = "absence.png";
    /// <summary>
    /// Each feature pairs a small icon with a larger "Big" desktop image, as here with absence.png
    /// and absenceBig.png.
    /// </summary>
    public static string DesktopItemImagePath_Absence = "absenceBig.png";
    #endregion

    #region //Desktop

    public static string MenuTitle_Desktop = "Home";

    public static string MenuIconPath_MainPage = "home.png";
    #endregion

    #region //Service

    public static string ModuleName_Service = "Service";
    public static string MenuTitle_RegisterTime = "Register Time";
    public static string ModuleIcon_Service = "service_module.png";
    public static string Icon_RegisterTime = "registerTime.png";
    /// <summary>
    /// The desktop image follows the same "Big" suffix pattern as the other features in this group.
    /// </summary>
    public static string DesktopItemImagePath_RegisterTime = "registerTimeBig.png";

    public static string MenuTitle_Mileage = "Milage";
    public static string Icon_Mileage = "milage.png";
    public static string DesktopItemImagePath_Mileage = "milageBig.png";

    public static string MenuTitle_Timesheet = "Timesheet";
    public static string Icon_Timesheet = "timesheet.png";
    public static string DesktopItemImagePath_Timesheet = "timesheetBig.png";

    #endregion

    #region //Preferences

    public static string MenuTitle_LogsAndSync = "Logs and Sync";
    public static string MenuIconPath_LogAndSync = "logs.png";

    public static string MenuTitle_DesktopSettings = "Desktop Settings";
    public static string MenuIconPath_DesktopSettings = "desktopSettings.png";

    public static string MenuTitle_AppSettings = "App Settings";
    public static string MenuIconPath_AppSettings = "appSettings.png";
    #endregion

    #region //Documents

    public static string MenuTitle_Documents = "Documents";
    public static string Icon_Documents = "documents.png";
    public static string DesktopItemImagePath_Documents = "documentsBig.png";

    #endregion

    #region //PerdiemsAndReimursements

    public static string MenuTitle_Perdiems = "Perdiems";
    public static string Icon_Perdiems = "perdiems.png";
    public static string DesktopItemImagePath_Perdiems = "perdiemsBig.png";

    #endregion

    #region //DesktopLanguages
    public static string MenuIconPath_DesktopLanguages = "globe.png";
    #endregion

    #region//DesktopQueueItems
    /// <summary>
    /// This group names its files with an "ic_" prefix and a "_big" suffix instead of the "Big"
    /// suffix used elsewhere.
    /// </summary>
    public static string MenuTitle_QueuesStatus = "Queues Status";
    public static string Icon_QueuesStatus = "ic_queue_items.png";
    public static string DesktopItemImagePath_QueuesStatus = "ic_queue_items_big.png";
    #endregion

    #endregion
  }
}
