/*
 * Runs as a Windows service that starts worker threads in OnStart and stops them in OnStop. A
 * status thread polls a native library each second. Once a scanner is connected, a process whose
 * name contains a configured text is listening on the communication port, and the customer-record
 * cache loads, it publishes the scanner's serial, model and identifier in static
 * DeviceRegistration fields and launches a request thread that calls Server_Connect. A timer
 * thread launches the same request thread hourly, flagged as scheduled. The static stopthread flag
 * and the static port settings are shared by all of these threads.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using DeviceRequests;
using App.Strings;
using PrecisionManagementHelper;
using System.ComponentModel;
using System.Configuration.Install;
using System.Configuration;

namespace PrecisionManagementService
{
    /// <summary>
    /// This class performs Host activation based on scanner detection and deactivation.
    /// </summary>
    public class PrecisionManagementClient : ServiceBase
    {
        #region Declarations
        /// <summary>
        /// One request thread is tracked here; the status thread and the timer thread each start a
        /// new one only when this field is null or the previous thread has finished.
        /// </summary>
        Thread _scannerStatusThread = null;
        Thread _scannerRequestThread = null;
        Thread _startTimerThread = null;
        Thread _httpListenerThread = null;
        Thread _httpsListenerThread = null;
        Thread _watcherThread = null;

        /// <summary>
        /// Created once in the constructor, so OnStop stops the same listener objects that the
        /// listener threads started.
        /// </summary>
        LocalHttpListener _httpListener = null;
        HttpsListener _httpsListener = null;
        DeviceRegistration _registration;

        /// <summary>
        /// Keys into the application settings, taken from the string table in the constructor and
        /// read by ReadConfigFile.
        /// </summary>
        string _lslKeySWCommunicationPort;
        string _lslKeyHTTPPort;
        string _lslKeyHTTPSPort;
        string _lslKeyWSLogClient;
        string _lslKeyUpdateURL;

        /// <summary>
        /// Set by ReadConfigFile and left unchanged if an earlier setting fails to parse.
        /// </summary>
        public static string clientURL;

        #region DLLImport
        /// <summary>
        /// The native entry points use the Cdecl convention; the string-returning ones give a
        /// pointer to an ANSI string, which ScannerStatusThread converts with
        /// Marshal.PtrToStringAnsi.
        /// </summary>
        [DllImport("PBRDServiceAPI.dll", EntryPoint = "SerialNumber", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr GetSerialNumber();

        /// <summary>
        /// The polling loops treat a return of 0 as a connected scanner and any other value as
        /// disconnected.
        /// </summary>
        [DllImport("PBRDServiceAPI.DLL", EntryPoint = "IsScannerConnectedMgtClient", CallingConvention = CallingConvention.Cdecl)]
        static extern int IsScannerConnectedIPC();

        [DllImport("PBRDServiceAPI.DLL", EntryPoint = "GetScannerMake", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr GetScannerMake();

        [DllImport("PBRDServiceAPI.DLL", EntryPoint = "GetScannerModel", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr GetScannerModel();
        #endregion DLLImport

        /// <summary>
        /// These are static so the thread methods can read them; the constructor sets defaults and
        /// ReadConfigFile overrides them from app settings.
        /// </summary>
        public static int communicationport;
        public static int httpport;
        public static int httpsport;
        public static int logstatus;
        /// <summary>
        /// Set by OnStop; the loops in ScannerStatusThread and StartTimerThread check it about once
        /// a second and return when it is true.
        /// </summary>
        public static bool stopthread;

        #endregion Declarations

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the MgtClientService.
        /// </summary>
        public PrecisionManagementClient()
        {
            InitializeComponent();
            _lslKeyWSLogClient = StringTable.GetText276();
            _lslKeySWCommunicationPort = StringTable.GetText277();
            _lslKeyHTTPPort = StringTable.GetText278();
            _lslKeyHTTPSPort = StringTable.GetText279();
            _lslKeyUpdateURL = StringTable.GetText280();
            // Fallback values; ReadConfigFile restores these same three ports if any setting fails
            // to parse.
            communicationport = 7123;
            httpport = 2672;
            httpsport = 9862;
            logstatus = 0;
            _httpListener = new LocalHttpListener();
            _httpsListener = new HttpsListener();
        }
        #endregion Constructor

        #region ServiceMethods

        /// <summary>
        /// Start method of the service.
        /// </summary>
        /// <param name="args">Arguments.</param>
        protected override void OnStart(string[] args)
        {
            try
            {
                Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText281());
                // Cleared before any thread starts so that the polling loops run rather than
                // returning at once.
                stopthread = false;

                // Config is read first, so logstatus holds its configured value when
                // Logger.readRegistry receives it and communicationport is set before
                // CheckForPortStatus compares against it.
                ReadConfigFile();

                _registration = new DeviceRegistration();

                Logger.readRegistry(logstatus);

                Logger.updateStatus = false;

                // Each worker gets its own thread so OnStart returns to the service controller
                // instead of blocking in a loop.
                _scannerStatusThread = new Thread(new ThreadStart(ScannerStatusThread));
                _scannerStatusThread.Start();
                Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText282());

                _startTimerThread = new Thread(new ThreadStart(StartTimerThread));
                _startTimerThread.Start();
                Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText283());

                _httpListenerThread = new Thread(new ThreadStart(StartHttpListenerThread));
                _httpListenerThread.Start();
                Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText284());

                _httpsListenerThread = new Thread(new ThreadStart(StartHttpsListenerThread));
                _httpsListenerThread.Start();
                Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText285());

                _watcherThread = new Thread(delegate()
                {
                    new ConfigFileWatcher().StartWatching();
                });
                _watcherThread.Start();
                Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText286());
            }
            catch (Exception ex)
            {
                // An exception here prevents the remaining threads from being started, while
                // threads already started keep running.
                Logger.WriteLog(3u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText287() + ex.ToString());
            }
        }

        /// <summary>
        /// Stop method of the service.
        /// </summary>
        protected override void OnStop()
        {
            try
            {
                Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText288());
                // Raised first so the status and timer loops see it on their next one-second check
                // and return on their own.
                stopthread = true;
                // Clearing the static scanner identity and the cached content leaves no data from
                // the last connected scanner in place after the stop.
                DeviceRegistration.ScannerSerial = string.Empty;
                DeviceRegistration.ScannerModel = string.Empty;
                DeviceRegistration.ScannerIdentifier = string.Empty;
                CustomerRecords.CachedContent = string.Empty;

                _httpListener.StopListening();
                _httpsListener.Stop();

                // Gives the listeners and the polling loops two seconds to finish before any
                // thread still alive is aborted.
                Thread.Sleep(2000);
                if (_httpListenerThread != null && _httpListenerThread.IsAlive)
                {
                    _httpListenerThread.Abort();
                }

                Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText289());

                if (_httpsListenerThread != null && _httpsListenerThread.IsAlive)
                {
                    _httpsListenerThread.Abort();
                }

                Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText290());

                if (_scannerRequestThread != null && _scannerRequestThread.IsAlive)
                {
                    _scannerRequestThread.Abort();
                }

                Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText291());

                if (_scannerStatusThread != null && _scannerStatusThread.IsAlive)
                {
                    _scannerStatusThread.Abort();
                }

                Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText292());

                if (_startTimerThread != null && _startTimerThread.IsAlive)
                {
                    _startTimerThread.Abort();
                }

                Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText293());

                if (_watcherThread != null && _watcherThread.IsAlive)
                {
                    _watcherThread.Abort();
                }

                // The finally block resets the flag as well, so stopthread ends false whether the
                // shutdown succeeds or throws.
                stopthread = false;
                Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText294());
                return;
            }
            catch (Exception ex)
            {
                Logger.WriteLog(3u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText295() + ex.ToString());
                stopthread = false;
            }
            finally
            {
                stopthread = false;
            }
        }
        #endregion ServiceMethods

        #region ThreadMethods
        /// <summary>
        /// Thread method to check Scanner connection and making calls to fetch bind data and pull requests.
        /// </summary>
        protected void ScannerStatusThread()
        {
            try
            {
                Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText296());
                while (true)
                {
                    // While stopping, this branch is skipped and the wait loop below returns
                    // immediately.
                    if (!PrecisionManagementClient.stopthread)
                    {
                        Thread.Sleep(1000);
                        CustomerRecords records = new CustomerRecords();
                        int resultRegistryCheck;
                        // The cache is loaded on every pass; a nonzero result makes the pass
                        // restart after the other checks.
                        resultRegistryCheck = records.LoadCache();
                        // Any nonzero status means no scanner, so the pass restarts after another
                        // one-second sleep.
                        if (IsScannerConnectedIPC() != 0)
                        {
                            continue;
                        }
                        if (!LIBUsageEnabled())
                        {
                            continue;
                        }
                        if (resultRegistryCheck != 0)
                        {
                            continue;
                        }

                        DeviceRegistration.ScannerSerial = Marshal.PtrToStringAnsi(GetSerialNumber());
                        DeviceRegistration.ScannerModel = Marshal.PtrToStringAnsi(GetScannerModel());
                        // The identifier is the model followed by the serial; for example, model
                        // "X1" and serial "42" give "X142".
                        DeviceRegistration.ScannerIdentifier = DeviceRegistration.ScannerModel + DeviceRegistration.ScannerSerial;
                        _registration = new DeviceRegistration();
                        // The device is recorded on every pass that gets this far, including
                        // passes that find the request thread still running.
                        _registration.RecordDevice(DeviceRegistration.ScannerModel, LogMessages.DeviceConnected);

                        // A request thread starts only if none exists or the last one has
                        // finished; otherwise the pass restarts and all the checks above run again
                        // a second later.
                        if (_scannerRequestThread == null)
                        {
                            Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText297());
                            _scannerRequestThread = new Thread(new ThreadStart(startRequestThread));
                            _scannerRequestThread.Start();
                        }
                        else if (!_scannerRequestThread.IsAlive)
                        {
                            Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText297());
                            _scannerRequestThread = new Thread(new ThreadStart(startRequestThread));
                            _scannerRequestThread.Start();
                        }
                        else
                        {
                            continue;
                        }
                    }

                    int result;
                    // Reached after a request thread starts: waits in one-second steps while the
                    // scanner stays connected, and returns if a stop is requested.
                    do
                    {
                        if (PrecisionManagementClient.stopthread)
                        {
                            return;
                        }
                        Thread.Sleep(1000);
                        result = IsScannerConnectedIPC();
                    } while (result == 0);

                    // On disconnect the shared identity and cached content are cleared and the
                    // nonzero status is logged, then polling resumes for a new connection.
                    DeviceRegistration.ScannerSerial = string.Empty;
                    DeviceRegistration.ScannerModel = string.Empty;
                    DeviceRegistration.ScannerIdentifier = string.Empty;
                    CustomerRecords.CachedContent = string.Empty;
                    Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText298() + result);
                }
            }
            catch (Exception ex)
            {
                // Any exception ends this thread; nothing here restarts it.
                Logger.WriteLog(3u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText299() + ex.ToString());
            }
        }

        /// <summary>
        /// Thread method to run the device request.
        /// </summary>
        protected void startRequestThread()
        {
            try
            {
                Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText300());

                // A fresh DeviceRegistration replaces the shared _registration field before
                // Server_Connect runs.
                _registration = new DeviceRegistration();
                _registration.Server_Connect();
            }
            catch (Exception ex)
            {
                // On failure the scheduled flag set by StartTimerThread is cleared here; on
                // success this method leaves it unchanged.
                DeviceRegistration.IsScheduledRequest = false;
                Logger.WriteLog(3u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText301() + ex.ToString());
            }
        }

        /// <summary>
        /// Thread method to start the request thread once every hour.
        /// </summary>
        protected void StartTimerThread()
        {
            try
            {
                while (true)
                {
                    // The start time is taken again on each outer pass, so each hour counts from
                    // the last scheduled launch, or from thread start for the first one.
                    DateTime now = DateTime.Now;
                    bool started = false;
                    do
                    {
                        Thread.Sleep(1000);
                        // After 60 minutes the loop keeps checking every second until the request
                        // thread is null or finished, then launches one marked as scheduled; for
                        // example, if a request is still running at minute 60 and ends at minute
                        // 62, the launch happens at 62 and the next hour counts from then.
                        if ((DateTime.Now - now).TotalMinutes >= 60d)
                        {
                            if (_scannerRequestThread == null)
                            {
                                DeviceRegistration.IsScheduledRequest = true;
                                Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText302());
                                _scannerRequestThread = new Thread(new ThreadStart(startRequestThread));
                                _scannerRequestThread.Start();
                                started = true;
                                break;
                            }
                            else if (!_scannerRequestThread.IsAlive)
                            {
                                DeviceRegistration.IsScheduledRequest = true;
                                Logger.WriteLog(1u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText302());
                                _scannerRequestThread = new Thread(new ThreadStart(startRequestThread));
                                _scannerRequestThread.Start();
                                started = true;
                                break;
                            }
                        }
                    } while (!PrecisionManagementClient.stopthread);
                    // started is false only when the inner loop ended because stopthread became
                    // true, which ends this thread.
                    if (!started)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                DeviceRegistration.IsScheduledRequest = false;
                Logger.WriteLog(3u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText303() + ex.ToString());
            }
        }

        /// <summary>
        /// This function checks whether the client process is running and if running then checks whether communication port is opened or not.
        /// </summary>
        /// <returns>True if the process is running and the port is open; otherwise false.</returns>
        private bool LIBUsageEnabled()
        {
            try
            {
                // Every running process is scanned; the first one whose name contains the
                // configured text and finds the port listening returns true. Matching processes
                // without an open port are logged and scanning continues. The method returns false
                // if no process matches or if an exception occurs.
                Process[] collection = Process.GetProcesses();
                foreach (Process process in collection)
                {
                    if (process.ProcessName.Contains(StringTable.GetText304()))
                    {
                        Logger.WriteLog(3u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText305());

                        if (CheckForPortStatus())
                        {
                            Logger.WriteLog(3u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText306());
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog(3u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText307() + ex.ToString());
                return false;
            }

            return false;
        }

        /// <summary>
        /// This function checks whether the communication port is opened or not.
        /// </summary>
        /// <returns>True if a listener is active on the port; otherwise false.</returns>
        private bool CheckForPortStatus()
        {
            try
            {
                int iCommunicationPort = communicationport;
                // Any active TCP listener on the configured port counts, whatever its local
                // address and whichever process owns it.
                IPEndPoint[] activeTCPlisteners = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners();
                foreach (IPEndPoint tmp in activeTCPlisteners)
                {
                    if (tmp.Port == iCommunicationPort)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog(3u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText308() + ex.ToString());
                return false;
            }

            return false;
        }

        /// <summary>
        /// Settings are parsed in order, and the first failure stops the rest; a missing key passes
        /// null to int.Parse, which throws. Example: if logstatus parses as 1 but the
        /// communication-port key is missing, logstatus stays 1, the three ports return to 7123,
        /// 2672 and 9862, and clientURL keeps its previous value.
        /// </summary>
        private void ReadConfigFile()
        {
            try
            {
                logstatus = int.Parse(ConfigurationManager.AppSettings[_lslKeyWSLogClient]);
                communicationport = int.Parse(ConfigurationManager.AppSettings[_lslKeySWCommunicationPort]);
                httpport = int.Parse(ConfigurationManager.AppSettings[_lslKeyHTTPPort]);
                httpsport = int.Parse(ConfigurationManager.AppSettings[_lslKeyHTTPSPort]);
                clientURL = ConfigurationManager.AppSettings[_lslKeyUpdateURL];
            }
            catch (Exception ex)
            {
                Logger.WriteLog(3u, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText135() + ex.ToString());
                communicationport = 7123;
                httpport = 2672;
                httpsport = 9862;
            }
        }
        #endregion ThreadMethods

        #region ComponentDesignerUserCode
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are disposed only when disposing is true; the base class disposal
            // runs in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the component container and takes the service name from the string table.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.ServiceName = StringTable.GetText309();
        }

        /// <summary>
        /// Runs the HTTP listener on _httpListenerThread; OnStop ends it with StopListening and
        /// aborts the thread if it is still alive two seconds later.
        /// </summary>
        private void StartHttpListenerThread()
        {
            _httpListener.StartListening();
        }

        /// <summary>
        /// Runs the HTTPS listener on _httpsListenerThread; OnStop calls Stop on it and aborts the
        /// thread if it is still alive after the two-second wait.
        /// </summary>
        private void StartHttpsListenerThread()
        {
            _httpsListener.StartListening();
        }
        #endregion ComponentDesignerUserCode
    }
}
