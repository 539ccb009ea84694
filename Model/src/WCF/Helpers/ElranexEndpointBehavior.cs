using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.Collections.Generic;
using System.Reflection;
using Model.Interfaces;
using SOLRIFEN.WCF.Tools;

namespace Model.WCF.Helpers
{
    public class ElranexEndpointBehavior : IEndpointBehavior
    {
        public ElranexServiceHeader ElranexServiceHeader
        {
            set;
            get;
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        /// <summary>
        /// Each client runtime gets its own inspector holding the header given here. Reassigning
        /// ElranexServiceHeader afterwards does not reach inspectors already created.
        /// </summary>
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            var clientInspector = new ElranexClientMessageInspector();
            clientInspector.ElranexServiceHeader = ElranexServiceHeader;

            //ISSUE InspectorBehavior cannot be set in ClientRuntime, therefore MessageInspectors property was used.
            ((ICollection<IClientMessageInspector>)clientRuntime.GetType().GetTypeInfo().GetDeclaredProperty("MessageInspectors").GetValue(clientRuntime)).Add(clientInspector);
        }
    }
}
