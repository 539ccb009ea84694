/*
 * Wraps calls to a remote connect service over WCF, and each service method hands its arguments to
 * the ClientBase channel and returns the reply. CreateDefault builds a fresh client on an internal
 * basic HTTP binding, using an address derived from a service name. It then attaches a
 * header-carrying endpoint behavior and a ClientCredentials behavior through the endpoint's
 * behavior collection. Dispose aborts the client before disposing its inner channel, and the
 * finalizer takes only the non-disposing path, which does nothing.
 */
using System;
using System.Reflection;
using Model.Types.Connect;
using Model.WCF.Helpers;

using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using Model.Tools;
using Model.Types.Enrollment;
using Model.WCF.Services.Connect;
using SOLRIFEN.WCF.Tools;

namespace AndroidTools.WCF.Connect
{
    /// <summary>
    /// Clients built by CreateDefault carry a ElranexEndpointBehavior holding the given header; the
    /// other constructors add no such behavior.
    /// </summary>
    public class ConnectServiceClient : ClientBase<IConnectService>, IConnectService, IDisposable
    {
       public ConnectServiceClient() { }

        // This WCF client has no endpoint configuration files, so there are no configuration-name constructors.

        public ConnectServiceClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {  
        }

        public ElranexServiceHeader ElranexServiceHeader { get; set; }

        /// <summary>
        /// Builds and returns a new client instead of configuring this instance. The header is
        /// stored on the new client and handed to its ElranexEndpointBehavior, so reassigning the
        /// client's property later does not replace the header the behavior holds.
        /// </summary>
        public IConnectService CreateDefault(ElranexServiceHeader elranexServiceHeader, string elranexServiceName)
        {
            Binding binding = WcfHelper.CreateInternalBasicHttpBinding();
            EndpointAddress address = WcfHelper.GetEndpointAddressFromElranexServiceName(elranexServiceName);

            ConnectServiceClient client = new ConnectServiceClient(binding, address);
            client.ElranexServiceHeader = elranexServiceHeader;
            // Behaviors is read by reflection as the endpoint's declared property and cast to a
            // KeyedCollection keyed by behavior type, which is what lets Contains below test by
            // type.
            KeyedCollection<Type, IEndpointBehavior> behaviors =
                (KeyedCollection<Type, IEndpointBehavior>)
                    client.Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(client.Endpoint);

            // Added without a Contains check; a second ElranexEndpointBehavior on one client would
            // make Add throw on the duplicate key, so this runs once per new client.
            behaviors.Add(new Model.WCF.Helpers.ElranexEndpointBehavior() { ElranexServiceHeader = client.ElranexServiceHeader });

            // ClientCredentials is added only when no behavior is already keyed by that type, so
            // an existing one is kept.
            if (!behaviors.Contains(typeof(ClientCredentials)))
            {
                ClientCredentials clientCredentials = new ClientCredentials();
                behaviors.Add(clientCredentials);
            }

            return client;
        }

        /// <summary>
        /// Static, so one value is shared by every instance; it is separate from the per-instance
        /// ElranexServiceHeader.
        /// </summary>
        public static ElranexServiceHeader ServiceHeader
        {
            get;
            set;
        }


        #region IDisposable Members

        /// <summary>
        /// Abort comes first, dropping the connection without a graceful close, before the inner
        /// channel is disposed; SuppressFinalize then keeps the finalizer from running.
        /// </summary>
        public void Dispose()
        {
            Abort();
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // Any exception from disposing the channel after the abort is written out through
                // WriteExceptionMessagesToOutputBox and not rethrown, so Dispose does not throw
                // from here.
                try
                {
                    InnerChannel?.Dispose();

                }
                catch (Exception ex)
                {
                    ex.WriteExceptionMessagesToOutputBox();

                }
            }
        }

        /// <summary>
        /// Calls Dispose(false), which skips all work, so finalization touches no channel.
        /// </summary>
        ~ConnectServiceClient()
        {
            Dispose(false);
        }

        #endregion IDisposable Members

        /// <summary>
        /// This and each service method below pass their arguments straight to the WCF channel and
        /// return its result without change.
        /// </summary>
        public EnrollmentResult Authenticate(Guid organizationId, string username, string password)
        {
            return Channel.Authenticate(organizationId, username, password);
        }

        public LoginResult Authenticate2(LoginRequest loginRequest)
        {
            return Channel.Authenticate2(loginRequest);
        }

        public ServerInfoResult GetServerInfo(bool includeLicenseInfo, bool includePackages, bool includePackageCabFiles, bool includeApplications, bool includeService, bool includeTasks)
        {
            return Channel.GetServerInfo(includeLicenseInfo, includePackages, includePackageCabFiles, includeApplications, includeService, includeTasks);
        }

        public byte[] GetServerInfoZipped(bool includeLicenseInfo, bool includePackages, bool includePackageCabFiles, bool includeApplications, bool includeService, bool includeTasks)
        {
            return Channel.GetServerInfoZipped(includeServiceUpdate: includeLicenseInfo,
                includePackages: includePackages, includePackageCabFiles: includePackageCabFiles,
                includeApplications: includeApplications, includeService: includeService,
                includeTasks: includeTasks);
        }

        public ApplicationConfigurationInfo GetApplicationConfiguration(string applicationType, string username, string companyName)
        {
            return Channel.GetApplicationConfiguration(applicationType, username, companyName);
        }

        public byte[] GetApplicationConfigurationZipped(string applicationType, string username, string companyName)
        {
            return Channel.GetApplicationConfigurationZipped(applicationType, username: username, companyName: companyName);
        }
    }
}
