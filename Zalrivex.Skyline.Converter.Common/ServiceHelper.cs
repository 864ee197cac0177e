/*
 * Controls Windows services synchronously through ServiceController: each method builds its own
 * controller from the service name and blocks until the wanted status is reached or the timeout
 * ends. The methods share no state. RestartService splits one time budget between stopping and
 * starting. IsServiceRunning searches the machine's service list instead of opening the service by
 * name.
 */
using System;
using System.Linq;
using System.ServiceProcess;

namespace Zalrivex.Skyline.Converter.Common
{
    /// <summary>
    /// Synchronous service control; all failures, including timeouts, are swallowed, so callers
    /// must check the status themselves.
    /// </summary>
    public class ServiceHelper
    {
        public static void StartService(string serviceName, int timeoutMilliseconds)
        {
            ServiceController controller = new ServiceController(serviceName);
            try
            {
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);

                // If Start throws, for example because the service is already running, the wait is
                // skipped and the exception is swallowed.
                controller.Start();
                // When the timeout expires, WaitForStatus throws and the exception is swallowed,
                // so a normal return does not prove the service is Running.
                controller.WaitForStatus(ServiceControllerStatus.Running, timeout);
            }
            catch (Exception)
            {
            }
        }

        public static void StopService(string serviceName, int timeoutMilliseconds)
        {
            ServiceController controller = new ServiceController(serviceName);
            try
            {
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);

                // Unlike RestartService, the current status is not checked first, so stopping an
                // already stopped service throws here and the method quietly returns.
                controller.Stop();
                controller.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
            }
            catch
            {
            }
        }

        public static void RestartService(string serviceName, int timeoutMilliseconds)
        {
            ServiceController controller = new ServiceController(serviceName);
            try
            {
                // TickCount counts milliseconds, so the difference between two readings gives the
                // time spent stopping.
                int millisec1 = Environment.TickCount;
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);

                if (controller.Status != ServiceControllerStatus.Stopped)
                {
                    controller.Stop();
                    controller.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                }

                // count the rest of the timeout
                int millisec2 = Environment.TickCount;
                // Start gets only the part of the budget that Stop left, e.g. 30000 ms total minus
                // 12000 ms spent stopping leaves 18000 ms.
                timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds - (millisec2 - millisec1));

                controller.Start();
                controller.WaitForStatus(ServiceControllerStatus.Running, timeout);
            }
            catch
            {
            }
        }

        /// <summary>
        /// An empty machineName means the local machine; an unknown service returns false instead
        /// of throwing.
        /// </summary>
        public static bool IsServiceRunning(string machineName, string serviceName)
        {
            bool serviceStatus = false;

            if (string.IsNullOrEmpty(serviceName))
                throw new ArgumentException("Param cannot be null or empty!", "serviceName");

            // The == comparison is exact and case-sensitive on ServiceName, so a display name or a
            // different casing finds no match.
            var allServices =
                ServiceController.GetServices(string.IsNullOrEmpty(machineName) ? Environment.MachineName : machineName)
                    .Where(controller => controller.ServiceName == serviceName)
                    .ToList();

            if (allServices.Count == 0)
            {
                return false;
            }

            // Only the first match is checked, and StartPending or Paused count as not running.
            if (allServices[0].Status == ServiceControllerStatus.Running)
                serviceStatus = true;


            return serviceStatus;
        }
    }
}
