/*
 * Static methods that each return one fixed text for the device service: request paths, host
 * names, header names, complete HTTP replies and the prefixes of log lines. Numbers have gaps and
 * some texts repeat under two numbers, such as Literal1 and Literal2, Literal9 and Literal132,
 * Literal45 and Literal112, and Literal128 and Literal152, so a caller's choice of number decides
 * which entry it depends on even when the texts match.
 */
namespace Localization
{
    /// <summary>
    /// Texts of the device service: names, paths, keys and replies, and its log texts.
    /// </summary>
    internal static class StringTable
    {
        public static string Literal0() { return ""; }
        public static string Literal1() { return "Internal token could not be formed"; }
        public static string Literal2() { return "Internal token could not be formed"; }
        public static string Literal3() { return "Reply refused: transaction number or token does not match"; }
        public static string Literal4() { return "ProcessRequest failed"; }
        public static string Literal5() { return "Client connected"; }
        public static string Literal6() { return "Reading the request"; }
        public static string Literal7() { return "Request read"; }
        public static string Literal8() { return "OK"; }
        public static string Literal9() { return "Reply sent"; }
        public static string Literal10() { return "HandleClient failed: "; }
        /// <summary>
        /// CR LF CR LF, the empty line ending an HTTP head; splitting at its first occurrence
        /// separates the headers from the body.
        /// </summary>
        public static string Literal35() { return "\r\n\r\n"; }
        /// <summary>
        /// Loopback address and host name for local connections.
        /// </summary>
        public static string Literal44() { return "127.0.0.1"; }
        public static string Literal45() { return "localhost"; }
        /// <summary>
        /// Request paths of the info and capture interfaces.
        /// </summary>
        public static string Literal46() { return "/rd/info"; }
        public static string Literal47() { return "/rd/capture"; }
        /// <summary>
        /// Begins with a slash so it can be appended directly to a folder path.
        /// </summary>
        public static string Literal110() { return "/RemoteDiagnostics.pfx"; }
        public static string Literal111() { return "Certificate read"; }
        public static string Literal112() { return "localhost"; }
        public static string Literal113() { return "TLS listener on port "; }
        public static string Literal114() { return "TLS listener failed: "; }
        /// <summary>
        /// Complete 500 reply with an empty body, ending in the blank line that closes the head.
        /// </summary>
        public static string Literal115() { return "HTTP/1.1 500 Internal Server Error\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"; }
        public static string Literal116() { return "TLS request failed: "; }
        public static string Literal117() { return "TLS connection failed: "; }
        public static string Literal122() { return "Starting the TLS listener"; }
        /// <summary>
        /// Texts ending in ": " are log prefixes; the error text is appended after them.
        /// </summary>
        public static string Literal123() { return "TLS port busy: "; }
        public static string Literal124() { return "WriteMessage failed: "; }
        public static string Literal125() { return "ReadMessage failed: "; }
        public static string Literal126() { return "Stopping the TLS listener"; }
        public static string Literal127() { return "TLS listener stopped"; }
        public static string Literal128() { return "FensaZoService"; }
        public static string Literal129() { return "Answers RDSERVICE, DEVICEINFO and CAPTURE requests for the fingerprint scanner."; }
        /// <summary>
        /// Unlike Literal115, this 400 reply and the 500 reply in Literal133 end after one CR LF
        /// following the last header, without the closing empty line.
        /// </summary>
        public static string Literal130() { return "HTTP listener on port "; }
        public static string Literal131() { return "HTTP/1.1 400 Bad Request\r\nContent-Length: 0\r\nConnection: close\r\n"; }
        public static string Literal132() { return "Reply sent"; }
        public static string Literal133() { return "HTTP/1.1 500 Internal Server Error\r\nContent-Length: 0\r\nConnection: close\r\n"; }
        public static string Literal134() { return "Request failed: "; }
        public static string Literal135() { return "RDService"; }
        public static string Literal136() { return "Stopping the HTTP listener"; }
        public static string Literal137() { return "HTTP listener stopped"; }
        /// <summary>
        /// WMI class and property names for reading the BIOS serial number.
        /// </summary>
        public static string Literal138() { return "Win32_BIOS"; }
        public static string Literal139() { return "SerialNumber"; }
        public static string Literal140() { return "Machine id not read: "; }
        public static string Literal141() { return "LogStatus"; }
        public static string Literal142() { return "DeviceCommunicationPort"; }
        public static string Literal143() { return "OnStart"; }
        public static string Literal144() { return "TLS listener started"; }
        public static string Literal145() { return "HTTP listener started"; }
        public static string Literal146() { return "Device server started"; }
        public static string Literal147() { return "OnStop"; }
        public static string Literal148() { return "HTTP listener ended"; }
        public static string Literal149() { return "Device server ended"; }
        public static string Literal150() { return "TLS listener ended"; }
        public static string Literal151() { return "OnStop failed: "; }
        public static string Literal152() { return "FensaZoService"; }
        /// <summary>
        /// Header name matched when reading the body length of a request.
        /// </summary>
        public static string Literal227() { return "Content-Length"; }
    }
}
