using System.ServiceProcess;

namespace DeviceRequests
{
    internal static class ServiceEntry
    {
        /// <summary>
        /// The main entry point for the service process.
        /// </summary>
        private static void Main()
        {
            // Hosts this one service in the process. Run blocks until the service stops.
            ServiceBase[] servicesToRun;
            servicesToRun = new ServiceBase[] { new PrecisionManagementService.PrecisionManagementClient() };
            ServiceBase.Run(servicesToRun);
        }
    }
}   
