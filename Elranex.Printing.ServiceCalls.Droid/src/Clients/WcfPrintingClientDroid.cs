/*
 * Builds the Android print service proxy. It uses a basic HTTP binding and an endpoint address
 * resolved from location, and sets the header both on the service and on an added endpoint
 * behavior. portNo is not used here.
 */
using System.Linq;
using System.ServiceModel.Description;

using SOLRIFEN.WCF.Tools;
using Elranex.Printing.ServiceCalls.Droid.Services;
using Elranex.Printing.ServiceCalls.Interface;

namespace Elranex.Printing.ServiceCalls.Droid.Clients
{
    public class WcfPrintingClientDroid : WcfPrintingClient
    {
        protected override IWcfPrintService CreateDefault(ElranexServiceHeader elranexServiceHeader, string location, int portNo = 80)
        {
            var printingBinding = WcfHelper.CreateInternalBasicHttpBinding();
            var endpointAdress = WcfHelper.GetEndpointAddressFromElranexServiceName(location);
            var service = new WcfPrintService(printingBinding, endpointAdress) { ElranexServiceHeader = elranexServiceHeader };
            service.Endpoint.EndpointBehaviors.Add(new ElranexEndpointBehavior { ElranexServiceHeader = service.ElranexServiceHeader });
            // A ClientCredentials behavior is added only when none is present, so the returned
            // endpoint always carries one.
            var c = service.Endpoint.EndpointBehaviors.OfType<ClientCredentials>().FirstOrDefault();
            if (c == null)
            {
                c = new ClientCredentials();
                service.Endpoint.EndpointBehaviors.Add(c);
            }
            return service;
        }
    }
}
