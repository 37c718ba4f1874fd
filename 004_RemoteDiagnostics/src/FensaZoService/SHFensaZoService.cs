/*
 * Hosts three listeners as a Windows service. OnStart reads the app settings, passes the log
 * status to the logger, then starts the secure listener, the plain listener and the device server,
 * each on its own thread, pausing between starts. OnStop closes each listener's socket and then
 * aborts any thread still alive. The static stopthread flag is shared with the listeners, whose
 * accept loops test it each time Accept returns.
 */
using System;
using System.ServiceProcess;
using System.Threading;
using System.Configuration;
using FensaZoService;
using JalleVia;
using System.Management;
using System.ComponentModel;
using Localization;
using RemoteDiagnostics;
namespace FensaZoService
{
    public class SHFensaZoService : ServiceBase
    {
        /// <summary>
        /// Each thread handle stays null until OnStart creates it, and OnStop checks for null, so a
        /// stop after a start that failed part way does not throw on these handles.
        /// </summary>
        private Thread plainListenerThread;

        private Thread deviceServerThread;

        private Thread secureListenerThread;

        /// <summary>
        /// These are AppSettings key names taken from the string table in the constructor and used
        /// by ReadConfiguration.
        /// </summary>
        private string logStatusKey;

        private string communicationPortKey;

        /// <summary>
        /// Set to 2325 in the constructor and replaced only when ReadConfiguration parses the
        /// setting.
        /// </summary>
        public static int communicationport;

        public static int logstatus;

        /// <summary>
        /// Each listener's do/while accept loop tests this after every Accept returns.
        /// </summary>
        public static bool stopthread;

        /// <summary>
        /// The listener objects are built once and reused across stop and start, because Stop only
        /// closes their sockets and StartListening opens a new one.
        /// </summary>
        private PlainListener plainListener;

        private DeviceServer deviceServer;

        private SecureListener secureListener;

        private IContainer components;

        public SHFensaZoService()
        {
            this.InitializeComponent();
            plainListener = new PlainListener();
            deviceServer = new DeviceServer();
            secureListener = new SecureListener();
            plainListenerThread = null;
            deviceServerThread = null;
            secureListenerThread = null;
            logStatusKey = StringTable.Literal141();
            communicationPortKey = StringTable.Literal142();
            communicationport = 2325;
            logstatus = 0;
        }

        protected override void OnStart(string[] args)
        {
            try
            {
                JalleVia.Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal143());
                // Cleared before any listener thread starts, because a true value would end each
                // accept loop after its first connection.
                stopthread = false;
                // Must run before readRegistry so the logger receives the configured log status
                // and not the default 0.
                this.ReadConfiguration();
                JalleVia.Logger.readRegistry(logstatus);
                secureListenerThread = new Thread(new ThreadStart(this.RunSecureListener));
                secureListenerThread.Start();
                // OnStart blocks through this pause and the two-second one below, so it takes at
                // least three seconds to return.
                Thread.Sleep(1000);
                JalleVia.Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal144());
                plainListenerThread = new Thread(new ThreadStart(this.RunPlainListener));
                plainListenerThread.Start();
                Thread.Sleep(2000);
                JalleVia.Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal145());
                deviceServerThread = new Thread(new ThreadStart(this.RunDeviceServer));
                deviceServerThread.Start();
                JalleVia.Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal146());
            }
            catch (Exception ex)
            {
                // A failure is written to the log file and the event log and is not rethrown, so
                // OnStart returns normally even if a thread was never started.
                JalleVia.Logger.WriteLog(LogLevel.Error, Constant.COMMUNICATION_SERVICE_HEADER, ex.ToString());
                JalleVia.Logger.WriteEventLog(ex.ToString());
            }
        }

        protected override void OnStop()
        {
            try
            {
                JalleVia.Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal147());
                stopthread = true;
                // Closing each listener socket makes its blocked Accept throw, which ends that
                // listener's loop; threads still alive after that are aborted below.
                plainListener.Stop();
                deviceServer.Stop();
                secureListener.Stop();
                if (plainListenerThread != null && plainListenerThread.IsAlive)
                {
                    plainListenerThread.Abort();
                }
                JalleVia.Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal148());
                if (deviceServerThread != null && deviceServerThread.IsAlive)
                {
                    deviceServerThread.Abort();
                }
                JalleVia.Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal149());
                if (secureListenerThread != null && secureListenerThread.IsAlive)
                {
                    secureListenerThread.Abort();
                }
                JalleVia.Logger.WriteLog(LogLevel.Info, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal150());
                // The flag is left false after a stop, on every path, so it is already clear for
                // the next OnStart.
                stopthread = false;
            }
            catch (Exception ex)
            {
                JalleVia.Logger.WriteLog(LogLevel.Error, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal151() + ex);
                JalleVia.Logger.WriteEventLog(ex.ToString());
                stopthread = false;
            }
            finally
            {
                stopthread = false;
            }
        }

        /// <summary>
        /// Both settings go through int.Parse, so a missing key or non-numeric value throws; the
        /// exception goes to the event log and any value not yet parsed keeps its old one. For
        /// example, if the log status parses but the port does not, logstatus changes and
        /// communicationport stays 2325.
        /// </summary>
        private void ReadConfiguration()
        {
            try
            {
                logstatus = int.Parse(ConfigurationManager.AppSettings[logStatusKey]);
                communicationport = int.Parse(ConfigurationManager.AppSettings[communicationPortKey]);
            }
            catch (Exception ex)
            {
                JalleVia.Logger.WriteEventLog(ex.ToString());
            }
        }

        /// <summary>
        /// Queries WMI for the instances of the class named in the string table and keeps the named
        /// property of the last instance enumerated; the result is empty when there are no
        /// instances or the query throws.
        /// </summary>
        private string GetMachineSerial()
        {
            string result = string.Empty;
            try
            {
                ManagementClass managementClass = new ManagementClass(StringTable.Literal138());
                ManagementObjectCollection instances = managementClass.GetInstances();
                if (instances.Count != 0)
                {
                    foreach (ManagementObject managementObject in managementClass.GetInstances())
                    {
                        result = managementObject[StringTable.Literal139()].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                result = string.Empty;
                JalleVia.Logger.WriteLog(LogLevel.Error, Constant.COMMUNICATION_SERVICE_HEADER, StringTable.Literal140() + ex);
            }
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the name this service reports to the service control manager.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            base.ServiceName = StringTable.Literal152();
        }

        /// <summary>
        /// Thread entry points; each one blocks in its listener's accept loop until that loop ends.
        /// </summary>
        private void RunSecureListener()
        {
            secureListener.StartListening();
        }

        private void RunPlainListener()
        {
            plainListener.StartListening();
        }

        private void RunDeviceServer()
        {
            deviceServer.StartListening();
        }
    }
}
