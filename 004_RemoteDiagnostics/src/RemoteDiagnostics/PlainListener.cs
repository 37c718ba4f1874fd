/*
 * Serves HTTP-style requests over plain TCP on the loopback address. StartListening scans the
 * listen port range for a free port, binds to it, then accepts connections and hands each one to
 * HandleClient on a new thread. HandleClient parses the request, reads more until the body reaches
 * its stated length, dispatches to ApiHandlers by method and path, and writes the response. Stop
 * closes the listening socket, which ends the accept loop, and the working set is trimmed after
 * each client.
 */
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
        /// <summary>
        /// A Win32 call that removes as many pages as possible from the process working set.
        /// </summary>
        [DllImport("psapi.dll", EntryPoint = "EmptyWorkingSet")]
		private static extern int EmptyWorkingSet(IntPtr processHandle);

        /// <summary>
        /// Shared by the accept loop and Stop; Stop closes it and sets it to null.
        /// </summary>
        private Socket listenerSocket;

        private void TrimWorkingSet()
        {
            EmptyWorkingSet(Process.GetCurrentProcess().Handle);
        }

        public void StartListening()
		{
			try
			{
                // Tries ports from ListenPort up to LastListenPort and stops at the first bind
                // that succeeds; a failed bind is logged and the next port is tried.
                for (int port = ServiceConstants.ListenPort; port <= ServiceConstants.LastListenPort; port++)
                {
                    try
					{
                        int intPort = GetAvailablePort(port);
						listenerSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
						// Bound to the loopback address, so only processes on this machine can
						// connect.
						IPEndPoint localEP = new IPEndPoint(IPAddress.Loopback, intPort);
						listenerSocket.Bind(localEP);
						// At most 10 pending connections wait in the queue.
						listenerSocket.Listen(10);
						JalleVia.Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal130() + intPort);
						break;
					}
					catch (Exception ex)
					{
						JalleVia.Logger.WriteLog(LogLevel.Error, Constant.COMMUNICATION_SERVICE_HEADER, ex.ToString());
					}
				}
				do
				{
                    // s is declared inside the loop, so each thread's lambda captures its own
                    // socket rather than one shared variable.
                    Socket s = listenerSocket.Accept();
                    Thread thread = new Thread(() => HandleClient(s));
					thread.Start();
                }
				while (!SHFensaZoService.stopthread);
            }
			catch (Exception ex)
			{
                // When Stop closes the socket, Accept throws and control ends here, which ends the
                // listener thread.
                JalleVia.Logger.WriteLog(LogLevel.Error, Constant.COMMUNICATION_SERVICE_HEADER, ex.ToString());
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
					// Only one read of up to ReceiveBufferSize chars goes to Parse; trailing NUL
					// padding is trimmed and any NUL inside the data becomes a space.
					char[] buffer = new char[MSocket.ReceiveBufferSize];
					streamReader.Read(buffer, 0, buffer.Length);
					string text = new string(buffer).TrimEnd('\0').Replace('\0', ' ');
					HttpRequest request = new HttpRequest();
					try
					{									
						// A request that fails to parse gets a fixed reply from the string table
						// and the method returns; the finally block still closes the socket.
						request.Parse(text);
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
						// The body is topped up until its UTF-8 byte count reaches the stated
						// length or a read returns nothing. For example, a stated length of 10
						// with 4 body bytes in the first read reads again until 10 bytes are held.
						// A length that int.Parse rejects throws and gets the error reply below.
						int expectedLength = int.Parse(request.GetContentLength());
						while (System.Text.Encoding.UTF8.GetByteCount(request.GetBody()) < expectedLength)
						{
							buffer = new char[MSocket.ReceiveBufferSize];
							if (streamReader.Read(buffer, 0, buffer.Length) <= 0)
							{
								break;
							}
							string receiveData = new string(buffer).TrimEnd('\0').Replace('\0', ' ');
							request.SetBody(request.GetBody() + receiveData);
						}
						// This default body is sent whenever the header check fails or no method
						// and path pair matches.
						string body = StringTable.Literal0();
                        // The headers must contain one of two string-table values before any
                        // handler runs.
                        if (request.GetHeaders().Contains(StringTable.Literal44()) || request.GetHeaders().Contains(StringTable.Literal45()))
                        {
                            // RDSERVICE matches on method alone; DEVICEINFO and CAPTURE also need
                            // their exact path.
                            if (request.GetMethod() == HttpMethod.RDSERVICE)
                            {
                                body = new ApiHandlers().GetServiceStatus();
                            }
                            else if (request.GetMethod() == HttpMethod.DEVICEINFO && request.GetPath().Equals(StringTable.Literal46()))
                            {
                                body = new ApiHandlers().GetDeviceInfo();
                            }
                            else if (request.GetMethod() == HttpMethod.CAPTURE && request.GetPath().Equals(StringTable.Literal47()))
                            {
                                body = new ApiHandlers().Capture(request.GetBody());
                            }
                        }
                        HttpResponse response = new HttpResponse();
						// Populate gets false here, where SecureListener passes true.
						response.Populate(body, request.GetMethod(), request.GetProtocol(), request.GetContentType(), request.GetPath(), request.GetHeaders(), false);
						string reply = response.ToString();
						JalleVia.Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal132());
                        streamWriter.WriteLine(reply);
						streamWriter.Flush();
						if (streamWriter != null)
							streamWriter.Close();
                    }
					catch (Exception ex)
					{
						// A failure while reading the body, handling or writing gets a fixed error
						// reply and is logged.
						streamWriter.WriteLine(StringTable.Literal133());
						streamWriter.Flush();
						if (streamWriter != null)
							streamWriter.Close();
						JalleVia.Logger.WriteLog(LogLevel.Error, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal134() + ex);
					}
				}
			}
			catch (Exception ex)
			{
				JalleVia.Logger.WriteLog(LogLevel.Error, StringTable.Literal135(), ex.ToString());
			}
			finally
			{
				// Closed once the client has closed (or after 5 s), so no TIME_WAIT stays on this
				// port and a restart finds it free again.
				MSocket.Poll(5000000, SelectMode.SelectRead);
				MSocket.Close();
				// The trim runs after every client, whether handling succeeded or failed.
				this.TrimWorkingSet();
			}
        }

        /// <summary>
        /// Closing the socket makes the blocked Accept in StartListening throw; setting the field
        /// to null means a second call does nothing.
        /// </summary>
        public void Stop()
		{
			try
			{
				JalleVia.Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal136());
				if (listenerSocket != null)
				{
					listenerSocket.Close();
					listenerSocket = null;
				}
				JalleVia.Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal137());
			}
			catch (Exception ex)
			{
				JalleVia.Logger.WriteLog(LogLevel.Error, Constant.COMMUNICATION_SERVICE_HEADER, ex.ToString());
			}
        }

        /// <summary>
        /// Searches downward from LastListenPort to just above ListenPort for a port with no active
        /// TCP listener and returns the highest free one, or 0 if all are taken; ListenPort itself
        /// is never returned.
        /// </summary>
        public int FindFreePort()
        {
            var busyPorts = new List<int>(from p in IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners() select p.Port);
            int freePort = 0;
            for (int i = ServiceConstants.LastListenPort; i > ServiceConstants.ListenPort; i--)
            {
                if (!busyPorts.Contains(i))
                {
                    freePort = i;
                    break;
                }
            }
            return freePort;
        }
        /// <summary>
        /// Collects local ports at or above port from active TCP connections, TCP listeners and UDP
        /// listeners, then returns the lowest port from port to LastListenPort that is not among
        /// them, or 0 when all are busy. For example, if port and port+1 are busy, port+2 is
        /// returned; a port that is busy only for UDP is still skipped.
        /// </summary>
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

            for (int i = port; i <= ServiceConstants.LastListenPort; i++)
            {
                if (!busyPorts.Contains(i))
                {
                    return i;
                }


            }
            return 0;
        }
        /// <summary>
        /// Does the same WMI lookup as the service's GetMachineSerial: the named property of the
        /// last instance, or empty when there are none or the query throws.
        /// </summary>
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
                JalleVia.Logger.WriteLog(LogLevel.Error, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal140() + ex);
            }

            return serialNumber;
        }
    }
}
