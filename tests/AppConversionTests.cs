/*
 * Runs the setup form as a working converter beside a running scheduler service, then checks the
 * outcome in job statuses, output files, the service log and the database. Each test starts from
 * Registered, which gives the test database one website and this machine as a converter, and
 * clears the service log. Upload puts a real file in the website's upload folder under a new Guid,
 * which the scheduler can hand to this PC. AddJob instead inserts a job whose file never arrives,
 * which the timeout and watchdog tests depend on. The last test launches the installed program as
 * its own process and clicks through it on the X display.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;
using Zalrivex.Skyline.Converter.Common;
using static Skyline.Tests.TestEnvironment;

namespace Skyline.Tests
{
    /// <summary>
    /// The setup program as a converter: this PC registered, its website the website stand-in, the scheduler handing out
    /// the uploads.
    /// </summary>
    public class AppConversionTests
    {
        /// <summary>
        /// Handed to ServiceRun as an assembly-qualified type name. The tests that expect jobs to
        /// reach this PC run inside such a ServiceRun; the service-running and closing tests do
        /// without one.
        /// </summary>
        private const string Scheduler = "Zalrivex.Skyline.Converter.MasterService.MasterService, Zalrivex.Skyline.Converter.MasterService";
        /// <summary>
        /// Saves the website before the converter is added. The converter is this machine's name
        /// with priority 10. Clearing ConverterService.txt last means every later Log check sees
        /// only lines written from this point on.
        /// </summary>
        private static SkylineInstance Registered(EntitiesModel context)
        {
            var site = AddWebsite(context, "site", NewFolder());
            site.SkylineUrl = StartWebsite();
            context.SaveChanges();
            AddConverter(context, Environment.MachineName, 10);
            ClearLog("ConverterService.txt");
            return site;
        }

        /// <summary>
        /// Builds a new context on each call, so polled conditions see rows written by the form and
        /// the service rather than a cached entity. Single throws unless Registered left exactly
        /// one row for this machine.
        /// </summary>
        private static PdfConverter ThisPc() => new EntitiesModel(ConnectionString).PdfConverters.Single(c => c.Name == Environment.MachineName);

        /// <summary>
        /// A job for this PC, as the scheduler makes it, whose upload has not arrived.
        /// </summary>
        private static Job AddJob(EntitiesModel context, SkylineInstance site)
        {
            var document = Guid.NewGuid();
            // The file name reuses the job Guid, so the form waits for <guid>.docx in the upload
            // folder. No test writes that file, and the watchdog test's final message names
            // exactly that path.
            var job = new Job { Guid = document, Filename = document + ".docx", FileExtn = ".docx", PdfConverterId = ThisPc().PdfConverterId, SkylineInstanceId = site.SkylineInstanceId, SubmittedDate = DateTime.Now };
            DatabaseHelper.SaveObjectToDb(context, job);
            return job;
        }

        /// <summary>
        /// Copies the sample .docx from the test output's data folder as &lt;new
        /// guid&gt;&lt;extension&gt;. The content is always the Word sample; only the suffix
        /// changes, so the .zip upload is the same bytes under another name.
        /// </summary>
        private static Guid Upload(SkylineInstance site, string extension)
        {
            var document = Guid.NewGuid();
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "sample.docx"), Path.Combine(site.UploadFolder, document + extension));
            return document;
        }

        /// <summary>
        /// With the PDF library left locked, the .docx reaches pdf and thumbnails and then ends in
        /// error. The .zip is only placed in its document folder and marked complete.
        /// </summary>
        [Fact]
        public void UploadsAreConvertedByTheFormWhichCountsThemAndShowsTheActiveJob()
        {
            using (var context = AppTests.Database())
            {
                var site = Registered(context);
                using (new ServiceRun(Scheduler))
                using (var app = new AppForm())
                {
                    Assert.Equal("Connected", app.Connect());
                    var docx = Upload(site, ".docx");
                    app.WaitFor(() => app.Get<System.Windows.Forms.DataGridView>("radGridViewJobs").Rows.Count == 1);
                    // Conversion steps can be slow, so the wait allows 120 seconds instead of the
                    // default.
                    ServiceRun.WaitFor(() => Statuses(docx).Contains("error"), 120);
                    Assert.Equal(new[] { "pdf", "thumbnails", "error" }, Statuses(docx));
                    Assert.True(File.Exists(Path.Combine(site.DocumentsFolder, docx.ToString(), docx + ".pdf")));

                    var zip = Upload(site, ".zip");
                    ServiceRun.WaitFor(() => Statuses(zip).Any(), 60);
                    Assert.Equal(new[] { "complete" }, Statuses(zip));
                    Assert.True(File.Exists(Path.Combine(site.DocumentsFolder, zip.ToString(), zip + ".zip")));
                    // Across the two uploads the counters read one conversion and one error.
                    app.WaitFor(() => app.Text("UxTextBoxConversions") == "1" && app.Text("UxTextBoxErrorCount") == "1");

                    // A website URL with no scheme: the form says so and hands the converter back without the job.
                    ServiceRun.WaitFor(() => app.Get<System.Timers.Timer>("_timer").Enabled, 90);
                    // Saved before AddJob, so the URL without a scheme is already in the database
                    // when the form picks up the new job.
                    site.SkylineUrl = "127.0.0.1/site";
                    context.SaveChanges();
                    AddJob(context, site);
                    // Success is judged from the database, through fresh contexts: the job table
                    // is empty and this PC is back at the Ready status.
                    ServiceRun.WaitFor(() => !new EntitiesModel(ConnectionString).Jobs.Any() && ThisPc().StatusId == DatabaseHelper.GetStatusId("Ready", context), 90);
                    // The message box comes after the converter is handed back.
                    app.WaitFor(() => app.Said() == "Skyline URL does not start with http:// or https://");
                    Assert.Contains("Skyline URL does not start with http:// or https://", app.Messages);
                }
            }
        }

        [Fact]
        public void PastTheLicenceCheckTheFormMakesThumbnailsPreviewsAndTheColourAnalysis()
        {
            using (var context = AppTests.Database())
            {
                var site = Registered(context);
                // Written before the service starts and deleted in finally, so no later test finds
                // it.
                File.WriteAllText(Path.Combine(WebsiteFolder, "colour-sites.txt"), site.SkylineUrl);
                // The Ghostscript library the form looks for in its working directory.
                Process.Start("sh", "-c \"ln -sf /usr/lib/$(uname -m)-linux-gnu/libgs.so.10 gsdll64.dll\"").WaitForExit();
                // A static flag holds for the whole test process. Resetting it in finally keeps
                // the other tests on the locked path that the first test expects.
                DebenuPDFLibraryDLL1115.PDFLibrary.UnlockedForTests = true;
                try
                {
                    using (new ServiceRun(Scheduler))
                    using (var app = new AppForm())
                    {
                        app.Connect();
                        var docx = Upload(site, ".docx");
                        ServiceRun.WaitFor(() => Statuses(docx).Contains("complete") || Statuses(docx).Contains("error"), 120);
                        // Unlocked, the chain gains the colouranalysis step and ends complete
                        // instead of error.
                        Assert.Equal(new[] { "pdf", "thumbnails", "colouranalysis", "complete" }, Statuses(docx));
                        string folder = Path.Combine(site.DocumentsFolder, docx.ToString());
                        Assert.True(File.Exists(Path.Combine(folder, "00001.jpg")) && File.Exists(Path.Combine(folder, "InkCoverage.xml")));
                        Assert.NotEmpty(Directory.GetFiles(Path.Combine(folder, "preview")));
                        // calls.log records each call the website received as a tab-separated name
                        // and query. This line proves the analysis was sent back for this
                        // document.
                        Assert.Contains("SaveColourAnalysis\tdocumentId=" + docx, File.ReadAllText(Path.Combine(WebsiteFolder, "calls.log")));
                    }
                }
                finally
                {
                    DebenuPDFLibraryDLL1115.PDFLibrary.UnlockedForTests = false;
                    File.Delete(Path.Combine(WebsiteFolder, "colour-sites.txt"));
                }
            }
        }

        [Fact]
        public void TheWatchdogSetsTheDocumentToErrorAndTheConverterReadyWhenTheJobTimesOutOrTheConverterGoesOffline()
        {
            using (var context = AppTests.Database())
            {
                var site = Registered(context);
                using (new ServiceRun(Scheduler))
                using (var app = new AppForm())
                {
                    app.Connect();
                    // The first pass tests a timed-out job and the second a converter taken
                    // offline; both use the same form and log.
                    foreach (var offline in new[] { false, true })
                    {
                        // A job whose upload has not arrived yet keeps the form waiting for it.
                        var document = AddJob(context, site).Guid;
                        // A StartTime on the row shows the form has taken the job and is waiting
                        // for its upload.
                        ServiceRun.WaitFor(() => ThisPc().StartTime != null);
                        // Edited through its own context, so the test's context and its tracked
                        // entities stay untouched.
                        var check = new EntitiesModel(ConnectionString);
                        var pc = check.PdfConverters.Single(c => c.PdfConverterId == ThisPc().PdfConverterId);
                        // The offline pass clears Online and keeps StartTime. The timeout pass
                        // keeps Online and moves StartTime back 30 minutes.
                        pc.Online = !offline;
                        pc.StartTime = offline ? pc.StartTime : DateTime.Now.AddMinutes(-30);
                        check.SaveChanges();

                        // Online must be true again even after the offline pass, along with the
                        // document in error and StartTime cleared.
                        ServiceRun.WaitFor(() => Statuses(document).Contains("error") && ThisPc().StartTime == null && ThisPc().Online);
                        Assert.Equal(DatabaseHelper.GetStatusId("Ready", context), ThisPc().StatusId);
                        Assert.Contains(offline ? "The PDF Converter was taken offline while converting document" : "The PDF Converter has timed out", Log("ConverterService.txt"));
                        // The form itself gives up on the upload later, and is done once it has handed the converter back.
                        ServiceRun.WaitFor(() => Log("ConverterService.txt").Split(new[] { "SetToComplete - Deleting all the jobs" }, StringSplitOptions.None).Length == (offline ? 3 : 2), 90);
                        // By now each pass has logged one more "SetToComplete - Deleting all the
                        // jobs" line. The wait above counts these by splitting the log: 2 pieces
                        // after the timeout pass, 3 after the offline pass, since the log is not
                        // cleared between passes.
                        Assert.Contains("Uploaded file was still not found after 10 seconds: " + Path.Combine(site.UploadFolder, document + ".docx"), Log("ConverterService.txt"));
                    }
                }
            }
        }

        [Fact]
        public void WithTheConverterServiceRunningTheFormLeavesTheJobToItAndExits()
        {
            using (var context = AppTests.Database())
            {
                var site = Registered(context);
                using (var app = new AppForm())
                {
                    app.Connect();
                    app.Ui(() =>
                    {
                        // The service's status as the refresh would read it; the exit is kept from ending the tests.
                        app.Get<System.Windows.Forms.Timer>("_timerRefresh").Stop();
                        // CreateDelegate builds a delegate equal to the one the form subscribed,
                        // which is what lets -= remove the form's own closing handler.
                        app.Form.FormClosing -= (System.Windows.Forms.FormClosingEventHandler)Delegate.CreateDelegate(typeof(System.Windows.Forms.FormClosingEventHandler), app.Form, "Form1_FormClosing");
                        app.Form.FormClosing += (s, e) => e.Cancel = e.CloseReason == System.Windows.Forms.CloseReason.ApplicationExitCall;
                    });
                    // Set can write only static fields. With the refresh timer stopped, nothing
                    // overwrites this flag during the test.
                    app.Set("_pdfConverterServiceRunning", true);
                    var job = AddJob(context, site);
                    ServiceRun.WaitFor(() => app.Said() == "Skyline PDF Converter service is running. Please stop the service manually...");
                    // The three-second pause gives the form time to take the job if it were going
                    // to; a null StartTime shows it did not.
                    Thread.Sleep(3000);
                    Assert.Null(ThisPc().StartTime);
                    DatabaseHelper.DeleteJob(context, job.JobId);
                    // The job is removed and the job timer restarted, because Dispose waits for
                    // _timer to be enabled whenever a converter id is set.
                    app.Get<System.Timers.Timer>("_timer").Start();
                }
            }
        }

        [Fact]
        public void TheWatchdogRestartsATimedOutJobOnceWhileTheRestartOutlastsItsTick()
        {
            using (var context = AppTests.Database())
            {
                var site = Registered(context);
                // Telling the website of the error outlasts the watchdog's 2-second tick.
                site.SkylineUrl = SlowWebsite();
                // Changed after Registered and saved before the service starts, so every error
                // report for this job goes to the slow endpoint.
                context.SaveChanges();
                using (new ServiceRun(Scheduler))
                using (var app = new AppForm())
                {
                    app.Connect();
                    AddJob(context, site);
                    ServiceRun.WaitFor(() => ThisPc().StartTime != null);
                    var check = new EntitiesModel(ConnectionString);
                    check.PdfConverters.Single(c => c.PdfConverterId == ThisPc().PdfConverterId).StartTime = DateTime.Now.AddMinutes(-30);
                    check.SaveChanges();
                    // Done once the form itself has given up on the upload.
                    ServiceRun.WaitFor(() => Log("ConverterService.txt").Contains("Uploaded file was still not found") && app.Get<System.Timers.Timer>("_timer").Enabled, 90);
                    // Exactly one timeout line shows that later watchdog ticks did not restart the
                    // job again while the first restart was still reporting.
                    Assert.Single(Log("ConverterService.txt").Split('\n'), line => line.Contains("*** The PDF Converter has timed out"));
                }
            }
        }

        [Fact]
        public void ClosingTheFormSetsTheConverterOffline()
        {
            using (var context = AppTests.Database())
            {
                Registered(context);
                // Not in a using block: Close(true) keeps the form's closing handler, which takes
                // the converter offline, whereas Dispose removes it.
                var app = new AppForm();
                app.Connect();
                Assert.True(ThisPc().Online);
                app.Close(true);
                Assert.False(ThisPc().Online);
            }
        }

        /// <summary>
        /// The program itself, installed as a copy of bin/ with the tests' settings and clicked on the display: with "close
        /// after the current conversion" ticked, Close waits for the job, then the program takes itself offline and exits.
        /// </summary>
        [Fact]
        public void CloseAfterTheCurrentConversionWaitsForTheJobThenExits()
        {
            using (var context = AppTests.Database())
            {
                var site = Registered(context);
                // Gives the separate process the same folders and registry key that AppForm sets
                // up for the forms it runs in-process.
                AppForm.InstallNeevia(NewFolder());
                string install = CopyInstallation(NewFolder());
                // Runs the installed copy with its own folder as the working directory.
                var program = Process.Start(new ProcessStartInfo("mono", Path.Combine(install, "Zalrivex.Skyline.Converter.App.exe")) { UseShellExecute = false, WorkingDirectory = install });
                try
                {
                    using (new ServiceRun(Scheduler))
                    {
                        Click("Connect");
                        // Only waited for: this label confirms the PC is configured before the
                        // close option is ticked.
                        Click("Configured as a PDF Converter", false);
                        Click("Close after the current PDF conversion is complete");
                        Click("Close");
                        // This label shows the close is being held back, so the process must still
                        // be running.
                        Click("Waiting for the current PDF conversion to complete...", false);
                        Assert.False(program.HasExited);

                        var docx = Upload(site, ".docx");
                        // Allows two minutes for the upload's job to end and the program to take
                        // itself offline and exit.
                        Assert.True(program.WaitForExit(120000));
                        Assert.Equal("error", Statuses(docx).Last());
                        Assert.False(ThisPc().Online);
                    }
                }
                finally
                {
                    // Runs even when an assertion failed, so a leftover program does not remain on
                    // the display for later tests.
                    if (!program.HasExited)
                    {
                        program.Kill();
                    }
                }
            }
        }

        /// <summary>
        /// Waits for the window (a control, named by its text) to show, and clicks it unless told not to.
        /// </summary>
        private static void Click(string window, bool click = true)
        {
            // Anchored with ^ and $ and with dots escaped, so only a visible window named exactly
            // this text matches. For example, "Waiting for the current PDF conversion to
            // complete..." becomes "^Waiting for the current PDF conversion to complete\.\.\.$".
            string search = "search --onlyvisible --name \"^" + window.Replace(".", "\\.") + "$\"";
            ServiceRun.WaitFor(() =>
            {
                // A match prints at least one window id; empty output means keep polling, for up
                // to 60 seconds.
                var xdotool = Process.Start(new ProcessStartInfo("xdotool", search) { UseShellExecute = false, RedirectStandardOutput = true });
                xdotool.WaitForExit();
                return xdotool.StandardOutput.ReadToEnd().Trim().Length > 0;
            }, 60);
            if (click)
            {
                // %1 is the first window the search found. The pointer moves 6,6 pixels inside it
                // and clicks button 1, and the one-second sleep lets the program react before the
                // next search.
                Process.Start("xdotool", search + " mousemove --window %1 6 6 click 1").WaitForExit();
                Thread.Sleep(1000);
            }
        }
    }
}
