/*
 * Lists the values identifying a device, its account, user, language, app bundle and enrollment
 * key, together with a security token and the device's platform and type.
 */
using SOLRIFEN.Model.Enums;

namespace SOLRIFEN.WCF.Interfaces
{
    public interface IElranexServiceHeader
    {
        string DeviceID { get; set; }
        string AccountID { get; set; }
        string DeviceName { get; set; }
        string AccountName { get; set; }
        DevicePlatformType DevicePlatform { get; set; }
        string Language { get; set; }
        string SecurityToken { get; set; }
        string BundleId { get; set; }
        string DeviceType { get; set; }
        string EnrollmentKey { get; set; }
        string Username { get; set; }
    }
}
