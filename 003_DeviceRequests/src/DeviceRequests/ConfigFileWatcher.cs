/*
 * Watches one folder under the machine-wide application data directory for files matching a
 * string-table filter, and rewrites the cached customer record header when a watched file is
 * deleted or renamed. StartWatching blocks its caller: it waits for the folder to appear, hooks
 * the four watcher events, then sleeps until the shared stopthread flag is set before disposing
 * the watcher. Created and Changed only log, while Deleted and Renamed check the cached record
 * through DeviceRegistration and, when the check is non-zero, rewrite the cache header through
 * CustomerRecords. Watcher events arrive on thread-pool threads, so handlers can overlap each
 * other.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using PrecisionManagementService;
using PrecisionManagementHelper;
using System.ServiceModel;
using Microsoft.Win32;
using App.Strings;

namespace DeviceRequests
{
    internal class ConfigFileWatcher
    {
        public static bool watcherStarted;
        
        public void StartWatching()
        {
            try
            {
                Logger.WriteLog(Logger.LOG_INFO, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText143());
                string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                Logger.WriteLog(Logger.LOG_INFO, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText144() + folderPath);
                string path = folderPath + StringTable.GetText145();
                // Polls once a second with no timeout; if the folder never appears, this call
                // never returns and no watcher is created.
                while (!Directory.Exists(path))
                    Thread.Sleep(1000);
                // NotifyFilter includes LastAccess, so merely reading a matching file can raise
                // Changed on file systems that record access times.
                FileSystemWatcher FileSystemWatcher = new FileSystemWatcher()
                {
                    Path = path,
                    NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastAccess,
                    Filter = StringTable.GetText146()
                };
                FileSystemWatcher.Changed += new FileSystemEventHandler(this.OnChanged);
                FileSystemWatcher.Created += new FileSystemEventHandler(this.OnChanged);
                FileSystemWatcher.Deleted += new FileSystemEventHandler(this.OnDeleted);
                FileSystemWatcher.Renamed += new RenamedEventHandler(this.OnRenamed);
                // Raising starts only after every handler is attached, so the first event already
                // finds all four handlers in place.
                FileSystemWatcher.EnableRaisingEvents = true;
                // The watcher lives only while this loop runs; stopthread is read once a second,
                // so shutdown can lag by up to a second.
                while (!PrecisionManagementClient.stopthread)
                    Thread.Sleep(1000);
                FileSystemWatcher.EnableRaisingEvents = false;
                FileSystemWatcher.Dispose();
            }
            catch (Exception ex)
            {
                // Any failure, including one from setting an invalid Path or Filter, ends watching
                // for good; nothing here restarts it.
                Logger.WriteLog(Logger.LOG_ERROR, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText147() + ex.ToString());
            }
        }      

        /// <summary>
        /// Handles both Changed and Created: logs a fixed message and appends the full path and
        /// change type, such as Created or Changed, to the watcher log, with no record work.
        /// </summary>
        private void OnChanged(object sender, FileSystemEventArgs e)
        {
            Logger.WriteLog(Logger.LOG_INFO, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText148());
            this.WriteWatcherLog(StringTable.GetText149() + e.FullPath + StringTable.GetText102() + e.ChangeType);
        }

        private void OnDeleted(object sender, FileSystemEventArgs e)
        {
            Logger.WriteLog(Logger.LOG_INFO, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText150());
            this.WriteWatcherLog(StringTable.GetText149() + e.FullPath + StringTable.GetText102() + e.ChangeType);
            // While DeviceRegistration.IsUpdating is set, the deletion is logged but the record
            // check and cache rewrite are skipped.
            if (DeviceRegistration.IsUpdating)
                return;
            CustomerRecords customerRecords = null;
            DeviceRegistration registration = null;
            string input = string.Empty;
            try
            {
                int recordCheck = -1;
                customerRecords = new CustomerRecords();
                registration = new DeviceRegistration();
                // The in-memory CachedRecord takes precedence; only when it is null or empty is
                // the newest entry read back from the cached content.
                if (!string.IsNullOrEmpty(DeviceRegistration.CachedRecord))
                {
                    recordCheck = registration.CheckRecord(DeviceRegistration.CachedRecord);
                }
                else
                {
                    string record = customerRecords.FindMostRecentEntry(customerRecords.GetCachedContent());
                    recordCheck = registration.CheckRecord(record);
                }
                // Any non-zero result, including a negative one, triggers the rewrite, while 0
                // leaves the cache untouched. The header gets four null attributes, a string-table
                // value and the local time from DateTime.Now.ToString, whose format depends on the
                // current culture.
                if (recordCheck != 0)
                {
                    input = customerRecords.SetHeaderAttributes(null, null, null, null, StringTable.GetText91(), DateTime.Now.ToString(), customerRecords.GetCachedContent());
                    customerRecords.SaveCache(input);
                }
            }
            catch (Exception ex)
            {
                // Errors from reading, checking or saving the record are logged and swallowed, so
                // the watcher keeps running and the cache stays as it was.
                Logger.WriteLog(Logger.LOG_ERROR, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText151() + ex.ToString());
            }
            finally
            {
                customerRecords = null;
                input = string.Empty;
                registration = null;
            }
        }

        /// <summary>
        /// Runs the same record check and cache rewrite as OnDeleted, but without the IsUpdating
        /// early return, so a rename during an update still rewrites the header when the check is
        /// non-zero. The log line records both the old and the new full path.
        /// </summary>
        private void OnRenamed(object sender, RenamedEventArgs e)
        {
            Logger.WriteLog(Logger.LOG_INFO, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText152());
            this.WriteWatcherLog(StringTable.GetText149() + e.OldFullPath + StringTable.GetText153() + e.FullPath);
            CustomerRecords customerRecords = null;
            DeviceRegistration registration = null;
            string input = string.Empty;
            try
            {
                int recordCheck = -1;
                customerRecords = new CustomerRecords();
                registration = new DeviceRegistration();
                if (!string.IsNullOrEmpty(DeviceRegistration.CachedRecord))
                {
                    recordCheck = registration.CheckRecord(DeviceRegistration.CachedRecord);
                }
                else
                {
                    string record = customerRecords.FindMostRecentEntry(customerRecords.GetCachedContent());
                    recordCheck = registration.CheckRecord(record);
                }
                if (recordCheck != 0)
                {
                    input = customerRecords.SetHeaderAttributes(null, null, null, null, StringTable.GetText91(), DateTime.Now.ToString(), customerRecords.GetCachedContent());
                    customerRecords.SaveCache(input);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog(Logger.LOG_ERROR, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText151() + ex.ToString());
            }
            finally
            {
                customerRecords = null;
                input = string.Empty;
                registration = null;
            }
        }

        /// <summary>
        /// WriteWatcherLog, GetWatcherLog and ClearWatcherLog pass straight through to Logger's
        /// separate file-watcher log, so other code can read or reset what these handlers wrote.
        /// </summary>
        private void WriteWatcherLog(string log)
        {
            Logger.writefileLog(log);
        }

        public string GetWatcherLog()
        {
            return Logger.GetFileWatcherLog();
        }

        public void ClearWatcherLog()
        {
            Logger.RemoveFileWatcherLog();
        }
    }
}
