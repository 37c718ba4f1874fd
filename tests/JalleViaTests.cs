/*
 * Tests the JalleVia library in five areas. It round-trips request and reply XML through
 * InputParam and OutputParam, and checks the error codes that parseString and validateparameter
 * raise as PBException. It checks the socket client against a local listener, the device store's
 * XML builders, readers and updaters, and the logger driven by the registry. Round-trip tests fill
 * every writable string property by reflection with "<name>-v" so each field can be told apart,
 * then compare after parsing, leaving out the properties that the XML does not carry. The logger
 * test writes an HKLM key and deletes it before it ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using JalleVia;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class JalleViaTests
    {
        /// <summary>
        /// Wraps Assert.Throws so each check can read ErrorCode from the PBException the action
        /// raised; the test fails if nothing is thrown or another type is.
        /// </summary>
        private static PBException Raises(Action action)
        {
            return Assert.Throws<PBException>(action);
        }

        [Fact]
        public void InputParamRoundTripsAndRequestTypeIsFound()
        {
            var input = new InputParam { FingerID = new List<Constant.FingerPosition> { Constant.FingerPosition.RIGHT_INDEX, Constant.FingerPosition.LEFT_THUMB } };
            foreach (var p in typeof(InputParam).GetProperties().Where(p => p.PropertyType == typeof(string) && p.CanWrite))
                p.SetValue(input, p.Name + "-v");
            // fCount and CaptureAttempt are given numbers after the bulk fill, since parseString
            // rejects a capture attempt that is not a number (see the checks below).
            input.fCount = "2";
            input.CaptureAttempt = "3";
            // The request type and capture component go into the XML as strings; parsing maps them
            // back to the Constant enums.
            string xml = input.toString("GetFeatureUIDAIData", "RDService");

            // CheckRequestType reads only the request type from the raw XML, without a full parse.
            Assert.Equal("GetFeatureUIDAIData", new XMLConstant().CheckRequestType(xml));
            var back = new InputParam();
            back.parseString(xml);
            Assert.Equal(Constant.Request_Type.GetFeatureUIDAIData, back.RequestType);
            Assert.Equal(Constant.Capture_Component.RDService, back.CaptureCompnent);
            // The finger position lists are compared element by element, order included.
            Assert.Equal(input.FingerID, back.FingerID);
            // env, errCode, isUIRequired and pidOptsVer are not part of the request XML.
            foreach (var p in typeof(InputParam).GetProperties().Where(p => p.PropertyType == typeof(string) && p.CanWrite && !new[] { "env", "errCode", "isUIRequired", "pidOptsVer" }.Contains(p.Name)))
                Assert.True(Equals(p.GetValue(input), p.GetValue(back)), p.Name);
        }

        [Fact]
        public void OutputParamRoundTrips()
        {
            var output = new OutputParam();
            // Every writable string property gets "<name>-v"; the reply's toString takes the
            // request type as its argument.
            var fields = typeof(OutputParam).GetProperties().Where(p => p.PropertyType == typeof(string) && p.CanWrite).ToList();
            foreach (var p in fields)
                p.SetValue(output, p.Name + "-v");
            var back = new OutputParam();
            // parseString returns the request type it read, which is the one passed to toString.
            Assert.Equal("GetDeviceInfo", back.parseString(output.toString("GetDeviceInfo")));
            // qScore, udc, ts, sysid and lockstatus are not part of the reply XML.
            foreach (var p in fields.Where(p => !new[] { "qScore", "udc", "ts", "sysid", "lockstatus" }.Contains(p.Name)))
                Assert.True(Equals(p.GetValue(output), p.GetValue(back)), p.Name);
        }

        [Fact]
        public void ParseAndValidateRejectBadRequests()
        {
            // Each line feeds one fault and checks the code it maps to: an unknown RequestType, an
            // unknown CaptureComponent, a finger name that is not a FingerPosition, and a capture
            // attempt that is not a number.
            Assert.Equal(ErrorCode.PB_REQUEST_TYPE_INVALID, Raises(() => new InputParam().parseString("<ServerXml RequestType=\"Nope\" />")).ErrorCode);
            Assert.Equal(ErrorCode.PB_CAPTURE_COMPONENT_INVALID, Raises(() => new InputParam().parseString("<ServerXml RequestType=\"GetFeature\" CaptureComponent=\"Nope\" />")).ErrorCode);
            Assert.Equal(ErrorCode.PB_FINGERID_INVALID, Raises(() => new InputParam().parseString("<ServerXml RequestType=\"GetFeature\"><FCOUNT>1</FCOUNT><Finger><Finger1>NOSE</Finger1></Finger></ServerXml>")).ErrorCode);
            Assert.Equal(ErrorCode.PB_CAPTURE_ATTEMPT_INVALID, Raises(() => new InputParam().parseString("<ServerXml RequestType=\"GetFeatureTFAData\"><CAPTUREATTEMPT>x</CAPTUREATTEMPT></ServerXml>")).ErrorCode);

            // validateparameter checks each request type in its own way. GetFeatures needs a
            // UserID, GetFeature a finger list, GetFeatureTFAData a non-blank capture attempt, and
            // BioCompare both templates. The EnableLog, SaveImage, EnableEncryption and
            // IsGUIRequired flags reject "yes" or "maybe".
            Assert.Equal(ErrorCode.PB_USERID_EMPTY, Raises(() => new InputParam().validateparameter(Constant.Request_Type.GetFeatures, Constant.Capture_Component.CaptureBFD)).ErrorCode);
            Assert.Equal(ErrorCode.PB_FINGERID_EMPTY, Raises(() => new InputParam { UserID = "u" }.validateparameter(Constant.Request_Type.GetFeature, Constant.Capture_Component.CaptureBFD)).ErrorCode);
            Assert.Equal(ErrorCode.PB_CAPTURE_ATTEMPT_EMPTY, Raises(() => new InputParam { CaptureAttempt = " " }.validateparameter(Constant.Request_Type.GetFeatureTFAData, Constant.Capture_Component.RDService)).ErrorCode);
            Assert.Equal(ErrorCode.PB_LOG_STATUS_INVALID, Raises(() => new InputParam { EnableLog = "yes" }.validateparameter(Constant.Request_Type.GetDeviceInfo, Constant.Capture_Component.RDService)).ErrorCode);
            Assert.Equal(ErrorCode.PB_SAVE_IMAGE_INVALID, Raises(() => new InputParam { SaveImage = "yes" }.validateparameter(Constant.Request_Type.GetDeviceInfo, Constant.Capture_Component.RDService)).ErrorCode);
            Assert.Equal(ErrorCode.PB_ENABLE_ENCRYPTION_INVALID, Raises(() => new InputParam { EnableEncryption = "yes" }.validateparameter(Constant.Request_Type.GetDeviceInfo, Constant.Capture_Component.RDService)).ErrorCode);
            Assert.Equal(ErrorCode.PB_GUI_REQUIRED_INVALID, Raises(() => new InputParam { IsGUIRequired = "maybe" }.validateparameter(Constant.Request_Type.GetDeviceInfo, Constant.Capture_Component.RDService)).ErrorCode);
            Assert.Equal(ErrorCode.PB_DB_TEMPLATE_EMPTY, Raises(() => new InputParam { LiveTemplate = "t" }.validateparameter(Constant.Request_Type.BioCompare, Constant.Capture_Component.RDService)).ErrorCode);
            Assert.Equal(ErrorCode.PB_LIVE_TEMPLATE_EMPTY, Raises(() => new InputParam { DBTemplate = "t" }.validateparameter(Constant.Request_Type.BioCompare, Constant.Capture_Component.RDService)).ErrorCode);

            // A valid call also normalizes its input: IsGUIRequired "0" is rewritten as "FALSE".
            var valid = new InputParam { IsGUIRequired = "0" };
            valid.validateparameter(Constant.Request_Type.GetDeviceInfo, Constant.Capture_Component.RDService);
            Assert.Equal("FALSE", valid.IsGUIRequired);
        }

        [Fact]
        public void SocketReadsTheReplyUpToTheEndTagAndReportsAClosedPort()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            string received = null;
            var server = new Thread(() =>
            {
                using (Socket socket = listener.AcceptSocket())
                {
                    var buffer = new byte[4096];
                    // The server takes a single Receive, so the client's request must arrive in
                    // one piece for the equality check below.
                    received = Encoding.ASCII.GetString(buffer, 0, socket.Receive(buffer));
                    // The reply goes out in two parts 200 ms apart, and the socket stays open for
                    // a further second. The client must therefore join the parts and stop at the
                    // closing ServerXml tag instead of waiting for the connection to close.
                    socket.Send(Encoding.ASCII.GetBytes("<ServerXml RequestType=\"X\">"));
                    Thread.Sleep(200);
                    socket.Send(Encoding.ASCII.GetBytes("<TXNNO>7</TXNNO></ServerXml>"));
                    Thread.Sleep(1000);
                }
            });
            server.Start();
            string reply = new SocketCommunication(port).sendDataToServer("<ServerXml />");
            // Once the listener is stopped the same port refuses connections, which the client
            // reports as PB_UNABLE_CONNECT_PRECISION_BIOMETRIC_COMMUNICATION_APP.
            listener.Stop();
            Assert.Equal("<ServerXml />", received);
            Assert.Equal("<ServerXml RequestType=\"X\"><TXNNO>7</TXNNO></ServerXml>", reply);

            Assert.Equal(ErrorCode.PB_UNABLE_CONNECT_PRECISION_BIOMETRIC_COMMUNICATION_APP, Raises(() => new SocketCommunication(port).sendDataToServer("x")).ErrorCode);
        }

        /// <summary>
        /// Builds a device record whose string fields read "&lt;name&gt;-&lt;id&gt;", so values
        /// from two devices can be told apart. CertCreateDate is set daysOld days back in the
        /// sortable "s" format.
        /// </summary>
        private static DataBaseDetails Device(string id, int daysOld)
        {
            var d = new DataBaseDetails();
            foreach (var p in typeof(DataBaseDetails).GetProperties().Where(p => p.PropertyType == typeof(string) && p.CanWrite))
                p.SetValue(d, p.Name + "-" + id);
            d.InternalID = id;
            d.CertCreateDate = DateTime.Now.AddDays(-daysOld).ToString("s");
            return d;
        }

        [Fact]
        public void StoreBuildersReadersAndUpdatersAgree()
        {
            var db = new PBDataBase();
            var first = Device("DEV1", 12);
            var second = Device("DEV2", 5);
            // The store is built from DEV1, and DEV2 is then appended to it.
            string xml = db.AppendnewSerial(second, db.FormDatabaseXml(first));

            DataBaseDetails read = db.SplitDatabasexml(xml, "DEV2");
            // InternalID and serialNumber are skipped; every other property of DEV2's record read
            // back is checked.
            foreach (var p in typeof(DataBaseDetails).GetProperties().Where(p => p.Name != "InternalID" && p.Name != "serialNumber"))
            {
                // Shared configuration and counts come from the first device's build.
                object expected = p.GetValue(p.Name.StartsWith("UIDAI") || p.Name == "KeyPolicy" || p.Name == "timeOut" || p.Name == "isTimeSync" || p.Name.EndsWith("Count")
                    || p.Name == "diaReportStatus" || p.Name.StartsWith("Keyacce") ? first : second);
                Assert.True(Equals(expected, p.GetValue(read)), p.Name);
            }
            // DEV2's certificate was created 5 days ago and DEV1's 12 days ago, so DEV2 is
            // reported as the latest serial.
            Assert.Equal("DEV2", db.getLatestSerialFromDatabase(xml));

            // Each updater takes the store XML and returns a new one, so the result is passed
            // through every call; the getters below then read the values back.
            xml = db.UpdateDeviceSynchronization("DEV1", "d", "1", xml);
            xml = db.UpdateUniqueID("DEV1", "n", "v", xml);
            xml = db.UpdateCustomerDetails("DEV1", "name", "key", "type", "1", "C42", xml);
            xml = db.UpdateRegistrationStatus("DEV1", "REG", "exp", "2001-01-01", "pub", "uuid", "0", xml);
            xml = db.UpdateConfiguration("kp", "30", "1", "2", "3", "t", xml);
            xml = db.UpdateManualProcessCount("4", "5", "6", xml);
            xml = db.UpdateUIDAIKey("p", "pp", "s", xml);
            Assert.Equal("d|1", db.GetSyncDetails(xml, "DEV1").date + "|" + db.GetSyncDetails(xml, "DEV1").isSynch);
            var uid = db.GetUniqueID(xml, "DEV1");
            Assert.Equal("n|v", uid.uniqueIDName + "|" + uid.uniqueIDValue);
            var cust = db.GetCustomerDetails(xml, "DEV1");
            Assert.Equal("name|key|type|1|C42", string.Join("|", cust.customerName, cust.lockingKey, cust.lockingType, cust.isLockingreq, cust.customerCode));
            var reg = db.GetRegistrationDetails(xml, "DEV1");
            Assert.Equal("REG|exp|2001-01-01|pub|uuid|0", string.Join("|", reg.RegisterStatus, reg.CertExpiryDate, reg.CertCreateDate, reg.SignedPublicKey, reg.UUID, reg.ErrorCode));
            var conf = db.GetConfigurationDetails(xml);
            Assert.Equal("p|pp|s|kp|30|1|2|3|t", string.Join("|", conf.UIDAIProductionKey, conf.UIDAIPreProductionKey, conf.UIDAIStagingKey, conf.KeyPolicy, conf.timeOut, conf.isTimeSync, conf.diaReportStatus, conf.KeyaccessViolationStatus, conf.KeyaccessedTime));
            var counts = db.GetManualProcessCount(xml);
            Assert.Equal("4|5|6", string.Join("|", counts.regCount, counts.rotCount, counts.uptCount));
            // Once DEV2's creation date is also set far in the past, getLatestSerialFromDatabase
            // returns an empty string.
            Assert.Equal("", db.getLatestSerialFromDatabase(db.UpdateRegistrationStatus("DEV2", null, null, "1999-01-01", null, null, null, xml)));
        }

        [Fact]
        public void LoggerFollowsTheRegistryLevel()
        {
            string dir = TestEnv.NewDir("jallevia-log");
            // The logger reads LogStatus and InstallationPath from this HKLM key, so this test
            // needs write access to the machine registry.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Precision\\RDService"))
            {
                key.SetValue("LogStatus", "1");
                key.SetValue("InstallationPath", dir);
            }
            // readRegistry's argument is the level used when the key is missing, as the last part
            // of this test shows.
            Logger.readRegistry(0);
            string folder = Path.Combine(dir, "Logs", System.Diagnostics.Process.GetCurrentProcess().ProcessName);
            Logger.WriteLog(Logger.LOG_TYPE_INFORMATION, "H", "first");
            // A file for another day; the next write is expected to remove it and leave only
            // today's .txt.
            File.WriteAllText(Path.Combine(folder, "20000101.txt"), "old");
            Logger.WriteLog(Logger.LOG_TYPE_WARNING, "H", "second");
            string today = Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd") + ".txt");
            Assert.Equal(new[] { today }, Directory.GetFiles(folder));
            Assert.Contains("WARN: #H# second", File.ReadAllText(today));

            // LogStatus is a settable static, and 0 stops writing.
            Logger.LogStatus = 0;
            Logger.WriteLog(Logger.LOG_TYPE_INFORMATION, "H", "third");
            Assert.DoesNotContain("third", File.ReadAllText(today));

            // Without the key, the caller's level holds.
            Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\Precision\\RDService");
            // With the key deleted, the passed level 1 applies and "fourth" is written.
            Logger.readRegistry(1);
            Logger.WriteLog(Logger.LOG_TYPE_INFORMATION, "H", "fourth");
            // Set back to 0 so later tests in the same process do not keep logging.
            Logger.LogStatus = 0;
            Assert.Contains("fourth", File.ReadAllText(today));
        }
    }
}
