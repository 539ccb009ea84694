/*
 * Defines log severities with alias names, and the device platform codes that travel in enrollment
 * contracts.
 */
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.Enums
{
    public enum DeviceLogLevel
    {
        Success,
        Info,
        Warning,
        Error,
        // Names the callers use for the same levels.
        Information = Info,
        Warn = Warning,
        Fault = Error,
        Critical = Error
    }

    [DataContract(Name = "DevicePlatformType", Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public enum DevicePlatformType
    {
        [EnumMember]
        NONE,
        [EnumMember]
        IOS,
        [EnumMember]
        ANDROID,
        [EnumMember]
        WINDOWS,
        [EnumMember]
        WINDOWS_SILVERLIGHT,
        [EnumMember]
        KINDLEFIRE
    }
}
