/*
 * Defines a WCF service contract with one operation that takes an enrollment key and returns an
 * EnrollmentResult.
 */
using SOLRIFEN.Model.Enrollment;
using System.Security;
using System.ServiceModel;
using SOLRIFEN.Model;
using SOLRIFEN.Model.DeviceManagementService;
using SOLRIFEN.WCF;

namespace SOLRIFEN.WCF.Interfaces
{
    [ServiceContract(Namespace = "http://mobienrollment.brirerio.com/services")]
    public interface IEnrollmentService
    {
        [OperationContract]
        EnrollmentResult EnrollDevice(string enrollmentKey);
    }
}
