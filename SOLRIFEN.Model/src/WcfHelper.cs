/*
 * Holds the XML namespaces stamped on the data contracts; changing a value changes the contract
 * that every party must match.
 */
namespace SOLRIFEN.Model
{
    internal static class WcfHelper
    {
        internal const string WCFSERVICE_NAMESPACE_ENROLLMENT = @"http://mobienrollment.brirerio.com/schemas";
        internal const string WCFSERVICE_NAMESPACE_MOBIINTEGRATOR = @"http://mobionpremiseintegrator.brirerio.com/schemas";
    }
}
