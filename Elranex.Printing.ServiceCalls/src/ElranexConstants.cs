/*
 * Holds the namespace strings shared by the print service contract and its types.
 */
namespace Elranex.Printing.ServiceCalls
{
    public class ElranexConstants
    {
        public const string SERVICE_NAMESPACE = "http://printservice.example/services";
        public const string TYPE_NAMESPACE = "http://printservice.example/schemas";
    }
}
