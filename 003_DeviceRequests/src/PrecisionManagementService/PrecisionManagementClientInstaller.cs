using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using App.Strings;

namespace PrecisionManagementService
{
    /// <summary>
    /// This class defines which class to install as service.
    /// </summary>
    [RunInstaller(true)]
    public class PrecisionManagementClientInstaller : Installer
    {
        private ServiceProcessInstaller processInstaller;
        private ServiceInstaller serviceInstaller;
        
        /// <summary>
        /// Registers the service to run as LocalSystem and start automatically, using one
        /// StringTable entry for both its service name and display name.
        /// </summary>
        public PrecisionManagementClientInstaller()
        {
            InitializeComponent();
            processInstaller = new ServiceProcessInstaller();
            // LocalSystem gives the service full local privileges with no password to manage.
            processInstaller.Account = ServiceAccount.LocalSystem;
            serviceInstaller = new ServiceInstaller();
            serviceInstaller.ServiceName = StringTable.GetText310();
            serviceInstaller.DisplayName = StringTable.GetText310();
            serviceInstaller.Description = StringTable.GetText311();
            // Automatic starts the service at boot, with no user logon needed.
            serviceInstaller.StartType = ServiceStartMode.Automatic;
            // Both installers are needed: the process installer sets the account, and the service
            // installer registers the service.
            Installers.Add(processInstaller);
            Installers.Add(serviceInstaller);
        }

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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
        #endregion ComponentDesignerUserCode
    }
}
