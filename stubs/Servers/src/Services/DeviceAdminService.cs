// Stand-in for the SOLRIFEN device-admin server (contract SOLRIFEN.WCF.Interfaces.IDeviceAdminServiceInstance):
// pings and status/app uploads of enrolled devices (kept per device in the state folder), sign-in against the users
// of the device's organisation (a security token is issued and sent back in the ServiceHeader reply header), and the
// translation database built from the data.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization;
using SOLRIFEN.Model.DeviceManagementService;
using SOLRIFEN.Model.Internal;
using SOLRIFEN.Model.SharedTypes.Enrollment;
using SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations;
using SOLRIFEN.WCF.Tools;
using SQLite;
using StandIn.Servers.Soap;

namespace StandIn.Servers.Services
{
    public sealed class DeviceAdminService
    {
        readonly ServerData _data;
        readonly DeviceState _state;
        readonly string _baseUrl;

        public DeviceAdminService(ServerData data, DeviceState state, string baseUrl)
        {
            _data = data;
            _state = state;
            _baseUrl = baseUrl;
        }

        public DeviceIntervalInfo Ping() => Intervals(Begin("Ping").Org);

        public DeviceIntervalInfo UpdateDeviceStatus_Compressed(byte[] statusInfo)
        {
            var (header, org) = Begin("UpdateDeviceStatus", true);
            _state.Write(header.DeviceID, "status", Unpack<DeviceStatusInfo>(statusInfo));
            return Intervals(org);
        }

        public DeviceIntervalInfo UpdateDeviceApp_Compressed(byte[] statusInfo, byte[] appInfo)
        {
            var (header, org) = Begin("UpdateDeviceApp", true);
            _state.Write(header.DeviceID, "status", Unpack<DeviceStatusInfo>(statusInfo));
            _state.Write(header.DeviceID, "app", Unpack<DeviceAppInfo>(appInfo));
            return Intervals(org);
        }

        public LoginResult AuthenticateEnrollment(LoginRequest loginRequest)
        {
            var (header, org) = Begin("AuthenticateEnrollment");
            var user = _data.Users.FirstOrDefault(u => u.OrganizationId == org.OrganizationId &&
                                                       string.Equals(u.Username, loginRequest?.Username, StringComparison.OrdinalIgnoreCase));
            if (user == null || user.Password != loginRequest.Password)
                throw new SoapFault("The user name or password is incorrect.");
            header.SecurityToken = _state.IssueToken(header.DeviceID);
            header.Username = user.Username; // later calls (e.g. inventory counting) carry the signed-in user
            SoapContext.Current.SetReplyHeader(ElranexServiceHeader.HeaderName, ElranexServiceHeader.HeaderNamespace, header);
            var config = Path.Combine(_data.Dir, "applicationconfiguration.xml");
            return new LoginResult
            {
                EmployeeNumber = user.EmployeeNumber,
                Firstname = user.Firstname,
                Lastname = user.Lastname,
                EnrollmentSetup = new EnrollmentSetup
                {
                    BundleId = header.BundleId,
                    EnrollmentKey = org.EnrollmentKey,
                    Services = SolrifenEnrollmentService.Services(org, _baseUrl),
                    StorageAccount = new StorageAccount { Name = org.StorageAccountName, Key = org.StorageAccountKey },
                    DashboardsEnabled = org.DashboardsEnabled,
                    DashboardServerAddress = org.DashboardServerAddress,
                    // Optional data file: the app configuration (DataContract XML of ApplicationConfigurationInfo).
                    ApplicationConfiguration = File.Exists(config) ? Read<ApplicationConfigurationInfo>(File.ReadAllBytes(config)) : null
                },
                ServerInfo = new ServerInfoResult
                {
                    MachineName = Environment.MachineName, OrganisationId = org.OrganizationId.ToString(), OrganisationName = org.Name
                }
            };
        }

        /// <summary>Gzip of a SQLite database with the tables Language and TranslationKeyValue.</summary>
        public byte[] GetLanguageDatabase(string bundleId)
        {
            Begin("GetLanguageDatabase");
            var file = Path.Combine(Path.GetTempPath(), $"standin-languages-{Guid.NewGuid():N}.db");
            try
            {
                using (var db = new SQLiteConnection(file))
                {
                    db.CreateTable<Language>();
                    db.CreateTable<TranslationKeyValue>();
                    db.InsertAll(_data.Languages.Languages.Select(l => new Language { Id = l.Id, Name = l.Name, Default = l.Default }));
                    db.InsertAll(_data.Languages.Translations.SelectMany(l => l.Value.Select(t =>
                        new TranslationKeyValue { LanguageId = l.Key, Key = t.Key, Value = t.Value })));
                }
                using (var output = new MemoryStream())
                {
                    using (var gzip = new GZipStream(output, CompressionMode.Compress))
                    {
                        var bytes = File.ReadAllBytes(file);
                        gzip.Write(bytes, 0, bytes.Length);
                    }
                    return output.ToArray();
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// The calling device from its ServiceHeader, which must name an enrolled key; the reply header echoes it with the
        /// organisation's name (a new token comes only with a sign-in). Authenticated calls must carry the device's token.
        /// </summary>
        (ElranexServiceHeaderImpl Header, Organisation Org) Begin(string operation, bool authenticated = false)
        {
            var header = SoapContext.Current.GetHeader<ElranexServiceHeaderImpl>(ElranexServiceHeader.HeaderName, ElranexServiceHeader.HeaderNamespace);
            if (string.IsNullOrWhiteSpace(header?.DeviceID)) throw new SoapFault("The request has no ServiceHeader with a device id.");
            var org = _data.FindByEnrollmentKey(header.EnrollmentKey) ?? throw new SoapFault("The device is not enrolled.");
            var token = _state.GetToken(header.DeviceID);
            if (authenticated && (token == null || token != header.SecurityToken))
                throw new SoapFault("The device is not authenticated.");
            _state.Seen(header.DeviceID, operation);
            header.AccountName = org.Name;
            SoapContext.Current.SetReplyHeader(ElranexServiceHeader.HeaderName, ElranexServiceHeader.HeaderNamespace, header);
            return (header, org);
        }

        static DeviceIntervalInfo Intervals(Organisation org) => new DeviceIntervalInfo
        {
            DevicePingIntervalInSeconds = org.PingIntervalSeconds, DeviceInfoIntervalInMinutes = org.InfoIntervalMinutes
        };

        static T Unpack<T>(byte[] compressed)
        {
            using (var input = new GZipStream(new MemoryStream(compressed), CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                input.CopyTo(output);
                return Read<T>(output.ToArray());
            }
        }

        static T Read<T>(byte[] xml) => (T)new DataContractSerializer(typeof(T)).ReadObject(new MemoryStream(xml));
    }
}
