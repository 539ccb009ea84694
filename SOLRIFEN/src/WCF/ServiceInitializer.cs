/*
 * Creates the network pieces the instance uses. The enrollment client always points at one fixed
 * endpoint. The device-admin client is resolved from the tool container and created with the given
 * header and URL. The binding helper builds a basic HTTP binding for these clients.
 */
using System;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using SOLRIFEN.Model;
using SOLRIFEN.WCF.Services;
using SOLRIFEN.WCF.Tools;
using SOLRIFEN.WCF.Tools.Azure;

namespace SOLRIFEN.WCF
{
    internal static class ServiceInitializer
    {
        public static EnrollmentServiceClient GetEnrollmentService()
        {
            return EnrollmentServiceClient.CreateDefault("https://enrollment.example/EnrollmentService.svc");
        }

        public static Interfaces.IDeviceAdminServiceInstance GetSolrifenService(ElranexServiceHeader serviceHeader,
            string url)
        {
            return SOLRIFEN.Tools.Instance.Resolve<Interfaces.IDeviceAdminServiceInstance>().CreateDefault(serviceHeader, url);
        }

        /// <summary>
        /// Transport security mode means the binding needs HTTPS. Message and buffer sizes are set
        /// to int.MaxValue, and the send, open and receive timeouts are all one minute.
        /// </summary>
        public static BasicHttpBinding CreateBasicHttp()
        {
            var binding = new BasicHttpBinding
            {
                Name = "basicHttpBinding",
                MaxBufferSize = int.MaxValue,
                MaxReceivedMessageSize = int.MaxValue,
                Security = {Mode = BasicHttpSecurityMode.Transport}
            };
            var timeout = new TimeSpan(0, 1, 0);
            binding.SendTimeout = timeout;
            binding.OpenTimeout = timeout;
            binding.ReceiveTimeout = timeout;
            return binding;
        }
    }
}
