/*
 * Serves the same kinds of request as the plain listener, but over TLS 1.2 on a fixed loopback
 * port. StartListening loads a certificate file from the application folder into a static field,
 * retries the bind until it succeeds, then accepts connections and handles each on a new thread.
 * HandleClient performs the server handshake, reads one request with ReadMessage, dispatches to
 * ApiHandlers by method and path, writes the reply with WriteMessage and closes the streams and
 * the socket. Stop closes the listening socket, which ends the accept loop.
 */
using System;
using System.Net.Sockets;
using JalleVia;
using FensaZoService;
using System.Threading;
using System.Net;
using System.Runtime.InteropServices;
using System.Net.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Authentication;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using Localization;
namespace RemoteDiagnostics
{
    internal sealed class SecureListener
    {
        [DllImport("psapi.dll", EntryPoint = "EmptyWorkingSet")]
		private static extern int EmptyWorkingSet(IntPtr processHandle);

        /// <summary>
        /// Set in StartListening before the first Accept and read by every HandleClient thread
        /// during its handshake.
        /// </summary>
        private static X509Certificate2 certificate;

        private Socket listenerSocket;

        private void TrimWorkingSet()
        {
            EmptyWorkingSet(Process.GetCurrentProcess().Handle);
        }

        public void StartListening()
        {
            try
            {
                JalleVia.Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal122());
                // The path is relative to the application base directory; if reading the file or
                // building the certificate throws, the outer catch logs it and the listener never
                // binds.
                byte[] rawData = File.ReadAllBytes(AppDomain.CurrentDomain.BaseDirectory + StringTable.Literal110());
                JalleVia.Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal111());
                certificate = new X509Certificate2(rawData, StringTable.Literal112());
                try
                {
                    int port = ServiceConstants.SecurePort;
                    // There is no port range here: the bind is retried on the same port every 2 s
                    // until it succeeds, so this loop runs for as long as the port stays taken.
                    while (true)
                    {
                        try
                        {
                            listenerSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                            IPEndPoint localEP = new IPEndPoint(IPAddress.Loopback, port);
                            listenerSocket.Bind(localEP);
                            listenerSocket.Listen(10);
                            break;
                        }
                        catch (Exception ex)
                        {
                            JalleVia.Logger.WriteLog(LogLevel.Error, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal123() + ex.ToString());
                            // The failed socket is closed before the next attempt creates a new
                            // one.
                            listenerSocket.Close();
                            Thread.Sleep(2000);
                        }
                    }
                    JalleVia.Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal113() + port);
                }
                catch (Exception ex)
                {
                    JalleVia.Logger.WriteLog(LogLevel.Error, Constant.COMMUNICATION_SERVICE_HEADER, ex.ToString());
                }
                do
                {
                    // Each iteration's own s is captured by the new thread's lambda; when Stop
                    // closes the socket, Accept throws and the outer catch ends the thread.
                    Socket s = listenerSocket.Accept();
                    Thread thread = new Thread(() => HandleClient(s));
                    thread.Start();
                }
                while (!SHFensaZoService.stopthread);
            }
            catch (Exception ex)
            {
                // This also catches certificate load failures and the Accept exception raised by
                // Stop.
                JalleVia.Logger.WriteLog(LogLevel.Error, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal114() + ex.ToString());
            }
        }

        private void HandleClient(Socket MSocket)
        {
            try
            {
                NetworkStream innerStream = new NetworkStream(MSocket);
                SslStream sslStream = new SslStream(innerStream, false);
                try
                {
                    // Performs the server side of the handshake with no client certificate, TLS
                    // 1.2 only and no revocation check; a failed handshake throws
                    // AuthenticationException, which is caught below.
                    sslStream.AuthenticateAsServer(certificate, false, SslProtocols.Tls12, false);
                    // The 5000 ms timeouts are set after the handshake, so they limit reading the
                    // request and writing the reply but not the handshake itself.
                    sslStream.ReadTimeout = 5000;
                    sslStream.WriteTimeout = 5000;
                    sslStream.Flush();
                    string text = ReadMessage(sslStream);
                    HttpRequest request = new HttpRequest();
                    string pData = StringTable.Literal0();
                    string reply = StringTable.Literal0();
                    // An empty request, for example when the peer sends nothing before closing, is
                    // answered as OPTIONS using the request object that was never parsed.
                    if (text.Length != 0)
                    {
                        request.Parse(text);
                        // Unlike the plain listener, there is no header check here: method and
                        // path alone pick the handler, and an unmatched request gets the default
                        // body.
                        if (request.GetMethod() == HttpMethod.RDSERVICE)
                        {
                            pData = new ApiHandlers().GetServiceStatus();
                        }
                        else if (request.GetMethod() == HttpMethod.DEVICEINFO && request.GetPath().Equals(StringTable.Literal46()))
                        {
                            pData = new ApiHandlers().GetDeviceInfo();
                        }
                        else if (request.GetMethod() == HttpMethod.CAPTURE && request.GetPath().Equals(StringTable.Literal47()))
                        {
                            pData = new ApiHandlers().Capture(request.GetBody());
                        }
                        HttpResponse response = new HttpResponse();
                        // Populate gets true here and false in PlainListener.
                        response.Populate(pData, request.GetMethod(), request.GetProtocol(), request.GetContentType(), request.GetPath(), request.GetHeaders(), true);
                        reply = response.ToString();
                    }
                    else
                    {
                        HttpResponse response = new HttpResponse();
                        response.Populate(pData, HttpMethod.OPTIONS, request.GetProtocol(), request.GetContentType(), request.GetPath(), request.GetHeaders(), true);
                        reply = response.ToString();
                    }
                    sslStream.Flush();
                    WriteMessage(sslStream, reply);
                    sslStream.Flush();
                }
                catch (AuthenticationException ex)
                {
                    // The fixed reply is attempted even after a failed handshake; WriteMessage
                    // logs the error if the stream cannot be written.
                    WriteMessage(sslStream, StringTable.Literal115());
                    if (ex.InnerException != null)
                    {
                        JalleVia.Logger.WriteLog(LogLevel.Error, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal116() + ex.InnerException.Message);
                    }
                }
                catch (Exception ex)
                {
                    WriteMessage(sslStream, StringTable.Literal115());
                    // The inner exception's message is logged when there is one; otherwise the
                    // whole exception is logged.
                    if (ex.InnerException != null)
                    {
                        JalleVia.Logger.WriteLog(LogLevel.Error, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal116() + ex.InnerException.Message);
                    }
                    else
                    {
                        JalleVia.Logger.WriteLog(LogLevel.Error, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal116() + ex.ToString());
                    }
                }
                finally
                {
                    // The SslStream was made with leaveInnerStreamOpen false, so closing it also
                    // closes innerStream. The NetworkStream was built without owning the socket,
                    // so the socket must be closed on its own.
                    if (sslStream != null)
                    {
                        sslStream.Close();
                    }
                    if (innerStream != null)
                    {
                        innerStream.Close();
                    }
                    if (MSocket != null)
                    {
                        MSocket.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                JalleVia.Logger.WriteLog(LogLevel.Error, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal117() + ex.ToString());
            }
            finally
            {
                this.TrimWorkingSet();
            }
        }

        /// <summary>
        /// Encodes the text as UTF-8 and writes it in one call; a failure is logged and not
        /// rethrown, so the catch blocks in HandleClient that call this cannot throw again.
        /// </summary>
        private static void WriteMessage(SslStream sslStream, string reqData)
        {
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(reqData);
                sslStream.Write(bytes);
            }
            catch (Exception ex)
            {
                JalleVia.Logger.WriteLog(LogLevel.Error, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal124() + ex.ToString());
            }
        }

        /// <summary>
        /// Reads 1024-byte chunks through a single Decoder, so a UTF-8 character split across two
        /// chunks is decoded whole. Once the separator from the string table appears, the first
        /// line containing Literal227 gives the expected body length. Reading stops when that
        /// length is 0, when the body after the separator reaches that many UTF-8 bytes, or when
        /// Read returns 0.
        /// </summary>
        private static string ReadMessage(SslStream sslStream)
        {
            StringBuilder stringBuilder = new StringBuilder();
            try
            {
                byte[] buffer = new byte[1024];
                int read = -1;
                int contentLength = 0;
                Decoder decoder = Encoding.UTF8.GetDecoder();
                do
                {
                    // A read returning 0 still runs this iteration once with nothing decoded, and
                    // then the loop condition ends it.
                    read = sslStream.Read(buffer, 0, buffer.Length);
                    char[] chars = new char[decoder.GetCharCount(buffer, 0, read)];
                    decoder.GetChars(buffer, 0, read, chars, 0);
                    stringBuilder.Append(chars);
                    string[] parts;
                    string header;
                    if (stringBuilder.ToString().Contains(StringTable.Literal35()))
                    {
                        string[] lines = stringBuilder.ToString().Split('\r');
                        header = Array.Find(lines, line => line.Contains(StringTable.Literal227()));
                        if (header != null && header.Length != 0)
                        {
                            // The length is the second space-separated word of that line; for
                            // example, a value of 12 keeps reading until the body holds at least
                            // 12 bytes. A line with no second word, or a word int.Parse rejects,
                            // throws, and the text read so far is returned.
                            contentLength = int.Parse(header.Split(' ')[1].Trim());
                        }
                        // A length of 0, whether stated or left at 0 because no header line
                        // matched, ends reading as soon as the separator arrives.
                        if (contentLength == 0)
                        {
                            break;
                        }
                    }
                    parts = Regex.Split(stringBuilder.ToString(), StringTable.Literal35());
                    // The check needs exactly two parts, so it passes only when the separator
                    // appears once in the text.
                    if (parts != null && parts.Length == 2 && Encoding.UTF8.GetByteCount(parts[1]) >= contentLength)
                    {
                        break;
                    }
                }
                while (read != 0);
                return stringBuilder.ToString();
            }
            catch (Exception ex)
            {
                // A read timeout or decode error ends up here, and the text gathered so far is
                // still returned.
                JalleVia.Logger.WriteLog(LogLevel.Error, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal125() + ex.ToString());
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Closing the socket makes the blocked Accept throw, which ends StartListening; setting
        /// the field to null means a second call does nothing.
        /// </summary>
        public void Stop()
        {
            try
            {
                JalleVia.Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal126());
                if (listenerSocket != null)
                {
                    listenerSocket.Close();
                    listenerSocket = null;
                }
                JalleVia.Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal127());
            }
            catch (Exception ex)
            {
                JalleVia.Logger.WriteLog(LogLevel.Error, Constant.COMMUNICATION_SERVICE_HEADER, ex.ToString());
            }
        }
    }
}
