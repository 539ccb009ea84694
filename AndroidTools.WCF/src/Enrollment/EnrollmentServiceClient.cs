/*
 * Wraps the enrollment service over WCF, handing EnrollDevice to the ClientBase channel. The
 * parameterless constructor targets the address the helper derives from a fixed local name.
 * CreateDefault instead builds a separate client for a given service name and makes sure it
 * carries a ClientCredentials behavior. Dispose aborts first, then disposes the inner channel only
 * while the client is not in the Closed state.
 */
using System;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Model.Types.Enrollment;
using Model.WCF.Helpers;
using Model.WCF.Services.Enrollment;
using SOLRIFEN.WCF.Tools;

namespace AndroidTools.WCF.Enrollment
{
    public class EnrollmentServiceClient : ClientBase<IEnrollmentService>, IEnrollmentService, IDisposable
    {
        public EnrollmentServiceClient()
            : base(WcfHelper.CreateInternalBasicHttpBinding(), WcfHelper.GetEndpointAddressFromElranexServiceName("https://localhost"))
        {

        }

        // This WCF client has no endpoint configuration files, so there are no configuration-name constructors.

        public EnrollmentServiceClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {

        }

        /// <summary>
        /// Returns a new client and leaves the instance it is called on unchanged; unlike the
        /// connect client, it attaches no header behavior.
        /// </summary>
        public IEnrollmentService CreateDefault(string elranexServiceName)
        {
            Binding binding = WcfHelper.CreateInternalBasicHttpBinding();
            EndpointAddress address = WcfHelper.GetEndpointAddressFromElranexServiceName(elranexServiceName);

            EnrollmentServiceClient client = new EnrollmentServiceClient(binding, address);

            // Reading Behaviors by reflection yields the type-keyed collection, so the credentials
            // check below is a lookup by type and an existing ClientCredentials is kept.
            System.Collections.ObjectModel.KeyedCollection<Type, System.ServiceModel.Description.IEndpointBehavior> behaviors = ( System.Collections.ObjectModel.KeyedCollection<Type, System.ServiceModel.Description.IEndpointBehavior>) client.Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(client.Endpoint);

            if (!behaviors.Contains(typeof(System.ServiceModel.Description.ClientCredentials)))
            {
                System.ServiceModel.Description.ClientCredentials clientCredentials = new System.ServiceModel.Description.ClientCredentials();
                behaviors.Add(clientCredentials);
            }

            return client;
        }

        /// <summary>
        /// Passes the key straight to the service and returns its result unchanged.
        /// </summary>
        public EnrollmentResult EnrollDevice(string enrollmentKey)
        {
            return Channel.EnrollDevice(enrollmentKey);
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Abort drops the connection without a graceful close before Dispose(true) runs;
            // SuppressFinalize then keeps the finalizer from running.
            Abort();
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(Boolean disposing)
        {
            // After Abort the client is closed and its channel gone; .NET's WCF refuses InnerChannel then.
            if (disposing && State != CommunicationState.Closed)
            {
                InnerChannel?.Dispose();
            }
        }

        /// <summary>
        /// The finalizer takes the non-disposing path, which does nothing.
        /// </summary>
        ~EnrollmentServiceClient()
        {
            Dispose(false);
        }

        #endregion IDisposable Members
    }
}
