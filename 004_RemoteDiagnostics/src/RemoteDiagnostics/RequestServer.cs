/*
 * Relays diagnostic requests to a local communication service over a socket, and also runs a TCP
 * listener that answers inbound connections. For every request type except Device2, ProcessRequest
 * gets a token for the transaction number from the native helper and attaches it. It then sends
 * the serialized request and accepts the reply only if the reply's transaction number matches and
 * its token passes native validation. StartListening blocks while accepting connections and hands
 * each one to HandleClient on its own thread. HandleClient reads one buffer, writes back a fixed
 * reply and closes the socket. Failures come back as an error code on OutputParam or go to the log
 * rather than being thrown.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Threading;
using System.Management;
using System.Configuration.Install;
using FensaZoService;
using JalleVia;
using Localization;

namespace RemoteDiagnostics
{
    internal class RequestServer
    {
        [DllImport("PBManagementHelper.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int FormInternalToken(String txno);

        /// <summary>
        /// Takes no argument, so it is read only right after FormInternalToken has returned 0 for
        /// the same transaction number.
        /// </summary>
        [DllImport("PBManagementHelper.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetInternalToken();

        [DllImport("PBManagementHelper.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int ValidateInternalToken(String tkn, String txn);

        /// <summary>
        /// Returns a non-null OutputParam on every path, and errors are carried as the decimal text
        /// of an ErrorCode value, for example GENERIC_ERROR written as its integer string.
        /// </summary>
        public OutputParam ProcessRequest(InputParam input, JalleVia.Constant.Request_Type requestType, JalleVia.Constant.Capture_Component component)
        {
            OutputParam result = null;
            String request = StringTable.Literal0();
            String output = StringTable.Literal0();

            try
            {
                result = new OutputParam();
                if (input == null)
                {
                    result.ErrorCode = ((int)JalleVia.Constant.ErrorCode.INVALID_REQUEST_INPUT).ToString();
                    return result;
                }
                // Device2 requests skip token handling in both directions: no token is attached
                // and the reply is not checked.
                if (requestType != Constant.Request_Type.Device2)
                {
                    // A return of 0 means success, and any other value aborts before anything is
                    // sent.
                    if (FormInternalToken(input.txno) == 0)
                    {
                        // The native pointer is read as an ANSI string, overwriting any token the
                        // caller put in input.tkn.
                        input.tkn = Marshal.PtrToStringAnsi(GetInternalToken());
                    }
                    else
                    {
                        Logger.WriteLog(Logger.LOG_TYPE_LOGICAL_ERROR, Constant.COMMUNICATION_APPLICATION_HEADER, StringTable.Literal1());
                        result.ErrorCode = ((int)Constant.ErrorCode.GENERIC_ERROR).ToString();
                        result.ErrorMsg = StringTable.Literal2();
                        return result;
                    }
                }

                // Runs before serialization, so an exception thrown here reaches the catch block
                // without contacting the server.
                input.validateparameter(requestType, component);
                // The enum values are sent as their description text, not as numbers.
                request = input.toString(Constant.EnumDescription(requestType), Constant.EnumDescription(component));
                output = new SocketCommunication(SHFensaZoService.communicationport).sendDataToServer(request);
                result.parseString(output);

                if (requestType != Constant.Request_Type.Device2)
                {
                    // A fresh OutputParam replaces the parsed one, so none of the reply's fields
                    // reach the caller. For example, a request with txno "A1" and a reply with
                    // "A2" gives GENERIC_ERROR with the Literal3 message.
                    if (!(result.txno.Equals(input.txno)))
                    {
                        result = new OutputParam();
                        result.ErrorCode = ((int)Constant.ErrorCode.GENERIC_ERROR).ToString();
                        result.ErrorMsg = StringTable.Literal3();
                        return result;
                    }
                    else if (!String.IsNullOrEmpty(result.tkn))
                    {
                        // A non-zero result from the native validator means the reply's token does
                        // not belong to this transaction number.
                        if (ValidateInternalToken(result.tkn, result.txno) != 0)
                        {
                            result = new OutputParam();
                            result.ErrorCode = ((int)Constant.ErrorCode.GENERIC_ERROR).ToString();
                            result.ErrorMsg = StringTable.Literal3();
                            return result;
                        }
                    }
                    else
                    {
                        // A reply with a missing or empty token is rejected the same way as a
                        // mismatched one.
                        result = new OutputParam();
                        result.ErrorCode = ((int)Constant.ErrorCode.GENERIC_ERROR).ToString();
                        result.ErrorMsg = StringTable.Literal3();
                        return result;
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                // Unlike the rejection paths, this keeps whatever the reply already parsed into
                // result and only overwrites ErrorCode.
                Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal4());
                Logger.WriteLog(Constant.Logger_Type_ERROR, Constant.COMMUNICATION_SERVICE_HEADER, ex.ToString());
                result.ErrorCode = ((int)Constant.ErrorCode.GENERIC_ERROR).ToString();
                return result;
            }
        }

        public void StartListening()
        {
            //  This method starts listening the request from the Service Provider
            try
            {
                // Binds on all interfaces at the fixed ListenPort.
                TcpListener serverSocket = new TcpListener(IPAddress.Any, ServiceConstants.ListenPort);
                serverSocket.Start();

                // The loop ends only through an exception, which is written to the event log
                // before the method returns.
                while (true)
                {
                    Socket socket = serverSocket.AcceptSocket();
                    // The socket variable is declared inside the loop, so each lambda captures its
                    // own connection.
                    Thread thread = new Thread(() => HandleClient(socket));
                    thread.Start();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteEventLog(ex.ToString());
            }

            return;
        }

        private void HandleClient(Socket socket)
        {
            String input = String.Empty;
            String output = String.Empty;

            StreamWriter writer = null;
            try
            {
                if (socket.Connected)
                {
                    Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_APPLICATION_HEADER, StringTable.Literal5());
                    NetworkStream stream = new NetworkStream(socket);

                    writer = new StreamWriter(stream);
                    StreamReader reader = new StreamReader(stream);

                    Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_APPLICATION_HEADER, StringTable.Literal6());
                    Char[] buffer = new Char[socket.ReceiveBufferSize];
                    // A single Read returns at most the buffer's length in characters, and may
                    // return less if the data arrives in pieces.
                    int receivedCount = reader.Read(buffer, 0, buffer.Length);
                    input = (new string(buffer)).TrimEnd();

                    Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_APPLICATION_HEADER, StringTable.Literal7());
                    // The reply is the same fixed string whatever the input was.
                    output = StringTable.Literal8();
                    writer.WriteLine(output);

                    Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_APPLICATION_HEADER, StringTable.Literal9());
                    writer.Flush();
                    if (writer != null)
                        writer.Close();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(StringTable.Literal10() + ex.Message.ToString());
                Logger.WriteLog(Constant.Logger_Type_ERROR, Constant.COMMUNICATION_APPLICATION_HEADER, ex.ToString());
            }
            finally
            {
                // Runs on every path, including when the socket was not connected and nothing was
                // written.
                socket.Close();
            }
        }

        public String CreateNullOutput()
        {
            new NullOutput();
            return null;
        }
    }
}
