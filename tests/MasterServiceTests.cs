using System;
using System.IO;
using System.Linq;
using Xunit;
using Zalrivex.Skyline.Converter.Common;
using static Skyline.Tests.TestEnvironment;

namespace Skyline.Tests
{
    /// <summary>
    /// The PDF Scheduler service, through its own OnStart and timer.
    /// </summary>
    public class MasterServiceTests
    {
        private const string Scheduler = "Zalrivex.Skyline.Converter.MasterService.MasterService, Zalrivex.Skyline.Converter.MasterService";

        private static EntitiesModel Database()
        {
            var context = NewDatabase();
            ConfigHelper.Save("EmailTo", "first@example.com;second@example.com");
            ClearLog("SchedulerService.txt");
            ClearLog("ConverterMonitor.txt");
            return context;
        }

        [Fact]
        public void UploadsBecomeJobsForTheFreeConverterWithTheLowestPriorityOldestFirst()
        {
            using (var context = Database())
            {
                var site = AddWebsite(context, "site", NewFolder());
                AddConverter(context, "slow", 50);
                var fast = AddConverter(context, "fast", 10);
                Guid older = Guid.NewGuid(), newer = Guid.NewGuid();
                File.WriteAllText(Path.Combine(site.UploadFolder, newer + ".docx"), "newer");
                File.WriteAllText(Path.Combine(site.UploadFolder, older + ".docx"), "older upload");
                File.SetLastWriteTime(Path.Combine(site.UploadFolder, older + ".docx"), DateTime.Now.AddMinutes(-5));
                File.WriteAllText(Path.Combine(site.UploadFolder, Guid.NewGuid() + ".txt"), "");
                File.WriteAllText(Path.Combine(site.UploadFolder, "not-a-guid.docx"), "x");
                // The oldest file has no dot: it is logged and skipped, and the uploads after it are still handed on.
                File.WriteAllText(Path.Combine(site.UploadFolder, "uploadnodot"), "x");
                File.SetLastWriteTime(Path.Combine(site.UploadFolder, "uploadnodot"), DateTime.Now.AddMinutes(-10));

                using (new ServiceRun(Scheduler))
                using (var check = new EntitiesModel(ConnectionString))
                {
                    ServiceRun.WaitFor(() => check.Jobs.Count() == 2);
                    var first = check.Jobs.Single(j => j.Guid == older);
                    Assert.Equal(fast.PdfConverterId, first.PdfConverterId);
                    Assert.Equal(older + ".docx", first.Filename);
                    Assert.Equal(".docx", first.FileExtn);
                    Assert.Equal(12, first.FileSize);
                    Assert.Equal(site.SkylineInstanceId, first.SkylineInstanceId);
                    Assert.Equal(DatabaseHelper.GetStatusId("Ready", check), first.StatusId);
                    Assert.NotEqual(fast.PdfConverterId, check.Jobs.Single(j => j.Guid == newer).PdfConverterId);
                    Assert.True(check.PdfConverters.All(c => c.Busy));
                    Assert.Contains("Error accessing the folder " + site.UploadFolder, Log("SchedulerService.txt"));
                }
            }
        }

        [Fact]
        public void CompleteConvertersAreSetReadyAndStalledJobsRemovedWithAMail()
        {
            using (var context = Database())
            {
                var done = AddConverter(context, "done", 10, "Complete");
                var stuck = AddConverter(context, "stuck", 20, "Creating Pdf", busy: true);
                using (new ServiceRun(Scheduler))
                {
                    ServiceRun.WaitFor(() => Log("ConverterMonitor.txt").Contains("PDF Scheduler started"));
                    DatabaseHelper.SaveObjectToDb(context, new Job { Guid = Guid.NewGuid(), PdfConverterId = stuck.PdfConverterId, SubmittedDate = DateTime.Now.AddHours(-1) });

                    ServiceRun.WaitFor(() => !context.Jobs.Any() && DatabaseHelper.ConverterSetToReady(done.PdfConverterId, context));
                    var mails = Mails(2);
                    Assert.Equal(2, mails.Length);
                    Assert.All(mails, m => Assert.Contains("PC stuck has not responded", m));
                    Assert.Contains(mails, m => m.Contains("first@example.com"));
                    Assert.Contains(mails, m => m.Contains("second@example.com"));
                }
            }
        }

        [Fact]
        public void NoConverterConfiguredSendsOneMailNotOnePerTick()
        {
            using (Database())
            using (new ServiceRun(Scheduler))
            {
                Mails(2, 8000);
                var mails = Mails();
                Assert.Equal(2, mails.Length);
                Assert.All(mails, m => Assert.Contains("No Skyline PDF Converters configured", m));
            }
        }

        [Fact]
        public void WithoutADatabaseInstanceTheServiceDoesNotStartAndSaysWhy()
        {
            NewDatabase().Dispose();
            string eventLog = NewFolder();
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + eventLog);
            foreach (var key in new[] { "SQLinstanceEncrypted", "SQLinstance" })
            {
                ConfigHelper.Save(key, "");
            }
            try
            {
                using (var run = new ServiceRun(Scheduler, false))
                {
                    // The host's ServiceController cannot stop a service here, so the stop ends in an exception
                    // instead of the process exit.
                    Assert.ThrowsAny<Exception>(() => run.Start());
                }
                const string reason = "The database connection has not been set up";
                Assert.Contains(reason, Log("SchedulerService.txt"));
                Assert.Contains(reason, Assert.Single(Mails(1)));
                Assert.Contains(Directory.GetFiles(eventLog, "*.log", SearchOption.AllDirectories), f => File.ReadAllText(f).Contains(reason));
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
            }
        }
    }
}
