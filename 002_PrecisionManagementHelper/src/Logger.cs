/*
 * Provides static logging helpers that write to text files under one base folder. readRegistry
 * must run first: it loads a status value and that folder from a key under HKEY_LOCAL_MACHINE, and
 * until the status becomes nonzero WriteLog writes nothing. WriteLog appends tagged lines to a
 * daily file inside a per-process subfolder and deletes every other file in that subfolder. A
 * second group of methods writes, reads and deletes two fixed files in the base folder: the
 * investigate log and the file-watcher log. Each group takes its own lock, and exceptions are
 * caught inside each method and never reach callers.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;


namespace PrecisionManagementHelper
{
    public class Logger
    {
        /// <summary>
        /// Numeric levels passed to WriteLog as iLogType, which maps each to a three-letter tag;
        /// any other value is written with the INF tag.
        /// </summary>
        public const UInt32 LOG_TYPE_INFORMATION = 1;
        public const UInt32 LOG_TYPE_LOGICAL_ERROR = 2;
        public const UInt32 LOG_TYPE_EXCEPTION = 3;
        public const UInt32 LOG_TYPE_WARNING = 4;
        // The names the management-client service logs under.
        public const UInt32 LOG_INFO = LOG_TYPE_INFORMATION;
        /// <summary>
        /// LOG_ERROR has the value 3, the same as LOG_TYPE_EXCEPTION, so entries written at that
        /// level carry the EXC tag.
        /// </summary>
        public const UInt32 LOG_ERROR = LOG_TYPE_EXCEPTION;


        private const String LOG_TYPE_INFORMATION_STRING = "INF";
        private const String LOG_TYPE_LOG_STRING = "LOG";
        private const String LOG_TYPE_EXCEPTION_STRING = "EXC";
        private const String LOG_TYPE_WARNING_STRING = "WAR";

        public static String LOG_MGT_HELPER_HEADER = PMH_STRING_CONSTANTS.LOG_MGT_HELPER_HEADER;

        public static String LOG_MGT_APP_HEADER = PMH_STRING_CONSTANTS.LOG_MGT_APP_HEADER;

        public static String LOG_MGT_SERVICE_HEADER = PMH_STRING_CONSTANTS.LOG_MGT_SERVICE_HEADER;

        /// <summary>
        /// Stays 0 until readRegistry or the LogStatus setter changes it, and WriteLog only tests
        /// it against zero; the investigate and file-watcher methods do not check it at all.
        /// </summary>
        private static int _logStatus = 0;

        /// <summary>
        /// Holds the file name used by the latest WriteLog call; WriteLog overwrites it on each
        /// call inside its lock.
        /// </summary>
        private static String strDate = string.Empty;
        /// <summary>
        /// Base folder for every log file; it stays empty until readRegistry sets it, so paths
        /// built before then have no base folder.
        /// </summary>
        private static String strFilepath = string.Empty;
        /// <summary>
        /// Name of the subfolder that holds the daily files; readRegistry replaces it with
        /// LOG_MGT_APP_PATH followed by the current process name, which gives each executable its
        /// own folder.
        /// </summary>
        private static String strApplicationName = PMH_STRING_CONSTANTS.LOG_MGT_SERVICE_APPNAME;

        public static Boolean updateStatus = true;

        /// <summary>
        /// ReadInvestigateData and RemoveInvestigateData use this file name, whereas
        /// WriteInvestigateLog builds its path from PMH_STRING_CONSTANTS.
        /// </summary>
        private const String m_strLogFile = "\\PrecisionManagementClient.txt";
        public static int LogStatus
        {
            get { return _logStatus; }
            set { _logStatus = value; }
        }
        /// <summary>
        /// To Read the Logging Parameters from registry.
        /// </summary>
        /// <param name="_logStatus"></param>
        public static void readRegistry(int _logStatus)
        {
            // The parameter hides the static field of the same name, and its bits are ORed into
            // the registry value. For example, a registry value of 4 and an argument of 1 give a
            // LogStatus of 5. If the key is absent, the argument is ignored and LogStatus keeps
            // its current value.
            try
            {
                RegistryKey rKey = Registry.LocalMachine.OpenSubKey(PMH_STRING_CONSTANTS.PMC_REGKEY_NAME);
                if (rKey != null)
                {
                    // Int32.Parse fails if the value is missing or is not a number; the catch then
                    // skips the remaining steps, so the folder and the application name keep their
                    // previous values.
                    LogStatus = Int32.Parse(rKey.GetValue(PMH_STRING_CONSTANTS.LOG_MGT_APP_LOGSETTINGS).ToString());
                    LogStatus = LogStatus | _logStatus;
                    strFilepath = rKey.GetValue(PMH_STRING_CONSTANTS.LOG_MGT_APP_LOGPATH).ToString();
                    rKey.Close();
                }

                // When no folder has been set, for example because the key is missing or its path
                // value is empty, logs go to the current user's roaming application-data folder.
                if (String.IsNullOrEmpty(strFilepath))
                {
                    strFilepath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                }

               
                strApplicationName = PMH_STRING_CONSTANTS.LOG_MGT_APP_PATH + Process.GetCurrentProcess().ProcessName;
            }
            catch (Exception e)
            {
                Logger.WriteEventLog(PMH_STRING_CONSTANTS.LOG_MGT_APP_READ_EXCEPTION +e.ToString());
            }
        }

        /// <summary>
        /// Writes an entry to the daily log file and removes log files of other days.
        /// </summary>
        /// <param name="iLogType"></param>
        /// <param name="strHeadertext"></param>
        /// <param name="sLogData"></param>
        public static void WriteLog(UInt32 iLogType, String strHeadertext, String sLogData)
        {
            try
            {
                // Makes WriteLog callers run one at a time, so deleting old files and appending
                // lines from different threads cannot interleave; the investigate and file-watcher
                // methods lock on other objects, so they do not block this one.
                lock (PMH_STRING_CONSTANTS.LOG_MGT_APP_WRITELOG)
                {
                    if (LogStatus != 0)
                    {
                        String strPath = strFilepath + PMH_STRING_CONSTANTS.FOR_DOUBLE_BACKSLASH + strApplicationName + PMH_STRING_CONSTANTS.FOR_DOUBLE_BACKSLASH;
                        // The file name is today's date in the LOG_MGT_APP_DATETIME format
                        // followed by the LOG_MGT_APP_LOG suffix, which gives one file per day.
                        strDate = DateTime.Now.ToString(PMH_STRING_CONSTANTS.LOG_MGT_APP_DATETIME) + PMH_STRING_CONSTANTS.LOG_MGT_APP_LOG;
                        if (Directory.Exists(strPath) == false)
                        {
                            Directory.CreateDirectory(strPath);
                        }
                        // Any file in the subfolder whose path does not contain today's date
                        // string is deleted, so only today's file remains after each call.
                        string[] files = Directory.GetFiles(@strPath);
                        for (int i = 0; i < files.Length; i++)
                        {
                            if (!files[i].Contains(DateTime.Now.ToString(PMH_STRING_CONSTANTS.LOG_MGT_APP_DATETIME)))
                            {
                                 File.Delete(files[i]);
                            }
                        }

                        strPath += strDate;
                        StreamWriter objSWriter = null;
                        String strLogType = LOG_TYPE_INFORMATION_STRING;
                        // The clean-up above runs before this check, so a call with an empty or
                        // null message still deletes files from other days; returning here also
                        // releases the lock.
                        if (sLogData == null || sLogData.Length <= 0)
                        {
                            return;
                        }
                        // Picks the tag for the level: EXC for 3, LOG for 2, WAR for 4, and INF
                        // for 1 or any other value.
                        if (iLogType == Logger.LOG_TYPE_EXCEPTION)
                        {
                            strLogType = LOG_TYPE_EXCEPTION_STRING;

                        }
                        else if (iLogType == Logger.LOG_TYPE_INFORMATION)
                        {
                            strLogType = LOG_TYPE_INFORMATION_STRING;
                        }
                        else if (iLogType == Logger.LOG_TYPE_LOGICAL_ERROR)
                        {
                            strLogType = LOG_TYPE_LOG_STRING;

                        }
                        else if (iLogType == Logger.LOG_TYPE_WARNING)
                        {
                            strLogType = LOG_TYPE_WARNING_STRING;
                        }
                        else
                        {
                            strLogType = LOG_TYPE_INFORMATION_STRING;
                        }

                        try
                        {
                            // Opening in append mode creates the file on the first write of the
                            // day and adds to it after that.
                            objSWriter = new StreamWriter(strPath, true);

                            if (objSWriter != null)
                            {
                                // Each entry is one line: a timestamp, the level tag between
                                // LOG_MGT_APP_OPEN and LOG_MGT_APP_CLOSE, the header between
                                // LOG_MGT_APP_TAG and LOG_MGT_APP_CLOSETIP, then the message.
                                objSWriter.Write(DateTime.Now.ToString(PMH_STRING_CONSTANTS.LOG_MGT_APP_TIMESPAN));
                                objSWriter.Write(PMH_STRING_CONSTANTS.LOG_MGT_APP_OPEN + strLogType + PMH_STRING_CONSTANTS.LOG_MGT_APP_CLOSE);
                                objSWriter.Write(PMH_STRING_CONSTANTS.LOG_MGT_APP_TAG + strHeadertext + PMH_STRING_CONSTANTS.LOG_MGT_APP_CLOSETIP);
                                objSWriter.Write(sLogData);
                                objSWriter.WriteLine();
                                objSWriter.Close();
                                objSWriter.Dispose();
                            }
                            // Clearing the reference after a successful close stops the finally
                            // block from closing the writer again; if a write throws first, the
                            // reference is still set and finally closes it.
                            objSWriter = null;
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteEventLog(ex.ToString());
                        }
                        finally
                        {
                            if (objSWriter != null)
                            {
                                objSWriter.Close();
                                objSWriter.Dispose();
                            }
                        }
                    }

                }
            }
            catch (Exception e)
            {
                // Failures in directory handling or clean-up end up here and go only to the
                // console.
                Console.WriteLine(e.ToString());
            }


        }

        public static void WriteEventLog(String strMsg)
        {
            
        }

        public static void WriteInvestigateLog(String strMsg)
        {
            try
            {
                // Ignores LogStatus and writes every time it is called, appending to one file in
                // the base folder that is never rotated; the lock is shared with
                // ReadInvestigateData and RemoveInvestigateData.
                lock (PMH_STRING_CONSTANTS.LOG_MGT_APP_WRITE_DETAIL_LOG)
                {
                    String strInvestigateLogFile = strFilepath + PMH_STRING_CONSTANTS.FOR_FILE_SLASH;
                    if (Directory.Exists(strInvestigateLogFile) == false)
                    {
                        Directory.CreateDirectory(strInvestigateLogFile);
                    }

                    strInvestigateLogFile += PMH_STRING_CONSTANTS.LOG_MGT_HELPER_LOGFILENAME;
                    StreamWriter objSWriter = null;

                    try
                    {
                        objSWriter = new StreamWriter(strInvestigateLogFile, true);
                        if (objSWriter != null)
                        {
                            objSWriter.Write(DateTime.Now.ToString(PMH_STRING_CONSTANTS.LOG_MGT_APP_TIMESPAN2));
                            objSWriter.Write(PMH_STRING_CONSTANTS.LOG_MGT_APP_TIMESPAN2_CLOSE);
                            objSWriter.Write(strMsg);
                            objSWriter.WriteLine();
                            objSWriter.Close();
                            objSWriter.Dispose();
                        }
                        objSWriter = null;
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteEventLog(ex.ToString());
                    }
                    finally
                    {
                        if (objSWriter != null)
                        {
                            objSWriter.Close();
                            objSWriter.Dispose();
                        }

                        strInvestigateLogFile = String.Empty;
                    }

                }
            }
            catch (Exception e)
            {
                // Errors reach the daily log only when LogStatus is nonzero, because they are
                // reported through WriteLog.
                Logger.WriteLog(Logger.LOG_TYPE_EXCEPTION, LOG_MGT_SERVICE_HEADER, PMH_STRING_CONSTANTS.LOG_MGT_APP_WRITE_DETAIL_LOG_EXCEPTION + e.ToString());
            }

        }

        public static String ReadInvestigateData()
        {
            String strData = string.Empty;
            try
            {
                // Holds the same lock as WriteInvestigateLog, so a read never overlaps a write.
                // The method returns an empty string when the file does not exist or cannot be
                // read.
                lock (PMH_STRING_CONSTANTS.LOG_MGT_APP_WRITE_DETAIL_LOG)
                {
                    String strInvLogFile = strFilepath + m_strLogFile;
                    if (File.Exists(strInvLogFile) == false)
                    {
                        return strData;
                    }


                    strData = File.ReadAllText(@strInvLogFile);

                    strInvLogFile = String.Empty;

                }
            }
            catch (Exception e)
            {
                Logger.WriteLog(Logger.LOG_TYPE_EXCEPTION, LOG_MGT_SERVICE_HEADER, PMH_STRING_CONSTANTS.LOG_MGT_APP_READ_INVESTIGATE_DATA_EXCEPTION + e.ToString());
            }

            return strData;
        }

        /// <summary>
        /// This function is responsible for removing investigate log
        /// </summary>
        public static void RemoveInvestigateData()
        {
            try
            {
                // Holds the same lock as the writer, so the file cannot be deleted while an entry
                // is being appended; if the file is missing, nothing happens.
                lock (PMH_STRING_CONSTANTS.LOG_MGT_APP_WRITE_DETAIL_LOG)
                {
                    String strInvLogFile = strFilepath + m_strLogFile;
                    if (File.Exists(strInvLogFile) == true)
                    {
                        File.Delete(strInvLogFile);
                    }

                    strInvLogFile = String.Empty;

                }
            }
            catch (Exception e)
            {
                Logger.WriteLog(Logger.LOG_TYPE_EXCEPTION, LOG_MGT_SERVICE_HEADER, PMH_STRING_CONSTANTS.LOG_MGT_APP_REMOVED_INVESTIGATE_DATA_EXCEPTION + e.ToString());
            }

        }
        public static void writefileLog(String msg)
        {
            try
            {
                // Works the same way as WriteInvestigateLog but with the file-watcher constants
                // and their own lock, so the two logs never block each other.
                lock (PMH_STRING_CONSTANTS.LOG_MGT_APP_WRITE_DETAIL_FILE_LOG)
                {
                    String strFileWatcherLog = strFilepath + PMH_STRING_CONSTANTS.LOG_MGT_APP_STRING_FORSLASH;
                    if (Directory.Exists(strFileWatcherLog) == false)
                    {
                        Directory.CreateDirectory(strFileWatcherLog);
                    }

                    strFileWatcherLog += PMH_STRING_CONSTANTS.LOG_MGT_FILEWATCHERLOGGER_FILENAME;
                    StreamWriter objSWriter = null;

                    try
                    {
                        objSWriter = new StreamWriter(strFileWatcherLog, true);
                        if (objSWriter != null)
                        {
                            objSWriter.Write(DateTime.Now.ToString(PMH_STRING_CONSTANTS.LOG_MGT_APP_TIMESPAN2));
                            objSWriter.Write(PMH_STRING_CONSTANTS.LOG_MGT_APP_TIMESPAN2_CLOSE);
                            objSWriter.Write(msg);
                            objSWriter.WriteLine();
                            objSWriter.Close();
                            objSWriter.Dispose();
                        }
                        objSWriter = null;
                    }
                    catch (Exception ex)
                    {
                        // Write failures here are reported through WriteLog, unlike in
                        // WriteInvestigateLog.
                        Logger.WriteLog(Logger.LOG_TYPE_EXCEPTION, LOG_MGT_SERVICE_HEADER, PMH_STRING_CONSTANTS.LOG_MGT_APP_WRITTEN_EXCEPTION + ex.ToString());
                    }
                    finally
                    {
                        if (objSWriter != null)
                        {
                            objSWriter.Close();
                            objSWriter.Dispose();
                        }

                        strFileWatcherLog = String.Empty;
                    }

                }
            }
            catch (Exception e)
            {
                Logger.WriteLog(Logger.LOG_TYPE_EXCEPTION, LOG_MGT_SERVICE_HEADER, PMH_STRING_CONSTANTS.LOG_MGT_APP_DETAIL_FILE_LOG_EXCEPTION + e.ToString());
            }

        }

        /// <summary>
        /// This function is responsible for getting the data of FileWatcher Logger
        /// </summary>
        /// <returns></returns>
        public static String GetFileWatcherLog()
        {
            String strData = string.Empty;
            try
            {
                lock (PMH_STRING_CONSTANTS.LOG_MGT_APP_WRITE_DETAIL_FILE_LOG)
                {
                    // Reads LOG_MGT_FEILD_FILE in the base folder under the same lock as
                    // writefileLog, and returns an empty string when the file is missing or
                    // reading fails.
                    String strFileWatcherLogFile = strFilepath + PMH_STRING_CONSTANTS.LOG_MGT_FEILD_FILE;
                    if (File.Exists(strFileWatcherLogFile) == false)
                    {
                        return strData;
                    }
                    strData = File.ReadAllText(strFileWatcherLogFile);
                    strFileWatcherLogFile = String.Empty;  
                }
            }
            catch (Exception e)
            {
                Logger.WriteLog(Logger.LOG_TYPE_EXCEPTION, LOG_MGT_SERVICE_HEADER, PMH_STRING_CONSTANTS.LOG_MGT_APP_GET_FILE_WATCHLOGGER_EXCEPTION + e.ToString());
            }

            return strData;
        }

        /// <summary>
        /// This function is responsible for removing the file watcher logging details
        /// </summary>
        public static void RemoveFileWatcherLog()
        {
            try
            {
                lock (PMH_STRING_CONSTANTS.LOG_MGT_APP_WRITE_DETAIL_FILE_LOG)
                {
                    // Calls WriteLog while holding the file-watcher lock, so WriteLog's lock is
                    // taken second; WriteLog takes no other lock, so the two cannot wait on each
                    // other.
                    Logger.WriteLog(Logger.LOG_TYPE_INFORMATION, LOG_MGT_SERVICE_HEADER, PMH_STRING_CONSTANTS.LOG_MGT_APP_REMOVED_FILE_WATCHER_TEXT);
                    String strFileWatcherLogFile = strFilepath + PMH_STRING_CONSTANTS.LOG_MGT_FEILD_FILE;
                    if (File.Exists(strFileWatcherLogFile) == true)
                    {
                        Logger.WriteLog(Logger.LOG_TYPE_INFORMATION, LOG_MGT_SERVICE_HEADER, PMH_STRING_CONSTANTS.LOG_MGT_APP_REMOVED_FILE_WATCHER_TAP_TEXT);
                        File.Delete(strFileWatcherLogFile);
                    }
                    else
                    {
                        Logger.WriteLog(Logger.LOG_TYPE_INFORMATION, LOG_MGT_SERVICE_HEADER, PMH_STRING_CONSTANTS.REMOVED_FILE_WATCHER_TEXT);
                    }

                    strFileWatcherLogFile = String.Empty;

                }
            }
            catch (Exception e)
            {
                Logger.WriteLog(Logger.LOG_TYPE_EXCEPTION, LOG_MGT_SERVICE_HEADER, PMH_STRING_CONSTANTS.REMOVED_FILE_WATCHER_TAP_EXCEPTION + e.ToString());
            }
        }

    }
}
