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
                Logger.WriteLog((uint)1, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText143());
                string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                Logger.WriteLog((uint)1, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText144() + folderPath);
                string path = folderPath + StringTable.GetText145();
                while (!Directory.Exists(path))
                    Thread.Sleep(1000);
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
                FileSystemWatcher.EnableRaisingEvents = true;
                while (!PrecisionManagementClient.stopthread)
                    Thread.Sleep(1000);
                FileSystemWatcher.EnableRaisingEvents = false;
                FileSystemWatcher.Dispose();
            }
            catch (Exception ex)
            {
                Logger.WriteLog((uint)3, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText147() + ex.ToString());
            }
        }      

        private void OnChanged(object m, FileSystemEventArgs n)
        {
            Logger.WriteLog((uint)1, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText148());
            this.WriteWatcherLog(StringTable.GetText149() + n.FullPath + StringTable.GetText102() + n.ChangeType);
        }

        private void OnDeleted(object m, FileSystemEventArgs n)
        {
            Logger.WriteLog((uint)1, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText150());
            this.WriteWatcherLog(StringTable.GetText149() + n.FullPath + StringTable.GetText102() + n.ChangeType);
            if (DeviceRegistration.IsUpdating)
                return;
            CustomerRecords customerRecords = (CustomerRecords)null;
            DeviceRegistration registration = (DeviceRegistration)null;
            string input = string.Empty;
            try
            {
                int job_id = -1;
                customerRecords = new CustomerRecords();
                registration = new DeviceRegistration();
                if (!string.IsNullOrEmpty(DeviceRegistration.CachedRecord))
                {
                    job_id = registration.CheckRecord(DeviceRegistration.CachedRecord);
                }
                else
                {
                    string record = customerRecords.FindMostRecentEntry(customerRecords.GetCachedContent());
                    job_id = registration.CheckRecord(record);
                }
                if (job_id != 0)
                {
                    input = customerRecords.SetHeaderAttributes((string)null, (string)null, (string)null, (string)null, StringTable.GetText91(), DateTime.Now.ToString(), customerRecords.GetCachedContent());
                    customerRecords.SaveCache(input);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog((uint)3, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText151() + ex.ToString());
            }
            finally
            {
                customerRecords = (CustomerRecords)null;
                input = string.Empty;
                registration = (DeviceRegistration)null;
            }
        }

        private void OnRenamed(object m, RenamedEventArgs n)
        {
            Logger.WriteLog((uint)1, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText152());
            this.WriteWatcherLog(StringTable.GetText149() + n.OldFullPath + StringTable.GetText153() + n.FullPath);
            CustomerRecords customerRecords = (CustomerRecords)null;
            DeviceRegistration registration = (DeviceRegistration)null;
            string input = string.Empty;
            try
            {
                int job_id = -1;
                customerRecords = new CustomerRecords();
                registration = new DeviceRegistration();
                if (!string.IsNullOrEmpty(DeviceRegistration.CachedRecord))
                {
                    job_id = registration.CheckRecord(DeviceRegistration.CachedRecord);
                }
                else
                {
                    string record = customerRecords.FindMostRecentEntry(customerRecords.GetCachedContent());
                    job_id = registration.CheckRecord(record);
                }
                if (job_id != 0)
                {
                    input = customerRecords.SetHeaderAttributes((string)null, (string)null, (string)null, (string)null, StringTable.GetText91(), DateTime.Now.ToString(), customerRecords.GetCachedContent());
                    customerRecords.SaveCache(input);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog((uint)3, Logger.LOG_MGT_SERVICE_HEADER, StringTable.GetText151() + ex.ToString());
            }
            finally
            {
                customerRecords = (CustomerRecords)null;
                input = string.Empty;
                registration = (DeviceRegistration)null;
            }
        }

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
