using System;
using System.Net.Sockets;
using JalleVia;
using FensaZoService;
using System.IO;
using System.Threading;
using System.Net;
using System.Linq;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using System.Management;
using System.Diagnostics;
using Localization;
namespace RemoteDiagnostics
{
    internal class PlainListener
    {
        [DllImport("psapi.dll", EntryPoint = "EmptyWorkingSet")]
		private static extern int EmptyWorkingSet(IntPtr processHandle);

        private Socket listenerSocket;

        private void TrimWorkingSet()
        {
            EmptyWorkingSet(Process.GetCurrentProcess().Handle);
        }

        public void StartListening()
		{
			try
			{
                for (int num = 11100; num <= 11120; num++)
                {
                    try
					{
                        int intPort = GetAvailablePort(num);
						listenerSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
						IPEndPoint localEP = new IPEndPoint(IPAddress.Loopback, intPort);
						listenerSocket.Bind(localEP);
						listenerSocket.Listen(10);
						JalleVia.Logger.WriteLog(1, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal130() + intPort);
						break;
					}
					catch (Exception ex3)
					{
						JalleVia.Logger.WriteLog(3, Constant.COMMUNICATION_SERVICE_HEADER, ex3.ToString());
					}
				}
				do
				{
                    Socket s = listenerSocket.Accept();
                    Thread thread = new Thread(() => HandleClient(s));
					thread.Start();
                }
				while (!SHFensaZoService.stopthread);
            }
			catch (Exception ex)
			{
                JalleVia.Logger.WriteLog(3, Constant.COMMUNICATION_SERVICE_HEADER, ex.ToString());
            }
		}

        public void HandleClient(Socket MSocket)
		{
            try
			{
				if (MSocket.Connected)
				{
					NetworkStream stream = new NetworkStream(MSocket);
					StreamWriter streamWriter = new StreamWriter(stream);
					StreamReader streamReader = new StreamReader(stream);
					char[] array = new char[MSocket.ReceiveBufferSize];
					streamReader.Read(array, 0, array.Length);
					string text = StringTable.Literal0();
					text = new string(array);
					text = text.TrimEnd('\0');
					text = text.Replace('\0', ' ');
					HttpRequest request = new HttpRequest();
					try
					{									
						request.d(text);
					}
					catch
                    {
						streamWriter.WriteLine(StringTable.Literal131());
                        streamWriter.Flush();
						if(streamWriter != null)
                            streamWriter.Close();
                        return;
                    }
					try
					{
						string receiveData = StringTable.Literal0();
						int expectedLength = int.Parse(request.d());
						while (System.Text.Encoding.UTF8.GetByteCount(request.D()) < expectedLength)
						{
							array = new char[MSocket.ReceiveBufferSize];
							if (streamReader.Read(array, 0, array.Length) <= 0)
							{
								break;
							}
							receiveData = StringTable.Literal0();
							receiveData = new string(array);
							receiveData = receiveData.TrimEnd('\0');
							receiveData = receiveData.Replace('\0', ' ');
							request.c(request.D() + receiveData);
						}
						string text2 = StringTable.Literal0();
						string empty = StringTable.Literal0();
                        if (request.dg().Contains(StringTable.Literal44()) || request.dg().Contains(StringTable.Literal45()))
                        {
                            if (request.A() == HttpMethod.RDSERVICE)
                            {
                                text2 = new ApiHandlers().a();
                            }
                            else if (request.A() == HttpMethod.DEVICEINFO && request.a().Equals(StringTable.Literal46()))
                            {
                                text2 = new ApiHandlers().A();
                            }
                            else if (request.A() == HttpMethod.CAPTURE && request.a().Equals(StringTable.Literal47()))
                            {
                                text2 = new ApiHandlers().A(request.D());
                            }
                        }
                        HttpResponse response = new HttpResponse();
						response.A(text2, request.A(), request.B(), request.b(), request.a(), request.dg(), false);
						empty = response.ToString();
						JalleVia.Logger.WriteLog(1, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal132());
                        streamWriter.WriteLine(empty);
						streamWriter.Flush();
						if (streamWriter != null)
							streamWriter.Close();
                    }
					catch (Exception arg)
					{
						streamWriter.WriteLine(StringTable.Literal133());
						streamWriter.Flush();
						if (streamWriter != null)
							streamWriter.Close();
						JalleVia.Logger.WriteLog(3, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal134() + arg);
					}
				}
			}
			catch (Exception arg2)
			{
				JalleVia.Logger.WriteLog(3, StringTable.Literal135(), arg2.ToString());
			}
			finally
			{
				// Closed once the client has closed (or after 5 s), so no TIME_WAIT stays on this
				// port and a restart finds it free again.
				MSocket.Poll(5000000, SelectMode.SelectRead);
				MSocket.Close();
				this.TrimWorkingSet();
			}
        }

        public void Stop()
		{
			try
			{
				JalleVia.Logger.WriteLog(1, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal136());
				if (listenerSocket != null)
				{
					listenerSocket.Close();
					listenerSocket = null;
				}
				JalleVia.Logger.WriteLog(1, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal137());
			}
			catch (Exception arg)
			{
				JalleVia.Logger.WriteLog(3, Constant.COMMUNICATION_SERVICE_HEADER, arg.ToString());
			}
        }

        public int FindFreePort()
        {
            int b = 11120;
            int num = 11100;
            var busyPorts = new List<int>(from p in IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners() select p.Port);
            int num2 = 0;
            for (int i = b; i > num; i--)
            {
                if (!busyPorts.Contains(i))
                {
                    num2 = i;
                    break;
                }
            }
            return num2;
        }
        public int GetAvailablePort(int port)
        {
            var busyPorts = new List<int>();

            var ipProperties = IPGlobalProperties.GetIPGlobalProperties();

            // Active connections
            var tcpConnInfoArray = ipProperties.GetActiveTcpConnections();
            busyPorts.AddRange(from n in tcpConnInfoArray where n.LocalEndPoint.Port >= port select n.LocalEndPoint.Port);

            // Active tcp listeners
            IPEndPoint[] tcpEndPoints = ipProperties.GetActiveTcpListeners();
            busyPorts.AddRange(from n in tcpEndPoints where n.Port >= port select n.Port);
            // Active udp listeners
            IPEndPoint[] udpEndPoints = ipProperties.GetActiveUdpListeners();

            busyPorts.AddRange(from n in udpEndPoints where n.Port >= port select n.Port);


            busyPorts.Sort();

            for (int i = port; i <= 11120; i++)
            {
                if (!busyPorts.Contains(i))
                {
                    return i;
                }


            }
            return 0;
        }
        public string GetMachineId()
        {
            string serialNumber = string.Empty;
            try
            {
                ManagementClass objMC = new ManagementClass(StringTable.Literal138());
                ManagementObjectCollection objMOC = objMC.GetInstances();
                if (objMOC.Count != 0)
                {
                    foreach (ManagementObject objMO in objMC.GetInstances())
                    {
                        serialNumber = objMO[StringTable.Literal139()].ToString();
                    }
                }

            }
            catch (Exception ex)
            {
                serialNumber = string.Empty;
                JalleVia.Logger.WriteLog(3, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal140() + ex);
            }

            return serialNumber;
        }
    }
}
