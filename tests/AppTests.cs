/*
 * Runs the setup program's main form inside the test process and exercises its connection,
 * database upgrade, converter, website, error, mail, timeout, debug and service handling. AppForm
 * resets the form type's static fields, then creates and shows the form on one shared UI thread
 * with a message loop. It reaches the form's private fields, controls and click handlers by
 * reflection. A 100 ms timer on that thread closes message boxes and the database-update dialog
 * and records their text in Messages, which tests read through Said. AppTests.Database prepares
 * each test's database and saved settings, and Fresh gives new contexts, so assertions see what
 * the form wrote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using Zalrivex.Skyline.Converter.Common;
using static Skyline.Tests.TestEnvironment;

namespace Skyline.Tests
{
    /// <summary>
    /// The setup program's form, run as Program.Main runs it (a thread with a message loop; one for all the forms of the
    /// test run, as the WinForms synchronization context keeps to the first) on the X display, with Neevia installed. Its
    /// handlers are called on that thread; message boxes are kept and answered (OK unless an answer is queued), and the
    /// create dialog is answered with Create.
    /// </summary>
    public sealed class AppForm : IDisposable
    {
        /// <summary>
        /// Used for every reflective lookup, so private and static members of the form are found as
        /// well as public ones.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// throwOnError is true, so a form type that cannot be loaded fails the first use of
        /// AppForm instead of leaving Type null.
        /// </summary>
        public static readonly Type Type = Type.GetType("Zalrivex.Skyline.Converter.App.FormConverter, Zalrivex.Skyline.Converter.App", true);
        /// <summary>
        /// Created once by the static initializer; every AppForm marshals its calls onto this
        /// control's thread.
        /// </summary>
        private static readonly Control Host = UiThread();
        /// <summary>
        /// Each new AppForm replaces it. The timer and the exception handler record into the latest
        /// form's Messages.
        /// </summary>
        private static AppForm _current;
        /// <summary>
        /// Locked in Note and Said, because the UI thread adds entries while the test thread reads
        /// them.
        /// </summary>
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Consumed in the order boxes appear; when it is empty, boxes are answered with OK.
        /// </summary>
        public readonly Queue<DialogResult> Answers = new Queue<DialogResult>();
        /// <summary>
        /// A separate folder for each form, handed to InstallNeevia in the constructor.
        /// </summary>
        public readonly string Neevia = NewFolder();
        public Form Form;

        /// <summary>
        /// Creates the control on the new thread so it owns a window handle there for Invoke to
        /// target. The caller blocks on the event until the control exists, and only then does the
        /// thread enter Application.Run. IsBackground lets the test process end while the loop is
        /// still running.
        /// </summary>
        private static Control UiThread()
        {
            Control host = null;
            var ready = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                host = new Control();
                host.CreateControl();
                // A WinForms timer ticks on the thread that created it, so Answer runs where the
                // forms and boxes live.
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) => _current?.Answer();
                timer.Start();
                // Exceptions from handlers in this message loop are recorded as messages instead
                // of ending the loop.
                Application.ThreadException += (s, e) => _current?.Note("exception: " + e.Exception);
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            return host;
        }

        /// <summary>
        /// What Neevia's install leaves: its folders and the registry key that names them.
        /// </summary>
        public static void InstallNeevia(string folder)
        {
            // Creates IN and ERROR under DEF_FOLDERS and points the key's PATH value at the
            // folder. CreateSubKey also opens an existing key, so the most recent call decides the
            // path.
            Directory.CreateDirectory(Path.Combine(folder, "DEF_FOLDERS", "IN"));
            Directory.CreateDirectory(Path.Combine(folder, "DEF_FOLDERS", "ERROR"));
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Neevia.Com\docConverterPro"))
            {
                key.SetValue("PATH", folder);
            }
        }

        public AppForm()
        {
            InstallNeevia(Neevia);
            // A new process starts with the statics at their defaults.
            foreach (var field in Type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral))
            {
                var type = field.FieldType;
                // Literals are skipped above. Value types get their default, reference types with
                // a public parameterless constructor get a new instance, and strings and all other
                // types get null. For example, an int field becomes 0, a list field an empty list
                // and a string field null.
                field.SetValue(null, type.IsValueType ? Activator.CreateInstance(type) : type != typeof(string) && type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : null);
            }
            // Set before the form is created, so boxes shown while the form loads are already
            // recorded for this form.
            _current = this;
            // Invoke blocks until the form has been created and shown on the UI thread.
            Host.Invoke((Action)(() =>
            {
                Form = (Form)Activator.CreateInstance(Type);
                Form.Show();
            }));
        }

        private void Note(string message)
        {
            lock (Messages)
            {
                Messages.Add(message);
            }
        }

        /// <summary>
        /// Iterates over a copy of OpenForms, since answering a box closes it and changes that
        /// collection. A message box's text comes from its private msgbox_text field, and setting
        /// DialogResult closes it with the next queued answer or OK. The update dialog is answered
        /// only once its first button is enabled; its title is recorded and Create is clicked.
        /// </summary>
        private void Answer()
        {
            foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
            {
                if (box.GetType().Name == "MessageBoxForm" && box.Visible)
                {
                    Note((string)box.GetType().GetField("msgbox_text", Any).GetValue(box));
                    box.DialogResult = Answers.Count > 0 ? Answers.Dequeue() : DialogResult.OK;
                }
                else if (box.GetType().Name == "FrmDbUpdate" && box.Visible && box.Controls.OfType<Button>().First().Enabled)
                {
                    Note(box.Text);
                    box.Controls.OfType<Button>().First(b => b.Text == "Create").PerformClick();
                }
            }
        }

        public string Said()
        {
            lock (Messages)
            {
                // Null when the form has shown nothing yet.
                return Messages.LastOrDefault();
            }
        }

        /// <summary>
        /// Runs on the form's thread and blocks until done; the result comes back as object and is
        /// cast.
        /// </summary>
        public T Ui<T>(Func<T> read) => (T)Form.Invoke(read);

        public void Ui(Action action) => Form.Invoke(action);

        /// <summary>
        /// Reads a static field from null and an instance field from the current Form.
        /// </summary>
        public T Get<T>(string name) => (T)Type.GetField(name, Any).GetValue(Type.GetField(name, Any).IsStatic ? null : Form);

        /// <summary>
        /// Always passes null as the target, so only static fields of the form type can be written.
        /// </summary>
        public void Set(string name, object value) => Type.GetField(name, Any).SetValue(null, value);

        public string Text(string control) => Ui(() => Get<Control>(control).Text);

        /// <summary>
        /// Setting Text on the UI thread raises the control's change events there, as typing would.
        /// </summary>
        public void Enter(string control, string text) => Ui(() => Get<Control>(control).Text = text);

        /// <summary>
        /// Calls one of the form's click handlers on the form's thread, as a click does.
        /// </summary>
        public void Click(string handler)
        {
            // Handlers get a null sender and empty arguments. The reflection wrapper is unwrapped,
            // so a test sees the handler's own exception.
            try
            {
                Ui(() => Type.GetMethod(handler, Any).Invoke(Form, new object[] { null, EventArgs.Empty }));
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        public void WaitFor(Func<bool> condition, int seconds = 60)
        {
            try
            {
                // The condition is evaluated on the UI thread at each poll.
                ServiceRun.WaitFor(() => Ui(condition), seconds);
            }
            catch (Exception)
            {
                // Any failure of the wait is replaced by an exception listing everything the form
                // said, so a hang shows its cause.
                throw new Exception("Timed out; the form said: " + string.Join(" | ", Messages));
            }
        }

        /// <summary>
        /// Connect, as the button does, waiting for the outcome.
        /// </summary>
        public string Connect()
        {
            // Connecting runs past the handler's return, so the label is polled until it leaves
            // "Connecting..." and its final text is returned.
            Click("UxButtonSQLtest_Click");
            WaitFor(() => Get<Control>("UxLabelConnected").Text != "Connecting...");
            return Text("UxLabelConnected");
        }

        /// <summary>
        /// Closes the form with its timers stopped; unless asked, it does not go offline on closing (TakeOffline ends the
        /// process when it has no converter to take offline).
        /// </summary>
        public void Dispose() => Close(false);

        public void Close(bool goOffline)
        {
            var jobTimer = Get<System.Timers.Timer>("_timer");
            // Guid.Empty means this form never registered a converter, so there is nothing to wait
            // for. Otherwise an interval of int.MaxValue milliseconds keeps the timer from firing
            // again, and the wait catches the form re-enabling it.
            if (jobTimer != null && Get<Guid>("_PdfConverterId") != Guid.Empty)
            {
                // A conversion in hand keeps the job timer stopped until it has handed the converter back.
                jobTimer.Interval = int.MaxValue;
                // Up to 120 seconds for a conversion in progress to finish.
                ServiceRun.WaitFor(() => jobTimer.Enabled, 120);
            }
            Ui(() =>
            {
                // These two timers may be null; the refresh timer is stopped without a check.
                Get<System.Timers.Timer>("_timer")?.Stop();
                Get<System.Timers.Timer>("_timerWatchdog")?.Stop();
                Get<System.Windows.Forms.Timer>("_timerRefresh").Stop();
                if (!goOffline)
                {
                    // Without the form's closing handler, Close leaves the converter online.
                    // Close(true) keeps the handler.
                    Form.FormClosing -= (FormClosingEventHandler)Delegate.CreateDelegate(typeof(FormClosingEventHandler), Form, "Form1_FormClosing");
                }
                Form.Close();
            });
            // Gives the close half a second to finish on the UI thread before the caller goes on.
            Thread.Sleep(500);
        }
    }

    /// <summary>
    /// The setup program's jobs, through FormConverter's own handlers.
    /// </summary>
    public class AppTests
    {
        public static EntitiesModel Database()
        {
            // The settings are saved after the database is created, so each test starts with debug
            // mode on and the company and mail values that the opening and mail tests expect.
            var context = NewDatabase();
            ConfigHelper.Save("DebugMode", "true");
            ConfigHelper.Save("CompanyName", "Acme");
            ConfigHelper.Save("EmailTo", "ops@example.com");
            return context;
        }

        /// <summary>
        /// A new context for each read, so assertions are not answered from an earlier context's
        /// cached entities.
        /// </summary>
        private static EntitiesModel Fresh() => new EntitiesModel(ConnectionString);

        /// <summary>
        /// Setting CurrentCell does not raise CellClick, so the protected OnCellClick is invoked by
        /// reflection. That raises the form's handler, which fills the detail boxes from the row.
        /// </summary>
        private static void ClickRow(AppForm app, string grid, int index) => app.Ui(() =>
        {
            var view = app.Get<DataGridView>(grid);
            view.CurrentCell = view.Rows[index].Cells[0];
            typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { new DataGridViewCellEventArgs(0, index) });
        });

        /// <summary>
        /// Setting Checked on the UI thread raises CheckedChanged, which the debug-mode test relies
        /// on to save the setting.
        /// </summary>
        private static void Check(AppForm app, string box, bool value) => app.Ui(() => app.Get<CheckBox>(box).Checked = value);

        [Fact]
        public void ConnectCreatesAMissingDatabaseWithTheSkylineLoginThenConnectsWithIt()
        {
            using (var context = Database())
            {
                // Removes the login under both host patterns, so the form has to create it along
                // with the database.
                context.ExecuteNonQuery("DROP USER IF EXISTS 'Skyline'@'localhost', 'Skyline'@'%'");
                string error;
                DatabaseHelper.DeleteSkylineConverterDatabase(ConnectionString, out error);
                using (var app = new AppForm())
                {
                    app.Enter("UxPassword", "wrong");
                    Assert.Equal("Not connected", app.Connect());
                    Assert.Equal("Unable to connect to the SQL server instance: " + Instance, app.Said());

                    app.Enter("UxPassword", Password);
                    // The first successful connect creates the database, reports not connected and
                    // switches the username box to the Skyline login.
                    Assert.Equal("Not Connected", app.Connect());
                    Assert.Equal("SkylineConverter database created OK", app.Said());
                    Assert.Equal("Skyline", app.Text("UxUsername"));
                    // Added after the database exists, so the third connect has a website and
                    // another converter to list.
                    AddWebsite(Fresh(), "site", NewFolder());
                    AddConverter(Fresh(), "other", 50);

                    Assert.Equal("Connected", app.Connect());
                    Assert.Equal("other", app.Ui(() => app.Get<DataGridView>("radGridPdfConverter").Rows[0].Cells["Name"].Value));
                    Assert.Equal("site", app.Ui(() => app.Get<ListBox>("UxListInstances").Text));
                    // Both credentials are kept encrypted, and the plain password setting is left
                    // empty.
                    Assert.Equal("Skyline", Encryption.Decrypt(ConfigHelper.GetString("SQLusernameEncrypted")));
                    Assert.Equal("Skyline", Encryption.Decrypt(ConfigHelper.GetString("SQLpasswordEncrypted")));
                    Assert.Equal(string.Empty, ConfigHelper.GetString("SQLpassword"));
                }
            }
        }

        [Fact]
        public void ConnectGivesTheDatabaseTheColumnsOfTheSnapshotBesideTheProgramAndListsTheTable()
        {
            // Placed beside the program only for the connect and removed in finally, so no other
            // test meets it.
            string snapshot = Path.Combine(Application.StartupPath, "SkylineConverter.snp");
            using (var context = Database())
            using (var app = new AppForm())
            {
                // The dropped column gives the comparison exactly one table to update.
                context.ExecuteNonQuery("ALTER TABLE PdfConverter DROP COLUMN StartTime");
                File.Copy(Path.Combine(RepoBin, "SkylineConverter.snp"), snapshot, true);
                try
                {
                    Assert.Equal("Connected", app.Connect());
                }
                finally
                {
                    File.Delete(snapshot);
                }
                Assert.Contains("Updated the following tables in the SkylineConverter database: \n\nPdfConverter\n", app.Messages);
                Assert.Equal(1, context.ExecuteScalar<int>("SELECT COUNT(*) FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = 'PdfConverter' AND COLUMN_NAME = 'StartTime'"));
            }
        }

        [Fact]
        public void AnOldDatabaseTheLoginCannotDropIsLeftAsItIsAndTheProgramExits()
        {
            using (var context = Database())
            using (var app = new AppForm())
            {
                AddConverter(context, Environment.MachineName, 10);
                Assert.Equal("Connected", app.Connect());
                // A Status table keyed by number, as an old version made it, and a login that may change rows but not drop
                // the database.
                context.ExecuteNonQuery("DROP TABLE Status");
                // Recreated with a numeric key, so the form finds the database needs rebuilding.
                context.ExecuteNonQuery("CREATE TABLE Status (StatusId INT PRIMARY KEY, Name VARCHAR(50))");
                context.ExecuteNonQuery("INSERT INTO Status VALUES (1, 'Ready')");
                foreach (var host in new[] { "localhost", "%" })
                {
                    // Created under both host patterns so the form's connection matches whichever
                    // one the server applies.
                    context.ExecuteNonQuery("CREATE USER IF NOT EXISTS 'skyline_rows'@'" + host + "' IDENTIFIED BY 'rows'");
                    context.ExecuteNonQuery("GRANT SELECT, UPDATE ON SkylineConverter.* TO 'skyline_rows'@'" + host + "'");
                }
                app.Enter("UxUsername", "skyline_rows");
                app.Enter("UxPassword", "rows");
                // The exit is kept from ending the tests.
                app.Ui(() => app.Form.FormClosing += (s, e) => e.Cancel = e.CloseReason == CloseReason.ApplicationExitCall);
                // Cleared just before the click, so the DoesNotContain check covers only this
                // connect.
                ClearLog("ConverterService.txt");
                app.Click("UxButtonSQLtest_Click");
                app.WaitFor(() => app.Said()?.StartsWith("The existing database SkylineConverter needs to be deleted and re-created but an error") == true);
                // Two more seconds for any deletion to reach the log after the message appears.
                Thread.Sleep(2000);
                Assert.DoesNotContain("SkylineConverter database deleted OK", Log("ConverterService.txt"));
            }
        }

        [Fact]
        public void TheUpgradeReadsAndChangesTheServerOnThePortTheInstanceNames()
        {
            using (var context = Database())
            {
                // Two differences for the comparison to find and repair: one dropped column and
                // one dropped table.
                context.ExecuteNonQuery("ALTER TABLE SkylineInstance DROP COLUMN UploadedDriverFolder");
                context.ExecuteNonQuery("DROP TABLE ConversionHistory");
                string snapshot = Path.Combine(RepoBin, "SkylineConverter.snp"), log = Path.Combine(NewFolder(), "upgrade.txt");
                // Instance holds host and port separated by a comma; only the host is kept.
                string host = Instance.Split(',')[0];

                // No server listens on port 1, so the comparison fails there instead of reading the default port.
                Skyline.Upgrade.Classes.RedgateHelper.UpdateDbFromSnapShot(snapshot, host + ",1", "SkylineConverter", User, Password, log, out int result);
                Assert.Equal(1, result);

                // The server's real port, read from the server itself.
                string instance = host + "," + context.ExecuteScalar<int>("SELECT @@port");
                // Succeeds with result 0 and marks both changed tables red in Global.SkylineDiff.
                // Afterwards the column and the table are back: 1 + 1 gives the count of 2.
                Assert.Equal(2, Skyline.Upgrade.Classes.RedgateHelper.UpdateDbFromSnapShot(snapshot, instance, "SkylineConverter", User, Password, log, out result));
                Assert.Equal(0, result);
                Assert.Equal(new[] { "ConversionHistory", "SkylineInstance" }, Zalrivex.Skyline.Converter.App.Classes.Global.SkylineDiff.Where(d => d.Colour == System.Drawing.Color.Red).Select(d => d.TableName).OrderBy(n => n));
                Assert.Equal(2, context.ExecuteScalar<int>("SELECT COUNT(*) FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = DATABASE() AND (TABLE_NAME = 'ConversionHistory' AND ORDINAL_POSITION = 1 OR COLUMN_NAME = 'UploadedDriverFolder')"));
            }
        }

        [Fact]
        public void ThisPcIsAddedAsAConverterOnAFreePriorityThenChangedAndDeleted()
        {
            using (var context = Database())
            using (var app = new AppForm())
            {
                AddConverter(context, "other", 50);
                app.Connect();
                // Priority 50 already belongs to "other", so adding this PC is refused; 40 is
                // free.
                app.Ui(() => app.Get<NumericUpDown>("UxSpinPriority").Value = 50);
                app.Click("UxButtonAddConverter_Click");
                Assert.StartsWith("Priority 50 is already allocated to another PDF Converter", app.Said());

                app.Ui(() => app.Get<NumericUpDown>("UxSpinPriority").Value = 40);
                app.Click("UxButtonAddConverter_Click");
                Assert.Equal("Configured as a PDF Converter", app.Text("UxLabelAreadyAdded"));
                var pc = Fresh().PdfConverters.Single(c => c.Name == Environment.MachineName);
                Assert.True(pc.Priority == 40 && pc.Online && !pc.Busy);

                // Clicking the first row loads it into the edit boxes, and the test expects that
                // row to be this PC.
                ClickRow(app, "radGridPdfConverter", 0);
                Assert.Equal(Environment.MachineName, app.Text("UxTextBoxPdfConverter"));
                app.Ui(() => app.Get<NumericUpDown>("UxSpinConverterPriority").Value = 45);
                Check(app, "UxCheckBoxBusy", true);
                app.Click("UxButtonUpdate_Click");
                pc = Fresh().PdfConverters.Single(c => c.Name == Environment.MachineName);
                Assert.True(pc.Priority == 45 && pc.Busy);

                // The confirmation is answered OK by the UI timer, so the delete goes ahead.
                app.Click("UxButtonDeleteConverter_Click");
                Assert.Equal("Are you sure that you want to remove this PDF converter " + Environment.MachineName + "?", app.Said());
                Assert.False(Fresh().PdfConverters.Any(c => c.Name == Environment.MachineName));
                Assert.True(app.Ui(() => app.Get<Control>("UxButtonAddConverter").Visible));
            }
        }

        [Fact]
        public void WebsitesAreAddedWithTheirFoldersCheckedThenChangedAndDeleted()
        {
            string root = NewFolder();
            // The documents folder is pointed first at "missing", which is never created, to
            // trigger the write check.
            foreach (var folder in new[] { "documents", "upload", "drivers", "errors" })
            {
                Directory.CreateDirectory(Path.Combine(root, folder));
            }
            // The converter folder the form also checks, which it makes when this PC becomes a converter.
            Directory.CreateDirectory(@"C:\Skyline\ConverterIN");
            using (Database())
            using (var app = new AppForm())
            {
                app.Connect();
                app.Enter("UxTextBoxInstanceName", "site1");
                app.Enter("UxTextBoxInstanceUrl", "http://127.0.0.1/site1");
                app.Enter("UxTextBoxInstanceDocuments", Path.Combine(root, "missing"));
                app.Enter("UxTextBoxInstanceUpload", Path.Combine(root, "upload"));
                app.Enter("UxTextBoxInstanceDriver", Path.Combine(root, "drivers"));
                app.Enter("UxTextBoxInstanceErrors", Path.Combine(root, "errors"));
                app.Click("UxButtonAddWebsite_Click");
                Assert.Equal("The PDF Converter does not have Write access to this folder\n\n" + Path.Combine(root, "missing"), app.Said());
                Assert.False(Fresh().SkylineInstances.Any());

                app.Enter("UxTextBoxInstanceDocuments", Path.Combine(root, "documents"));
                app.Click("UxButtonAddWebsite_Click");
                // The URL box is emptied and the selection moved from -1 to 0, proving that a
                // selection change reloads the site's stored values.
                app.Enter("UxTextBoxInstanceUrl", "");
                app.Ui(() => app.Get<ListBox>("UxListInstances").SelectedIndex = -1);
                app.Ui(() => app.Get<ListBox>("UxListInstances").SelectedIndex = 0);
                Assert.Equal("http://127.0.0.1/site1", app.Text("UxTextBoxInstanceUrl"));

                app.Enter("UxTextBoxInstanceUrl", "http://127.0.0.1/renamed");
                Check(app, "UxCheckBoxWebsiteOnline", false);
                app.Click("UxButtonUpdateWebsite_Click");
                var site = Fresh().SkylineInstances.Single();
                Assert.True(site.SkylineUrl == "http://127.0.0.1/renamed" && !site.Online && site.DocumentsFolder == Path.Combine(root, "documents"));

                app.Click("UxButtonDeleteWebsite_Click");
                Assert.False(Fresh().SkylineInstances.Any());
                // With the selection cleared, a second click does nothing.
                app.Ui(() => app.Get<ListBox>("UxListInstances").SelectedIndex = -1);
                // A second delete runs with no website selected.
                app.Click("UxButtonDeleteWebsite_Click");
            }
        }

        [Fact]
        public void ErrorsAreLoadedForAllOrOneConverterThenExportedAndTheOldOnesDeleted()
        {
            using (var context = Database())
            {
                var other = AddConverter(context, "other", 50);
                var second = AddConverter(context, "second", 60);
                // Two errors dated now and one a week back. With the date picker at today, the
                // first load shows only today's two.
                foreach (var error in new[] { Tuple.Create(other, "today, other", 0), Tuple.Create(second, "today, second", 0), Tuple.Create(other, "last week", -7) })
                {
                    DatabaseHelper.AddError(context, new Error { PdfConverterId = error.Item1.PdfConverterId, Function = "CreatePdf", Error1 = error.Item2, Date = DateTime.Now.AddDays(error.Item3) });
                }
                using (var app = new AppForm())
                {
                    app.Ui(() => app.Get<DateTimePicker>("UxDateTimePicker").Value = DateTime.Today);
                    app.Connect();
                    app.Click("UxButtonLoadErrors_Click");
                    Assert.Equal(2, app.Ui(() => app.Get<DataGridView>("radGridErrors").Rows.Count));

                    // Index 1 selects "other", the only converter whose error is then listed.
                    app.Ui(() => app.Get<ComboBox>("UxDropDownListConverters").SelectedIndex = 1);
                    app.Click("UxButtonLoadErrors_Click");
                    Assert.Equal("other", app.Ui(() => app.Get<DataGridView>("radGridErrors").Rows.Cast<DataGridViewRow>().Single().Cells["PDF_Converter"].Value));
                    ClickRow(app, "radGridErrors", 0);
                    Assert.Equal("today, other", app.Text("UxTextBoxErrorDetails"));

                    app.Click("UxButtonExport_Click");
                    var csv = File.ReadAllLines(Path.Combine(DebugHelper.LogFolder, "ExportedError.csv"));
                    Assert.Equal("Error_Date,Error_Detail,PDF_Converter,URL,Error_Function", csv[0]);
                    // The detail is quoted because it contains a comma; the URL column stays
                    // empty.
                    Assert.EndsWith(",\"today, other\",other,,CreatePdf", csv.Single(l => l != csv[0]));

                    app.Click("UxButtonClearErrors_Click");
                    Assert.Equal("Error Table cleared", app.Said());
                    // Clearing removed only the week-old error.
                    Assert.Equal(new[] { "today, other", "today, second" }, Fresh().Errors.Select(e => e.Error1).OrderBy(e => e).ToArray());
                }
            }
        }

        [Fact]
        public void MailSettingsNeedACompanyNameAndTheTestMailReachesEachAddress()
        {
            using (Database())
            using (var app = new AppForm())
            {
                // An empty company name blocks saving, so EmailTo keeps the value Database saved.
                app.Enter("UxCompanyName", "");
                app.Enter("UxSMTPto", "a@example.com;b@example.com");
                app.Click("UxButtonSave_Click");
                Assert.Equal("Please enter your company name", app.Said());
                Assert.Equal("ops@example.com", ConfigHelper.GetString("EmailTo"));

                app.Enter("UxCompanyName", "Zalrivex");
                Check(app, "UxCheckBoxEmailErrors", true);
                app.Click("UxButtonSave_Click");
                Assert.Equal(new[] { "a@example.com;b@example.com", "Zalrivex", "True" }, new[] { "EmailTo", "CompanyName", "EmailErrors" }.Select(ConfigHelper.GetString));

                // The semicolon list holds two addresses, so two mails are expected, each with the
                // test subject.
                app.Click("UxButtonTest_Click_1");
                app.WaitFor(() => app.Said() == "Check the log file ConverterService.txt for results");
                var mails = Mails(2);
                Assert.Equal(2, mails.Length);
                Assert.All(mails, m => Assert.Contains("Subject: Test email form Skyline PDF Converter on PC " + Environment.MachineName, m));
                Assert.Contains(mails, m => m.Contains("To: b@example.com"));
            }
        }

        [Fact]
        public void TimeoutsUnderTheRecommendedMinimumAreSavedOnlyOnceConfirmed()
        {
            using (Database())
            using (var app = new AppForm())
            {
                // The saved value 7 becomes the recommended minimum named in the warning for an
                // entry of 5.
                ConfigHelper.Save("NeeviaTimeOut", "7");
                app.Enter("UxTextBoxNeeviaTimeout", "5");
                app.Enter("UxTextBoxOfficeTimeout", "20");
                // Cancel to the warning leaves the setting unchanged. The second click meets an
                // empty queue, so OK saves both values.
                app.Answers.Enqueue(DialogResult.Cancel);
                app.Click("UxButtonSaveTimeout_Click");
                Assert.StartsWith("The minimum recommended value for the Document Converter Timeout is 7 minutes", app.Said());
                Assert.Equal(7, ConfigHelper.GetInt("NeeviaTimeOut"));

                app.Click("UxButtonSaveTimeout_Click");
                Assert.Equal(new int?[] { 5, 20 }, new[] { ConfigHelper.GetInt("NeeviaTimeOut"), ConfigHelper.GetInt("OfficeTimeout") });
                // The form's own field takes the new value as well as the config.
                Assert.Equal(5, app.Get<int>("_neeviaTimeout"));
            }
        }

        [Fact]
        public void DebugModeIsSavedAsItsBoxIsTickedAndResetClearsTheCounters()
        {
            using (Database())
            using (var app = new AppForm())
            {
                // Each tick is saved at once and relabels the box, with no save button involved.
                Check(app, "UxCheckBoxDebug", false);
                Assert.Equal(new[] { "false", "Debug Mode OFF" }, new[] { ConfigHelper.GetString("DebugMode"), app.Text("UxCheckBoxDebug") });
                Check(app, "UxCheckBoxDebug", true);
                Assert.Equal(new[] { "true", "Debug Mode ON" }, new[] { ConfigHelper.GetString("DebugMode"), app.Text("UxCheckBoxDebug") });

                // Both the static counters and their boxes are set, so the reset must zero all
                // four.
                app.Set("_totalErrors", 3);
                app.Enter("UxTextBoxErrorCount", "3");
                app.Set("_totalConversions", 5);
                app.Enter("UxTextBoxConversions", "5");
                app.Click("UxButtonResetErrors_Click");
                Assert.Equal(new object[] { 0, 0, "0", "0" }, new object[] { app.Get<int>("_totalErrors"), app.Get<int>("_totalConversions"), app.Text("UxTextBoxErrorCount"), app.Text("UxTextBoxConversions") });
            }
        }

        [Fact]
        public void ServiceButtonsFollowTheServiceStatusWhichIsNotFoundHere()
        {
            using (Database())
            using (var app = new AppForm())
            {
                app.Connect();
                // Polled, since the service status appears only after the refresh runs following
                // the connect.
                app.WaitFor(() => app.Get<Control>("UxTextBoxPdfConverterStatus").Text == "Service not found");
                Assert.Equal("Service not found", app.Text("UxTextBoxDCStartStatus"));
                Assert.False(app.Ui(() => app.Get<Control>("UxButtonStop").Enabled || app.Get<Control>("UxButtonRestart").Enabled));

                // Restarting asks for the DCStart service by name and fails with the not-found
                // error.
                app.Click("UxButtonRestart_Click");
                Assert.Equal("Error trying to restart the service DCStart: Service DCStart not found", app.Said());
            }
        }

        [Fact]
        public void FormOpensWithItsTabsTheSavedSettingsAndTheNeeviaFolders()
        {
            using (Database())
            using (var app = new AppForm())
            {
                Assert.Equal(new[] { "Setup", "Activity", "Errors" }, app.Ui(() => app.Get<TabControl>("tabControl1").TabPages.Cast<TabPage>().Select(p => p.Text).ToArray()));
                // No connect has run, so the label reads Not Connected. The other values are the
                // environment's instance and user, the saved company and mail values, and the two
                // folders InstallNeevia made for this form.
                Assert.Equal(new[] { Instance, User, "Acme", "ops@example.com", Path.Combine(app.Neevia, "DEF_FOLDERS", "IN"), Path.Combine(app.Neevia, "DEF_FOLDERS", "ERROR"), "Not Connected" },
                    new[] { "UxDatabase", "UxUsername", "UxCompanyName", "UxSMTPto", "UxTextBoxNeeviaInDir", "UxTextBoxNeeviaErrorDir", "UxLabelConnected" }.Select(app.Text));
            }
        }
    }
}
