/*
 * Sends a request to a remote service through the socket channel in SocketRequestSender.
 * SendServiceRequest first checks Windows connectivity. It then packs the prepared request, target
 * URL, timeout and proxy settings from the application configuration into an InputParm, sends its
 * text form, and unpacks the reply with DeviceRegistration. When offline, or on an error outside
 * the proxy-settings read, it returns string.Empty.
 */
using System;
using System.Net.Sockets;
using PrecisionManagementService;
using System.Configuration;
using System.ServiceModel;
using PrecisionManagementHelper;
using System.Runtime.InteropServices;
using App.Strings;

namespace DeviceRequests
{
    internal sealed class ServiceRequestHelper
    {
        private const string ServiceUrl = "https://service.example/rdms_Service/service.svc";
        public static string ServiceText1 = StringTable.GetText137();
        public static string ServiceText2 = StringTable.GetText138();
        public static string ServiceText3 = StringTable.GetText139();
        public static string ServiceText4 = StringTable.GetText140();
        public static string ServiceText5 = StringTable.GetText141();
        public static string ServiceText6 = StringTable.GetText142();

        /// <summary>
        /// timeout is passed through as a string without parsing, and url is appended to a
        /// string-table prefix before sending.
        /// </summary>
        public static string SendServiceRequest(string requestData, string url, string timeout)
        {
            string response = string.Empty;
            InputParm inParm = null;
            OutputParam outParm = null;
            SocketRequestSender sender = null;
            DeviceRegistration registration = null;
            try
            {
                if (IsConnectedToInternet())
                {
                    sender = new SocketRequestSender();
                    inParm = new InputParm();
                    outParm = new OutputParam();
                    registration = new DeviceRegistration();
                    inParm.RequestType = Constants.SEND_HTTP_REQUEST;
                    inParm.Requestxml = registration.PrepareRequest(requestData);
                    inParm.Requesturl = StringTable.GetText129() + url;
                    inParm.Requesttimeout = timeout;
                    try
                    {
                        // An exception while reading the five proxy settings resets all five to
                        // the same string-table fallback; a missing key only yields null and does
                        // not throw.
                        inParm.ProxyEnable = ConfigurationManager.AppSettings[StringTable.GetText130()];
                        inParm.ProxyUsername = ConfigurationManager.AppSettings[StringTable.GetText131()];
                        inParm.ProxyPassword = ConfigurationManager.AppSettings[StringTable.GetText132()];
                        inParm.ProxyIpAddress = ConfigurationManager.AppSettings[StringTable.GetText133()];
                        inParm.ProxyPort = ConfigurationManager.AppSettings[StringTable.GetText134()];
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteLog(Logger.LOG_ERROR, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText135() + ex.ToString());
                        inParm.ProxyEnable = StringTable.GetText64();
                        inParm.ProxyUsername = StringTable.GetText64();
                        inParm.ProxyPassword = StringTable.GetText64();
                        inParm.ProxyIpAddress = StringTable.GetText64();
                        inParm.ProxyPort = StringTable.GetText64();
                    }
                    // If SendRequest returns null after a send failure, reading Responsexml throws
                    // NullReferenceException, which the outer catch logs, and the result stays
                    // string.Empty.
                    outParm = sender.SendRequest(inParm.toString());
                    // A reply that is null, empty or equal to the NA constant is not parsed, and
                    // the string-table fallback is returned instead.
                    response = !string.IsNullOrEmpty(outParm.Responsexml) && outParm.Responsexml != PMH_STRING_CONSTANTS.NA ? registration.ReadResponse(outParm.Responsexml) : StringTable.GetText64();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog(Logger.LOG_ERROR, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText136() + ex.ToString());
            }
            finally
            {
                inParm = null;
                outParm = null;
                sender = null;
                registration = null;
            }
            return response;
        }

        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(
          out int conn,
          int reserved);

        /// <summary>
        /// Wraps the WinINet call, discarding its connection-type flags and returning only the
        /// success flag. That flag reports a configured connection, not that the remote service can
        /// be reached.
        /// </summary>
        public static bool IsConnectedToInternet()
        {
            int conn = 0;
            return ServiceRequestHelper.InternetGetConnectedState(out conn, 0);
        }
    }
}
