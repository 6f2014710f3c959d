/*
 * Builds a password-protected zip of CSV exports for one integration type under the application's
 * sync folder. The constructor picks the folder from the type byte, creates the folder and empties
 * it, so each instance starts with nothing in it. CreateFile then writes one CSV per entity type
 * into that folder. CompressAndDeleteJunkFiles packs every file in the folder into ZipPath and
 * removes the CSVs, leaving only the zip for the uploader.
 */
using Galritec.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Linq;
using Ionic.Zip;
using Ionic.Zlib;
using System.Data.SQLite;
using System.Globalization;
using System.Reflection;

namespace Galritec.Client.Framework
{
    public class IntegrationFileGenerator
    {
        private string folderName;
        private string basePath;

        public string ZipPath { get; private set; }

        public IntegrationFileGenerator(Byte fileType)
        {
            // An unmapped type gives an empty folder name, so basePath becomes the sync folder
            // itself and ZipPath becomes sync\.zip. The Empty call below then clears everything in
            // sync, including the folders of other types.
            folderName = this.GetFolderName(fileType);
            basePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sync", folderName);
            this.ZipPath = Path.Combine(basePath, string.Format("{0}{1}", folderName, ".zip"));
            if (!Directory.Exists(basePath))
            {
                Directory.CreateDirectory(basePath);
            }
            Empty(new DirectoryInfo(basePath));
        }

        /// <summary>
        /// True as soon as the folder holds any file, CSV or zip, so it stays true after
        /// compression because the zip remains.
        /// </summary>
        public Boolean Success { get { return new DirectoryInfo(basePath).EnumerateFiles().Any(); } }

        public void CreateFile<T>(List<T> items)
        {
            // The file name comes from the type's DomainNameAttribute, e.g. a Name of Customer
            // writes Customer.csv. File.CreateText overwrites an existing file of that name.
            var domainName = typeof(T).GetAttributeValue((DomainNameAttribute attribute) => attribute.Name);

            using (StreamWriter writer = File.CreateText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sync", this.folderName, string.Format("{0}{1}", domainName, ".csv"))))
            {
                // The header and every row use this one array, so the columns line up. Reflection
                // does not promise a property order, so only the header tells which column is
                // which.
                string[] columnNames = typeof(T).GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).Select(it => it.Name).ToArray();
                int fieldCount = columnNames.Length;

                //Escreve header
                writer.WriteLine(String.Join(",", columnNames));

                //Escreve linhas
                foreach (var item in items)
                {
                    // DBNull and null become empty. A DateTime is raised to at least
                    // DateTimeBrazil.AllStart and formatted as yyyy-MM-dd HH:mm:ss. A decimal uses
                    // en-US, so 1234.5m gives 1234.5 on any machine. A bool gives 1 or 0, and
                    // anything else uses ToString in the current culture. Then CR and LF become
                    // the literal texts \r and \n, quotes are doubled, trailing whitespace is
                    // trimmed and the field is quoted. For example, a"b becomes "a""b", and each
                    // record stays on one line.
                    string[] fields =
                    Enumerable.Range(0, fieldCount).Select(
                    i => (item.GetPropertyValue(columnNames[i]) == DBNull.Value ? "" :
                        item.GetPropertyValue(columnNames[i]) == null ? string.Empty :
                        item.GetPropertyValue(columnNames[i]).GetType().ToString() == "System.DateTime" ? (DateTimeBrazil.AllStart >= (DateTime)item.GetPropertyValue(columnNames[i]) ? DateTimeBrazil.AllStart : (DateTime)item.GetPropertyValue(columnNames[i])).ToString("yyyy-MM-dd HH:mm:ss") :
                        item.GetPropertyValue(columnNames[i]).GetType().ToString() == "System.Decimal" ? ((decimal)item.GetPropertyValue(columnNames[i])).ToString(new CultureInfo("en-US")) :
                        item.GetPropertyValue(columnNames[i]).GetType().ToString() == "System.Boolean" ? (Boolean)item.GetPropertyValue(columnNames[i]) ? "1" : "0" :
                        item.GetPropertyValue(columnNames[i]).ToString()).ToString())
                    .Select(fld => "\"" + fld.Replace("\r", "\\r")
                    .Replace("\n", "\\n")
                    .Replace("\"", "\"\"")
                    .TrimEnd() + "\"").ToArray();
                    writer.WriteLine(String.Join(",", fields));
                }
            }
        }

        public Boolean CompressAndDeleteJunkFiles()
        {
            // The CSVs are deleted only after a successful zip, so a failed compression leaves
            // them on disk.
            var success = this.CompressFiles();

            if (!success) return success;

            foreach (var file in Directory.GetFiles(basePath, "*.csv"))
            {
                File.Delete(file);
            }
            return success;
        }

        private Boolean CompressFiles()
        {
            var attempts = 4;
            var success = false;
            // i takes the values 1, 2 and 3, giving three back-to-back tries with no wait between
            // them. The catch swallows each failure, and only the false return reports it.
            for (int i = 1; i < attempts; i++)
            {
                try
                {
                    using (ZipFile zip = new ZipFile())
                    {
                        zip.CompressionLevel = CompressionLevel.BestCompression;
                        zip.UseZip64WhenSaving = Zip64Option.AsNecessary;
                        zip.Password = "<ZIP_PASSWORD>";
                        // Every file in the folder goes to the archive root with no directory path
                        // kept. Zip64 is used only when the size needs it.
                        zip.AddFiles(Directory.GetFiles(basePath), false, "");
                        zip.Save(ZipPath);
                        success = true;
                    }
                }
                catch { }

                if (success) break;
            }

            return success;
        }

        /// <summary>
        /// Any other value, e.g. 5, returns an empty string.
        /// </summary>
        private string GetFolderName(Byte type)
        {
            switch (type)
            {
                case 1:
                    return "Customer";
                case 2:
                    return "Product";
                case 3:
                    return "Sale";
                case 4:
                    return "ProductInventory";
                case 13:
                    return "CampaignGrouping";

                default:
                    return "";
            }
        }

        /// <summary>
        /// Deletes the files first and then each subdirectory recursively. A locked file makes the
        /// delete throw out of the constructor.
        /// </summary>
        private void Empty(DirectoryInfo directory)
        {
            foreach (FileInfo file in directory.GetFiles()) file.Delete();
            foreach (DirectoryInfo subDirectory in directory.GetDirectories()) subDirectory.Delete(true);
        }
    }
}
