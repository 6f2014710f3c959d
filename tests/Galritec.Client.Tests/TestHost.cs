using System;
using System.Configuration;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Web.Http;
using Galritec.Model;

namespace Galritec.Client.Tests
{
    /// <summary>
    /// What the tests share: the cloud stand-in (stubs/cloud) on the port that App.config names, the program's state on a
    /// new database signed in with a seed user, and an in-memory server with Startup's route and message handlers.
    /// </summary>
    public static class TestHost
    {
        public const string User = "loja0001";
        public const string Password = "senha0001";

        private static Process _Cloud;

        public static string RepositoryFolder
        {
            get
            {
                var folder = AppDomain.CurrentDomain.BaseDirectory;
                while (!Directory.Exists(Path.Combine(folder, "stubs"))) folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
                return folder;
            }
        }

        public static Uri CloudUrl => new Uri(ConfigurationManager.AppSettings["ProductionUrl"]);

        /// <summary>
        /// Starts the stand-in, with a new state, unless this test run started it already.
        /// </summary>
        public static void StartCloud()
        {
            if (_Cloud != null && !_Cloud.HasExited) return;
            if (Answers(CloudUrl.Port)) throw new InvalidOperationException("Port " + CloudUrl.Port + " is taken: the tests start their own cloud stand-in there.");

            var info = new ProcessStartInfo("python3", "server.py")
            {
                WorkingDirectory = Path.Combine(RepositoryFolder, "stubs", "cloud"),
                UseShellExecute = false,
                RedirectStandardError = true,
            };
            info.EnvironmentVariables["CLOUD_PORT"] = CloudUrl.Port.ToString();
            _Cloud = Process.Start(info);
            _Cloud.ErrorDataReceived += (sender, e) => { };
            _Cloud.BeginErrorReadLine();
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => StopCloud();
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => StopCloud();

            for (var i = 0; i < 100; i++)
            {
                try
                {
                    using (var client = new WebClient()) client.DownloadString(new Uri(CloudUrl, "_admin/state"));
                    return;
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    return;
                }
                catch (WebException)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }

            throw new InvalidOperationException("The cloud stand-in did not start.");
        }

        private static Process _Blob;

        /// <summary>
        /// Starts the blob storage emulator (npm azurite, installed in stubs/) on 127.0.0.1:10000 unless one answers already.
        /// </summary>
        public static void StartBlob()
        {
            if (Answers(10000)) return;

            var folder = Path.Combine(Path.GetTempPath(), "galritec-azurite");
            Directory.CreateDirectory(folder);
            _Blob = Process.Start(new ProcessStartInfo(Path.Combine(RepositoryFolder, "stubs", "node_modules", ".bin", "azurite-blob"),
                "--blobHost 127.0.0.1 --blobPort 10000 --location " + folder + " --skipApiVersionCheck --loose --disableTelemetry") { UseShellExecute = false, RedirectStandardOutput = true });
            _Blob.BeginOutputReadLine();
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => { try { _Blob.Kill(); } catch { } };

            for (var i = 0; i < 100 && !Answers(10000); i++) System.Threading.Thread.Sleep(100);
        }

        private static bool Answers(int port)
        {
            try
            {
                using (var client = new System.Net.Sockets.TcpClient()) { client.Connect("127.0.0.1", port); return true; }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Runs one of Program's background thread bodies as Startup does, and lets its first round start at once.
        /// </summary>
        public static Thread StartThread(string name, Action startNow)
        {
            var body = typeof(Program).GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic);
            var thread = new Thread(() => body.Invoke(null, null)) { IsBackground = true };
            typeof(Program).GetField("_" + name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, thread);
            thread.Start();
            Thread.Sleep(500);
            startNow();
            return thread;
        }

        /// <summary>
        /// Waits up to the given seconds for the condition, checking every second.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int seconds)
        {
            for (var i = 0; i < seconds; i++)
            {
                if (condition()) return true;
                Thread.Sleep(1000);
            }

            return condition();
        }

        /// <summary>
        /// The stand-in's record of what it received (GET _admin/state).
        /// </summary>
        public static Newtonsoft.Json.Linq.JObject CloudState()
        {
            using (var client = new WebClient { Encoding = System.Text.Encoding.UTF8 })
                return Newtonsoft.Json.Linq.JObject.Parse(client.DownloadString(new Uri(CloudUrl, "_admin/state")));
        }

        /// <summary>
        /// Posts JSON to one of the stand-in's admin routes (settings, masterdata, reset).
        /// </summary>
        public static void CloudAdmin(string route, object body)
        {
            using (var client = new WebClient { Encoding = System.Text.Encoding.UTF8 })
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                client.UploadString(new Uri(CloudUrl, "_admin/" + route), Newtonsoft.Json.JsonConvert.SerializeObject(body));
            }
        }

        public static void StopCloud()
        {
            if (_Cloud == null) return;
            try { if (!_Cloud.HasExited) { _Cloud.Kill(); _Cloud.WaitForExit(); } } catch { }
            _Cloud = null;
        }

        /// <summary>
        /// A new, empty Galritec.db in the program's folder, where both the EF connection string of App.config and the
        /// program's hand-built SQLite connections find it.
        /// </summary>
        public static string UseNewDataDirectory()
        {
            Program.GalritecDbContext?.Dispose();
            Program.GalritecDbContext = null;
            SQLiteConnection.ClearAllPools();
            GC.Collect();
            GC.WaitForPendingFinalizers();

            // The test domain's BaseDirectory has no closing separator, which the program's paths (BaseDirectory +
            // "Galritec.db") and |DataDirectory| need, as the program's own domain has.
            var setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AppDomain.CurrentDomain);
            setup.ApplicationBase = setup.ApplicationBase.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            File.Delete(Path.Combine(folder, "Galritec.db"));
            AppDomain.CurrentDomain.SetData("DataDirectory", folder);
            return folder;
        }

        public static GalritecDataModelContainer OpenDatabase(string folder)
        {
            SqliteContextInitializer<GalritecDataModelContainer>.ExistingDatabase = File.Exists(Path.Combine(folder, "Galritec.db"));
            var context = new GalritecDataModelContainer();
            context.Database.Initialize(true);
            return context;
        }

        /// <summary>
        /// The program's state as Startup leaves it: a new database, ClientInfo with the user and password, the three
        /// cloud clients, and online.
        /// </summary>
        public static void StartProgram(string user = User, string password = Password, string storeCode = "0001")
        {
            Program.GalritecDbContext = OpenDatabase(UseNewDataDirectory());
            Program.LoadClientInfo(true);
            Program.ClientInfo.Username = user;
            Program.ClientInfo.Password = password;
            Program.ClientInfo.StoreCode = storeCode;
            Program.ClientInfo.TerminalCode = "01";
            Program.SaveChanges(Program.GalritecDbContext);
            Program.LoadClientInfo(true);
        }

        /// <summary>
        /// A client of the local API as the POS reaches it on the given port, through Startup's route and handlers.
        /// </summary>
        public static HttpClient Api(int port = 2009)
        {
            var config = new HttpConfiguration();
            config.Routes.MapHttpRoute("WebApi", "api/{controller}/{action}");
            config.Filters.Add(new ExceptionHandlingAttribute());
            config.MessageHandlers.Add(new TokenHandler());
            config.MessageHandlers.Add(new EnvironmentHandler());

            return new HttpClient(new HttpServer(config)) { BaseAddress = new Uri("http://localhost:" + port + "/") };
        }
    }
}
