using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using Xunit;
using Zalrivex.Skyline.Converter.Common;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Skyline.Tests
{
    /// <summary>
    /// What the tests share: the MariaDB login (SKYLINE_TEST_INSTANCE, SKYLINE_TEST_USER, SKYLINE_TEST_PASSWORD;
    /// the README's login by default), the settings file beside the tests, and the mail stand-in in a folder of its own.
    /// </summary>
    public static class TestEnvironment
    {
        public static readonly string Instance = Environment.GetEnvironmentVariable("SKYLINE_TEST_INSTANCE") ?? "127.0.0.1";
        public static readonly string User = Environment.GetEnvironmentVariable("SKYLINE_TEST_USER") ?? "skyline";
        public static readonly string Password = Environment.GetEnvironmentVariable("SKYLINE_TEST_PASSWORD") ?? "skyline";
        public static readonly string RepoBin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "bin"));
        public static readonly string MailFolder = Path.Combine(Path.GetTempPath(), "skyline-tests-mail-" + Process.GetCurrentProcess().Id);

        public static readonly string WebsiteFolder = Path.Combine(Path.GetTempPath(), "skyline-tests-website-" + Process.GetCurrentProcess().Id);

        private static Process _mailApi;
        private static int _mailPort;
        private static Process _website;
        private static string _websiteUrl;

        static TestEnvironment()
        {
            // The programs' log folder is relative ("C:\Skyline\Logfiles"): keep it beside the tests' binaries, out of
            // the project folder, whose file globs cannot read a name with backslashes.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
        }

        public static string ConnectionString =>
            "data source=" + Instance + ";initial catalog=SkylineConverter;persist security info=True;user id=" + User + ";password=" + Password;

        /// <summary>
        /// A new, empty SkylineConverter database with its tables and statuses, and settings that point at it.
        /// </summary>
        public static EntitiesModel NewDatabase()
        {
            string error;
            DatabaseHelper.DeleteSkylineConverterDatabase(ConnectionString, out error);
            var context = new EntitiesModel(ConnectionString);
            var schema = context.GetSchemaHandler();
            schema.CreateDatabase();
            schema.ExecuteDDLScript(schema.CreateDDLScript());
            Assert.True(DatabaseHelper.CheckStatuses(context, out error), error);
            ConfigHelper.Save("SQLinstanceEncrypted", Encryption.Encrypt(Instance));
            ConfigHelper.Save("SQLusernameEncrypted", Encryption.Encrypt(User));
            ConfigHelper.Save("SQLpasswordEncrypted", Encryption.Encrypt(Password));
            StartMail();
            return context;
        }

        public static PdfConverter AddConverter(EntitiesModel context, string name, int priority, string status = "Ready", bool online = true, bool busy = false)
        {
            var converter = new PdfConverter
            {
                Name = name, Priority = priority, Online = online, Busy = busy, Path = Path.Combine(Path.GetTempPath(), "skyline-" + name),
                StatusId = DatabaseHelper.GetStatusId(status, context)
            };
            context.Add(converter);
            context.SaveChanges();
            return converter;
        }

        public static SkylineInstance AddWebsite(EntitiesModel context, string name, string root)
        {
            var website = new SkylineInstance
            {
                SkylineName = name, SkylineUrl = "http://127.0.0.1/" + name, Online = true,
                UploadFolder = Path.Combine(root, name, "upload"), DocumentsFolder = Path.Combine(root, name, "documents"),
                ErrorsFolder = Path.Combine(root, name, "errors"), UploadedDriverFolder = Path.Combine(root, name, "drivers")
            };
            Directory.CreateDirectory(website.UploadFolder);
            Directory.CreateDirectory(website.DocumentsFolder);
            Directory.CreateDirectory(website.ErrorsFolder);
            context.Add(website);
            context.SaveChanges();
            return website;
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "skyline-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Starts one of the HTTP stand-ins from the installation; it ends with the tests.
        /// </summary>
        private static Process StartStandIn(string program, string prefix, string folder)
        {
            var standIn = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(RepoBin, program) + "\" " + prefix + " \"" + folder + "\"")
            {
                UseShellExecute = false
            });
            EventHandler end = (s, e) =>
            {
                if (!standIn.HasExited)
                {
                    standIn.Kill();
                }
            };
            AppDomain.CurrentDomain.ProcessExit += end;
            AppDomain.CurrentDomain.DomainUnload += end;
            Thread.Sleep(1500);
            return standIn;
        }

        /// <summary>
        /// Starts the mail stand-in once and points the mail settings at it.
        /// </summary>
        public static void StartMail()
        {
            if (_mailApi == null)
            {
                _mailPort = FreePort();
                _mailApi = StartStandIn("SendGridApi.exe", "http://127.0.0.1:" + _mailPort + "/", MailFolder);
            }
            ConfigHelper.Save("SendGridHost", "http://127.0.0.1:" + _mailPort);
            ConfigHelper.Save("SendGridApiKey", "test-key");
            if (Directory.Exists(MailFolder))
            {
                foreach (var file in Directory.GetFiles(MailFolder))
                {
                    File.Delete(file);
                }
            }
        }

        /// <summary>
        /// Starts the website stand-in once, forgets what it recorded, and gives its URL (http://127.0.0.1:port).
        /// </summary>
        public static string StartWebsite()
        {
            if (_website == null)
            {
                _websiteUrl = "http://127.0.0.1:" + FreePort();
                _website = StartStandIn("SkylineWebsite.exe", _websiteUrl + "/", WebsiteFolder);
            }
            File.Delete(Path.Combine(WebsiteFolder, "calls.log"));
            File.Delete(Path.Combine(WebsiteFolder, "colour-sites.txt"));
            return _websiteUrl;
        }

        /// <summary>
        /// The DocumentStatusChange calls the website stand-in recorded for a document, in order.
        /// </summary>
        public static string[] Calls(Guid guid)
        {
            return WebsiteCalls().Where(c => c.Contains("\tDocumentStatusChange\tdocumentId=" + guid + "\t")).ToArray();
        }

        /// <summary>
        /// The statuses the website was given for a document, in order.
        /// </summary>
        public static string[] Statuses(Guid guid)
        {
            return Calls(guid).Select(c => Field(c, "status")).ToArray();
        }

        public static string Field(string call, string name)
        {
            return call.Split('\t').First(f => f.StartsWith(name + "=")).Substring(name.Length + 1);
        }

        /// <summary>
        /// The calls the website stand-in recorded, one line each.
        /// </summary>
        public static string[] WebsiteCalls()
        {
            string path = Path.Combine(WebsiteFolder, "calls.log");
            return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
        }

        /// <summary>
        /// A website that holds each call for 6 seconds and then closes it unanswered; its URL.
        /// </summary>
        public static string SlowWebsite()
        {
            var website = new TcpListener(IPAddress.Loopback, 0);
            website.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var call = website.AcceptTcpClient();
                    System.Threading.Tasks.Task.Delay(6000).ContinueWith(t => call.Close());
                }
            }) { IsBackground = true }.Start();
            return "http://127.0.0.1:" + ((IPEndPoint)website.LocalEndpoint).Port;
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The messages the mail stand-in holds, waiting up to the given time for at least the given count.
        /// </summary>
        public static string[] Mails(int atLeast = 0, int waitMilliseconds = 5000)
        {
            var watch = Stopwatch.StartNew();
            string[] mails;
            do
            {
                mails = Directory.Exists(MailFolder) ? Directory.GetFiles(MailFolder, "*.txt").OrderBy(f => f).Select(File.ReadAllText).ToArray() : new string[0];
                if (mails.Length >= atLeast && atLeast > 0)
                {
                    break;
                }
                Thread.Sleep(200);
            }
            while (watch.ElapsedMilliseconds < waitMilliseconds);
            return mails;
        }

        /// <summary>
        /// A copy of the installation in the folder, with the tests' settings.
        /// </summary>
        public static string CopyInstallation(string installation)
        {
            Directory.CreateDirectory(installation);
            foreach (var file in Directory.GetFiles(RepoBin))
            {
                File.Copy(file, Path.Combine(installation, Path.GetFileName(file)), true);
            }
            File.Copy(ConfigHelper.SettingsFile, Path.Combine(installation, Path.GetFileName(ConfigHelper.SettingsFile)), true);
            return installation;
        }

        /// <summary>
        /// Runs a service as a user does, under mono-service in the foreground, from a copy of the installation with the
        /// tests' settings. Returns the working folder once the service has stopped, as it must within the time.
        /// </summary>
        public static string RunServiceProcess(string program, int seconds)
        {
            string folder = NewFolder();
            string installation = CopyInstallation(Path.Combine(folder, "bin"));
            var start = new ProcessStartInfo("mono-service", "--no-daemon -d:\"" + folder + "\" -l:\"" + Path.Combine(folder, "service.lock") + "\" \"" + Path.Combine(installation, program) + "\"")
            {
                UseShellExecute = false
            };
            start.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + Path.Combine(folder, "eventlog");
            using (var service = Process.Start(start))
            {
                bool ended = service.WaitForExit(seconds * 1000);
                if (!ended)
                {
                    service.Kill();
                }
                Assert.True(ended, program + " did not stop");
            }
            return folder;
        }

        public static string Log(string folder, string fileName)
        {
            string path = Path.Combine(folder, DebugHelper.LogFolder, fileName);
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }

        public static string Log(string fileName)
        {
            string path = Path.Combine(DebugHelper.LogFolder, fileName);
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }

        public static void ClearLog(string fileName)
        {
            File.Delete(Path.Combine(DebugHelper.LogFolder, fileName));
        }
    }
}

namespace Skyline.Tests
{
    /// <summary>
    /// One of the programs' own service classes, started and stopped through its own OnStart as the service host does.
    /// </summary>
    public class ServiceRun : IDisposable
    {
        public readonly object Service;

        public ServiceRun(string typeName, bool start = true)
        {
            var type = System.Type.GetType(typeName, true);
            // A new process starts with the statics at their defaults.
            foreach (var field in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
            {
                if (field.FieldType == typeof(bool))
                {
                    field.SetValue(null, false);
                }
            }
            Service = System.Activator.CreateInstance(type, true);
            if (start)
            {
                Start();
            }
        }

        public void Start()
        {
            Invoke("OnStart", new object[] { new string[0] });
        }

        public object Invoke(string method, params object[] arguments)
        {
            try
            {
                return Service.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)
                    .Invoke(Service, arguments);
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        public T Field<T>(string name)
        {
            var field = Service.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            return (T)field.GetValue(field.IsStatic ? null : Service);
        }

        /// <summary>
        /// Waits until the condition holds, failing after the timeout.
        /// </summary>
        public static void WaitFor(Func<bool> condition, int seconds = 20)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "Timed out waiting");
                Thread.Sleep(250);
            }
        }

        /// <summary>
        /// Stops the service's timers: a tick that is running restarts its timer with an interval that never comes.
        /// </summary>
        public void Dispose()
        {
            foreach (var field in Service.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
                .Where(f => f.FieldType == typeof(System.Timers.Timer)))
            {
                var timer = (System.Timers.Timer)field.GetValue(field.IsStatic ? null : Service);
                if (timer != null)
                {
                    timer.Interval = int.MaxValue;
                    timer.Stop();
                }
            }
            Thread.Sleep(1000);
        }
    }
}
