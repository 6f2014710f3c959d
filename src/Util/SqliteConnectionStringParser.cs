using System;
using System.Data.Common;

namespace Galritec.Util
{
    public static class SqliteConnectionStringParser
    {
        /// <summary>
        /// Returns the file of the "Data Source" of a SQLite connection string, or an empty text.
        /// </summary>
        public static string GetDataSource(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };

            if (!builder.TryGetValue("data source", out object dataSource)) return "";

            // |DataDirectory| is the folder of the program unless the domain names another one.
            return dataSource.ToString().Replace("|DataDirectory|", (AppDomain.CurrentDomain.GetData("DataDirectory") as string) ?? AppDomain.CurrentDomain.BaseDirectory);
        }
    }
}
