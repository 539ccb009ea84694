/*
 * Forwards each device-admin operation unchanged to the WCF channel proxy for
 * IDeviceAdminServiceInstance. Use CreateDefault to get a working client. It builds a new instance
 * from WcfHelper's binding and from an address derived from a service name. It then attaches an
 * ElranexEndpointBehavior holding the caller's header object and adds ClientCredentials if it is
 * missing. The behaviours are added before any operation is called, because the channel opens on
 * first use.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Description;
using SOLRIFEN.Model.DeviceManagementService;
using SOLRIFEN.Model.SharedTypes.Enrollment;
using SOLRIFEN.WCF.Interfaces;
using SOLRIFEN.WCF.Tools;

namespace SOLRIFEN.WCF.Services
{
    /// <summary>Client of the device-admin service; every call carries the SOLRIFEN service header.</summary>
    public class DeviceAdminServiceClient : ClientBase<IDeviceAdminServiceInstance>, IDeviceAdminServiceInstance
    {
        public DeviceAdminServiceClient()
            : base(WcfHelper.CreateInternalBasicHttpBinding(), new EndpointAddress("https://localhost"))
        {
        }

        /// <summary>
        /// CreateDefault uses this constructor; a client built with it directly gets no header
        /// behaviour.
        /// </summary>
        public DeviceAdminServiceClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Leaves this instance untouched and serves only as a factory for a new, configured
        /// client.
        /// </summary>
        public IDeviceAdminServiceInstance CreateDefault(ElranexServiceHeader elranexServiceHeader, string elranexServiceName)
        {
            // elranexServiceName must be an absolute URI string, since WcfHelper parses it with
            // new Uri, which throws on a relative or malformed value; SERVICES_BASE_URL may then
            // replace its scheme, host and port.
            var client = new DeviceAdminServiceClient(WcfHelper.CreateInternalBasicHttpBinding(),
                WcfHelper.GetEndpointAddressFromElranexServiceName(elranexServiceName));
            // Reads the endpoint's Behaviors property by reflection on its runtime type and casts
            // it to a collection keyed by behaviour type.
            var behaviors = (KeyedCollection<Type, IEndpointBehavior>)client.Endpoint.GetType().GetTypeInfo()
                .GetDeclaredProperty("Behaviors").GetValue(client.Endpoint);
            behaviors.Add(new ElranexEndpointBehavior { ElranexServiceHeader = elranexServiceHeader });
            // Checked first because the keyed collection throws ArgumentException when a second
            // behaviour of the same type is added.
            if (!behaviors.Contains(typeof(ClientCredentials))) behaviors.Add(new ClientCredentials());
            return client;
        }

        /// <summary>
        /// Faults and communication errors from the channel reach the caller unchanged; none of
        /// these members adds handling of its own.
        /// </summary>
        public DeviceIntervalInfo Ping() => Channel.Ping();
        public DeviceIntervalInfo UpdateDeviceStatus(DeviceStatusInfo statusInfo) => Channel.UpdateDeviceStatus(statusInfo);
        /// <summary>
        /// The _Compressed variants take bytes the caller has already encoded; nothing is
        /// compressed here.
        /// </summary>
        public DeviceIntervalInfo UpdateDeviceStatus_Compressed(byte[] statusInfo) => Channel.UpdateDeviceStatus_Compressed(statusInfo);
        public DeviceIntervalInfo UpdateDeviceApp(DeviceStatusInfo statusInfo, DeviceAppInfo appInfo) => Channel.UpdateDeviceApp(statusInfo, appInfo);
        public DeviceIntervalInfo UpdateDeviceApp_Compressed(byte[] statusInfo, byte[] appInfo) => Channel.UpdateDeviceApp_Compressed(statusInfo, appInfo);
        public LoginResult Authenticate(LoginRequest loginRequest) => Channel.Authenticate(loginRequest);
        public LoginResult AuthenticateEnrollment(LoginRequest loginRequest) => Channel.AuthenticateEnrollment(loginRequest);
        public byte[] GetLanguageDatabase(string bundleId) => Channel.GetLanguageDatabase(bundleId);
    }
}
