/*
 * Runs a SELECT and writes its result set to a text file as comma-separated lines, returning the
 * number of data rows written. A header of unquoted column names comes first. Each row is then
 * formatted field by field using the reader's schema table, and every field is quoted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Galritec
{
    public static class SqlTableDumper
    {
        public static int DumpTableToFile(SqlConnection connection, string selectStatement, string fileName)
        {
            int rowCount = 0;

            using (var command = new SqlCommand(selectStatement, connection))
            {
                // 43200 seconds, that is twelve hours, so long exports are not cut off.
                command.CommandTimeout = 43200;
                using (var reader = command.ExecuteReader())
                {
                    // The reader opens before the file, so a query that fails leaves any existing
                    // file untouched. Otherwise CreateText overwrites that file.
                    using (var streamWriter = File.CreateText(fileName))
                    {
                        var columnNames = GetColumnNames(reader).ToArray();

                        var numFields = columnNames.Length;

                        streamWriter.WriteLine(string.Join(",", columnNames));

                        // Row i of the schema table describes column ordinal i, so its DataType
                        // picks the format used for field i.
                        var schemaTable = reader.GetSchemaTable();
                        while (reader.Read())
                        {
                            var line = Enumerable.Range(0, numFields)
                                .Select(i =>
                                {
                                    // SQL NULL becomes an empty string. DateTime uses yyyy-MM-dd
                                    // HH:mm:ss. Decimal uses en-US, so 1234.5m gives 1234.5. A
                                    // bool gives 0 or 1. Any other type uses ToString under the
                                    // current culture.
                                    if (reader.GetValue(i) != DBNull.Value)
                                    {
                                    if(schemaTable.Rows[i]["DataType"].ToString() == "System.DateTime" )
                                        {
                                            return ((DateTime)reader.GetValue(i)).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                                         }
                                      else
                                         {
                                         if(schemaTable.Rows[i]["DataType"].ToString() == "System.Decimal" )
                                              return ((Decimal)reader.GetValue(i)).ToString(new CultureInfo("en-US"));
                                          else if(schemaTable.Rows[i]["DataType"].ToString() == "System.Boolean" )
                                           {
                                             if(!(bool)reader.GetValue(i))
                                               return "0";
                                             else
                                               return "1";
                                           }
                                          else
                                              return reader.GetValue(i).ToString();
                                         }

                                    }
                                    else
                                    { 
                                        return "";
                                    }
                                })
                                .Select(fld => '"' + fld.Replace("\r", "\\r").Replace("\n", "\\n").Replace("\"", "\"\"").TrimEnd() + '"')
                                .ToArray();

                            // Before the join, CR and LF in each field became the literal text \r
                            // and \n, quotes were doubled, trailing whitespace was trimmed and the
                            // result was wrapped in quotes. For example, ab "c" with two trailing
                            // spaces becomes "ab ""c""", and an empty field becomes "".
                            streamWriter.WriteLine(string.Join(",", line));
                            rowCount ++;
                        }
                    }
                }
            }

            // Only data rows are counted, not the header, so an empty result returns 0 and the
            // file holds just the header.
            return rowCount;
        }

        /// <summary>
        /// Yields each schema row's ColumnName in ordinal order. Duplicate or blank names from the
        /// query are written as they are.
        /// </summary>
        private static IEnumerable<string> GetColumnNames(IDataReader reader)
        {
            foreach (DataRow row in reader.GetSchemaTable().Rows)
            {
                yield return row["ColumnName"].ToString();
            }
        }
    }
}
