/*
 * Sends one ASCII request string to a TCP server and collects the reply as a string. The address
 * comes from the string table or a constructor, and the port defaults to 8888. Each call opens a
 * new connection, writes the request, reads until the peer closes the connection or the reply's
 * closing XML_HEADER tag arrives, then closes everything. On any failure the call logs the error
 * and returns an empty string.
 */
using System;
using System.Net.Sockets;
using PrecisionManagementHelper;
using App.Strings;
using DeviceRequests;

namespace PrecisionManagementService
{
    public class SocketCommunication
    {
        string IPAddress = StringTable.GetText115();
        int Port = 8888;

        public SocketCommunication()
        {
        }
        /// <summary>
        /// Replaces both the default address and the default port; the address must be a literal
        /// IP, because it is later passed to IPAddress.Parse.
        /// </summary>
        public  SocketCommunication(string strIPAddress, int Port)
        {
            IPAddress = strIPAddress;

            this.Port = Port;
        }

       
        /// <summary>
        /// Keeps the default address from the string table and changes only the port.
        /// </summary>
        public SocketCommunication(int Port)
        {
            this.Port = Port;
        }
       
        public string sendDataToServer(string strRequestData)
        {        
            TcpClient client = null;
            NetworkStream netStream = null;

            byte[] data = null;
            
            try
            {
                try
                {
                    Logger.WriteLog(Logger.LOG_INFO, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText489());

                    // connect to Server
                    client = new TcpClient();
                    client.Connect(System.Net.IPAddress.Parse(IPAddress), Port);

                }
                catch (Exception ex)
                {
                    Logger.WriteLog(Logger.LOG_ERROR, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText490() + ex.ToString());

                    // The Error1011 prefix marks a connection failure and Error1012 a send or
                    // receive failure; the outer catch logs both and swallows them.
                    throw new Exception(MessageCodes.Error1011 + ex.ToString());
                }

                netStream = client.GetStream();

                try
                {
                    Logger.WriteLog(Logger.LOG_INFO, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText491());
              
                    // Send XML Data
                    data = System.Text.Encoding.ASCII.GetBytes(strRequestData);
                    // ASCII encodes one byte per character, so the string length equals the byte
                    // count.
                    netStream.Write(data, 0, strRequestData.Length);

                    netStream.Flush();

                    Logger.WriteLog(Logger.LOG_INFO, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText492());               

                    int recvLength = 0;

                    string recvDataTotal = StringTable.GetText64();

                    // Each Read returns at most ReceiveBufferSize bytes; a reply that arrives in
                    // several chunks is appended and trimmed after each chunk, so the closing-tag
                    // check can succeed before the peer closes the stream.
                    do
                    {
                        data = new byte[client.ReceiveBufferSize];

                        recvLength = netStream.Read(data, 0, data.Length);

                        if (recvLength > 0)
                        {
                            // A short pause after each non-empty chunk gives the rest of the reply
                            // time to arrive before the next read.
                            System.Threading.Thread.Sleep(100);

                            recvDataTotal += System.Text.Encoding.ASCII.GetString(data, 0, recvLength);
                            recvDataTotal=recvDataTotal.TrimEnd();
                        }

                    } while (recvLength > 0 && !recvDataTotal.Contains("</" + XMLConstants.XML_HEADER + ">"));

                    Logger.WriteLog(Logger.LOG_INFO, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText493());
                
                    recvDataTotal = recvDataTotal.TrimEnd();

                    Logger.WriteLog(Logger.LOG_INFO, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText494());

                    return recvDataTotal;
                }
                catch (Exception ex)
                {
                    Logger.WriteLog(Logger.LOG_ERROR, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText495() + ex.ToString());

                    throw new Exception(MessageCodes.Error1012 + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog(Logger.LOG_ERROR, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText495() + ex.ToString());
            }
            finally
            {
                if (netStream != null)
                {
                    // The stream and client are closed on success and on failure alike, so each
                    // call uses its own connection.
                    netStream.Flush();
     
                    netStream.Close();
                }

                if (client != null)
                {
                    client.Close();
                }
            }

            // This is reached only after an exception; a successful read has already returned the
            // reply.
            return string.Empty;
        }
    }
}
