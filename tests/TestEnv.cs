/*
 * Gives tests a new folder under the system temp path and points the helper logger's registry
 * settings at a chosen folder and level, then has the logger reread its registry settings.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace Tests
{
    /// <summary>Shared test setup: a fresh folder, and the 002 logger's registry key pointed at it.</summary>
    static class TestEnv
    {
        public static string NewDir(string name)
        {
            // The GUID suffix keeps folders with the same name apart across tests and runs.
            string dir = Path.Combine(Path.GetTempPath(), "fp-tests", name + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static void SetHelperLogging(string dir, int level)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\PrecisionManagementClient"))
            {
                key.SetValue("LogSettings", level.ToString());
                key.SetValue("LogPath", dir);
            }
            PrecisionManagementHelper.Logger.readRegistry(0);
        }
    }
}
