using System;
using System.Configuration;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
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
        /// Starts the stand-in, with a new state, unless one answers already.
        /// </summary>
        public static void StartCloud()
        {
            if (_Cloud != null && !_Cloud.HasExited) return;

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
