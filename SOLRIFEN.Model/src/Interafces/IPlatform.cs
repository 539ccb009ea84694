/*
 * Abstracts per-platform device access: status and app info, a device id, writing raw files, and
 * writing and reading back a LoginResult.
 */
using SOLRIFEN.Model.SharedTypes.Enrollment;

namespace SOLRIFEN.Model.Interafces
{
    public interface IPlatform
    {
        IDeviceStatusInfo GetStatusInfo();
        string DeviceName { get; }
        string DeviceType { get; }
        IDeviceApp GetAppInfo();
        string GetOrCreateDeviceId();
        void WriteLoginResult(LoginResult loginResult);
        void WriteFile(string path, byte[] data);
        LoginResult ReadLoginResult();

    }
}
