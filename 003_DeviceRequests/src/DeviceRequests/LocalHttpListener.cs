/*
 * Serves a small HTTP interface on the loopback address for callers on the same machine.
 * StartListening binds to the shared httpport, retrying every two seconds until the bind succeeds,
 * then accepts connections and runs each one on its own thread through ConnectionHandler.
 * HandleClient reads the request, keeps reading until the body reaches the declared content
 * length, dispatches recognised POST paths to client operations such as Registration, KeyRotation
 * and Update, and writes a reply built by HttpResponseBuilder. StopListening closes the shared
 * listening socket, which ends the accept loop through an exception.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using PrecisionManagementService;
using System.ServiceModel;
using PrecisionManagementHelper;
using App.Strings;

namespace DeviceRequests
{
    internal class LocalHttpListener
    {
        private Socket listenerSocket;

        public void StartListening()
        {
            try
            {
                // Retries without limit: a bind failure, such as a port already in use, is logged,
                // the socket closed, and another attempt made two seconds later with a fresh read
                // of httpport.
                while (true)
                {
                    try
                    {
                        int httpport = PrecisionManagementClient.httpport;
                        this.listenerSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                        // Binding to loopback admits only local connections; Listen(10) allows a
                        // backlog of ten pending connections.
                        IPEndPoint localEP = new IPEndPoint(IPAddress.Loopback, httpport);
                        this.listenerSocket.Bind(localEP);
                        this.listenerSocket.Listen(10);
                        Logger.WriteLog(Logger.LOG_INFO, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText111() + httpport);
                        break;
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteLog(Logger.LOG_ERROR, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText112() + ex.ToString());
                        this.listenerSocket.Close();
                        Thread.Sleep(2000);
                    }
                }
                // stopthread is checked only after Accept returns, so a set flag takes effect
                // after the next connection. Closing the socket in StopListening makes Accept
                // throw instead, and the outer catch logs it and returns.
                do
                {
                    // Each connection gets its own handler and a foreground thread, so a request
                    // still in progress can keep the process alive until it finishes.
                    ConnectionHandler handler = new ConnectionHandler();
                    handler.owner = this;
                    handler.clientSocket = this.listenerSocket.Accept();
                    new Thread(new ThreadStart(handler.Run)).Start();
                }
                while (!PrecisionManagementClient.stopthread);
            }
            catch (Exception ex)
            {
                Logger.WriteLog(Logger.LOG_ERROR, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText113() + ex.ToString());
            }
        }

        public void HandleClient(Socket clientConnection)
        {
            try
            {
                if (!clientConnection.Connected)
                    return;
                NetworkStream stream = new NetworkStream(clientConnection);
                StreamWriter outputStream = new StreamWriter(stream);
                StreamReader streamReader = new StreamReader(stream);
                // A single Read returns whatever has arrived, up to ReceiveBufferSize characters;
                // TrimEnd drops the unused zero-filled tail, and Replace turns any remaining
                // embedded NUL characters into spaces.
                char[] buffer = new char[clientConnection.ReceiveBufferSize];
                streamReader.Read(buffer, 0, buffer.Length);
                string request = new string(buffer).TrimEnd('\0').Replace('\0', ' ');
                RequestHeaders requestHeaders = new RequestHeaders();
                requestHeaders.Parse(request);
                // Compares the body's UTF-8 byte count with the declared Content-Length. For
                // example, a 40-byte body against 100 keeps reading until 100 bytes arrive or a
                // read returns nothing. A non-numeric length makes int.Parse throw, landing in the
                // catch with no reply written.
                while (System.Text.Encoding.UTF8.GetByteCount(requestHeaders.GetBody()) < int.Parse(requestHeaders.GetContentLength()))
                {
                    char[] chArray = new char[clientConnection.ReceiveBufferSize];
                    if (streamReader.Read(chArray, 0, chArray.Length) <= 0)
                        break;
                    string more = new string(chArray).TrimEnd('\0').Replace('\0', ' ');
                    requestHeaders.SetBody(requestHeaders.GetBody() + more);
                }
                string responsexml = StringTable.GetText64();
                string statusCode = StringTable.GetText64();
                // Requests are dispatched only if their header text contains one of two
                // string-table markers, and only for POST. Anything else gets the initial
                // responsexml value, with a status set by its method.
                if (requestHeaders.GetHeaders().Contains(StringTable.GetText114()) || requestHeaders.GetHeaders().Contains(StringTable.GetText115()))
                {
                    if (requestHeaders.GetMethod() == HttpMethod.POST)
                    {
                        // Paths are compared with exact, case-sensitive Equals, and the checks are
                        // independent ifs, so a path matching none leaves responsexml unchanged.
                        // The customer-code and set-proxy operations receive the raw request body.
                        if (requestHeaders.GetPath().Equals(StringTable.GetText116()))
                            responsexml = new PrecisionMgtClient().Registration();
                        if (requestHeaders.GetPath().Equals(StringTable.GetText117()))
                            responsexml = new PrecisionMgtClient().KeyRotation();
                        if (requestHeaders.GetPath().Equals(StringTable.GetText118()))
                            responsexml = new PrecisionMgtClient().Update();
                        if (requestHeaders.GetPath().Equals(StringTable.GetText119()))
                            responsexml = new PrecisionMgtClient().UpdateCustomerCode(requestHeaders.GetBody());
                        if (requestHeaders.GetPath().Equals(StringTable.GetText120()))
                            responsexml = new PrecisionMgtClient().GetDeviceDetails();
                        if (requestHeaders.GetPath().Equals(StringTable.GetText121()))
                            responsexml = new PrecisionMgtClient().setProxy(requestHeaders.GetBody());
                        if (requestHeaders.GetPath().Equals(StringTable.GetText122()))
                            responsexml = new PrecisionMgtClient().getProxyDetails();
                    }
                }
                HttpResponseBuilder httpResponse = new HttpResponseBuilder();
                // The request's protocol is passed as the status argument, so the reply repeats
                // the client's protocol string in its status line.
                httpResponse.Populate(responsexml, requestHeaders.GetMethod(), requestHeaders.GetProtocol(), requestHeaders.GetContentType(), requestHeaders.GetPath(), requestHeaders.GetHeaders());
                string response = httpResponse.ToString();
                Logger.WriteLog(Logger.LOG_INFO, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText123());
                // WriteLine appends the writer's newline after the body, and Flush pushes the
                // buffered text onto the socket before the stream is closed.
                outputStream.WriteLine(response);
                outputStream.Flush();
                if (outputStream == null)
                    return;
                outputStream.Close();
            }
            catch (Exception ex)
            {
                Logger.WriteLog(Logger.LOG_ERROR, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText124() + ex.ToString());
            }
            finally
            {
                // Runs on every path, including the early return and exceptions, so each accepted
                // socket is closed once it has been handled.
                clientConnection.Close();
            }
        }

        /// <summary>
        /// Closes and clears the listener if one exists; a second call only logs. Because this
        /// field is shared with the accept loop, closing it from another thread unblocks Accept
        /// with an exception.
        /// </summary>
        public void StopListening()
        {
            try
            {
                Logger.WriteLog(Logger.LOG_INFO, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText125());
                if (this.listenerSocket != null)
                {
                    Logger.WriteLog(Logger.LOG_INFO, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText126());
                    this.listenerSocket.Close();
                    this.listenerSocket = null;
                }
                Logger.WriteLog(Logger.LOG_INFO, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText127());
            }
            catch (Exception ex)
            {
                Logger.WriteLog(Logger.LOG_ERROR, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText128() + ex.ToString());
            }
        }

        /// <summary>
        /// Carries one accepted socket and its listener into a new thread, since ThreadStart takes
        /// no arguments; Run hands the socket to HandleClient.
        /// </summary>
        private sealed class ConnectionHandler
        {
            public Socket clientSocket;
            public LocalHttpListener owner;

            internal void Run()
            {
                this.owner.HandleClient(this.clientSocket);
            }
        }
    }
}
