/*
 * Sends one request string over the shared communication port and parses the reply into an
 * OutputParam. If an exception occurs before the OutputParam is created, such as a failed
 * connection or send, the method returns null, so callers must check for it. A failure inside
 * parseString returns the partly filled object.
 */
using System;
using System.Net.Sockets;
using PrecisionManagementService;
using System.ServiceModel;
using PrecisionManagementHelper;
using App.Strings;
namespace DeviceRequests
{
    internal class SocketRequestSender
    {
        public OutputParam SendRequest(string request)
        {
            string input = StringTable.GetText64();
            OutputParam outputParam = null;
            try
            {
                SocketCommunication socketCommunication = new SocketCommunication(PrecisionManagementClient.communicationport);
                input = socketCommunication.sendDataToServer(request);
                outputParam = new OutputParam();
                outputParam.parseString(input);
                Logger.WriteLog(Logger.LOG_ERROR, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText65());
                return outputParam;
            }
            catch (Exception ex)
            {
                Logger.WriteLog(Logger.LOG_ERROR, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText66() + ex.ToString());
                return outputParam;
            }
        }
    }
}
