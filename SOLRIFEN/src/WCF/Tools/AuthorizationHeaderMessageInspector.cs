/*
 * Adds a bearer-token Authorization header to every outgoing WCF client request. The token is set
 * once in the constructor: the given value, or one fetched from AzureAdToken.Get when the value is
 * null or empty. Replies are not inspected.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using SOLRIFEN.WCF.Tools.Azure;

namespace SOLRIFEN.WCF.Tools
{
    public class AuthorizationHeaderMessageInspector : IClientMessageInspector
    {
        // ****************************************************
        // Client message inspector that adds an
        // authorization header that contains a bearer token.
        // ****************************************************
        readonly string _token;

        public AuthorizationHeaderMessageInspector(string token)
        {
            // The token is fixed for the inspector's lifetime. A token fetched here is not
            // refreshed later.
            _token = string.IsNullOrEmpty(token) ? AzureAdToken.Get() : token;
        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            // **********************************
            // Add the Authorization HTTP header.

            HttpRequestMessageProperty messageProperty;
            // An existing HTTP request property is reused so that headers already on it are kept.
            // Otherwise a new property is created and attached to the message.
            if (request.Properties.ContainsKey(HttpRequestMessageProperty.Name))
            {
                messageProperty = request.Properties[HttpRequestMessageProperty.Name] as HttpRequestMessageProperty;
            }
            else
            {
                messageProperty = new HttpRequestMessageProperty();
                request.Properties.Add(HttpRequestMessageProperty.Name, messageProperty);
            }

            // If the existing property is not an HttpRequestMessageProperty, the cast gives null
            // and no header is added.
            messageProperty?.Headers.Add("Authorization", string.Format("Bearer {0}", _token));
            // No correlation state is returned, because AfterReceiveReply does nothing with it.
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
            // Implement method from IClientMessageInspector but not used here.
        }
    }
}
