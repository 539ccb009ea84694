/*
 * Defines the WCF contract through which a device pings the admin service, reports its status and
 * app state, authenticates, and downloads a language database. Ping and every status or app update
 * return a DeviceIntervalInfo. The _Compressed variants take byte arrays in place of the typed
 * objects.
 */
using SOLRIFEN.Model.DeviceManagementService;
using SOLRIFEN.Model.Interfaces;
using SOLRIFEN.Model.Interafces;
using SOLRIFEN.Model.SharedTypes.Enrollment;
using SOLRIFEN.Tools;
using System;
using System.ServiceModel;
using SOLRIFEN.WCF.Tools;

namespace SOLRIFEN.WCF.Interfaces
{
    /// <summary>
    /// ConfigurationName lets endpoint configuration refer to this contract by that name, and each
    /// operation below pins its Action and ReplyAction explicitly, so messages carry those exact
    /// strings rather than ones derived from this interface's name.
    /// </summary>
    [ServiceContract(ConfigurationName = "IDeviceAdminServiceInstance", Namespace = "http://mobienrollment.brirerio.com/schemas")]
    public interface IDeviceAdminServiceInstance
    {
        /// <summary>
        /// Sends no data and only gets back a DeviceIntervalInfo.
        /// </summary>
        [OperationContract(Action = "http://mobienrollment.brirerio.com/schemas/IDeviceManagementServiceInstance/Ping", ReplyAction = "http://mobienrollment.brirerio.com/schemas/IDeviceManagementServiceInstance/PingResponse")]
        DeviceIntervalInfo Ping();

        [OperationContract(Action = "http://mobienrollment.brirerio.com/schemas/IDeviceManagementServiceInstance/UpdateDeviceStatus", ReplyAction = "http://mobienrollment.brirerio.com/schemas/IDeviceManagementServiceInstance/UpdateDeviceStatusResponse")]
        DeviceIntervalInfo UpdateDeviceStatus(DeviceStatusInfo statusInfo);

        /// <summary>
        /// Takes the status as a byte array rather than a DeviceStatusInfo; its own Action makes it
        /// a separate message from UpdateDeviceStatus.
        /// </summary>
        [OperationContract(Action = "http://mobienrollment.brirerio.com/schemas/IDeviceManagementServiceInstance/UpdateDeviceStatus_Compressed", ReplyAction = "http://mobienrollment.brirerio.com/schemas/IDeviceManagementServiceInstance/UpdateDeviceStatus_CompressedResponse")]
        DeviceIntervalInfo UpdateDeviceStatus_Compressed(byte[] statusInfo);

        /// <summary>
        /// Sends the device status and the app state together in one call.
        /// </summary>
        [OperationContract(Action = "http://mobienrollment.brirerio.com/schemas/IDeviceManagementServiceInstance/UpdateDeviceApp", ReplyAction = "http://mobienrollment.brirerio.com/schemas/IDeviceManagementServiceInstance/UpdateDeviceAppResponse")]
        DeviceIntervalInfo UpdateDeviceApp(DeviceStatusInfo statusInfo, DeviceAppInfo appInfo);

        /// <summary>
        /// Byte-array form of UpdateDeviceApp, with one array for the status and one for the app
        /// info.
        /// </summary>
        [OperationContract(Action = "http://mobienrollment.brirerio.com/schemas/IDeviceManagementServiceInstance/UpdateDeviceApp_Compressed", ReplyAction = "http://mobienrollment.brirerio.com/schemas/IDeviceManagementServiceInstance/UpdateDeviceApp_CompressedResponse")]
        DeviceIntervalInfo UpdateDeviceApp_Compressed(byte[] statusInfo, byte[] appInfo);

        /// <summary>
        /// Both authentication operations use LoginRequest and LoginResult but have separate
        /// Actions, so WCF dispatches ordinary and enrollment logins to different methods.
        /// </summary>
        [OperationContract(Action = "http://mobienrollment.brirerio.com/schemas/IDeviceManagementServiceInstance/Authenticate", ReplyAction = "http://mobienrollment.brirerio.com/schemas/IDeviceManagementServiceInstance/AuthenticateResponse")]
        LoginResult Authenticate(LoginRequest loginRequest);

        [OperationContract(Action = "http://mobienrollment.brirerio.com/schemas/IDeviceManagementServiceInstance/AuthenticateEnrollment", ReplyAction = "http://mobienrollment.brirerio.com/schemas/IDeviceManagementServiceInstance/AuthenticateEnrollmentResponse")]
        LoginResult AuthenticateEnrollment(LoginRequest loginRequest);

        /// <summary>
        /// Returns the language database for the given bundle id as a byte array.
        /// </summary>
        [OperationContract(Action = "http://mobienrollment.brirerio.com/schemas/IDeviceManagementServiceInstance/GetLanguageDatabase", ReplyAction = "http://mobienrollment.brirerio.com/schemas/IDeviceManagementServiceInstance/GetLanguageDatabaseResponse")]
        byte[] GetLanguageDatabase(string bundleId);
        /// <summary>
        /// Has no OperationContract, so WCF leaves it out of the service description; it takes a
        /// service header and service name and returns an IDeviceAdminServiceInstance.
        /// </summary>
        IDeviceAdminServiceInstance CreateDefault(WCF.Tools.ElranexServiceHeader elranexServiceHeader, string elranexServiceName);
    }
}
