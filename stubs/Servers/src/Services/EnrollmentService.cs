// Stand-in for the app's own enrollment server (contract Model.WCF.Services.Enrollment.IEnrollmentService): the same
// enrollment keys as the SOLRIFEN enrollment (data/enrollments.json) get their organisation and company ids and the
// URLs of their services on this server; any other key gets the fault "Invalid enrollment key.".
using System.Linq;
using Model.Types.Enrollment;
using StandIn.Servers.Soap;

namespace StandIn.Servers.Services
{
    public sealed class EnrollmentService
    {
        readonly ServerData _data;
        readonly string _baseUrl;

        public EnrollmentService(ServerData data, string baseUrl)
        {
            _data = data;
            _baseUrl = baseUrl;
        }

        public EnrollmentResult EnrollDevice(string enrollmentKey)
        {
            var org = _data.FindByEnrollmentKey(enrollmentKey) ?? throw new SoapFault("Invalid enrollment key.");
            return new EnrollmentResult
            {
                OrganizationId = org.OrganizationId, CompanyId = org.CompanyId,
                Services = org.ServiceUrls(_baseUrl).Select(s => new ElranexServiceInfo
                {
                    Name = s.Name, ServiceType = s.Type, ServiceUrl = s.Url, Running = true
                }).ToList()
            };
        }
    }
}
