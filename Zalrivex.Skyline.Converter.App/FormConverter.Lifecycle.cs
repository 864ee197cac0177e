/*
 * Starts this PC as a PDF conversion node and keeps it healthy while it runs. Continue looks up
 * this PC's row in the shared dbContext; when the row exists it prepares folders, ends stray
 * document programs, stops the converter service, marks the node ready and starts the three
 * timers, and otherwise it only fills the grids. TimerWatchdog runs on each watchdog tick and
 * calls RestartConverterAndSetToError when the current job passes its deadline or the node is
 * found offline. That restart reports the job as an error, ends the document programs, resets the
 * node through SetToReady and then re-arms the watchdog. SetToReady and SetToComplete share
 * _PdfConverterId and the _shutdown flag, and many fatal paths end the process with
 * Environment.Exit(0).
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Ghostscript.NET.Rasterizer;
using Telerik.WinControls.UI;
using Microsoft.Win32;

using Zalrivex.Skyline.Converter.App.WebService;
using Zalrivex.Skyline.Converter.Common;

namespace Zalrivex.Skyline.Converter.App
{
    /// <summary>
    /// Designed to be run by the PDF scheduler service
    /// </summary>
    public partial class FormConverter : Form
    {
        /// <summary>
        /// Each fatal check here shows a message box and then calls Environment.Exit(0), so the
        /// process ends with exit code 0 even on failure. Any other exception falls to the catch at
        /// the end, which takes the node offline and leaves the form open.
        /// </summary>
        private void Continue()
        {
            // ****************************
            // Connect to the SQL database
            // ****************************
            DebugLog("Connected to the database. Adding the statuses if not already present");

            // ***********************************
            // Check that the Status values exist
            // ***********************************
            string error = String.Empty;
            // A false result comes back with the reason in error, and the process exits before any
            // node lookup happens.
            if (!DatabaseHelper.CheckStatuses(dbContext, out error))
            {
                ErrorLog("Error checking the Status values in the SkylineConverter database: " + error, "Continue");
                MessageBox.Show("Error checking the Status values in the SkylineConverter database\n\n" + error,
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(0);
            }


            // **************************************************
            // Connected OK. Retrieve this PC's details from the database
            // **************************************************
            DebugLog("Looking for the PDF Converter settings for PC " + _pcName);

            try
            {
                // A null result means this PC name has no row in the Converters table. That null
                // picks between the full start-up branch and the view-only branch below.
                _node = DatabaseHelper.GetNodeDetails(dbContext, _pcName);
                if (_node != null)
                {
                    DebugLog("This PC '" + _pcName + "' is already added to the Converters table");
                    // Only this branch sets _PdfConverterId, and the watchdog, SetToReady and
                    // SetToComplete use it to address this node's database rows. The else branch
                    // leaves it unchanged.
                    _PdfConverterId   = _node.PdfConverterId;
                    DebugLog("PDF Converter ID: " + _PdfConverterId);

                    // Only an exactly empty stored path gets the default. Any other stored value,
                    // including whitespace, is used as it stands.
                    if (_node.Path == string.Empty) _node.Path = @"C:\Skyline\ConverterIn";
                    UxTextBoxConverterInDir.Text = _node.Path;
                    // A missing input folder is created here, and a folder that cannot be created
                    // is fatal.
                    if (!Directory.Exists(_node.Path))
                    {
                        try
                        {
                            Directory.CreateDirectory(_node.Path);
                        }

                        catch (Exception)
                        {
                            ErrorLog("Unable to create the directory " + _node.Path, "Fatal Error");
                            MessageBox.Show("Unable to create the directory " + _node.Path, "Fatal Error");
                            Environment.Exit(0);
                        }
                    }

                    // The node only starts when TestDir returns true for the input folder; any
                    // false result ends the process.
                    if (!TestDir(_node.Path, true))
                    {
                        ErrorLog("Unable to start the PDF Converter because it does not have full access to " + _node.Path, "Fatal Error");
                        MessageBox.Show("Unable to start the PDF Converter because it does not have full access to " + _node.Path, "Fatal Error");
                        Environment.Exit(0);
                    }

                    // ******************************
                    // Clear the RadUpload temp files
                    // (Out of disk space fix) 
                    // ******************************
                    var radUploadTempdirectory = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "RadUploadTemp");
                    if (Directory.Exists(radUploadTempdirectory))
                    {
                        DebugLog("Cleaning up temp upload directory " + radUploadTempdirectory);
                        var tempUploadDir = new DirectoryInfo(radUploadTempdirectory);
                        // The first delete that throws ends the loop and leaves the remaining
                        // files in place. The failure is logged, and start-up carries on.
                        try
                        {
                            foreach (var item in tempUploadDir.GetFiles())
                            {
                                item.Delete();
                            }
                        }
                        catch (Exception)
                        {
                            ErrorLog("Error trying to delete a file from " + radUploadTempdirectory, "Continue");
                        }
                    }

                     // *************************************
                     // See if winword is currently running.
                     // If so, kill it
                     // *************************************
                    string errorMsg;
                    DebugLog("Closing all copies of Office programs");
                    // Unlike the folder checks, a failure here is shown and logged but does not
                    // stop start-up.
                    if(!KillOfficeProgramsNow(out errorMsg))
                    {
                        MessageBox.Show("Unable to shut down all copies of Office programs \n\n" + errorMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        ErrorLog("Unable to close all copies of Office programs: " + errorMsg, "Continue");
                    }

                    // ***********************************************
                    // Get the current DCStart and Converter status
                    // ***********************************************
                    _dcStartServiceStatus = NeeviaHelper.GetServiceStatus("DCStart");
                    DebugLog("DCStart service status: " + _dcStartServiceStatus);
                    UxTextBoxDCStartStatus.Text = _dcStartServiceStatus;

                    _pdfConverterServiceStatus = NeeviaHelper.GetServiceStatus("Skyline PDF Converter");
                    DebugLog("PDF Converter service status: " + _pdfConverterServiceStatus );

                    // IsServiceRunning treats any status other than "Stopped" or "Service not
                    // found" as running. A pending state therefore also leads to the stop below.
                    _pdfConverterServiceRunning = IsServiceRunning(_pdfConverterServiceStatus);

                    // ***********************************
                    // Stop the PDF Converter service
                    // ***********************************
                    if (_pdfConverterServiceRunning)
                    {
                        UxButtonRestart.Enabled = true;
                        DebugLog("Stopping Service 'Skyline PDF Converter'");
                        // The stop is requested while _pdfConverterServiceStatus still holds the
                        // text read before the stop. The status box and Stop button set just below
                        // therefore show the pre-stop state until RefreshData reads it again.
                        NeeviaHelper.StopService("Skyline PDF Converter");
                    }

                    UxTextBoxPdfConverterStatus.Text = _pdfConverterServiceStatus;
                    UxButtonStop.Enabled = _pdfConverterServiceRunning;

                    // *********************************************************
                    // Clear the Neevia and Conversion folder
                    // (Note: DCStart must be stopped before this can be done)  
                    // ********************************************************
                    if (Directory.Exists(_neeviaInFolder))
                    {
                        ClearFolder(_neeviaInFolder);
                    }

                    // A folder that cannot be cleared is fatal, so the node never goes ready with
                    // leftover conversion files.
                    if (!ClearConversionFolder())
                    {
                        ErrorLog("!!! Unable to clear the PDF Convertsion folder", "Continue");
                        MessageBox.Show("Unable to clear the PDF Convertsion folder", "Fatal Error");
                        Environment.Exit(0);
                    }

                    // *************************
                    // Update this node details
                    // *************************
                    _node.ServiceStartCount++;
                    dbContext.SaveChanges();

                    // ********************************
                    // Update the UI
                    // ********************************
                    UxLabelConnected.Text = "Connected";
                    UxLabelConnected.BackColor = Color.DarkGreen;
                    UxLabelConnected.ForeColor = Color.White;
                    UxButtonSQLtest.Enabled = true;
                    UxSpinPriority.Visible = false;
                    UxLabelPriority.Visible = false;
                    // The priority and add-converter controls are hidden because this PC already
                    // has a Converters row.
                    UxButtonAddConverter.Visible = false;
                    UxLabelAreadyAdded.BackColor = Color.DarkGreen;
                    UxLabelAreadyAdded.ForeColor = Color.White;
                    UxLabelAreadyAdded.Text = "Configured as a PDF Converter";
                    UxLabelAreadyAdded.Visible = true;

                    // This order matters. LoadConverterTable empties the website list whenever
                    // converters exist, and LoadWebsiteTable then refills it, so calling them the
                    // other way round would leave the list empty.
                    LoadConverterTable();
                    LoadWebsiteTable();

                    DebugLog("Skyline PDF converter service started " + DateTime.Now + " on PC '" + _pcName + "'");
                    // The start-up email is sent only when _emailErrors is set, and the same flag
                    // gates every email in this file.
                    if (_emailErrors) SendEmail("Skyline PDF converter started", "Skyline PDF converter service started " + DateTime.Now + " on PC '" + _pcName + "'");

                    // SetToReady ends the process itself when _shutdown is set. Otherwise it
                    // returns false only when the node row cannot be initialised.
                    if (!SetToReady())
                    {
                        ErrorLog("Unable to set the PDF Converter to Ready", "SetToReady");
                        MessageBox.Show("Unable to set the PDF Converter to Ready", "SetToReady");
                        Environment.Exit(0);
                    }

                    // ********************
                    // Start the timers
                    // ********************
                    _timerRefresh.Start();
                    _timerWatchdog.Start();
                    _timer.Start();
                }
                else
                {
                    // A PC without a Converters row only shows data. It starts no watchdog or job
                    // timer and never marks itself ready.
                    DebugLog("This PC is not added to the Converters table");
                    UxLabelConnected.Text = "Connected";
                    UxLabelConnected.BackColor = Color.DarkGreen;
                    UxLabelConnected.ForeColor = Color.White;
                    UxButtonSQLtest.Enabled = true;

                    LoadConverterTable();
                    LoadWebsiteTable();

                    DebugLog("PDF Converter ready");
                    DebugLog("*");
                    DebugLog("");

                    _timerRefresh.Start();
                }
            }

            catch (Exception ex)
            {
                // Frame 0 of the exception's trace is the throwing frame. GetFileLineNumber
                // returns 0 when no file and line information is available.
                int intLineNum = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                ErrorLog("Unexpected Error at line " + intLineNum + ": " + ex.Message, "Continue()");

                ErrorLog("Unable to start the PDF Converter service on PC name " + _pcName, "Continue()");
                MessageBox.Show("Unable to start the PDF Converter service on PC name " + _pcName + Environment.NewLine + ex.Message, "PDF Converter Status Error");
                if (_emailErrors) SendEmail("PDF Converter Status Error", "Unable to start the PDF Converter service on PC name " + _pcName + Environment.NewLine + ex.Message);
                // TakeOffline is called here instead of Environment.Exit, so the form stays open
                // after an unexpected start-up error.
                TakeOffline();
            }
        }

        /// <summary>
        /// The tick runs three checks in order: the periodic sweep for stuck processes, the job
        /// deadline, and the online flag. Both the deadline restart and the online case return
        /// early, so one tick causes at most one restart.
        /// </summary>
        private void TimerWatchdog(object sender, ElapsedEventArgs e)
        {
            // The counter grows by one per tick and is reset once it passes 900, so the sweep
            // starts on every 901st tick.
            _officeRestartCounter++;

            // **********************************************
            // Periodically kill old Office programs
            // **********************************************
            if (_officeRestartCounter > 900)
            {
                _officeRestartCounter = 0;
                DebugLog($"*** Watchdog timer looking for stuck Office programs at {DateTime.Now}");
                // The sweep runs on a BackgroundWorker, so this tick does not wait for the
                // processes to be checked.
                KillStuckOfficePrograms(_officeTimeout);
            }

            // ********************************************************
            // Kick this PDF Converter off if it is on alert status ERROR
            // ********************************************************
            Nullable<DateTime> startTimeUTC = null;
            string logMessage = string.Empty;

            // Each tick uses its own short-lived context rather than the shared dbContext. It is
            // disposed when the using block ends, including on the early returns inside it.
            using (var dbContext = new EntitiesModel(_connectionString))
            {
                // A null start time means no job start is recorded for this node. That takes the
                // else path, which re-arms the one-time deadline log.
                startTimeUTC = DatabaseHelper.GetConverterStartTime(dbContext, _PdfConverterId);

                if (startTimeUTC.HasValue)
                {
                    // **********************
                    // Get the timeout value 
                    // **********************
                    var timeObjectUTC = startTimeUTC.Value;
                    // The deadline is the start time plus _neeviaTimeout minutes plus 3 more. For
                    // example, a start at 10:00 with a timeout of 15 gives 10:18, and the first
                    // tick after 10:18 restarts the node.
                    var timeError = timeObjectUTC.AddMinutes(_neeviaTimeout + 3);

                    // _StartTimeLogged keeps the deadline message to one line per recorded start
                    // time instead of one per tick.
                    if (!_StartTimeLogged)
                    {
                        DebugLog($"*** Watchdog timer - Job start time: {startTimeUTC}. Timeout time: {timeError}");
                        _StartTimeLogged = true;
                    }

                    // **************************************
                    // Compare with the current time
                    // **************************************
                    if (DateTime.Now > timeError)
                    {
                        logMessage = $"The PDF Converter has timed out at while converting document '{_job.Filename}'. The job started at {startTimeUTC} on PC '{_pcName}' at URL {_skylineInstance.SkylineUrl}. The timeout value was: {timeError}";
                        DebugLog("*** " + logMessage);
                        ErrorLog(logMessage, "TimerWatchdog");

                        // ***********************
                        // Send an error alert
                        // ***********************
                        DebugLog("*** Sending error email");
                        if (_emailErrors) SendEmail("PDF Converter timeout", logMessage);

                        // **********************************************
                        // Restart this PDF Converter and reset this job
                        // **********************************************
                        RestartConverterAndSetToError();

                        // **********************************
                        // Exit the procedure on an error 
                        // **********************************
                        return;
                    }
                }
                else
                {
                    _StartTimeLogged = false;
                }

                // **************************************************
                // Kick this PDF Converter off if it is not online
                // **************************************************
                if (DatabaseHelper.IsConverterOnline(dbContext, _PdfConverterId))
                {
                    return;
                }
            }

            // ****************************************
            //  Abort and restart this Converter
            // ****************************************
            DebugLog("*** The Watchdog timer kicked in because the Converter was set offline.");
            logMessage = "The PDF Converter was taken offline while converting document '" + _job.Filename + "' on PC '" + _pcName + "' at URL " + _skylineInstance.SkylineUrl;
            ErrorLog(logMessage, "TimerWatchdog");
            if (_emailErrors) SendEmail("PDF Converter offline", logMessage);

            DebugLog("*** Setting document to Error and restating the PDF Converter ");
            RestartConverterAndSetToError();
        }

        /// <summary>
        /// The website is told first, then the processes are ended, and only then is the job
        /// deleted and the node reset. The watchdog stays stopped through all of these steps.
        /// </summary>
        private void RestartConverterAndSetToError()
        {
            // The watchdog waits while the restart runs, so a restart that outlasts its 2-second
            // tick is not started a second time.
            _timerWatchdog.Stop();

            // **********************************************
            // Send the status change back to the website
            // **********************************************
            try
            {
                // The job is reported as "error" with the count argument 0 and the current page
                // count. A failed call is only logged, so the local reset still runs.
                _proxy.DocumentStatusChange(_job.Guid, 0, GetPageCount(), _job.FileExtn, "error");
            }
            catch (Exception)
            {
                ErrorLog("Unable to set the document to Error", "RestartConverterAndSetToError");
            }

            // **************************************
            // Kill any running instances of Office
            // **************************************
            DebugLog("Killing all running instances of Office programs");
            string error;
            // A process that cannot be ended is logged only, and the reset continues.
            if (!KillOfficeProgramsNow(out error))
            {
                ErrorLog("!!! Unable to kill Office programs: " + error, "RestartConverterAndSetToError");
            }

            // ***************************************************
            // Delete the job and set the PDF Converter to default
            // ***************************************************
            DebugLog("Deleting the job and resetting the PDF Converter");
            DeleteJobAndResetConverter();

            // *****************************
            // Set the PDF Converter online
            // *****************************
            DebugLog("Setting the PDF Converter status to Ready and putting it back online");
            // The return value is not checked here. When _shutdown is set, SetToReady ends the
            // process, so the watchdog is never restarted.
            SetToReady();
            _timerWatchdog.Start();
        }

        /// <summary>
        /// The five process names are handled in a fixed order. The first exception returns false
        /// with its message, so later names are not tried. Success leaves error empty.
        /// </summary>
        private bool KillOfficeProgramsNow(out string error)
        {
            Process[] runningProcess;

            // ***************************************
            // Kill any running instances of Word
            // ***************************************
            try
            {
                runningProcess = Process.GetProcessesByName("winword");
                foreach (Process process in runningProcess)
                {
                    // Kill ends each matching process at once, without asking it to close.
                    process.Kill();
                }
            }

            catch (Exception ex)
            {
                ErrorLog("Unable to kill Word: " + ex.Message, "KillOfficeProgramsNow");
                error = "Unable to kill Word: " + ex.Message;
                return false;
            }

            // ***************************************
            // Kill any running instances of PowerPoint
            // ***************************************
            try
            {
                runningProcess = Process.GetProcessesByName("powerpnt");
                foreach (Process process in runningProcess)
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

            // ***************************************
            // Kill any running instances of Excel
            // ***************************************
            try
            {
                runningProcess = Process.GetProcessesByName("excel");
                foreach (Process process in runningProcess)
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

            // ***************************************
            // Kill any running instances of Publisher
            // ***************************************
            try
            {
                runningProcess = Process.GetProcessesByName("mspub");
                foreach (Process process in runningProcess)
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

            // ***************************************
            // Kill any running instances of OpenOffice
            // ***************************************
            try
            {
                runningProcess = Process.GetProcessesByName("soffice.bin");
                foreach (Process process in runningProcess)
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

        private void KillStuckOfficePrograms(int timeout)
        {
            var timer = new System.Timers.Timer();
            timer.Elapsed += backgroundWatcher_Elapsed;
            timer.Interval = 10000;

            DebugLog("Looking for Office applications that have been running for more than " + timeout.ToString() + " minutes");

            // The field is replaced on every call, so backgroundWatcher_Elapsed only ever checks
            // the most recent worker.
            _bwKillOffice = new BackgroundWorker();
            _bwKillOffice.DoWork += _bwKillOffice_DoWork;
            _bwKillOffice.RunWorkerCompleted += _bwKillOffice_RunWorkerCompleted;
            // The timeout in minutes travels to _bwKillOffice_DoWork as e.Argument.
            _bwKillOffice.RunWorkerAsync(timeout);
        }

        /// <summary>
        /// When this fires while the current kill worker is still busy, it logs the fact and asks
        /// that worker to cancel.
        /// </summary>
        private void backgroundWatcher_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (_bwKillOffice.IsBusy)
            {
                ErrorLog("KillStuckOfficePrograms has not responded for 10 minutes. Killing the process", "backgroundWatcher_Elapsed");
                _bwKillOffice.CancelAsync();
            }
        }

        private void _bwKillOffice_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only an empty result string counts as success, and any other value is logged as the
            // error text.
            string error = e.Result.ToString();

            if (String.IsNullOrEmpty(error))
            {
                DebugLog("No errors trying to shut down stalled Office porgrams");
            }

            else ErrorLog("Error trying to shut down Office porgrams: " + error, "_bwKillOffice_RunWorkerCompleted");
        }

        private void _bwKillOffice_DoWork(object sender, DoWorkEventArgs e)
        {
            // 15 minutes is used when the argument cannot be read as a whole number. For example,
            // an argument of 20 parses to 20.
            int timeout = 15; // Minutes
            // The result starts as the number 0. It becomes an empty string once any
            // KillProcessByName call returns true, and an exception replaces it with its message.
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
                // All five names are checked against the same age threshold in minutes. Each call
                // runs whatever the earlier ones returned, unless one throws.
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

        private void LoadConverterTable()
        {
            DebugLog("Loading tables");
            // Clearing the data source first means an empty query result leaves an empty grid
            // rather than stale rows.
            radGridPdfConverter.DataSource = null;

            DebugLog("Looking for configured PDF Converters in the database and loading the PDF Converter table");
            var converters = DatabaseHelper.GetPdfConverters(dbContext);
            if (!converters.Any())
            {
                DebugLog("No PDF Converters found");
            }
            else
            {
                DebugLog("PDF Converters found: " + converters.Count().ToString());
                radGridPdfConverter.DataSource = converters;
                // The column names used here must match properties of the returned converter
                // items, because the columns are looked up by name.
                radGridPdfConverter.Columns["Name"].BestFit();
                radGridPdfConverter.Columns["Priority"].Width = 50;
                radGridPdfConverter.Columns["Busy"].Width = 50;
                radGridPdfConverter.Columns["Online"].Width = 50;
                radGridPdfConverter.Columns["Status"].Width = 100;

                radGridPdfConverter.EnableHotTracking = true;
                // With selection turned off, rows cannot be selected, but hot tracking still
                // highlights the row under the pointer.
                radGridPdfConverter.SelectionMode = GridViewSelectionMode.None;
                // **************************************************
                // Clear the website table until the contents are loaded
                // **************************************************
                UxListInstances.Items.Clear();
                
            }
        }

        private void LoadWebsiteTable()
        {
            DebugLog("Looking for configured Skyline websites in the database");
            // The website list is kept in _skylineWebsites rather than a local, so other members
            // of this form can use it.
            _skylineWebsites = DatabaseHelper.GetSkylineInstances(dbContext);

            if (_skylineWebsites.Any())
            {
                DebugLog("Skyline websites found: " + _skylineWebsites.Count().ToString());
                UxListInstances.Items.Clear();

                foreach (var website in _skylineWebsites)
                {
                    RadListDataItem item = new RadListDataItem(website.Name);
                    UxListInstances.Items.Add(item);
                }
                // **************************************************
                // Select the first website as the current website 
                // **************************************************
                UxListInstances.Items[0].Selected = true;
            }

            // **************************************************
            // Load the "All Converters" entry in the DropDownList
            // **************************************************
            RadListDataItem allConvertersItem = new RadListDataItem();
            allConvertersItem.Text = "All Converters";
            // The "All Converters" entry is added before any converter names, which is why index 0
            // selects it below.
            UxDropDownListConverters.Items.Add(allConvertersItem);

            // **************************************************
            // Load the DropDownList with all the Converter names
            // **************************************************
            DebugLog("Looking for configured PDF Converter names in the database");
            var converterNames = DatabaseHelper.GetPdfConverterNames(dbContext);
            foreach (string name in converterNames)
            {
                RadListDataItem item = new RadListDataItem();
                item.Text = name;
                UxDropDownListConverters.Items.Add(item);
            }
            UxDropDownListConverters.SelectedIndex = 0;
        }

        /// <summary>
        /// Updates the various status values on the form
        /// </summary>
        private void RefreshData()
        {
            try
            {
                // DoEvents handles pending window messages before the slower service and database
                // reads. Any exception in the block is discarded, so the form keeps its previous
                // values.
                Application.DoEvents();

                // ************************
                // Get the DC Start status
                // ************************
                UxTextBoxDCStartStatus.Text = NeeviaHelper.GetServiceStatus("DCStart");

                // ********************************
                // Get the PDF Converter status
                // ********************************
                _pdfConverterServiceStatus = NeeviaHelper.GetServiceStatus("Skyline PDF Converter");
                // This also updates the shared flag that Continue first set, so the Stop button
                // follows the latest status.
                _pdfConverterServiceRunning = IsServiceRunning(_pdfConverterServiceStatus);
                UxButtonStop.Enabled = _pdfConverterServiceRunning;

                UxTextBoxConversions.Text = _totalConversions.ToString();
                UxTextBoxPdfConverterStatus.Text = _pdfConverterServiceStatus;
                UxTextBoxErrorCount.Text = _totalErrors.ToString();

                // ********************************
                // Refresh the jobs currently in progress
                // ********************************
                var jobs = DatabaseHelper.GetJobDetails(dbContext);
                radGridViewJobs.DataSource = jobs;

            }

            catch (Exception)
            {
                // **************************************
                // Silently discard any errors found
                // **************************************
            }
        }

        /// <summary>
        /// Passed the status name as a string, will return true if that status is running 
        /// </summary>
        /// <param name="statusName"></param>
        /// <returns></returns>
        private bool IsServiceRunning(string statusName)
        {
            // The match is exact and case-sensitive. "Stopped" and "Service not found" give false,
            // while "Running" and any other text, such as a pending state, give true.
            switch (statusName)
            {
                case "Service not found":
                    return false;
                case "Stopped":
                    return false;
                case "Running":
                    return true;
                default:
                    return true;
            }
        }

        /// <summary>
        /// The recipient list is read from the EmailTo setting. A null or empty setting returns
        /// null and leaves the UxSMTPto box unchanged.
        /// </summary>
        private string[] GetEmailList()
        {
            string[] emailTo = null;
            string semicolonDelimitedList = Zalrivex.Skyline.Converter.Common.ConfigHelper.GetString("EmailTo");

            if (String.IsNullOrEmpty(semicolonDelimitedList)) return null;
            UxSMTPto.Text = semicolonDelimitedList;
            try
            {
                // The list is split on semicolons without trimming. For example, "A; B;" gives
                // "A", " B" and a final empty entry.
                emailTo = semicolonDelimitedList.Split(';');
            }

            catch (Exception ex)
            {
                int intLineNum = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                ErrorLog("Unexpected Error at line " + intLineNum + ": " + ex.Message, "GetEmailList");
            }
            return emailTo;
        }

        private void GetNeeviaPath()
        {
            // Both boxes show "Not Found" until a folder is confirmed, and every failure path
            // below ends the process.
            UxTextBoxNeeviaInDir.Text = "Not Found";
            UxTextBoxNeeviaErrorDir.Text = "Not Found";
            try
            {
                RegistryKey localMachine = Microsoft.Win32.Registry.LocalMachine;
                // OpenSubKey opens the key read-only and returns null when the key is missing.
                // That null leads to the install message and exit.
                RegistryKey regKey = localMachine.OpenSubKey(@"SOFTWARE\Neevia.Com\docConverterPro");
                if (regKey != null)
                {
                    // The folder is built from the registry PATH value, so a PATH of C:\Conv gives
                    // C:\Conv\DEF_FOLDERS\IN. A missing PATH value throws, and the catch below
                    // ends the process.
                    _neeviaInFolder = Path.Combine(regKey.GetValue("PATH").ToString(), "DEF_FOLDERS", "IN");
                    DebugLog("neevia IN Folder= " + _neeviaInFolder);
                    if (!Directory.Exists(_neeviaInFolder))
                    {
                        ErrorLog("Unable to find the Neevia In Folder: " + _neeviaInFolder, "Fatal error: GetNeeviaPath");
                        MessageBox.Show("Unable to find the Neevia In Folder: " + _neeviaInFolder, "Fatal error: GetNeeviaPath");
                        Environment.Exit(0);
                    }

                    UxTextBoxNeeviaInDir.Text = _neeviaInFolder;

                    // The ERROR folder is built from the same PATH value, so C:\Conv gives
                    // C:\Conv\DEF_FOLDERS\ERROR.
                    _neeviaErrorFolder = Path.Combine(regKey.GetValue("PATH").ToString(), "DEF_FOLDERS", "ERROR");
                    if (!Directory.Exists(_neeviaErrorFolder))
                    {
                        ErrorLog("Unable to find the Neevia Error Folder: " + _neeviaErrorFolder, "Fatal error: GetNeeviaPath");
                        MessageBox.Show("Unable to find the Neevia Error Folder: " + _neeviaErrorFolder, "Fatal error: GetNeeviaPath");
                        Environment.Exit(0);
                    }
                    else
                    {
                        DebugLog("neevia Error Folder= " + _neeviaErrorFolder);
                        UxTextBoxNeeviaErrorDir.Text = _neeviaErrorFolder;
                    }
                }
                else
                {
                    MessageBox.Show("The Neevia Document Converter needs to be installed before the PDF Converter is run.", "Neevia Document Converter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Environment.Exit(0);
                }
            }

            catch (Exception ex)
            {
                int intLineNum = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                ErrorLog("Unexpected Error at line " + intLineNum + ": " + ex.Message, "Fatal Error: GetNeeviaPath");
                MessageBox.Show("Unexpected Error at line " + intLineNum + ": " + ex.Message, "Fatal Error: GetNeeviaPath");
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// The method stops DCStart if it runs, clears the IN folder and the conversion folder,
        /// then starts DCStart again and waits for it. Success returns true with an empty error.
        /// </summary>
        private bool RestartNeeviaService(string callingProcedure, out string error)
        {
            // sectionCount records the last step reached, so an unexpected error can be logged
            // with where it happened. It reaches 3 only when a stop was needed.
            int sectionCount = 0;

            DebugLog("RestartNeeviaService called by " + callingProcedure);

            sectionCount = 1;
            try
            {
                string DCStartStatus = NeeviaHelper.GetServiceStatus("DCStart");
                // An exact match on "Service not found" returns at once, before anything is
                // stopped or cleared.
                if (DCStartStatus == "Service not found")
                {
                    ErrorLog("!!! Service DCStart not found", "RestartNeeviaService");
                    error = "Service DCStart not found";
                    return false;
                }

                sectionCount = 2;
                _dcStartServiceRunning = IsServiceRunning(DCStartStatus);
                int counter = 0;

                if (_dcStartServiceRunning)
                {
                    sectionCount = 3;
                    //**************************************************
                    // Neevia does not reliably stop the service so we 
                    // do it manually first
                    // *************************************************
                    DebugLog("Stopping service DCStart");
                    NeeviaHelper.StopService("DCStart");

                    // *************************************************
                    // Wait for the service to stop
                    // *************************************************
                    _dcStartServiceRunning = IsServiceRunning(DCStartStatus);
                    while (_dcStartServiceRunning)
                    {
                        Thread.Sleep(1000);
                        counter++;
                        DCStartStatus = NeeviaHelper.GetServiceStatus("DCStart");
                        _dcStartServiceRunning = IsServiceRunning(DCStartStatus);
                        // The counter is checked after the status is re-read, so the loop breaks
                        // on its 31st pass, after about 31 seconds of sleeping. A service that is
                        // still running is only logged, and the restart carries on.
                        if (counter > 30)
                        {
                            // ********************
                            // Timeout after 30 seconds
                            // ********************
                            break;
                        }
                        DebugLog(counter + " Waiting for the service DCStart to stop...");
                    }
                    if (_dcStartServiceRunning)
                    {
                        ErrorLog("!!! Unable to stop Service DCStart after 30 seconds", "RestartNeeviaService");
                    }
                }

                // ***********************************
                // Clear Neevia underfolder "IN"
                // ***********************************
                int clearCounter = 0;
                // Each failed clear waits one second before the next try. The loop gives up after
                // the 11th failure, and one more call below decides whether to log an error.
                while (!NeeviaHelper.ClearNeeviaFolders(_neeviaInFolder))
                {
                    clearCounter++;
                    DebugLog("Attempting to clear the Neevia folders. Retry: " + clearCounter.ToString());
                    Thread.Sleep(1000);
                    if (clearCounter > 10)
                    {
                        break;
                    }
                }
                if (!NeeviaHelper.ClearNeeviaFolders(_neeviaInFolder))
                    {
                        ErrorLog("!!! Unable to clear Neevia folders", "RestartNeeviaService");
                    }


                // ***********************************
                // Clear the out folder
                // *********************************** 
                DebugLog("Clearing conversion folder");
                // A failure here returns before DCStart is started again, so the service is left
                // stopped.
                if (!ClearConversionFolder())
                {
                        ErrorLog("!!! Unable to clear the conversions folder", "RestartNeeviaService");
                        error = "Unable to clear the conversions folder";
                        return false;
                }

                // ***********************************
                // Start service DCStart
                // ***********************************
                DebugLog("Starting service DCStart");
                NeeviaHelper.StartService("DCStart");

                // **********************************
                // Allow service DCStart time to start
                // **********************************
                DCStartStatus = NeeviaHelper.GetServiceStatus("DCStart");
                _dcStartServiceRunning = IsServiceRunning(DCStartStatus);
                counter = 0;
                // The wait ends as soon as IsServiceRunning returns true, which includes any
                // status other than "Stopped" or "Service not found". Otherwise it gives up after
                // 181 one-second sleeps.
                while (!_dcStartServiceRunning)
                {
                    Thread.Sleep(1000);
                    counter++;
                    DCStartStatus = NeeviaHelper.GetServiceStatus("DCStart");
                    _dcStartServiceRunning = IsServiceRunning(DCStartStatus);
                    if (counter > 180)
                    {
                        // **********
                        // 3 minutes
                        // **********
                        break;
                    }
                    DebugLog(counter + " Waiting for the service DCStart to start...");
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
                ErrorLog("Unexpected Error in section " + sectionCount + ": " + ex.Message, "RestartNeeviaService");
                error = ex.Message;
                return false;
            }
            error = string.Empty;
            return true;
        }

        /// <summary>
        /// A set _shutdown flag takes the node offline and ends the process before any database
        /// change. Otherwise all of this node's jobs are deleted and the node row is initialised,
        /// and the result of that initialise call is returned.
        /// </summary>
        private bool SetToReady()
        {
            // ***********************************
            // Exit if shutdown has been requested
            // ***********************************
            if (_shutdown)
            {
                DebugLog("Shutdown requested");
                TakeOffline();
                Environment.Exit(0);
            }

            // ************************************
            // Ensure no jobs for this converter remain in the database
            // ************************************

            DebugLog("SetToReady - Deleting all the jobs allocalted to this PDF Converter");
            // A failed job deletion is only logged. The node row is still initialised and can
            // still return true.
            var result = DatabaseHelper.DeleteAllJobs(dbContext, _PdfConverterId);

            if (result)
            {
                DebugLog("All jobs deleted OK");
            }
            else
            {
                ErrorLog("Error deleting all jobs allocated to this PDF Converter ID: " + _PdfConverterId, "SetToComplete");
            }

            // ***********************************
            // Reset the database values for busy
            // ***********************************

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
        /// The node is first marked Complete. The method then waits for the scheduler to set it to
        /// Ready, and deletes the jobs and initialises the row whether or not Ready arrived.
        /// </summary>
        private void SetToComplete()
        {
            // ***********************************
            // Exit if shutdown has been requested
            // ***********************************
            if (_shutdown)
            {
                DebugLog("Shutdown requested");
                TakeOffline();
                Environment.Exit(0);
            }

            // **********************
            // Set to Complete
            // **********************
            DebugLog("Setting the converter status to Complete, not busy, online and clearing Start Time");
            if (DatabaseHelper.SetConverterToComplete(_PdfConverterId, dbContext))
            {
                DebugLog("PDF Converter set to status Complete");
            }
            else
            {
                ErrorLog("!!! Unable to set the PDF Converter status to Complete", "SetToComplete");
            }

            // i counts the one-second waits for the scheduler. It reaches 60 on the last pass,
            // after about 60 seconds of sleeping.
            int i = 0;

            // ***********************************
            // Check converter is set to "ready"
            // ***********************************
            while (!DatabaseHelper.ConverterSetToReady(_PdfConverterId, dbContext))
            {
                i++;
                DebugLog(i + " Waiting for the PDF Scheduler to set the status to Ready");
                Thread.Sleep(1000);
                if (i > 59)
                {
                    ErrorLog("The PDF Scheduler has not responded within 60 seconds", "SetToComplete");
                    // The alert is sent once, and then the loop ends so the cleanup below still
                    // runs.
                    if (_emailErrors) SendEmail("Critical error on the Skyline website " + _skylineInstance.SkylineUrl, "The PDF Scheduler Service has not reset the status of the PDF Converter on '" + _pcName + "' after 60 seconds. The PDF Scheduler service may have stopped. The Upload function will no longer work on the Skyline website " + _skylineInstance.SkylineUrl + " until this problem is cleared");
                    break;
                }
            }
            // ************************************
            // Ensure no jobs for this converter remain in the database
            // ************************************

            DebugLog("SetToComplete - Deleting all the jobs allocalted to this PDF Converter");
            var result = DatabaseHelper.DeleteAllJobs(dbContext, _PdfConverterId);

            if (result)
            {
                DebugLog("All jobs deleted OK");
            }
            else
            {
                ErrorLog("Error deleting all jobs allocated to this PDF Converter ID: " + _PdfConverterId, "SetToComplete");
            }

            // ***********************************
            // Reset the database values for busy
            // ***********************************
            DatabaseHelper.InitialiseConverter(dbContext, _PdfConverterId);
        }
    }
}
