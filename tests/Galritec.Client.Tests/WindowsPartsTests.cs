using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using Galritec.Client.Framework;
using Galritec.Model;
using Xunit;

namespace Galritec.Client.Tests
{
    /// <summary>
    /// The jobs that lean on Windows or the POS: the registry store, the POS stock export, the POS customisation deploy and
    /// the self-update, as far as this machine lets them run.
    /// </summary>
    public class WindowsPartsTests
    {
        /// <summary>
        /// The string literals a method of Program uses (ldstr in its IL), read from the compiled program.
        /// </summary>
        private static List<string> Literals(string method)
        {
            // Only non-public static methods of Program are found, so a public or misspelt name
            // gives null and the next line throws NullReferenceException.
            var info = typeof(Program).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static);
            var il = info.GetMethodBody().GetILAsByteArray();
            var literals = new List<string>();

            // The bound i + 4 < il.Length keeps the four operand bytes inside the array.
            for (var i = 0; i + 4 < il.Length; i++)
            {
                // 0x72 is the ldstr opcode, followed by a little-endian 4-byte token whose top
                // byte, 0x70, tags the user-string table. For example, the bytes 72 2A 00 00 70
                // yield the token 0x7000002A.
                if (il[i] != 0x72 || il[i + 4] != 0x70) continue;
                // The scan is bytewise, so operand bytes of other instructions can match by
                // chance. ResolveString then throws ArgumentException, and such a hit is dropped.
                // Repeated literals stay in the list.
                try { literals.Add(info.Module.ResolveString(BitConverter.ToInt32(il, i + 1))); } catch (ArgumentException) { }
            }

            return literals;
        }

        private static string Resource(string name)
        {
            using (var stream = typeof(Program).Assembly.GetManifestResourceStream(name))
            {
                // A missing resource fails here with its name, rather than as a null stream inside
                // StreamReader.
                Assert.True(stream != null, name + " is not embedded");
                using (var reader = new StreamReader(stream)) return reader.ReadToEnd();
            }
        }

        [Fact]
        public void SelfUpdateDownloadsTheSetupWhoseMd5Differs()
        {
            TestHost.StartCloud();
            TestHost.StartProgram();
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            var setup = folder + "\\setup.exe";
            byte[] served;
            // These are the exact bytes an update would download, and they are compared with the
            // local setup below.
            using (var client = new WebClient()) served = client.DownloadData(System.Configuration.ConfigurationManager.AppSettings["DownloadsUrl"] + "client/setup.exe");

            // Deleting the marker lets its reappearance signal that the ping-driven update
            // finished. The three-byte "old" setup guarantees a differing MD5.
            File.Delete(folder + "\\UpdateVersion.txt");
            File.WriteAllText(setup, "old");
            TestHost.CloudAdmin("settings", new { clientId = Program.ClientInfo.ClientId, UpdateRequired = true });
            var ping = TestHost.StartThread("PingThread", () => { });
            // The result is ignored. If time runs out, the byte comparison below reports the
            // failure.
            TestHost.WaitFor(() => File.Exists(folder + "\\UpdateVersion.txt"), 20);
            // Aborting stops the background loop so it cannot act during later tests.
            ping.Abort();
            Assert.Equal(served, File.ReadAllBytes(setup));
            Assert.True(File.Exists(folder + "\\Update.bat"));

            // Asked again for the same version within 4 hours, it does nothing.
            File.WriteAllText(setup, "old");
            ClientUpdate.Update("Client", Program.ClientInfo.ClientVersion);
            Assert.Equal("old", File.ReadAllText(setup));

            // Later, a setup whose MD5 equals the served Content-MD5 is not downloaded again.
            File.Delete(folder + "\\UpdateVersion.txt");
            File.WriteAllBytes(setup, served);
            // A fixed old timestamp shows whether the file was rewritten, since a new download
            // would carry the current time.
            File.SetLastWriteTime(setup, new DateTime(2001, 1, 1));
            ClientUpdate.Update("Client", Program.ClientInfo.ClientVersion);
            Assert.Equal(new DateTime(2001, 1, 1), File.GetLastWriteTime(setup));
        }

        [Fact]
        public void PosCustomisationGoesFromTheServedZipIntoThePosFolder()
        {
            TestHost.StartCloud();
            TestHost.StartProgram();
            Program.TenantId = 1;
            // The UserPrograms paths below are relative, so the working directory must be the
            // program folder.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // A unique temp folder keeps runs apart. The trailing separator is needed because the
            // test builds paths by concatenation.
            var pos = Path.Combine(Path.GetTempPath(), "galritec-tests", Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(pos + "UserPrograms");
            Program.ClientInfo.Path = pos;

            TestHost.CloudAdmin("settings", new { clientId = Program.ClientInfo.ClientId, UpdateRevision = true, TenantRevision = 7 });
            var ping = TestHost.StartThread("PingThread", () => { });
            // A fresh context is used on each check so the saved row is read rather than a cached
            // entity.
            TestHost.WaitFor(() => { using (var db = new GalritecDataModelContainer()) return db.ClientInfo.First().Revision == 7; }, 20);
            ping.Abort();
            Assert.True(File.Exists(Path.Combine("UserPrograms", "Forms", "Galritec.txt")));

            var update = TestHost.StartThread("UpdatePosThread", () => { });
            // The folder's disappearance from the working directory marks that UpdatePosThread has
            // moved it into the POS folder.
            TestHost.WaitFor(() => !Directory.Exists("UserPrograms"), 20);
            update.Abort();

            Assert.StartsWith("* Customizacao da loja, tenant 1", File.ReadAllText(pos + "UserPrograms/Galritec.prg"));
            Assert.True(File.Exists(pos + "UserPrograms/Forms/Galritec.txt"));
            Assert.Equal(7, Program.ClientInfo.Revision);
        }

        [Fact]
        public void RegistryKeepsValuesPlainAndEncrypted()
        {
            // Mono keeps LocalMachine in the folder MONO_REGISTRY_PATH names, read at the first use of the registry.
            if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "galritec-tests", Guid.NewGuid().ToString("N")));

            var machine = WinRegister.WinRegLocationEnum.LocalMachine;
            var secret = "Senha de acesso à loja 0001, com texto maior que um bloco";

            WinRegister.Write(machine, "Tests", "Plain", "valor", "Galritec");
            WinRegister.Write(machine, "Tests", "Secret", secret, "Galritec", true);

            Assert.Equal("valor", WinRegister.Read(machine, "Tests", "Plain", "Galritec"));
            // Read without the decrypt flag returns the stored form, which proves the secret was
            // not written as plain text.
            Assert.NotEqual(secret, WinRegister.Read(machine, "Tests", "Secret", "Galritec"));
            Assert.Equal(secret, WinRegister.Read(machine, "Tests", "Secret", "Galritec", true));

            WinRegister.DeleteKey(machine, "Tests", "Galritec");
            // After DeleteKey, a missing value reads as an empty string rather than throwing.
            Assert.Equal("", WinRegister.Read(machine, "Tests", "Plain", "Galritec"));
        }

        [Fact]
        public void InventoryExportReadsWhatTheScriptsCreate()
        {
            // No SQL Server runs here: the export's SQL text is checked against the scripts the thread installs.
            var literals = Literals("UploadInventoryThread");
            // Distinct removes repeated loads of a script and keeps first-appearance order, so
            // scripts[0] is the table and scripts[1] the procedure, as the next assertion
            // requires.
            var scripts = literals.Where(s => s.EndsWith(".sql")).Distinct().ToList();
            Assert.Equal(new[] { "Galritec.Client.Scripts.GalritecInventoryControl.sql", "Galritec.Client.Scripts.GalritecInventoryUpdate.sql" }, scripts);

            var table = Resource(scripts[0]);
            var procedure = Resource(scripts[1]);
            Assert.StartsWith("CREATE TABLE dbo.GalritecInventoryControl (", table);
            Assert.StartsWith("CREATE PROCEDURE dbo.GalritecInventoryUpdate", procedure);

            // The query that goes to the CSV reads these columns of the table; the thread passes these parameters.
            var query = literals.Single(s => s.StartsWith("SELECT A.StoreCode"));
            // Each A.column must start a line of the CREATE TABLE followed by a type word. For
            // example, A.StoreCode needs a line like "StoreCode type".
            foreach (Match column in Regex.Matches(query, @"\bA\.(\w+)"))
                Assert.Matches(@"\n\s+" + column.Groups[1].Value + @"\s+\w+", table);
            // Each @ literal must likewise appear as a declared parameter line of the procedure.
            foreach (var parameter in literals.Where(s => s.StartsWith("@")))
                Assert.Matches(@"\n\s+" + parameter + @"\s+\w+", procedure);

            // GetSettings' ResetInventory empties the same table.
            Assert.Contains("TRUNCATE TABLE dbo.GalritecInventoryControl", Literals("GetSettingsThread"));
        }
    }
}
