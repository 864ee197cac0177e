/*
 * Runs the converter's main window. On load it reads the SQL credentials from configuration,
 * preferring the encrypted entries and falling back to the plain ones. It then reads the timeout,
 * e-mail and debug settings into static fields that the rest of the form shares. A background
 * worker checks whether the SkylineConverter database exists, and its completion handler either
 * reports the failure, offers to create the database, or checks the Status table, applies a schema
 * snapshot, adds a missing status row and saves the credentials in encrypted form. The conversion
 * and watchdog timers are built and Continue is called only on that last path, and closing the
 * form calls TakeOffline.
 */
using Zalrivex.Skyline.Converter.App.Classes;
using Zalrivex.Skyline.Converter.App.Ui;
using Zalrivex.Skyline.Converter.App.WebService;
using Zalrivex.Skyline.Converter.Common;
using Zalrivex.Skyline.Converter.SendGrid;
using Ghostscript.NET;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Skyline.Upgrade.Classes;
using static Zalrivex.Skyline.Converter.App.Classes.Global;

namespace Zalrivex.Skyline.Converter.App
{
	public partial class FormConverter : Form
	{
		/// <summary>
		/// Filled by GetEmailList when Start runs.
		/// </summary>
		private static string[] _emailTo;

		private static string _pcName;

		/// <summary>
		/// Passed to EntitiesModel and to the database delete routine in the completion handler, so
		/// it must hold the connection string before that handler runs.
		/// </summary>
		private static string _connectionString;

		private static string _companyName;

		/// <summary>
		/// Minutes, held at 15 or more once Start has run.
		/// </summary>
		private static int _officeTimeout;

		private static string _dcStartServiceStatus;

		private static bool _dcStartServiceRunning;

		private static string _pdfConverterServiceStatus;

		private static int _totalConversions;

		private static int _totalErrors;

		/// <summary>
		/// SQL server instance name, taken from the encrypted config entry or, if that comes back
		/// empty, from the plain one.
		/// </summary>
		public static string _instance;

		private static string _username;

		/// <summary>
		/// Also passed to MaskPassword, so the logged connection string does not show it.
		/// </summary>
		private static string _password;

		private static Guid _PdfConverterId;

		private static bool _StartTimeLogged;

		private External _proxy;

		/// <summary>
		/// Created only when the database checks pass. Elapsed calls TimerTick, and a
		/// System.Timers.Timer without a synchronizing object raises it on a thread-pool thread,
		/// not the UI thread.
		/// </summary>
		private System.Timers.Timer _timer;

		/// <summary>
		/// Raises TimerWatchdog every 2000 ms once it has been started.
		/// </summary>
		private System.Timers.Timer _timerWatchdog;

		private int _officeRestartCounter;

		private DateTime _startTime;

		/// <summary>
		/// Start attaches the handlers. DoWork reads the connection string from e.Argument, so
		/// whatever runs this worker must pass that string as the argument.
		/// </summary>
		private BackgroundWorker bw = new BackgroundWorker();

		private string _neeviaInFolder;

		private string _neeviaErrorFolder;

		/// <summary>
		/// Minutes, held at 7 or more once Start has run.
		/// </summary>
		private static int _neeviaTimeout;

		private static BackgroundWorker _bwKillOffice;

		private List<SkylineWebsite> _skylineWebsites;

		private TabControl tabControl1;

		private TabPage tabPage1;

		private GroupBox groupBox2;

		private RadButton UxButtonSQLtest;

		private RadLabel radLabel16;

		private RadLabel radLabel15;

		private RadTextBox UxPassword;

		private RadTextBox UxUsername;

		private RadLabel radLabel11;

		private RadTextBoxControl UxDatabase;

		private TabPage tabPage2;

		private RadButton UxButtonNeeviaIn;

		private RadButton UxButtonConverterIn;

		private RadButton UxButtonDebugDir;

		private RadButton UxButtonNeeviaErr;

		private RadLabel radLabel10;

		private RadTextBox UxTextBoxNeeviaErrorDir;

		private RadLabel UxLabelNeeviaIn;

		private RadTextBox UxTextBoxNeeviaInDir;

		private RadLabel UxLabelConverterIn;

		private RadTextBox UxTextBoxConverterInDir;

		private RadLabel radLabel8;

		private RadTextBox UxTextBoxDebugDir;

		private ListBox listBox0;

		private RadLabel UxLabelConnected;

		private GroupBox groupBoxConverters;

		private RadGridView radGridPdfConverter;

		private RadButton UxButtonAddConverter;

		private RadLabel UxLabelPriority;

		private RadTextBox UxTextBoxPcName;

		private RadLabel UxLabelPcName;

		private RadSpinEditor UxSpinPriority;

		private GroupBox groupBox1;

		private RadButton UxButtonSave;

		private RadLabel radLabel12;

		private RadTextBox UxCompanyName;

		private RadLabel radLabel13;

		private RadTextBox radTextBox2;

		private RadButton UxButtonTest;

		private RadTextBox UxSMTPto;

		private RadLabel radLabel7;

		private RadTextBox radTextBox8;

		private RadLabel radLabel4;

		private RadLabel radLabel20;

		private RadLabel radLabel22;

		private RadLabel radLabel21;

		private RadLabel radLabel24;

		private RadCheckBox UxCheckBoxOnline;

		private RadSpinEditor UxSpinConverterPriority;

		private RadButton UxButtonUpdate;

		private RadTextBox UxTextBoxPdfConverter;

		private GroupBox groupBoxServices;

		private RadButton UxButtonSaveTimeout;

		private RadTextBox UxTextBoxNeeviaTimeout;

		private RadLabel radLabel9;

		private RadTextBox UxTextBoxDCStartStatus;

		private RadLabel radLabel23;

		private RadButton UxButtonRestart;

		private GroupBox groupBoxWebsites;

		private RadButton UxButtonAddWebsite;

		private RadButton UxButtonUpdateWebsite;

		private RadTextBox UxTextBoxInstanceErrors;

		private RadTextBox UxTextBoxInstanceDriver;

		private RadLabel radLabel30;

		private RadLabel radLabel29;

		private RadTextBox UxTextBoxInstanceDocuments;

		private RadLabel radLabel28;

		private RadTextBox UxTextBoxInstanceUpload;

		private RadTextBox UxTextBoxInstanceUrl;

		private RadLabel radLabel27;

		private RadLabel radLabel26;

		private RadTextBox UxTextBoxInstanceName;

		private RadLabel radLabel25;

		private RadButton UxButtonDeleteConverter;

		private RadLabel radLabel18;

		private RadGridView radGridViewJobs;

		private RadButton radButton7;

		private RadButton radButton6;

		private RadButton radButton5;

		private RadButton radButton4;

		private RadButton UxButtonTestURL;

		private RadListControl UxListInstances;

		private TabPage tabPage3;

		private RadButton UxButtonLoadErrors;

		private RadGridView radGridErrors;

		private RadButton UxButtonClose;

		private RadButton UxButtonClearErrors;

		private RadDateTimePicker UxDateTimePicker;

		private System.Windows.Forms.Label UxLabelFromDate;

		private RadButton radButtonRefresh;

		private RadLabel UxLabelOnline;

		private RadCheckBox UxCheckBoxWebsiteOnline;

		private RadButton UxButtonDeleteWebsite;

		private RadCheckBox UxCheckBoxEmailErrors;

		private RadTextBox UxTextBoxOfficeTimeout;

		private RadLabel radLabel31;

		private RadDropDownList UxDropDownListConverters;

		private System.Windows.Forms.Label UxLabelConverters;

		private RadTextBox UxTextBoxPdfConverterStatus;

		private RadLabel radLabel32;

		private RadLabel UxLabelAreadyAdded;

		private RadButton UxButtonStop;

		private RadTextBox UxTextBoxErrorCount;

		private RadLabel radLabel33;

		private RadTextBox UxTextBoxConversions;

		private RadLabel radLabel34;

		private RadButton UxButtonExport;

		private System.Windows.Forms.Timer _timerRefresh;

		private System.Windows.Forms.Label UxLabelVersion;

		private RadCheckBox UxCheckBoxBusy;

		private RadLabel radLabel14;

		private RadTextBoxControl UxTextBoxErrorDetails;

		private RadCheckBox UxCheckBoxWait;

		private RadButton UxButtonResetErrors;

		private RadCheckBox UxCheckBoxDebug;

		private IContainer components = null;

		public FormConverter()
		{
			InitializeComponent();
			// Subscribing here means every close of the window goes through TakeOffline.
			FormClosing += Form1_FormClosing;
		}

		private void Form1_FormClosing(object sender, FormClosingEventArgs e)
		{
			TakeOffline();
		}

		private void Form1_Load(object sender, EventArgs e)
		{
			// When decryption gives null or empty, the plain key is used instead. After a
			// successful connect the completion handler saves encrypted values and blanks the
			// plain keys, so later loads read only the encrypted entries.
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
			UxDatabase.Text = _instance;
			UxUsername.Text = _username;
			UxPassword.Text = _password;
			UxDateTimePicker.Value = DateTime.Now;
			// Stops the date filter from being set later than the moment the form loaded.
			UxDateTimePicker.MaxDate = DateTime.Now;
			UxLabelVersion.Text = "Version " + Application.ProductVersion;

			// A missing or unreadable DebugMode setting gives null, which is treated as off.
			_debugMode = ConfigHelper.GetBoolean("DebugMode") ?? false;
			if (!_debugMode)
			{
				listBox0.Items.Add("Debug Mode is OFF");
				UxCheckBoxDebug.CheckState = CheckState.Unchecked;
			}
			else
			{
				UxCheckBoxDebug.CheckState = CheckState.Checked;
			}
			UxTextBoxDebugDir.Text = DebugHelper.LogFolder;
			// If the log file cannot be created, _debugMode is switched off for the session after
			// the checkbox has already been set from the config value.
			if (!DebugHelper.CreateLogFile("ConverterService.txt"))
			{
				EventLogHelper.WriteEventLog("Unable to create the Logfile directory. Debugging is turned off", "Skyline PDF Converter", ConverterEnums.ErrLogType.Error);
				_debugMode = false;
			}
			Start();
		}

		/// <summary>
		/// Reads the remaining settings and attaches the SQL worker's handlers; it does not run the
		/// worker. Any exception is logged with the line number of the frame that threw it, shown
		/// in a message box, e-mailed if error e-mails are on, and ends with TakeOffline.
		/// </summary>
		private void Start()
		{

			DebugLog("");
			DebugLog("");
			DebugLog("");
			DebugLog("=========================================================");
			DebugLog("Skyline PDF Converter started " + DateTime.Now.ToString());
			DebugLog("=========================================================");
			DebugLog("");
			try
			{
				_emailTo = GetEmailList();
				_companyName = ConfigHelper.GetString("CompanyName");
				UxCompanyName.Text = _companyName;
				// The text box has already been filled with the raw value, so only the log shows
				// the placeholder for an empty name.
				if (string.IsNullOrEmpty(_companyName))
				{
					_companyName = "* Not Set *";
				}
				DebugLog("Company name: " + _companyName);
				_emailErrors = ConfigHelper.GetBoolean("EmailErrors") ?? false;
				UxCheckBoxEmailErrors.Checked = _emailErrors;
				// Missing setting gives 15, and 10 is raised to 15 and saved back as "15", while
				// 20 is kept unchanged.
				int? officeTimeOut = ConfigHelper.GetInt("OfficeTimeout");
				if (officeTimeOut != null)
				{
					_officeTimeout = officeTimeOut.Value;
				}
				else
				{
					_officeTimeout = 15;
				}
				if (_officeTimeout < 15)
				{
					DebugLog("OfficeTimeout vas set to " + _officeTimeout + " minutes. Reset to 15 minutes");
					_officeTimeout = 15;
					ConfigHelper.Save("OfficeTimeout", "15");
				}
				UxTextBoxOfficeTimeout.Text = _officeTimeout.ToString();
				// The same floor rule with 7 minutes, but a raised value here is not written back
				// to configuration.
				int? neeviaTimeOut = ConfigHelper.GetInt("NeeviaTimeOut");
				if (neeviaTimeOut != null)
				{
					_neeviaTimeout = neeviaTimeOut.Value;
				}
				else
				{
					_neeviaTimeout = 7;
				}
				DebugLog("Neevia Timout = " + _neeviaTimeout);
				if (_neeviaTimeout < 7)
				{
					_neeviaTimeout = 7;
					DebugLog("Neevia Timeout set to default value 7 minutes");
				}
				UxTextBoxNeeviaTimeout.Text = _neeviaTimeout.ToString();
				DebugLog("Looking for Neevia Path in the registry");
				GetNeeviaPath();
				_pcName = Environment.MachineName;
				DebugLog("PC Name: " + _pcName);
				UxTextBoxPcName.Text = _pcName;
				bw.DoWork += bw_ConnectToSql;
				bw.RunWorkerCompleted += bw_ConnectToSQLCompleted;
			}
			catch (Exception ex)
			{
				int lineNumber = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
				ErrorLog("Unexpected Error at line " + lineNumber + ": " + ex.Message, "Start");
				ErrorLog("Unable to start the PDF Converter service on PC name " + _pcName, "Start()");
				MessageBox.Show("Unable to start the PDF Converter service on PC name " + _pcName + Environment.NewLine + ex.Message, "PDF Converter Status Error");
				if (_emailErrors) SendEmail("PDF Converter Status Error", "Unable to start the PDF Converter service on PC name " + _pcName + Environment.NewLine + ex.Message);
				TakeOffline();
			}
		}

		/// <summary>
		/// Runs on the worker thread, so it only logs and calls the existing-database check, and it
		/// passes the result back through e.Result for the completion handler. The connection is
		/// handed to the helper unopened.
		/// </summary>
		private void bw_ConnectToSql(object sender, DoWorkEventArgs e)
		{
			string connectionString = e.Argument.ToString();
			SqlConnection connection = new SqlConnection(connectionString);
			string displayConnectionString = DebugHelper.MaskPassword(connectionString, _password);
			DebugLog("Looking for database SkylineConverter using: '" + displayConnectionString + "'");
			DbOperation operation = DatabaseHelper.CheckDatabaseExists(connection, "SkylineConverter");
			e.Result = operation;
		}

		/// <summary>
		/// Runs on the UI thread. Error and DatabaseNotExists have their own branches, and any
		/// other result is treated as "database found" and runs the full setup.
		/// </summary>
		private void bw_ConnectToSQLCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			switch ((DbOperation)e.Result)
			{
				case DbOperation.Error:
					MessageBox.Show("Unable to connect to the SQL server instance: " + _instance, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					ErrorLog("Unable to connect to the SQL server instance: " + _instance + "\n\n", "bw_ConnectToSQLCompleted");
					UxLabelConnected.Text = "Not connected";
					UxLabelConnected.BackColor = Color.DarkOrange;
					UxLabelConnected.ForeColor = Color.White;
					UxButtonSQLtest.Enabled = true;
					break;
				case DbOperation.DatabaseNotExists:
					ErrorLog("The database does not exist", "bw_ConnectToSQLCompleted");
					// The modal dialog sets the DatabaseCreated flag read from Global. Even after
					// a successful creation this branch leaves the form marked not connected and
					// starts no timers; it only fills the credential boxes for the next connection
					// attempt.
					using (FrmDbUpdate frmDbUpdate = new FrmDbUpdate(_instance, _username, _password))
					{
						frmDbUpdate.ShowDialog();
					}
					if (DatabaseCreated)
					{
						MessageBox.Show("SkylineConverter database created OK", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						UxUsername.Text = "Skyline";
						UxPassword.Text = "Skyline";
					}
					UxLabelConnected.Text = "Not Connected";
					UxLabelConnected.BackColor = Color.DarkOrange;
					UxLabelConnected.ForeColor = Color.White;
					break;

				default:
				{
					// Handles pending window messages so the UI can repaint before the database
					// work below blocks the UI thread.
					Application.DoEvents();
					DebugLog("Database SkylineConverter found OK");
					DebugLog("Looking for the Status table in the database");
					// dbContext is shared through Global, so the rest of the program uses this
					// context.
					dbContext = new EntitiesModel(_connectionString);

					if (DatabaseHelper.StatusTableExist(dbContext))
					{
						DebugLog("Found the Status table in the database. Checking its version");
						try
						{
							// FirstOrDefault gives Guid.Empty when the table has no rows, and
							// CheckStatuses then fills it. If StatusId is not a Guid column, this
							// query throws and control moves to the catch, which treats the
							// database as incompatible.
							var testStatusId = dbContext.Status.Select(s => s.StatusId).FirstOrDefault();
							if (testStatusId == Guid.Empty)
							{
								string errorMessage = string.Empty;
								if (!DatabaseHelper.CheckStatuses(dbContext, out errorMessage)){
									ErrorLog("Error adding the statuses to the Status table: " + errorMessage, "bw_ConnectToSQLCompleted");
									MessageBox.Show("Error adding the statuses to the Status table. Unable to continue.\n\n " + errorMessage, "Critial Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand);
									// A failed status setup ends the process at once, with no
									// return to the form.
									Environment.Exit(0);
								}
							}

							// OK -> the primary key in the status table is a Guid

							DebugLog("The primary key in the Status table is a Guid. Table version OK");
						}
						catch (Exception ex)
						{
							ErrorLog("Error trying to read the Status table: " + ex.Message, "bw_ConnectToSQLCompleted");
							DialogResult msboxRes = MessageBox.Show("The existing SkylineConverter database is no longer compatible with this version of Skyline PDF Converter. It will be re-created", "Skyline PDF Converter Setup", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
							// Cancel ends the process, while OK deletes the database and opens the
							// creation dialog again.
							if (msboxRes == DialogResult.Cancel) Environment.Exit(0);

							if (!DeleteSkylineConverterDatabase(_connectionString))
							{
								// Application.Exit only asks the message loop to close the forms,
								// so the return is needed to stop the rest of this handler from
								// running against a deleted database.
								Application.Exit();
								return;
							}
							DebugLog("SkylineConverter database deleted OK. Re-creating it");
							using (FrmDbUpdate frmDbUpdate = new FrmDbUpdate(_instance, _username, _password))
							{
								frmDbUpdate.ShowDialog();
							}
							if (!DatabaseCreated)
							{
								ErrorLog("Critical Error. Unable to re-create the SkylineConverter database", "bw_ConnectToSQLCompleted");
								MessageBox.Show("Unable to re-create the SkylineConverter database", "Critical Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
								Environment.Exit(0);
							}
						}
					}
					else
					{
						ErrorLog("Did not find the Status table in the database", "bw_ConnectToSQLCompleted");
					}

					// _______________________________________________________________________________________
					// Updating the database structure via SkylineUpgrade with Redgate SQL Compare

					string snapshotFilePathAndName = Path.Combine(Application.StartupPath,"SkylineConverter.snp");
					// The snapshot file must sit beside the executable. When it is missing,
					// changed stays 0 and no update message is shown.
					var logFile = Path.Combine(DebugHelper.LogFolder, "ConverterService.txt");
					var changed = 0; var res = 0;
					
					if (File.Exists(snapshotFilePathAndName))
					{
						DebugLog("Checking the SkylineConverter database");
						changed = RedgateHelper.UpdateDbFromSnapShot(snapshotFilePathAndName,_instance , "SkylineConverter", _username, _password,logFile, out res);
					}

					// For example, changed 2 with res 0 shows an information box listing every
					// table in SkylineDiff marked red. Any nonzero res shows and logs that error
					// number instead.
					if (changed > 0)
					{
						string mboxText = "Updated the following tables in the SkylineConverter database: \n\n";
						foreach (SkylineDbDiff skylineDbDiff in SkylineDiff)
						{
							if (skylineDbDiff.Colour == Color.Red)
							{
								mboxText = mboxText + skylineDbDiff.TableName + "\n";
								DebugLog("!! Upgraded table -> " + skylineDbDiff.TableName);
							}
						}

						if (res == 0)
						{
							MessageBox.Show(mboxText, "Update", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
						else
						{
							MessageBox.Show("Error number " + res + " when trying to update the SkylineConverter database", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);

							ErrorLog("Error number " + res + " when trying to update the SkylineConverter database", "bw_ConnectToSQLCompleted");
						}
					}
					// _______________________________________________________________________________________
					UxButtonSQLtest.Enabled = false;
					DebugLog("Connected to SQL Instance: " + _instance);

					// Check for the statuses in the database

					Guid statusId = dbContext.Status.Where(s => s.Name == "Running Colour Analysis").Select(s => s.StatusId).FirstOrDefault();
					if (statusId == Guid.Empty)
					{
						var status = new Status
						{
							Name = "Running Colour Analysis",
							StatusId = Guid.NewGuid()
						};
						dbContext.Add(status);
						dbContext.SaveChanges();
					}

					// Activate the groupboxes

					groupBoxServices.Enabled = true;
					groupBoxConverters.Enabled = true;
					groupBoxWebsites.Enabled = true;

					// Saves the working credentials encrypted and blanks the plain keys, so the
					// fallback in Form1_Load is not used on later runs.
					var insEncrypted = Encryption.Encrypt(_instance);
					var userEncrypted = Encryption.Encrypt(_username);
					var passEncrypted = Encryption.Encrypt(_password);
					ConfigHelper.Save("SQLinstanceEncrypted", insEncrypted);
					ConfigHelper.Save("SQLusernameEncrypted", userEncrypted);
					ConfigHelper.Save("SQLpasswordEncrypted", passEncrypted);
					ConfigHelper.Save("SQLinstance", string.Empty);
					ConfigHelper.Save("SQLusername", string.Empty);
					ConfigHelper.Save("SQLpassword", string.Empty);
					DebugLog("Setting up the timers");

					// --------------------------------------------------------------------------
					// The PDF Converter timer

					_timer = new System.Timers.Timer();
					_timer.Elapsed+= TimerTick;
					// TimerInterval is in seconds, with 2 as the default. A value of 5 gives 5000
					// ms, and 45 gives 45000, which is over the 30000 cap and is reset to 2000.
					_timer.Interval = (ConfigHelper.GetInt("TimerInterval") ?? 2) * 1000;

					if (_timer.Interval < 1000)
						_timer.Interval = 2000;
					if (_timer.Interval > 30000) {
						_timer.Interval = 2000;
					}
					DebugLog("Timer interval in milliseconds: " + _timer.Interval);

					// --------------------------------------------------------------------------
					// The watchdog timer

					_timerWatchdog = new System.Timers.Timer();
					// Neither timer is enabled here, because a System.Timers.Timer stays stopped
					// until Start is called or Enabled is set.
					_timerWatchdog.Elapsed+= TimerWatchdog;
					_timerWatchdog.Interval = 2000;

					// --------------------------------------------------------------------------
					// Ready to go

					Continue();

					break;
				}
			}
		}

		/// <summary>
		/// Wraps the helper and reports any failure in a message box and the error log. A false
		/// return makes the caller close the application.
		/// </summary>
		private bool DeleteSkylineConverterDatabase(string connectionString)
		{
			string deleteDatabaseError = string.Empty;
			if (!DatabaseHelper.DeleteSkylineConverterDatabase(connectionString, out deleteDatabaseError))
			{

				MessageBox.Show("The existing database SkylineConverter needs to be deleted and re-created but an error was encountered. Unable to continue.\n\n" + deleteDatabaseError, "Unable to delete the database SkylineConverter", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				ErrorLog("The existing database SkylineConverter needs to be deleted and re-created but an error was encountered. Unable to continue: " + deleteDatabaseError, "DeleteSkylineConverterDatabase");
				return false;
			}

			return true;
		}
	}
}
