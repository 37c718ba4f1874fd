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
        public OutputParam SendRequest(string m)
        {
            string input = StringTable.GetText64();
            OutputParam outputParam = (OutputParam)null;
            try
            {
                SocketCommunication socketCommunication = new SocketCommunication(PrecisionManagementClient.communicationport);
                input = socketCommunication.sendDataToServer(m);
                outputParam = new OutputParam();
                outputParam.parseString(input);
                Logger.WriteLog((uint)3, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText65());
                return outputParam;
            }
            catch (Exception ex)
            {
                Logger.WriteLog((uint)3, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText66() + ex.ToString());
                return outputParam;
            }
        }
    }
}
