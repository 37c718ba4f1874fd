/*
 * Sends one text request to a server over TCP and returns the text reply, opening and closing a
 * new socket on each call. The target defaults to the loopback address on port 9999, and the
 * constructors can replace the address, the port, or both. sendDataToServer connects first, then
 * sends and reads. A failure in either stage is logged and then turned into a PBException carrying
 * a code for that stage.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Net;

namespace JalleVia
{
    public class SocketCommunication
    {

        private string strServerIPAddress = "127.0.0.1";

        private int intPort = 9999;

        public SocketCommunication()
        {

        }
        /// <summary>
        /// Overloaded Constructor
        /// </summary>
        public SocketCommunication(string strIPAddress, int Port)
        {
            this.strServerIPAddress = strIPAddress;
            intPort = Port;
        }
        public SocketCommunication(int Port)
        {
           
            intPort = Port;
        }
        /// <summary>
        /// Connect to Server using Socket
        /// Send and Receive Data from Server
        /// </summary>
        public string sendDataToServer(string strRequestData)
        {


            Socket objSocket = null;

            byte[] responseData = null;

            int totalResponseData = 0;

            string strResponseData = string.Empty;

            try
            {
                Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_HELPER_HEADER, "Initiating connection to Gardavio Biometric Communications Application");

                // IPAddress.Parse accepts only a literal address, not a host name, so a bad
                // strServerIPAddress fails here and is reported as a connection failure.
                IPEndPoint objEndPoint = new IPEndPoint(IPAddress.Parse(strServerIPAddress), intPort);

                objSocket = new Socket(objEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

                objSocket.Connect(objEndPoint);

            }
            catch(Exception socketConnectException)
            {
                Logger.WriteLog(LogLevel.Error, Constant.COMMUNICATION_HELPER_HEADER, socketConnectException.ToString());
                if (objSocket != null)
                    objSocket.Close();
                throw new PBException(ErrorCode.PB_UNABLE_CONNECT_PRECISION_BIOMETRIC_COMMUNICATION_APP);
               
            }



            try
            {
                Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_HELPER_HEADER, "Transfering data to Gardavio Biometric Communications Application");
                byte[] byteData = System.Text.Encoding.ASCII.GetBytes(strRequestData);

                // ASCII encoding gives one byte per character, so the string length equals the
                // byte count; characters outside ASCII are sent as question marks.
                objSocket.Send(byteData, strRequestData.Length, SocketFlags.None);


                Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_HELPER_HEADER, "Finished transfering data to Gardavio Biometric Communications Application");
                responseData = new byte[objSocket.ReceiveBufferSize];
                do
                {

                    // Receive blocks until data arrives and returns 0 once the server closes the
                    // connection; the loop stops on that, or as soon as the accumulated text
                    // contains Constant.XML_END_TAG.
                    totalResponseData = objSocket.Receive(responseData, responseData.Length, SocketFlags.None);

                    strResponseData += Encoding.ASCII.GetString(responseData, 0, totalResponseData);
                    strResponseData = strResponseData.TrimEnd();

                }
                while (!strResponseData.Contains(Constant.XML_END_TAG) && totalResponseData > 0);

                return strResponseData;
            }
            catch (Exception socketTransferException)
            {
                Logger.WriteLog(LogLevel.Error, Constant.COMMUNICATION_HELPER_HEADER, socketTransferException.ToString());
                throw new PBException(ErrorCode.PB_UNABLE_TRANSFER_DATA_PRECISION_BIOMETRIC_COMMUNICATION_APP);
               
            }
            finally
            {
                // Closes the socket after a successful return or a transfer failure; a connection
                // failure never reaches here because the first block has already thrown.
                objSocket.Close();
            }

        }
    }
}
