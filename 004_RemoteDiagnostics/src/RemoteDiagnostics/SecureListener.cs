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
                JalleVia.Logger.WriteLog(1, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal122());
                byte[] rawData = File.ReadAllBytes(AppDomain.CurrentDomain.BaseDirectory + StringTable.Literal110());
                JalleVia.Logger.WriteLog(1, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal111());
                certificate = new X509Certificate2(rawData, StringTable.Literal112());
                try
                {
                    int port = 11152;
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
                            JalleVia.Logger.WriteLog(3, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal123() + ex.ToString());
                            listenerSocket.Close();
                            Thread.Sleep(2000);
                        }
                    }
                    JalleVia.Logger.WriteLog(1, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal113() + port);
                }
                catch (Exception ex2)
                {
                    JalleVia.Logger.WriteLog(3, Constant.COMMUNICATION_SERVICE_HEADER, ex2.ToString());
                }
                do
                {
                    Socket s = listenerSocket.Accept();
                    Thread thread = new Thread(() => HandleClient(s));
                    thread.Start();
                }
                while (!SHFensaZoService.stopthread);
            }
            catch (Exception ex3)
            {
                JalleVia.Logger.WriteLog(3, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal114() + ex3.ToString());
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
                    sslStream.AuthenticateAsServer(certificate, false, SslProtocols.Tls12, false);
                    sslStream.ReadTimeout = 5000;
                    sslStream.WriteTimeout = 5000;
                    sslStream.Flush();
                    string text = ReadMessage(sslStream);
                    HttpRequest request = new HttpRequest();
                    string pData = StringTable.Literal0();
                    string empty = StringTable.Literal0();
                    if (text.Length != 0)
                    {
                        request.d(text);
                        if (request.A() == HttpMethod.RDSERVICE)
                        {
                            pData = new ApiHandlers().a();
                        }
                        else if (request.A() == HttpMethod.DEVICEINFO && request.a().Equals(StringTable.Literal46()))
                        {
                            pData = new ApiHandlers().A();
                        }
                        else if (request.A() == HttpMethod.CAPTURE && request.a().Equals(StringTable.Literal47()))
                        {
                            pData = new ApiHandlers().A(request.D());
                        }
                        HttpResponse response = new HttpResponse();
                        response.A(pData, request.A(), request.B(), request.b(), request.a(), request.dg(), true);
                        empty = response.ToString();
                    }
                    else
                    {
                        HttpResponse arg = new HttpResponse();
                        arg.A(pData, HttpMethod.OPTIONS, request.B(), request.b(), request.a(), request.dg(), true);
                        empty = arg.ToString();
                    }
                    sslStream.Flush();
                    WriteMessage(sslStream, empty);
                    sslStream.Flush();
                }
                catch (AuthenticationException ex)
                {
                    WriteMessage(sslStream, StringTable.Literal115());
                    if (ex.InnerException != null)
                    {
                        JalleVia.Logger.WriteLog(3, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal116() + ex.InnerException.Message);
                    }
                }
                catch (Exception ex2)
                {
                    WriteMessage(sslStream, StringTable.Literal115());
                    if (ex2.InnerException != null)
                    {
                        JalleVia.Logger.WriteLog(3, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal116() + ex2.InnerException.Message);
                    }
                    else
                    {
                        JalleVia.Logger.WriteLog(3, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal116() + ex2.ToString());
                    }
                }
                finally
                {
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
            catch (Exception ex3)
            {
                JalleVia.Logger.WriteLog(3, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal117() + ex3.ToString());
            }
            finally
            {
                this.TrimWorkingSet();
            }
        }

        private static void WriteMessage(SslStream sslStream, string reqData)
        {
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(reqData);
                sslStream.Write(bytes);
            }
            catch (Exception ex)
            {
                JalleVia.Logger.WriteLog(3, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal124() + ex.ToString());
            }
        }

        private static string ReadMessage(SslStream sslStream)
        {
            StringBuilder stringBuilder = new StringBuilder();
            try
            {
                byte[] array = new byte[1024];
                int num = -1;
                int num2 = 0;
                Decoder decoder = Encoding.UTF8.GetDecoder();
                do
                {
                    num = sslStream.Read(array, 0, array.Length);
                    char[] array2 = new char[decoder.GetCharCount(array, 0, num)];
                    decoder.GetChars(array, 0, num, array2, 0);
                    stringBuilder.Append(array2);
                    string[] array3;
                    string value;
                    if (stringBuilder.ToString().Contains(StringTable.Literal35()))
                    {
                        string[] array4 = stringBuilder.ToString().Split(new char[]
                        {
                        '\r'
                        });
                        value = StringTable.Literal0();
                        value = Array.Find(array4, line => line.Contains(StringTable.Literal227()));
                        if (value != null && value.Length != 0)
                        {
                            num2 = int.Parse(value.Split(new char[]
                            {
                                ' '
                            })[1].Trim());
                        }
                        if (num2 == 0)
                        {
                            break;
                        }
                    }
                    array3 = Regex.Split(stringBuilder.ToString(), StringTable.Literal35());
                    if (array3 != null && array3.Length == 2 && Encoding.UTF8.GetByteCount(array3[1]) >= num2)
                    {
                        break;
                    }
                }
                while (num != 0);
                return stringBuilder.ToString();
            }
            catch (Exception ex)
            {
                JalleVia.Logger.WriteLog(3, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal125() + ex.ToString());
            }
            return stringBuilder.ToString();
        }

        public void Stop()
        {
            try
            {
                JalleVia.Logger.WriteLog(1, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal126());
                if (listenerSocket != null)
                {
                    listenerSocket.Close();
                    listenerSocket = null;
                }
                JalleVia.Logger.WriteLog(1, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal127());
            }
            catch (Exception arg)
            {
                JalleVia.Logger.WriteLog(3, Constant.COMMUNICATION_SERVICE_HEADER, arg.ToString());
            }
        }
    }
}
