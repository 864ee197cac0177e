/*
 * Starts, stops and restarts Windows services in the background, reports a service's state as
 * text, and empties a temp folder that sits beside a DEF_FOLDERS path. Each public service method
 * creates its own BackgroundWorker and returns at once. Its DoWork handler runs the
 * ServiceController calls and sets e.Result to the string "true" or "false", and the matching
 * completion handler logs that outcome. Callers get no return value or event for these operations,
 * so the result is visible only in the log. Every message goes through DebugLog or ErrorLog into
 * the shared "NeeviaHelper.txt" log.
 */
using System;
using System.Linq;
using System.ServiceProcess;
using System.ComponentModel;
using System.IO;

namespace Zalrivex.Skyline.Converter.Common
{
    public class NeeviaHelper
    {
        #region RestartService

        /// <summary>
        /// Returns before the restart has finished. The service name reaches _bwRestart_DoWork
        /// through e.Argument, which is why DoWork casts it back to string.
        /// </summary>
        public static void RestartService(string serviceName)
        {
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += _bwRestart_DoWork;
            bw.RunWorkerCompleted += _bwRestart_RunWorkerCompleted;
            bw.RunWorkerAsync(serviceName);
        }

        public static void StopService(string servicename)
        {
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += _bwStop_DoWork;
            bw.RunWorkerCompleted += _bwStop_RunWorkerCompleted;
            bw.RunWorkerAsync(servicename);
        }

        public static void StartService(string servicename)
        {
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += _bwStart_DoWork;
            bw.RunWorkerCompleted += _bwStart_RunWorkerCompleted;
            bw.RunWorkerAsync(servicename);
        }

        /// <summary>
        /// Compares against the exact string "true" that _bwStart_DoWork stores in e.Result. Any
        /// other value logs the failure line.
        /// </summary>
        private static void _bwStart_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result.ToString() == "true")
            {
                DebugLog("Service started");
            }
            else
            {
                DebugLog("!! Unable to start service");
            }
            // Writes a line holding only the timestamp and a tab. This marks the end of a start
            // sequence in the log.
            DebugLog("");
        }

        private static void _bwStart_DoWork(object sender, DoWorkEventArgs e)
        {
            string serviceName = (string)e.Argument;

            ServiceController controller = new ServiceController(serviceName);
            try
            {
                DebugLog("Starting service: " + serviceName);
                controller.Start();
                DebugLog("Waiting for service to start: " + serviceName);
                // WaitForStatus without a timeout blocks the worker thread until the service
                // reports Running. If it never does, e.Result is never set and the completion
                // handler never runs.
                controller.WaitForStatus(ServiceControllerStatus.Running);
                e.Result = "true";
            }
            catch (Exception ex)
            {
                ErrorLog("Error starting service " + serviceName + ": " + ex.Message, "_bwStart_DoWork");
                e.Result = "false";
            }
        }

        private static void _bwStop_DoWork(object sender, DoWorkEventArgs e)
        {
            string serviceName = (string)e.Argument;

            ServiceController controller = new ServiceController(serviceName);
            try
            {
                // A service that is already stopped skips Stop and still counts as success. A stop
                // request is therefore harmless to repeat.
                if (controller.Status != ServiceControllerStatus.Stopped)
                {
                    DebugLog("Stopping service: " + serviceName);
                    controller.Stop();
                    DebugLog("Waiting for service to stop: " + serviceName);
                    controller.WaitForStatus(ServiceControllerStatus.Stopped);

                    e.Result = "true";
                }
                else
                {
                    e.Result = "true";
                }
            }
            catch (Exception ex)
            {
                ErrorLog("Error stopping service " + serviceName + ": " + ex.Message, "_bwStop_DoWork");
                e.Result = "false";
            }
        }

        private static void _bwStop_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result.ToString() == "true")
            {
                DebugLog("Service stopped");
            }
            else
            {
                DebugLog("!! Unable to stop service");
            }
        }

        private static void _bwRestart_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result.ToString() == "true")
            {
                DebugLog("Service restarted");
            }
            else
            {
                DebugLog("!! Unable to restart service");
            }
        }

        private static void _bwRestart_DoWork(object sender, DoWorkEventArgs e)
        {
            string serviceName = (string)e.Argument;

            ServiceController controller = new ServiceController(serviceName);
            try
            {
                // Stops the service only if it is not already stopped, then always starts it.
                // Restart therefore also brings up a service that was down.
                if (controller.Status != ServiceControllerStatus.Stopped)
                {
                    DebugLog("Stopping service: " + serviceName);
                    controller.Stop();
                    DebugLog("Waiting for service to stop: " + serviceName);
                    controller.WaitForStatus(ServiceControllerStatus.Stopped);
                }

                DebugLog("Starting service: " + serviceName);
                controller.Start();
                DebugLog("Waiting for service to start: " + serviceName);
                controller.WaitForStatus(ServiceControllerStatus.Running);
                e.Result = "true";
            }
            catch (Exception ex)
            {
                ErrorLog("Error restarting service " + serviceName + ": " + ex.Message, "_bw_DoWork");
                e.Result = "false";
            }
        }

        #endregion

        #region GetServiceStatus

        /// <summary>
        /// Runs synchronously, unlike the service methods above. ContinuePending and PausePending
        /// both fall to "Status Changing".
        /// </summary>
        public static string GetServiceStatus(string serviceName)
        {
            try
            {
                ServiceController controller = new ServiceController(serviceName);
                switch (controller.Status)
                {
                    case ServiceControllerStatus.Running:
                        return "Running";
                    case ServiceControllerStatus.Stopped:
                        return "Stopped";
                    case ServiceControllerStatus.Paused:
                        return "Paused";
                    case ServiceControllerStatus.StopPending:
                        return "Stopping";
                    case ServiceControllerStatus.StartPending:
                        return "Starting";
                    default:
                        return "Status Changing";
                }
            }
            catch (Exception ex)
            {
                ErrorLog("Unexpected error: " + ex.Message, "GetServiceStatus");
                return "Service not found";
            }
        }

        #endregion

        #region ClearNeeviaFolders

        /// <summary>
        /// Cuts the path at the last "DEF_FOLDERS" and clears the "temp" folder under what precedes
        /// it. For example, "C:\X\DEF_FOLDERS\In" gives start "C:\X\" and temp "C:\X\temp". If the
        /// marker is absent, LastIndexOf returns -1 and Substring throws before any try block. That
        /// exception reaches the caller instead of producing false.
        /// </summary>
        public static bool ClearNeeviaFolders(string neeviaPath)
        {
            DebugLog("Clearing any document in: " + neeviaPath);
            var ndx = neeviaPath.LastIndexOf("DEF_FOLDERS");
            string startPath = neeviaPath.Substring(0, ndx);

            string tempPath = Path.Combine(startPath, "temp");

            // An existing root with no temp folder has nothing to clear, so the method returns
            // true. A missing root falls through: GetFiles then throws, the catch logs it, and the
            // method returns false.
            if (Directory.Exists(startPath) && !Directory.Exists(tempPath))
            {
                return true;
            } 

            try
            {
                DebugLog("Deleting Neevia temp files from: " + tempPath);
                // Deletes files in all nested folders first. Any file that cannot be deleted, a
                // read-only one included, ends the method with false before DeleteDirectory, which
                // would clear that flag, is reached.
                string[] tempFiles = Directory.GetFiles(tempPath, "*", SearchOption.AllDirectories);
                foreach (string file in tempFiles)
                {
                    DebugLog("Deleting file: " + file);
                    File.Delete(file);
                }
            }
            catch (Exception ex)
            {
                ErrorLog("ClearNeevaFolders error deleting files: " + ex.Message, "ClearNeevaFolders");
                return false;
            }

            DebugLog("Deleting empty directories from: " + tempPath);
            try
            {
                // Removes the temp folder itself as well as its subfolders. A later call then
                // takes the early return true.
                DeleteDirectory(tempPath, true);
            }
            catch (Exception ex)
            {
                ErrorLog("Unexpected error deleting folders: " + ex.Message, "ClearNeevaFolders");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Works depth first, so each subfolder is emptied and removed before
        /// Directory.Delete(path), which fails on a non-empty folder. With recursive false, any
        /// subfolder makes that final delete throw.
        /// </summary>
        private static void DeleteDirectory(string path, bool recursive)
        {
            if (recursive)
            {
                var subfolders = Directory.GetDirectories(path);
                foreach (var s in subfolders)
                {
                    DeleteDirectory(s, recursive);
                }
            }

            var files = Directory.GetFiles(path);
            foreach (var f in files)
            {
                FileAttributes attr = File.GetAttributes(f);
                if ((attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    // XOR clears only the ReadOnly bit, since the check above proved it is set.
                    // File.Delete would refuse a read-only file.
                    File.SetAttributes(f, attr ^ FileAttributes.ReadOnly);
                }
                File.Delete(f);
            }
            Directory.Delete(path);
        }

        #endregion

        #region private

        /// <summary>
        /// Adds the calling function's name and a "!!" marker, so error lines stand out among the
        /// DebugLog lines in the same file.
        /// </summary>
        private static void ErrorLog(string errorMessage, string function)
        {
            DebugHelper.LogMessage(DateTime.Now + "\t" + function + ": !! " + errorMessage, "NeeviaHelper.txt");
        }

        private static void DebugLog(string message)
        {
            DebugHelper.LogMessage(DateTime.Now + "\t" + message, "NeeviaHelper.txt");
        }

        #endregion
    }
}
