/*
 * Keeps the local client and its downloaded content up to date, and backs up and clears offline
 * data. Each download method follows the same pattern. It sends a HEAD request and compares the
 * server's Content-MD5 header with an MD5 of the local file. It downloads only when they differ or
 * the check fails, then unpacks or runs the result. Update installs a new client build by writing
 * and launching a batch script that kills this process. UpdateBeltaroPOS and UpdateShared fetch
 * tenant-specific zip archives keyed by Program.TenantId and expand them next to the executable.
 * UpdatePathPOS and UpdateBeltaroPOS record their outcome in the ClientInfo table.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Timers;
using System.Web.Http;
using System.Web.Http.Filters;
using Ionic.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System.Collections.Concurrent;
using Galritec.Client.Framework;
using System.Windows.Forms;
using System.Diagnostics;
using Galritec.Model;
using System.Data;
using Ionic.Crc;
using Ionic.Zlib;

namespace Galritec.Client {
    public static class ClientUpdate {
        /// <summary>
        /// Probes two candidate install folders under Program Files (x86), accepting the first that
        /// contains a UserPrograms subfolder. Program.ClientInfo.Path is overwritten on every call,
        /// so when neither folder exists it is left pointing at the second candidate while the
        /// method returns false.
        /// </summary>
        public static bool UpdatePathPOS() {
            Program.ClientInfo.Path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\Linx Sistemas\\LinxPOS\\";
            bool exists = Directory.Exists(Program.ClientInfo.Path + "UserPrograms");
            if(!exists) {
                Program.ClientInfo.Path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\Linx Sistemas\\LinxPOS-e\\";
                exists = Directory.Exists(Program.ClientInfo.Path + "UserPrograms");
            }

            if(exists) {
                using (var context = new GalritecDataModelContainer()) {
                    try {
                        // The UPDATE has no WHERE clause, so it writes the path to every
                        // ClientInfo row. Database errors are swallowed, so the method still
                        // returns true when the folder exists but the write fails.
                        context.Database.ExecuteSqlCommand("UPDATE ClientInfo SET Path = @p0", Program.ClientInfo.Path);
                    } catch {
                    }
                }

                return true;
            }

            return false;
        }
        public static void Update(string appName, string currentVersion) {
            Program.LogInfo("Nova versão encontrada.", true, false);

            try {
                // Throttles repeated installs. The marker file's first line is a yyyyMMddHHmmss
                // stamp and its second the version that triggered the update. For example, a stamp
                // three hours old with the same currentVersion returns at once, while five hours
                // old or a different version proceeds. A missing, short or unparsable file is
                // ignored by the catch.
                if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\UpdateVersion.txt")) {
                    var content = File.ReadAllLines(AppDomain.CurrentDomain.BaseDirectory + "\\UpdateVersion.txt");

                    if (content[1] == currentVersion) {
                        if (DateTime.Now.Subtract(DateTime.ParseExact(content[0], "yyyyMMddHHmmss", CultureInfo.CurrentCulture)).TotalHours < 4) {
                            return;
                        }
                    }
                }
            } catch {
            }

            // The system proxy with the logged-on user's network credentials is used only by the
            // WebClient download below, not by the HEAD check.
            var proxy = WebRequest.GetSystemWebProxy();
            proxy.Credentials = CredentialCache.DefaultNetworkCredentials;

            // appName is lower-cased into the URL path, and curVer passes the running version so
            // the server sees which build is asking.
            var fileUrl = string.Format(DownloadsUrl + "{0}/setup.exe?curVer={1}", appName.ToLower(), currentVersion);
            var fileName = AppDomain.CurrentDomain.BaseDirectory + "\\setup.exe";
            bool download = true;

            // The hash check only runs when an installer is already on disk. Any exception here,
            // such as a HEAD timeout after 15 seconds, leaves download true and forces a full
            // download.
            try {
                if (File.Exists(fileName)) {
                    using var client = new System.Net.Http.HttpClient(new HttpClientHandler {
                        UseDefaultCredentials = true
                    });
                    client.DefaultRequestHeaders.Clear();
                    client.Timeout = new TimeSpan(0, 0, 15);
                    using var result = client.SendAsync(new HttpRequestMessage() {
                        Method = HttpMethod.Head,
                        RequestUri = new Uri(fileUrl)
                    }).Result;

                    var remoteMd5 = result.Content.Headers.ContentMD5;
                    var localMd5 = new byte[16];

                    using (var md5 = MD5.Create()) {
                        using (var stream = File.OpenRead(fileName)) {
                            localMd5 = md5.ComputeHash(stream);
                        }
                    }

                    // Downloads when the Content-MD5 header decodes to blank text or when its
                    // bytes differ from the local hash. Identical hashes reuse the existing
                    // setup.exe.
                    download = string.IsNullOrWhiteSpace(Encoding.Default.GetString(result.Content.Headers.ContentMD5)) || !remoteMd5.SequenceEqual(localMd5);
                }
            } catch {
            }

            if (download) {
                try {
                    // Removes the stale installer first and ignores a failure to delete, since
                    // DownloadFile writes the file anyway.
                    File.Delete(fileName);
                } catch {
                }

                try {
                    using (var client = new WebClient()) {
                        client.Proxy = proxy;
                        client.DownloadFile(new Uri(fileUrl), fileName);
                    }
                } catch (Exception ex) {
                    Program.LogInfo("Não foi possível efetuar o download da nova versão: " + ex.GetCompleteExceptionMessage(false), false, true);
                    return;
                }
            }

            // Written only after a download succeeded or the local installer matched. This is what
            // the check at the top of the method reads.
            using(var sw = File.CreateText(AppDomain.CurrentDomain.BaseDirectory + "\\UpdateVersion.txt")) {
                sw.WriteLine(DateTime.Now.ToString("yyyyMMddHHmmss"));
                sw.WriteLine(currentVersion);
            }

            // The script is generated only when absent, so an existing Update.bat on disk is used
            // as it is. It stops the client, runs the installer silently, and re-registers HTTP
            // URL reservations for ports 2009 to 2011 under both the English and Portuguese names
            // of the everyone group. It then starts the client again.
            if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\Update.bat")) {
                File.WriteAllLines(AppDomain.CurrentDomain.BaseDirectory + "\\Update.bat", new List<string>() {
                    "@echo off",
                    "pskill Galritec.Client /accepteula > nul",
                    "taskkill /IM Galritec.Client.exe > nul",
                    "timeout 1 > nul",
                    "start /wait C:\\Galritec\\Client\\Setup /S /v/qn /W",
                    "timeout 1 > nul",
                    "netsh http delete urlacl url=http://+:2009/ > nul",
                    "netsh http delete urlacl url=http://+:2010/ > nul",
                    "netsh http delete urlacl url=http://+:2011/ > nul",
                    "netsh http add urlacl url=http://+:2009/ user=everyone > nul",
                    "netsh http add urlacl url=http://+:2010/ user=everyone > nul",
                    "netsh http add urlacl url=http://+:2011/ user=everyone > nul",
                    "netsh http add urlacl url=http://+:2009/ user=todos > nul",
                    "netsh http add urlacl url=http://+:2010/ user=todos > nul",
                    "netsh http add urlacl url=http://+:2011/ user=todos > nul",
                    "timeout 1 > nul",
                    "start C:\\Galritec\\Client\\Galritec.Client"
                });
            }

            // cmd.exe /C runs the script in a hidden window with the base directory as working
            // directory. A failure to start is swallowed and the notify icon is hidden regardless.
            var process = new Process {
                StartInfo = new ProcessStartInfo {
                    FileName = "cmd.exe",
                    Arguments = "/C \"" + AppDomain.CurrentDomain.BaseDirectory + "\\Update.bat\"",
                    WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                    WindowStyle = ProcessWindowStyle.Hidden,
                }
            };

            try {
                process.Start();
            } catch {
            }

            // The batch script terminates this process, so the tray icon is removed here rather
            // than left behind.
            Program.HideNotifyIcon();
        }
        /// <summary>
        /// Servidor de downloads; o App.config pode apontá-lo para outro endereço.
        /// </summary>
        private static string DownloadsUrl => System.Configuration.ConfigurationManager.AppSettings["DownloadsUrl"] ?? "http://downloads.example/";

        /// <summary>
        /// Refreshes the tenant's UserPrograms archive and stores the given revision in ClientInfo
        /// after extracting it. The archive is named Auto_ followed by the tenant id, both on the
        /// server and beside the executable.
        /// </summary>
        public static void UpdateBeltaroPOS(int revision) {
            // Tenant ids of zero or below mean no tenant is configured, so nothing is downloaded.
            if (Program.TenantId <= 0) return;

            var proxy = WebRequest.GetSystemWebProxy();
            proxy.Credentials = CredentialCache.DefaultNetworkCredentials;

            // curVer is today's date in the Brazil clock, so the query string changes once per
            // day.
            var fileUrl = string.Format(DownloadsUrl + "userprograms/Auto_{0}.zip?curVer={1}", Program.TenantId, DateTimeBrazil.Today.ToString("yyyyMMdd"));
            var fileName = AppDomain.CurrentDomain.BaseDirectory + "\\Auto_" + Program.TenantId + ".zip";
            bool download = true;

            try
            {
                if (File.Exists(fileName))
                {
                    using var client = new System.Net.Http.HttpClient(new HttpClientHandler
                    {
                        UseDefaultCredentials = true
                    });
                    client.DefaultRequestHeaders.Clear();
                    client.Timeout = new TimeSpan(0, 0, 15);
                    using var result = client.SendAsync(new HttpRequestMessage()
                    {
                        Method = HttpMethod.Head,
                        RequestUri = new Uri(fileUrl)
                    }).Result;

                    var remoteMd5 = result.Content.Headers.ContentMD5;
                    var localMd5 = new byte[16];

                    using (var md5 = MD5.Create())
                    {
                        using (var stream = File.OpenRead(fileName))
                        {
                            localMd5 = md5.ComputeHash(stream);
                        }
                    }


                    // A non-200 HEAD response keeps the existing archive instead of downloading.
                    // Only a 200 with a matching MD5 also skips the download.
                    if (result.StatusCode != HttpStatusCode.OK)
                    {
                        download = false;
                    }
                    else if (result == null || result.Content == null || result.Content.Headers == null || result.Content.Headers.ContentMD5 == null)
                    {
                        download = true;
                    }
                    else
                    {
                        download = string.IsNullOrWhiteSpace(Encoding.Default.GetString(result.Content.Headers.ContentMD5)) || !remoteMd5.SequenceEqual(localMd5);
                    }
                }
            }
            catch (Exception ex)
            {
                Program.LogInfo("Error checking download of UserPrograms: " + ex.GetCompleteExceptionMessage(true), false, true);
            }

            if (download)
            {
                // Up to three attempts. A failed attempt that is handled below reaches continue
                // and tries again with whatever fileUrl now holds. Only an attempt whose first
                // download succeeds reaches break. After three failures the method still goes on
                // to extract whatever archive is on disk.
                for (int i = 0; i < 3; i++)
                {
                    try
                    {
                        using (var client = new WebClient())
                        {
                            client.Proxy = proxy;
                            client.DownloadFile(new Uri(fileUrl), fileName);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (ex is WebException)
                        {
                            var webException = ex as WebException;
                            var response = (HttpWebResponse)webException.Response;
                            // A WebException without a response is treated as 400. Only a 404
                            // switches fileUrl to the shared default archive; other web errors
                            // simply retry the same URL.
                            if ((response != null ? (int)response.StatusCode : 400) == 404)
                            {
                                fileUrl = string.Format(DownloadsUrl + "userprograms/Auto_Galritec.zip?curVer={1}", Program.TenantId, DateTimeBrazil.Today.ToString("yyyyMMdd"));
                            }
                        }
                        else
                        {
                            Program.LogInfo("Não foi possível efetuar o download da nova versão: " + ex.GetCompleteExceptionMessage(false), false, true);
                            // Any non-web exception falls back to the GetUserPrograms endpoint of
                            // the default service URL. If that succeeds, the loop continues and
                            // downloads from the fallback URL again on the next pass.
                            fileUrl = string.Format(ConfigSettings.GetUrlDefault("") + "GetUserPrograms?id={0}", Program.TenantId);
                            try
                            {
                                using (var client = new WebClient())
                                {
                                    client.Proxy = proxy;
                                    client.DownloadFile(new Uri(fileUrl), fileName);
                                }
                            }
                            catch (Exception ex2)
                            {
                                Program.LogInfo("Não foi possível efetuar o download da nova versão: " + ex2.GetCompleteExceptionMessage(false), false, true);
                                var exceptionMessage = ex.GetCompleteExceptionMessage(false);
                                var exceptionMessage2 = ex2.GetCompleteExceptionMessage(false);

                                // Each branch, including the final one, returns. So any failure of
                                // the fallback download ends the method without extracting or
                                // recording the revision.
                                if (exceptionMessage.Contains("tempo limite da operação") || exceptionMessage2.Contains("tempo limite da operação"))
                                {
                                    return;
                                }
                                else if (exceptionMessage.Contains("operation has timed out") || exceptionMessage2.Contains("operation has timed out"))
                                {
                                    return;
                                }
                                else if (exceptionMessage.Contains("possível ler os dados da conexão de transporte") || exceptionMessage2.Contains("possível ler os dados da conexão de transporte"))
                                {
                                    return;
                                }
                                else if (exceptionMessage.Contains("to connect to the remote server") || exceptionMessage2.Contains("to connect to the remote server"))
                                {
                                    return;
                                }

                                return;
                            }
                        }
                        continue;
                    }
                    break;
                }
            }

            try {
                try {
                    // The folder is deleted first so files dropped from the new archive do not
                    // linger. The relative path resolves against the current working directory,
                    // while the zip is read and extracted using the base directory.
                    if (Directory.Exists("UserPrograms")) {
                        Directory.Delete("UserPrograms", true);
                    }
                } catch {
                }

                using(var zip = ZipFile.Read(AppDomain.CurrentDomain.BaseDirectory + "\\Auto_" + Program.TenantId + ".zip")) {
                    // Extracts into the base directory itself, so the archive's own UserPrograms
                    // folder structure decides where files land. Existing files are overwritten
                    // without prompting.
                    zip.ExtractAll(AppDomain.CurrentDomain.BaseDirectory, ExtractExistingFileAction.OverwriteSilently);
                }

                try {
                    foreach (var fileinfo in new DirectoryInfo("UserPrograms").GetFiles("*", SearchOption.AllDirectories)) {
                        // Clears the read-only flag on every extracted file so the next run's
                        // directory delete and overwrite can succeed.
                        fileinfo.Attributes &= ~FileAttributes.ReadOnly;
                    }
                } catch {
                }

                using (var context = new GalritecDataModelContainer()) {
                    try {
                        // The revision is saved twice in separate try blocks. The first goes
                        // through the entity model on the first ClientInfo row, the second through
                        // raw SQL on all rows, so either path alone is enough to persist it.
                        var clientInfo = context.ClientInfo.First();
                        clientInfo.Revision = revision;
                        context.Entry(clientInfo).State = EntityState.Modified;

                        Program.SaveChanges(context);
                    } catch {
                    }

                    try {
                        context.Database.ExecuteSqlCommand("UPDATE ClientInfo SET Revision = @p0", revision);
                    } catch {
                    }
                }
            } catch (Exception e) {
                // A corrupt archive is deleted so the next call finds no local file and downloads
                // it afresh instead of hashing the broken copy.
                if(e.GetCompleteExceptionMessage(false).Contains("Cannot read that as a ZipFile")) {
                    if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\Auto_" + Program.TenantId + ".zip")) {
                        try {
                            File.Delete(AppDomain.CurrentDomain.BaseDirectory + "\\Auto_" + Program.TenantId + ".zip");
                        } catch {
                        }
                    }
                }

                Program.LogInfo("Error extracting UserPrograms: " + e.GetCompleteExceptionMessage(true), false, true);
            }

            Program.LogInfo("New revision extracted: " + revision.ToString(), false, true);
        }
        /// <summary>
        /// Same check, download and extract sequence as UpdateBeltaroPOS, applied to the tenant's
        /// Shared archive. It differs in making a single attempt with one fallback, and in
        /// recording no revision.
        /// </summary>
        public static void UpdateShared() {
            if (Program.TenantId <= 0) return;

            var proxy = WebRequest.GetSystemWebProxy();
            proxy.Credentials = CredentialCache.DefaultNetworkCredentials;

            var fileUrl = string.Format(DownloadsUrl + "userprograms/Shared_{0}.zip?curVer={1}", Program.TenantId, DateTimeBrazil.Today.ToString("yyyyMMdd"));
            var fileName = AppDomain.CurrentDomain.BaseDirectory + "\\Shared_" + Program.TenantId + ".zip";
            bool download = true;

            try {
                if (File.Exists(fileName)) {
                    using var client = new System.Net.Http.HttpClient(new HttpClientHandler {
                        UseDefaultCredentials = true
                    });
                    client.DefaultRequestHeaders.Clear();
                    client.Timeout = new TimeSpan(0, 0, 15);
                    using var result = client.SendAsync(new HttpRequestMessage() {
                        Method = HttpMethod.Head,
                        RequestUri = new Uri(fileUrl)
                    }).Result;

                    var remoteMd5 = result.Content.Headers.ContentMD5;
                    var localMd5 = new byte[16];

                    using (var md5 = MD5.Create()) {
                        using (var stream = File.OpenRead(fileName)) {
                            localMd5 = md5.ComputeHash(stream);
                        }
                    }


                    // A non-200 HEAD status keeps the local archive. Exceptions in this check are
                    // swallowed and leave download true.
                    if (result.StatusCode != HttpStatusCode.OK) {
                        download = false;
                    } else if(result == null || result.Content == null || result.Content.Headers == null || result.Content.Headers.ContentMD5 == null) {
                        download = true;
                    } else {
                    download = string.IsNullOrWhiteSpace(Encoding.Default.GetString(result.Content.Headers.ContentMD5)) || !remoteMd5.SequenceEqual(localMd5);
                    }
                }
            } catch {
            }

            if (download) {
                try {
                    using (var client = new WebClient()) {
                        client.Proxy = proxy;
                        client.DownloadFile(new Uri(fileUrl), fileName);
                    }
                } catch (Exception ex) {
                    Program.LogInfo("Não foi possível efetuar o download da nova versão: " + ex.GetCompleteExceptionMessage(false), false, true);
                    // The fallback is the GetShared endpoint of the default service URL. If it
                    // also fails, every branch below returns, so extraction is skipped.
                    fileUrl = string.Format(ConfigSettings.GetUrlDefault("") + "GetShared?id={0}", Program.TenantId);
                    try {
                        using (var client = new WebClient()) {
                            client.Proxy = proxy;
                            client.DownloadFile(new Uri(fileUrl), fileName);
                        }
                    } catch (Exception ex2) {
                        Program.LogInfo("Não foi possível efetuar o download da nova versão: " + ex2.GetCompleteExceptionMessage(false), false, true);
                        var exceptionMessage = ex.GetCompleteExceptionMessage(false);
                        var exceptionMessage2 = ex2.GetCompleteExceptionMessage(false);

                        if (exceptionMessage.Contains("tempo limite da operação") || exceptionMessage2.Contains("tempo limite da operação")) {
                            return;
                        } else if (exceptionMessage.Contains("operation has timed out") || exceptionMessage2.Contains("operation has timed out")) {
                            return;
                        } else if (exceptionMessage.Contains("possível ler os dados da conexão de transporte") || exceptionMessage2.Contains("possível ler os dados da conexão de transporte")) {
                            return;
                        } else if (exceptionMessage.Contains("to connect to the remote server") || exceptionMessage2.Contains("to connect to the remote server")) {
                            return;
                        }

                        return;
                    }
                }
            }

            try {
                try {
                    // The existing Shared folder, relative to the working directory, is removed
                    // before extraction so stale files are not kept.
                    if (Directory.Exists("Shared")) {
                        Directory.Delete("Shared", true);
                    }
                } catch {
                }

                using (var zip = ZipFile.Read(AppDomain.CurrentDomain.BaseDirectory + "\\Shared_" + Program.TenantId + ".zip")) {
                    // Unlike UpdateBeltaroPOS, extraction targets the relative Shared folder
                    // rather than the base directory.
                    zip.ExtractAll("Shared", ExtractExistingFileAction.OverwriteSilently);
                }

                try {
                    // Read-only flags are cleared so the folder can be deleted on the next update.
                    foreach (var fileinfo in new DirectoryInfo("Shared").GetFiles("*", SearchOption.AllDirectories)) {
                        fileinfo.Attributes &= ~FileAttributes.ReadOnly;
                    }
                } catch {
                }
            } catch (Exception e) {
                Program.LogInfo("Error extracting Shared: " + e.GetCompleteExceptionMessage(true), false, true);
            }
        }
        /// <summary>
        /// Takes a dated copy of the local database before clearing offline data. The copy
        /// overwrites any backup made earlier the same day.
        /// </summary>
        public static void CleanOfflineData() {
            #region Backup
            try {
                var dbSourceFile = AppDomain.CurrentDomain.BaseDirectory + @"Galritec.db";
                var dbTargetFile = AppDomain.CurrentDomain.BaseDirectory + @"Galritec" + DateTimeBrazil.Now.ToString("yyyyMMdd") + ".db";
                File.Copy(dbSourceFile, dbTargetFile, true);
            } catch(Exception ex) {
                // A failed backup is only logged, and the cleanup below still runs.
                Program.LogInfo(string.Format("Falha ao realizar backup da base de dados. Falha: {0}", ex.GetExceptionMessages()), false, true);
            }
            #endregion


            using (var context = new GalritecDataModelContainer()) {
                // Runs the CleanOfflineData extension on the model's database connection. Unlike
                // the backup, its exceptions are not caught here.
                context.Database.CleanOfflineData();
            }
        }
    }
    /// <summary>
    /// Web API exception filter that logs the complete message of any exception raised by an
    /// action.
    /// </summary>
    public class ExceptionHandlingAttribute : ExceptionFilterAttribute {
        /// <summary>
        /// Raises the exception event.
        /// </summary>
        /// <param name="context">The context for the action.</param>
        public override void OnException(HttpActionExecutedContext context) {
            // Failures while logging are swallowed so the filter itself never throws during
            // exception handling.
            try {
                Program.LogInfo("Exceção na API: " + context.Exception.GetCompleteExceptionMessage(true), false, true);
            } catch {
            }
        }
    }
}
