using System;
using System.IO;
using System.Linq;
using Xunit;
using Zalrivex.Skyline.Converter.Common;
using static Skyline.Tests.TestEnvironment;

namespace Skyline.Tests
{
    /// <summary>
    /// The Converter Monitor service, through its own OnStart and upload folder checks.
    /// </summary>
    public class MonitorTests
    {
        private const string Monitor = "ConverterMonitor.SkylineConverterMonitor, ConverterMonitor";

        private static EntitiesModel Database()
        {
            var context = NewDatabase();
            ConfigHelper.Save("EmailTo", "first@example.com");
            ConfigHelper.Save("CompanyName", "Test company");
            ClearLog("ConverterMonitor.txt");
            return context;
        }

        private static string OldFile(string folder, long length)
        {
            string path = Path.Combine(folder, Guid.NewGuid() + ".docx");
            File.WriteAllBytes(path, new byte[length]);
            File.SetLastWriteTime(path, DateTime.Now.AddHours(-2));
            return path;
        }

        [Fact]
        public void AtStartItChecksTheUploadFoldersAndMailsOnceForStalledFiles()
        {
            using (var context = Database())
            {
                var root = NewFolder();
                var missing = AddWebsite(context, "a-missing", root);
                var site = AddWebsite(context, "b-site", root);
                Directory.Delete(missing.UploadFolder);
                context.Delete(context.Status);
                context.SaveChanges();
                ConfigHelper.Save("ConverterMonitorMinutes", "");
                ConfigHelper.Save("MaximumFileAge", "");
                OldFile(site.UploadFolder, 10);
                OldFile(site.UploadFolder, 20);
                string empty = OldFile(site.UploadFolder, 0);

                using (new ServiceRun(Monitor))
                {
                    ServiceRun.WaitFor(() => Log("ConverterMonitor.txt").Contains("converter appears to have stalled"));
                }
                Assert.Equal(30, ConfigHelper.GetInt("ConverterMonitorMinutes"));
                Assert.Equal(30, ConfigHelper.GetInt("MaximumFileAge"));
                Assert.Equal(7, context.Status.Count());
                Assert.False(File.Exists(empty));

                string log = Log("ConverterMonitor.txt");
                Assert.Contains("Skyline Converter Monitor started", log);
                Assert.Contains("Company name: Test company", log);
                Assert.Contains("Unable to find directory: " + missing.UploadFolder, log);

                var mails = Mails(3);
                Assert.Equal(3, mails.Length);
                Assert.All(mails, m => Assert.Contains("PDF Converter stalled", m));
                Assert.All(mails, m => Assert.Contains("website b-site at the URL " + site.SkylineUrl + " has been in the upload directory " + site.UploadFolder + " for 120 minutes", m));
                foreach (var address in new[] { "first@example.com", "support@monitor.example", "helpdesk@monitor.example" })
                {
                    Assert.Contains(mails, m => m.Contains("To: " + address));
                }
            }
        }

        [Fact]
        public void WithNoWebsiteTheServiceStopsAndSaysWhy()
        {
            Database().Dispose();
            string run = RunServiceProcess("ConverterMonitor.exe", 60);
            const string reason = "Unable to get any Skyline Instances from the SkylineConverter database";
            Assert.Contains(reason, Log(run, "ConverterMonitor.txt"));
            Assert.Contains(Mails(1), m => m.Contains(reason) && m.Contains("To: support@monitor.example"));
        }

        [Fact]
        public void WithNoDatabaseTheServiceStopsAndSaysWhy()
        {
            Database().Dispose();
            DatabaseHelper.DeleteSkylineConverterDatabase(ConnectionString, out string error);
            string run = RunServiceProcess("ConverterMonitor.exe", 120);
            Assert.Contains("The database does not exist", Log(run, "ConverterMonitor.txt"));
            Assert.Contains(Mails(1), m => m.Contains("The database does not exist"));
        }
    }
}
