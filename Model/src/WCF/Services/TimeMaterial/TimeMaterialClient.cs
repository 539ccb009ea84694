using System.ServiceModel;
using SOLRIFEN.WCF.Tools;

namespace Model.WCF.Services.TimeMaterial
{
    /// <summary>
    /// Address and header of the time &amp; material service; the app calls none of its operations.
    /// </summary>
    public class TimeMaterialClient
    {
        public ElranexServiceHeader ElranexServiceHeader { get; private set; }

        public EndpointAddress Address { get; private set; }

        public static TimeMaterialClient CreateDefault(ElranexServiceHeader elranexServiceHeader, string elranexServiceName) =>
            new TimeMaterialClient
            {
                ElranexServiceHeader = elranexServiceHeader,
                Address = WcfHelper.GetEndpointAddressFromElranexServiceName(elranexServiceName)
            };
    }
}
