/*
 * Runs as a Windows service that watches upload folders for files a converter has not picked up in
 * time. OnStart reads connection settings and configuration and builds the timer. It then hands a
 * connection string to a background worker that retries the SQL connection. The worker's
 * completion handler checks the database and Status table, loads the website list and calls Start,
 * which scans once and starts the timer. Each tick re-scans every website's upload folder, deletes
 * stale empty files and sends throttled e-mail alerts for other stale ones, while any fatal setup
 * failure goes through StopService, which e-mails, stops the service and ends the process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Timers;
using Zalrivex.Skyline.Converter.Common;
using Zalrivex.Skyline.Converter.SendGrid;

namespace ConverterMonitor
{
    public class SkylineConverterMonitor : ServiceBase
    {
        /// <summary>
        /// The designer method creates an EventLog, which is then replaced here by one bound to a
        /// named source and log.
        /// </summary>
        public SkylineConverterMonitor()
        {
            InitializeComponent();

            eventLog1 = new EventLog();
            eventLog1.Source = "Skyline Monitor Service";
            eventLog1.Log = "Skyline Monitor Service";
        }

        /// <summary>
        /// Connection settings filled by GetConnectionSettings; only the emptiness of _instance is
        /// checked before startup continues.
        /// </summary>
        public static string _instance = null;
        private static bool _debugMode = false;
        private static string _username = null;
        private static string _password = null;
        private static string _siteName = null;
        private static string _url = null;
        /// <summary>
        /// Read once in OnStart and used by SendEmail for every alert.
        /// </summary>
        private static List<string> _emailTo;
        private static string _companyName;
        private static string _connectionString;

        /// <summary>
        /// _timerInterval is in milliseconds, derived from _converterMonitorInterval in minutes;
        /// _maxFileAge is in minutes and compared against the whole minutes of a file's age.
        /// </summary>
        private int _timerInterval;
        private int _converterMonitorInterval;
        private static bool _emailErrors = true;
        private int _maxFileAge;

        private int eventId = 1;

        /// <summary>
        /// Created with the default constructor so the field is never null; replaced with a context
        /// on the built connection string before Start reads from it.
        /// </summary>
        private static EntitiesModel dbContext = new EntitiesModel();

        /// <summary>
        /// Alert throttling state: DateTime.MinValue means no alert has been sent yet, and
        /// _sendAlert is raised for the first alert or once the last one is at least nine whole
        /// hours old.
        /// </summary>
        private bool _sendAlert;
        private DateTime _dateLastAlertSet = DateTime.MinValue;
        private bool _startingUp = true;
        /// <summary>
        /// Elapsed events of this timer arrive on thread-pool threads and call CheckUploadFolder.
        /// </summary>
        private System.Timers.Timer _timer;
        /// <summary>
        /// Loaded once in Start and re-scanned on every timer tick.
        /// </summary>
        private List<SkylineWebsite> _skylineWebsites;

        /// <summary>
        /// Runs the connection retries on a worker thread, so OnStart returns after queueing them
        /// rather than waiting through the retry loops.
        /// </summary>
        private BackgroundWorker bw = new BackgroundWorker();

        private IContainer components;
        private EventLog eventLog1;


        /// <summary>
        /// Values mirror the Win32 service state codes passed in ServiceStatus.dwCurrentState.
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

        /// <summary>
        /// Sequential layout matches the field order of the Win32 SERVICE_STATUS structure that
        /// SetServiceStatus reads.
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
        /// Reports the given status to the service control manager for this service's handle.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool SetServiceStatus(IntPtr handle, ref ServiceStatus serviceStatus);
        
        protected override void OnStart(string[] args)
        {
            var errMsg = string.Empty;

            // Update the service state to Start Pending.
            var serviceStatus = new ServiceStatus();
            serviceStatus.dwCurrentState = ServiceState.SERVICE_START_PENDING;
            // Asks the service control manager to allow up to 100,000 ms (100 seconds) before
            // treating the start as hung; the other status fields stay zero.
            serviceStatus.dwWaitHint = 100000;
            SetServiceStatus(ServiceHandle, ref serviceStatus);

            // Retries reading the settings once a second, up to 60 attempts (about a minute),
            // until instance, user name and password are all non-empty.
            var loops = 0;

            while (loops < 60)
            {
                if (GetConnectionSettings())
                {
                    break;
                }
                Thread.Sleep(1000);
                loops++;
            }

            // Only an empty instance aborts here; StopService ends the process, so nothing below
            // runs in that case.
            if (string.IsNullOrEmpty(_instance))
            {
                errMsg =
                    "Unable to start the Skyline Converter Monitor . The database connection has not been set up in the contiguration XML file";
                EventLogHelper.WriteEventLog(errMsg, "Skyline Converter Monitor ", ConverterEnums.ErrLogType.Error);
                ErrorLog(errMsg, "Skyline Converter Monitor ");
                StopService(errMsg);
            }

            _debugMode = ConfigHelper.GetBoolean("DebugMode") ?? false;

            // If the log file cannot be created only debug output is disabled; ErrorLog and
            // DebugLogStartup still call the logger.
            if (!DebugHelper.CreateLogFile("ConverterMonitor.txt"))
            {
                EventLogHelper.WriteEventLog("Unable to create the Logfile directory. Debugging is turned off",
                    "Skyline Converter Monitor ", ConverterEnums.ErrLogType.Error);
                _debugMode = false;
            }

            DebugLogStartup("");
            DebugLogStartup("");
            DebugLogStartup("");
            DebugLogStartup("=========================================================");
            DebugLogStartup("Skyline Converter Monitor started " + DateTime.Now);
            DebugLogStartup("=========================================================");
            DebugLogStartup("");

            _emailTo = GetEmailList();
            _companyName = ConfigHelper.GetString("CompanyName");

            // SendEmail recognises this placeholder and swaps in the machine name.
            if (string.IsNullOrEmpty(_companyName))
            {
                _companyName = "* Not Set *";
            }

            DebugLogStartup("Company name: " + _companyName);

            _emailErrors = ConfigHelper.GetBoolean("EmailErrors") ?? false;
            DebugLogStartup("Email Errors: " + _emailErrors);

            // Builds the timer but does not start it; Start does that once the database checks
            // pass.
            SetupTimerInterval();

            // Handlers are attached before RunWorkerAsync so the completion handler is in place
            // when the work finishes.
            bw.DoWork += bw_ConnectToSql;
            bw.RunWorkerCompleted += bw_ConnectToSQLCompleted;

            // The same string is reused to build the entity context in the completion handler.
            _connectionString = "data source=" + _instance + ";" + "initial catalog=SkylineConverter;" +
                                "persist security info=True;user id=" + _username + ";password=" + _password;

            bw.RunWorkerAsync(_connectionString);

            // Update the service state to Running.
            serviceStatus.dwCurrentState = ServiceState.SERVICE_RUNNING;
            SetServiceStatus(ServiceHandle, ref serviceStatus);
        }
        
        /// <summary>
        /// Each value prefers its decrypted encrypted key and falls back to the plain key when that
        /// yields empty; returns true only when all three end up non-empty, and the statics keep
        /// whatever was read either way.
        /// </summary>
        private bool GetConnectionSettings()
        {
            _instance = Encryption.Decrypt(ConfigHelper.GetString("SQLinstanceEncrypted"));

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

            if (string.IsNullOrEmpty(_instance) || string.IsNullOrEmpty(_username) || string.IsNullOrEmpty(_password))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Splits EmailTo on semicolons and keeps every piece, including empty ones from a trailing
        /// separator, e.g. "a;b;" gives "a", "b" and ""; two fixed support addresses are always
        /// appended.
        /// </summary>
        private List<string> GetEmailList()
        {
            var emailList = new List<string>();

            var emailTo = ConfigHelper.GetString("EmailTo");

            try
            {
                var separated = emailTo.Split(';');

                if (separated.Length > 0)
                {
                    foreach (var email in separated)
                    {
                        emailList.Add(email);
                    }
                }

                emailList.Add("support@monitor.example");
                emailList.Add("helpdesk@monitor.example");
            }
            catch (Exception ex)
            {
                // If EmailTo is missing, Split throws on null and the list holds only the two
                // fixed addresses.
                var frame = new StackTrace(ex, true).GetFrame(0);
                var line = frame.GetFileLineNumber();

                ErrorLog("Unexpected Error at line " + line + ": " + ex.Message, "GetEmailList");
                emailList.Add("support@monitor.example");
                emailList.Add("helpdesk@monitor.example");
            }

            return emailList;
        }

        /// <summary>
        /// Runs on the worker thread. Tries the connection up to 30 times, one second apart; if
        /// every try fails it polls up to 30 times for the database itself, stopping on
        /// DatabaseExists or Success, and hands the last result to the completion handler, so the
        /// worst case takes about a minute.
        /// </summary>
        private void bw_ConnectToSql(object sender, DoWorkEventArgs e)
        {
            var connectionString = e.Argument.ToString();
            var conn = new SqlConnection(connectionString);

            // Masks the password before logging.
            var maskedConnectionString = DebugHelper.MaskPassword(connectionString, _password);

            DebugLogStartup("Looking for database SkylineConverter using: '" + maskedConnectionString + "'");

            var loops = 0;

            var result = DbOperation.Error;
            var connEstablished = false;

            while (loops < 30)
            {
                connEstablished = DatabaseHelper.CheckDatabaseConnection(conn);

                if (connEstablished)
                {
                    DebugLogStartup("Connected to the database OK");
                    break;
                }

                Thread.Sleep(1000);
                DebugLog("Waiting for the database connection, retry: '" + loops);
                loops++;
            }

            if (!connEstablished)
            {
                loops = 0;

                while (loops < 30)
                {
                    result = DatabaseHelper.CheckDatabaseExists(conn, "SkylineConverter");

                    if (result == DbOperation.DatabaseExists || result == DbOperation.Success)
                    {
                        break;
                    }

                    Thread.Sleep(1000);
                    DebugLog("Looking for the database SkylineConverter, retry: '" + loops + "' Result = " + result);
                    loops++;
                }
            }
            else
            {
                // A working connection is taken as proof the database exists, so no separate
                // existence check runs.
                result = DbOperation.DatabaseExists;
            }

            e.Result = result;
        }

        /// <summary>
        /// Only DatabaseNotExists and Error stop the service here; any other result carries on to
        /// the Status table check.
        /// </summary>
        private void bw_ConnectToSQLCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var result = (DbOperation)e.Result;

            switch (result)
            {
                case DbOperation.DatabaseNotExists:
                {
                    ErrorLog("The database does not exist", "bw_ConnectToSQLCompleted");
                    StopService("The database does not exist");
                    return;
                }
                case DbOperation.Error:
                {
                    var msg = "Unable to connect to the SQL server instance: " + _instance;
                    ErrorLog(msg + "\n\n", "bw_ConnectToSQLCompleted");
                    StopService(msg);
                    return;
                }
            }

            DebugLogStartup("Database SkylineConverter found OK");

            DebugLog("Looking for the Status table in the database");
            // create the database context and check the status table is the current version
            dbContext = new EntitiesModel(_connectionString);

            if (DatabaseHelper.StatusTableExist(dbContext))
            {
                DebugLog("Found the Status table in the database. Checking its version");

                try
                {
                    // FirstOrDefault on a Guid column yields Guid.Empty when the table has no
                    // rows, which is the case treated as empty below.
                    var statusId = dbContext.Status.Select(s => s.StatusId).FirstOrDefault();

                    if (statusId == Guid.Empty)
                    {
                        var errorMsg = string.Empty;
                        // Asks the helper to populate the Status table; on failure the service
                        // stops.
                        if (!DatabaseHelper.CheckStatuses(dbContext, out errorMsg))
                        {
                            var errMsg = "Error adding the statuses to the Status table: " + errorMsg;
                            ErrorLog(errMsg, "bw_ConnectToSQLCompleted");
                            StopService(errMsg);
                        }

                        // we did not find any statuses in the table
                    }

                    DebugLog("The primary key in the Status table is a Guid. Table version OK");
                }
                catch (Exception ex)
                {
                    var errMsg = "Error trying to read the Status table: " + ex.Message;
                    ErrorLog(errMsg, "bw_ConnectToSQLCompleted");
                    StopService(errMsg);
                }
            }
            else
            {
                ErrorLog("Did not find the Status table in the database", "bw_ConnectToSQLCompleted");
                StopService("Did not find the Status table in the database");
            }

            DebugLog("Connected to SQL Instance: " + _instance);

            // Reached only when no StopService call fired above, since each one ends the process.
            Start();
        }

        /// <summary>
        /// Reads both settings in minutes, saving 30 to the configuration when either is absent.
        /// The monitor interval is kept within 1 to 60, with values below 1 reset to 30; e.g. 90
        /// becomes 60, giving 3,600,000 ms, while the default 30 gives 1,800,000 ms. The file age
        /// limit is not range-checked.
        /// </summary>
        private void SetupTimerInterval()
        {
            var configuredMinutes = ConfigHelper.GetInt("ConverterMonitorMinutes");

            if (configuredMinutes == null)
            {
                ConfigHelper.Save("ConverterMonitorMinutes", "30");
                _converterMonitorInterval = 30;
            }
            else
            {
                _converterMonitorInterval = configuredMinutes.Value;
            }

            configuredMinutes = ConfigHelper.GetInt("MaximumFileAge");
           
            if (configuredMinutes == null)
            {
                ConfigHelper.Save("MaximumFileAge", "30");
                _maxFileAge = 30;
            }
            else
            {
                _maxFileAge = configuredMinutes.Value;
            }

            if (_converterMonitorInterval < 1)
            {
                _converterMonitorInterval = 30;
            }

            // set max timeout at 1 hour
            if (_converterMonitorInterval > 60)
            {
                _converterMonitorInterval = 60;
            }

            DebugLogStartup("Converter Monitor Minutes = " + _converterMonitorInterval);

            // convert minutes to miliseconds
            _timerInterval = _converterMonitorInterval * 60 * 1000;

            DebugLogStartup("Timer Interval = " + _timerInterval + " milliseconds");
            DebugLogStartup("Maximum File Age = " + _maxFileAge);

            // With the default AutoReset, the Elapsed event repeats every interval once started.
            _timer = new System.Timers.Timer();
            _timer.Interval = _timerInterval;
            _timer.Elapsed += TimerTick;
        }

        /// <summary>
        /// Loads the websites to watch and stops the service if there are none, then runs one scan
        /// immediately so the first check does not wait a full interval before the timer starts.
        /// </summary>
        private void Start()
        {
            _skylineWebsites = DatabaseHelper.GetSkylineInstances(dbContext);

            if (!_skylineWebsites.Any())
            {
                ErrorLog(
                    "Unable to get any Skyline Instances from the SkylineConverter database. Skyline Converter Stopping",
                    "Continue");
                StopService(
                    "Unable to get any Skyline Instances from the SkylineConverter database. Skyline Converter Stopping");
            }

            DebugLogStartup("Found Skyline Instances in the SkylineConverter database. Checking the " +
                            "Upload Folder and starting the timer");

            CheckUploadFolder();

            _timer.Start();
        }

        /// <summary>
        /// E-mails the message to a fixed support address when it is non-empty, ignoring any send
        /// failure, then asks the service controller to stop and ends the process with exit code 0;
        /// it never returns to its caller.
        /// </summary>
        private void StopService(string message)
        {
            try
            {
                if (!string.IsNullOrEmpty(message))
                {
                    SendGridEmailHelper.SendEmail("support@monitor.example", 
                        "Skyline Converter Monitor critical error on PC " + Environment.MachineName, message, DateTime.Now);
                }
            }
            catch (Exception)
            {
            }
            var service = new ServiceController("Skyline Converter Monitor");
            service.Stop();
            Environment.Exit(0);
        }

        private void TimerTick(object sender, ElapsedEventArgs e)
        {
            CheckUploadFolder();
        }

        /// <summary>
        /// For each website, treats a file as stale when its age in whole minutes exceeds
        /// _maxFileAge. Stale empty files are deleted and, once gone, raise no alert; other stale
        /// files raise an alert subject to the throttle in _dateLastAlertSet. The outer catch ends
        /// the scan of any remaining websites for this pass.
        /// </summary>
        private void CheckUploadFolder()
        {
            try
            {
                foreach (var website in _skylineWebsites)
                {
                    var uploadFolder = website.UploadFolder;
                    // Shared statics read later by SendEmail, so each alert names the website
                    // being scanned when it fires.
                    _siteName = website.Name;
                    _url = website.URL;

                    if (!Directory.Exists(uploadFolder))
                    {
                        ErrorLog("Unable to find directory: " + uploadFolder, "OnTimer");
                        continue;
                    }

                    // Top level only, so subfolders are not examined; the "*.*" pattern lists
                    // every file.
                    var files = Directory.GetFiles(uploadFolder, "*.*", SearchOption.TopDirectoryOnly);

                    if (!files.Any())
                    {
                        DebugLog("No files found in Upload Folder: " + uploadFolder);
                        continue;
                    }

                    foreach (var file in files)
                    {
                        // Per-file handling keeps one unreadable file from stopping the rest of
                        // the folder.
                        try
                        {
                            var creationTime = File.GetCreationTime(file);
                            var diff = DateTime.Now - creationTime;
                            var days = diff.Days;
                            var hours = diff.Hours;
                            var minutes = diff.Minutes;

                            // Age uses whole days, hours and minutes with seconds dropped; e.g. 1
                            // day 2 h 5 min 40 s gives 1440 + 120 + 5 = 1565 minutes. Against a
                            // limit of 30, a file must be at least 31 whole minutes old.
                            var totalMins = days * (60 * 24) + (hours * 60) + minutes;

                            if (totalMins > _maxFileAge)
                            {
                                DebugLog(@"Found a file older than " + _maxFileAge + " minutes. File Age = " +
                                         totalMins + " minutes");
                                DebugLog("Filename = " + file);
                                var info = new FileInfo(file);
                                var length = info.Length;

                                DebugLog("File size: " + length);

                                if (length == 0)
                                {
                                    ErrorLog(
                                        "Found a 0 byte file in the Upload directory after the timeout. Attempting to delete it. File name: " +
                                        file, "CheckUploadFolder");

                                    try
                                    {
                                        File.Delete(file);
                                    }
                                    catch (Exception ex)
                                    {
                                        ErrorLog("Unexpected Error trying to delete 0 byte file. " + ex,
                                            "CheckUploadFolder");
                                    }

                                    // If the delete failed, the file is still present and falls
                                    // through to the stall alert below.
                                    if (!File.Exists(file))
                                    {
                                        DebugLog("Problem fixed. 0 byte file deleted OK");
                                        continue;
                                    }
                                }

                                // The first stale file found since startup always triggers an
                                // alert.
                                if (_dateLastAlertSet == DateTime.MinValue)
                                {
                                    _dateLastAlertSet = DateTime.Now;
                                    _sendAlert = true;
                                }

                                var diffCurrent = DateTime.Now - _dateLastAlertSet;
                                days = diffCurrent.Days;
                                hours = diffCurrent.Hours;
                                // Only whole days and hours count, so a new alert needs at least 9
                                // hours since the last; e.g. 8 h 59 min gives 8 and is suppressed.
                                if ((days * 24 + hours) > 8)
                                {
                                    _sendAlert = true;
                                }

                                if (_sendAlert)
                                {
                                    // Resetting the timestamp restarts the quiet period, so
                                    // further stale files in this and later passes raise no alert
                                    // until it lapses.
                                    _dateLastAlertSet = DateTime.Now;
                                    var message = "The PDF converter appears to have stalled on PC " +
                                                  Environment.MachineName +
                                                  " . A file on the website " + _siteName + " at the URL " + _url +
                                                  " has been in the upload directory " + uploadFolder + " for " +
                                                  totalMins + " minutes, longer than the threshold timeout of " +
                                                  _maxFileAge + " minutes";

                                    ErrorLog(message, "CheckUploadFolder");
                                    SendEmail("PDF Converter stalled", message);
                                    _sendAlert = false;
                                }
                            }
                            else
                            {
                                DebugLog("Found file " + file + " in the Upload Directory. Timestamp: " +
                                         creationTime);
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorLog("Unable to get the creation time for file " + file + " Error message: " +
                                     ex.Message, "CheckUploadFolder");
                        }
                    }

                    _startingUp = false;
                }
            }
            catch (Exception ex)
            {
                ErrorLog("Unexpected error: " + ex.Message, "CheckUploadFolder");
            }
        }


        /// <summary>
        /// Reports the Stopped state to the service control manager, with all other status fields
        /// zero.
        /// </summary>
        protected override void OnStop()
        {
            var serviceStatus = new ServiceStatus();
            serviceStatus.dwCurrentState = ServiceState.SERVICE_STOPPED;
            SetServiceStatus(ServiceHandle, ref serviceStatus);
        }

        /// <summary>
        /// The placeholder company name is replaced by the machine name on first use and stays
        /// replaced. The header uses HTML line breaks and names the website and URL last set by
        /// CheckUploadFolder, then the message goes to each address in _emailTo in turn.
        /// </summary>
        private void SendEmail(string subject, string message)
        {
            if (_companyName == "* Not Set *")
            {
                DebugLog("_companyName == * Not Set *. Using PC name " + Environment.MachineName);
                _companyName = Environment.MachineName;
            }

            message = "Skyline Converter Monitor at: " + _companyName + " on PC " +
                      Environment.MachineName + " ,at URL " + _url + " ,site name " + 
                      _siteName + "<br /><br />" + message;

            // A failure on one recipient is logged, and the addresses after it still get the alert.
            foreach (var emailTo in _emailTo)
            {
                try
                {
                    SendGridEmailHelper.SendEmail(emailTo, subject, message, DateTime.Now);
                }
                catch (Exception e)
                {
                    ErrorLog("SendMail: " + e.Message, "SendEmail");
                }
            }
        }

    
        /// <summary>
        /// Always written, prefixed with "!! " and the caller's name, whatever the debug setting.
        /// </summary>
        private void ErrorLog(string errorMessage, string function)
        {
            DebugHelper.LogMessage("!! " + function + ": " + errorMessage, "ConverterMonitor.txt");
        }

        /// <summary>
        /// Written only when debug mode is on.
        /// </summary>
        private void DebugLog(string message)
        {
            if (!_debugMode) return;

            DebugHelper.LogMessage(message, "ConverterMonitor.txt");
            return;
        }

        /// <summary>
        /// Always written, so startup details reach the log even with debug mode off.
        /// </summary>
        private void DebugLogStartup(string message)
        {
            DebugHelper.LogMessage(message, "ConverterMonitor.txt");
            return;
        }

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
            eventLog1 = new EventLog();
            ((ISupportInitialize) (eventLog1)).BeginInit();
            // 
            // TemplateService
            // 
            ServiceName = "Skyline Service Monitor";
            ((ISupportInitialize) (eventLog1)).EndInit();
        }

        #endregion
    }
}
