/*
 * Runs the management-client service end to end and checks its rules. The ManagementService
 * fixture starts the Python management server on 8765 and the communication application on 7123,
 * then invokes the private OnStart by reflection and waits until ports 2672 and 9862 both listen.
 * All ServiceTests share one fixture, so they share its running service, store file and
 * process-wide scanner variables; the test-class constructor puts serial PBSIM0001 back before
 * each test. ServiceRuleTests call types from the service assembly with no service started.
 * ServiceStopTests builds its own fixture to check shutdown.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using PrecisionManagementService;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The management-client service started through OnStart, with the management-server and
    /// communication-application stand-ins running and the scanner stand-in connected.
    /// </summary>
    public class ManagementService : IDisposable
    {
        /// <summary>
        /// The store holds Base64 text of UTF-8 XML, as StoreXml decodes it.
        /// </summary>
        public static readonly string Store = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/Precision/ManagementClient/ClientStore";
        /// <summary>
        /// Prefix joined to every request path, so Post("update") goes to
        /// /PrecisionManagementClient/update.
        /// </summary>
        public const string Api = "/PrecisionManagementClient/";
        /// <summary>
        /// Replaced on each StartServer call, so StopServer stops only the most recently started
        /// process.
        /// </summary>
        public Process Server;
        private readonly Process peer;
        /// <summary>
        /// Never run as a Windows service; its private OnStart and OnStop are reached through Call.
        /// </summary>
        public readonly PrecisionManagementClient Service = new PrecisionManagementClient();

        public ManagementService()
        {
            // The scanner variables are set before OnStart so the service first sees a connected
            // PBSIM0001.
            Scanner(true, "PBSIM0001");
            // Removing an earlier store makes the service build a new one for this fixture.
            if (File.Exists(Store)) File.Delete(Store);
            // The server and the communication application are both listening before OnStart, so
            // the service finds them from its first moment.
            StartServer();
            peer = Net.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrecisionCommunicationApp"), "PrecisionCommunicationApp.exe 7123");
            Net.WaitFor(() => Net.Listening(7123));
            // Passing an object[] to the params parameter makes it the argument array itself, so
            // OnStart receives one argument: an empty string array.
            Call("OnStart", new object[] { new string[0] });
            Net.WaitFor(() => Net.Listening(2672) && Net.Listening(9862));
        }

        /// <summary>
        /// These process-wide variables are how the tests make the service see a scanner come and
        /// go; true maps to "1" and false to "0". They persist across tests until set again.
        /// </summary>
        public static void Scanner(bool connected, string serial)
        {
            Environment.SetEnvironmentVariable("PB_SCANNER_CONNECTED", connected ? "1" : "0");
            Environment.SetEnvironmentVariable("PB_SCANNER_SERIAL", serial);
        }

        /// <summary>What the management-server stand-in printed: the diagnostics parts it took.</summary>
        public readonly StringBuilder Received = new StringBuilder();

        /// <summary>
        /// OutputDataReceived fires on another thread while tests read Received, so both sides lock
        /// it. Received is never cleared, so it keeps output from every server start.
        /// </summary>
        public void StartServer()
        {
            Server = Net.Start("python3", "../stubs/management_server.py 8765");
            Server.OutputDataReceived += (s, e) => { lock (Received) Received.AppendLine(e.Data); };
            Net.WaitFor(() => Net.Listening(8765));
        }

        public void StopServer()
        {
            Net.Stop(Server);
        }

        /// <summary>
        /// Finds a non-public instance method by name. A name that matches none makes GetMethod
        /// return null and the Invoke call throw.
        /// </summary>
        public void Call(string method, params object[] args)
        {
            typeof(PrecisionManagementClient).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Service, args);
        }

        /// <summary>
        /// The field is static, so GetValue gets null as its target; the boxed value is cast by the
        /// caller.
        /// </summary>
        public static object Registration(string field)
        {
            return typeof(PrecisionManagementClient).Assembly.GetType("DeviceRequests.DeviceRegistration").GetField(field).GetValue(null);
        }

        /// <summary>
        /// Decodes in the reverse order of storage: Base64 to bytes, bytes to UTF-8 text, text to
        /// XML. It throws if the store file is absent.
        /// </summary>
        public static XElement StoreXml()
        {
            return XElement.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(File.ReadAllText(Store))));
        }

        public static XElement Post(string path, string body = "", bool tls = false)
        {
            // Chooses port 9862 for TLS and 2672 otherwise, always with host localhost.
            string reply = Net.Body(Net.Send(tls ? 9862 : 2672, "POST", Api + path, body, "localhost", tls));
            // An empty reply gives null instead of a parse error.
            return reply.Length == 0 ? null : XElement.Parse(reply);
        }

        /// <summary>Waits until the service reports this serial (or none), reconnecting the scanner stand-in.</summary>
        public static bool Detected(string serial)
        {
            // A missing SerialNumber attribute casts to null, which never equals "", so waiting
            // for "" needs the service to report an empty serial, not just omit it.
            return Net.WaitFor(() => (string)Post("devicedetails").Element("DeviceDetails").Attribute("SerialNumber") == serial);
        }

        public void Dispose()
        {
            // The service is stopped before its peers. The scanner variables are reset so a later
            // fixture starts from a connected PBSIM0001.
            Call("OnStop");
            Net.Stop(peer);
            StopServer();
            Scanner(true, "PBSIM0001");
        }
    }

    public class ServiceTests : IClassFixture<ManagementService>
    {
        private readonly ManagementService service;

        public ServiceTests(ManagementService service)
        {
            this.service = service;
            // Earlier tests may leave the scanner unplugged or under another serial. Reconnecting
            // here gives each test PBSIM0001.
            if ((string)ManagementService.Post("devicedetails").Element("DeviceDetails").Attribute("SerialNumber") != "PBSIM0001")
                Connect("PBSIM0001");
        }

        [Fact]
        public void PollerFollowsTheScannerAndDetailsAnswerOnBothPorts()
        {
            // The plain and TLS ports must give identical details. ErrorMsg is empty while a
            // scanner is connected, hence the trailing "|".
            foreach (bool tls in new[] { false, true })
            {
                XElement details = ManagementService.Post("devicedetails", "", tls).Element("DeviceDetails");
                Assert.Equal("PBSIM0001|PB510|", (string)details.Attribute("SerialNumber") + "|" + (string)details.Attribute("Model") + "|" + (string)details.Attribute("ErrorMsg"));
            }
            // After the unplug, the service reports an empty serial, the not-connected message and
            // an empty ScannerIdentifier. The next test's constructor plugs the scanner back in.
            ManagementService.Scanner(false, "PBSIM0001");
            Assert.True(ManagementService.Detected(""));
            Assert.Equal("Scanner not connected, please connect the scanner", (string)ManagementService.Post("devicedetails").Element("DeviceDetails").Attribute("ErrorMsg"));
            Assert.Equal("", ManagementService.Registration("ScannerIdentifier"));
        }

        private static string Proxy(string enable, string user, string password, string address, string port)
        {
            // Attributes come in a fixed order, because getProxyConfig's reply is compared to this
            // string with formatting disabled.
            return "<PrecisionManagementClient><ProxyDetails proxyEnable=\"" + enable + "\" proxyUsername=\"" + user + "\" proxyPassword=\"" + password + "\" proxyIpAddress=\"" + address + "\" proxyPort=\"" + port + "\" /></PrecisionManagementClient>";
        }

        /// <summary>
        /// getProxyConfig answers the settings the service started with (Mono does not reload
        /// appSettings after RefreshSection), the test config holding no proxyPort; setProxyConfig
        /// writes the exe's config file, from a body that ends in a newline and holds a non-ASCII
        /// character, or that comes over TLS in two parts.
        /// </summary>
        [Fact]
        public void ProxySettingsAreStoredAndReturned()
        {
            Assert.Equal(Proxy("0", "tester", "secret", "127.0.0.5", ""), ManagementService.Post("getProxyConfig").ToString(System.Xml.Linq.SaveOptions.DisableFormatting));
            // A trailing newline and an é in the user name; ErrorCode "0" means the settings were
            // accepted.
            Assert.Equal("0", (string)ManagementService.Post("setProxyConfig", Proxy("1", "us\u00e9r", "pw", "127.0.0.9", "8080") + "\n").Element("ProxyDetails").Attribute("ErrorCode"));
            // OpenExeConfiguration reads the file from disk, so it shows what setProxyConfig
            // wrote.
            var config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None).AppSettings.Settings;
            Assert.Equal("1|us\u00e9r|pw|127.0.0.9|8080", string.Join("|", config["proxyEnable"].Value, config["proxyUsername"].Value, config["proxyPassword"].Value, config["proxyIpAddress"].Value, config["proxyPort"].Value));
            // A body with no ProxyDetails element is refused with "-1".
            Assert.Equal("-1", (string)ManagementService.Post("setProxyConfig", "<Other />").Element("ProxyDetails").Attribute("ErrorCode"));

            // Sent through Net.Send directly, since Post cannot pass its last flag. The é in the
            // password is sent over TLS.
            string reply = Net.Body(Net.Send(9862, "POST", ManagementService.Api + "setProxyConfig", Proxy("0", "tester", "secr\u00e9t", "127.0.0.5", ""), "localhost", true, true));
            Assert.Equal("0", (string)XElement.Parse(reply).Element("ProxyDetails").Attribute("ErrorCode"));
            // The configuration is opened again, because the earlier object holds the file as it
            // was before this write.
            config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None).AppSettings.Settings;
            Assert.Equal("secr\u00e9t", config["proxyPassword"].Value);
            // Puts back the values the first assertion expects, so a later service start reads the
            // same settings.
            ManagementService.Post("setProxyConfig", Proxy("0", "tester", "secret", "127.0.0.5", ""));
        }

        [Fact]
        public void ForeignHostsAndUnknownPathsGetAnEmptyReply()
        {
            // A request naming host example.com instead of localhost still gets 200 OK, but with
            // an empty body.
            string foreign = Net.Send(2672, "POST", ManagementService.Api + "devicedetails", "", "example.com");
            Assert.StartsWith("HTTP/1.1 200 OK", foreign);
            Assert.Equal("", Net.Body(foreign));
            Assert.Equal("", Net.Body(Net.Send(2672, "POST", ManagementService.Api + "unknown")));
            Assert.Equal("", Net.Body(Net.Send(9862, "POST", ManagementService.Api + "unknown", "", "localhost", true)));
            // A CORS preflight gets 200 OK and the allowed methods without a POST.
            string preflight = Net.Send(2672, "OPTIONS", ManagementService.Api + "devicedetails");
            Assert.StartsWith("HTTP/1.1 200 OK", preflight);
            Assert.Contains("Access-Control-Allow-Methods: POST, OPTIONS", preflight);
            // Every connection these requests opened on 2672 must end up closed.
            Assert.True(Net.WaitFor(() => Net.Unclosed(2672) == 0));
        }

        [Fact]
        public void DeletedStoreIsWrittenBackWithTheViolationOnce()
        {
            // Waiting for the store first means the deletion below removes a real file.
            Assert.True(Net.WaitFor(() => File.Exists(ManagementService.Store)));
            // Clearing the watcher log means the "Deleted" found later comes from this deletion.
            PrecisionManagementHelper.Logger.RemoveFileWatcherLog();
            File.Delete(ManagementService.Store);
            // The rewritten store marks the access with KeyAccessStatus "1" and a non-empty
            // KeyAccessTime.
            Assert.True(Net.WaitFor(() => File.Exists(ManagementService.Store) && (string)ManagementService.StoreXml().Element("Configuration").Attribute("KeyAccessStatus") == "1"));
            Assert.NotEqual("", (string)ManagementService.StoreXml().Element("Configuration").Attribute("KeyAccessTime"));
            Assert.Contains("Deleted", PrecisionManagementHelper.Logger.GetFileWatcherLog());
            // Two log reads three seconds apart must match: the service's own rewrite of the store
            // must not set off further logging.
            System.Threading.Thread.Sleep(3000);
            string settled = PrecisionManagementHelper.Logger.GetFileWatcherLog();
            System.Threading.Thread.Sleep(3000);
            Assert.Equal(settled, PrecisionManagementHelper.Logger.GetFileWatcherLog());

            // The next request run reports the violation to the management server and clears it.
            service.Call("startRequestThread");
            // Read as soon as startRequestThread returns.
            Assert.Equal("0", (string)ManagementService.StoreXml().Element("Configuration").Attribute("KeyAccessStatus"));
        }

        /// <summary>
        /// The store has one element per device, named model plus serial, such as PB510PBSIM0001,
        /// with Registration and Customer sections.
        /// </summary>
        private static XElement Record(string id, string section)
        {
            return ManagementService.StoreXml().Element(id).Element(section);
        }

        private static string Code(XElement reply, string method)
        {
            // Each reply wraps its result in an element named after the operation.
            return (string)reply.Element(method).Attribute("ErrorCode");
        }

        /// <summary>Connects the scanner stand-in under a new serial and waits until the service has it.</summary>
        private static string NewScanner()
        {
            // Ticks give a serial the store has not seen, so the device starts unregistered.
            // "PB510" is added because store elements are named model plus serial.
            string serial = "NEW" + DateTime.Now.Ticks;
            Connect(serial);
            return "PB510" + serial;
        }

        /// <summary>Unplugs the scanner stand-in and plugs it in under this serial.</summary>
        private static void Connect(string serial)
        {
            // Going through the disconnected state first makes the service notice the new serial
            // even if it was last seen with this one.
            ManagementService.Scanner(false, serial);
            Assert.True(ManagementService.Detected(""));
            ManagementService.Scanner(true, serial);
            Assert.True(ManagementService.Detected(serial));
        }

        [Fact]
        public void ManualRegistrationRegistersOnceAndFailsWithoutServer()
        {
            // With the server down before the new scanner appears, no registration can succeed and
            // the manual request returns "-1".
            service.StopServer();
            string id = NewScanner();
            Assert.Equal("-1", Code(ManagementService.Post("registration"), "Registration"));
            service.StartServer();
            Assert.Equal("0", Code(ManagementService.Post("registration"), "Registration"));
            Assert.Equal("1", (string)Record(id, "Registration").Attribute("RegStatus"));
            Assert.NotEqual("", (string)Record(id, "Registration").Attribute("PublicKey"));
            // Once registered, another request answers "1" on both ports instead of registering
            // again.
            Assert.Equal("1", Code(ManagementService.Post("registration"), "Registration"));
            Assert.Equal("1", Code(ManagementService.Post("registration", "", true), "Registration"));
        }

        [Fact]
        public void ConnectedScannerIsRegisteredAndTheScheduledRunUpdatesIt()
        {
            string id = NewScanner();
            // Registration happens without any request, only because the scanner was connected.
            Assert.True(Net.WaitFor(() => (string)Record(id, "Registration").Attribute("RegStatus") == "1"));
            Assert.Equal("", (string)Record(id, "Customer").Attribute("CustName"));
            string updates = (string)ManagementService.StoreXml().Element("ManualCount").Attribute("UptCount");

            // The scheduled run fills CustName with "Customer " plus the device id. It leaves the
            // manual update count as it was and sets IsScheduledRequest back to false.
            ScheduledRun();
            Assert.Equal("Customer " + id, (string)Record(id, "Customer").Attribute("CustName"));
            Assert.Equal(updates, (string)ManagementService.StoreXml().Element("ManualCount").Attribute("UptCount"));
            Assert.False((bool)ManagementService.Registration("IsScheduledRequest"));
        }

        [Fact]
        public void ScheduledRunDeliversBothLogsAndEmptiesThemOnlyWhenTheServerTookThem()
        {
            // Diagnostics are sent for PB510PBSIM0001, so it must be registered first.
            Assert.True(Net.WaitFor(() => (string)Record("PB510PBSIM0001", "Registration").Attribute("RegStatus") == "1"));
            // Tick suffixes make markers that cannot match older log content.
            string investigate = "investigate" + DateTime.Now.Ticks, watcher = "watcher" + DateTime.Now.Ticks;
            PrecisionManagementHelper.Logger.WriteInvestigateLog(investigate);
            PrecisionManagementHelper.Logger.writefileLog(watcher);
            // With the server down, the scheduled run must keep both logs.
            service.StopServer();
            ScheduledRun();
            Assert.Contains(investigate, PrecisionManagementHelper.Logger.ReadInvestigateData());
            Assert.Contains(watcher, PrecisionManagementHelper.Logger.GetFileWatcherLog());

            service.StartServer();
            ScheduledRun();
            // Diagnostics with the investigate marker must come before DiagnosticLog with the
            // watcher marker. [\s\S]* crosses line breaks, which . does not.
            Assert.True(Net.WaitFor(() => { lock (service.Received) return System.Text.RegularExpressions.Regex.IsMatch(service.Received.ToString(), "devdia PB510PBSIM0001 Diagnostics: .*" + investigate + "[\\s\\S]*devdia PB510PBSIM0001 DiagnosticLog: .*" + watcher); }));
            Assert.DoesNotContain(investigate, PrecisionManagementHelper.Logger.ReadInvestigateData());
            Assert.DoesNotContain(watcher, PrecisionManagementHelper.Logger.GetFileWatcherLog());
        }

        private void ScheduledRun()
        {
            // Setting the static flag makes the next startRequestThread run as the scheduled one,
            // not a manual one.
            typeof(PrecisionManagementClient).Assembly.GetType("DeviceRequests.DeviceRegistration").GetField("IsScheduledRequest").SetValue(null, true);
            service.Call("startRequestThread");
        }

        [Fact]
        public void KeyRotationAndUpdateOverBothPortsUntilTheLimit()
        {
            Assert.True(Net.WaitFor(() => (string)Record("PB510PBSIM0001", "Registration").Attribute("RegStatus") == "1"));
            string key = (string)Record("PB510PBSIM0001", "Registration").Attribute("PublicKey");
            // Rotation replaces the stored PublicKey. In this test three keyrotation calls over
            // either port succeed, with an update in between; the fourth is refused with -3107.
            Assert.Equal("0", Code(ManagementService.Post("keyrotation"), "KeyRotation"));
            Assert.NotEqual(key, (string)Record("PB510PBSIM0001", "Registration").Attribute("PublicKey"));
            Assert.Equal("0", Code(ManagementService.Post("keyrotation", "", true), "KeyRotation"));
            Assert.Equal("0", Code(ManagementService.Post("update", "", true), "Update"));
            // After the update over TLS, the store's KeyPolicy reads "1".
            Assert.Equal("1", (string)ManagementService.StoreXml().Element("Configuration").Attribute("KeyPolicy"));

            Assert.Equal("0", Code(ManagementService.Post("keyrotation"), "KeyRotation"));
            XElement refused = ManagementService.Post("keyrotation").Element("KeyRotation");
            Assert.Equal("-3107|Maximum attempts for Manual KeyRotation exceeds", (string)refused.Attribute("ErrorCode") + "|" + (string)refused.Attribute("Errormsg"));

            // With the server stopped, an update answers "Update Failed". The server is then
            // restarted for later tests.
            service.StopServer();
            Assert.Equal("Update Failed", (string)ManagementService.Post("update").Element("Update").Attribute("Errormsg"));
            service.StartServer();
        }

        [Fact]
        public void CustomerCodesAreAddedToTheDevice()
        {
            // An empty body gets "-1". Codes added one after another are joined with commas in
            // arrival order, as "C1,C2".
            Assert.Equal("-1", Code(ManagementService.Post("customercode", ""), "Customerinfo"));
            Assert.True(Net.WaitFor(() => File.Exists(ManagementService.Store)));
            Assert.Equal("0", Code(ManagementService.Post("customercode", "<Precision><Customerinfo CustCode=\"C1\"/></Precision>"), "Customerinfo"));
            Assert.Equal("0", Code(ManagementService.Post("customercode", "<Precision><Customerinfo CustCode=\"C2\"/></Precision>"), "Customerinfo"));
            Assert.Equal("C1,C2", (string)Record("PB510PBSIM0001", "Customer").Attribute("CustCode"));

            ManagementService.Scanner(false, "PBSIM0001");
            Assert.True(ManagementService.Detected(""));
            // With no scanner connected, a customer code is refused with "-1".
            Assert.Equal("-1", Code(ManagementService.Post("customercode", "<Precision><Customerinfo CustCode=\"C3\"/></Precision>"), "Customerinfo"));
        }

        [Fact]
        public void InstallerNamesTheService()
        {
            var installer = new PrecisionManagementClientInstaller();
            // The cast requires the installer at index 1 to be a ServiceInstaller; its name must
            // match the service's own.
            var serviceInstaller = (System.ServiceProcess.ServiceInstaller)installer.Installers[1];
            Assert.Equal(service.Service.ServiceName, serviceInstaller.ServiceName);
        }
    }
}

namespace Tests
{
    /// <summary>Rules the service's jobs rest on, with no service running.</summary>
    public class ServiceRuleTests
    {
        private static readonly System.Type Records = typeof(PrecisionManagementClient).Assembly.GetType("DeviceRequests.CustomerRecords");

        private static object Call(string method, params object[] args)
        {
            // Passing true lets Activator use a non-public parameterless constructor.
            return Records.GetMethod(method).Invoke(System.Activator.CreateInstance(Records, true), args);
        }

        /// <summary>The watcher's fallback record is the store's device registered most recently, within 30 days.</summary>
        [Fact]
        public void MostRecentRecordIsFoundAmongSeveral()
        {
            // OLD is 40 days old and outside the 30-day window. NEW, at 2 days, beats MID at 9
            // days. Configuration has no CreateDate, so the search must pass it by.
            string device = "<{0}><Registration CreateDate=\"{1}\" /></{0}>";
            string xml = "<PBDatabase>" + string.Format(device, "OLD", DateTime.Now.AddDays(-40)) + string.Format(device, "NEW", DateTime.Now.AddDays(-2))
                + string.Format(device, "MID", DateTime.Now.AddDays(-9)) + "<Configuration KeyPolicy=\"1\" /></PBDatabase>";
            Assert.Equal("NEW", Call("FindMostRecentEntry", xml));
        }

        [Fact]
        public void StoreThatCannotBeWrittenIsReported()
        {
            if (File.Exists(ManagementService.Store)) File.Delete(ManagementService.Store);
            // A directory at the store path makes writing the file fail; SaveCache must answer
            // 730. The finally block removes the directory so the store can be created again.
            Directory.CreateDirectory(ManagementService.Store);
            try
            {
                Assert.Equal(730, Call("SaveCache", "<PBDatabase />"));
            }
            finally
            {
                Directory.Delete(ManagementService.Store);
            }
        }

        /// <summary>The communication application's reply is read whole when it comes in parts.</summary>
        [Fact]
        public void ReplyInPartsIsReadWhole()
        {
            // Port 0 lets the system choose a free port, read back from LocalEndpoint.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var server = new System.Threading.Thread(() =>
            {
                using (var socket = listener.AcceptSocket())
                {
                    // The reply is sent in two writes 500 ms apart, and the socket stays open a
                    // second longer. sendDataToServer must join both parts before it returns.
                    socket.Receive(new byte[4096]);
                    socket.Send(Encoding.ASCII.GetBytes("<PrecisionManagementHelper ReqType=\"X\">"));
                    System.Threading.Thread.Sleep(500);
                    socket.Send(Encoding.ASCII.GetBytes("<Responsexml>r</Responsexml></PrecisionManagementHelper>"));
                    System.Threading.Thread.Sleep(1000);
                }
            });
            server.Start();
            string reply = new SocketCommunication(((System.Net.IPEndPoint)listener.LocalEndpoint).Port).sendDataToServer("<x />");
            listener.Stop();
            Assert.Equal("<PrecisionManagementHelper ReqType=\"X\"><Responsexml>r</Responsexml></PrecisionManagementHelper>", reply);
        }
    }

    public class ServiceStopTests
    {
        [Fact]
        public void OnStopClosesBothPortsAndEndsTheThreads()
        {
            // Uses its own fixture. After OnStop, neither port listens and every private Thread
            // field must end within five seconds, with the field's name as the failure message.
            using (var service = new ManagementService())
            {
                Assert.True(Net.Listening(2672) && Net.Listening(9862));
                service.Call("OnStop");
                Assert.False(Net.Listening(2672));
                Assert.False(Net.Listening(9862));
                foreach (var field in typeof(PrecisionManagementService.PrecisionManagementClient).GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance))
                {
                    var thread = field.GetValue(service.Service) as System.Threading.Thread;
                    if (thread != null)
                        Assert.True(thread.Join(5000), field.Name);
                }
            }
        }
    }
}
