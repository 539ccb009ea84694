using System.ServiceModel;
using Model.Types.Enrollment;

namespace Model.WCF.Services.Enrollment
{
    /// <summary>
    /// The app's own enrollment service (contract namespace http://mobienrollment.example/services).
    /// </summary>
    [ServiceContract(Namespace = "http://mobienrollment.example/services")]
    public interface IEnrollmentService
    {
        [OperationContract]
        EnrollmentResult EnrollDevice(string enrollmentKey);

        /// <summary>
        /// Not an operation: builds a client for the given service URL.
        /// </summary>
        IEnrollmentService CreateDefault(string elranexServiceName);
    }
}
