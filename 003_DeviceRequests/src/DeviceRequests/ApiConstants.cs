/*
 * Groups compile-time constants: two integer settings, a single-space and a CRLF separator, comma
 * and slash separators, a wildcard, seven request paths under one shared first segment, three
 * hardware-identifier header names, and protocol and client version strings. Because each member
 * is const, its value is copied into any calling code when that code is compiled, so changing one
 * requires rebuilding those callers.
 */
namespace DeviceRequests
{
    internal sealed class ApiConstants
    {
        public const int ServicePort = 11100;
        public const int ServiceTimeoutMs = 11120;
        public const string Space = " ";
        public const string LineBreak = "\r\n";
        public const string ParamSeparator = ",";
        public const string PathSeparator = "/";
        public const string Wildcard = "*";
        public const string UpdatePath = "/PrecisionManagementClient/update";
        public const string CustomerCodePath = "/PrecisionManagementClient/customercode";
        public const string RegistrationPath = "/PrecisionManagementClient/registration";
        public const string KeyRotationPath = "/PrecisionManagementClient/keyrotation";
        public const string DeviceDetailsPath = "/PrecisionManagementClient/devicedetails";
        /// <summary>
        /// SetProxyConfigPath and GetProxyConfigPath are camel case in their last segment while the
        /// other paths are lower case, so any exact, case-sensitive comparison must keep that
        /// spelling.
        /// </summary>
        public const string SetProxyConfigPath = "/PrecisionManagementClient/setProxyConfig";
        public const string GetProxyConfigPath = "/PrecisionManagementClient/getProxyConfig";
        public const string BiosIdHeader = "BIOSID";
        public const string SystemUuidHeader = "SystemUUID";
        public const string HardDiskIdHeader = "HardDiskID";
        public const string ProtocolVersion = "1.2.6";
        public const string ClientVersion = "1.2.6";
    }
}
