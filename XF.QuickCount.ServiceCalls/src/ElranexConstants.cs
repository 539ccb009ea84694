/*
 * Holds two namespace strings, one for services and one for schema types, as compile-time
 * constants.
 */
namespace XF.QuickCount.ServiceCalls {
    public class ElranexConstants {
        public const string SERVICE_NAMESPACE = @"http://services.vendor.example/services";
        public const string TYPE_NAMESPACE = @"http://services.vendor.example/schemas";
    }
}
