/*
 * Entry point that hands one SHFensaZoService instance to the service control manager through
 * ServiceBase.Run.
 */
using System.ServiceProcess;
using FensaZoService;
namespace RemoteDiagnostics
{
    internal static class ServiceLauncher
    {
        private static void Main()
        {
            ServiceBase.Run(new ServiceBase[]
            {
                new SHFensaZoService()
            });
        }
    }
}
