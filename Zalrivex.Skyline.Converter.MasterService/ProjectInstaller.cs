/*
 * Registers the service when run by the installer tool: it runs under the NetworkService account
 * and starts automatically with Windows.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace Zalrivex.Skyline.Converter.MasterService
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller1;
        private ServiceInstaller NeeviaMaster;

        public ProjectInstaller()
        {
            InitializeComponent();
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ServiceName here matches the ServiceName set in MasterService.InitializeComponent; keep
        /// both equal if either is renamed.
        /// </summary>
        private void InitializeComponent()
        {
            this.serviceProcessInstaller1 = new ServiceProcessInstaller();
            this.NeeviaMaster = new ServiceInstaller();
            // 
            // serviceProcessInstaller1
            // 
            this.serviceProcessInstaller1.Account = ServiceAccount.NetworkService;
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;
            // 
            // NeeviaMaster
            // 
            this.NeeviaMaster.Description = "Neevia Service";
            this.NeeviaMaster.DisplayName = "Skyline Converter Master Service";
            this.NeeviaMaster.ServiceName = "MasterService";
            this.NeeviaMaster.StartType = ServiceStartMode.Automatic;
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new Installer[] { this.serviceProcessInstaller1, this.NeeviaMaster });

        }
    }
}
