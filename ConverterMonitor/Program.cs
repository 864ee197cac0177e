/*
 * Entry point that hands the single monitor service instance to the Windows service host to run.
 */
using System.ServiceProcess;

namespace ConverterMonitor
{
    static class Program
    {
        static void Main()
        {
            var ServicesToRun = new ServiceBase[]
            {
                new SkylineConverterMonitor()
            };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
