/*
 * Opens a SqlConnection with retries and runs text or stored-procedure commands on it.
 * OpenConnection retries Open with growing waits. It then sets the session to READ UNCOMMITTED
 * through ExecuteNonQuery, so later commands on that connection read uncommitted rows unless they
 * change the level. Each kind of result has one core method. That method builds a command,
 * attaches the parameters, narrows Unicode string parameter types through CleanUpStringParameters
 * and runs the command. The shorter overloads pass in a 60-second timeout and CommandType.Text.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;

namespace Galritec
{
    public static class SqlHelper
    {
        public static void OpenConnection(this SqlConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            // Each pass checks the state. A connection still connecting gets one more second, an
            // open one ends the loop, and any other state calls Open. A successful Open is seen as
            // Open on the next pass, so a success on the last pass simply ends the loop.
            for (int i = 0; i < 50; i++)
            {
                try
                {
                    if (connection.State == ConnectionState.Connecting)
                    {
                        System.Threading.Thread.Sleep(1000);
                        continue;
                    }

                    else if (connection.State == ConnectionState.Open)
                    {
                        break;
                    }

                    else if (connection.State != ConnectionState.Connecting)
                    {
                        connection.Open();
                    }
                }
                catch (SqlException e)
                {
                    // Error numbers 53 and 18456 fail at once with a generic Exception carrying a
                    // fixed message, and the original SqlException is not kept. Any other
                    // SqlException is retried.
                    if (e.Number == 53)
                    {
                        throw new Exception("Erro de rede ou específico à instância ao estabelecer conexão com o banco SQL Server. O servidor não foi encontrado ou não estava acessível.");
                    }
                    else if (e.Number == 18456)
                    {
                        throw new Exception("Usuário inválido..");
                    }
                    else if (connection.State == ConnectionState.Open)
                    {
                        break;
                    }
                    else if (i < 49)
                    {
                        // The wait grows linearly: i = 0 waits 1 s and i = 3 waits 4 s. A failure
                        // at i = 49 rethrows the SqlException. Exceptions of other types are not
                        // caught here and leave at once.
                        System.Threading.Thread.Sleep(1000 + 1000 * i);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            // This is reached whenever the loop ends, with or without a break. SET TRANSACTION
            // ISOLATION LEVEL lasts for the whole session, not just this command.
            ExecuteNonQuery(connection, "SET TRANSACTION ISOLATION LEVEL READ UNCOMMITTED");
        }

        public static int ExecuteNonQuery(SqlConnection connection, string commandText, params SqlParameter[] parameters)
        {
            return ExecuteNonQuery(connection, 60, commandText, parameters);
        }

        public static int ExecuteNonQuery(SqlConnection connection, int timeout, string commandText, params SqlParameter[] parameters)
        {
            return ExecuteNonQuery(connection, timeout, commandText, CommandType.Text, parameters);
        }

        /// <summary>
        /// Count() is called on parameters, so it must not be null. An empty array, as with no
        /// params arguments, skips the attach step.
        /// </summary>
        public static int ExecuteNonQuery(SqlConnection connection, int timeout, string commandText, CommandType commandType, params SqlParameter[] parameters)
        {
            using (SqlCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = commandText;
                cmd.CommandTimeout = timeout;
                cmd.CommandType = commandType;
                if (parameters.Count() > 0)
                {
                    cmd.Parameters.AddRange(parameters);
                    // Narrowing runs after AddRange, so it covers every attached parameter,
                    // including strings whose type was inferred as NVarChar.
                    cmd.CleanUpStringParameters();
                }
                return cmd.ExecuteNonQuery();
            }
        }

        public static SqlDataReader ExecuteDataReader(SqlConnection connection, int timeout, string commandText, params SqlParameter[] parameters)
        {
            return ExecuteDataReader(connection, timeout, commandText, CommandType.Text, parameters);
        }

        /// <summary>
        /// The caller owns the returned reader and must dispose it. The connection must stay open
        /// while the caller reads the rows.
        /// </summary>
        public static SqlDataReader ExecuteDataReader(SqlConnection connection, int timeout, string commandText, CommandType commandType, params SqlParameter[] parameters)
        {
            using (SqlCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = commandText;
                cmd.CommandTimeout = timeout;
                cmd.CommandType = commandType;
                if (parameters.Count() > 0)
                {
                    cmd.Parameters.AddRange(parameters);
                    cmd.CleanUpStringParameters();
                }
                return cmd.ExecuteReader();
            }
        }

        public static object ExecuteScalar(SqlConnection connection, string commandText, params SqlParameter[] parameters)
        {
            return ExecuteScalar(connection, 60, commandText, parameters);
        }

        /// <summary>
        /// The (T) cast unboxes, so T must match the returned type exactly. For example, an int
        /// column read as long, or a null or DBNull result read as int, throws.
        /// </summary>
        public static T ExecuteScalar<T>(SqlConnection connection, string commandText, params SqlParameter[] parameters)
        {
            return (T)ExecuteScalar(connection, 60, commandText, parameters);
        }

        /// <summary>
        /// This overload takes no command type, so the text runs with the SqlCommand default,
        /// CommandType.Text. It returns the first column of the first row, null when no rows come
        /// back, and DBNull for a SQL NULL.
        /// </summary>
        public static object ExecuteScalar(SqlConnection connection, int timeout, string commandText, params SqlParameter[] parameters)
        {
            using (SqlCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = commandText;
                cmd.CommandTimeout = timeout;
                if (parameters.Count() > 0)
                {
                    cmd.Parameters.AddRange(parameters);
                    cmd.CleanUpStringParameters();
                }
                return cmd.ExecuteScalar();
            }
        }
    }

    public static class SqlCommandExtension
    {
        /// <summary>
        /// Changes NVarChar to VarChar and NChar to Char on each parameter, so those values go out
        /// as non-Unicode strings. All other types are left as they are. A null command or an empty
        /// collection does nothing.
        /// </summary>
        public static void CleanUpStringParameters(this SqlCommand command)
        {
            if (command == null ||
                command.Parameters == null ||
                command.Parameters.Count == 0)
            {
                return;
            }

            foreach (SqlParameter param in command.Parameters)
            {
                if (param.SqlDbType == SqlDbType.NVarChar)
                {
                    param.SqlDbType = SqlDbType.VarChar;
                }
                else if (param.SqlDbType == SqlDbType.NChar)
                {
                    param.SqlDbType = SqlDbType.Char;
                }
            }
        }
    }
}
