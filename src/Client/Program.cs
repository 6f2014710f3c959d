/*
 * Runs a Windows Forms tray client that keeps a local SQLite database, accessed through an Entity
 * Framework context, in step with a remote service and serves a local Web API. Main sets the
 * outgoing TLS and connection rules, then Startup checks prerequisites, loads the first ClientInfo
 * row, builds three service clients from it, opens HTTP self-hosts on localhost ports 2009 and
 * 2010, rebuilds the database if its schema update failed, and starts eight low-priority
 * background threads before the window runs. Each thread loops on a shared start-time property
 * that other code can move to pull the next pass forward. The upload and confirmation passes stand
 * aside while Downloading is set or the client is Offline. ClientInfo, the clients, the offline
 * flags and the database file are shared by every thread, and UI changes reach the window through
 * Invoke once it exists.
 */
using Ionic.Zip;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Auth;
using System;
using Galritec.Client.Framework;
using System.Windows.Forms;
using System.Web.Http;
using System.Web.Http.SelfHost;
using Galritec.Model;
using System.Reflection;
using Newtonsoft.Json;
using System.Threading;
using System.IO;
using System.Diagnostics;
using System.Data.SQLite;
using System.Net;
using static Galritec.ExceptionExtension;
using static Galritec.ObjectExtension;
using static Galritec.Client.Framework.EnumExtension;
using static Galritec.StringExtension;
using System.Linq;
using System.Drawing;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Text;
using System.Net.Http;
using System.Collections.Generic;
using Galritec.Client.Properties;
using ThreadState = System.Threading.ThreadState;

namespace Galritec.Client
{
    /// <summary>
    /// All state is static and is shared by the UI thread, the eight worker threads and the Web API
    /// request threads; only EnsureConnection takes a lock, so other shared values written by one
    /// thread are simply picked up by the others on their next poll.
    /// </summary>
    public static class Program
    {
        #region private static fields

        /// <summary>
        /// Thread handles are kept so that each worker loop can test its own ThreadState and so
        /// that Exit can abort them; they stay null if Startup fails before creating them.
        /// </summary>
        private static Thread _DownloadThread;

        private static Thread _UploadThread;

        private static Thread _PingThread;

        private static Thread _GetSettingsThread;

        private static Thread _UpdatePosThread;

        private static Thread _UpdateSharedThread;

        private static Thread _ConfirmTransactionThread;

        private static Thread _UploadInventoryThread;

        /// <summary>
        /// Tray icons chosen by UpdateWindowStatus: _OnIcon when online, _OffIcon when offline with
        /// internet access, _OffNetworkIcon when offline without it; all are loaded in Startup
        /// before the window exists.
        /// </summary>
        private static Icon _OnIcon;

        private static Icon _OffIcon;

        private static Icon _OffNetworkIcon;

        private static Icon _StartingIcon;

        private static MainWindow _MainWindow;

        /// <summary>
        /// Self-hosted Web API listeners on localhost ports 2009 and 2010; both use the same
        /// routes, filter and handlers, and Startup opens each with up to five attempts.
        /// </summary>
        private static HttpSelfHostServer _ProductionServer;

        private static HttpSelfHostServer _StageServer;

        #endregion

        #region public static methods

        /// <summary>
        /// Ponto de entrada do programa
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Registered before any outgoing call made by Startup, so every HTTPS request in the
            // process goes through ValidateServerCertificate.
            ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;

            // Process-wide protocol choice, set before the service clients are created in Startup.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            // Raises the per-host cap on concurrent outgoing HTTP connections, which is 2 by
            // default in .NET Framework client applications, so the worker threads and the calls
            // made for local API requests can reach the same service host concurrently.
            ServicePointManager.DefaultConnectionLimit = 1000;

            Application.EnableVisualStyles();

            Application.SetCompatibleTextRenderingDefault(false);

            // Startup runs before the window exists, so its LogInfo and UpdateWindowStatus calls
            // skip the UI and only the remote log path can apply.
            Startup();

            _MainWindow = new MainWindow();

            // Startup sets _StartupFailure for a missing framework, missing write access or any
            // exception; Exit still runs so that any threads created before the failure are
            // aborted.
            if (_StartupFailure)
            {
                Exit();

                return;
            }

            // Blocks on the message loop until the window closes; Exit then aborts the background
            // threads.
            Application.Run(_MainWindow);

            Exit();
        }

        #endregion

        #region public static properties

        /// <summary>
        /// Main context used by the UI and API code; Startup and DownloadThread replace it with a
        /// new instance after deleting a damaged database file, so code must read the property each
        /// time instead of keeping its own reference.
        /// </summary>
        public static GalritecDataModelContainer GalritecDbContext { get; set; }

        /// <summary>
        /// Built with the configured timeout, while SyncClient (300) and EcommerceClient (120) get
        /// fixed timeouts and an extra true argument; LoadClientInfo rebuilds all three from the
        /// current ClientInfo, and Startup hands ServiceClient's token to the other two.
        /// </summary>
        public static GalritecServiceClient ServiceClient { get; private set; }

        public static GalritecServiceClient SyncClient { get; private set; }

        public static GalritecServiceClient EcommerceClient { get; private set; }

        /// <summary>
        /// Id of the first Tenant row, or -1 when the table is empty; refreshed by LoadClientInfo
        /// and after each successful import in DownloadThread.
        /// </summary>
        public static int TenantId { get; set; }

        /// <summary>
        /// In-memory copy of the first ClientInfo row; the workers read settings from it, while
        /// GetSettingsThread, DownloadThread and UploadInventoryThread update the stored row
        /// through their own contexts and copy only selected fields back here.
        /// </summary>
        public static Galritec.Model.ClientInfo ClientInfo { get; set; }

        /// <summary>
        /// Start marks polled by the worker loops: a loop waits while now is at or after the mark
        /// and less than its interval past it. A mark in the future, or one far in the past such as
        /// DateTime.MinValue, ends the wait at the next poll, which is how LoadClientInfo and
        /// GetSettingsThread trigger an early pass.
        /// </summary>
        public static DateTime DownloadStart { get; set; }

        public static DateTime UploadStart { get; set; }

        public static DateTime PingStart { get; set; }

        public static DateTime GetSettingsStart { get; set; }

        public static DateTime ConfirmTransactionStart { get; set; }

        public static DateTime UploadInventoryStart { get; set; }

        /// <summary>
        /// True only while DownloadThread applies an imported script; SaveChanges then waits 15 s
        /// on locks, the upload and confirmation passes are skipped and the inventory baseline
        /// retry waits 60 s.
        /// </summary>
        public static bool Downloading { get; set; }

        /// <summary>
        /// Staging and Validation hold for the request that set them (EnvironmentHandler) and what it calls, not for the
        /// whole process.
        /// </summary>
        private static readonly AsyncLocal<bool> _Staging = new AsyncLocal<bool>();
        public static bool Staging { get { return _Staging.Value; } set { _Staging.Value = value; } }

        private static readonly AsyncLocal<bool> _Validation = new AsyncLocal<bool>();
        public static bool Validation { get { return _Validation.Value; } set { _Validation.Value = value; } }

        public static int LoadId { get; set; }

        private static bool _isConnectedToInternet = true;
        public static bool IsConnectedToInternet
        {
            get
            {
                return _isConnectedToInternet;
            }
            set
            {
                // Logs only on a true-to-false change, so PingThread assigning false after every
                // unanswered offline ping logs once per outage; the window status is refreshed on
                // every assignment.
                if (!value && value != _isConnectedToInternet)
                {
                    LogInfo("Sem internet, verifique sua conexão", true, true);
                }

                _isConnectedToInternet = value;

                UpdateWindowStatus();
            }
        }

        /// <summary>
        /// Server-requested offline mode taken from each successful ping; while set, PingThread
        /// uses the offline interval and calls SetClientOffline. Cleared whenever Offline turns
        /// false.
        /// </summary>
        public static bool KeepOffline { get; set; }

        private static bool _Offline;
        public static bool Offline
        {
            get
            {
                return _Offline;
            }
            private set
            {
                // Logged on screen only on an actual change of state; the remote copy is
                // suppressed by sendLog false.
                if (value != _Offline)
                {
                    LogInfo("O estado da comunicação mudou para " + (value ? "offline" : "online") + ".", true, false);
                }

                _Offline = value;

                // Going online also clears KeepOffline and assumes internet access, which triggers
                // one UpdateWindowStatus from the IsConnectedToInternet setter before the one
                // below.
                if (!_Offline)
                {
                    KeepOffline = false;
                    IsConnectedToInternet = true;
                }

                UpdateWindowStatus();
            }
        }

        /// <summary>
        /// Method recorded as the cause of the last switch to offline; SetClientOffline without an
        /// argument keeps the earlier cause, and SetClientOnline clears it.
        /// </summary>
        public static CoreMethods? MethodOffline { get; private set; }

        #endregion

        #region public static methods

        /// <summary>
        /// Offline é setado automaticamente se ocorre alguma falha na comunicação com o servidor, que não seja falta de acesso à internet
        /// </summary>
        public static void SetClientOffline(CoreMethods? responsableMethod = null)
        {
            MethodOffline = responsableMethod ?? MethodOffline;

            Offline = true;
        }

        public static void SetClientOnline()
        {
            MethodOffline = null;

            Offline = false;
        }

        /// <summary>
        /// Maps the two flags to three display states: online, offline with internet (gray) and
        /// offline without internet (red). Invoke runs synchronously on the UI thread, so a worker
        /// calling this waits until the UI has applied it; before the window is created the call is
        /// skipped.
        /// </summary>
        public static void UpdateWindowStatus()
        {
            if (_MainWindow == null) return;

            _MainWindow.Invoke(
                    new MethodInvoker(
                        delegate ()
                        {
                            _MainWindow.NotifyIcon.Icon = Offline ? (!IsConnectedToInternet ? _OffNetworkIcon : _OffIcon) : _OnIcon;

                            _MainWindow.NotifyIcon.Text = "Beltaro Reshop - Client " + (Offline ? (!IsConnectedToInternet ? "(sem internet)" : "(offline)") : "(online)");

                            _MainWindow.Status.Text = Offline ? (!IsConnectedToInternet ? "Offline - Sem Internet" : "Offline") : "Online";

                            _MainWindow.Status.ForeColor = Offline ? (!IsConnectedToInternet ? Color.Red : Color.Gray) : Color.FromArgb(65, 30, 90);
                        }));
        }

        /// <summary>
        /// E-commerce parameters cleared in Startup and filled by LoadParameters from one server
        /// request; they keep their last values between refreshes.
        /// </summary>
        public static byte EcommerceType { get; set; }
        public static string EcommerceUrl { get; set; }
        public static string AtgCancelOrderUrl { get; set; }
        public static string AtgRequestUrl { get; set; }
        public static string AtgProductUrl { get; set; }
        public static bool EcommerceFreeShipping { get; set; }

        /// <summary>
        /// Salva as alterações no banco de dados, verificando erros de concorrencia e repetindo a tentativa em caso de locked caso seja uma thread de fundo.
        /// </summary>
        public static void SaveChanges(GalritecDataModelContainer context)
        {
            // Retries the save for two cases: a concurrency conflict copies the current database
            // values into the entry's original values and saves again, so the local changes
            // overwrite the row; a database-locked error sleeps and saves again. Any other
            // exception propagates to the caller.
            bool repeatSave = false;

            int tries = 0;

            do
            {
                repeatSave = false;

                try
                {
                    context.SaveChanges();
                }
                catch (DbUpdateConcurrencyException ex)
                {
                    // Se ocorrer uma exceção de concorrencia, sincroniza o contexto com o banco de dados.

                    repeatSave = true;

                    // Single throws when the conflict involves more than one entry, so such
                    // conflicts propagate instead of being retried.
                    var entry = ex.Entries.Single();

                    if (entry.OriginalValues == null)
                        throw;

                    entry.OriginalValues.SetValues(entry.GetDatabaseValues());
                }
                catch (Exception ex)
                {
                    // tries counts only lock failures: the 11th lock failure rethrows, allowing at
                    // most 10 retries, e.g. 10 × 15 s = 150 s of waiting while Downloading is set.
                    if (!ex.GetCompleteExceptionMessage().Contains("database is locked") || ++tries > 10)
                        throw;

                    repeatSave = true;

                    // Waits longer while DownloadThread holds the database for a bulk import, 2.5
                    // s otherwise.
                    Thread.Sleep(Downloading ? 15000 : 2500);
                }
            }
            while (repeatSave);
        }

        /// <summary>
        /// Deve ser utilizado pelas threads de fundo para recuperar a conexão caso a thread principal tenha substituido o arquivo do banco com backup.
        /// </summary>
        public static void EnsureConnection(GalritecDataModelContainer context)
        {
            // Probes the connection with a cheap query and, on failure, closes it so that the next
            // query opens a connection to the file currently on disk. Up to 10 probes 500 ms
            // apart; the method returns quietly even if the last probe also failed.
            bool reconnect = false;

            int tries = 0;

            do
            {
                reconnect = false;

                // _Lock serializes probing and closing across threads; the 500 ms sleep happens
                // inside the lock, so other callers wait through it too.
                lock (_Lock)
                {
                    try
                    {
                        context.Tenant.FirstOrDefault();
                    }
                    catch (Exception)
                    {
                        reconnect = true;

                        context.Database.Connection.Close();

                        Thread.Sleep(500);
                    }

                    tries++;
                }
            }
            while (reconnect && tries < 10);
        }

        /// <summary>
        /// Valida o certificado digital do servidor, aceitando apenas certificados sem erros.
        /// </summary>
        public static bool ValidateServerCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors policyErrors)
        {
            // True only for SslPolicyErrors.None; a name mismatch, an unavailable certificate or a
            // chain error each makes the connection fail.
            return policyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Obtém a versão do .NET Framework instalado no computado corrente através da Registry
        /// </summary>
        public static bool GetVersionFromRegistry(String version)
        {
            // Returns true as soon as any subkey name under the NDP key starts with the given
            // text, compared case-insensitively; e.g. 'v4.0' matches subkeys named 'v4.0' or
            // 'v4.0.1' but not 'v4'.
            using (var ndpKey = Microsoft.Win32.RegistryKey.
                OpenBaseKey(Microsoft.Win32.RegistryHive.
                LocalMachine, Microsoft.Win32.RegistryView.Default).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\"))
            {
                foreach (string versionKeyName in ndpKey.GetSubKeyNames())
                {
                    if (versionKeyName.ToLower().StartsWith(version.ToLower()))
                    {
                        return true;
                    };

                    if (versionKeyName.StartsWith("v")) //Novas versões do .NET estão localizados em subchaves dentro do NDP
                    {
                        using Microsoft.Win32.RegistryKey versionKey = ndpKey.OpenSubKey(versionKeyName);
                        string productVersion = (string)versionKey.GetValue("Version", "");
                        string servicePack = versionKey.GetValue("SP", "").ToString();
                        string install = versionKey.GetValue("Install", "").ToString();
                        if (productVersion == "")
                        {
                            foreach (string subKeyName in versionKey.GetSubKeyNames())
                            {
                                using Microsoft.Win32.RegistryKey subKey = versionKey.OpenSubKey(subKeyName);
                                productVersion = (string)subKey.GetValue("Version", "");
                                if (productVersion != "")
                                    servicePack = subKey.GetValue("SP", "").ToString();
                                install = subKey.GetValue("Install", "").ToString();
                            }
                        }
                    }

                }
            }

            return false;
        }

        /// <summary>
        /// Accepts only 'moda', 'food' or 'stage', compared case-insensitively; empty input, any
        /// other value or a missing ClientInfo row is ignored, and an accepted value is stored with
        /// the case it was passed in.
        /// </summary>
        public static void ChangedEnvironmentConfig(string Environment)
        {
            if (string.IsNullOrEmpty(Environment))
                return;

            if (!Environment.ToLower().InList("moda", "food", "stage"))
                return;

            ClientInfo = GalritecDbContext.ClientInfo.FirstOrDefault();

            if (ClientInfo == null)
                return;

            // Environment is assigned before GetUrlDefault is read and saved; LoadClientInfo then
            // rebuilds the three clients and resets the download, upload, ping and settings marks
            // so those workers run a pass with the new values.
            ClientInfo.Environment = Environment;
            ClientInfo.Url = ConfigSettings.GetUrlDefault();

            GalritecDbContext.Entry(ClientInfo).GetDatabaseValues();

            SaveChanges(GalritecDbContext);

            LoadClientInfo(false);

            LogInfo(string.Format("Alteração de ambiente: {0}", Environment), true, false);
        }

        /// <summary>
        /// Reads or creates the ClientInfo row, normalizes it and rebuilds all three service
        /// clients from it; since the clients receive the URL, credentials and store fields as
        /// constructor arguments, this must run again after any of those change.
        /// </summary>
        public static void LoadClientInfo(bool resetOffline)
        {
            #region ClientInfo

            Tenant Tenant = GalritecDbContext.Tenant.FirstOrDefault();
            TenantId = Tenant != null ? Tenant.Id : -1;

            ClientInfo = GalritecDbContext.ClientInfo.FirstOrDefault();

            if (ClientInfo == null)
            {
                // First run: a new row with a random ClientId and the 'moda' environment, saved
                // and then reloaded so the tracked entity matches the stored row.
                ClientInfo = new Galritec.Model.ClientInfo();

                GalritecDbContext.ClientInfo.Add(ClientInfo);

                ClientInfo.Url = ConfigSettings.GetUrlDefault();
                ClientInfo.ClientId = Guid.NewGuid().ToString();
                ClientInfo.Environment = "moda";

                SaveChanges(GalritecDbContext);

                GalritecDbContext.Entry(ClientInfo).Reload();
            }
            else
            {
                // Reload discards unsaved changes on the tracked entity and picks up values
                // written through other contexts, such as LastDownloadTime from DownloadThread.
                GalritecDbContext.Entry(ClientInfo).Reload();
            }

            // Floors the intervals at 2 and 10; lower values stored by GetSettingsThread are
            // raised again on every load.
            if (ClientInfo.UploadInterval < 2)
            {
                ClientInfo.UploadInterval = 2;
            }

            if (ClientInfo.SyncInterval < 10)
            {
                ClientInfo.SyncInterval = 10;
            }

            var version = Assembly.GetExecutingAssembly().GetName().Version;

            ClientInfo.ClientVersion = string.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build);

            // The URL is recomputed from configuration on every load, so a different value stored
            // in the row is not kept.
            ClientInfo.Url = ConfigSettings.GetUrlDefault();

            SaveChanges(GalritecDbContext);

            ServiceClient = new GalritecServiceClient(ClientInfo.Url, ClientInfo.Username, ClientInfo.Password, ClientInfo.ClientId, ClientInfo.Revision.ToString(), ClientInfo.StoreCode, ClientInfo.TerminalCode, ClientInfo.SourcePos, ClientInfo.LocalConnectionString, ConfigSettings.GetTimeout());

            SyncClient = new GalritecServiceClient(ClientInfo.Url, ClientInfo.Username, ClientInfo.Password, ClientInfo.ClientId, ClientInfo.Revision.ToString(), ClientInfo.StoreCode, ClientInfo.TerminalCode, ClientInfo.SourcePos, ClientInfo.LocalConnectionString, 300, true);

            EcommerceClient = new GalritecServiceClient(ClientInfo.Url, ClientInfo.Username, ClientInfo.Password, ClientInfo.ClientId, ClientInfo.Revision.ToString(), ClientInfo.StoreCode, ClientInfo.TerminalCode, ClientInfo.SourcePos, ClientInfo.LocalConnectionString, 120, true);

            // DateTime.MinValue makes each loop's less-than-interval test fail, so these four
            // workers start a pass within one poll; ConfirmTransactionStart and
            // UploadInventoryStart are not touched.
            DownloadStart = DateTime.MinValue;

            UploadStart = DateTime.MinValue;

            PingStart = DateTime.MinValue;

            GetSettingsStart = DateTime.MinValue;

            // Startup passes true in both its calls; ChangedEnvironmentConfig and the database
            // rebuild in DownloadThread pass false and keep the current offline state.
            if (resetOffline)
            {
                Offline = false;
            }

            UpdateMainWindow();

            #endregion
        }

        /// <summary>
        /// Order matters: prerequisites and single-instance handling first, then the context and
        /// ClientInfo, which the service clients are built from; the API servers open next, the
        /// failed-schema rebuild follows, and the workers start last. Any exception lands in the
        /// outer catch, which sets _StartupFailure so Main never runs the window.
        /// </summary>
        public static void Startup()
        {
            try
            {
                //Verificando se .NET Framework existe na máquina correta.
                if (!GetVersionFromRegistry("v4.0"))
                {
                    MessageBox.Show("A aplicação precisa da versão 4.0 do .NET Framework.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    _StartupFailure = true;

                    return;
                }

                var appProcess = Process.GetCurrentProcess();

                // Other processes with the same name are killed so the newest start wins; this
                // happens before ports 2009 and 2010 are opened, which a running older instance
                // would hold.
                var appRunningProcess = Process.GetProcessesByName(appProcess.ProcessName).ToList();
                if (appRunningProcess.Count > 1)
                {
                    foreach (var sp in appRunningProcess.Where(it => it.Id != appProcess.Id).ToList())
                    {
                        sp.Kill();
                    }
                }

                try
                {
                    // Writing a file next to the executable doubles as a write-access test; a
                    // failure is reported as needing administrator rights and stops startup.
                    using (var file = System.IO.File.CreateText(AppDomain.CurrentDomain.BaseDirectory + @"\LastStart.txt"))
                    {
                        file.WriteLine(DateTime.Now.ToString());
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("A aplicação precisa ser executada com privilégios de administrador.\r\n" + ex.GetCompleteExceptionMessage(), "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    _StartupFailure = true;

                    return;
                }

                _OnIcon = Resources.iconcolor;

                _OffIcon = Resources.icongrayalert;

                _OffNetworkIcon = Resources.iconcoloralert;

                _StartingIcon = Resources.iconcolor;

                GalritecDbContext = new GalritecDataModelContainer();

                LoadClientInfo(true);

                // Local API on port 2009 with routes api/{controller}/{action}; TokenHandler is
                // added before EnvironmentHandler, so it is the outer handler and sees each
                // request first.
                var config = new HttpSelfHostConfiguration("http://localhost:2009");

                config.Routes.MapHttpRoute("WebApi", "api/{controller}/{action}");
                config.Filters.Add(new ExceptionHandlingAttribute());
                config.MessageHandlers.Add(new TokenHandler());
                config.MessageHandlers.Add(new EnvironmentHandler());

                // Adds two minutes to the host's send timeout, read and written through the
                // ObjectExtension reflection helpers.
                config.SetPropertyValue("SendTimeout", ((TimeSpan?)config.GetPropertyValue("SendTimeout"))?.Add(new TimeSpan(0, 2, 0)));
                // Message and buffer limits are raised to int.MaxValue so large request and
                // response bodies are not rejected by the default size limits.
                config.MaxReceivedMessageSize = int.MaxValue;
                config.MaxBufferSize = int.MaxValue;

                // Mono's self-host holds a pool thread for every pending receive, so App.config can lower the default
                // (100 per processor) to leave threads for the cloud calls.
                if (int.TryParse(System.Configuration.ConfigurationManager.AppSettings["MaxConcurrentRequests"], out int maxConcurrentRequests))
                    config.MaxConcurrentRequests = maxConcurrentRequests;

                // Up to five open attempts 2 s apart, which covers a port still held by a process
                // killed above; the fifth failure is rethrown to the outer catch.
                for (int i = 0; i < 5; i++)
                {

                    try
                    {
                        _ProductionServer = new HttpSelfHostServer(config);

                        _ProductionServer.OpenAsync().Wait();

                        break;
                    }
                    catch
                    {
                        if (i == 4)
                            throw;

                        Thread.Sleep(2000);
                    }
                }

                // Second listener on port 2010 with the same routes, filter and handlers as the
                // first.
                var stageConfig = new HttpSelfHostConfiguration("http://localhost:2010");

                stageConfig.Routes.MapHttpRoute("WebApi", "api/{controller}/{action}");
                stageConfig.Filters.Add(new ExceptionHandlingAttribute());
                stageConfig.MessageHandlers.Add(new TokenHandler());
                stageConfig.MessageHandlers.Add(new EnvironmentHandler());

                stageConfig.SetPropertyValue("SendTimeout", ((TimeSpan?)config.GetPropertyValue("SendTimeout"))?.Add(new TimeSpan(0, 2, 0)));
                stageConfig.MaxReceivedMessageSize = int.MaxValue;
                stageConfig.MaxBufferSize = int.MaxValue;
                // Takes the production limit, including any App.config override applied above.
                stageConfig.MaxConcurrentRequests = config.MaxConcurrentRequests;

                for (int i = 0; i < 5; i++)
                {
                    try
                    {
                        _StageServer = new HttpSelfHostServer(stageConfig);

                        _StageServer.OpenAsync().Wait();

                        break;
                    }
                    catch
                    {
                        if (i == 4)
                            throw;

                        Thread.Sleep(2000);
                    }
                }

                // Passes the loaded identity to the initializer's static fields before its
                // messages and failure flag are read below.
                SqliteContextInitializer<GalritecDataModelContainer>.Username = ClientInfo.Username;
                SqliteContextInitializer<GalritecDataModelContainer>.ClientId = ClientInfo.ClientId;

                // Messages left by the initializer when the context first touched the database; a
                // failure while logging them is ignored so it cannot stop startup.
                if (!string.IsNullOrWhiteSpace(SqliteContextInitializer<GalritecDataModelContainer>.UpdateMessages))
                {
                    try
                    {
                        LogInfo("Database update 1: " + SqliteContextInitializer<GalritecDataModelContainer>.UpdateMessages, true);
                    }
                    catch
                    {
                        // Ignore
                    }
                }

                // Rebuild path when the initializer reports a failed schema update: the file is
                // backed up under a per-day name, so a second failure on the same day overwrites
                // that backup, then deleted and created anew.
                if (SqliteContextInitializer<GalritecDataModelContainer>.DatabaseUpdateFailure)
                {
                    GalritecDbContext.Dispose();

                    System.IO.File.Copy(AppDomain.CurrentDomain.BaseDirectory + @"Galritec.db", AppDomain.CurrentDomain.BaseDirectory + @"GalritecBackup" + DateTimeBrazil.Now.ToString("yyyyMMdd") + ".db", true);

                    // Forces a collection and waits for finalizers so handles held by unreachable
                    // connection objects are released before the file is deleted.
                    GC.Collect();

                    GC.WaitForPendingFinalizers();

                    // Up to 60 delete attempts one second apart; if all fail, the code continues
                    // and initializes against the file that is still there.
                    for (int i = 0; i < 60; i++)
                    {
                        try
                        {
                            System.IO.File.Delete(AppDomain.CurrentDomain.BaseDirectory + "Galritec.db");

                            break;
                        }
                        catch
                        {
                            Thread.Sleep(1000);
                        }
                    }

                    GalritecDbContext = new GalritecDataModelContainer();

                    // Tells the initializer to treat the file as new; Initialize(true) runs
                    // initialization again even though this context type was already initialized
                    // in the process.
                    SqliteContextInitializer<GalritecDataModelContainer>.ExistingDatabase = false;

                    GalritecDbContext.Database.Initialize(true);

                    if (!string.IsNullOrWhiteSpace(SqliteContextInitializer<GalritecDataModelContainer>.UpdateMessages))
                    {
                        try
                        {
                            LogInfo("Database update 2: " + SqliteContextInitializer<GalritecDataModelContainer>.UpdateMessages, true);
                        }
                        catch
                        {
                            // Ignore
                        }
                    }

                    // If the recreated database has no ClientInfo row, LoadClientInfo creates one
                    // with a new ClientId and no stored credentials.
                    LoadClientInfo(true);
                }

                // Queued on the thread pool and not awaited, so the workers below start while it
                // runs.
                CheckModel();

                EcommerceType = 0;
                EcommerceUrl = "";
                AtgCancelOrderUrl = "";
                AtgRequestUrl = "";
                AtgProductUrl = "";
                EcommerceFreeShipping = false;

                // A token is requested only when credentials are stored, and it is handed to
                // SyncClient and EcommerceClient unless the error is 'invalid_grant'.
                if (!string.IsNullOrWhiteSpace(ClientInfo.Username) && !string.IsNullOrWhiteSpace(ClientInfo.Password))
                {
                    var token = ServiceClient.GetTokenAndRefreshHeaders();

                    if (token.Error != "invalid_grant")
                    {
                        SyncClient.SetToken(token);

                        EcommerceClient.SetToken(token);
                    }
                }

                // Every worker is a background thread at lowest priority, so none keeps the
                // process alive after the window closes and all yield the CPU to foreground work.
                _DownloadThread = new Thread(DownloadThread);

                _DownloadThread.IsBackground = true;

                _DownloadThread.Priority = ThreadPriority.Lowest;

                _UploadThread = new Thread(UploadThread);

                _UploadThread.IsBackground = true;

                _UploadThread.Priority = ThreadPriority.Lowest;

                _PingThread = new Thread(PingThread);

                _PingThread.IsBackground = true;

                _PingThread.Priority = ThreadPriority.Lowest;

                _GetSettingsThread = new Thread(GetSettingsThread);

                _GetSettingsThread.IsBackground = true;

                _GetSettingsThread.Priority = ThreadPriority.Lowest;

                _ConfirmTransactionThread = new Thread(ConfirmTransactionThread);

                _ConfirmTransactionThread.IsBackground = true;

                _ConfirmTransactionThread.Priority = ThreadPriority.Lowest;

                _UploadInventoryThread = new Thread(UploadInventoryThread);

                _UploadInventoryThread.IsBackground = true;

                _UploadInventoryThread.Priority = ThreadPriority.Lowest;

                _UpdatePosThread = new Thread(UpdatePosThread);

                _UpdatePosThread.IsBackground = true;

                _UpdatePosThread.Priority = ThreadPriority.Lowest;

                _UpdateSharedThread = new Thread(UpdateSharedThread);

                _UpdateSharedThread.IsBackground = true;

                _UpdateSharedThread.Priority = ThreadPriority.Lowest;

                _DownloadThread.Start();

                _UploadThread.Start();

                _PingThread.Start();

                _GetSettingsThread.Start();

                _ConfirmTransactionThread.Start();

                _UploadInventoryThread.Start();

                _UpdatePosThread.Start();

                _UpdateSharedThread.Start();

                return;
            }
            catch (Exception ex)
            {
                // Any startup failure shows the full exception text and sets _StartupFailure; Main
                // checks the flag after constructing the window and exits without running it.
                _StartupFailure = true;

                System.Windows.Forms.MessageBox.Show(ex.GetCompleteExceptionMessage());

                System.Windows.Forms.Application.Exit();
            }
        }

        private static bool _StartupFailure = false;

        /// <summary>
        /// Background schema patch: adds the BenefitPromocode column when a probe select fails,
        /// normalizes Campaign counters and operators, and adds CustomerRuleIntegrationType. Each
        /// statement's failure is ignored on its own, so the others still run and repeated runs do
        /// no harm.
        /// </summary>
        public static void CheckModel()
        {
            ThreadPool.QueueUserWorkItem(
                delegate (object state)
                {
                    try
                    {
                        using (var context = new GalritecDataModelContainer())
                        {
                            // A failing select is taken to mean the column is missing; if the add
                            // also fails, that is ignored.
                            context.Database.ExecuteSqlCommand("SELECT BenefitPromocode FROM Campaign LIMIT 1");
                        }
                    }
                    catch
                    {
                        try
                        {
                            using (var context = new GalritecDataModelContainer())
                            {
                                context.Database.ExecuteSqlCommand("ALTER TABLE Campaign ADD BenefitPromocode bit NULL");
                            }
                        }
                        catch
                        {
                            // Ignore
                        }
                    }

                    // Separate raw SQLite connection, so the updates below go straight to the file
                    // and bypass any EF context and its tracked entities.
                    using (var dbconnection = new SQLiteConnection(@"Data Source=" + AppDomain.CurrentDomain.BaseDirectory + @"Galritec.db;Version=3;FailIfMissing=False;Cache=shared;PRAGMA journal_mode=DELETE;"))
                    {
                        dbconnection.Open();

                        // Each pair resets NULLs and then values whose %d rendering differs from
                        // the stored value: in a column with numeric affinity 2.5 prints as '2',
                        // which differs from 2.5, so it becomes 0, while an integer 3 prints as
                        // '3' and stays. ShoppingCartRuleOperator defaults to 1 and is forced into
                        // the set {1, 2}.
                        string[] commands = new string[] {

                        @"UPDATE Campaign SET TotalActivationQty = 0 WHERE TotalActivationQty IS NULL",
                        @"UPDATE Campaign SET TotalActivationQty = 0 WHERE printf(""%d"", TotalActivationQty) != TotalActivationQty",
                        @"UPDATE Campaign SET CustomerActivationQty = 0 WHERE CustomerActivationQty IS NULL",
                        @"UPDATE Campaign SET CustomerActivationQty = 0 WHERE printf(""%d"", CustomerActivationQty) != CustomerActivationQty",
                        @"UPDATE Campaign SET CalculatedRuleShoppingCartCount = 0 WHERE CalculatedRuleShoppingCartCount IS NULL",
                        @"UPDATE Campaign SET CalculatedRuleShoppingCartCount = 0 WHERE printf(""%d"", CalculatedRuleShoppingCartCount) != CalculatedRuleShoppingCartCount",
                        @"UPDATE Campaign SET CalculatedRuleShoppingCartQtySum = 0 WHERE CalculatedRuleShoppingCartQtySum IS NULL",
                        @"UPDATE Campaign SET CalculatedRuleShoppingCartQtySum = 0 WHERE printf(""%d"", CalculatedRuleShoppingCartQtySum) != CalculatedRuleShoppingCartQtySum",
                        @"UPDATE Campaign SET CalculatedRulePaymentCount = 0 WHERE CalculatedRulePaymentCount IS NULL",
                        @"UPDATE Campaign SET CalculatedRulePaymentCount = 0 WHERE printf(""%d"", CalculatedRulePaymentCount) != CalculatedRulePaymentCount",
                        @"UPDATE Campaign SET CalculatedRulePromocodeCount = 0 WHERE CalculatedRulePromocodeCount IS NULL",
                        @"UPDATE Campaign SET CalculatedRulePromocodeCount = 0 WHERE printf(""%d"", CalculatedRulePromocodeCount) != CalculatedRulePromocodeCount",
                        @"UPDATE Campaign SET CalculatedRuleCustomerCount = 0 WHERE CalculatedRuleCustomerCount IS NULL",
                        @"UPDATE Campaign SET CalculatedRuleCustomerCount = 0 WHERE printf(""%d"", CalculatedRuleCustomerCount) != CalculatedRuleCustomerCount",
                        @"UPDATE Campaign SET CalculatedRuleStoreCount = 0 WHERE CalculatedRuleStoreCount IS NULL",
                        @"UPDATE Campaign SET CalculatedRuleStoreCount = 0 WHERE printf(""%d"", CalculatedRuleStoreCount) != CalculatedRuleStoreCount",
                        @"UPDATE Campaign SET CalculatedRuleTimeCount = 0 WHERE CalculatedRuleTimeCount IS NULL",
                        @"UPDATE Campaign SET CalculatedRuleTimeCount = 0 WHERE printf(""%d"", CalculatedRuleTimeCount) != CalculatedRuleTimeCount",
                        @"UPDATE Campaign SET CalculatedBenefitLoyaltyCount = 0 WHERE CalculatedBenefitLoyaltyCount IS NULL",
                        @"UPDATE Campaign SET CalculatedBenefitLoyaltyCount = 0 WHERE printf(""%d"", CalculatedBenefitLoyaltyCount) != CalculatedBenefitLoyaltyCount",
                        @"UPDATE Campaign SET CalculatedBenefitDiscountCount = 0 WHERE CalculatedBenefitDiscountCount IS NULL",
                        @"UPDATE Campaign SET CalculatedBenefitDiscountCount = 0 WHERE printf(""%d"", CalculatedBenefitDiscountCount) != CalculatedBenefitDiscountCount",
                        @"UPDATE Campaign SET CalculatedBenefitScaleCount = 0 WHERE CalculatedBenefitScaleCount IS NULL",
                        @"UPDATE Campaign SET CalculatedBenefitScaleCount = 0 WHERE printf(""%d"", CalculatedBenefitScaleCount) != CalculatedBenefitScaleCount",
                        @"UPDATE Campaign SET CalculatedBenefitProductCount = 0 WHERE CalculatedBenefitProductCount IS NULL",
                        @"UPDATE Campaign SET CalculatedBenefitProductCount = 0 WHERE printf(""%d"", CalculatedBenefitProductCount) != CalculatedBenefitProductCount",
                        @"UPDATE Campaign SET CalculatedBenefitProductFinalValueCount = 0 WHERE CalculatedBenefitProductFinalValueCount IS NULL",
                        @"UPDATE Campaign SET CalculatedBenefitProductFinalValueCount = 0 WHERE printf(""%d"", CalculatedBenefitProductFinalValueCount) != CalculatedBenefitProductFinalValueCount",
                        @"UPDATE Campaign SET CalculatedBenefitDiscountOnProductCount = 0 WHERE CalculatedBenefitDiscountOnProductCount IS NULL",
                        @"UPDATE Campaign SET CalculatedBenefitDiscountOnProductCount = 0 WHERE printf(""%d"", CalculatedBenefitDiscountOnProductCount) != CalculatedBenefitDiscountOnProductCount",
                        @"UPDATE Campaign SET ShoppingCartRuleOperator = 1 WHERE ShoppingCartRuleOperator IS NULL",
                        @"UPDATE Campaign SET ShoppingCartRuleOperator = 1 WHERE printf(""%d"", ShoppingCartRuleOperator) != ShoppingCartRuleOperator",
                        @"UPDATE Campaign SET ShoppingCartRuleOperator = 1 WHERE ShoppingCartRuleOperator NOT IN (1, 2)" };

                        // One command object is reused with new text; a failing statement, such as
                        // one naming a column absent from the current schema, is skipped and the
                        // rest still run.
                        using (var command = dbconnection.CreateCommand())
                        {
                            foreach (string myCommand in commands)
                            {
                                try
                                {
                                    command.CommandText = myCommand;

                                    command.ExecuteNonQuery();
                                }
                                catch
                                {
                                    // Ignore
                                }
                            }
                        }

                        // Fails harmlessly when the column already exists.
                        try
                        {
                            using (var command = dbconnection.CreateCommand())
                            {
                                command.CommandText = "ALTER TABLE Campaign ADD CustomerRuleIntegrationType tinyint NULL";

                                command.ExecuteNonQuery();
                            }
                        }
                        catch
                        {
                            // Ignore
                        }

                        dbconnection.Close();
                    }
                });
        }

        /// <summary>
        /// Aborts each worker that was created; Thread.Abort raises ThreadAbortException wherever
        /// the thread is at that moment, including in the middle of a database write or an upload.
        /// </summary>
        public static void Exit()
        {
            if (_DownloadThread != null)
            {
                _DownloadThread.Abort();
            }

            if (_UploadThread != null)
            {
                _UploadThread.Abort();
            }

            if (_PingThread != null)
            {
                _PingThread.Abort();
            }

            if (_GetSettingsThread != null)
            {
                _GetSettingsThread.Abort();
            }

            if (_UpdatePosThread != null)
            {
                _UpdatePosThread.Abort();
            }

            if (_UpdateSharedThread != null)
            {
                _UpdateSharedThread.Abort();
            }

            if (_ConfirmTransactionThread != null)
            {
                _ConfirmTransactionThread.Abort();
            }

            if (_UploadInventoryThread != null)
            {
                _UploadInventoryThread.Abort();
            }
        }

        /// <summary>
        /// Copies the files, then recurses into subfolders, which always overwrite. The same source
        /// and destination, compared case-insensitively, throw; a missing source returns without
        /// doing anything. Per-file failures are logged and skipped except for the listed
        /// extensions, which abort the copy.
        /// </summary>
        public static void CopyFolder(string source, string destination, bool recursive = true, bool overwrite = true)
        {
            if (source.ToLower() == destination.ToLower())
            {
                throw new ArgumentNullException(string.Format("Caminho de destino incorreto. {0}", destination));
            }

            DirectoryInfo dir = new DirectoryInfo(source);

            if (!dir.Exists) return;

            if (!Directory.Exists(destination))
            {
                Directory.CreateDirectory(destination);
            }
            else
            {
                // An existing destination folder has its attributes reset; existing target files
                // are made normal below so read-only files can be overwritten.
                File.SetAttributes(destination, FileAttributes.Normal);
            }

            foreach (FileInfo fi in dir.GetFiles())
            {
                try
                {
                    var filename = Path.Combine(destination, fi.Name);

                    if (File.Exists(filename))
                    {
                        File.SetAttributes(filename, FileAttributes.Normal);
                    }

                    LogInfo("Copiando o arquivo: " + fi.FullName + " para: " + filename, true, false);

                    fi.CopyTo(filename, overwrite);
                }
                catch (Exception ex)
                {
                    LogInfo("Erro ao copiar aquivo: " + ex.Message, true, false);

                    //Verifica se arquivo de arvore
                    if (fi.Extension.ToLower().InList(".vcx", ".vct", ".scx", ".sct", ".fxp", ".frx", ".frt"))
                    {
                        throw ex;
                    }
                }
            }

            if (recursive)
            {
                foreach (DirectoryInfo subdir in dir.GetDirectories())
                {
                    string temppath = Path.Combine(destination, subdir.Name);

                    CopyFolder(subdir.FullName, temppath, recursive, true);
                }
            }
        }

        /// <summary>
        /// Uploads up to two log files for the server to collect: the current month's .llf and the
        /// previous month's .zip, both under ClientInfo.Path\Log and named by month and machine
        /// name. Up to five attempts with no pause between them; only the last failure is logged.
        /// </summary>
        public static void SendPosLog(string userName)
        {
            for (int retry = 0; retry < 5; retry++)
            {
                try
                {
                    // Each attempt asks the server for a new upload target: container URI, access
                    // string and load id.
                    var startResponse = SyncClient.StartPosLogUpload();

                    var blobName = "";
                    var blobNamePrior = "";

                    // ClientInfo.Path is joined without a separator, so it must end with one; the
                    // file is then ...\Log\LP{yyyyMM}-{machine name}.llf.
                    var posLogPathCurrentMonth = string.Format(@"{0}Log\LP{1}-{2}.llf", ClientInfo.Path, DateTimeBrazil.Today.ToString("yyyyMM"), Environment.MachineName);

                    if (File.Exists(posLogPathCurrentMonth))
                    {
                        // Blob name {CargaId}_{StoreCode}_{TerminalCode}_{file name}; e.g. load
                        // 812, store '015' and terminal '3' give '812_015_3_' followed by the file
                        // name.
                        var currentMonthBlob = new CloudBlockBlob(new Uri(startResponse.Uri.ToString() + string.Format("/{0}_{1}_{2}_{3}", startResponse.CargaId, ClientInfo.StoreCode, ClientInfo.TerminalCode, new FileInfo(posLogPathCurrentMonth).Name)),
                                                                  new StorageCredentials(startResponse.Account));

                        currentMonthBlob.UploadFromFile(posLogPathCurrentMonth);

                        blobName = currentMonthBlob.Uri.AbsoluteUri;
                    }

                    var posLogPathPriorMonth = string.Format(@"{0}Log\LP{1}-{2}.zip", ClientInfo.Path, DateTimeBrazil.Today.AddMonths(-1).ToString("yyyyMM"), Environment.MachineName);
                    
                    if (File.Exists(posLogPathPriorMonth))
                    {
                        var priorMonthBlob = new CloudBlockBlob(new Uri(startResponse.Uri.ToString() + string.Format("/{0}_{1}_{2}_{3}", startResponse.CargaId, ClientInfo.StoreCode, ClientInfo.TerminalCode, new FileInfo(posLogPathPriorMonth).Name)),
                                                                new StorageCredentials(startResponse.Account));

                        priorMonthBlob.UploadFromFile(posLogPathPriorMonth);

                        blobNamePrior = priorMonthBlob.Uri.AbsoluteUri;
                    }
                    
                    // Missing files are reported as empty blob names; the call is made even when
                    // neither file exists.
                    SyncClient.FinishPosLogUpload(ClientInfo.ClientId, userName, blobName, blobNamePrior);
                }
                catch (Exception ex)
                {
                    if (retry == 4)
                    {
                        LogInfo("Exceção no método SendPosLog: " + ex.GetCompleteExceptionMessage(true), false);

                        break;
                    }

                    continue;
                }

                break;
            }
        }

        /// <summary>
        /// Copies the live database to a dated backup, zips the copy, uploads it and reports the
        /// blob URI. Up to ten attempts with no pause between them; when the database file does not
        /// exist nothing is sent and the server is not told.
        /// </summary>
        public static void SendDatabase(string userName)
        {
            for (int retry = 0; retry < 10; retry++)
            {
                try
                {
                    var databasePath = AppDomain.CurrentDomain.BaseDirectory + @"Galritec.db";

                    var databaseBackupPath = AppDomain.CurrentDomain.BaseDirectory + @"GalritecBackup" + DateTimeBrazil.Now.ToString("yyyyMMdd") + ".db";

                    var databaseZipPath = AppDomain.CurrentDomain.BaseDirectory + @"GalritecDb.zip";

                    if (File.Exists(databasePath))
                    {
                        var startResponse = SyncClient.StartPosDatabaseUpload();

                        // The archive is built from this copy rather than from the file the other
                        // threads keep writing to.
                        System.IO.File.Copy(databasePath, databaseBackupPath, true);

                        using (var zipfile = new ZipFile())
                        {
                            zipfile.CompressionLevel = Ionic.Zlib.CompressionLevel.BestCompression;

                            // Zip64 is used only when the archive needs it, such as beyond 4 GB.
                            zipfile.UseZip64WhenSaving = Zip64Option.AsNecessary;

                            zipfile.AddFile(databaseBackupPath, "");

                            zipfile.Save(databaseZipPath);
                        }

                        var blob = new CloudBlockBlob(new Uri(startResponse.Uri.ToString() + string.Format("/{0}_{1}_{2}_{3}", startResponse.CargaId, ClientInfo.StoreCode, ClientInfo.TerminalCode, new FileInfo(databaseZipPath).Name)),
                                                      new StorageCredentials(startResponse.Account));

                        blob.UploadFromFile(databaseZipPath);

                        // Failures deleting the temporary files are ignored so they cannot trigger
                        // another upload; the server is told after this.
                        try
                        {
                            File.Delete(databaseBackupPath);

                            File.Delete(databaseZipPath);
                        }
                        catch
                        {
                            // Ignore
                        }

                        SyncClient.FinishPosDatabaseUpload(ClientInfo.ClientId, userName, blob.Uri.AbsoluteUri);
                    }
                }
                catch (Exception ex)
                {
                    if (retry == 9)
                    {
                        LogInfo("Exceção no método SendPosDatabase: " + ex.GetCompleteExceptionMessage(true), false);

                        break;
                    }

                    continue;
                }

                break;
            }
        }

        /// <summary>
        /// Sends the text to the remote log when the stored SendLog and the sendLog argument are
        /// both true, on a task that is not awaited, and appends it to the window log when visible.
        /// Every exception is swallowed: with ClientInfo still null the first test throws and the
        /// message is dropped, on-screen copy included.
        /// </summary>
        public static void LogInfo(string text, bool visible = false, bool sendLog = true)
        {
            try
            {
                if (ClientInfo.SendLog && sendLog)
                {
                    System.Threading.Tasks.Task.Factory.StartNew(
                        () =>
                        {
                            SyncClient.WriteLog(4, 0, "ClientId: " + ClientInfo.ClientId + " version " + ClientInfo.ClientVersion + "\r\n" + text);
                        });
                }

                if (visible)
                {
                    // Returns from the whole method before the window exists; the remote write
                    // above has already been queued.
                    if (_MainWindow == null) return;

                    _MainWindow.Invoke(
                        new MethodInvoker(
                            delegate ()
                            {
                                // Past 5000 lines the whole text is cleared rather than trimmed.
                                if (_MainWindow.Log.Lines.Count() > 5000) _MainWindow.Log.Text = "";

                                _MainWindow.Log.Text += DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss.fffff") + ": " + text + "\r\n";

                                // Moves the caret to the end and scrolls so the newest entry is
                                // visible.
                                _MainWindow.Log.SelectionStart = _MainWindow.Log.TextLength;

                                _MainWindow.Log.ScrollToCaret();
                            }));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Hides the tray icon on the UI thread; every failure, including one from a window that is
        /// no longer usable, is ignored.
        /// </summary>
        public static void HideNotifyIcon()
        {
            try
            {
                if (_MainWindow == null) return;

                _MainWindow.Invoke(
                        new MethodInvoker(
                            delegate ()
                            {
                                try
                                {
                                    _MainWindow.NotifyIcon.Visible = false;
                                }
                                catch
                                {
                                    // Ignore
                                }
                            }));
            }
            catch
            {
                // Ignore
            }
        }

        /// <summary>
        /// Copies ClientInfo fields to the window; skipped until both ClientInfo and the window
        /// exist, so the call made through LoadClientInfo during Startup does nothing.
        /// </summary>
        public static void UpdateMainWindow()
        {
            if (ClientInfo == null) return;

            if (_MainWindow == null) return;

            _MainWindow.Invoke(
                    new MethodInvoker(
                        delegate ()
                        {
                            _MainWindow.Url.Text = ClientInfo.Url;

                            _MainWindow.Username.Text = ClientInfo.Username;

                            _MainWindow.ClientId.Text = ClientInfo.ClientId + " - " + ClientInfo.ClientVersion; //11182013 - COLOCADO A VERSAO DO CLIENT

                            // Selecting by value works only when one of the combo box values
                            // equals the stored environment text.
                            _MainWindow.cmbEnvironment.SelectedValue = ClientInfo.Environment;
                        }));
        }

        private static bool IsNullableType(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition().Equals(typeof(Nullable<>));
        }

        /// <summary>
        /// Resolves entryName against folder, including any '..' parts, and checks that the result
        /// still lies under it. The separator appended to the root keeps a sibling with a longer
        /// name from matching, e.g. 'C:\App\' does not prefix 'C:\AppData\x'; an entry '..\x.dll'
        /// resolves to the parent folder and returns false.
        /// </summary>
        private static bool IsInsideFolder(string folder, string entryName)
        {
            var root = Path.GetFullPath(folder);

            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;

            var target = Path.GetFullPath(Path.Combine(root, entryName));

            return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Time of the last successful parameter load; MinValue forces a load on the first call.
        /// </summary>
        private static DateTime _LastLoadParametersTime = DateTime.MinValue;
        /// <summary>
        /// Carrega dados em cache somente a cada 4 horas. Exemplo: Vitrine Delivery.
        /// </summary>
        public static void LoadParameters()
        {
            // Calls within 240 minutes of the last success return without a request; Math.Abs
            // makes a clock moved back by 4 hours or more count as stale as well.
            if (Math.Abs(DateTimeBrazil.Now.Subtract(_LastLoadParametersTime).TotalMinutes) < (4 * 60))
            {
                return;
            }

            // One request names all six parameters joined by '___'; the reply's Message carries
            // their values joined the same way and in the same order.
            GalritecApiResult result = SyncClient.GetParameterList("VITRINE_TIPO_INTEGRACAO___VTEX_SITE___URL_ATG_CANCELA_PEDIDO___URL_ATG_PEDIDO___URL_ATG_PRODUTO___VITRINE_FRETE_GRATIS");

            // A failed request leaves the previous values and the timestamp alone, so the next
            // call tries again.
            if (!result.Result)
            {
                return;
            }

            // Parsing is by position and missing trailing values become '' or false; e.g.
            // '2___a___b' sets type 2, EcommerceUrl 'a' and AtgCancelOrderUrl 'b' and clears the
            // rest. A first value that is not a byte, such as '300', gives type 0.
            var pars = result.Message.Split(new string[] { "___" }, StringSplitOptions.None);

            byte ecommerceType = 0;
            byte.TryParse(pars[0], out ecommerceType);

            EcommerceType = ecommerceType;
            EcommerceUrl = pars.Count() > 1 ? pars[1] : "";
            AtgCancelOrderUrl = pars.Count() > 2 ? pars[2] : "";
            AtgRequestUrl = pars.Count() > 3 ? pars[3] : "";
            AtgProductUrl = pars.Count() > 4 ? pars[4] : "";
            // Free shipping is on when the sixth value, trimmed and upper-cased, is 'SIM' or
            // 'TRUE'.
            EcommerceFreeShipping = pars.Count() > 5 ? pars[5].ToUpper().Trim().InList("SIM", "TRUE") : false;

            _LastLoadParametersTime = DateTimeBrazil.Now;
        }

        /// <summary>
        /// Size in KB from page size times page count, e.g. 4096 × 2560 = 10485760 bytes / 1024 =
        /// 10240. Any failure returns 0, and a DBNull result also converts to 0. GetSettingsThread
        /// reports this value to the server.
        /// </summary>
        public static int GetDatabaseSize()
        {
            int size = 0;

            try
            {
                using (var dbconnection = new SQLiteConnection(@"Data Source=" + AppDomain.CurrentDomain.BaseDirectory + @"Galritec.db;Version=3;FailIfMissing=False;Cache=shared;PRAGMA journal_mode=DELETE;"))
                {
                    dbconnection.Open();

                    using (var command = dbconnection.CreateCommand())
                    {
                        command.CommandText = "PRAGMA page_size;";

                        var value = command.ExecuteScalar();

                        int pageSize = Convert.ToInt32(value == DBNull.Value ? null : value);

                        command.CommandText = "PRAGMA page_count;";

                        value = command.ExecuteScalar();

                        int pageCount = Convert.ToInt32(value == DBNull.Value ? null : value);

                        size = pageSize * pageCount / 1024;
                    }
                }
            }
            catch (Exception)
            {
            }

            return size;
        }

        #endregion

        #region private static methods

        /// <summary>
        /// Hourly sync pass: asks the server to prepare a package, polls until it is ready,
        /// downloads and unpacks it, then replays the PosDataV2.sql script it contains into the
        /// SQLite file in one transaction. EndSync reports the outcome for the job id, and a
        /// database that reports corruption or disk errors is backed up, deleted and created anew.
        /// </summary>
        private static void DownloadThread()
        {
            try
            {
                // Removes packages left by an earlier run, such as one aborted in the middle of a
                // download.
                foreach (var file in Directory.EnumerateFiles(AppDomain.CurrentDomain.BaseDirectory, "Update*.zip"))
                {
                    System.IO.File.Delete(file);
                }
            }
            catch
            {
                // Ignore
            }

            int intervalMinutes = 60;

            // The mark starts 58 minutes back, so the first pass comes about 2 minutes after start
            // and later ones 60 minutes apart.
            DownloadStart = DateTime.Now.AddMinutes((intervalMinutes - 2) * -1);

            while (_DownloadThread.ThreadState.InList(ThreadState.Running, ThreadState.Background))
            {
                // Waits in 5 s steps while the mark is not in the future and is less than 60
                // minutes old; a mark in the future, or one 60 minutes or more back, ends the wait
                // at once.
                while (EnumExtension.InList(_DownloadThread.ThreadState, ThreadState.Running, ThreadState.Background) && DateTime.Now >= DownloadStart && DateTime.Now.Subtract(DownloadStart).TotalMinutes < intervalMinutes)
                {
                    Thread.Sleep(5000);
                }

                // Night maintenance by the DateTimeBrazil clock, at hour 9 or earlier or hour 22
                // or later: VACUUM rebuilds the file and a checkpoint follows; failures, such as a
                // busy database, are ignored.
                if (DateTimeBrazil.Now.Hour <= 9 || DateTimeBrazil.Now.Hour >= 22)
                {
                    try
                    {
                        using (var dbconnection = new SQLiteConnection(@"Data Source=" + AppDomain.CurrentDomain.BaseDirectory + @"Galritec.db;Version=3;FailIfMissing=False;Cache=shared;PRAGMA journal_mode=DELETE;"))
                        {
                            dbconnection.Open();

                            using (SQLiteCommand pragmaCommand = dbconnection.CreateCommand())
                            {
                                pragmaCommand.CommandText = "VACUUM";

                                pragmaCommand.ExecuteNonQuery();

                                pragmaCommand.CommandText = "PRAGMA wal_checkpoint";

                                pragmaCommand.ExecuteNonQuery();
                            }

                            dbconnection.Close();
                        }
                    }
                    catch
                    {
                        // Ignore
                    }
                }

                // System proxy with the logged-on user's credentials, used for the package
                // download below.
                var defaultWebProxy = WebRequest.GetSystemWebProxy();

                defaultWebProxy.Credentials = CredentialCache.DefaultNetworkCredentials;

                Downloading = false;

                // Set before the pass and again at every exit from it, so the next pass comes an
                // hour after this one ends.
                DownloadStart = DateTime.Now;

                int id = 0;

                try
                {
                    // Missing credentials, in the row or in the SyncClient built from it, skip the
                    // pass; continue jumps past the resets at the end of the loop, so the mark is
                    // set here.
                    if (string.IsNullOrWhiteSpace(ClientInfo.Username) || string.IsNullOrWhiteSpace(ClientInfo.Password))
                    {
                        DownloadStart = DateTime.Now;

                        LogInfo("Usuário ou senha não configurado", true, false);

                        continue;
                    }

                    if (string.IsNullOrWhiteSpace(SyncClient.UserName) || string.IsNullOrWhiteSpace(SyncClient.Password))
                    {
                        DownloadStart = DateTime.Now;

                        LogInfo("Usuário ou senha não configurado", true, false);

                        continue;
                    }

                    // Zero from CheckSync ends the pass without starting a job.
                    if (SyncClient.CheckSync(ClientInfo.ClientId) == 0)
                    {
                        DownloadStart = DateTime.Now;

                        continue;
                    }

                    LogInfo("Início da atualização de informações cadastrais.", true, false);

                    // id names the server-side job; 0 is treated as offline and ends the pass.
                    id = SyncClient.StartSyncV2(ClientInfo.ClientId);

                    var file = "";

                    if (id == 0)
                    {
                        LogInfo("Fim da atualização de informações cadastrais (offline).", true, false);

                        DownloadStart = DateTime.Now;

                        continue;
                    }

                    var startTime = DateTime.Now;

                    // Polls every 3 minutes, the first poll 3 minutes in: a negative status fails,
                    // a positive one carries the package URL in Message, 0 keeps waiting. After
                    // 240 minutes, about 80 polls, it stops and the pass ends with no file.
                    while (true)
                    {
                        Thread.Sleep(180000); //3 minutos

                        var result = SyncClient.StatusSync(ClientInfo.ClientId, id);

                        if (result.Status < 0)
                        {
                            DownloadStart = DateTime.Now;

                            break;
                        }
                        else if (result.Status > 0)
                        {
                            file = result.Message;

                            break;
                        }

                        if (DateTime.Now.Subtract(startTime).TotalMinutes >= 240) break;
                    }

                    // No URL ends the pass; the next attempt comes an hour later.
                    if (string.IsNullOrWhiteSpace(file))
                    {
                        DownloadStart = DateTime.Now;

                        continue;
                    }

                    if (WebRequest.DefaultWebProxy != null)
                    {
                        WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultNetworkCredentials;

                    }

                    // Package named after the job id, e.g. id 345 gives Update345.zip next to the
                    // executable.
                    var name = string.Format("Update{0}.zip", id);

                    if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + name))
                    {
                        File.Delete(AppDomain.CurrentDomain.BaseDirectory + name);
                    }

                    bool ready = false;

                    // Up to six attempts, i from 0 through 5, with no pause; the random query
                    // value makes each request URL different, so caches along the way cannot
                    // answer with an earlier response.
                    for (int i = 0; i <= 5; i++)
                    {
                        try
                        {
                            using (var client = new WebClient())
                            {
                                client.Proxy = defaultWebProxy;
                                client.DownloadFile(new Uri(string.Format("{0}?random={1}", file, new Random().Next().ToString())), AppDomain.CurrentDomain.BaseDirectory + name);
                            }
                            ready = true;

                            break;
                        }
                        catch
                        {
                            // Ignore
                        }
                    }

                    // A failed download is reported with EndSync(false) before the hour's wait.
                    if (!ready)
                    {
                        SyncClient.EndSync(ClientInfo.ClientId, id, false);

                        DownloadStart = DateTime.Now;

                        continue;
                    }

                    // A script left by an earlier pass is removed so that only the one inside this
                    // package is replayed.
                    if (System.IO.File.Exists(AppDomain.CurrentDomain.BaseDirectory + "PosDataV2.sql"))
                    {
                        System.IO.File.Delete(AppDomain.CurrentDomain.BaseDirectory + "PosDataV2.sql");
                    }

                    using (var zipfile = Ionic.Zip.ZipFile.Read(AppDomain.CurrentDomain.BaseDirectory + name))
                    {
                        foreach (ZipEntry entry in zipfile)
                        {
                            // An entry whose path resolves outside the application folder aborts
                            // the pass with InvalidDataException, which the outer catch logs
                            // before calling EndSync(false).
                            if (!IsInsideFolder(AppDomain.CurrentDomain.BaseDirectory, entry.FileName))
                            {
                                throw new InvalidDataException(string.Format("Caminho inválido no arquivo de atualização: {0}", entry.FileName));
                            }

                            entry.Extract(AppDomain.CurrentDomain.BaseDirectory);
                        }
                    }

                    // From here until the import ends, SaveChanges waits 15 s on locks and the
                    // other workers back off as described for Downloading.
                    Downloading = true;

                    Console.WriteLine("Download started: {0}", DateTimeBrazil.Now);

                    var AffectedRows = 0;

                    // Up to five import attempts; each starts over from the first line with a new
                    // connection and transaction, and AffectedRows restarts at 0.
                    for (int retry = 0; retry < 5; retry++)
                    {
                        AffectedRows = 0;

                        using (var dbconnection = new SQLiteConnection(@"Data Source=" + AppDomain.CurrentDomain.BaseDirectory + @"Galritec.db;Version=3;FailIfMissing=False;Cache=shared;PRAGMA journal_mode=DELETE;"))
                        {
                            dbconnection.Open();

                            // One transaction covers the whole script, so a failure anywhere
                            // leaves none of it committed.
                            var trans = dbconnection.BeginTransaction();

                            SQLiteCommand insertUpdateCommand = null;

                            try
                            {
                                using (var reader = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + "PosDataV2.sql", Encoding.Default))
                                {
                                    string line = "";

                                    // Line format: 'c=>' starts a new command with the rest of the
                                    // line as SQL, 'p=>name=value' adds a parameter with '{NULL}'
                                    // becoming DBNull, 'e=>' executes and clears the parameters;
                                    // other lines are ignored. E.g. 'c=>DELETE FROM T WHERE
                                    // Id=@id', 'p=>@id=7', 'e=>' deletes row 7 and counts 1.
                                    while ((line = reader.ReadLine()) != null)
                                    {
                                        if (line.StartsWith("c=>"))
                                        {
                                            if (insertUpdateCommand != null)
                                            {
                                                insertUpdateCommand.Dispose();
                                            }

                                            // The previous command is disposed; all commands share
                                            // this connection and the one transaction.
                                            insertUpdateCommand = new SQLiteCommand(dbconnection) { Transaction = trans };

                                            insertUpdateCommand.CommandText = line.Substring(3);
                                        }
                                        else if (line.StartsWith("p=>"))
                                        {
                                            var values = line.Substring(3).Split('=');

                                            insertUpdateCommand.Parameters.Add(new SQLiteParameter(values[0].ToString(), values[1].ToString() == "{NULL}" ? (object)DBNull.Value : values[1]));
                                        }
                                        else if (line.StartsWith("e=>"))
                                        {
                                            insertUpdateCommand.ExecuteNonQuery();

                                            insertUpdateCommand.Parameters.Clear();

                                            // Counts executed commands, not rows changed by them.
                                            AffectedRows++;
                                        }
                                    }

                                    // Commits only after the last line has been read.
                                    trans.Commit();

                                    trans.Dispose();
                                }
                            }
                            catch (Exception ex)
                            {
                                // Ordinary errors, such as a busy database, retry after 5 s; the
                                // three disk or corruption messages, or the fifth failure, go to
                                // the handling below. Closing the connection drops the uncommitted
                                // transaction before the retry.
                                if (retry < 4 && !ex.GetCompleteExceptionMessage().Contains("database disk image is malformed") && !ex.GetCompleteExceptionMessage().Contains("disk I/O error") && !ex.GetCompleteExceptionMessage().Contains("disk is full"))
                                {
                                    Console.WriteLine("{0}. Trying again: {1}", ex.GetCompleteExceptionMessage(), DateTimeBrazil.Now);

                                    Thread.Sleep(5000);

                                    dbconnection.Close();

                                    continue;
                                }

                                var exception = ex.GetCompleteExceptionMessage(true);

                                if (ex.GetCompleteExceptionMessage().Contains("database disk image is malformed") || ex.GetCompleteExceptionMessage().Contains("disk I/O error") || ex.GetCompleteExceptionMessage().Contains("disk is full"))
                                {
                                    try
                                    {
                                        using (var pragmaCommand = dbconnection.CreateCommand())
                                        {
                                            pragmaCommand.CommandText = "PRAGMA integrity_check";

                                            using (var pragmaReader = pragmaCommand.ExecuteReader())
                                            {
                                                while (pragmaReader.Read())
                                                {
                                                    exception += "\r\n" + pragmaReader.GetString(0);
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                        // Ignore
                                    }

                                    dbconnection.Close();

                                    dbconnection.Dispose();

                                    GalritecDbContext.Database.Connection.Close();
                                    GalritecDbContext.Dispose();

                                    System.IO.File.Copy(AppDomain.CurrentDomain.BaseDirectory + @"Galritec.db", AppDomain.CurrentDomain.BaseDirectory + @"GalritecBackup" + DateTimeBrazil.Now.ToString("yyyyMMdd") + ".db", true);

                                    for (int i = 0; i < 120; i++)
                                    {
                                        try
                                        {
                                            System.IO.File.Delete(AppDomain.CurrentDomain.BaseDirectory + "Galritec.db");

                                            break;
                                        }
                                        catch
                                        {
                                            Thread.Sleep(1000);
                                        }
                                    }

                                    GalritecDbContext = new GalritecDataModelContainer();

                                    SqliteContextInitializer<GalritecDataModelContainer>.ExistingDatabase = false;

                                    GalritecDbContext.Database.Initialize(true);

                                    // false keeps the current offline state; the loaded row is a
                                    // new one if the fresh database has none.
                                    LoadClientInfo(false);
                                }
                                else
                                {
                                    LogInfo("Client download exception: " + exception, false);
                                }

                                // Reports the failure and clears Downloading before rethrowing;
                                // the outer catch logs the exception and calls EndSync(false)
                                // again.
                                SyncClient.EndSync(ClientInfo.ClientId, id, false);

                                Downloading = false;

                                throw;
                            }

                            dbconnection.Close();

                            break;
                        }
                    }

                    Downloading = false;

                    Console.WriteLine("Download finished: {0}", DateTimeBrazil.Now);
                    Console.WriteLine("Rows affected: {0}", AffectedRows);

                    // Bookkeeping in its own context: TenantId can change with the imported data,
                    // the server is told the sync succeeded, and LastDownloadTime is stored and
                    // copied to the shared ClientInfo. Failures here are ignored.
                    try
                    {
                        using (var openContext = new GalritecDataModelContainer())
                        {
                            var tenant = openContext.Tenant.FirstOrDefault();

                            TenantId = tenant != null ? tenant.Id : -1;

                            SyncClient.EndSync(ClientInfo.ClientId, id, true);

                            var clientInfo = openContext.ClientInfo.FirstOrDefault();

                            if (clientInfo != null)
                            {
                                clientInfo.LastDownloadTime = DateTime.Now;

                                openContext.Entry(clientInfo).State = EntityState.Modified;

                                SaveChanges(openContext);

                                ClientInfo.LastDownloadTime = clientInfo.LastDownloadTime;
                            }
                        }
                    }
                    catch
                    {
                        // Ignore
                    }

                    // The package and script are removed once applied.
                    if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + name))
                    {
                        File.Delete(AppDomain.CurrentDomain.BaseDirectory + name);
                    }

                    if (System.IO.File.Exists(AppDomain.CurrentDomain.BaseDirectory + "PosDataV2.sql"))
                    {
                        System.IO.File.Delete(AppDomain.CurrentDomain.BaseDirectory + "PosDataV2.sql");
                    }

                    LogInfo("Fim da atualização de informações cadastrais.", true, false);
                }
                catch (Exception ex)
                {
                    // Any failure in the pass is logged, remote copy included, and reported with
                    // EndSync(false); id is still 0 when the failure came before StartSyncV2.
                    LogInfo("Exceção na atualização de informações cadastrais: " + ex.GetCompleteExceptionMessage(true), false);

                    SyncClient.EndSync(ClientInfo.ClientId, id, false);
                }

                // These resets also run after the catch, so a failed pass waits the full hour as
                // well.
                Downloading = false;

                DownloadStart = DateTime.Now;
            }
        }

        /// <summary>
        /// Hourly upload pass, the first about 2 minutes after start: sends confirmed program
        /// transactions, then sales that have none, one request per record. The whole pass is
        /// skipped while Downloading or Offline, and GetSettingsThread can pull it forward by
        /// moving UploadStart.
        /// </summary>
        private static void UploadThread()
        {
            int intervalMinutes = 60;

            UploadStart = DateTime.Now.AddMinutes((intervalMinutes - 2) * -1);

            while (_UploadThread.ThreadState.InList(ThreadState.Running, ThreadState.Background))
            {
                while (EnumExtension.InList(_UploadThread.ThreadState, ThreadState.Running, ThreadState.Background) && DateTime.Now >= UploadStart && DateTime.Now.Subtract(UploadStart).TotalMinutes < intervalMinutes)
                {
                    Thread.Sleep(5000);
                }

                // The mark is set before the checks, so a pass skipped for Downloading or Offline
                // is next tried an hour later.
                UploadStart = DateTime.Now;

                if (!Downloading && !Offline)
                {
                    try
                    {
                        if (string.IsNullOrWhiteSpace(ClientInfo.Username) || string.IsNullOrWhiteSpace(ClientInfo.Password))
                        {
                            UploadStart = DateTime.Now;

                            continue;
                        }

                        if (string.IsNullOrWhiteSpace(SyncClient.UserName) || string.IsNullOrWhiteSpace(SyncClient.Password))
                        {
                            UploadStart = DateTime.Now;

                            continue;
                        }

                        LogInfo("Início do envio de transações.", true, false);

                        using var context = new GalritecDataModelContainer();

                        try
                        {
                            // Garantia para que antes de qualquer operação de upload de transações o campo ItemNumber não contenha valor nulo
                            context.Database.ExecuteSqlCommand("UPDATE SaleItem SET ItemNumber = 0 WHERE ItemNumber IS NULL");

                            // Garantia para que antes de qualquer operação de upload de transações o campo PaymentNumber não contenha valor nulo
                            context.Database.ExecuteSqlCommand("UPDATE SalePayment SET PaymentNumber = 0 WHERE PaymentNumber IS NULL");
                        }
                        catch
                        {
                            // Ignore
                        }

                        // Venda
                        List<Galritec.Model.ProgramTransaction> transactions;

                        // Selection: not uploaded, not pending, confirmed, not cancelled and fewer
                        // than 10 attempts, in Id order, with activations, their campaigns and
                        // discounts, and the sale with items and payments loaded eagerly for the
                        // mapping below.
                        transactions = context.ProgramTransaction
                            .Include(p => p.CampaignActivation)
                            .Include(p => p.CampaignActivation.Select(c => c.Campaign))
                            .Include(p => p.CampaignActivation.Select(c => c.Campaign.CampaignBenefitDiscount))
                            .Include(p => p.Sale)
                            .Include(p => p.Sale.SaleItem)
                            .Include(p => p.Sale.SalePayment)
                            .Where(it => !it.Uploaded && !it.Pending && it.Confirmed && !it.Cancel && it.Retries < 10)
                            .OrderBy(it => it.Id)
                            .ToList();

                        List<Sale> sales;

                        if (transactions.Count > 0)
                        {
                            // Builds plain submit objects; benefit discounts come from each
                            // activated campaign, keeping only those marked FromClient with a
                            // non-empty customer document.
                            var submitProgramTransactions = transactions.Select(tr => new SubmitProgramTransaction
                            {
                                Id = tr.Id,
                                CustomerDocument = tr.CustomerDocument,
                                StoreCode = tr.StoreCode,
                                DateTime = tr.DateTime,
                                TransactionNumber = tr.TransactionNumber,
                                TransactionType = tr.TransactionType,
                                Cancel = tr.Cancel,
                                Confirmed = tr.Confirmed,
                                CreditPoints = tr.CreditPoints,
                                DebitPoints = tr.DebitPoints,
                                ExpirationDate = tr.ExpirationDate,
                                Expired = tr.Expired,
                                LoyaltyProgramId = tr.LoyaltyProgramId,
                                Pending = tr.Pending,
                                RedeemedPoints = tr.RedeemedPoints,
                                SaleId = tr.SaleId,
                                SalesmanCode = tr.SalesmanCode,
                                ServerTransactionId = tr.ServerTransactionId,
                                TenantId = tr.TenantId,
                                Uploaded = tr.Uploaded,
                                OfflineToken = tr.OfflineToken,
                                ValidDate = tr.ValidDate,
                                CampaignActivation = tr.CampaignActivation.Select(ca => new SubmitCampaignActivation
                                {
                                    Id = ca.Id,
                                    CampaignId = ca.CampaignId,
                                    CustomerDocument = ca.CustomerDocument,
                                    DiscountTotal = ca.DiscountTotal,
                                    LoyaltyTotal = ca.LoyaltyTotal,
                                    ProductQty = ca.ProductQty,
                                    StoreCode = ca.StoreCode,
                                    TransactionId = ca.TransactionId,
                                    TransactionNumber = ca.TransactionNumber,
                                    ActivationQty = ca.ActivationQty,
                                    Promocode = ca.Promocode
                                }).ToList(),
                                CampaignBenefitDiscount = tr.CampaignActivation
                                                            .SelectMany(ca => ca.Campaign.CampaignBenefitDiscount.Where(cb => cb.FromClient && cb.CustomerDocument != null && cb.CustomerDocument != "")
                                                                                                                 .Select(cb => new SubmitCampaignBenefitDiscount
                                                                                                                 {
                                                                                                                     Id = cb.Id,
                                                                                                                     CampaignId = cb.CampaignId,
                                                                                                                     DiscountValue = cb.DiscountValue,
                                                                                                                     DiscountPercent = cb.DiscountPercent,
                                                                                                                     DiscountOnProduct = cb.DiscountOnProduct,
                                                                                                                     FinalValue = cb.FinalValue,
                                                                                                                     CustomerDocument = cb.CustomerDocument,
                                                                                                                     StoreCode = cb.StoreCode,
                                                                                                                     EndDate = cb.EndDate,
                                                                                                                     SourceTransactionNumber = cb.SourceTransactionNumber,
                                                                                                                     SourcePending = cb.SourcePending,
                                                                                                                     UsedTransactionNumber = cb.UsedTransactionNumber,
                                                                                                                     UsedPending = cb.UsedPending,
                                                                                                                     DiscountQuantity = cb.DiscountQuantity
                                                                                                                 }))
                                                            .ToList(),
                                Sale = tr.Sale == null ? null : new SubmitSale
                                {
                                    Id = tr.Sale.Id,
                                    Cancel = tr.Sale.Cancel,
                                    Pending = tr.Sale.Pending ?? false,
                                    Confirmed = tr.Sale.Confirmed ?? false,
                                    CustomerDocument = tr.Sale.CustomerDocument,
                                    SaleDate = tr.Sale.SaleDate,
                                    DateTime = tr.Sale.DateTime,
                                    Discount = tr.Sale.Discount,
                                    Increase = tr.Sale.Increase,
                                    LoyaltyTotal = tr.Sale.LoyaltyTotal,
                                    SaleNumber = tr.Sale.SaleNumber,
                                    SaleType = tr.Sale.SaleType,
                                    StoreCode = tr.Sale.StoreCode,
                                    Subtotal = tr.Sale.Subtotal,
                                    TenantId = tr.Sale.TenantId,
                                    Total = tr.Sale.Total,
                                    TotalQuantity = tr.Sale.TotalQuantity,
                                    CampaignDiscount = tr.Sale.CampaignDiscount,
                                    TransactionNumber = tr.Sale.TransactionNumber,
                                    TerminalCode = tr.Sale.TerminalCode,
                                    CategoryCode = tr.Sale.CategoryCode,
                                    SerieNumber = tr.Sale.SerieNumber,
                                    SaleItem = tr.Sale.SaleItem.Select(si => new SubmitSaleItem
                                    {
                                        Id = si.Id,
                                        ItemNumber = si.ItemNumber,
                                        Cancel = si.Cancel,
                                        EffectiveValue = si.EffectiveValue,
                                        ItemRepresentation = si.ItemRepresentation,
                                        ItemValue = si.ItemValue,
                                        Price = si.Price,
                                        ProductClassification = si.ProductClassification,
                                        ProductCode = si.ProductCode,
                                        Quantity = si.Quantity,
                                        Discount = si.Discount,
                                        SaleId = si.SaleId,
                                        SalesmanCode = si.SalesmanCode,
                                        EcommerceItem = si.EcommerceItem,
                                        ServiceItem = si.ServiceItem,
                                        EcommerceQty = si.EcommerceQty,
                                        ServiceQty = si.ServiceQty,
                                        CampaignDiscount = si.CampaignDiscount,
                                        ProductBarcode = si.ProductBarcode
                                    }).ToList(),
                                    SalePayment = tr.Sale.SalePayment.Select(sp => new SubmitSalePayment
                                    {
                                        Id = sp.Id,
                                        PaymentNumber = sp.PaymentNumber,
                                        Date = sp.Date,
                                        PaymentType = sp.PaymentType,
                                        SaleId = sp.SaleId,
                                        Value = sp.Value,
                                        SourcePaymentCode = sp.SourcePaymentCode
                                    }).ToList()
                                }
                            }).ToList();

                            // A sale transaction that has a return (same TransactionNumber, type
                            // Devolucao, with a sale) carries that return's sale as Return; the
                            // first match in Id order is used, and the return transaction stays in
                            // the list and is submitted on its own as well.
                            foreach (var transaction in submitProgramTransactions.Where(it => it.TransactionType == TransactionTypeEnum.Venda))
                            {
                                var ret = transactions.FirstOrDefault(rt => rt.TransactionNumber == transaction.TransactionNumber
                                    && rt.TransactionType == TransactionTypeEnum.Devolucao && rt.Sale != null);

                                if (ret != null) //Quando a venda tem a transação de devolução
                                {
                                    transaction.Return = new SubmitSale
                                    {
                                        Id = ret.Sale.Id,
                                        Cancel = ret.Sale.Cancel,
                                        Pending = ret.Sale.Pending ?? false,
                                        Confirmed = ret.Sale.Confirmed ?? false,
                                        CustomerDocument = ret.Sale.CustomerDocument,
                                        SaleDate = ret.Sale.SaleDate,
                                        DateTime = ret.Sale.DateTime,
                                        Discount = ret.Sale.Discount,
                                        Increase = ret.Sale.Increase,
                                        LoyaltyTotal = ret.Sale.LoyaltyTotal,
                                        SaleNumber = ret.Sale.SaleNumber,
                                        SaleType = ret.Sale.SaleType,
                                        StoreCode = ret.Sale.StoreCode,
                                        Subtotal = ret.Sale.Subtotal,
                                        TenantId = ret.Sale.TenantId,
                                        Total = ret.Sale.Total,
                                        TotalQuantity = ret.Sale.TotalQuantity,
                                        CampaignDiscount = ret.Sale.CampaignDiscount,
                                        TransactionNumber = ret.Sale.TransactionNumber,
                                        TerminalCode = ret.Sale.TerminalCode,
                                        SerieNumber = ret.Sale.SerieNumber,
                                        CategoryCode = ret.Sale.CategoryCode,
                                        SaleItem = ret.Sale.SaleItem.Select(si => new SubmitSaleItem
                                        {
                                            Id = si.Id,
                                            ItemNumber = si.ItemNumber,
                                            Cancel = si.Cancel,
                                            EffectiveValue = si.EffectiveValue,
                                            ItemRepresentation = si.ItemRepresentation,
                                            ItemValue = si.ItemValue,
                                            Price = si.Price,
                                            ProductClassification = si.ProductClassification,
                                            ProductCode = si.ProductCode,
                                            Quantity = si.Quantity,
                                            Discount = si.Discount,
                                            SaleId = si.SaleId,
                                            SalesmanCode = si.SalesmanCode,
                                            EcommerceItem = si.EcommerceItem,
                                            ServiceItem = si.ServiceItem,
                                            EcommerceQty = si.EcommerceQty,
                                            ServiceQty = si.ServiceQty,
                                            CampaignDiscount = si.CampaignDiscount,
                                            ProductBarcode = si.ProductBarcode
                                        }).ToList(),
                                        SalePayment = ret.Sale.SalePayment.Select(sp => new SubmitSalePayment
                                        {
                                            Id = sp.Id,
                                            PaymentNumber = sp.PaymentNumber,
                                            Date = sp.Date,
                                            PaymentType = sp.PaymentType,
                                            SaleId = sp.SaleId,
                                            Value = sp.Value,
                                            SourcePaymentCode = sp.SourcePaymentCode
                                        }).ToList()
                                    };
                                }
                            }

                            foreach (var tr in submitProgramTransactions)
                            {
                                StartSubmitTransactionRequest startRequest = new StartSubmitTransactionRequest
                                {
                                    ClientId = ClientInfo.ClientId,
                                    StoreCode = tr.StoreCode,
                                    Date = tr.DateTime.Date,
                                    LoyaltyProgramId = tr.LoyaltyProgramId,
                                    TransactionType = tr.TransactionType,
                                    TransactionNumber = tr.TransactionNumber,
                                    SaleTotal = tr.Sale == null ? decimal.Zero : tr.Sale.Total,
                                    Confirmed = tr.Confirmed,
                                    Cancel = tr.Cancel,
                                    ServerTransactionId = tr.ServerTransactionId ?? 0
                                };

                                StartSubmitTransactionResult startSubmitTransaction = SyncClient.StartSubmitTransaction(startRequest);

                                // A loss of authorization stops the loop; the remaining records
                                // wait for the next pass.
                                if (!SyncClient.Authorized) break;

                                var transaction = context.ProgramTransaction.Find(tr.Id);

                                // Retries is incremented and saved before the result is checked,
                                // so every attempt counts whatever its outcome; at 10 the record
                                // drops out of the selection.
                                transaction.Retries++;

                                context.Entry(transaction).State = EntityState.Modified;

                                SaveChanges(context);

                                if (startSubmitTransaction.Result)
                                {
                                    // A non-zero server id marks the transaction, and its sale, as
                                    // uploaded.
                                    if (startSubmitTransaction.ServerTransactionId != 0)
                                    {
                                        transaction.Uploaded = true;
                                        transaction.ServerTransactionId = startSubmitTransaction.ServerTransactionId;

                                        if (transaction.Sale != null) transaction.Sale.Uploaded = true;

                                        context.Entry(transaction).State = EntityState.Modified;

                                        SaveChanges(context);
                                    }
                                    else
                                    {
                                        // A successful start without a server id sends the full
                                        // transaction as JSON to blob storage, and
                                        // FinishSubmitTransaction names the file; the local
                                        // Uploaded flag is not set on this path.
                                        var request = new ProgramTransactionRequest
                                        {
                                            ClientId = ClientInfo.ClientId,
                                            Transaction = tr
                                        };

                                        var json = request.AsJson();

                                        // File name
                                        // {TenantId}-{StoreCode}-{yyyyMMdd}-{TransactionNumber}-{local
                                        // Id}.json; e.g. tenant 7, store '015', transaction 123456
                                        // and Id 88 give '7-015-', then the date, then
                                        // '-123456-88.json'.
                                        var fileName = string.Format("{0}-{1}-{2}-{3}-{4}.json",
                                                startSubmitTransaction.TenantId, startRequest.StoreCode, startRequest.Date.ToString("yyyyMMdd"), startRequest.TransactionNumber, tr.Id);

                                        var blob = new CloudBlockBlob(new Uri(string.Format("{0}/{1}", startSubmitTransaction.Uri.ToString(), fileName)),
                                                new StorageCredentials(startSubmitTransaction.Account));

                                        blob.UploadText(json);

                                        var finishRequest = new FinishSubmitTransactionRequest
                                        {
                                            TenantId = startSubmitTransaction.TenantId,
                                            ClientId = startRequest.ClientId,
                                            StoreCode = startRequest.StoreCode,
                                            Date = startRequest.Date,
                                            TransactionNumber = startRequest.TransactionNumber,
                                            FileName = fileName
                                        };

                                        SyncClient.FinishSubmitTransaction(finishRequest);
                                    }
                                }
                            }
                        }

                        // Vendas sem transação de programa
                        sales = context.Sale.Include(p => p.SaleItem)
                            .Include(p => p.SalePayment)
                            .Where(it => (!(it.Uploaded ?? false)
                                && !(it.Pending ?? false)
                                && (it.Confirmed ?? false)
                                && !it.Cancel
                                && it.ProgramTransaction.Count() == 0
                                && it.Retries < 50))
                            .OrderBy(it => it.Id)
                            .ToList();

                        // Standalone sales: Uploaded and Pending null or false, Confirmed exactly
                        // true, not cancelled, no program transaction and fewer than 50 attempts;
                        // a null Confirmed counts as unconfirmed.
                        if (sales.Count > 0)
                        {
                            foreach (var sale in sales.Select(sale => new SubmitSale
                            {
                                Id = sale.Id,
                                Cancel = sale.Cancel,
                                Pending = sale.Pending ?? false,
                                Confirmed = sale.Confirmed ?? false,
                                CustomerDocument = sale.CustomerDocument,
                                SaleDate = sale.SaleDate,
                                DateTime = sale.DateTime,
                                Discount = sale.Discount,
                                Increase = sale.Increase,
                                LoyaltyTotal = sale.LoyaltyTotal,
                                SaleNumber = sale.SaleNumber,
                                SaleType = sale.SaleType,
                                StoreCode = sale.StoreCode,
                                Subtotal = sale.Subtotal,
                                TenantId = sale.TenantId,
                                Total = sale.Total,
                                TotalQuantity = sale.TotalQuantity,
                                CampaignDiscount = sale.CampaignDiscount,
                                TransactionNumber = sale.TransactionNumber,
                                TerminalCode = sale.TerminalCode,
                                CategoryCode = sale.CategoryCode,
                                ServerSaleId = sale.ServerSaleId,
                                SaleItem = sale.SaleItem.Select(si => new SubmitSaleItem
                                {
                                    Id = si.Id,
                                    ItemNumber = si.ItemNumber,
                                    Cancel = si.Cancel,
                                    EffectiveValue = si.EffectiveValue,
                                    ItemRepresentation = si.ItemRepresentation,
                                    ItemValue = si.ItemValue,
                                    Price = si.Price,
                                    ProductClassification = si.ProductClassification,
                                    ProductCode = si.ProductCode,
                                    Quantity = si.Quantity,
                                    Discount = si.Discount,
                                    SaleId = si.SaleId,
                                    SalesmanCode = si.SalesmanCode,
                                    EcommerceItem = si.EcommerceItem,
                                    ServiceItem = si.ServiceItem,
                                    EcommerceQty = si.EcommerceQty,
                                    ServiceQty = si.ServiceQty,
                                    CampaignDiscount = si.CampaignDiscount,
                                    ProductBarcode = si.ProductBarcode
                                }).ToList(),
                                SalePayment = sale.SalePayment.Select(sp => new SubmitSalePayment
                                {
                                    Id = sp.Id,
                                    PaymentNumber = sp.PaymentNumber,
                                    Date = sp.Date,
                                    PaymentType = sp.PaymentType,
                                    SaleId = sp.SaleId,
                                    Value = sp.Value,
                                    SourcePaymentCode = sp.SourcePaymentCode
                                }).ToList()
                            }).ToList()) //1 registro por vez
                            {
                                var submitSaleRequest = new SubmitSaleRequest
                                {
                                    ClientId = ClientInfo.ClientId,
                                    Sale = sale
                                };

                                // One request per sale; the Id in the response finds the local
                                // row.
                                var submitSale = SyncClient.SubmitSale(submitSaleRequest);

                                if (!SyncClient.Authorized) break;

                                var storedSale = context.Sale.Find(submitSale.Id);

                                // No server id counts as a failed attempt; a server id marks the
                                // sale uploaded and is stored with it.
                                if (submitSale.ServerSaleId == null)
                                {
                                    storedSale.Retries++;
                                }
                                else
                                {
                                    storedSale.Uploaded = true;
                                    storedSale.ServerSaleId = submitSale.ServerSaleId;
                                }
                                context.Entry(storedSale).State = EntityState.Modified;

                                SaveChanges(context);
                            }
                        }

                        LogInfo("Fim do envio de transações.", true, false);
                    }
                    catch (Exception ex)
                    {
                        LogInfo("Exceção no envio de transações: " + ex.GetCompleteExceptionMessage(true), false);
                    }

                    UploadStart = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Heartbeat that also drives Offline: every 900 s normally, or at the server's
        /// NextTimePing, falling back to 4 s, while Offline or KeepOffline. The first ping goes out
        /// at once because PingStart begins in the future, which fails the wait's at-or-after test
        /// on entry.
        /// </summary>
        private static void PingThread()
        {
            int normalInterval = 900; //Pings a cada 15 minutos

            int interval = normalInterval;

            int fastInterval = 4; //Pings a cada 4 segundos em caso de offline

            int offlineInterval = fastInterval;

            PingStart = DateTime.Now.AddSeconds(normalInterval);

            while (_PingThread.ThreadState.InList(ThreadState.Running, ThreadState.Background))
            {
                while (EnumExtension.InList(_PingThread.ThreadState, ThreadState.Running, ThreadState.Background) && DateTime.Now >= PingStart && DateTime.Now.Subtract(PingStart).TotalSeconds < interval)
                {
                    // The interval is recomputed on every 2 s poll, so a switch to offline
                    // shortens the current wait; with 2 s sleeps the actual wait ends at the first
                    // poll past the interval.
                    interval = KeepOffline || Offline ? offlineInterval : normalInterval;

                    Thread.Sleep(2000);
                }

                try
                {
                    var pingResult = SyncClient.Ping(ClientInfo.ClientId, ClientInfo.ClientVersion, ClientInfo.Revision, Offline);

                    // With no usable answer while offline, the internet probe decides between the
                    // gray and the red offline display.
                    if ((pingResult == null || !pingResult.LastPingTime.HasValue) && Offline)
                    {
                        IsConnectedToInternet = NetworkConnectivityChecker.CanAccessInternet();
                    }

                    // Server-suggested offline interval, e.g. NextTimePing 30 gives a ping about
                    // every 30 s while offline; a missing answer or a value of 0 or less falls
                    // back to 4 s.
                    offlineInterval = pingResult == null || pingResult.NextTimePing <= 0 ? fastInterval : pingResult.NextTimePing;

                    // Only a successful answer changes state: KeepOffline from the server forces
                    // offline, otherwise the client goes online. An unanswered ping by itself does
                    // not set Offline here.
                    if (pingResult?.Result == true)
                    {
                        KeepOffline = pingResult.KeepOffline;

                        if (KeepOffline)
                        {
                            SetClientOffline();
                        }
                        else
                        {
                            SetClientOnline();
                        }
                    }

                    // Update triggers from the ping answer; GetSettingsThread acts on the same
                    // kinds of flags from its own call.
                    if (pingResult?.UpdateRequired == true)
                    {
                        ClientUpdate.Update("Client", ClientInfo.ClientVersion);
                    }

                    if (pingResult?.UpdateRevision == true)
                    {
                        ClientUpdate.UpdateBeltaroPOS(pingResult.TenantRevision);
                    }
                }
                catch (Exception ex)
                {
                    LogInfo("Exceção no método Ping: " + ex.GetCompleteExceptionMessage(true), false);
                }

                PingStart = DateTime.Now;
            }
        }

        /// <summary>
        /// Every 1200 s, the first about 1 minute after start since the mark begins 19 minutes
        /// back: reports version, store, terminal and database size, stores the returned settings,
        /// and carries out server requests such as updates, an inventory reset, log or database
        /// uploads and offline-data cleanup.
        /// </summary>
        private static void GetSettingsThread()
        {
            int interval = 1200;

            GetSettingsStart = DateTime.Now.AddMinutes((interval / 60 - 1) * -1);

            while (_GetSettingsThread.ThreadState.InList(ThreadState.Running, ThreadState.Background))
            {
                while (EnumExtension.InList(_GetSettingsThread.ThreadState, ThreadState.Running, ThreadState.Background) && DateTime.Now >= GetSettingsStart && DateTime.Now.Subtract(GetSettingsStart).TotalSeconds < interval)
                {
                    Thread.Sleep(1000);
                }

                GetSettingsStart = DateTime.Now;

                try
                {
                    int size = GetDatabaseSize();

                    // Offline is read before the call, so the test below pairs the state before
                    // the request with the answer, while the later !Offline check reads the state
                    // after it.
                    bool offline = Offline;

                    var settingsResult = SyncClient.GetSettings(ClientInfo.ClientId, ClientInfo.ClientVersion, ClientInfo.StoreCode, ClientInfo.TerminalCode,
                        "Client", ClientInfo.SourcePos, ClientInfo.Revision, size);

                    using (GalritecDataModelContainer context = new GalritecDataModelContainer())
                    {
                        var clientInfo = context.ClientInfo.FirstOrDefault();

                        if (clientInfo != null)
                        {
                            // Back online (the server has a ping time and the client was offline
                            // before the call): with no local loyalty programs a download is
                            // pulled forward, otherwise an upload. Both loops keep their own
                            // 60-minute interval, so SyncInterval 3600 puts the mark 59 min 45 s
                            // back and the download starts about 15 s later; an interval below 60
                            // puts the mark in the future, which ends the wait at once.
                            if (settingsResult.LastPingTime != null && offline)
                            {
                                if (context.LoyaltyProgram.Count() == 0)
                                {
                                    DownloadStart = DateTime.Now.AddMinutes((clientInfo.SyncInterval / 60 - 1) * -1)
                                                                .AddSeconds(-45);
                                }
                                else
                                {
                                    UploadStart = DateTime.Now.AddMinutes((clientInfo.UploadInterval / 60 - 1) * -1);
                                }
                            }

                            // Server values overwrite the stored ones only while online;
                            // OfflineClient is taken either way.
                            if (!Offline)
                            {
                                clientInfo.EcommerceType = settingsResult.EcommerceType;

                                clientInfo.SendLog = settingsResult.SendLog;

                                clientInfo.SyncInterval = settingsResult.SyncInterval;

                                clientInfo.UploadInterval = settingsResult.UploadInterval;

                                clientInfo.LastPingTime = settingsResult.LastPingTime;

                                clientInfo.UploadInventory = settingsResult.UploadInventory;
                            }

                            clientInfo.OfflineClient = settingsResult.OfflineClient;

                            context.Entry(clientInfo).State = EntityState.Modified;

                            // A failed save, such as a lock outlasting SaveChanges' retries, is
                            // ignored, and the in-memory copy below is updated anyway.
                            try
                            {
                                SaveChanges(context);
                            }
                            catch
                            {
                                // Ignore
                            }

                            // Only these two fields reach the shared ClientInfo here; the other
                            // stored values reach it at the next LoadClientInfo.
                            ClientInfo.OfflineClient = settingsResult.OfflineClient;

                            ClientInfo.UploadInventory = settingsResult.UploadInventory;
                        }
                    }

                    if (settingsResult.UpdateRequired)
                    {
                        ClientUpdate.Update("Client", ClientInfo.ClientVersion);
                    }

                    if (settingsResult.UpdateRevision)
                    {
                        ClientUpdate.UpdateBeltaroPOS(settingsResult.TenantRevision);
                    }

                    // The server is told the shared update finished right after UpdateShared
                    // returns.
                    if (settingsResult.UpdateShared)
                    {
                        ClientUpdate.UpdateShared();

                        SyncClient.EndUpdateShared(ClientInfo.ClientId);
                    }

                    // Inventory reset on the local SQL Server database: TRUNCATE is tried, then a
                    // DELETE with a 600 s timeout runs regardless, each failure logged separately,
                    // so either one emptying the table is enough.
                    if (settingsResult.ResetInventory && !string.IsNullOrWhiteSpace(ClientInfo.LocalConnectionString))
                    {
                        LogInfo("Resetting inventory.", false);

                        using (var connection = new System.Data.SqlClient.SqlConnection(ClientInfo.LocalConnectionString))
                        {
                            connection.OpenConnection();

                            try
                            {
                                SqlHelper.ExecuteNonQuery(connection, "TRUNCATE TABLE dbo.GalritecInventoryControl");
                            }
                            catch (Exception ex)
                            {
                                LogInfo("Error resetting inventory: " + ex.GetCompleteExceptionMessage(true), false);
                            }

                            try
                            {
                                SqlHelper.ExecuteNonQuery(connection, 600, "DELETE FROM GalritecInventoryControl");
                            }
                            catch (Exception ex)
                            {
                                LogInfo("Error resetting inventory: " + ex.GetCompleteExceptionMessage(true), false);
                            }

                            connection.Close();
                        }
                    }

                    // Log and database uploads run inline, delaying the next settings pass until
                    // they finish or give up.
                    if (!string.IsNullOrWhiteSpace(settingsResult.RequestLogUserName))
                    {
                        SendPosLog(settingsResult.RequestLogUserName);
                    }

                    if (!string.IsNullOrWhiteSpace(settingsResult.RequestDatabaseUserName))
                    {
                        SendDatabase(settingsResult.RequestDatabaseUserName);
                    }

                    if (settingsResult.CleanOfflineData)
                        ClientUpdate.CleanOfflineData();
                }
                catch (Exception ex)
                {
                    // Lock errors occur while the database is busy and are not logged.
                    if (!ex.GetCompleteExceptionMessage().Contains("database is locked"))
                    {
                        LogInfo("Exceção no método GetSettings: " + ex.GetCompleteExceptionMessage(true), false);
                    }
                }

                GetSettingsStart = DateTime.Now;
            }
        }

        /// <summary>
        /// Hourly replay, the first about 1 minute after start, of queued confirm and cancel
        /// operations that have no send time and fewer than 10 attempts; skipped while Downloading
        /// or Offline.
        /// </summary>
        private static void ConfirmTransactionThread()
        {
            int intervalMinutes = 60;

            ConfirmTransactionStart = DateTime.Now.AddMinutes((intervalMinutes - 1) * -1);

            while (_ConfirmTransactionThread.ThreadState.InList(ThreadState.Running, ThreadState.Background))
            {
                while (EnumExtension.InList(_ConfirmTransactionThread.ThreadState, ThreadState.Running, ThreadState.Background) && DateTime.Now >= ConfirmTransactionStart && DateTime.Now.Subtract(ConfirmTransactionStart).TotalMinutes < intervalMinutes)
                {
                    Thread.Sleep(5000);
                }

                ConfirmTransactionStart = DateTime.Now;

                if (!Downloading && !Offline)
                {
                    try
                    {
                        using var context = new GalritecDataModelContainer();

                        var unsentConfirmOperations = context.ConfirmTransaction.Where(it => it.DateTime == null && it.Retries < 10).ToList();

                        foreach (var confirmTransaction in unsentConfirmOperations)
                        {
                            // Numbers that fail IsValidTransaction are stamped as done without
                            // being sent.
                            if (!confirmTransaction.TransactionNumber.IsValidTransaction())
                            {
                                confirmTransaction.DateTime = DateTimeBrazil.Now;
                            }
                            else
                            {
                                // A sent row with the same number and the same Confirm and Cancel
                                // values makes this one a duplicate, stamped without sending. Each
                                // row is saved before the next, so two queued copies in one pass
                                // are handled: the first is sent and stamped, and the second then
                                // finds it.
                                if (context.ConfirmTransaction.Count(it => it.TransactionNumber == confirmTransaction.TransactionNumber && it.Confirm == confirmTransaction.Confirm && it.Cancel == confirmTransaction.Cancel && it.DateTime != null) > 0)
                                {
                                    confirmTransaction.DateTime = DateTimeBrazil.Now;
                                }
                                else
                                {
                                    if (!confirmTransaction.Cancel)
                                    {
                                        // Success stamps the time; failure counts an attempt, and
                                        // after 10 the row leaves the queue unsent.
                                        if (SyncClient.ConfirmaOperacao(confirmTransaction.StoreCode, confirmTransaction.TransactionNumber, confirmTransaction.Confirm, confirmTransaction.SaleNumber).Resultado)
                                        {
                                            confirmTransaction.DateTime = DateTimeBrazil.Now;
                                        }
                                        else
                                        {
                                            confirmTransaction.Retries++;
                                        }
                                    }
                                    else
                                    {
                                        if (SyncClient.CancelaOperacao(confirmTransaction.StoreCode, confirmTransaction.TransactionNumber, "", confirmTransaction.SaleNumber).Resultado)
                                        {
                                            confirmTransaction.DateTime = DateTimeBrazil.Now;
                                        }
                                        else
                                        {
                                            confirmTransaction.Retries++;
                                        }
                                    }
                                }
                            }

                            context.Entry(confirmTransaction).State = EntityState.Modified;

                            SaveChanges(context);

                            // A switch to offline stops the pass; continue then skips the mark
                            // reset, so the next try comes an hour after this pass started.
                            if (Offline) break;
                        }

                        if (Offline) continue;
                    }
                    catch
                    {
                        // Ignore
                    }

                    ConfirmTransactionStart = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Hourly upload, the first about 1 minute after start, of stock changes from the local SQL
        /// Server database when UploadInventory, a connection string and a store code are all set.
        /// It makes sure a control table and an update procedure exist, runs the procedure, exports
        /// rows changed since the last upload to CSV, zips and uploads the file, and records a new
        /// baseline.
        /// </summary>
        private static void UploadInventoryThread()
        {
            int interval = 3600; //Uploads a cada 60 minutos

            UploadInventoryStart = DateTime.Now.AddMinutes((interval / 60 - 1) * -1);

            while (_UploadInventoryThread.ThreadState.InList(ThreadState.Running, ThreadState.Background))
            {
                while (EnumExtension.InList(_UploadInventoryThread.ThreadState, ThreadState.Running, ThreadState.Background) && DateTime.Now >= UploadInventoryStart && DateTime.Now.Subtract(UploadInventoryStart).TotalSeconds < interval)
                {
                    Thread.Sleep(1000);
                }

                UploadInventoryStart = DateTime.Now;

                try
                {
                    if (!ClientInfo.UploadInventory || string.IsNullOrWhiteSpace(ClientInfo.LocalConnectionString) || string.IsNullOrWhiteSpace(ClientInfo.StoreCode))
                        continue;

                    // Runs only at hours 10 through 22 by the DateTimeBrazil clock; outside them
                    // continue waits for the next hour.
                    if (DateTimeBrazil.Now.Hour < 10 || DateTimeBrazil.Now.Hour > 22)
                        continue;

                    using (var connection = new System.Data.SqlClient.SqlConnection(ClientInfo.LocalConnectionString))
                    {
                        connection.OpenConnection();

                        #region Check/Create table

                        try
                        {
                            // OBJECT_ID returns NULL for a missing object, which arrives as
                            // DBNull; the table is then created from the embedded script and
                            // granted to public.
                            if (SqlHelper.ExecuteScalar(connection, "SELECT OBJECT_ID('GalritecInventoryControl')") == DBNull.Value)
                            {
                                using (var resource = Assembly.GetExecutingAssembly().GetManifestResourceStream("Galritec.Client.Scripts.GalritecInventoryControl.sql"))
                                using (var reader = new StreamReader(resource))
                                {
                                    SqlHelper.ExecuteNonQuery(connection, reader.ReadToEnd());
                                }

                                SqlHelper.ExecuteNonQuery(connection, "GRANT SELECT ON dbo.GalritecInventoryControl TO public");
                            }
                        }
                        catch (Exception ex)
                        {
                            LogInfo("Error creating inventory control table: " + ex.GetCompleteExceptionMessage(true), false);
                        }

                        #endregion

                        #region Re-create procedure

                        try
                        {
                            // The procedure is created once and afterwards rewritten on every pass
                            // by turning CREATE PROCEDURE into ALTER PROCEDURE, so the embedded
                            // script always replaces the version in the database.
                            if (SqlHelper.ExecuteScalar(connection, "SELECT OBJECT_ID('GalritecInventoryUpdate')") == DBNull.Value)
                            {
                                using (var resource = Assembly.GetExecutingAssembly().GetManifestResourceStream("Galritec.Client.Scripts.GalritecInventoryUpdate.sql"))
                                using (var reader = new StreamReader(resource))
                                {
                                    SqlHelper.ExecuteNonQuery(connection, reader.ReadToEnd());
                                }

                                SqlHelper.ExecuteNonQuery(connection, "GRANT EXECUTE ON dbo.GalritecInventoryUpdate TO public");
                            }
                            else
                            {
                                using (var resource = Assembly.GetExecutingAssembly().GetManifestResourceStream("Galritec.Client.Scripts.GalritecInventoryUpdate.sql"))
                                using (var reader = new StreamReader(resource))
                                {
                                    SqlHelper.ExecuteNonQuery(connection, reader.ReadToEnd().Replace("CREATE PROCEDURE", "ALTER PROCEDURE"));
                                }

                                SqlHelper.ExecuteNonQuery(connection, "GRANT EXECUTE ON dbo.GalritecInventoryUpdate TO public");
                            }
                        }
                        catch (Exception ex)
                        {
                            LogInfo("Error creating inventory control procedure: " + ex.GetCompleteExceptionMessage(true), false);
                        }

                        #endregion

                        #region Run procedure

                        try
                        {
                            // Runs with the store code and the current time as the baseline,
                            // allowing up to 600 s.
                            SqlHelper.ExecuteNonQuery(connection, 600, "GalritecInventoryUpdate", System.Data.CommandType.StoredProcedure,
                                new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@StoreCode", ClientInfo.StoreCode), new System.Data.SqlClient.SqlParameter("@Baseline", DateTimeBrazil.Now) });
                        }
                        catch (Exception ex)
                        {
                            LogInfo("Error running GalritecInventoryUpdate: " + ex.GetCompleteExceptionMessage(true), false);
                        }

                        #endregion

                        #region Query data

                        try
                        {
                            var file = string.Format(@"{0}\{1}", AppDomain.CurrentDomain.BaseDirectory, "ProductInventory.csv");
                            if (File.Exists(file)) File.Delete(file);

                            var zipFile = string.Format(@"{0}\{1}", AppDomain.CurrentDomain.BaseDirectory, "EcommerceInventory.zip");
                            if (File.Exists(zipFile)) File.Delete(zipFile);

                            // Rows changed at or after the last recorded upload, compared at
                            // minute precision; with no upload recorded, the 1900-01-01 baseline
                            // takes every row.
                            DateTime baseLine = ClientInfo.LastInventoryUpload ?? new DateTime(1900, 1, 1);
                            string query = "SELECT A.StoreCode, A.ProductBarcode, A.Inventory, B.PRODUTO AS ProductCode FROM GalritecInventoryControl A WITH (NOLOCK) INNER JOIN PRODUTOS_BARRA B WITH (NOLOCK) ON A.ProductBarcode = B.CODIGO_BARRA WHERE A.ChangedDate >= '" + baseLine.ToString("yyyyMMdd HH:mm") + "'";

                            // Nothing is zipped or sent when the export has no rows.
                            if (SqlTableDumper.DumpTableToFile(connection, query, file) > 0)
                            {
                                if (DateTimeBrazil.Today < new DateTime(2018, 5, 1))
                                {
                                    LogInfo(query, false);
                                }

                                using (var zipfile = new ZipFile())
                                {
                                    zipfile.CompressionLevel = Ionic.Zlib.CompressionLevel.BestCompression;
                                    zipfile.UseZip64WhenSaving = Zip64Option.AsNecessary;
                                    zipfile.Password = "<zip-password>";

                                    zipfile.AddFiles(Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "ProductInventory.csv"), false, "");

                                    zipfile.Save(zipFile);
                                }

                                // Upload type 7; a refused start or finish skips the rest through
                                // continue, leaving the files to be deleted at the start of the
                                // next export and the baseline unchanged.
                                var startResponse = SyncClient.StartUpload(7, false);

                                if (!startResponse.Resultado)
                                    continue;

                                // The blob name pads the load id to nine digits, e.g. 4521 gives
                                // uploadfile-000004521.zip.
                                var blob = new CloudBlockBlob(new Uri(startResponse.Uri.ToString() + string.Format("/uploadfile-{0:000000000}.zip", startResponse.CargaId)),
                                    new StorageCredentials(startResponse.Account));

                                blob.UploadFromFile(zipFile);

                                if (!SyncClient.FinishUpload(7, ClientInfo.ClientId, false, startResponse.CargaId.ToString()).Resultado)
                                    continue;

                                if (File.Exists(file)) File.Delete(file);

                                if (File.Exists(zipFile)) File.Delete(zipFile);

                                try
                                {
                                    using (var openContext = new GalritecDataModelContainer())
                                    {
                                        var clientInfo = openContext.ClientInfo.FirstOrDefault();

                                        if (clientInfo != null)
                                        {
                                            // The new baseline is one minute before now, written
                                            // first through the entity and then again by a raw
                                            // UPDATE on every ClientInfo row, retried up to five
                                            // times, 60 s apart while Downloading and 2.5 s apart
                                            // otherwise.
                                            clientInfo.LastInventoryUpload = DateTimeBrazil.Now.AddMinutes(-1);

                                            openContext.Entry(clientInfo).State = EntityState.Modified;

                                            SaveChanges(openContext);
                                        }
                                    }
                                }
                                catch
                                {
                                    // Ignore
                                }

                                for (int retry = 0; retry < 5; retry++)
                                {
                                    try
                                    {
                                        using (var localContext = new GalritecDataModelContainer())
                                        {
                                            localContext.Database.ExecuteSqlCommand("UPDATE ClientInfo SET LastInventoryUpload = @p0", DateTimeBrazil.Now.AddMinutes(-1));
                                        }

                                        break;
                                    }
                                    catch
                                    {
                                        Thread.Sleep(Downloading ? 60000 : 2500);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            LogInfo("Error querying inventory: " + ex.GetCompleteExceptionMessage(true), false);
                        }

                        #endregion

                        connection.Close();
                    }
                }
                catch
                {
                    // Ignore
                }

                UploadInventoryStart = DateTime.Now;
            }
        }

        /// <summary>
        /// Every 30 s, starting at once, installs a staged UserPrograms folder, relative to the
        /// working directory, into the POS folder at ClientInfo.Path: it waits until none of the
        /// listed POS processes runs and no target file is locked, copies the folder, then deletes
        /// the staging folder and the temp caches.
        /// </summary>
        private static void UpdatePosThread()
        {
            int interval = 30;

            DateTime updatePosStart = DateTime.Now.AddSeconds(-interval);

            while (_UpdatePosThread.ThreadState.InList(ThreadState.Running, ThreadState.Background))
            {
                while (EnumExtension.InList(_UpdatePosThread.ThreadState, ThreadState.Running, ThreadState.Background) && DateTime.Now >= updatePosStart && DateTime.Now.Subtract(updatePosStart).TotalSeconds < interval)
                {
                    Thread.Sleep(1000);
                }

                updatePosStart = DateTime.Now;

                try
                {
                    if (!Directory.Exists("UserPrograms")) continue;

                    // Logged on every 30 s pass for as long as the staging folder exists.
                    LogInfo("Foi detectado uma nova versão de UserPrograms", true);

                    #region Check path POS

                    // While any listed process runs the update waits, and the message names which
                    // applications are still open.
                    if (Process.GetProcessesByName("BeltaroPOS").Length > 0
                        || Process.GetProcessesByName("LPLib").Length > 0
                        || Process.GetProcessesByName("BeltaroPOS-e").Length > 0
                        || Process.GetProcessesByName("LPeLib").Length > 0
                        || Process.GetProcessesByName("BeltaroPOSManager").Length > 0
                        || Process.GetProcessesByName("LPMLib").Length > 0
                        || Process.GetProcessesByName("BeltaroPOS-eManager").Length > 0
                        || Process.GetProcessesByName("LPeMLib").Length > 0)
                    {
                        if (string.IsNullOrWhiteSpace(ClientInfo.Path))
                        {
                            ClientUpdate.UpdatePathPOS();
                        }

                        string app = "";

                        app += Process.GetProcessesByName("BeltaroPOS").Length > 0 || Process.GetProcessesByName("LPLib").Length > 0 ? "\r\n BeltaroPOS" : "";

                        app += Process.GetProcessesByName("BeltaroPOS-e").Length > 0 || Process.GetProcessesByName("LPeLib").Length > 0 ? "\r\n BeltaroPOS-e" : "";

                        app += Process.GetProcessesByName("BeltaroPOSManager").Length > 0 || Process.GetProcessesByName("LPMLib").Length > 0 ? "\r\n BeltaroPOS Manager" : "";

                        app += Process.GetProcessesByName("BeltaroPOS-eManager").Length > 0 || Process.GetProcessesByName("LPeMLib").Length > 0 ? "\r\n BeltaroPOS-e Manager" : "";

                        LogInfo(string.Format("Aguardando o encerramento: {0}", app), true);

                        continue;
                    }
                    else
                    {
                        // ClientInfo.Path is joined without a separator, so it must end with one;
                        // when the target folder cannot be found UpdatePathPOS is asked to correct
                        // the path, and false defers the update.
                        if (ClientInfo.Path.IsNullOrEmpty() || !Directory.Exists(ClientInfo.Path + "UserPrograms"))
                        {
                            if (!ClientUpdate.UpdatePathPOS())
                            {
                                continue;
                            }
                        }
                    }

                    #endregion

                    bool nextTry = false;

                    #region Check locked files

                    // Opening each target file with FileShare.None fails with IOException while
                    // another process holds it open; one locked file defers the whole update by 30
                    // s.
                    try
                    {
                        var info = new DirectoryInfo(ClientInfo.Path + "UserPrograms");

                        foreach (FileInfo file in info.GetFiles("*", SearchOption.AllDirectories))
                        {
                            FileStream stream = null;
                            try
                            {
                                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
                            }
                            catch (IOException)
                            {
                                nextTry = true;

                                LogInfo(string.Format("Atualização não pode ser efetuada, o arquivo está em uso: {0}", file.FullName), true);
                            }
                            finally
                            {
                                if (stream != null)
                                    stream.Close();
                            }

                            if (nextTry) break;
                        }
                    }
                    catch
                    {
                        // Ignore
                    }

                    #endregion

                    if (nextTry) continue;

                    // Copy failures for most files are only logged; CopyFolder rethrows for its
                    // listed extensions, which skips the cleanup and retries the whole update on
                    // the next pass.
                    CopyFolder("UserPrograms", ClientInfo.Path + "UserPrograms", true);

                    #region Delete cache

                    // The staging folder is deleted after the copy even when some files were
                    // skipped, so those files are not copied again.
                    try
                    {
                        if (System.IO.Directory.Exists("UserPrograms"))
                            System.IO.Directory.Delete("UserPrograms", true);
                    }
                    catch { LogInfo("Não foi posssível apagar a pasta Client\\UserPrograms", true); }

                    try
                    {
                        if (System.IO.Directory.Exists(System.IO.Path.GetTempPath() + "BeltaroPOS"))
                            System.IO.Directory.Delete(System.IO.Path.GetTempPath() + "BeltaroPOS", true);
                    }
                    catch { LogInfo("Não foi posssível apagar a pasta:" + System.IO.Path.GetTempPath() + "BeltaroPOS", true); }

                    try
                    {
                        if (System.IO.Directory.Exists(System.IO.Path.GetTempPath() + "BeltaroPOSUserPrograms"))
                            System.IO.Directory.Delete(System.IO.Path.GetTempPath() + "BeltaroPOSUserPrograms", true);
                    }
                    catch { LogInfo("Não foi posssível apagar a pasta:" + System.IO.Path.GetTempPath() + "BeltaroPOSUserPrograms", true); }

                    try
                    {
                        if (System.IO.Directory.Exists(System.IO.Path.GetTempPath() + "BeltaroPOS-e"))
                            System.IO.Directory.Delete(System.IO.Path.GetTempPath() + "BeltaroPOS-e", true);
                    }
                    catch { LogInfo("Não foi posssível apagar a pasta:" + System.IO.Path.GetTempPath() + "BeltaroPOS-e", true); }

                    try
                    {
                        if (System.IO.Directory.Exists(System.IO.Path.GetTempPath() + "BeltaroPOS-eUserPrograms"))
                            System.IO.Directory.Delete(System.IO.Path.GetTempPath() + "BeltaroPOS-eUserPrograms", true);
                    }
                    catch { LogInfo("Não foi posssível apagar a pasta:" + System.IO.Path.GetTempPath() + "BeltaroPOS-eUserPrograms", true); }

                    #endregion

                    // Revision is read from the shared context and then from a fresh one; the
                    // second read wins when both find a row.
                    ClientInfo.Revision = GalritecDbContext.ClientInfo.FirstOrDefault()?.Revision ?? ClientInfo.Revision;

                    using (GalritecDataModelContainer context = new GalritecDataModelContainer())
                    {
                        if (ClientInfo != null)
                        {
                            ClientInfo.Revision = context.ClientInfo.FirstOrDefault()?.Revision ?? ClientInfo.Revision;
                        }
                    }

                    LogInfo("Fim do método de atualização do BeltaroPos UserPrograms.", true);
                }
                catch (Exception ex)
                {
                    LogInfo("Error updating POS: " + ex.GetCompleteExceptionMessage(true), true);
                }

                updatePosStart = DateTime.Now;
            }
        }

        /// <summary>
        /// Every 120 s, the first about 1 minute after start, installs a staged Shared folder into
        /// the Shared folder under Common Program Files (x86). It waits while more than one
        /// instance of any of the four listed processes runs or while any target file is locked,
        /// and every failure is silent.
        /// </summary>
        private static void UpdateSharedThread()
        {
            int interval = 120;

            DateTime updateSharedStart = DateTime.Now.AddMinutes(-1);

            while (_UpdateSharedThread.ThreadState.InList(ThreadState.Running, ThreadState.Background))
            {
                while (EnumExtension.InList(_UpdateSharedThread.ThreadState, ThreadState.Running, ThreadState.Background) && DateTime.Now >= updateSharedStart && DateTime.Now.Subtract(updateSharedStart).TotalSeconds < interval)
                {
                    Thread.Sleep(1000);
                }

                updateSharedStart = DateTime.Now;

                try
                {
                    if (!Directory.Exists("Shared")) continue;

                    // Length > 1: a single running instance does not block this update, unlike
                    // UpdatePosThread, which waits for none.
                    if (Process.GetProcessesByName("BeltaroPOS").Length > 1
                        || Process.GetProcessesByName("BeltaroPOSManager").Length > 1
                        || Process.GetProcessesByName("LPLib").Length > 1
                        || Process.GetProcessesByName("LPMLib").Length > 1)
                    {
                        continue;
                    }

                    bool nextTry = false;

                    #region Check locked files

                    try
                    {
                        var folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86) + @"\Linx Sistemas\Shared";

                        var info = new DirectoryInfo(folder);

                        foreach (FileInfo file in info.GetFiles("*", SearchOption.AllDirectories))
                        {
                            FileStream stream = null;
                            try
                            {
                                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
                            }
                            catch (IOException)
                            {
                                nextTry = true;
                            }
                            finally
                            {
                                if (stream != null)
                                    stream.Close();
                            }

                            if (nextTry) break;
                        }
                    }
                    catch
                    {
                        // Ignore
                    }

                    #endregion

                    if (nextTry) continue;

                    // After a successful copy the staging folder is deleted; an exception in the
                    // copy leaves it for the next pass.
                    CopyFolder("Shared", Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86) + @"\Linx Sistemas\Shared", true);

                    if (System.IO.Directory.Exists("Shared"))
                    {
                        System.IO.Directory.Delete("Shared", true);
                    }
                }
                catch (Exception)
                {

                }

                updateSharedStart = DateTime.Now;
            }
        }

        #endregion

        /// <summary>
        /// Serializes EnsureConnection's probe-and-close sequence across threads.
        /// </summary>
        private static object _Lock = new object();
    }
}
