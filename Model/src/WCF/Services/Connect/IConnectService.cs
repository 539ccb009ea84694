/*
 * Declares the WCF contract a client uses to sign in, read server information and read the
 * configuration of an application. Authentication comes as a pair: one operation takes separate
 * arguments and the other takes a request object. Server info and application configuration each
 * come as a typed result and as a byte array. CreateDefault is not an operation; it returns a
 * client that sends the given header.
 */
using System;
using System.ServiceModel;
using Model.Types.Connect;
using Model.Types.Enrollment;
using SOLRIFEN.WCF.Tools;

namespace Model.WCF.Services.Connect
{
    /// <summary>
    /// The app's own connect service (contract namespace http://mobienrollment.example/services).
    /// </summary>
    [ServiceContract(Namespace = "http://mobienrollment.example/services")]
    public interface IConnectService
    {
        [OperationContract]
        EnrollmentResult Authenticate(Guid organizationId, string username, string password);

        /// <summary>
        /// Takes the credentials as one request object instead of the three separate arguments of
        /// Authenticate.
        /// </summary>
        [OperationContract]
        LoginResult Authenticate2(LoginRequest loginRequest);

        [OperationContract]
        ServerInfoResult GetServerInfo(bool includeLicenseInfo, bool includePackages, bool includePackageCabFiles, bool includeApplications, bool includeService, bool includeTasks);

        /// <summary>
        /// Its flags match GetServerInfo except the first, which is includeServiceUpdate instead of
        /// includeLicenseInfo.
        /// </summary>
        [OperationContract]
        byte[] GetServerInfoZipped(bool includeServiceUpdate, bool includePackages, bool includePackageCabFiles, bool includeApplications, bool includeService, bool includeTasks);

        [OperationContract]
        ApplicationConfigurationInfo GetApplicationConfiguration(string applicationType, string username, string companyName);

        [OperationContract]
        byte[] GetApplicationConfigurationZipped(string applicationType, string username, string companyName);

        /// <summary>
        /// Not an operation: builds a client for the given service URL that sends the header.
        /// </summary>
        IConnectService CreateDefault(ElranexServiceHeader elranexServiceHeader, string elranexServiceName);
    }
}
