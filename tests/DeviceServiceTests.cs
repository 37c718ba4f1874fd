using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Linq;
using System.Xml.Linq;
using FensaZoService;
using JalleVia;
using Xunit;

namespace Tests
{
    /// <summary>The device service started through OnStart, with the scanner stand-in connected.</summary>
    public class DeviceService : IDisposable
    {
        public readonly SHFensaZoService Service = new SHFensaZoService();

        public DeviceService()
        {
            ManagementService.Scanner(true, "PBSIM0001");
            Call("OnStart", new object[] { new string[0] });
            Net.WaitFor(() => Net.Listening(11100) && Net.Listening(11152) && Net.Listening(2326));
        }

        public void Call(string method, params object[] args)
        {
            typeof(SHFensaZoService).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Service, args);
        }

        public void Dispose()
        {
            Call("OnStop");
        }
    }

    public class DeviceServiceTests : IClassFixture<DeviceService>
    {
        private const string Pid = "<PidOptions ver=\"1.0\"><Opts fCount=\"2\" fType=\"0\" format=\"0\" pidVer=\"2.0\" timeout=\"10000\" posh=\"LEFT_INDEX,RIGHT_INDEX\" wadh=\"w\" /></PidOptions>";
        private readonly DeviceService service;

        public DeviceServiceTests(DeviceService service)
        {
            this.service = service;
            ManagementService.Scanner(true, "PBSIM0001");
        }

        private static XElement Ask(string method, string path, string body = "", bool tls = false)
        {
            return XElement.Parse(Net.Body(Net.Send(tls ? 11152 : 11100, method, path, body, "127.0.0.1", tls)));
        }

        [Fact]
        public void StatusInfoAndCaptureAnswerOnBothListeners()
        {
            foreach (bool tls in new[] { false, true })
            {
                XElement status = Ask("RDSERVICE", "/", "", tls);
                Assert.Equal("READY", (string)status.Attribute("status"));
                Assert.Equal("/rd/capture /rd/info", string.Join(" ", status.Elements("Interface").Select(i => (string)i.Attribute("path"))));

                XElement info = Ask("DEVICEINFO", "/rd/info", "", tls);
                Assert.Equal("PB510|PBSIM0001", (string)info.Attribute("mi") + "|" + (string)info.Element("additional_info").Element("Param").Attribute("value"));
                Assert.Null(info.Attribute("errCode"));

                XElement pid = Ask("CAPTURE", "/rd/capture", Pid, tls);
                XElement resp = pid.Element("Resp");
                Assert.Equal("0", (string)resp.Attribute("errCode"));
                Assert.Equal(2, ((string)resp.Attribute("qScore")).Split(',').Length);
                Assert.Equal(2, ((string)resp.Attribute("nmPoints")).Split(',').Length);
                Assert.Equal("X", (string)pid.Element("Data").Attribute("type"));
                Assert.NotEmpty(pid.Element("Data").Value);
                Assert.NotEmpty(pid.Element("Hmac").Value);
                Assert.NotEmpty(pid.Element("Skey").Value);
            }
        }

        /// <summary>Bodies that end in a newline, hold a non-ASCII character or come in two parts are read whole.</summary>
        [Fact]
        public void CaptureBodiesAreReadWhole()
        {
            string accented = Pid.Replace("wadh=\"w\"", "wadh=\"\u00e9\"");
            Assert.Equal("0", (string)Ask("CAPTURE", "/rd/capture", Pid + "\n").Element("Resp").Attribute("errCode"));
            Assert.Equal("0", (string)Ask("CAPTURE", "/rd/capture", accented).Element("Resp").Attribute("errCode"));
            Assert.Equal("0", (string)XElement.Parse(Net.Body(Net.Send(11152, "CAPTURE", "/rd/capture", accented, "127.0.0.1", true, true))).Element("Resp").Attribute("errCode"));
        }

        [Fact]
        public void UnpluggedScannerMakesTheServiceNotReady()
        {
            ManagementService.Scanner(false, "PBSIM0001");
            Assert.Equal("NOTREADY", (string)Ask("RDSERVICE", "/").Attribute("status"));
            Assert.Equal("-206", (string)Ask("DEVICEINFO", "/rd/info").Attribute("errCode"));
            Assert.Equal("-206", (string)Ask("CAPTURE", "/rd/capture", Pid).Element("Resp").Attribute("errCode"));
        }

        [Fact]
        public void InvalidPidOptionsGetTheirCodes()
        {
            Assert.Equal("100", (string)Ask("CAPTURE", "/rd/capture", "<PidOptions>").Element("Resp").Attribute("errCode"));
            Assert.Equal("120", (string)Ask("CAPTURE", "/rd/capture", Pid.Replace("fCount=\"2\"", "fCount=\"11\"")).Element("Resp").Attribute("errCode"));
            Assert.Equal("110", (string)Ask("CAPTURE", "/rd/capture", Pid.Replace("fType=\"0\"", "fType=\"7\"")).Element("Resp").Attribute("errCode"));
            Assert.Equal("160", (string)Ask("CAPTURE", "/rd/capture", Pid.Replace("timeout=\"10000\"", "timeout=\"soon\"")).Element("Resp").Attribute("errCode"));
            Assert.Equal("170", (string)Ask("CAPTURE", "/rd/capture", Pid.Replace("LEFT_INDEX", "NOSE")).Element("Resp").Attribute("errCode"));
        }

        [Fact]
        public void ForeignHostsBadRequestsAndOptions()
        {
            Assert.Equal("", Net.Body(Net.Send(11100, "RDSERVICE", "/", "", "example.com")));
            Assert.StartsWith("HTTP/1.1 400 Bad Request", Net.Send(11100, "GET", "/"));
            string options = Net.Send(11100, "OPTIONS", "/rd/capture");
            Assert.StartsWith("HTTP/1.1 200 OK", options);
            Assert.Contains("Access-Control-Allow-Methods: RDSERVICE,DEVICEINFO,CAPTURE", options);
            Assert.True(Net.WaitFor(() => Net.Unclosed(11100) == 0));
        }

        /// <summary>ProcessRequest against a device server that answers with another transaction number or a forged token.</summary>
        [Fact]
        public void RepliesThatDoNotMatchAreRefused()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int configured = SHFensaZoService.communicationport;
            SHFensaZoService.communicationport = ((IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                foreach (string[] reply in new[] { new[] { "other", "" }, new[] { null, "forged" } })
                {
                    var server = new Thread(() =>
                    {
                        using (Socket socket = listener.AcceptSocket())
                        {
                            var buffer = new byte[65536];
                            var input = new InputParam();
                            input.parseString(Encoding.ASCII.GetString(buffer, 0, socket.Receive(buffer)));
                            var output = new OutputParam { ErrorCode = "0", txno = reply[0] ?? input.txno, tkn = reply[1] };
                            socket.Send(Encoding.ASCII.GetBytes(output.toString("GetDeviceInfo")));
                        }
                    });
                    server.Start();
                    Type requestServer = typeof(SHFensaZoService).Assembly.GetType("RemoteDiagnostics.RequestServer");
                    var result = (OutputParam)requestServer.GetMethod("ProcessRequest").Invoke(Activator.CreateInstance(requestServer, true),
                        new object[] { new InputParam { txno = "TX9" }, Constant.Request_Type.GetDeviceInfo, Constant.Capture_Component.RDService });
                    server.Join();
                    Assert.Equal("-1", result.ErrorCode);
                    Assert.Equal("Reply refused: transaction number or token does not match", result.ErrorMsg);
                }
            }
            finally
            {
                SHFensaZoService.communicationport = configured;
                listener.Stop();
            }
        }

        [Fact]
        public void InstallerNamesTheService()
        {
            var serviceInstaller = (System.ServiceProcess.ServiceInstaller)new INSTFensaZoService().Installers[1];
            Assert.Equal(service.Service.ServiceName, serviceInstaller.ServiceName);
        }
    }

    public class DeviceServiceStopTests
    {
        [Fact]
        public void OnStopClosesThePortsAndStopsTheDeviceServer()
        {
            using (var service = new DeviceService())
            {
                Assert.Equal(2326, SHFensaZoService.communicationport);
                service.Call("OnStop");
                Assert.False(Net.Listening(11100));
                Assert.False(Net.Listening(11152));
                Assert.False(Net.Listening(2326));
            }
        }
    }
}
