/*
 * Hands one MasterService instance to the Windows service control manager; ServiceBase.Run blocks
 * until the service stops.
 */
using System.ServiceProcess;

namespace Zalrivex.Skyline.Converter.MasterService
{
    internal static class Program
    {
        private static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[]
                {
                    new MasterService()
                };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
