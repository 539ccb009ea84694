/*
 * Wraps a WCF channel to the enrollment service. CreateDefault builds the client from a basic HTTP
 * binding and an endpoint resolved from a service name, makes sure the endpoint carries a
 * ClientCredentials behavior, and returns the client. EnrollDevice forwards the key through the
 * channel WCF builds for the contract and returns its EnrollmentResult. Dispose aborts the client
 * before disposing its inner channel.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using SOLRIFEN.Model.Enrollment;
using SOLRIFEN.WCF.Interfaces;
using SOLRIFEN.WCF.Tools;

namespace SOLRIFEN.WCF.Services
{
    public class EnrollmentServiceClient : ClientBase<IEnrollmentService>, IEnrollmentService, IDisposable
    {
        public EnrollmentServiceClient()
        {
        }

        // This WCF client has no endpoint configuration files, so there are no configuration-name constructors.

        public EnrollmentServiceClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public static EnrollmentServiceClient CreateDefault(string elranexServiceName)
        {
            Binding binding = WcfHelper.CreateInternalBasicHttpBinding();
            EndpointAddress endPoint = WcfHelper.GetEndpointAddressFromElranexServiceName(elranexServiceName);
            var client = new EnrollmentServiceClient(binding, endPoint);

            // The endpoint's Behaviors collection is read by reflection on its runtime type and
            // cast to a collection keyed by behavior type, so Contains checks for a behavior of
            // exactly type ClientCredentials.
            var behaviors = ((KeyedCollection<Type, IEndpointBehavior>)client.Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(client.Endpoint));
            // Adding only when absent avoids the duplicate-key error a keyed collection raises,
            // and keeps any credentials already present.
            if (!behaviors.Contains(typeof(ClientCredentials)))
            {
                var cred = new ClientCredentials();
                behaviors.Add(cred);
            }
            return client;
        }

        public EnrollmentResult EnrollDevice(string enrollmentKey)
        {
            // The call blocks until the service replies or the binding's timeout ends it.
            return Channel.EnrollDevice(enrollmentKey);
        }

        public void Dispose()
        {
            // Abort drops the connection without a graceful close handshake before the inner
            // channel is disposed.
            Abort();
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                InnerChannel?.Dispose();
            }
        }

        ~EnrollmentServiceClient()
        {
            // Passing false skips the managed channel, which the finalizer must not touch.
            Dispose(false);
        }

        /// <summary>
        /// Channel and every EnrollDevice call go through the channel WCF builds for the contract.
        /// </summary>
        protected override IEnrollmentService CreateChannel()
        {
            // .NET's WCF client can only Begin/EndInvoke operations that declare an async pattern.
            return base.CreateChannel();
        }

        private class EnrollmentServiceChannel : ChannelBase<IEnrollmentService>, IEnrollmentService
        {
            public EnrollmentServiceChannel(ClientBase<IEnrollmentService> client)
                : base(client)
            {
            }

            public EnrollmentResult EnrollDevice(string enrollmentKey)
            {
                object[] args = new object[] { enrollmentKey };
                var result = BeginInvoke("EnrollDevice", args, null, null);
                result.AsyncWaitHandle.WaitOne();
                return (EnrollmentResult)EndInvoke("EnrollDevice", new object[] { enrollmentKey }, result);
            }
        }
    }
}
