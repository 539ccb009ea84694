/*
 * Adds the shared service header to each outgoing request and, when a reply carries a header with
 * the same name and namespace, passes that header to the shared header's ToSh.
 */
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using SOLRIFEN.Model;

namespace SOLRIFEN.WCF.Tools
{
    internal class ElranexClientMessageInspector : IClientMessageInspector
    {
        public ElranexServiceHeader ElranexServiceHeader
        {
            get => Solrifen.ServiceHeader;
            set => Solrifen.Instance.ServiceHeader = value;
        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            if (ElranexServiceHeader != null)
            {
                request.Headers.Add(ElranexServiceHeader);
            }
            // The returned request becomes the correlationState handed to AfterReceiveReply, which
            // does not use it.
            return request;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
            if (!reply.Headers.Any()) return;
            var index = reply.Headers.FindHeader("ServiceHeader", "http://www.brirerio.com/mobiserver/servicecontext");
            // FindHeader returns a negative index when no header matches, so such a reply leaves
            // the shared header untouched.
            if (index < 0) return;
            var header = reply.Headers.GetHeader<ElranexServiceHeaderImpl>(index);
            ElranexServiceHeader?.ToSh(header);
        }
    }
}
