/*
 * Adds the configured header to every outgoing request when one is set, and does nothing with
 * replies.
 */
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;
using System.ServiceModel;

using Model.Interfaces;
using SOLRIFEN.WCF.Tools;

namespace Model.WCF.Helpers
{
    public class ElranexClientMessageInspector : IClientMessageInspector
    {
        public ElranexServiceHeader ElranexServiceHeader
        {
            set;
            get;
        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            if (ElranexServiceHeader != null)
            {
                // Assign the custom header for verification
                request.Headers.Add(ElranexServiceHeader);
            }

            // The return value becomes the correlation state that is passed to AfterReceiveReply,
            // which ignores it.
            return request;
        }
        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }
    }
}
