using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace SOLRIFEN.WCF.Tools
{
    /// <summary>
    /// Bindings and addresses of the services. The setting SERVICES_BASE_URL (environment variable, e.g.
    /// http://127.0.0.1:8085) points every service at another host: the path is kept, scheme, host and port are taken
    /// from the setting, and the binding's security follows the scheme.
    /// </summary>
    public static class WcfHelper
    {
        private static Uri BaseUrl
        {
            get
            {
                var setting = Environment.GetEnvironmentVariable("SERVICES_BASE_URL");
                return string.IsNullOrWhiteSpace(setting) ? null : new Uri(setting);
            }
        }

        public static Binding CreateInternalBasicHttpBinding()
        {
            var https = BaseUrl == null || BaseUrl.Scheme == Uri.UriSchemeHttps;
            var timeout = TimeSpan.FromMinutes(1);
            return new BasicHttpBinding(https ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None)
            {
                Name = "basicHttpBinding",
                MaxBufferSize = int.MaxValue,
                MaxReceivedMessageSize = int.MaxValue,
                SendTimeout = timeout,
                OpenTimeout = timeout,
                ReceiveTimeout = timeout
            };
        }

        public static EndpointAddress GetEndpointAddressFromElranexServiceName(string elranexServiceName)
        {
            var address = new Uri(elranexServiceName);
            var baseUrl = BaseUrl;
            if (baseUrl != null)
                address = new UriBuilder(address) { Scheme = baseUrl.Scheme, Host = baseUrl.Host, Port = baseUrl.Port }.Uri;
            return new EndpointAddress(address);
        }
    }
}
