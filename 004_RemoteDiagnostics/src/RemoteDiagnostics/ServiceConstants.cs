using System;

namespace RemoteDiagnostics
{
    /// <summary>
    /// Port numbers and path and separator strings shared by the request server and its clients.
    /// </summary>
    internal sealed class ServiceConstants
    {
        /// <summary>
        /// Port on which this service will communicate with service provider application.
        /// </summary>
        public const int ListenPort = 11100;
        /// <summary>
        /// Only ListenPort is used by the listener shown here.
        /// </summary>
        public const int AuxiliaryPort = 11120;
        public const int BackupPort = 11152;
        public const String Space = " ";
        public const String NewLine = "\r\n";
        public const String Comma = ",";
        public const String Slash = "/";
        public const String InfoPath = "/rd/info";
        public const String CapturePath = "/rd/capture";
    }
}
