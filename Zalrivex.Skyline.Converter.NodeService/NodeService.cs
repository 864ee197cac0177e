/*
 * Runs as a Windows service on one converter PC. At start it loads the SQL settings, checks the
 * SkylineConverter database on a BackgroundWorker, loads this machine's converter row, clears its
 * working folders and starts two timers. The job timer takes a job from the database and moves the
 * upload into the local folder. It then converts the file to PDF with Neevia (PDFs and ZIPs pass
 * through), renders thumbnails and optional ink coverage, copies the results to the site's
 * documents folder and reports each stage to the site's web service. The watchdog timer resets the
 * converter when a job overruns or the database marks it offline. Static fields carry the current
 * job, site and converter row between these paths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Xml.Linq;
using Zalrivex.Skyline.Converter.Common;
using Zalrivex.Skyline.Converter.NodeService.Classes;
using Zalrivex.Skyline.Converter.NodeService.WebService;
using Zalrivex.Skyline.Converter.SendGrid;
using Microsoft.Win32;
using Neevia;

namespace Zalrivex.Skyline.Converter.NodeService
{
    /// <summary>
    /// OnStart is the only ServiceBase override here besides Dispose, so stopping from inside the
    /// class goes through StopService or a direct Environment.Exit.
    /// </summary>
    internal class NodeService : ServiceBase
    {
        public NodeService()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Calls into the Windows service API so OnStart, Continue and StopService can report
        /// start-pending, running and stopped states against ServiceHandle themselves.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool SetServiceStatus(IntPtr handle, ref ServiceStatus serviceStatus);

        /// <summary>
        /// Starts true and is replaced from the DebugMode setting in OnStart; it only gates
        /// DebugLog, while ErrorLog writes to the log file regardless.
        /// </summary>
        private static bool _debugMode = true;
        private static bool _pdfConverterServiceRunning = true;
        private static bool _emailErrors = true;
        /// <summary>
        /// Guid of the last document this process finished; HandleConversion skips a job whose Guid
        /// equals it, so the same document is not processed twice in a row. Guid.Empty means
        /// nothing has finished since start.
        /// </summary>
        private static Guid _lastDocumentId = Guid.Empty;
        /// <summary>
        /// Recipients split from the EmailTo setting; null when that setting is empty, in which
        /// case SendEmail's loop throws inside its own try and only a debug line results.
        /// </summary>
        private static string[] _emailTo;
        private static bool _shutdown = false;
        /// <summary>
        /// _job, _node and _skylineInstance are shared by the job timer, the watchdog, TakeOffline
        /// and ErrorLog. TimerTick replaces _job on every tick, so after an idle tick it may be
        /// null and the watchdog sees whatever the last tick left.
        /// </summary>
        private static Job _job = new Job();
        private static PdfConverter _node = new PdfConverter();
        private static SkylineInstance _skylineInstance = new SkylineInstance();
        private static string _pcName;
        private static int _convertingCount = 0;
        private static string _result = string.Empty;
        /// <summary>
        /// Built once in ConnectToDatabase; ErrorLog and TakeOffline treat null as the database not
        /// having been reached yet, and the watchdog and ErrorLog open their own contexts from it.
        /// </summary>
        private static string _connectionString;
        private static string _companyName;
        /// <summary>
        /// Held in minutes; Start raises a value below 15 to 15, and the same is done for
        /// _neeviaTimeout with a floor of 7.
        /// </summary>
        private static int _officeTimeout;
        private static string _dcStartServiceStatus;
        private static bool _dcStartServiceRunning;
        private static string _pdfConverterServiceStatus;
        public static string _instance;
        private static string _username;
        private static string _password;
        /// <summary>
        /// Both timers are replaced with new instances in bw_ConnectToSQLCompleted before handlers
        /// are attached, so these initial instances never fire anything.
        /// </summary>
        private System.Timers.Timer _timer = new System.Timers.Timer();
        private System.Timers.Timer _timerWatchdog = new System.Timers.Timer();
        /// <summary>
        /// Primary key of this PC's converter row, set in Continue from the row matched by machine
        /// name; every job, status and watchdog query is keyed on it.
        /// </summary>
        private static Guid _PdfConverterId;
        private BackgroundWorker bw = new BackgroundWorker();
        /// <summary>
        /// Web service proxy for the site that sent the current job; HandleConversion creates it
        /// per job, and the watchdog recovery and TakeOffline reuse whichever one was created last.
        /// </summary>
        private WebService.External _proxy;
        /// <summary>
        /// Counts 2-second watchdog ticks; when it passes 900 it resets and starts the
        /// stuck-process sweep, so the sweep runs about every 30 minutes (901 × 2 s ≈ 1800 s).
        /// </summary>
        private int _officeRestartCounter;
        private DateTime _startTime;
        /// <summary>
        /// Neevia IN and ERROR folders under the install PATH read from the registry, resolved in
        /// GetNeeviaPath.
        /// </summary>
        private string _neeviaInFolder;
        private string _neeviaErrorFolder;
        private static int _neeviaTimeout;
        private static BackgroundWorker _bwKillOffice;
        private List<SkylineWebsite> _skylineWebsites;
        /// <summary>
        /// Shared context for start-up and the job timer; bw_ConnectToSQLCompleted replaces it with
        /// one bound to the configured connection string before any job work begins.
        /// </summary>
        private static EntitiesModel dbContext = new EntitiesModel();
        /// <summary>
        /// Keeps the watchdog from logging the same job start time every 2 seconds; reset whenever
        /// no start time is stored.
        /// </summary>
        private static bool _StartTimeLogged = false;

        /// <summary>
        /// The numeric values match the Win32 service state codes that SetServiceStatus expects, so
        /// they must keep these numbers.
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
        /// Field order and types mirror the Win32 service status structure that SetServiceStatus
        /// marshals by position; reordering or retyping fields would corrupt the call. Only
        /// dwCurrentState and dwWaitHint are ever set here, the rest stay zero.
        /// </summary>
        public struct ServiceStatus
        {
            public int dwServiceType;
            public ServiceState dwCurrentState;
            public int dwControlsAccepted;
            public int dwWin32ExitCode;
            public int dwServiceSpecificExitCode;
            public int dwCheckPoint;
            public int dwWaitHint;
        }

        public class JobDetails
        {
            public string Username;
            public string DocumentName;
            public Guid JobGuid;
            public int FileSize;
            public int StatusId;
            public int SkylineInstanceId;
            public DateTime SubmittedDate;
            public string SkylineUrl;
        }

        /// <summary>
        /// Reports start-pending with a 30 000 ms wait hint, resolves the SQL credentials, sets
        /// debug mode and the log file, then hands off to Start. Only the instance is mandatory; an
        /// empty username or password is carried into the connection string as it is.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            // Update the service state to start pending
            string fatalError = string.Empty;

            ServiceStatus serviceStatus = new ServiceStatus();
            serviceStatus.dwCurrentState = ServiceState.SERVICE_START_PENDING;
            serviceStatus.dwWaitHint = 30000;
            SetServiceStatus(ServiceHandle, ref serviceStatus);

            // Each credential is tried first from its encrypted setting; when the decrypted value
            // comes back null or empty, the plain setting of the same name is used instead.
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

            // An empty instance ends the process here through StopService, before the debug log is
            // configured.
            if (string.IsNullOrEmpty(_instance))
            {
                fatalError = "Unable to start the PDF Converter. The database connection has not been set up";
                EventLogHelper.WriteEventLog(fatalError, "Skyline PDF Converter", ConverterEnums.ErrLogType.Error);
                ErrorLog(fatalError, "Skyline PDF Converter");
                StopService(fatalError);
            }

            _debugMode = ConfigHelper.GetBoolean("DebugMode") ?? false;

            // If the log directory can't be created, debug output is switched off but start-up
            // continues; the failure goes to the Windows event log instead.
            if (!DebugHelper.CreateLogFile("ConverterService.txt"))
            {
                EventLogHelper.WriteEventLog("Unable to create the Logfile directory. Debugging is turned off", "Skyline PDF Converter", ConverterEnums.ErrLogType.Error);
                _debugMode = false;
            }

            // Start begins the database check on the BackgroundWorker and returns, so OnStart
            // returns while the connection check is still running.
            Start();
        }

        /// <summary>
        /// Emails the message when it is non-empty, writes it to the event log, asks the service
        /// controller to stop, reports stopped and calls Environment.Exit(0). Because of that exit,
        /// callers throughout the class treat a call as final and do not return afterwards; an
        /// exception from the controller would propagate to the caller instead. An email failure is
        /// swallowed so it can't block the shutdown.
        /// </summary>
        private void StopService(string message)
        {
            try
            {
                if (!string.IsNullOrEmpty(message))
                {
                    SendGridEmailHelper.SendEmail("support@printservice.example", "Skyline PDF Converter critical error on PC " + Environment.MachineName, message, DateTime.Now);
                }
            }
            catch (Exception)
            {
                // Unable to send email
            }

            EventLogHelper.WriteEventLog(message, "Skyline PDF Converter", ConverterEnums.ErrLogType.Error);
            ServiceController sc = new ServiceController("Skyline PDF Converter");
            sc.Stop();

            ServiceStatus serviceStatus = new ServiceStatus();
            serviceStatus.dwCurrentState = ServiceState.SERVICE_STOPPED;
            SetServiceStatus(ServiceHandle, ref serviceStatus);
            Environment.Exit(0);
        }

        /// <summary>
        /// Reads the mail, company and timeout settings, locates Neevia through the registry,
        /// records the machine name and starts the asynchronous database check. Any exception is
        /// logged and emailed and then TakeOffline runs; if it came before ConnectToDatabase built
        /// _connectionString, TakeOffline itself ends the process through StopService.
        /// </summary>
        private void Start()
        {
            // Write a line in the Debug log to show that the service has been successfully started
            DebugLog("");
            DebugLog("");
            DebugLog("");
            DebugLog("=========================================================");
            DebugLog("Skyline PDF Converter started " + DateTime.Now);
            DebugLog("=========================================================");
            DebugLog("");

            try
            {
                _emailTo = GetEmailList();

                _companyName = ConfigHelper.GetString("CompanyName");
                if (string.IsNullOrEmpty(_companyName))
                {
                    _companyName = "* Not Set *";
                }
                DebugLog("Company name: " + _companyName);

                // EmailErrors decides whether ErrorLog and the status paths send mail; an unset
                // value means no error emails.
                _emailErrors = ConfigHelper.GetBoolean("EmailErrors") ?? false;

                // Example: OfficeTimeout unset gives 15; a stored 10 is raised to 15 and the
                // raised value is written back to the configuration, so the next start reads 15
                // directly.
                _officeTimeout = ConfigHelper.GetInt("OfficeTimeout") ?? 15;

                if (_officeTimeout < 15)
                {
                    DebugLog("OfficeTimeout vas set to " + _officeTimeout + " minutes. Reset to 15 minutes");
                    _officeTimeout = 15;
                    ConfigHelper.Save("OfficeTimeout", "15");
                }

                // NeeviaTimeOut is in minutes; a stored 5 becomes 7 but, unlike OfficeTimeout, is
                // not saved back. CreatePdf multiplies it by 60 and the watchdog adds 10 minutes
                // to it.
                _neeviaTimeout = ConfigHelper.GetInt("NeeviaTimeOut") ?? 7;
                DebugLog("Neevia Timout = " + _neeviaTimeout);
                if (_neeviaTimeout < 7)
                {
                    _neeviaTimeout = 7;
                    DebugLog("Neevia Timeout set to default value 7 minutes");
                }

                // Get the location that the Neevia Document Converter has been installed
                DebugLog("Looking for Neevia Path in the registry");
                // GetNeeviaPath calls StopService on every failure, so reaching the next line
                // means both Neevia folders exist.
                GetNeeviaPath();

                // Get the machine's name
                _pcName = System.Environment.MachineName;
                DebugLog("PC Name: " + _pcName);

                // Create a thread for connecting to the database
                bw.DoWork += bw_ConnectToSql;
                bw.RunWorkerCompleted += bw_ConnectToSQLCompleted;
                ConnectToDatabase();
            }
            catch (Exception ex)
            {
                // GetFrame(0) is the frame where the exception was thrown; its file line number is
                // only non-zero when debug symbols are deployed with the service.
                int eLine = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();

                ErrorLog("Unexpected Error at line " + eLine + ": " + ex.Message, "Start");
                ErrorLog("Unable to start the PDF Converter service on PC name " + _pcName, "Start()");
                SendEmail("PDF Converter Status Error", "Unable to start the PDF Converter service on PC name " + _pcName + Environment.NewLine + ex.Message);
                TakeOffline();
            }
        }

        /// <summary>
        /// Builds a SQL-authentication connection string for the fixed SkylineConverter catalog and
        /// passes it to the worker as its argument. Example: instance SRV\SQL and user svc give
        /// "data source=SRV\SQL;initial catalog=SkylineConverter;persist security info=True;user
        /// id=svc;password=...".
        /// </summary>
        private void ConnectToDatabase()
        {
            _connectionString = "data source=" + _instance + ";initial catalog=SkylineConverter;persist security info=True;user id=" + _username + ";password=" + _password;
            
            DebugLog("Trying to connect to the database  " + _instance);
            bw.RunWorkerAsync(_connectionString);
        }

        /// <summary>
        /// Runs on the worker thread: checks that the SkylineConverter database exists and returns
        /// the DbOperation result through e.Result. The password is masked before the connection
        /// string reaches the debug log. An exception here is not caught, so it surfaces as e.Error
        /// in the completed handler, where reading e.Result rethrows it.
        /// </summary>
        void bw_ConnectToSql(object sender, DoWorkEventArgs e)
        {
            string connectionString = e.Argument.ToString();
            SqlConnection conn = new SqlConnection(connectionString);
            string strippedConnection = DebugHelper.MaskPassword(connectionString, _password);
            DebugLog("Looking for database SkylineConverter using: '" + strippedConnection + "'");
            DbOperation result = DatabaseHelper.CheckDatabaseExists(conn, "SkylineConverter");
            e.Result = result;
        }

        /// <summary>
        /// Runs when the database check finishes. Error and DatabaseNotExists stop the service; any
        /// other result checks the Status table, rebinds dbContext to the configured server,
        /// configures both timers and calls Continue. Each StopService call exits the process, so
        /// the steps after such a call are not reached.
        /// </summary>
        void bw_ConnectToSQLCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string message;
            DbOperation result = (DbOperation)e.Result;
            switch (result)
            {
                case DbOperation.Error:
                    message = "Unable to connect to the SQL server instance: " + _instance;
                    ErrorLog(message + "\n\n", "bw_ConnectToSQLCompleted");
                    StopService(message);
                    break;
                case DbOperation.DatabaseNotExists:
                    ErrorLog("The database does not exist", "bw_ConnectToSQLCompleted");
                    StopService("The database does not exist");
                    break;
                default:
                    DebugLog("Database SkylineConverter found OK");
                    DebugLog("Looking for the Status table in the database");
                    // From here on the shared dbContext points at the configured server; before
                    // this it was built with EntitiesModel's parameterless constructor.
                    dbContext = new EntitiesModel(_connectionString);
                    if (DatabaseHelper.StatusTableExist(dbContext))
                    {
                        DebugLog("Found the Status table in the database. Checking its version");
                        // Check the key on the table is a Guid and not an int
                        try
                        {
                            // FirstOrDefault on an empty table yields Guid.Empty, which is the
                            // case that adds the statuses; any failure reading the column goes to
                            // the catch below and stops the service.
                            Guid statusId = dbContext.Status.Select(s => s.StatusId).FirstOrDefault();
                            if (statusId == Guid.Empty)
                            {
                                // Add the statuses that are needed by this program
                                string error = string.Empty;
                                if (!DatabaseHelper.CheckStatuses(dbContext, out error))
                                {
                                    message = "Error adding the statuses to the Status table: " + error;
                                    ErrorLog(message, "bw_ConnectToSQLCompleted");
                                    StopService(message);
                                }
                            }
                            DebugLog("The primary key in the Status table is a Guid. Table version OK");
                        }
                        catch (Exception ex)
                        {
                            message = "Error trying to read the Status table: " + ex.Message;
                            ErrorLog(message, "bw_ConnectToSQLCompleted");
                            StopService(message);
                        }
                    }
                    else
                    {
                        ErrorLog("Did not find the Status table in the database", "bw_ConnectToSQLCompleted");
                        StopService("Did not find the Status table in the database");
                    }

                    DebugLog("Connected to SQL Instance: " + _instance);
                    DebugLog("Setting up the timers");
                    _timer = new System.Timers.Timer();
                    _timer.Elapsed += TimerTick;
                    // TimerInterval is in seconds. Example: unset gives 2 and 2000 ms; 0 gives 0
                    // ms, below 1000, reset to 2000; 45 gives 45 000 ms, above 30 000, also reset
                    // to 2000 rather than capped at 30 000; 10 gives 10 000 ms and is kept.
                    _timer.Interval = (ConfigHelper.GetInt("TimerInterval") ?? 2) * 1000;
                    if (_timer.Interval < 1000) _timer.Interval = 2 * 1000;
                    if (_timer.Interval > 30000) _timer.Interval = 2 * 1000;
                    DebugLog("Timer interval in milliseconds: " + _timer.Interval);

                    // The watchdog period is fixed at 2 s; _officeRestartCounter's 900-tick
                    // threshold comes to 30 minutes only at this interval.
                    _timerWatchdog = new System.Timers.Timer();
                    _timerWatchdog.Elapsed += TimerWatchdog;
                    _timerWatchdog.Interval = 2 * 1000;

                    Continue();
                    break;
            }
        }

        /// <summary>
        /// Reports running, makes sure the statuses exist, loads this PC's converter row by machine
        /// name and prepares the local working folder before starting the timers. atStage records
        /// how far it got so the catch can name the failed step. Failures in temp-folder cleanup,
        /// Office shutdown and Neevia IN clearing are only logged or ignored; the other failures
        /// stop the service, so the timers start only after those checks pass.
        /// </summary>
        private void Continue()
        {
            // Set service to Running
            var serviceStatus = new ServiceStatus();
            serviceStatus.dwCurrentState = ServiceState.SERVICE_RUNNING;
            SetServiceStatus(ServiceHandle, ref serviceStatus);

            DebugLog("Connected to the database. Adding the statuses if not already present");
            int atStage = 1;
            string error = string.Empty;
            if (!DatabaseHelper.CheckStatuses(dbContext, out error))
            {
                string fatalError = "Error checking the Status values in the SkylineConverter database: " + error;
                ErrorLog(fatalError, "Continue");
                StopService(fatalError);
            }

            DebugLog("Looking for the PDF Converter settings for PC " + _pcName);
            atStage = 2;
            try
            {
                // GetNodeDetails matches on the machine name; a PC with no converter row falls to
                // the else branch and the service stops.
                _node = DatabaseHelper.GetNodeDetails(dbContext, _pcName);
                if (_node != null)
                {
                    DebugLog("This PC '" + _pcName + "' is already added to the Converters table");
                    _PdfConverterId = _node.PdfConverterId;
                    DebugLog("PDF Converter ID: " + _PdfConverterId);

                    // An empty Path falls back to the fixed default folder; a null Path makes
                    // CreateDirectory throw, and the catch below turns that into a stop.
                    if (_node.Path == string.Empty) _node.Path = @"C:\Skyline\ConverterIn";
                    if (!Directory.Exists(_node.Path))
                    {
                        try
                        {
                            Directory.CreateDirectory(_node.Path);
                        }
                        catch (Exception)
                        {
                            string fatalError = "Unable to create the directory " + _node.Path;
                            ErrorLog(fatalError, "Fatal Error");
                            StopService(fatalError);
                        }
                    }

                    // Test for access rights and cleanup the local Upload directory
                    // Test the local directory for permissions
                    atStage = 3;
                    // TestDir writes and then deletes test.txt in the folder, proving the write
                    // and delete rights that the conversion steps need; false keeps it from
                    // opening a message box.
                    if (!TestDir(_node.Path, false))
                    {
                        string fatalError = "Unable to start the PDF Converter because it does not have full access to " + _node.Path;
                        ErrorLog(fatalError, "Fatal Error");
                        StopService(fatalError);
                    }

                    atStage = 4;
                    // Removes files left in RadUploadTemp under the service account's application
                    // data; the try surrounds the whole loop, so the first file that can't be
                    // deleted ends cleanup and leaves later files in place.
                    string tempFolder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "RadUploadTemp");
                    if (Directory.Exists(tempFolder))
                    {
                        DebugLog("Cleaning up temp upload directory " + tempFolder);
                        DirectoryInfo dirTempUpload = new DirectoryInfo(tempFolder);
                        try
                        {
                            foreach (FileInfo file in dirTempUpload.GetFiles())
                            {
                                file.Delete();
                            }
                        }
                        catch (Exception)
                        {
                            ErrorLog("Error trying to delete a file from " + tempFolder, "Continue");
                        }
                    }

                    atStage = 5;
                    DebugLog("Closing all copies of Office programs");
                    string officeError;
                    // Any of the listed Office processes still running at start-up are killed; a
                    // failure here is logged and start-up carries on.
                    if (!KillOfficeProgramsNow(out officeError))
                    {
                        ErrorLog("Unable to close all copies of Office programs: " + officeError, "Continue");
                    }

                    atStage = 6;


                    atStage = 7;
                    // _neeviaInFolder was verified by GetNeeviaPath; a false result from
                    // ClearFolder is ignored here, but an exception from it reaches the outer
                    // catch and stops the service.
                    if (Directory.Exists(_neeviaInFolder))
                    {
                        ClearFolder(_neeviaInFolder);
                    }

                    // The local folder has to be empty before the first job, since later steps
                    // look for fixed names such as <Guid>.pdf, 00001.jpg and InkCoverage.xml in
                    // it.
                    if (!ClearConversionFolder())
                    {
                        ErrorLog("Unable to clear the PDF Convertsion folder", "Continue");
                        StopService("Unable to clear the PDF Convertsion folder");
                    }

                    // The counter is incremented on the row loaded through dbContext and saved
                    // through that same context.
                    _node.ServiceStartCount++;
                    dbContext.SaveChanges();

                    // Send an email to the administrator to say that the Skyline PDF converter has been started
                    atStage = 8;
                    DebugLog("Skyline PDF converter service started " + DateTime.Now + " on PC '" + _pcName + "'");
                    if (_emailErrors) SendEmail("Skyline PDF converter started", "Skyline PDF converter service started " + DateTime.Now + " on PC '" + _pcName + "'");

                    atStage = 9;
                    // SetToReady calls DeleteAllJobs and then InitialiseConverter for this
                    // converter; only a false from InitialiseConverter stops the service.
                    if (!SetToReady())
                    {
                        ErrorLog("Unable to set the PDF Converter to Ready", "SetToReady");
                        StopService("Unable to set the PDF Converter to Ready");
                    }

                    atStage = 10;
                    // The watchdog starts before the job timer, so the first job already runs
                    // under timeout and offline supervision.
                    _timerWatchdog.Start();
                    _timer.Start();
                }
                else
                {
                    ErrorLog("This PC is not added to the Converters table. Shutting down", "Critical Error");
                    StopService("This PC is not added to the Converters table. Shutting down");
                }
            }
            catch (Exception ex)
            {
                // ex is concatenated whole, so the log gets the stack trace as well as the
                // message, while StopService's email carries only ex.Message.
                ErrorLog("Unexpected Error in section " + atStage + ": " + ex, "Critical Error()");
                ErrorLog("Unable to start the PDF Converter service on PC name " + _pcName, "Critical Error()");
                StopService("Unable to start the PDF Converter service on PC name " + _pcName + ". Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs every 2 seconds on a thread-pool thread. It starts the periodic stuck-Office sweep,
        /// then checks the job start time and the online flag through its own EntitiesModel, not
        /// the shared dbContext. A start time older than _neeviaTimeout + 10 minutes, or the
        /// converter being offline, leads to RestartConverterAndSetToError; an online converter
        /// with no overdue job just returns.
        /// </summary>
        private void TimerWatchdog(object sender, ElapsedEventArgs e)
        {
            _officeRestartCounter++;
            if (_officeRestartCounter > 900)
            {
                _officeRestartCounter = 0;
                DebugLog("*** Watchdog timer looking for stuck Office programs at " + DateTime.Now);
                // Don't await this - it will run in the background independently
                KillStuckOfficePrograms(_officeTimeout);
            }

            string error = string.Empty;
            using (var entitiesModel = new EntitiesModel(_connectionString))
            {
                DateTime? startTime = DatabaseHelper.GetConverterStartTime(entitiesModel, _PdfConverterId);
                if (startTime != null)
                {
                    // Example: with the default 7-minute Neevia timeout, a job started at 10:00 is
                    // treated as stuck after 10:17. CreatePdf's own polling limit is the 7 minutes
                    // alone, so this fires only when a job overruns that by a further 10 minutes.
                    DateTime endTime = ((DateTime)startTime).AddMinutes(_neeviaTimeout + 10);
                    if (!_StartTimeLogged)
                    {
                        DebugLog("*** Watchdog timer - Job start time: " + startTime + ". Timeout time: " + endTime);
                        _StartTimeLogged = true;
                    }

                    if (DateTime.Now > endTime)
                    {
                        error = "The PDF Converter has timed out at while converting document '" + _job.Filename + "'. The job started at " + startTime + " on PC '" + _pcName + "' at URL " + _skylineInstance.SkylineUrl + ". The timeout value was: " + endTime;
                        DebugLog("*** " + error);
                        ErrorLog(error, "TimerWatchdog");
                        DebugLog("*** Sending error email");
                        if (_emailErrors) SendEmail("PDF Converter timeout", error);
                        RestartConverterAndSetToError();
                        return;
                    }
                }
                else
                {
                    // No stored start time means no job is running, so the next start time found
                    // will be logged once again.
                    _StartTimeLogged = false;
                }

                // Online and not overdue: nothing to do. Leaving the using block without returning
                // means the database reports the converter offline.
                if (DatabaseHelper.IsConverterOnline(entitiesModel, _PdfConverterId))
                {
                    return;
                }
            }

            DebugLog("*** The Watchdog timer kicked in because the Converter was set offline.");
            // _job can be null after an idle TimerTick, which the null-conditional access allows
            // for.
            error = "The PDF Converter was taken offline while converting document '" + _job?.Filename + "' on PC '" + _pcName + "' at URL " + _skylineInstance.SkylineUrl;
            ErrorLog(error, "TimerWatchdog");
            if (_emailErrors) SendEmail("PDF Converter offline", error);
            DebugLog("*** Setting document to Error and restating the PDF Converter ");
            RestartConverterAndSetToError();
        }

        /// <summary>
        /// Recovery used by the watchdog: marks the document as error on the site, kills Office
        /// processes, deletes the job, restarts Neevia and reinitialises the converter.
        /// DeleteJobAndResetConverter kills the Office processes again, so they are killed twice on
        /// this path. Nothing here stops the job timer, so these steps run on the watchdog's thread
        /// while TimerTick may still be working on the same job.
        /// </summary>
        private void RestartConverterAndSetToError()
        {
            // The watchdog waits while the restart runs, so a restart that outlasts its 2-second
            // tick is not started a second time.
            _timerWatchdog.Stop();

            // Try to set the documentto Error. This will fail if the user was in the wrong site
            try
            {
                // _proxy is the one HandleConversion built for the latest job's site, and
                // GetPageCount gives 0 while no <Guid>.pdf exists yet. Any failure, including a
                // proxy that was never created, lands in the catch.
                _proxy.DocumentStatusChange(_job.Guid, 0, GetPageCount(), _job.FileExtn, "error");
            }
            catch (Exception)
            {
                ErrorLog("Unable to set the document to Error", "RestartConverterAndSetToError");
            }

            // Kill all instances of Office programs
            DebugLog("Killing all running instances of Office programs");
            string error;
            if (!KillOfficeProgramsNow(out error))
            {
                ErrorLog("!!! Unable to kill Office programs: " + error, "RestartConverterAndSetToError");
            }

            // Delete the job and reste the PDF Converter
            DebugLog("Deleting the job and resetting the PDF Converter");
            DeleteJobAndResetConverter();

            // Set the Converter Status to Ready
            DebugLog("Setting the PDF Converter status to Ready and putting it back online");
            SetToReady();
            _timerWatchdog.Start();
        }

        /// <summary>
        /// Kills every process named winword, powerpnt, excel, mspub and soffice.bin, in that
        /// order. The first exception ends the method with false and an error text, so names later
        /// in the list are not attempted; a process that exits between listing and Kill can raise
        /// such an exception. Returns true with an empty error when all five passes finish,
        /// including when none of them are running.
        /// </summary>
        private bool KillOfficeProgramsNow(out string error)
        {
            // Close all running Office programs
            try
            {
                Process[] processlistword = Process.GetProcessesByName("winword");
                foreach (Process process in processlistword)
                {
                    process.Kill();
                }
            }
            catch (Exception ex)
            {
                ErrorLog("Unable to kill Word: " + ex.Message, "KillOfficeProgramsNow");
                error = "Unable to kill Word: " + ex.Message;
                return false;
            }

            try
            {
                Process[] processlistPpnt = Process.GetProcessesByName("powerpnt");
                foreach (Process process in processlistPpnt)
                {
                    process.Kill();
                }
            }
            catch (Exception ex)
            {
                ErrorLog("Unable to kill PowerPoint: " + ex.Message, "KillOfficeProgramsNow");
                error = "Unable to kill PowerPoint: " + ex.Message;
                return false;
            }

            try
            {
                Process[] processlistExcel = Process.GetProcessesByName("excel");
                foreach (Process process in processlistExcel)
                {
                    process.Kill();
                }
            }
            catch (Exception ex)
            {
                ErrorLog("Unable to kill Excel: " + ex.Message, "KillOfficeProgramsNow");
                error = "Unable to kill Excel: " + ex.Message;
                return false;
            }

            try
            {
                Process[] processlistMSPub = Process.GetProcessesByName("mspub");
                foreach (Process process in processlistMSPub)
                {
                    process.Kill();
                }
            }
            catch (Exception ex)
            {
                ErrorLog("Unable to kill Publisher: " + ex.Message, "KillOfficeProgramsNow");
                error = "Unable to kill Publisher: " + ex.Message;
                return false;
            }

            try
            {
                Process[] processlistSoffice = Process.GetProcessesByName("soffice.bin");
                foreach (Process process in processlistSoffice)
                {
                    process.Kill();
                }
            }
            catch (Exception ex)
            {
                ErrorLog("Unable to kill OpenOffice: " + ex.Message, "KillOfficeProgramsNow");
                error = "Unable to kill OpenOffice: " + ex.Message;
                return false;
            }

            error = string.Empty;
            return true;
        }

        /// <summary>
        /// Hands the age-based kill to a new BackgroundWorker so the watchdog tick is not blocked;
        /// timeout travels as the worker argument and is logged as minutes. _bwKillOffice is
        /// replaced on each call, so backgroundWatcher_Elapsed only ever sees the latest worker.
        /// </summary>
        private void KillStuckOfficePrograms(int timeout)
        {
            System.Timers.Timer timerBackgroundWatcher = new System.Timers.Timer();
            timerBackgroundWatcher.Elapsed += backgroundWatcher_Elapsed;
            timerBackgroundWatcher.Interval = 1000 * 10;

            DebugLog("Looking for Office applications that have been running for more than " + timeout.ToString() + " minutes");
            _bwKillOffice = new BackgroundWorker();
            _bwKillOffice.DoWork += _bwKillOffice_DoWork;
            _bwKillOffice.RunWorkerCompleted += _bwKillOffice_RunWorkerCompleted;
            _bwKillOffice.RunWorkerAsync(timeout);
        }

        /// <summary>
        /// If the latest sweep worker is still busy when this fires, cancellation is requested on
        /// it.
        /// </summary>
        void backgroundWatcher_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (_bwKillOffice.IsBusy)
            {
                ErrorLog("KillStuckOfficePrograms has not responded for 10 minutes. Killing the process", "backgroundWatcher_Elapsed");
                _bwKillOffice.CancelAsync();
            }
        }

        /// <summary>
        /// Result is whatever DoWork assigned last, either the string set after a successful kill
        /// or an exception message; its string form is logged as an error unless it is empty.
        /// </summary>
        private void _bwKillOffice_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string result = e.Result.ToString();
            if (string.IsNullOrEmpty(result))
            {
                DebugLog("No errors trying to shut down stalled Office porgrams");
            }
            else ErrorLog("Error trying to shut down Office porgrams: " + result, "_bwKillOffice_RunWorkerCompleted");
        }

        /// <summary>
        /// Runs on the worker thread: converts the argument to an int timeout (keeping 15 if
        /// conversion fails) and asks ProcessHelper to kill each of the five process names by that
        /// age. Each name that reports true sets Result to an empty string; an exception skips the
        /// remaining names and stores its message as Result.
        /// </summary>
        void _bwKillOffice_DoWork(object sender, DoWorkEventArgs e)
        {
            int timeout = 15;
            e.Result = 0;
            try
            {
                timeout = Convert.ToInt32(e.Argument.ToString());
            }
            catch (Exception ex)
            {
                DebugLog("!! Unexpected error in KillStuckOfficePrograms: " + ex.Message);
            }

            try
            {
                if (ProcessHelper.KillProcessByName("winword", timeout)) e.Result = string.Empty;
                if (ProcessHelper.KillProcessByName("powerpnt", timeout)) e.Result = string.Empty;
                if (ProcessHelper.KillProcessByName("excel", timeout)) e.Result = string.Empty;
                if (ProcessHelper.KillProcessByName("mspub", timeout)) e.Result = string.Empty;
                if (ProcessHelper.KillProcessByName("soffice.bin", timeout)) e.Result = string.Empty;
            }
            catch (Exception ex)
            {
                DebugLog("!! Error trying to kill stucks Office programs: " + ex.Message);
                e.Result = ex.Message;
            }
        }

        /// <summary>
        /// Maps a status string to running or not: only "Service not found" and "Stopped" give
        /// false, so "Running" and every other string count as running. While stopping DCStart,
        /// such a string keeps the stop loop waiting; while starting it, the same string ends the
        /// start loop as if the service were up.
        /// </summary>
        private bool IsServiceRunning(string statusName)
        {
            switch (statusName)
            {
                case "Service not found":
                    return false;
                case "Stopped":
                    return false;
                case "Running":
                    return true;
            }

            return true;
        }

        /// <summary>
        /// Returns null when EmailTo is empty; otherwise splits on ';' without trimming or dropping
        /// blanks. Example: "A;B;" gives three entries, the last one empty, and SendEmail passes
        /// each entry on as it is.
        /// </summary>
        private string[] GetEmailList()
        {
            string[] emailTo = null;
            string emailList = ConfigHelper.GetString("EmailTo");

            if (string.IsNullOrEmpty(emailList)) return null;

            try
            {
                emailTo = emailList.Split(';');
            }
            catch (Exception ex)
            {
                int eLine = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                ErrorLog("Unexpected Error at line " + eLine + ": " + ex.Message, "GetEmailList");
            }

            return emailTo;
        }

        /// <summary>
        /// Reads the Neevia install PATH from HKLM\SOFTWARE\Neevia.Com\docConverterPro and builds
        /// DEF_FOLDERS\IN and DEF_FOLDERS\ERROR under it. Example: PATH D:\Neevia gives
        /// D:\Neevia\DEF_FOLDERS\IN. A missing key, a missing folder or a missing PATH value (whose
        /// null ToString throws into the catch) all stop the service. A 32-bit process reads this
        /// key through the registry's 32-bit view.
        /// </summary>
        private void GetNeeviaPath()
        {
            try
            {
                RegistryKey localMachine = Registry.LocalMachine;
                RegistryKey regKey = localMachine.OpenSubKey("SOFTWARE\\Neevia.Com\\docConverterPro");
                if (regKey != null)
                {
                    _neeviaInFolder = Path.Combine(regKey.GetValue("PATH").ToString(), "DEF_FOLDERS", "IN");
                    DebugLog("neevia IN Folder= " + _neeviaInFolder);
                    if (!Directory.Exists(_neeviaInFolder))
                    {
                        string fatalError = "Unable to find the Neevia In Folder: " + _neeviaInFolder;
                        ErrorLog(fatalError, "Fatal error: GetNeeviaPath");
                        StopService(fatalError);
                    }

                    _neeviaErrorFolder = Path.Combine(regKey.GetValue("PATH").ToString(), "DEF_FOLDERS", "ERROR");
                    if (!Directory.Exists(_neeviaErrorFolder))
                    {
                        string fatalError = "Unable to find the Neevia Error Folder: " + _neeviaErrorFolder;
                        ErrorLog(fatalError, "Fatal error: GetNeeviaPath");
                        StopService(fatalError);
                    }

                    DebugLog("neevia Error Folder= " + _neeviaErrorFolder);
                }
                else
                {
                    string fatalError = "The Neevia Document Converter needs to be installed before the PDF Converter is run";
                    ErrorLog(fatalError, "GetNeeviaPath");
                    StopService(fatalError);
                }
            }
            catch (Exception ex)
            {
                int eLine = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                string fatalError = "Unexpected Error at line " + eLine + ": " + ex.Message;
                ErrorLog(fatalError, "GetNeeviaPath");
                StopService(fatalError);
            }
        }

        /// <summary>
        /// Stops the DCStart service, clears the Neevia folders and the local conversion folder,
        /// then starts DCStart again, polling its status once a second on each transition. Returns
        /// false with an error text when DCStart is missing, the conversion folder can't be
        /// cleared, DCStart does not come back, or anything throws. A slow stop or uncleared Neevia
        /// folders are only logged. callingProcedure only labels the debug line.
        /// </summary>
        private bool RestartNeeviaService(string callingProcedure, out string error)
        {
            int atStage = 0;
            DebugLog("RestartNeeviaService called by " + callingProcedure);

            atStage = 1;
            try
            {
                _dcStartServiceStatus = Common.NeeviaHelper.GetServiceStatus("DCStart");
                if (_dcStartServiceStatus == "Service not found")
                {
                    ErrorLog("!!! Service DCStart not found", "RestartNeeviaService");
                    error = "Service DCStart not found";
                    return false;
                }

                atStage = 2;
                _dcStartServiceRunning = IsServiceRunning(_dcStartServiceStatus);
                int count = 0;
                if (_dcStartServiceRunning)
                {
                    atStage = 3;
                    DebugLog("Stopping service DCStart");
                    Common.NeeviaHelper.StopService("DCStart");

                    _dcStartServiceRunning = IsServiceRunning(_dcStartServiceStatus);
                    // Checks once a second and gives up after the 31st check (count > 30), about
                    // 31 seconds, then carries on with the restart even if DCStart still counts as
                    // running.
                    while (_dcStartServiceRunning)
                    {
                        Thread.Sleep(1000);
                        count++;
                        _dcStartServiceStatus = Common.NeeviaHelper.GetServiceStatus("DCStart");
                        _dcStartServiceRunning = IsServiceRunning(_dcStartServiceStatus);
                        if (count > 30)
                        {
                            break;
                        }

                        DebugLog(count + " Waiting for the service DCStart to stop...");
                    }

                    if (_dcStartServiceRunning)
                    {
                        ErrorLog("!!! Unable to stop Service DCStart after 30 seconds", "RestartNeeviaService");
                    }
                }

                int retryCount = 0;
                // ClearNeeviaFolders is called up to 11 times in this loop, with a one-second wait
                // after each failure; the check below is a twelfth attempt whose failure is only
                // logged.
                while (!Common.NeeviaHelper.ClearNeeviaFolders(_neeviaInFolder))
                {
                    retryCount++;
                    DebugLog("Attempting to clear the Neevia folders. Retry: " + retryCount);
                    Thread.Sleep(1000);
                    if (retryCount > 10)
                    {
                        break;
                    }
                }

                if (!Common.NeeviaHelper.ClearNeeviaFolders(_neeviaInFolder))
                {
                    ErrorLog("!!! Unable to clear Neevia folders", "RestartNeeviaService");
                }

                DebugLog("Clearing conversion folder");
                if (!ClearConversionFolder())
                {
                    ErrorLog("!!! Unable to clear the conversions folder", "RestartNeeviaService");
                    error = "Unable to clear the conversions folder";
                    return false;
                }

                DebugLog("Starting service DCStart");
                Common.NeeviaHelper.StartService("DCStart");

                _dcStartServiceStatus = Common.NeeviaHelper.GetServiceStatus("DCStart");
                _dcStartServiceRunning = IsServiceRunning(_dcStartServiceStatus);
                count = 0;
                // Waits up to 181 one-second checks (count > 180), about three minutes, for
                // DCStart to count as running before returning false.
                while (!_dcStartServiceRunning)
                {
                    Thread.Sleep(1000);
                    count++;
                    _dcStartServiceStatus = Common.NeeviaHelper.GetServiceStatus("DCStart");
                    _dcStartServiceRunning = IsServiceRunning(_dcStartServiceStatus);
                    if (count > 180)
                    {
                        break;
                    }

                    DebugLog(count + " Waiting for the service DCStart to start...");
                }

                if (!_dcStartServiceRunning)
                {
                    ErrorLog("!!! Unable to start Service DCStart after 3 minutes", "RestartNeeviaService");
                    error = "Unable to start Service DCStart after 3 minutes";
                    return false;
                }
            }
            catch (Exception ex)
            {
                ErrorLog("Unexpected Error in section " + atStage + ": " + ex.Message, "RestartNeeviaService");
                error = ex.Message;
                return false;
            }
            error = string.Empty;
            return true;
        }


        /// <summary>
        /// Deletes all job rows for this converter and then calls InitialiseConverter on it; a
        /// failed delete is only logged, and the return value is InitialiseConverter's result. Used
        /// at start-up, after watchdog recovery and when HandleConversion skips a job.
        /// </summary>
        private bool SetToReady()
        {
            DebugLog("SetToReady - Deleting all the jobs allocalted to this PDF Converter");
            bool result = DatabaseHelper.DeleteAllJobs(dbContext, _PdfConverterId);
            if (result)
            {
                DebugLog("All jobs deleted OK");
            }
            else
            {
                ErrorLog("Error deleting all jobs allocated to this PDF Converter ID: " + _PdfConverterId, "SetToComplete");
            }

            DebugLog("Setting the converter Ready, Online and not Busy. Clearing the Start Time and Service Start count");
            if (DatabaseHelper.InitialiseConverter(dbContext, _PdfConverterId))
            {
                DebugLog("PDF Converter ready");
                DebugLog("*");
                DebugLog("");
                return true;
            }

            ErrorLog("Unable to set the converter online", "SetToReady");
            return false;
        }

        /// <summary>
        /// Marks the converter complete, then polls ConverterSetToReady once a second; after 60
        /// failed polls it emails that the scheduler has not responded and stops waiting. Either
        /// way it then deletes this converter's jobs and calls InitialiseConverter. The polling
        /// blocks the job timer's thread, whose timer stays stopped for the whole tick.
        /// </summary>
        private void SetToComplete()
        {
            DebugLog("Setting the converter status to Complete, not busy, online and clearing Start Time");
            if (DatabaseHelper.SetConverterToComplete(_PdfConverterId, dbContext))
            {
                DebugLog("PDF Converter set to status Complete");
            }
            else
            {
                ErrorLog("!!! Unable to set the PDF Converter status to Complete", "SetToComplete");
            }

            int retryCount = 0;
            while (!DatabaseHelper.ConverterSetToReady(_PdfConverterId, dbContext))
            {
                retryCount++;
                DebugLog(retryCount + " Waiting for the PDF Scheduler to set the status to Ready");
                Thread.Sleep(1000);
                if (retryCount > 59)
                {
                    ErrorLog("The PDF Scheduler has not responded within 60 seconds", "SetToComplete");
                    SendEmail("Critical error on the Skyline website " + _skylineInstance.SkylineUrl,
                        "The PDF Scheduler Service has not reset the status of the PDF Converter on '" + _pcName + "' after 60 seconds. The PDF Scheduler service may have stopped. The Upload function will no longer work on the Skyline website " + _skylineInstance.SkylineUrl + " until this problem is cleared");
                    break;
                }
            }

            DebugLog("SetToComplete - Deleting all the jobs allocalted to this PDF Converter");
            bool result = DatabaseHelper.DeleteAllJobs(dbContext, _PdfConverterId);
            if (result)
            {
                DebugLog("All jobs deleted OK");
            }
            else
            {
                ErrorLog("Error deleting all jobs allocated to this PDF Converter ID: " + _PdfConverterId, "SetToComplete");
            }

            DatabaseHelper.InitialiseConverter(dbContext, _PdfConverterId);
        }

        /// <summary>
        /// Used when Start fails: marks the converter offline, deletes the current job and sets its
        /// document to error, clears the conversion folder and emails that the converter is
        /// offline. A null _connectionString stops the service at once, and a failed offline update
        /// exits the process without further cleanup. When it succeeds, this path leaves the
        /// process running without starting the timers.
        /// </summary>
        private void TakeOffline()
        {
            DebugLog("Taking the PDF Converter offline");
            if (_connectionString == null) StopService("_connectionString is null when taking the PDF Converter offline");
            if (DatabaseHelper.SetConverterOffline(dbContext, _PdfConverterId))
            {
                DebugLog("PDF Converter set offline");
            }
            else
            {
                // Stop the service if unable to connect to the Skyline database        
                ErrorLog("!! Unable to set the PDF Converter offline. Shutting down", "TakeOffine");
                Environment.Exit(0);
            }

            DebugLog("Setting the document status to Error");
            if (_job != null)
            {
                if (_job.Guid != Guid.Empty)
                {
                    DebugLog("Trying to remove my job ID " + _job.Guid);
                    // The job row is addressed by JobId and the site's document by Guid, the same
                    // split TimerTick and HandleConversion use.
                    if (!DatabaseHelper.DeleteJob(dbContext, _job.JobId))
                    {
                        ErrorLog("Unable to delete the job: " + _job.Guid, "TakeOffine");
                    }
                    else
                    {
                        DebugLog("Job Deleted OK. Setting the document status to Error");
                    }

                    _proxy.DocumentStatusChange(_job.Guid, 0, 0, _job.FileExtn, "error");
                }
            }

            DebugLog("Clearing the PDF Convertion folders");
            try
            {
                if (ClearConversionFolder())
                {
                    DebugLog("Conversion Folder cleared OK");
                }
                else
                {
                    ErrorLog("Unable to clear the Conversion Folder", "TakeOffine");
                }
            }
            catch (Exception ex)
            {
                string fatalError = ex.Message;
                ErrorLog("Unexpected Error Clearing the PDF Convertion folders: " + fatalError, "TakeOffine");
                StopService(fatalError);
            }

            DebugLog("!! Skyline PDF converter has been taken offline at " + DateTime.Now + "  on PC '" + _pcName + "'");
            SendEmail("Skyline PDF converter has been taken offline", "Skyline PDF converter has been taken offline at " + DateTime.Now + "  on PC '" + _pcName + "'");
        }

        /// <summary>
        /// Deletes the top-level files in _node.Path, creating the folder first if it is missing;
        /// subfolders such as Preview are left alone. Returns false when Path is null, when _node
        /// itself is null (the NullReferenceException from reading Path lands in the first catch),
        /// when creation fails, or at the first file that can't be deleted, leaving the remaining
        /// files in place.
        /// </summary>
        private bool ClearConversionFolder()
        {
            try
            {
                if (_node.Path == null)
                {
                    DebugLog("_node.Path == null");
                    return false;
                }
            }
            catch (Exception ex)
            {
                DebugLog("!! _node.Path is not set. Error message: " + ex.Message);
                return false;
            }

            try
            {
                if (!Directory.Exists(_node.Path))
                {
                    DebugLog("Directory not found: " + _node.Path);
                    DebugLog("Trying to create the directory " + _node.Path);
                    Directory.CreateDirectory(_node.Path);
                    if (!Directory.Exists(_node.Path))
                    {
                        ErrorLog("Error trying to create directory: " + _node.Path, "ClearConversionFolder");
                        return false;
                    }
                }

                DirectoryInfo directoryToCheck = new DirectoryInfo(_node.Path);
                if (directoryToCheck.GetFiles().Any())
                {
                    DebugLog("Attempting to delete documents in " + _node.Path);
                }

                foreach (FileInfo file in directoryToCheck.GetFiles())
                {
                    try
                    {
                        DebugLog("Deleting file: " + file.FullName);
                        File.Delete(file.FullName);
                    }
                    catch (Exception ex)
                    {
                        int eLine = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                        ErrorLog("Unexpected Error at line " + eLine + " deleting " + file.FullName + " from " + _node.Path + ": " + ex.Message, "ClearConversionFolder");
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                int eLine = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                ErrorLog("Unexpected Error at line " + eLine + ": " + ex.Message, "ClearConversionFolder");
                
            }

            return false;
        }

        /// <summary>
        /// Deletes every top-level file in folderPath and returns true, also when there are none;
        /// the first file that can't be deleted makes it return false with the rest left. GetFiles
        /// is not guarded, so a missing folder throws to the caller, and Continue checks
        /// Directory.Exists before calling it.
        /// </summary>
        private bool ClearFolder(string folderPath)
        {
            DebugLog("Looking for documents in the folder " + folderPath);
            bool filesFound = false;
            DirectoryInfo directoryToCheck = new DirectoryInfo(folderPath);
            if (directoryToCheck.GetFiles().Any())
            {
                DebugLog("Attempting to delete documents");
            }

            foreach (FileInfo file in directoryToCheck.GetFiles())
            {
                filesFound = true;
                try
                {
                    DebugLog("Deleting file: " + file.FullName);
                    File.Delete(file.FullName);
                }
                catch (Exception ex)
                {
                    int eLine = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                    ErrorLog("Unexpected Error at line " + eLine + " deleting " + file.FullName + " :" + ex.Message, "ClearFolder");    
                    return false;
                }
            }

            if (!filesFound) DebugLog("No files found in the folder " + folderPath);
            return true;
        }

        /// <summary>
        /// Handles at most one job per tick. Because the restart sits after the catch, polling
        /// resumes even when a stage throws, and a conversion that takes minutes holds back further
        /// polling instead of overlapping with itself. A job is taken only when GetJob returns a
        /// row with a non-empty JobId.
        /// </summary>
        private void TimerTick(object sender, EventArgs e)
        {
            // Don't start another job checking process until this one is complete
            _timer.Stop();

            int atStage = 0;
            try
            {
                // Go to the database and read what the next job to do is
                atStage = 1;
                // The result replaces _job for the whole class even when it is null, so the
                // watchdog and TakeOffline always see the latest poll.
                _job = DatabaseHelper.GetJob(dbContext, _PdfConverterId);

                atStage = 2;
                if (_job != null)
                {
                    if (_job.JobId != Guid.Empty)
                    {
                        DebugLog("Found JobID " + _job.JobId);
                        // The start time stored here is what TimerWatchdog measures its timeout
                        // against; if storing it fails, the job still runs but the watchdog has no
                        // start time to time it out by.
                        if (DatabaseHelper.SetConverterStartTime(dbContext, _PdfConverterId))
                        {
                            DateTime? startTime = DatabaseHelper.GetConverterStartTime(dbContext, _PdfConverterId);
                            if (startTime != null)
                            {
                                DebugLog("PDF Converter Start Time set to " + startTime);
                            }
                            else
                            {
                                ErrorLog("PDF Converter Start Time not set", "TimerTick");
                            }
                        }
                        else
                        {
                            DebugLog("! Unable to set PDF Converter " + _PdfConverterId + " Start Time");
                        }

                        atStage = 3;
                        // Every path and URL used for this job (upload, documents and errors
                        // folders, and the web service address) comes from this record.
                        _skylineInstance = DatabaseHelper.GetSkylineInstanceFromJob(dbContext, _job);
                        atStage = 4;

                        // Clear the Converter folders on the server
                        if (!ClearConversionFolder())
                        {
                            ErrorLog("Unable to clear the local PDF Converter folder", "TimerTick");
                        }

                        // Record the time for Quote formulae
                        atStage = 5;
                        _startTime = DateTime.Now;

                        // Process the Conversion to PDF
                        DebugLog("Calling the PDF Conversion");
                        atStage = 6;

                        // HandleConversion runs synchronously on this timer thread, so the tick
                        // ends only once the document has been reported and SetToComplete has
                        // returned.
                        HandleConversion();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog("Unexpected Error at stage " + atStage + ": " + ex.Message, "TimerTick");
            }

            // Reset the timer to look for the next job to process
            _timer.Start();
        }

        /// <summary>
        /// Takes one job from upload to report. It builds the site's web service proxy, confirms
        /// the job is still assigned here and is not the last finished document, and waits for the
        /// uploaded file. It then moves the file into the local folder, makes sure the document
        /// folder exists and dispatches on the extension. A URL without an http scheme stops the
        /// service; the two skip cases call SetToReady and report nothing; every other ending
        /// reports to the site and finishes with SetToComplete.
        /// </summary>
        private void HandleConversion()
        {
            // Create the URL to the Skyline site that sent the job
            DebugLog("HandleConversion - Getting the WebServices URL");
            string webServicesUrl = _skylineInstance.SkylineUrl;
            if (!webServicesUrl.StartsWith("http://") && !webServicesUrl.StartsWith("https://"))
            {
                ErrorLog("Skyline URL does not start with http:// or https://", "HandleConversion");
                StopService("Skyline URL does not start with http:// or https://");
            }

            webServicesUrl += "/External/External.asmx";
            DebugLog("HandleConversion - WebServices URL is " + webServicesUrl);

            // Connect the the Skyline website that called this function
            _proxy = new WebService.External();
            // The proxy is stored in the field, not a local, so the watchdog recovery and
            // TakeOffline can report through it for the current job.
            _proxy.Url = webServicesUrl;

            // Wait until the file has been completely copied to the server by Skyline
            try
                {
                // Exit if another instance of this job has completed
                Guid assignedConverterId = DatabaseHelper.GetAssignedPdfConverter(dbContext, _job.Guid);
                // Another converter now owns the job, so this one drops it without touching the
                // document status.
                if (assignedConverterId != _PdfConverterId)
                {
                    ErrorLog("The job ID: " + _job.Guid + " is no longer assigned to this PDF converter. Ignoring it", "HandleConversion");
                    SetToReady();
                    return;
                }

                // Guid.Empty means no document has finished since the service started, so the
                // first job is never treated as a repeat.
                if (_lastDocumentId != Guid.Empty)
                {
                    if (_job.Guid == _lastDocumentId)
                    {
                        DebugLog("The document ID " + _lastDocumentId + " has already been converted.");
                        SetToReady();
                        return;
                    }
                }

                // The upload may still be being written; IsFileReady is polled once a second and
                // the job fails after the 11th failed check (count > 10), about 11 seconds.
                string fileToConvert = Path.Combine(_skylineInstance.UploadFolder, _job.Filename);

                DebugLog("HandleConversion - Looking for file: '" + fileToConvert + "'");
                int count = 0;
                while (!IsFileReady(fileToConvert, count))
                {
                    count++;
                    Thread.Sleep(1000);
                    if (count > 10)
                    {
                        ErrorLog("Uploaded file was still not found after 10 seconds: " + fileToConvert, "HandleConversion");
                        ErrorLog("Setting the document status to Error", "HandleConversion");
                        _proxy.DocumentStatusChange(_job.Guid, 0, 0, _job.FileExtn, "error");
                        // Each failure exit reports "error" first and then deletes the job and
                        // resets, so the site's document is marked before the job row disappears.
                        DeleteJobAndResetConverter();
                        SetToComplete();

                        return;
                    }
                }

                DebugLog("HandleConversion - Found source file after " + count + " seconds : '" + fileToConvert + "'");

                string destFile = Path.Combine(_node.Path, _job.Filename);
                DebugLog("HandleConversion - Moving file '" + fileToConvert + "' to '" + destFile + "'");

                // File.Move throws if destFile already exists, and that exception reaches the
                // catch below like any other failure; TimerTick clears the folder before this
                // runs.
                File.Move(fileToConvert, destFile);

                // Waits up to 31 one-second checks for the moved file to show up locally before
                // failing the job.
                count = 0;
                while (!File.Exists(destFile))
                {
                    count++;
                    Thread.Sleep(1000);
                    if (count > 30)
                    {
                        ErrorLog("Unable to find destination file: " + destFile, "HandleConversion");
                        ErrorLog("Setting the document status to Error", "HandleConversion");
                        _proxy.DocumentStatusChange(_job.Guid, 0, 0, _job.FileExtn, "error");
                        DeleteJobAndResetConverter();
                        SetToComplete();

                        return;
                    }
                }

                DebugLog("HandleConversion - Found destination file after " + count + " seconds : '" + destFile + "'");
            }
            catch (Exception ex)
            {
                int eLine = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                ErrorLog("Unexpected Error at line " + eLine + ": " + ex.Message, "HandleConversion");
                ErrorLog("Setting the document status to Error", "HandleConversion");
                _proxy.DocumentStatusChange(_job.Guid, 0, 0, _job.FileExtn, "error");
                DeleteJobAndResetConverter();
                SetToComplete();
                return;
            }

            // Convert the document or image to PDF format and then create a PDF with just the 
            // first page and also thumbnail and preview images
            bool success = false;
            string newFolder = Path.Combine(_skylineInstance.DocumentsFolder, _job.Guid.ToString());
            DebugLog("HandleConversion - Creating document folder: " + newFolder);
            // CreateDocumentFolder makes <DocumentsFolder>\<Guid>, the destination that
            // CopyFilesToServer writes to.
            if (!CreateDocumentFolder())
            {
                ErrorLog("Unable to create document folder: " + newFolder, "HandleConversion");
                ErrorLog("Setting the document status to Error", "HandleConversion");
                _proxy.DocumentStatusChange(_job.Guid, 0, 0, _job.FileExtn, "error");
                DeleteJobAndResetConverter();
                SetToComplete();
            }
            else
            {
                DebugLog("HandleConversion - File extention: " + _job.FileExtn);
                // PDFs skip conversion but, like the default branch, are then looked for as
                // <Guid>.pdf in the node folder, so for this branch the uploaded Filename has to
                // carry that name; ZIPs are only copied and are looked for as <Guid>.zip.
                switch (_job.FileExtn.ToLower())
                {
                    case ".zip":
                        success = HandleZip();
                        break;

                    case ".pdf":
                        // Create thumbnails for the PDF
                        DebugLog("HandleConversion - PDF Converter set to create thumbnail of first page only");
                        success = HandlePdf();
                        break;

                    default:
                        // Everyting else we convert to PDF and then create the thumbnail
                        success = ConvertDocumentToPdf();
                        break;
                }

                if (success)
                {
                    // Set the status of the document to Converting Complete and copy the files
                    _proxy.DocumentStatusChange(_job.Guid, GetFileSize(), GetPageCount(), _job.FileExtn, "complete");
                    DebugLog("HandleConversion - PDF Convertion completed OK");
                }
                else
                {
                    // Set the status of the document to Error
                    _proxy.DocumentStatusChange(_job.Guid, 0, 0, _job.FileExtn, "error");
                    DebugLog("Error converting document " + _job.Filename + " to PDF on PC " + _pcName + " at URL " + _skylineInstance.SkylineUrl);

                    // Reset the service
                    ResetConverter();
                }

                DebugLog("HandleConversion - Clearing the PDF Conversion folder");
                if (ClearConversionFolder()) 
                { 
                    DebugLog("HandleConversion - PDF Conversion folder cleared OK"); 
                }
                else
                {
                    ErrorLog("Unable to clear the PDF Conversion folder", "HandleConversion");    
                }

                // Let the system know that the job has completed
                _lastDocumentId = _job.Guid;
                SetToComplete();
            }
        }

        /// <summary>
        /// Kills Office processes, restarts DCStart with its folder clearing and clears the local
        /// conversion folder, logging errors only. It does the same as DeleteJobAndResetConverter
        /// except that the job row is kept.
        /// </summary>
        private void ResetConverter()
        {
            // Reset the service
            DebugLog("ResetConverter - Killing Office instances");
            string error;
            if (!KillOfficeProgramsNow(out error))
            {
                ErrorLog("!!! Error trying to shut down Office program in function ResetConverter: " + error, "ResetConverter");
            }

            DebugLog("ResetConverter - Stopping service DCStart, clearing the Neevia folders and restarting DCStart");
            string neeviaError;
            if (!RestartNeeviaService("HandleConversion", out neeviaError))
            {
                ErrorLog("!!! Error resetting the Neevia Service: " + neeviaError, "ResetConverter");
            }

            DebugLog("ResetConverter - Clearing Convertsion folder");
            ClearConversionFolder();
        }

        /// <summary>
        /// Deletes the current job row by JobId first, then performs the same reset as
        /// ResetConverter. When this runs from the watchdog, the RestartNeeviaService log line
        /// still names HandleConversion as the caller.
        /// </summary>
        private void DeleteJobAndResetConverter()
        {
            if (_job != null) DatabaseHelper.DeleteJob(dbContext, _job.JobId);
            DebugLog("ResetConverter - Killing Office instances");
            string error;
            if (!KillOfficeProgramsNow(out error))
            {
                ErrorLog("!!! Error trying to shut down Office program in function ResetConverter: " + error, "ResetConverter");
            }

            DebugLog("ResetConverter - Stopping service DCStart, clearing the Neevia folders and restarting DCStart");
            string neeviaError;
            if (!RestartNeeviaService("HandleConversion", out neeviaError))
            {
                ErrorLog("!!! Error resetting the Neevia Service: " + neeviaError, "ResetConverter");
            }

            DebugLog("ResetConverter - Clearing Convertsion folder");
            ClearConversionFolder();
        }

        /// <summary>
        /// Returns the byte length of &lt;Guid&gt;.pdf or &lt;Guid&gt;.zip in the node folder,
        /// preferring the ZIP when both exist because it is checked second; 0 when neither exists
        /// or on any error. Convert.ToInt32 throws for files larger than int.MaxValue (2 147 483
        /// 647 bytes), and the catch turns that into 0.
        /// </summary>
        public int GetFileSize()
        {
            try
            {
                FileInfo fileInfo = null;
                if (File.Exists(Path.Combine(_node.Path, _job.Guid + ".pdf")))
                {
                    fileInfo = new System.IO.FileInfo(Path.Combine(_node.Path, _job.Guid + ".pdf"));
                }

                if (File.Exists(Path.Combine(_node.Path, _job.Guid + ".zip")))
                {
                    fileInfo = new System.IO.FileInfo(Path.Combine(_node.Path, _job.Guid + ".zip"));
                }

                if (fileInfo != null) return Convert.ToInt32(fileInfo.Length);
                DebugLog("! GetFileSize: Unable to get the file size of " + Path.Combine(_node.Path, _job.Guid.ToString()));
                return 0;
            }
            catch (Exception ex)
            {
                int eLine = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                ErrorLog("Unexpected Error at line " + eLine + ": " + ex.Message, "GetFileSize");
                return 0;
            }
        }

        /// <summary>
        /// A file counts as ready only when it exists, opens with FileShare.None (no other handle
        /// open on it) and has non-zero length. Example: while a copy still holds a handle the open
        /// fails and false is returned; a zero-byte file returns false even when unlocked. count
        /// only appears in the log lines.
        /// </summary>
        public bool IsFileReady(string sFilename, int count)
        {
            string file = sFilename.Trim();
            if (!File.Exists(file))
            {
                DebugLog(count + " Waiting for file: " + file);
                return false;
            }

            DebugLog(count + " Checking if the file is locked: " + file);
            // If we can't safely read any data from the file, return 'false'
            try
            {
                using (var inputStream = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    if (inputStream.Length > 0)
                    {
                        return true;
                    }

                    return false;
                }
            }
            catch (Exception)
            {
                DebugLog(count + " Error checking file: " + file);
                return false;
            }
        }

        /// <summary>
        /// Path for uploads that are already PDF: reports size and pages with the "thumbnails"
        /// status, sets the converter status, renders thumbnails and previews, then copies the
        /// results. Each step returns false on failure, so HandleConversion sets the document to
        /// error. CreateThumbnailAndPreviews repeats the "thumbnails" report and the status update
        /// itself.
        /// </summary>
        private bool HandlePdf()
        {
            int atStage = 0;
            int fileSize = GetFileSize();
            int totalPages = GetPageCount();

            // Set the status of the document to Converting Complete
            atStage = 1;
            try
            {
                _proxy.DocumentStatusChange(_job.Guid, fileSize, totalPages, _job.FileExtn, "thumbnails");
            }
            catch (Exception ex)
            {
                ErrorLog("Unexpected Error in section " + atStage + ": " + ex.Message, "HandlePdf");
                return false;
            }

            // Set the PDF Converter node status to Creating Thumbnails
            atStage = 2;
            try
            {
                _node.StatusId = Common.DatabaseHelper.GetStatusId("Creating Thumbnails", dbContext);
                DatabaseHelper.UpdatePdfConverterStatus(dbContext, _node);
            }
            catch (Exception ex)
            {
                ErrorLog("Unexpected Error in section " + atStage + ": " + ex.Message, "HandlePdf");
                return false;
            }

            // Create the thumbnail and preview images
            atStage = 3;
            try
            {
                if (!CreateThumbnailAndPreviews()) return false;

                // Copy the files to the node shared folder
                atStage = 4;
                return CopyFilesToServer();
            }
            catch (Exception ex)
            {
                ErrorLog("Unexpected Error in section " + atStage + ": " + ex.Message, "HandlePdf");
            }

            return false;
        }

        /// <summary>
        /// An existing &lt;DocumentsFolder&gt;\&lt;Guid&gt; is accepted as it is, so repeated calls
        /// are harmless; only a failed CreateDirectory gives false.
        /// </summary>
        private bool CreateDocumentFolder()
        {
            if (!Directory.Exists(Path.Combine(_skylineInstance.DocumentsFolder, _job.Guid.ToString())))
            {
                try
                {
                    Directory.CreateDirectory(Path.Combine(_skylineInstance.DocumentsFolder, _job.Guid.ToString()));
                }
                catch (Exception ex)
                {
                    int eLine = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                    ErrorLog("Unexpected Error at line " + eLine + ": " + ex.Message, "CreateDocumentFolder");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// ZIP uploads are not converted; the document folder is made sure of again, and
        /// CopyFilesToServer copies &lt;Guid&gt;.zip because it falls back to the ZIP when no PDF
        /// is present.
        /// </summary>
        private bool HandleZip()
        {
            try
            {
                if (!CreateDocumentFolder())
                {
                    DebugLog("!! Error in HandleZip. Unable to create document folder");
                    return false;
                }

                return CopyFilesToServer();
            }
            catch (Exception ex)
            {
                int eLine = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                ErrorLog("Unexpected Error at line " + eLine + ": " + ex.Message, "HandleZip");
                return false;
            }
        }

        /// <summary>
        /// Only delegates to CreateThumbnailAndPreviews.
        /// </summary>
        private bool CreateSinglePagePdf()
        {
            return CreateThumbnailAndPreviews();
        }

        /// <summary>
        /// Submits &lt;node&gt;\&lt;Filename&gt; to Neevia with PDF output into the node folder and
        /// polls its status once a second while it stays 2. Only a final status of 0 counts as
        /// success, after which the source file is deleted so only the result stays in the folder.
        /// A non-zero submit result, any other final status, the timeout or an exception gives
        /// false.
        /// </summary>
        public bool CreatePdf()
        {
            int atStage = 0;

            try
            {
                atStage = 1;
                DebugLog("Setting up Neevia Converter");
                docConverter neeviaConverter = new docConverter();
                // Example: the default 7 minutes gives 420 seconds, used both as Neevia's parser
                // timeout and as this method's own polling limit.
                int neeviaTimeoutSeconds = _neeviaTimeout * 60; //in seconds
                DebugLog("Neevia Timeout in seconds: " + neeviaTimeoutSeconds);
                neeviaConverter.setParserParameter("PSPDF", "ParserTimeout", neeviaTimeoutSeconds.ToString());

                atStage = 2;
                // The document folder is created here as well, so CreatePdf does not depend on
                // HandleConversion having made it.
                if (!Directory.Exists(Path.Combine(_skylineInstance.DocumentsFolder, _job.Guid.ToString())))
                {
                    string docFolder = Path.Combine(_skylineInstance.DocumentsFolder, _job.Guid.ToString());
                    DebugLog("! Creating document folder: " + docFolder);

                    Directory.CreateDirectory(docFolder);
                }

                atStage = 3;
                neeviaConverter.setParameter("DocumentOutputFormat", "PDF");

                atStage = 4;

                string localpath = Path.Combine(_node.Path, _job.Filename);

                DebugLog("Submitting document to Neevia PDF Converter: " + localpath);
                Stopwatch stopwatch = Stopwatch.StartNew();
                atStage = 5;
                // Errors go to the site's errors folder, while both output arguments point at the
                // node folder where GetFileSize and GetPageCount later look.
                int neeviaStatus = neeviaConverter.submitFileEx(localpath, _node.Path, _skylineInstance.ErrorsFolder, _node.Path);

                atStage = 6;
                if (neeviaStatus != 0)
                {
                    ErrorLog("PDF Converter could not be initialised", "CreatePdf");
                    neeviaConverter = null;
                    return false;
                }

                atStage = 7;
                neeviaStatus = 2;
                int count = 0;
                DebugLog("Waiting for the PDF Conversion to complete: " + localpath);
                // Each pending pass sleeps 1 s; every 60th second the site gets a
                // "waiting:<seconds>" status, such as waiting:60 and waiting:120. With 420 seconds
                // the loop sets the status to 1 at the 421st pending pass, which ends it and makes
                // the method return false.
                while (neeviaStatus == 2)
                {
                    neeviaStatus = neeviaConverter.checkStatusEx(localpath, _node.Path, _skylineInstance.ErrorsFolder);

                    Application.DoEvents();
                    if (neeviaStatus == 2)
                    {
                        neeviaConverter.doSleep(1000);
                        count++;
                        int modulo = count % 60;
                        if (modulo == 0)
                        {
                            DebugLog("Still waiting after " + count + " seconds");
                            _proxy.DocumentStatusChange(_job.Guid, 0, 0, _job.FileExtn, "waiting:" + count);
                        }
                    }

                    if (count > neeviaTimeoutSeconds)
                    {
                        // PDF Converter has been too long on this file - stop it now to let it start the next job.
                        ErrorLog("PDF Conversion timed out", "CreatePdf");
                        neeviaStatus = 1;
                        neeviaConverter = null;
                    }
                }

                atStage = 8;
                if (neeviaStatus == 1)
                {
                    neeviaConverter = null;
                    return false;
                }

                atStage = 9;
                if (neeviaStatus == 0)
                {
                    stopwatch.Stop();
                    long ms = stopwatch.ElapsedMilliseconds;
                    TimeSpan ts = TimeSpan.FromMilliseconds(ms);
                    DebugLog("Time taken for PDF conversion: " + ts.ToString(@"hh\:mm\:ss\:fff"));
                    // Remove the temp file
                    try
                    {
                        // Removing the source leaves only the converted output in the node folder
                        // for the later thumbnail and copy steps.
                        File.Delete(Path.Combine(_node.Path, _job.Filename));
                    }
                    catch (Exception ex)
                    {
                        int eLine = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                        ErrorLog("Unexpected error at line " + eLine + ": " + ex.Message, "CreatePdf");
                    }
                }
                else
                {
                    neeviaConverter = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                ErrorLog("Unexpected Error in section " + atStage + ": " + ex.Message, "CreatePdf");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns 0 when &lt;Guid&gt;.pdf is absent and -1 when counting throws, so callers that
        /// pass this to the site or to the renderer can receive -1.
        /// </summary>
        public int GetPageCount()
        {
            string resultFile = Path.Combine(_node.Path, _job.Guid + ".pdf");
            if (!File.Exists(resultFile))
            {
                return 0;
            }

            int count = -1;
            try
            {
                count = Common.Common.GetPdfPageCount(resultFile);
            }
            catch (Exception ex)
            {
                int eLine = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                ErrorLog("Unexpected Error at line " + eLine + ": " + ex.Message, "GetPageCount");
            }

            return count;
        }

        /// <summary>
        /// Needs &lt;Guid&gt;.pdf in the node folder. It validates the job, reports the
        /// "thumbnails" status, waits for the PDF, renders a first-page image and per-page previews
        /// into Preview, resizes images and waits for 00001.jpg. When the site reports colour
        /// analysis in use, it then runs AnalyseInkCoverage and returns that result; otherwise
        /// true. Render, resize or thumbnail failures give false, while exceptions in those steps
        /// are only logged.
        /// </summary>
        public bool CreateThumbnailAndPreviews()
        {
            int atStage = 0;
            DebugLog("CreateThumbnailAndPreviews");
            try
            {
                atStage = 1;
                if (_job == null)
                {
                    ErrorLog("Unable to extract the first page from the PDF: _job == null", "CreateThumbnailAndPreviews");
                    return false;
                }

                if (_job.Guid == Guid.Empty)
                {
                    ErrorLog("Unable to extract the first page from the PDF: the job GUID is empty", "_job.FileExtn");
                    return false;
                }

                if (string.IsNullOrWhiteSpace(_job.FileExtn))
                {
                    ErrorLog("Unable to extract the first page from the PDF: the job filename is empty", "_job.FileExtn");
                    return false;
                }

                atStage = 2;
                // The site is told before the converter row changes, so the upload page shows the
                // thumbnail stage while the database status is still updated.
                _proxy.DocumentStatusChange(_job.Guid, 0, 0, _job.FileExtn, "thumbnails");

                // Inform the main Skyline site that we are creating thumbnails
                atStage = 3;
                DebugLog("Change PDF Converter status to 'Creating Thumbnails'");
                Guid statusId = DatabaseHelper.GetStatusId("Creating Thumbnails", dbContext);
                _node.StatusId = statusId;
                DatabaseHelper.UpdatePdfConverterStatus(dbContext, _node);

                // Create the first page thumbnails for optimum performance on the admin pages that show lists of recent documents
                atStage = 4;
                string sourceFile = Path.Combine(_node.Path, _job.Guid + ".pdf");

                // Waits in 0.5 s steps for up to 101 checks (count > 100), about 50 seconds, for
                // the PDF to appear.
                int count = 0;
                while (!File.Exists(sourceFile))
                {
                    Thread.Sleep(500);
                    count++;
                    if (count > 100)
                    {
                        ErrorLog("Unable to find file " + sourceFile + " in section " + atStage, "CreateThumbnailAndPreviews");
                        return false;
                    }
                }

                DebugLog("fileToExtract = " + sourceFile);

                atStage = 5;
                try
                {
                    // Setting the attributes to Normal clears read-only and the other flags before
                    // the file is rendered and later copied.
                    File.SetAttributes(sourceFile, FileAttributes.Normal);
                }
                catch (Exception ex)
                {
                    ErrorLog("Unexpected Error setting file attributes in section " + atStage + ": " + ex.Message, "CreateThumbnailAndPreviews");
                    return false;
                }

                atStage = 6;
                DebugLog("Creating first page thumbnail");
                try
                {
                    Render render = new Render();
                    if (!render.RenderPdfToImages(sourceFile, _node.Path, 1, 72))
                    {
                        ErrorLog("Error creating preview image for file " + sourceFile, "CreateThumbnailAndPreviews");
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    ErrorLog("Unexpected Error setting file attributes in section " + atStage + ": " + ex.Message, "CreateThumbnailAndPreviews");
                }

                // Create thumbnails and smaller jpgs on the _node.Path
                atStage = 7;
                DebugLog("Creating thumbnails");
                try
                {
                    // Existing files in Preview are deleted first, so previews from an earlier job
                    // are not copied along with this one.
                    string previewFolder = Path.Combine(_node.Path, "Preview");
                    if (!Directory.Exists(previewFolder))
                    {
                        Directory.CreateDirectory(previewFolder);
                    }
                    else
                    {
                        // Delete any exiting thumbnails in the folder
                        foreach (string file in Directory.GetFiles(previewFolder))
                        {
                            File.Delete(file);
                        }
                    }

                    // The page count sets how many previews RenderPreviews produces; it is 0 or -1
                    // when counting fails.
                    int pageCount = GetPageCount();
                    DebugLog("Creating " + pageCount + " thumbnails in " + previewFolder);
                    Render render = new Render();
                    render.RenderPreviews(sourceFile, previewFolder, pageCount, 72);
                    DebugLog("Renaming thumbnail images");
                    render.RenameImages(previewFolder);
                }
                catch (Exception ex)
                {
                    ErrorLog("Unexpected Error creating thumbnails in section " + atStage + ": " + ex.Message, "CreateThumbnailAndPreviews");
                }

                atStage = 8;
                DebugLog("Resizing images");
                try
                {
                    if (!ImageHelper.ResizeImages(ImageFormat.Jpeg, null, _node, 80, "jpg"))
                    {
                        ErrorLog("Error resizing preview image for file " + sourceFile + " in section " + atStage, "CreateThumbnailAndPreviews");
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    ErrorLog("Unexpected Error setting file attributes in section " + atStage + ": " + ex.Message, "CreateThumbnailAndPreviews");
                }

                // Wait until we can see that the thumbnail has been created
                atStage = 9;
                count = 0;
                // 00001.jpg is the thumbnail name CopyFilesToServer copies; the wait allows up to
                // 11 half-second checks, about 5.5 seconds.
                string previewThumbnail = Path.Combine(_node.Path, "00001.jpg");
                DebugLog("Waiting for preview file " + previewThumbnail);
                while (!File.Exists(previewThumbnail))
                {
                    Thread.Sleep(500);
                    count++;
                    if (count > 10)
                    {
                        ErrorLog("Unable to find preview file " + previewThumbnail + " in section " + atStage, "CreateThumbnailAndPreviews");
                        return false;
                    }
                }

                atStage = 10;
                string urlRoot = _skylineInstance.SkylineUrl.Replace("http://", "");
                urlRoot = urlRoot.Replace("https://", "");
                bool usingColourAnalysis = _proxy.UsingColourAnalysis(urlRoot);
                DebugLog("usingColourAnalysis = " + usingColourAnalysis);
                if (!usingColourAnalysis)
                {
                    return true;
                }

                // The site is told about the colour stage before the converter row changes,
                // matching the order used for thumbnails above.
                _proxy.DocumentStatusChange(_job.Guid, 0, 0, _job.FileExtn, "colouranalysis");

                atStage = 11;
                DebugLog("Change PDF Converter status to 'Creating Thumbnails'");
                Guid colourStatusId = DatabaseHelper.GetStatusId("Running Colour Analysis", dbContext);
                _node.StatusId = colourStatusId;
                DatabaseHelper.UpdatePdfConverterStatus(dbContext, _node);

                DebugLog("Calling AnalyseInkCoverage");
                return AnalyseInkCoverage(sourceFile, _job.Guid, GetPageCount());
            }
            catch (Exception ex)
            {
                ErrorLog("Unexpected Error in section " + atStage + ": " + ex.Message, "CreateThumbnailAndPreviews");
                return false;
            }
        }

        /// <summary>
        /// Loads the Ghostscript DLL that matches the process bitness from the executable's folder
        /// and measures CMYK coverage for pages 1 to numPages. It writes InkCoverage.xml into the
        /// node folder for CopyFilesToServer and reports monochrome and colour counts to the site.
        /// Colour is numPages minus monochrome, so invalid pages and pages absent from the result
        /// count as colour. Example: numPages 5 with three valid pages of C=M=Y=0 gives Monochrome
        /// 3, Colour 2.
        /// </summary>
        private bool AnalyseInkCoverage(string pdfFilename, Guid documentId, int numPages)
        {
            if (!File.Exists(pdfFilename))
            {
                DebugLog("!! Could not find file " + pdfFilename);
                return false;
            }

            // Look for the Ghostscript DLL
            string localPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // gsdll64.dll for a 64-bit process, gsdll32.dll otherwise; a missing file leaves
            // myVersionInfo null and the method returns false.
            string gsDllFile = Path.Combine(localPath, Environment.Is64BitProcess ? "gsdll64.dll" : "gsdll32.dll");

            Ghostscript.NET.GhostscriptVersionInfo myVersionInfo = null;
            if (File.Exists(gsDllFile))
            {
                DebugLog("Using Ghostscript DLL " + gsDllFile);
                myVersionInfo = Classes.Ghostscript.GetGhostscriptVersionInfo(gsDllFile);
            }

            if (myVersionInfo == null)
            {
                DebugLog("!! Unable to find Ghostscript DLL " + gsDllFile);
                return false;
            }

            // Keys are page numbers; each value carries that page's C, M, Y and K figures and
            // whether the measurement was valid.
            Dictionary<int, Ghostscript.NET.GhostscriptPageInkCoverage> pageInfos = Classes.Ghostscript.GetInkCoverage(pdfFilename, 1, numPages, myVersionInfo);

            string xmlFilename = Path.Combine(_node.Path, "InkCoverage.xml");

            string docFileName = Path.GetFileName(pdfFilename);
            int monochrome = 0;
            bool pageMonochrome = false;
            XDocument doc = new XDocument();
            XElement root = new XElement("Document", new XAttribute("Monochrome", "0"), new XAttribute("Colour", "0"), new XAttribute("Pages", numPages), new XAttribute("Name", docFileName));
            doc.Add(root);
            foreach (KeyValuePair<int, Ghostscript.NET.GhostscriptPageInkCoverage> pageInks in pageInfos)
            {
                Ghostscript.NET.GhostscriptPageInkCoverage info = pageInks.Value;
                int page = info.Page;
                double cyan = info.C;
                double magenta = info.M;
                double yellow = info.Y;
                double black = info.K;
                bool isValid = info.IsValid;

                if (isValid)
                {
                    // A valid page counts as monochrome whatever its black value; exact equality
                    // with 0 is used, so any trace of cyan, magenta or yellow makes it colour.
                    pageMonochrome = (cyan == 0 && magenta == 0 && yellow == 0);
                    if (pageMonochrome)
                    {
                        monochrome++;
                    }
                }

                root.Add(new XElement("Page",
                    new XAttribute("monochrome", isValid && pageMonochrome),
                    new XAttribute("valid", isValid),
                    new XAttribute("black", black),
                    new XAttribute("yellow", yellow),
                    new XAttribute("magenta", magenta),
                    new XAttribute("cyan", cyan),
                    new XAttribute("number", page), "")
                     );
            }

            // The root attributes start as "0" placeholders and are overwritten once every page
            // has been counted.
            root.Attribute("Monochrome").Value = monochrome.ToString();
            root.Attribute("Colour").Value = (numPages - monochrome).ToString();
            doc.Save(xmlFilename);

            int colour = numPages - monochrome;
            // The method's result is the site's answer, so a failed save on the site makes the
            // whole thumbnail step fail even though the XML file was written.
            return _proxy.SaveColourAnalysis(documentId, monochrome, colour);
        }

        /// <summary>
        /// Extracts page 1 of &lt;Guid&gt;.pdf to page1.pdf with Neevia, converts it to JPG,
        /// resizes with arguments 450 "jpeg" and 80 "jpg", then copies 00001.jpg and 00001.jpeg
        /// into the document folder. It waits up to 21 half-second checks (about 10 s) for the PDF
        /// and up to 61 one-second status polls for the JPG conversion. The thumbnail wait of about
        /// 5.5 s carries on even if the file never appears; copy and cleanup errors are logged and
        /// true is still returned.
        /// </summary>
        public bool CreateSinglePageForFullThumbnail()
        {
            try
            {
                int loopcount = 0;
                string pdfFilename = Path.Combine(_node.Path, _job.Guid + ".pdf");

                // wait until that file exists
                DebugLog(DateTime.Now + " Checking that the PDF file exists: " + pdfFilename);
                while (!File.Exists(pdfFilename))
                {
                    Thread.Sleep(500);
                    loopcount++;
                    if (loopcount > 20)
                    {
                        ErrorLog("Unable to find the PDF after 10 seconds", "CreateSinglePageForFullThumnail");
                        return false;
                    }
                }

                try
                {
                    File.SetAttributes(pdfFilename, FileAttributes.Normal);
                }
                catch (Exception ex)
                {
                    int eLine = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                    ErrorLog("Unexpected error at line " + eLine + " setting file attributes: " + ex.Message, "CreateSinglePageForFullThumnail");
                }

                DebugLog(DateTime.Now + " Extracting 1st page from: " + pdfFilename);

                // Extract the first page of the PDF
                string pdfPage1 = Path.Combine(_node.Path, "page1.pdf");
                docConverter neeviaConverter = new docConverter();
                // Pages 1 to 1 are extracted, so page1.pdf holds only the first page; any non-zero
                // result is treated as failure.
                int result = neeviaConverter.extractPDFpages(pdfFilename, pdfPage1, 1, 1);
                if (result != 0)
                {
                    ErrorLog("Error extracting the 1st page " + _node.PdfConverterId + "-" + _skylineInstance.SkylineInstanceId + "-" + result, "CreateSinglePageForFullThumnail");
                    neeviaConverter = null;
                    return false;
                }

                neeviaConverter.setParameter("DocumentOutputFormat", "JPG");
                neeviaConverter.setParameter("PDFAutoRotatePage", "All");
                DebugLog(DateTime.Now + " Generating 1st page preview");
                result = neeviaConverter.submitFileEx(pdfPage1, _node.Path, "", "");
                if (result != 0)
                {
                    ErrorLog("Error Generating the 1st page preview " + _node.PdfConverterId + "-" + _skylineInstance.SkylineInstanceId + "-" + result, "CreateSinglePageForFullThumnail");
                    neeviaConverter = null;
                    return false;
                }

                result = 2;
                loopcount = 0;
                while (result == 2)
                {
                    result = neeviaConverter.checkStatusEx(pdfPage1, _node.Path, "");
                    neeviaConverter.doSleep(1000);
                    loopcount++;
                    if (loopcount > 60)
                    {
                        ErrorLog("Timeout error generating the 1st page preview", "CreateSinglePageForFullThumnail");
                        neeviaConverter = null;
                        return false;
                    }
                }

                neeviaConverter = null;
                ImageHelper.ResizeImages(ImageFormat.Jpeg, null, _node, 450, "jpeg");
                ImageHelper.ResizeImages(ImageFormat.Jpeg, null, _node, 80, "jpg");

                loopcount = 0;
                while (!File.Exists(Path.Combine(_node.Path, "00001.jpg")))
                {
                    Thread.Sleep(500);
                    loopcount++;
                    if (loopcount > 10)
                    {
                        break;
                    }
                }

                // Copy thumbnails to the Converter folder on the server
                try
                {
                    if (File.Exists(Path.Combine(_node.Path, "00001.jpg")))
                    {
                        File.Copy(Path.Combine(_node.Path, "00001.jpg"), Path.Combine(_skylineInstance.DocumentsFolder, _job.Guid.ToString(), "00001.jpg"));
                    }

                    if (File.Exists(Path.Combine(_node.Path, "00001.jpeg")))
                    {
                        File.Copy(Path.Combine(_node.Path, "00001.jpeg"), Path.Combine(_skylineInstance.DocumentsFolder, _job.Guid.ToString(), "00001.jpeg"));
                    }
                }
                catch (Exception ex)
                {
                    int eLine = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                    ErrorLog("Unexpected error at line " + eLine + ": " + ex.Message, "CreateSinglePageForFullThumnail");
                }

                // Remove unwanted files
                try
                {
                    // File.Delete does nothing for a file that does not exist, so a missing
                    // page1.pdf or page11.jpg is not an error here.
                    File.Delete(Path.Combine(_node.Path, "page1.pdf"));
                    File.Delete(Path.Combine(_node.Path, "page11.jpg"));
                }
                catch (Exception ex)
                {
                    int eLine = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                    ErrorLog("Unexpected error at line " + eLine + " deleting file: " + ex.Message, "CreateSinglePageForFullThumnail");
                }

                return true;
            }
            catch (Exception ex)
            {
                int eLine = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                ErrorLog("Unexpected Error at line " + eLine + ": " + ex.Message, "CreateSinglePageForFullThumnail");
                return false;
            }
        }

        /// <summary>
        /// Sets the "Resizing Thumbnails" status, resizes JPEGs through ImageHelper with the pairs
        /// 450, 600 and 80, 100, then moves every top-level file in the node folder into the
        /// document folder, except names starting with the Guid and 00001.jpg or 00001.jpeg.
        /// Reading the PDF's length throws when &lt;Guid&gt;.pdf is absent, which ends the method
        /// with false before any resizing; File.Move also throws when the destination already
        /// exists.
        /// </summary>
        public bool ResizeImages()
        {
            try
            {
                Guid statusId = Common.DatabaseHelper.GetStatusId("Resizing Thumbnails", dbContext);
                _node.StatusId = statusId;
                DatabaseHelper.UpdatePdfConverterStatus(dbContext, _node);

                FileInfo fileInfo = new System.IO.FileInfo(Path.Combine(_node.Path, _job.Guid + ".pdf"));
                int fileSize = Convert.ToInt32(fileInfo.Length);

                ImageHelper.ResizeImages(450, 600, ImageFormat.Jpeg, null, _node, "jpeg");
                ImageHelper.ResizeImages(80, 100, ImageFormat.Jpeg, null, _node, "jpg");

                // Move any jpg/jpeg files to the document directory
                DirectoryInfo dirToMoveFiles = new DirectoryInfo(_node.Path);
                foreach (FileInfo fileToMove in dirToMoveFiles.GetFiles())
                {
                    if (!fileToMove.Name.StartsWith(_job.Guid.ToString()))
                    {
                        if (fileToMove.Name.ToLower() != "00001.jpg" && fileToMove.Name.ToLower() != "00001.jpeg")
                        {
                            File.Move(fileToMove.FullName, Path.Combine(_skylineInstance.DocumentsFolder, _job.Guid.ToString(), fileToMove.Name));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                int eLine = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                ErrorLog("Unexpected Error at line " + eLine + ": " + ex.Message, "ResizeImages");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies &lt;Guid&gt;.pdf into the document folder when it is not already there, then has
        /// Neevia render it to JPG in the node folder with 1800-second (30-minute) limits. The poll
        /// loop has no count of its own and ends only when checkStatusEx returns something other
        /// than 2; only 0 returns true.
        /// </summary>
        public bool CreateImages()
        {
            try
            {
                // The PDF is copied only when the document folder does not already hold it, so a
                // repeat call does not fail on the copy.
                if (!System.IO.File.Exists(System.IO.Path.Combine(_skylineInstance.DocumentsFolder, _job.Guid.ToString(), _job.Guid + ".pdf")))
                {
                    System.IO.File.Copy(System.IO.Path.Combine(_node.Path, _job.Guid + ".pdf"), System.IO.Path.Combine(_skylineInstance.DocumentsFolder, _job.Guid.ToString(), _job.Guid + ".pdf"));
                }
            }
            catch (Exception ex)
            {
                int eLine = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                ErrorLog("Unexpected Error at line " + eLine + ": " + ex.Message, "CreateImages 1");
                return false;
            }

            try
            {
                docConverter neeviaConverter = new docConverter();
                neeviaConverter.timeOut = 30 * 60; // 30 minutes max
                neeviaConverter.setParameter("DocumentOutputFormat", "JPG");
                neeviaConverter.setParserParameter("IMAGE/OCR", "ParserTimeout", "1800");
                neeviaConverter.setParserParameter("PSPDF", "ParserTimeout", "1800");
                neeviaConverter.setParameter("PDFAutoRotatePage", "All");
                int neeviaStatus = neeviaConverter.submitFileEx(System.IO.Path.Combine(_node.Path, _job.Guid + ".pdf"), _node.Path, "", "");

                if (neeviaStatus != 0)
                {
                    return false;
                }

                neeviaStatus = 2;
                while (neeviaStatus == 2)
                {
                    neeviaStatus = neeviaConverter.checkStatusEx(System.IO.Path.Combine(_node.Path, _job.Guid + ".pdf"), _node.Path, "");
                    neeviaConverter.doSleep(1000);
                }

                if (neeviaStatus == 0)
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                int eLine = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                ErrorLog("Unexpected Error at line " + eLine + ": " + ex.Message, "CreateImages 2");
                return false;
            }
        }

        /// <summary>
        /// Default path for uploads that need converting: reports "pdf" to the site, sets the
        /// converter to "Creating Pdf", runs CreatePdf, builds thumbnails and previews, then copies
        /// everything to the document folder. Any false or exception from these steps returns
        /// false, so HandleConversion reports the document as error and resets the converter.
        /// </summary>
        private bool ConvertDocumentToPdf()
        {
            int atStage = 0;

            try
            {
                // Set the status of the document to Converting Complete
                atStage = 1;
                DebugLog("Changing customer status on upload page to 'Creating PDF'");
                _proxy.DocumentStatusChange(_job.Guid, 0, 0, _job.FileExtn, "pdf");

                // Set the PDF Converter node status to Creating PDF
                atStage = 2;
                DebugLog("Changing PDF Converter status to 'Creating PDF'");
                Guid statusId = Common.DatabaseHelper.GetStatusId("Creating Pdf", dbContext);
                _node.StatusId = statusId;
                DatabaseHelper.UpdatePdfConverterStatus(dbContext, _node);

                // Convert the document to PDF
                atStage = 3;
                try
                {
                    if (!CreatePdf()) return false;
                }
                catch (Exception ex)
                {
                    ErrorLog("Unexpected Error in section " + atStage + ": " + ex.Message, "ConvertDocumentToPdf");
                    return false;
                }

                // Create a PDF containing the first page and create a thumbnail image
                atStage = 4;
                try
                {
                    if (!CreateSinglePagePdf())
                    {
                        ErrorLog("Could not extract the first PDF page of document " + _job.Guid, "ConvertDocumentToPdf");
                        // When thumbnails fail, the files that do exist, such as the PDF, are
                        // still copied to the server, but the method still returns false.
                        CopyFilesToServer();
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    ErrorLog("Unexpected Error in section " + atStage + ": " + ex.Message, "ConvertDocumentToPdf");
                    return false;
                }

                atStage = 5;
                DebugLog("Copying the files to the server");
                return CopyFilesToServer();
            }
            catch (Exception ex)
            {
                ErrorLog("Unexpected Error in section " + atStage + ": " + ex.Message, "ConvertDocumentToPdf");
                return false;
            }
        }

        /// <summary>
        /// Copy the files to the perminant storage location
        /// </summary>
        private bool CopyFilesToServer()
        {
            // Copies <Guid>.pdf, or <Guid>.zip when there is no PDF, then 00001.jpg, every file in
            // Preview and InkCoverage.xml into <DocumentsFolder>\<Guid>. The main file and
            // thumbnail are skipped when already on the server, but the preview and ink files use
            // File.Copy without overwrite, so one already present throws and the method returns
            // false. A missing local thumbnail is skipped silently; only a missing main file is
            // reported.
            int atStage = 0;

            try
            {
                atStage = 1;
                string localFilename = Path.Combine(_node.Path, _job.Guid + ".pdf");
                DebugLog("Looking for PDF: " + localFilename);
                string serverFilename;
                if (File.Exists(localFilename))
                {
                    serverFilename = Path.Combine(_skylineInstance.DocumentsFolder, _job.Guid.ToString(),  _job.Guid + ".pdf");
                    DebugLog("Copying PDF file to the server: " + serverFilename);
                }
                else
                {
                    DebugLog("PDF not found: " + localFilename);
                    localFilename = Path.Combine(_node.Path, _job.Guid + ".zip");
                    DebugLog("Looking for ZIP: " + localFilename);
                    if (File.Exists(localFilename))
                    {
                        serverFilename = Path.Combine(_skylineInstance.DocumentsFolder, _job.Guid.ToString(), _job.Guid + ".zip");
                        DebugLog("Copying ZIP file to the server: " + serverFilename);
                    }
                    else
                    {
                        ErrorLog("Unable to find local filename: " + localFilename, "CopyFilesToServer");
                        return false;
                    }
                }

                atStage = 2;
                DebugLog("Local filename: " + localFilename);

                try
                {
                    if (!File.Exists(serverFilename))
                    {
                        DebugLog("Copying " + localFilename + " to " + serverFilename);
                        // The copy leaves the local file in place; ClearConversionFolder removes
                        // it after the document has been reported.
                        File.Copy(localFilename, serverFilename);
                    }
                    else
                    {
                        DebugLog("CopyFilesToServer - PDF already on the server");
                    }
                }
                catch (Exception ex)
                {
                    ErrorLog("Unexpected error in section " + atStage + " copying File " + localFilename + " To " + serverFilename + ": " + ex.Message, "CopyFilesToServer");
                    return false;
                }

                atStage = 3;
                localFilename = Path.Combine(_node.Path, "00001.jpg");
                DebugLog("Thumbnail image name: " + localFilename);
                serverFilename = Path.Combine(_skylineInstance.DocumentsFolder, _job.Guid.ToString(), "00001.jpg");
                DebugLog("Copying small jpg thumbnail to the server: " + serverFilename);
                if (File.Exists(serverFilename))
                {
                    DebugLog("!! Thumbnail already on the server");
                }
                else
                {
                    atStage = 4;
                    try
                    {
                        if (File.Exists(localFilename)) File.Copy(localFilename, serverFilename);
                    }
                    catch (Exception ex)
                    {
                        ErrorLog("Unexpected Error in section " + atStage + ": " + ex.Message, "CopyFilesToServer 2");
                        return false;
                    }
                }

                DebugLog("Copying thumbnails to the server");
                atStage = 5;
                string previewFolder = Path.Combine(_node.Path, "Preview");
                if (Directory.Exists(previewFolder))
                {
                    // The server folder is created as lower-case "preview" while the local one is
                    // "Preview"; Windows paths ignore case, so only the created name differs.
                    string destPath = Path.Combine(_skylineInstance.DocumentsFolder, _job.Guid.ToString(), "preview");

                    if (!Directory.Exists(destPath))
                    {
                        Directory.CreateDirectory(destPath);
                    }
                    DebugLog("Created server thumbnail directory " + destPath);

                    foreach (string file in Directory.GetFiles(previewFolder))
                    {
                        File.Copy(file, Path.Combine(destPath, Path.GetFileName(file)));
                    }
                    DebugLog("All thumbnails copied");
                }

                atStage = 6;
                // InkCoverage.xml exists only when AnalyseInkCoverage ran for this job, since the
                // folder is cleared before each job.
                string sourceInkAnalysis = Path.Combine(_node.Path, "InkCoverage.xml");
                if (File.Exists(sourceInkAnalysis))
                {
                    string docFolder = Path.Combine(_skylineInstance.DocumentsFolder, _job.Guid.ToString());
                    File.Copy(sourceInkAnalysis, Path.Combine(docFolder, "InkCoverage.xml"));
                }
            }
            catch (Exception ex)
            {
                ErrorLog("Unexpected Error in section " + atStage + ": " + ex.Message, "ConvertDocumentToPdf");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Prefixes the subject with the company name and sends one message per configured
        /// recipient. The first call that meets the "* Not Set *" placeholder replaces _companyName
        /// with the machine name for the rest of the run. ErrorLog passes a subject that already
        /// has the same prefix, so its mails read like "Skyline PDF Converter at: &lt;company&gt; -
        /// Skyline PDF Converter at: &lt;pc&gt;". Any failure, including a null recipient list,
        /// ends the loop and is only debug-logged, so recipients after a failed one get nothing.
        /// </summary>
        private void SendEmail(string subject, string message)
        {
            if (_companyName == "* Not Set *")
            {
                DebugLog("_companyName == * Not Set *. Using PC name " + Environment.MachineName);
                _companyName = Environment.MachineName;
            }

            subject = "Skyline PDF Converter at: " + _companyName + " - " + subject;

            try
            {
                foreach (string emailIndividual in _emailTo)
                {
                    SendGridEmailHelper.SendEmail(emailIndividual, subject, message, DateTime.Now);
                }
            }
            catch (Exception ex)
            {
                DebugLog("!! SendMail: " + ex.Message);
            }
        }

        /// <summary>
        /// Always appends to the log file regardless of debug mode, then, once _connectionString
        /// exists, stores an Error row through its own EntitiesModel and emails when EmailErrors is
        /// on. The database row needs both _node and _skylineInstance; with either null only the
        /// email goes out. Exceptions after the file write are swallowed, so the database insert or
        /// email failing does not reach the caller.
        /// </summary>
        private void ErrorLog(string errorMessage, string function)
        {
            DebugHelper.LogMessage("!! " + function + ": " + errorMessage, "ConverterService.txt");
            try
            {
                // A null connection string means the database has not been reached yet, so only
                // the file entry is written.
                if (_connectionString == null) return;
                if (_node != null && _skylineInstance != null)
                {
                    Error errorStruct =
                        new Error
                        {
                            PdfConverterId = _node.PdfConverterId,
                            Function = function,
                            SkylineInstanceId = _skylineInstance.SkylineInstanceId,
                            Error1 = errorMessage,
                            Date = DateTime.Now
                        };

                    // A short-lived context is used instead of dbContext, so logging from the
                    // watchdog's thread does not go through the job timer's context.
                    using (var entitiesModel = new EntitiesModel(_connectionString))
                    {
                        DatabaseHelper.AddError(entitiesModel, errorStruct);
                    }
                }

                if (_emailErrors) SendEmail("Skyline PDF Converter at: " + _pcName, " Error in function " + function + ". Error message: " + errorMessage);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Writes only in debug mode, into the same file ErrorLog uses, so both kinds of entry
        /// appear interleaved in one log.
        /// </summary>
        private void DebugLog(string message)
        {
            if (_debugMode)
            {
                DebugHelper.LogMessage(message, "ConverterService.txt");
            }
        }

        /// <summary>
        /// Checks write and delete rights by creating and removing test.txt in path; an existing
        /// test.txt there is overwritten. showMessage adds a message box on failure; the service
        /// passes false.
        /// </summary>
        private bool TestDir(string path, bool showMessage)
        {
            // Test the upload directory
            string destFile = Path.Combine(path, "test.txt");

            // Test for Write permission
            try
            {
                File.WriteAllText(destFile, "File access test");
            }
            catch (Exception)
            {
                if (showMessage) MessageBox.Show(@"The PDF Converter does not have Write access to this folder" + "\n\n" + path, "Access Permissions", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ErrorLog("The PDF Converter does not have Write access to this folder: " + path, "TestDir");
                return false;
            }

            // Test for delete permission
            try
            {
                File.Delete(destFile);
            }
            catch (Exception)
            {
                if (showMessage) MessageBox.Show(@"The PDF Converter does not have Delete access to this folder" + "\n\n" + path, "Access Permissions", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ErrorLog("The PDF Converter does not have Delete access to this folder: " + path, "TestDir");
                return false;
            }

            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private IContainer components = null;

        /// <summary>
        /// Sets the ServiceBase name to NodeService; no designer components are created here.
        /// </summary>
        private void InitializeComponent()
        {
            this.ServiceName = "NodeService";
        }
    }
}
