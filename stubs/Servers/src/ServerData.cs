// Stand-in for the SOLRIFEN and app servers: the data they serve, read from the JSON files in data/ (comments allowed),
// and the per-device state they keep (files in the state folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace StandIn.Servers
{
    public sealed class ServerData
    {
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true,
            WriteIndented = true, Converters = { new JsonStringEnumConverter() }
        };

        public ServerData(string dir)
        {
            Dir = dir;
            Organisations = Read<List<Organisation>>("enrollments.json");
            Users = Read<List<User>>("users.json");
            Languages = Read<LanguageData>("languages.json");
        }

        public string Dir { get; }
        public List<Organisation> Organisations { get; }
        public List<User> Users { get; }
        public LanguageData Languages { get; }

        public T Read<T>(string file) => JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(Dir, file)), Json);

        public Organisation FindByEnrollmentKey(string key) =>
            string.IsNullOrWhiteSpace(key) ? null : Organisations.FirstOrDefault(o => o.EnrollmentKey == key);
    }

    public sealed class Organisation
    {
        public string EnrollmentKey { get; set; }
        public Guid OrganizationId { get; set; }
        public Guid CompanyId { get; set; }
        public string Name { get; set; }
        public string StorageAccountName { get; set; }
        public string StorageAccountKey { get; set; }
        public bool DashboardsEnabled { get; set; }
        public string DashboardServerAddress { get; set; }
        public int PingIntervalSeconds { get; set; }
        public int InfoIntervalMinutes { get; set; }
        /// <summary>Service type (as the app compares it) to service name; the URL is &lt;base&gt;/&lt;name&gt;.svc.</summary>
        public Dictionary<string, string> Services { get; set; }

        public IEnumerable<(string Type, string Name, string Url)> ServiceUrls(string baseUrl) =>
            Services.Select(s => (s.Key, s.Value, $"{baseUrl}/{s.Value}.svc"));
    }

    public sealed class User
    {
        public Guid OrganizationId { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string EmployeeNumber { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
    }

    public sealed class LanguageData
    {
        public List<LanguageEntry> Languages { get; set; }
        /// <summary>Language id to (key to translated text).</summary>
        public Dictionary<string, Dictionary<string, string>> Translations { get; set; }
    }

    public sealed class LanguageEntry
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool Default { get; set; }
    }

    /// <summary>What the servers remember per device: &lt;state&gt;/devices/&lt;device id&gt;/*.</summary>
    public sealed class DeviceState
    {
        readonly string _dir;

        public DeviceState(string dir) => _dir = dir;

        string DeviceDir(string deviceId)
        {
            var name = string.Concat(deviceId.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));
            return Directory.CreateDirectory(Path.Combine(_dir, "devices", name)).FullName;
        }

        public string GetToken(string deviceId)
        {
            var file = Path.Combine(DeviceDir(deviceId), "token");
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }

        public string IssueToken(string deviceId)
        {
            var token = Guid.NewGuid().ToString("N");
            File.WriteAllText(Path.Combine(DeviceDir(deviceId), "token"), token);
            return token;
        }

        /// <summary>Keeps the latest value of the given kind (e.g. "status", "app") as &lt;kind&gt;.json.</summary>
        public void Write(string deviceId, string kind, object value) =>
            File.WriteAllText(Path.Combine(DeviceDir(deviceId), kind + ".json"), JsonSerializer.Serialize(value, ServerData.Json));

        public void Seen(string deviceId, string operation) =>
            File.WriteAllText(Path.Combine(DeviceDir(deviceId), "lastseen"), $"{DateTime.Now:O} {operation}\n");
    }
}
