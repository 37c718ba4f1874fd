/*
 * Reads a logging level and a base folder from a registry key under HKEY_LOCAL_MACHINE, then
 * appends timestamped lines to a per-day text file, and falls back to the Windows event log when
 * reading or writing fails. readRegistry should run first because it sets _LogStatus, basePath and
 * logfilePath. Until then WriteLog writes nothing, since _LogStatus starts at zero. WriteLog works
 * under a shared lock: it creates the folder, deletes older files, then appends one line.
 * WriteEventLog is the last resort, and its own failures go to the console.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace JalleVia
{
    public class Logger
    {
        public const uint LOG_TYPE_INFORMATION = 0x01;
        public const uint LOG_TYPE_LOGICAL_ERROR = 0x02;
        public const uint LOG_TYPE_EXCEPTION = 0x03;
        public const uint LOG_TYPE_WARNING = 0x04;
        const string INFORMATION = "DEBUG";
        const string LOGICAL_ERROR = "ERROR";
        const string EXCEPTION = "EXCEP";
        const string WARNING = "WARN";
        const string FILE_NAME = @"\PrecisionBiometricSDK.txt";
        /// <summary>
        /// Any nonzero value enables writing. It can be set by readRegistry or by the LogStatus
        /// setter.
        /// </summary>
        static int _LogStatus = 0;
        public static int LogStatus
        {
            get { return _LogStatus; }
            set { _LogStatus = value; }
        }

        /// <summary>
        /// ORs the registry level with the caller's flags, so a registry value of 1 and an argument
        /// of 2 give 3. If Parse or any later step throws, the remaining fields keep their previous
        /// values and the error goes to the event log.
        /// </summary>
        public static void readRegistry(int _logStatus)
        {
            try
            {

                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(RegistryNode.PRECISION_REGISTRY);

                if (registryKey != null)
                {
                    _LogStatus = Int32.Parse(registryKey.GetValue(RegistryNode.LOG_STATUS).ToString());
                    _LogStatus = _LogStatus | _logStatus;
                    basePath = registryKey.GetValue(RegistryNode.INSTALLATION_PATH).ToString();
                    registryKey.Close();
                }
                else
                {
                    // Without the key, the caller's flags alone set the level.
                    _LogStatus = _logStatus;
                }
                // Covers a missing key or an empty installation path value.
                if (String.IsNullOrEmpty(basePath))
                {
                    basePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                }
                // Appending the process name gives each process its own log subfolder under the
                // base path.
                logfilePath = RegistryNode.LOGGER_PATH + System.Diagnostics.Process.GetCurrentProcess().ProcessName;
            }
            catch (Exception exp)
            {
                WriteEventLog(RegistryNode.ERROR_READING_LOG + exp.ToString());
            }

        }

        public static void WriteLog(uint iLogType, string strHeadertext, string sLogData)
        {
            try
            {
                // The lock only serializes threads within this process, covering both the folder
                // cleanup and the append.
                lock (RegistryNode._OBJ)
                {
                    if (_LogStatus != 0)
                    {
                        string _logfilePathfortoday = basePath + RegistryNode.BACKSLASH + logfilePath + RegistryNode.BACKSLASH;
                        // The file name comes from today's date, so the target file changes at
                        // midnight.
                        logfileName = DateTime.Now.ToString(RegistryNode.DATE_FORMATE) + RegistryNode.TEXT_FORMAT;
                        if (!Directory.Exists(_logfilePathfortoday))
                        {
                            Directory.CreateDirectory(_logfilePathfortoday);
                        }

                        // Any file whose full path lacks today's date string is deleted, so only
                        // the current day's log survives in the folder.
                        string[] _directoryFiles = Directory.GetFiles(_logfilePathfortoday);
                        for (int i = 0; i < _directoryFiles.Length; i++)
                        {
                            if (!_directoryFiles[i].Contains(DateTime.Now.ToString(RegistryNode.DATE_FORMATE)))
                            {
                                File.Delete(_directoryFiles[i]);
                            }
                        }
                        _logfilePathfortoday = _logfilePathfortoday + logfileName;
                        StreamWriter sw = null;
                        string logType = RegistryNode.EMPTY_STRING;
                        // Null or empty data returns without writing, but only after the folder
                        // has been created and cleaned.
                        if (sLogData != null && sLogData.Length > 0)
                        {
                            if (iLogType == LOG_TYPE_EXCEPTION)
                            {
                                logType = RegistryNode.EXCEPTION;
                            }
                            else if (iLogType == LOG_TYPE_INFORMATION)
                            {
                                logType = RegistryNode.INFORMATION;
                            }
                            else if (iLogType == LOG_TYPE_LOGICAL_ERROR)
                            {
                                logType = RegistryNode.LOGICAL_ERROR;
                            }
                            else if (iLogType == LOG_TYPE_WARNING)
                            {
                                logType = RegistryNode.WARNING;
                            }
                            else
                            {
                                logType = RegistryNode.INFORMATION;
                            }
                            try
                            {

                                // Opens in append mode and creates the file if it does not exist
                                // yet.
                                sw = new StreamWriter(_logfilePathfortoday, true);

                                if (sw != null)
                                {
                                    // Line layout: time, space, label, colon, space, header
                                    // between hash marks, space, then the data and a newline.
                                    sw.Write(DateTime.Now.ToString(RegistryNode.TIME_FORMATE));
                                    sw.Write(RegistryNode.SPACE_STRING + logType + RegistryNode.COLON + RegistryNode.SPACE_STRING);
                                    sw.Write(RegistryNode.HASH + strHeadertext + RegistryNode.HASH + RegistryNode.SPACE_STRING);
                                    sw.Write(sLogData);
                                    sw.WriteLine();
                                    sw.Close();
                                    sw.Dispose();
                                }
                                // Nulling the writer after a successful close stops the finally
                                // block from closing it a second time.
                                sw = null;
                            }
                            catch (Exception exp)
                            {
                                WriteEventLog(exp.ToString());
                            }
                            finally
                            {
                                // Reached with a live writer only when a Write call threw before
                                // the close.
                                if (sw != null)
                                {
                                    sw.Close();
                                    sw.Dispose();
                                }
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Catches failures outside the inner try, such as directory creation, listing or
                // deletion errors.
                WriteEventLog(RegistryNode.ERROR_WRITEING_LOG + exp.ToString());
            }
        }
        public static void WriteEventLog(string strMsg)
        {
            try
            {
                // Writes an Error entry with event id 101 and category 1, using the log name and
                // source from RegistryNode.
                using (EventLog EvtLog = new EventLog(RegistryNode.PRECISION_EVENTLOG))
                {
                    EvtLog.Source = RegistryNode.EVENT_SOURCE;
                    EvtLog.WriteEntry(strMsg, EventLogEntryType.Error, 101, 1);
                }
            }
            catch (Exception exp)
            {
                // If the event log itself fails, the console is the only remaining output.
                Console.WriteLine(exp.ToString());
            }
        }

        static string logfileName = string.Empty;
        static string basePath = string.Empty;
        /// <summary>
        /// This default applies until readRegistry replaces it with the process-specific path.
        /// </summary>
        static string logfilePath = RegistryNode.LOGPATH;
    }
}
