using Zalrivex.Skyline.Converter.Common;
using Zalrivex.Skyline.Converter.MasterService.Properties;
using Zalrivex.Skyline.Converter.SendGrid;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Timers;
using static Zalrivex.Skyline.Converter.Common.ConverterEnums;

namespace Zalrivex.Skyline.Converter.MasterService
{
    /// <summary>
    /// Windows service that polls each website's upload folder, assigns one file at a time to a
    /// free converter as a Job row, and e-mails staff when converters stall or none are available.
    /// </summary>
    internal class MasterService : ServiceBase
    {
        /// <summary>
        /// Mirrors the native SERVICE_STATUS layout passed to SetServiceStatus, so field order and
        /// types must not change.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ServiceStatus
        {
            public int dwServiceType;
            public ServiceState dwCurrentState;
            public int dwControlsAccepted;
            public int dwWin32ExitCode;
            public int dwServiceSpecificExitCode;
            public int dwCheckPoint;
            public int dwWaitHint;
        };

        /// <summary>
        /// Values match the native service state codes; renumbering them would report the wrong
        /// state to the service control manager.
        /// </summary>
        public enum ServiceState
        {
            SERVICE_STOPPED = 0x00000001,
            SERVICE_START_PENDING = 0x00000002,
            SERVICE_STOP_PENDING = 0x00000003,
            SERVICE_RUNNING = 0x00000004,
            SERVICE_CONTINUE_PENDING = 0x00000005,
            SERVICE_PAUSE_PENDING = 0x00000006,
            SERVICE_PAUSED = 0x00000007,
        }


        private readonly System.Timers.Timer _timer1 = new System.Timers.Timer();
        private string message = string.Empty;
        private static bool _debugMode = false;
        private System.Collections.Generic.List<SkylineWebsite> _skylineWebsites;
        private int _nodeTimeout;
        private BackgroundWorker bw = new BackgroundWorker();
        private EntitiesModel dbContext = new EntitiesModel();
        private static string[] _emailTo;
        private static bool _noAvailablePdfConverterMessageSent = false;
        private static string _instance;
        private static string _username;
        private static string _password;
        private static int websiteCount = 0;
        private static string _connectionString;

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool SetServiceStatus(IntPtr handle, ref ServiceStatus serviceStatus);

        public MasterService()
        {
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            _debugMode = ConfigHelper.GetBoolean("DebugMode") ?? false;

            ServiceStatus serviceStatus;

            // Read database connection details from config
            // if encrypted connection stings are available use them, 
            // else try and use unencrypted values
            _instance = Encryption.Decrypt(ConfigHelper.GetString("SQLinstanceEncrypted"));
            // An empty decrypt result falls back to the plain config value, so either the
            // encrypted or the plain key may be set.
            if (string.IsNullOrEmpty(_instance))
            {
                _instance = ConfigHelper.GetString("SQLinstance");
            }

            _username = Encryption.Decrypt(ConfigHelper.GetString("SQLusernameEncrypted"));
            if (string.IsNullOrEmpty(_username))
            {
                _username = ConfigHelper.GetString("SQLusername");
            }

            _password = Encryption.Decrypt(ConfigHelper.GetString("SQLpasswordEncrypted"));
            if (string.IsNullOrEmpty(_password))
            {
                _password = ConfigHelper.GetString("SQLpassword");
            }

            // If no database connection has been configured in the app.config do not start the service
            // and report the error to the user 
            if (string.IsNullOrEmpty(_instance))
            {
                // StopService ends the process with Environment.Exit, so nothing after this block
                // runs when no instance is configured.
                message = "Unable to start the PDF Converter. The database connection has not been set up";
                EventLogHelper.WriteEventLog(message, "Skyline PDF Scheduler", ErrLogType.Error);
                ErrorLog(message, "Skyline PDF Converter");
                StopService(message);
            }

            // Read the email addresses from config to send status email messages to 
            _emailTo = GetEmailList();

            // Read the time in seconds to wait for a response from the PDF Converter
            _nodeTimeout = Settings.Default.NodeTimeOut;

            // Add the timer event
            _timer1.Elapsed += new ElapsedEventHandler(Timer1Elapsed);

            // shorten the timer interval as the first read for connectivity to the database isnt made till the serive is fully started
            _timer1.Interval = 2000;

            // Set the service to a start pending state 
            serviceStatus = new ServiceStatus();
            // The wait hint of 60000 ms must cover the connection loop below, which can take about
            // 31 seconds plus the time of each connection attempt.
            serviceStatus.dwCurrentState = ServiceState.SERVICE_START_PENDING;
            serviceStatus.dwWaitHint = 60000;
            SetServiceStatus(ServiceHandle, ref serviceStatus);

            // Call our connect to sql server function using a background worker
            // so we can timeout if a connection cannot be made status     
            bw.DoWork += new DoWorkEventHandler(bw_ConnectToSql);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_ConnectToSQLCompleted);
            // Catalog is fixed to SkylineConverter; the credentials come from the values resolved
            // above.
            _connectionString = $"data source={_instance};initial catalog=SkylineConverter;persist security info=True;user id={_username};password={_password}";

            // Start the background worker off connecting to the database
            bw.RunWorkerAsync(_connectionString);
        }

        /// <summary>
        /// Retries the connection once a second and gives up after 31 failed attempts; the last
        /// error text, or empty on success, becomes the result.
        /// </summary>
        private void bw_ConnectToSql(object sender, DoWorkEventArgs e)
        {
            // This value is only kept if IsServerConnected never assigns the out parameter.
            string sqlError = "timeout";
            int counter = 0;

            // Uses the static connection string rather than the argument passed to RunWorkerAsync.
            while (!DatabaseHelper.IsServerConnected(_connectionString, out sqlError))
            {
                counter++;
                if (counter > 30)
                {
                    break;
                }
                Thread.Sleep(1000);
            }

            e.Result = sqlError;
        }

        private void bw_ConnectToSQLCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An empty result means connected; any text is treated as a failure and stops the
            // service.
            string sqlError = e.Result.ToString();
            if (!string.IsNullOrEmpty(sqlError))
            {
                string errorMessage = "Unable to connect to the SQL server: '" + _instance + "'. Error: " + sqlError;
                EventLogHelper.WriteEventLog(errorMessage, "Skyline PDF Scheduler", ErrLogType.Error);
                ErrorLog(errorMessage, "bw_ConnnectToSql");
                // Stop the service if any error occurs.
                StopService(errorMessage);
            }

            // We've started okay so set the service status to running
            ServiceStatus serviceStatus = new ServiceStatus();
            serviceStatus.dwCurrentState = ServiceState.SERVICE_RUNNING;
            SetServiceStatus(ServiceHandle, ref serviceStatus);

            // Our database is free lets check it 
            try
            {
                // Replaces the context built in the field initialiser so later queries use the
                // configured connection string.
                dbContext = new EntitiesModel(_connectionString);

                // Clear down the PDF Converter table start time
                string dbMessage = string.Empty;
                // Start times and jobs are cleared before the timer starts, so work left from a
                // previous run is dropped and never re-polled.
                if (!DatabaseHelper.ClearPdfConvertersStartTime(dbContext, out dbMessage))
                {
                    //error clearing the start time table
                    string errorMessage = "Error clearing the PDF Converter Start Times on the SQL server: '" + _instance + "'. Error: " + dbMessage;
                    EventLogHelper.WriteEventLog(errorMessage, "Skyline PDF Scheduler", ErrLogType.Error);
                    ErrorLog(errorMessage, "Skyline PDF Scheduler");
                    StopService(errorMessage);
                }

                // Clear down the Jobs table
                if (!DatabaseHelper.ClearJobsTable(dbContext, out dbMessage))
                {
                    //error clearing the Jobs table
                    string errorMessage = "Error clearing the Jobs Table on the SQL server: '" + _instance + "'. Error: " + dbMessage;
                    EventLogHelper.WriteEventLog(errorMessage, "Skyline PDF Scheduler", ErrLogType.Error);
                    ErrorLog(errorMessage, "Skyline PDF Scheduler");
                    StopService(errorMessage);
                }

                // Log that we've started to the debug file
                DebugLogStartup("*****************************************************");
                DebugLogStartup("PDF Scheduler started " + DateTime.Now);
                DebugLogStartup("*****************************************************");
                DebugLogStartup("");

                // start the timer
                _timer1.Start();
            }
            catch (Exception ex)
            {
                string errorMessage = "Error connecting to the SQL server: '" + _instance + "'. Error: " + ex.Message;
                EventLogHelper.WriteEventLog(errorMessage, "Skyline PDF Scheduler", ErrLogType.Error);
                ErrorLog(errorMessage, "Skyline PDF Scheduler");
                StopService(errorMessage);
            }
        }

        /// <summary>
        /// Sends a critical e-mail to the fixed support address only, stops the service and exits
        /// the process; it never returns to the caller.
        /// </summary>
        private void StopService(string message)
        {
            try
            {
                // only give out message to through main error reporting email, not global email as a lot will be from offline users
                if (!string.IsNullOrEmpty(message))
                {
                    // A failed send is swallowed so the stop still happens.
                    SendGridEmailHelper.SendEmail("support@helpdesk.example", "Skyline PDF Scheduler critical error on PC " + Environment.MachineName,
                        message, DateTime.Now);
                }
            }
            catch (Exception)
            {
                // Do nothing, is ok just cant send an email
            }

            ServiceController serviceController = new ServiceController("Skyline PDF Scheduler");
            serviceController.Stop();
            // Set the service to a stopped state 
            var serviceStatus = new ServiceStatus();
            serviceStatus.dwCurrentState = ServiceState.SERVICE_STOPPED;
            SetServiceStatus(ServiceHandle, ref serviceStatus);

            // Exits with code 0 even on error, so the failure is only visible in the event log,
            // debug file and e-mail.
            Environment.Exit(0);
        }

        protected override void OnStop()
        {

        }

        /// <summary>
        /// Each tick resets finished converters, clears stalled jobs, then scans every website
        /// folder; the timer is paused for the whole pass so ticks never overlap.
        /// </summary>
        private void Timer1Elapsed(object sender, EventArgs e)
        {
            // Stop the timer incase the checks take longer than the timer interval
            _timer1.Stop();

            try
            {
                // Check the Pdf converters are all okay
                CheckPdfConverters();

                // The website list is reloaded on every tick, so sites added to the database are
                // picked up without a restart.
                _skylineWebsites = DatabaseHelper.GetSkylineInstances(dbContext);

                websiteCount = _skylineWebsites.Count();

                // step through each website folder and look for files
                foreach (var skylineWebsite in _skylineWebsites)
                {
                    // check the website for new files to process
                    CheckUploadFolder(skylineWebsite);
                }
            }
            catch (Exception ex)
            {
                // The message already holds the exception, so the log line repeats it.
                message = "Unexpected Error: " + ex;

                EventLogHelper.WriteEventLog(message, "Skyline PDF Scheduler", ErrLogType.Error);
                ErrorLog(message + ex, "Timer1Elapsed");
            }

            // Start the timer again
            _timer1.Start();
        }

        /// <summary>
        /// Assigns files from one website's upload folder, oldest first, to the single free
        /// converter found on entry.
        /// </summary>
        private void CheckUploadFolder(SkylineWebsite instance)
        {
            PdfConverter freeNode = DatabaseHelper.GetFreeConverter(dbContext);
            // With no free converter the folder is not read at all.
            if (freeNode == default)
            {
                // all the available nodes are being used, return and dont take any more jobs till the required are free
                return;
            }

            try
            {
                var folder = new DirectoryInfo(instance.UploadFolder);

                // Ordering by last write time makes older uploads get converted first.
                var files = folder.GetFiles()
                            .OrderBy(f => f.LastWriteTime)
                            .ToList();

                foreach (FileInfo file in files)
                {
                    // Ignore any empty files, these may be placeholder files waiting to be populated 
                    if (file.Length == 0)
                    {
                        continue;
                    }

                    // the file we get back here will have the possible orginial filename appended to it so remove it for the sql storage
                    string filename = file.Name;
                    // The cast overflows for files of 2 GB or more.
                    int filesize = (int)file.Length;

                    try
                    {
                        // LastIndexOf returns -1 for a name with no dot, which makes Substring throw;
                        // the inner catch logs it and moves to the next file.
                        string extn = filename.Substring(filename.LastIndexOf("."));
                        // The name before the last dot must be a Guid; any other name throws and
                        // is logged and skipped on every tick.
                        Guid fileGuid = new Guid(filename.Substring(0, filename.LastIndexOf(".")));

                        // look for any Guid's that relate to currently running jobs and filter 
                        if (DatabaseHelper.IsJobAssigned(dbContext, fileGuid))
                        {
                            continue;
                        }

                        // Once the free converter has a job, every later file in the folder is
                        // skipped until the next tick.
                        if (DatabaseHelper.ConverterHasJob(freeNode.PdfConverterId, dbContext))
                        {
                            continue;
                        }

                        AssignJob(fileGuid, filename, extn, freeNode, instance.SkylineInstanceId, filesize);

                        // With more than one website only one file is taken per site per tick, so
                        // one folder cannot hold the converter.
                        if (websiteCount > 1)
                            break;
                    }
                    catch (Exception ex) // only catch processing errors not file access errors
                    {
                        ErrorLog("Error accessing the folder " + instance.UploadFolder + " - " + ex.Message, "CheckUploadFolder");
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog("Unable to access the folder " + instance.UploadFolder + " - " + ex.Message, "CheckUploadFolder");
            }
        }

        /// <summary>
        /// Writes a Ready job for the converter and marks the converter busy; the job is saved
        /// before the converter's status changes.
        /// </summary>
        private void AssignJob(Guid fileGuid,
                               string filename,
                               string exten,
                               PdfConverter node,
                               Guid skylineInstanceId,
                               int fileLength)
        {
            // Contruct our conversion job
            Job job = new Job();
            job.Guid = fileGuid;
            job.PdfConverterId = node.PdfConverterId;
            job.Filename = filename;
            job.FileSize = fileLength;
            job.FileExtn = exten;
            job.OriginalFilename = string.Empty;
            job.SkylineInstanceId = skylineInstanceId;


            // Set the initial status of our request for a Pdf conversion file
            Guid defaultStatus = dbContext.Status
                    .Where(s => s.Name == "Ready")
                    .Select(s => s.StatusId)
                    .FirstOrDefault();
            // If no status named Ready exists this is Guid.Empty.
            job.StatusId = defaultStatus;

            // Get the date and time we're assigning the job
            job.SubmittedDate = DateTime.Now;

            // Save the job to our jobs table
            DatabaseHelper.SaveObjectToDb(dbContext, job);

            // set the status of the node to busy
            DatabaseHelper.SetNodeToBusy(dbContext, node);
        }

        /// <summary>
        /// Failures here are logged only, so the folder scan in the same tick still runs.
        /// </summary>
        private void CheckPdfConverters()
        {
            try
            {
                // Reset any converters that may have been showing completed
                var completedConverters = DatabaseHelper.GetCompletedConverters(dbContext);
                foreach (PdfConverter node in completedConverters)
                {
                    var defaultStatus = dbContext.Status
                    .Where(s => s.Name == "Ready")
                    .Select(s => s.StatusId)
                    .FirstOrDefault();

                    // Completed converters are set back to Ready so GetFreeConverter can hand them
                    // the next job.
                    node.StatusId = defaultStatus;
                    DatabaseHelper.SaveObjectToDb(dbContext, node);
                }

                // Look for any Converters that are online, but not responding and have a job assigned
                var stalledJobs = DatabaseHelper.GetStalledJobs(dbContext, _nodeTimeout);
                if (stalledJobs != null)
                {
                    foreach (Job job in stalledJobs)
                    {
                        // The PDF Converter Node is online but not responding so send an email
                        SendEmail("Skyline has detected a system error", "" +
                            "Skyline has detected a system error. Customers will experience a delay in converting their documents to PDF. " +
                            "The Skyline PDF Converter Service on PC " + job.PdfConverter.Name + " has not responded for over 20 minutes. " +
                            "The Skyline PDF Converter service needs to be restarted. Please contact your IT department" + Environment.NewLine +
                            "Document submission date: " + job.SubmittedDate + Environment.NewLine +
                            "Document convertion Id: " + job.JobId);

                        ErrorLog("Skyline has detected a system error. Customers will experience a delay in converting their documents to PDF. The Skyline PDF Converter Service on PC " + job.PdfConverter.Name + " has not responded for over 20 minutes. The Skyline PDF Converter service needs to be restarted. Please contact your IT department", "CheckPdfConverters");
                        ErrorLog("Document submission date: " + job.SubmittedDate, "CheckPdfConverters");
                        ErrorLog("Document convertion Id: " + job.JobId, "CheckPdfConverters");

                        // remove the job
                        DatabaseHelper.DeleteJob(dbContext, job.JobId);
                    }
                }

                // Look for any Converter that are online and not busy or converting
                AvailablePdfConverters availableConverters = DatabaseHelper.IsAnyPdfConverterAvailable(dbContext);
                string machineName = Environment.MachineName;

                // A count of zero is reported as no converters configured.
                if (availableConverters.Count == 0)
                {
                    // The shared flag makes only one of these two alerts go out until a converter
                    // becomes available again.
                    if (!_noAvailablePdfConverterMessageSent)
                    {
                        _noAvailablePdfConverterMessageSent = true;
                        SendEmail("No Skyline PDF Converters configured", "The Skyline PDF Scheduler was started on " + machineName +
                            " but no PDF Converters have been configured in the database SkylineConverter in " + _instance);
                        ErrorLog("The Skyline PDF Scheduler was started on " + machineName +
                            " but no PDF Converters have been configured in the database SkylineConverter in " + _instance, "CheckPdfConverters");
                    }
                }
                else if (availableConverters.AllOffline)
                {
                    if (!_noAvailablePdfConverterMessageSent)
                    {
                        _noAvailablePdfConverterMessageSent = true;
                        SendEmail("Skyline has detected a critical system error", "" +
                            "Skyline has detected a critical system error. Documents uploaded by users on the website " + _instance +
                            @" will not be converted to PDF. To correct this fault all Skyline PDF Converter services will need to be restarted. Please contact your IT department" +
                            Environment.NewLine + Environment.NewLine + availableConverters.ErrorMessage);

                        ErrorLog("Skyline has detected a critical system error. Documents uploaded by users on the website " + _instance +
                            " will not be converted to PDF. To correct this fault all Skyline PDF Converter services will need to be restarted. Please contact your IT department", "CheckPdfConverters");
                        ErrorLog("Error message: " + availableConverters.ErrorMessage, "CheckPdfConverters");

                    }
                }
                else
                {
                    // There is at least one available PdfConveter so reset the email send status
                    _noAvailablePdfConverterMessageSent = false;

                }
            }
            catch (Exception ex)
            {
                // Just ignore this error 
                ErrorLog("Unexpected error: " + ex, "CheckPdfConverter");
            }
        }

        /// <summary>
        /// A null recipient list is only logged; each address gets its own message.
        /// </summary>
        private static void SendEmail(string subject, string message)
        {
            if (_emailTo == null)
            {
                ErrorLog("No email receipient specified", "SendEmail");
            }
            else
            {
                foreach (string emailAddress in _emailTo)
                {
                    SendGridEmailHelper.SendEmail(emailAddress, subject, message, DateTime.Now);
                }
            }
        }

        /// <summary>
        /// Returns null when EmailTo is missing or empty; otherwise the semicolon-split addresses,
        /// with empty entries kept if the list has extra separators.
        /// </summary>
        private static string[] GetEmailList()
        {
            // Load the email To addresses from the config
            string[] emailTo = null;
            string emailList = ConfigHelper.GetString("EmailTo");
            if (string.IsNullOrEmpty(emailList))
            {
                ErrorLog("No email receipient specified", "GetEmailList");
                return null;
            }

            try
            {
                // split our email addresses into an array
                emailTo = emailList.Split(';');
            }
            catch (Exception ex)
            {
                ErrorLog("Unexpected Error: " + ex.Message, "GetEmailList");
            }

            return emailTo;
        }

        /// <summary>
        /// Written whether or not debug mode is on, prefixed with "!!" and the calling function
        /// name.
        /// </summary>
        private static void ErrorLog(string errorMessage, string function)
        {
            errorMessage = "!! " + function + ": " + errorMessage;
            DebugHelper.LogMessage(errorMessage, "SchedulerService.txt");
        }

        private void DebugLog(string message)
        {
            if (_debugMode)
            {
                DebugHelper.LogMessage(message, "SchedulerService.txt");
            }
        }

        /// <summary>
        /// Writes to a separate file from ErrorLog and ignores debug mode.
        /// </summary>
        private void DebugLogStartup(string message)
        {
            DebugHelper.LogMessage(message, "ConverterMonitor.txt");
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

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ServiceName = "MasterService";
        }
    }
}
