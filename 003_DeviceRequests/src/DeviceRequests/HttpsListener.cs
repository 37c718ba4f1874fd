/*
 * Runs an HTTPS endpoint that accepts connections only from the local machine. StartListening
 * loads a server certificate from a file in the application folder and binds a TCP socket to the
 * loopback address on the configured port, retrying every two seconds until the bind works. It
 * then accepts connections and starts one thread per connection. Each thread passes through
 * ConnectionContext.Run into HandleConnection, which does a TLS 1.2 handshake with the shared
 * static certificate, reads the request with ReadRequest and sends recognised POST paths to
 * PrecisionMgtClient. It then writes the text built by HttpResponseBuilder through SendResponse
 * and closes everything. Stop closes the listening socket that StartListening blocks on, which
 * ends the accept loop through its exception handler.
 */
using System;
using App.Strings;

namespace DeviceRequests {
internal sealed class HttpsListener
{
    /// <summary>
    /// Shared between StartListening, which creates it and accepts on it, and Stop, which closes it
    /// and sets it to null.
    /// </summary>
    private System.Net.Sockets.Socket listenerSocket;
    /// <summary>
    /// Static, so every connection thread uses the one certificate last loaded by StartListening;
    /// it must be set before the first Accept.
    /// </summary>
    private static System.Security.Cryptography.X509Certificates.X509Certificate2 serverCertificate;
    public HttpsListener()
    {
    }

    #region Public Methods
    /// <summary>
    /// Starts listening for TCP requests
    /// </summary>
    public void StartListening()
    {
        try
        {
            PrecisionManagementHelper.Logger.WriteLog(1, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText254());

            // The path is the application base directory plus a file name from StringTable; if
            // reading fails, the outer catch logs it and no socket is opened.
            byte[] certificateBytes = System.IO.File.ReadAllBytes(System.AppDomain.CurrentDomain.BaseDirectory + StringTable.GetText255());

            PrecisionManagementHelper.Logger.WriteLog(1, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText256());

            PrecisionManagementHelper.Logger.WriteLog(1, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText257());

            // The second argument is the password used to open the certificate data.
            serverCertificate = new System.Security.Cryptography.X509Certificates.X509Certificate2(certificateBytes, StringTable.GetText258());

            // Bind retry loop: a failure, such as the port already being in use, is logged, the
            // socket is closed and a new one is tried after 2000 ms; the loop exits only after a
            // successful Listen.
            while (true)
            {
                try
                {
                    // The port is read again on each attempt, so a change to httpsport made during
                    // retries is picked up.
                    int port = PrecisionManagementService.PrecisionManagementClient.httpsport;
                    listenerSocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
                    // Binding to the loopback address means only clients on this machine can
                    // connect.
                    System.Net.IPEndPoint endPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, port);
                    listenerSocket.Bind(endPoint);
                    // Up to 10 pending connections may queue while waiting for Accept.
                    listenerSocket.Listen(10);
                    PrecisionManagementHelper.Logger.WriteLog(1, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText259() + port);
                    break;
                }
                catch (System.Exception e)
                {

                    PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText260() + e.ToString());
                    listenerSocket.Close();
                    System.Threading.Thread.Sleep(2000);
                }
            }


            //receive request loop
            do
            {
                // Accept blocks until a client connects. The stop flag is checked only after
                // Accept returns, so setting it does not end the loop while no client connects;
                // Stop makes Accept throw instead.
                ConnectionContext workobject = new ConnectionContext();
                workobject.clientSocket = listenerSocket.Accept();
                workobject.owner=this;
                // One new thread per connection, so a slow client does not hold up the accept
                // loop.
                new System.Threading.Thread(new System.Threading.ThreadStart(workobject.Run)).Start();
            } while (!PrecisionManagementService.PrecisionManagementClient.stopthread);
        }
        catch (System.Exception e)
        {
            // Reached when the certificate fails to load or when Accept throws after Stop; either
            // way StartListening returns.
            PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText261() + e.ToString());
        }
    }

    private void HandleConnection(System.Net.Sockets.Socket socket)
    {
        System.Net.Sockets.NetworkStream net_stream = null;
        System.Net.Security.SslStream ssl_stream = null;

        try
        {
            net_stream = new System.Net.Sockets.NetworkStream(socket);
            ssl_stream = new System.Net.Security.SslStream(net_stream, false);

            // Server side of a TLS 1.2 handshake that asks for no client certificate and does no
            // revocation check; a failure here goes to the AuthenticationException handler.
            ssl_stream.AuthenticateAsServer(serverCertificate, false, System.Security.Authentication.SslProtocols.Tls12, false);
            // The 5000 ms limits apply to the reads and writes that follow, so a client that stops
            // sending makes ReadRequest's read throw.
            ssl_stream.ReadTimeout = 5000;
            ssl_stream.WriteTimeout = 5000;
            ssl_stream.Flush();

            string s = ReadRequest(ssl_stream);
            RequestHeaders msg = new RequestHeaders();
            // rs keeps this StringTable value unless a POST path below matches, and the response
            // is built from it either way.
            string rs = StringTable.GetText64();
            string response = StringTable.GetText64();


            if (s.Length != 0)
            {
                msg.Parse(s);
                // Only POST requests reach the handlers, and each path is compared for exact,
                // case-sensitive equality; other methods get a response built from the default rs.
                if (msg.GetMethod() == PrecisionManagementService.HttpMethod.POST)
                {
                    if (msg.GetPath().Equals(StringTable.GetText116()))
                        rs = new PrecisionManagementService.PrecisionMgtClient().Registration();
                    if (msg.GetPath().Equals(StringTable.GetText117()))
                        rs = new PrecisionManagementService.PrecisionMgtClient().KeyRotation();
                    if (msg.GetPath().Equals(StringTable.GetText118()))
                        rs = new PrecisionManagementService.PrecisionMgtClient().Update();
                    if (msg.GetPath().Equals(StringTable.GetText120()))
                        rs = new PrecisionManagementService.PrecisionMgtClient().GetDeviceDetails();
                    // The only handler that receives the request body.
                    if (msg.GetPath().Equals(StringTable.GetText121()))
                         rs = new PrecisionManagementService.PrecisionMgtClient().setProxy(msg.GetBody());
                }   

                {
                     // Runs for every non-empty request, whatever its method or path, and passes
                     // the parsed method, protocol, content type, path and headers to the builder.
                     HttpResponseBuilder httpresponse = new HttpResponseBuilder();
                     httpresponse.Populate(rs, msg.GetMethod(), msg.GetProtocol(), msg.GetContentType(), msg.GetPath(), msg.GetHeaders());
                     response = httpresponse.ToString();
                }

            }
            else
            {
                // An empty read, such as a client that closed without sending, still gets a
                // response, built as if for OPTIONS from the unparsed RequestHeaders.
                HttpResponseBuilder httpresponse = new HttpResponseBuilder();
                httpresponse.Populate(rs, PrecisionManagementService.HttpMethod.OPTIONS, msg.GetProtocol(), msg.GetContentType(), msg.GetPath(), msg.GetHeaders());
                response = httpresponse.ToString();
            }

            ssl_stream.Flush();
            SendResponse(ssl_stream, response);
            ssl_stream.Flush();
        }
        catch (System.Security.Authentication.AuthenticationException ex)
        {
            // A failed handshake is logged only when it carries an inner exception.
            if (ex.InnerException != null)
            {
                PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText262() + ex.InnerException.Message);
            }
        }
        catch (System.Exception ex)
        {
            if (ex.InnerException != null)
            {
                PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText262() + ex.InnerException.Message);
            }
            else
            {
                PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText262() + ex.ToString());
            }
        }
        finally
        {
            // Each object is checked for null because an earlier step may have thrown before it
            // was assigned; the socket is closed here, so nothing else may reuse it.
            if (ssl_stream != null)
            {
                ssl_stream.Close();
            }

            if (net_stream != null)
            {
                net_stream.Close();
            }

            if (socket != null)
            {
                socket.Close();
            }
        }
    }  

    private static void SendResponse(System.Net.Security.SslStream SocketSendStream, string request)
    {
        try
        {

            // The whole response is UTF-8 encoded and written at once; a write failure is logged
            // and swallowed, so HandleConnection still closes the connection as usual.
            byte[] sendBytes = System.Text.Encoding.UTF8.GetBytes(request);
            SocketSendStream.Write(sendBytes);

        }
        catch (System.Exception e)
        {
            PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText262() + e.ToString());
        }
    }

    /// <summary>
    /// Reads until the peer closes (Read returns 0), or the separator from StringTable.GetText93()
    /// has arrived and either no length was found, the length is 0, or the text after the separator
    /// holds at least that many UTF-8 bytes. Any exception, such as a read timeout or a length that
    /// will not parse, is logged and the text read so far is returned.
    /// </summary>
    private static string ReadRequest(System.Net.Security.SslStream SocketReceiveStream)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        try
        {
            int offset = -1;
            int contentlength = 0;
            byte[] recvBytes = new byte[1024];
            // One stateful decoder carries a multi-byte UTF-8 character split across two reads
            // into the next read, so it is decoded whole.
            System.Text.Decoder utf8Decoder = System.Text.Encoding.UTF8.GetDecoder();
            do
            {
                offset = SocketReceiveStream.Read(recvBytes, 0, recvBytes.Length);

                char[] c = new char[utf8Decoder.GetCharCount(recvBytes, 0, offset)];
                utf8Decoder.GetChars(recvBytes, 0, offset, c, 0);
                builder.Append(c);

                // The text is split into lines on '\r', and the length is the token after the
                // first space on the line containing StringTable.GetText586(); a value of 12 on
                // that line sets contentlength to 12.
                if (builder.ToString().Contains(StringTable.GetText93()))
                {
                    string[] pair = builder.ToString().Split('\r');
                    string header = System.Array.Find(pair, x => x.Contains(StringTable.GetText586()));
                    if ((header != null) && (header.Length != 0))
                    {
                        contentlength = int.Parse(header.Split(' ')[1].Trim());
                    }

                    // With no length line, or a value of 0, the request ends at the separator.
                    if(contentlength==0)
                        break;

                }
                // With contentlength 12 and 8 body bytes received, the loop reads again; once 12
                // or more bytes are present it stops. Here the separator string is used as a
                // regular-expression pattern.
                string[] parts = System.Text.RegularExpressions.Regex.Split(builder.ToString(), StringTable.GetText93());
                if ((parts != null) && (parts.Length == 2) && (System.Text.Encoding.UTF8.GetByteCount(parts[1]) >= contentlength))
                {
                    break;
                }
            }
            while (offset != 0);
            return builder.ToString();
        }
        catch(System.Exception e)
        {
            PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText263() + e.ToString());
            return builder.ToString();
        }
    }

    



    /// <summary>
    /// Closing the listener makes a blocked Accept in StartListening throw, which ends its loop;
    /// connections already handed to threads are left running.
    /// </summary>
    public void Stop()
    {
        try
        {
            //stop tcp listener
            PrecisionManagementHelper.Logger.WriteLog(1, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText264());
            if (listenerSocket != null)
            {
                PrecisionManagementHelper.Logger.WriteLog(1, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText265());
                listenerSocket.Close();
                // Set to null so a second Stop call skips the close.
                listenerSocket = null;
            }
            PrecisionManagementHelper.Logger.WriteLog(1, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText266());
        }
        catch (System.Exception e)
        {
            PrecisionManagementHelper.Logger.WriteLog(3, PrecisionManagementHelper.Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText267() + e.ToString());
        }
    }
    #endregion 
    
    /// <summary>
    /// Carries the accepted socket and its listener into the new thread, since ThreadStart takes no
    /// arguments; Run hands the socket to HandleConnection, which closes it.
    /// </summary>
    private sealed class ConnectionContext
    {
        public System.Net.Sockets.Socket clientSocket;
        public HttpsListener owner;

        public ConnectionContext()
        {
        }

        public void Run()
        {
            owner.HandleConnection(clientSocket);
        }
    }

}
}
