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
        /// The plain listener takes the first free port from ListenPort to LastListenPort; the TLS
        /// listener takes SecurePort.
        /// </summary>
        public const int LastListenPort = 11120;
        public const int SecurePort = 11152;
        public const String Space = " ";
        public const String NewLine = "\r\n";
        public const String Comma = ",";
        public const String Slash = "/";
        public const String InfoPath = "/rd/info";
        public const String CapturePath = "/rd/capture";
    }
}
