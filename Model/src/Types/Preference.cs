using SQLite;

namespace Model.Types
{
    /// <summary>
    /// Names of the settings kept as Preference rows. Where parts name the same setting
    /// differently, the other names are aliases of the one the enrollment writes.
    /// </summary>
    public enum SettingsKey
    {
        Unknown,
        // Service URLs from the enrollment and login answers
        ConnectServiceURL,
        SyncStreamServiceURL,
        TimeMaterialURL,
        ExpenseURL,
        SalesServiceURL,
        InventoryUrl,
        StoreUrl,
        ServiceServiceUrl,
        PrintServiceURL,
        ComeAndGoServiceURL,
        QuickCountPrintingServerUrl,
        // Enrollment
        OrginazationsId,
        CompanyId,
        EnrollmentKey,
        Enrolled,
        // User
        EmployeeNumber,
        UserName,
        UserPassword,
        LoggedIn,
        RememberMe,
        EmployeeIdSignedIn,
        PickTicketEmployee,
        // Cloud storage and sync
        AzureAccount,
        AzureKey,
        LastDBSyncDate,
        ShouldSyncLocationsAgain,
        // Printing
        DefaultPrinter,
        DefaultPrinterIp,
        DefaultPrinterPort,
        DefaultPrinterSerial,
        DefaultPrinterType,
        DefaultTicketPrinter,
        RemotePrinter,
        // Other names of the settings above (aliases last, so they do not shift the numbers)
        InventoryWcfService = InventoryUrl,
        PrintReportsToServerWcfUrl = PrintServiceURL,
        EnrollKey = EnrollmentKey,
        EnrollNumber = Enrolled,
        SolrifenEnrollmentKey = EnrollmentKey
    }

    public enum PrefType
    {
        STRING,
        BOOL,
        // Names other callers use for the same types.
        String = STRING,
        Bool = BOOL
    }

    /// <summary>
    /// One setting, stored in the private database; the key is the row's primary key.
    /// </summary>
    public class Preference
    {
        [PrimaryKey]
        public SettingsKey PrefName { get; set; }

        public PrefType PrefType { get; set; }

        public string PrefValue { get; set; }
    }

    /// <summary>
    /// An enrollment key this device has been enrolled with.
    /// </summary>
    public class EnrollmentKeyInfo
    {
        [PrimaryKey]
        public string Key { get; set; }

        public string Description { get; set; }
    }
}
