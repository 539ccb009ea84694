/*
 * When WCF applies it to a client endpoint, this behavior creates an ElranexClientMessageInspector
 * and adds it to the client runtime's message inspectors; the other three members do nothing.
 */
using System.Reflection;
using System.Runtime.InteropServices.ComTypes;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using SOLRIFEN.Model;

namespace SOLRIFEN.WCF.Tools
{
    public class ElranexEndpointBehavior : IEndpointBehavior
    {
        public ElranexServiceHeader ElranexServiceHeader { get; set; }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
            // no implementation needed
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            // no implementation needed
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            var inspcetor = new ElranexClientMessageInspector();
            // Only a non-null header is passed on, and the inspector's setter stores it in
            // Solrifen.Instance, so a behavior without a header keeps the shared one.
            if (ElranexServiceHeader != null) inspcetor.ElranexServiceHeader = ElranexServiceHeader;
            var type = clientRuntime.GetType().GetTypeInfo();
            var property = type.GetDeclaredProperty("MessageInspectors");
            var value = property.GetValue(clientRuntime);
            // The as cast gives null if the property's value is not a collection of inspectors,
            // and then Add throws.
            var collection = value as System.Collections.Generic.ICollection<IClientMessageInspector>;
            collection.Add(inspcetor);
        }
    }
}
