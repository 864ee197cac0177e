using System.ServiceProcess;

namespace Zalrivex.Skyline.Converter.NodeService
{
    internal static class Program
    {
        private static void Main()
        {
            // Runs the one NodeService under the service control manager; Main returns only when
            // the service stops.
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[]
                {
                    new NodeService()
                };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
