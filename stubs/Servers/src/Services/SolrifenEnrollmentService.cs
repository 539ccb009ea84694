// Stand-in for the SOLRIFEN enrollment server (contract SOLRIFEN.WCF.Interfaces.IEnrollmentService): a known
// enrollment key gets its organisation and the URLs of its services on this server; any other key gets a fault.
using System.Linq;
using SOLRIFEN.Model.Enrollment;
using SOLRIFEN.Model.SharedTypes.Enrollment;
using StandIn.Servers.Soap;

namespace StandIn.Servers.Services
{
    public sealed class SolrifenEnrollmentService
    {
        readonly ServerData _data;
        readonly string _baseUrl;

        public SolrifenEnrollmentService(ServerData data, string baseUrl)
        {
            _data = data;
            _baseUrl = baseUrl;
        }

        public EnrollmentResult EnrollDevice(string enrollmentKey)
        {
            var org = _data.FindByEnrollmentKey(enrollmentKey) ?? throw new SoapFault("Invalid enrollment key.");
            return new EnrollmentResult { OrganizationId = org.OrganizationId, Services = Services(org, _baseUrl) };
        }

        internal static System.Collections.Generic.List<ElranexServiceInfo> Services(Organisation org, string baseUrl) =>
            org.ServiceUrls(baseUrl).Select(s => new ElranexServiceInfo
            {
                Name = s.Name, ServiceType = s.Type, ServiceUrl = s.Url, Running = true
            }).ToList();
    }
}
