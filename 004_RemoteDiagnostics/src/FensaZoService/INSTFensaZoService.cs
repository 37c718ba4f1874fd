/*
 * Registers the program as a Windows service when an install tool runs: RunInstaller(true) makes
 * the tool pick up this Installer, and its two child installers set the process account to
 * LocalSystem and give the service a name, a description and an automatic start mode.
 */
using System.Configuration.Install;
using System.ServiceProcess;
using System.ComponentModel;
using Localization;
namespace FensaZoService
{
    [RunInstaller(true)]
    public class INSTFensaZoService : Installer
    {
        private ServiceProcessInstaller processInstaller;

        private ServiceInstaller serviceInstaller;

        private IContainer components;

        public INSTFensaZoService()
        {
            this.InitializeComponent();
			processInstaller = new ServiceProcessInstaller();
			processInstaller.Account = ServiceAccount.LocalSystem;
			serviceInstaller = new ServiceInstaller();
            // The service name and the display name come from the same table entry, so they always
            // equal each other.
            serviceInstaller.ServiceName = StringTable.Literal128();
            serviceInstaller.DisplayName = StringTable.Literal128();
            serviceInstaller.Description = StringTable.Literal129();
            serviceInstaller.StartType = ServiceStartMode.Automatic;
            // Both child installers are added: the process installer supplies the account, and the
            // service installer registers the entry itself.
            base.Installers.Add(processInstaller);
            base.Installers.Add(serviceInstaller);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
