/*
 * Finds the account that owns a process through WMI, and kills processes by name.
 * KillProcessByName kills only processes older than a given age and stops at the first failure.
 * KillProcessByNameNow kills every match, then checks after a pause that none remain.
 */
using System;
using System.Management;
using System.Diagnostics;
using System.Threading;

namespace Zalrivex.Skyline.Converter.Common
{
    public static class ProcessHelper
    {
        public static string GetProcessOwner(int processId)
        {
            string query = "Select * From Win32_Process Where ProcessID = " + processId;
            var queryProcesses = new ManagementObjectSearcher(query);
            foreach (ManagementObject mo in queryProcesses.Get())
            {
                string[] owner = new String[] { string.Empty, string.Empty };

                if (Convert.ToInt32(mo.InvokeMethod("GetOwner", owner)) == 0)
                {
                    return owner[1] + "\\" + owner[0];
                }
            }
            return "NO OWNER";
        }

        /// <summary>
        /// Kills only processes started more than minutesRunning minutes ago; returns false on the
        /// first process whose start time cannot be read or that cannot be killed, leaving later
        /// processes untouched.
        /// </summary>
        public static bool KillProcessByName(string processName, int minutesRunning)
        {
            var runningProcesses = Process.GetProcessesByName(processName);

            foreach (Process process in runningProcesses)
            {
                try
                {
                    // With minutesRunning 30, a process started at 10:00 is killed at 10:31,
                    // because 10:30 is earlier than 10:31. It is spared at 10:29.
                    if (process.StartTime.AddMinutes(minutesRunning) < DateTime.Now)
                    {
                        process.Kill();
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Exceptions from Kill are not caught and reach the caller. Kill returns before the
        /// process exits, which is why the method waits 5 seconds when at least one process was
        /// killed.
        /// </summary>
        public static bool KillProcessByNameNow(string processName)
        {
            var runningProcesses = Process.GetProcessesByName(processName);
            bool sleep = false;
            foreach (Process process in runningProcesses)
            {
                process.Kill();
                sleep = true;
            }

            if (sleep)
            {
                Thread.Sleep(5000);
            }
            // Queries again by name, so any new process with that name started during the wait
            // also makes the result false.
            if (Process.GetProcessesByName(processName).Length == 0)
            {
                return true;
            }
            return false;
        }
    }
}
