using System.Linq;
using SOLRIFEN.WCF.Tools;
using Model.WCF;
using Model.WCF.Helpers;
using ElranexEndpointBehavior = SOLRIFEN.WCF.Tools.ElranexEndpointBehavior; // Model.WCF.Helpers has one too; SOLRIFEN's carries the SOLRIFEN header
using XF.QuickCount.ServiceCalls.Droid.Service;
using XF.QuickCount.ServiceCalls.Interfaces;
using ServiceModel = System.ServiceModel;
using Description = System.ServiceModel.Description;

namespace XF.QuickCount.ServiceCalls.Droid.Clients
{
    /// <summary>
    /// Android client that builds the inventory service over a basic HTTP binding.
    /// </summary>
    public class WcfInventoryClientAndroid : WcfInventoryClient
    {
        /// <summary>
        /// Create a new instance of the default type of the client for this platform
        /// </summary>
        /// <param name="elranexServiceHeader">Elranex Service Header</param>
        /// <param name="location">Location of the target system</param>
        /// <returns>New default type instance of the client for this platform</returns>
        protected override IWcfInventoryService CreateDefault(ElranexServiceHeader elranexServiceHeader, string location, int portNo = 80)
        {
            // The portNo argument is not used when building the binding or the address.
            ServiceModel.Channels.Binding binding = WcfHelper.CreateInternalBasicHttpBinding();
            ServiceModel.EndpointAddress endpointAddress = WcfHelper.GetEndpointAddressFromElranexServiceName(location);

            WcfInventoryService client = new WcfInventoryService(binding, endpointAddress) {ElranexServiceHeader = elranexServiceHeader};

            // The behavior gets the same header object the client holds, so both refer to one
            // header instance.
            client.Endpoint.EndpointBehaviors.Add(new ElranexEndpointBehavior { ElranexServiceHeader = client.ElranexServiceHeader});

            // A ClientCredentials behavior is added only when the endpoint has none, so callers
            // can always set credentials through it and no duplicate behavior is added.
            Description.ClientCredentials credentials = client.Endpoint.EndpointBehaviors.OfType<Description.ClientCredentials>().FirstOrDefault();
            if (credentials == null)
            {
                credentials = new Description.ClientCredentials();
                client.Endpoint.EndpointBehaviors.Add(credentials);
            }

            return client;
        }
        
    }
}
