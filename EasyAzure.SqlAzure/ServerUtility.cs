/*
 * Runs T-SQL against a SQL Azure server through ADO.NET with the administrator credentials given
 * at construction. BuildConnectionString turns the server name and a database into an encrypted
 * connection string; PrepareConnection opens it and maps open failures into SqlAzureException
 * through HandlingSqlException. Each public operation opens its own connection, to master for
 * databases, logins and account changes or to a named database for tables and RunSQL, and closes
 * it in finally. Names and password literals are bracket-quoted and quote-doubled before they
 * enter CREATE and ALTER text.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace EasyAzure.SqlAzure
{
    public class ServerUtility
    {
        string _sqlazureServer = null;
        string _sqlazureAdminName = null;
        string _sqlazureAdminPwd = null;

        public ServerUtility(string Server, string AdminName, string AdminPassword)
        {
            _sqlazureServer = Server;
            _sqlazureAdminName = AdminName;
            _sqlazureAdminPwd = AdminPassword;
        }

        public string BuildConnectionString(string DatabaseName)
        {
            // The short server name becomes both host and login suffix. For Server abc1, AdminName
            // admin and database master: data source=abc1.database.windows.net; initial
            // catalog=master; user id=admin@abc1; password=...; Encrypt=true.
            return string.Format("data source={0}.database.windows.net; " +
                                            "initial catalog={1}; " +
                                            "user id={2}@{0}; " +
                                            "password={3}; " +
                                            "Encrypt=true", _sqlazureServer,
                                                            DatabaseName,
                                                            _sqlazureAdminName,
                                                            _sqlazureAdminPwd);
        }


        /// <summary>
        /// Only checks that the credentials open a connection to master; nothing is queried, and
        /// the finally closes the connection whether or not Open threw.
        /// </summary>
        public void VerifyLogin()
        {
            SqlConnection conn = new SqlConnection(BuildConnectionString("master"));
            try
            {
                conn.Open();
            }
            catch (SqlException sqle)
            {
                // HandlingSqlException only builds the mapped exception; this throw raises it.
                throw HandlingSqlException(sqle);
            }
            catch (Exception ex)
            {
                // Any other failure from Open gets code -1 and keeps only the message, not the
                // original exception.
                throw new SqlAzureException("-1", ex.Message);
            }
            finally
            {
                conn.Close();
            }
        }


        /// <summary>
        /// Returns an open connection that the caller owns and must close; open failures are mapped
        /// as in VerifyLogin.
        /// </summary>
        private SqlConnection PrepareConnection(string DatabaseName)
        {
            SqlConnection conn = new SqlConnection(BuildConnectionString(DatabaseName));
            try
            {
                conn.Open();
                return conn;
            }
            catch (SqlException sqle)
            {
                throw HandlingSqlException(sqle);
            }
            catch (Exception ex)
            {
                throw new SqlAzureException("-1", ex.Message);
            }
        }


        /// <summary>
        /// Only opening the connection has its errors mapped; a SqlException from the query itself
        /// reaches the caller unwrapped.
        /// </summary>
        public SqlAzureDatabase[] GetDatabases()
        {
            SqlConnection conn = PrepareConnection("master");
            try
            {
                SqlCommand cmd = new SqlCommand("SELECT name, create_date, compatibility_level, collation_name FROM sys.databases", conn);
                // CloseConnection makes closing the reader also close the connection; the later
                // Close in finally does nothing on an already closed SqlConnection.
                SqlDataReader reader = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                List<SqlAzureDatabase> rets = new List<SqlAzureDatabase>();
                while (reader.Read())
                {
                    // Values are read by position, so they must follow the SELECT order; ToString
                    // formats create_date in the current culture.
                    rets.Add(new SqlAzureDatabase()
                                        {
                                            DatabaseName = reader.GetValue(0).ToString(),
                                            CompatibilityLevel = reader.GetValue(2).ToString(),
                                            CreateDate = reader.GetValue(1).ToString(),
                                            CollationName = reader.GetValue(3).ToString()
                                        });
                }

                // An exception while reading skips this Close; the finally closes the connection.
                reader.Close();

                return rets.ToArray();
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// The query runs against the named database.
        /// </summary>
        public string[] GetTables(string DatabaseName)
        {

            // Connects to the given database, since sys.tables lists only the current database's
            // tables; only the first column of each row is kept.
            SqlConnection conn = PrepareConnection(DatabaseName);
            try
            {
                SqlCommand cmd = new SqlCommand("SELECT name modify_date FROM sys.tables", conn);
                SqlDataReader reader = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                List<string> rets = new List<string>();
                while (reader.Read())
                    rets.Add(reader.GetValue(0).ToString());
                reader.Close();

                return rets.ToArray();
            }
            finally
            {
                conn.Close();
            }
        }


        /// <summary>
        /// Reads master's sys.sql_logins; each result's Password is left null.
        /// </summary>
        public SqlAzureLogin[] GetLogins()
        {
            SqlConnection conn = PrepareConnection("master");
            try
            {
                SqlCommand cmd = new SqlCommand("SELECT name, default_language_name, create_date, modify_date  FROM sys.sql_logins", conn);
                SqlDataReader reader = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                List<SqlAzureLogin> rets = new List<SqlAzureLogin>();
                while (reader.Read())
                {
                    rets.Add(new SqlAzureLogin()
                    {
                        LoginName = reader.GetValue(0).ToString(),
                        Language = reader.GetValue(1).ToString(),
                        CreateDate = reader.GetValue(2).ToString(),
                        ModifyDate = reader.GetValue(3).ToString()
                    });
                }
                reader.Close();

                return rets.ToArray();
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// A SqlException numbered 40632 comes back as
        /// SqlAzurePasswordNotEnoughComplexityException.
        /// </summary>
        public void ChangeLoginPassword(string LoginName, string Password)
        {
            SqlConnection conn = PrepareConnection("master");
            try
            {
                // For login o]k and password it's the text becomes ALTER LOGIN [o]]k] WITH
                // PASSWORD = 'it''s'.
                SqlCommand cmd = new SqlCommand(string.Format("ALTER LOGIN {0} WITH PASSWORD = '{1}'", QuoteName(LoginName), EscapeLiteral(Password)), conn);
                
                cmd.ExecuteNonQuery();
            }
            catch (SqlException sqle)
            {
                throw HandlingSqlException(sqle);
            }
            catch (Exception ex)
            {
                throw new SqlAzureException("-1", ex.Message);
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Size is the maximum in GB and must be 1, 5, 10, 20, 30, 40 or 50.
        /// </summary>
        public void CreateDatabase(string DatabaseName, int Size)
        {
            // The connection opens before Size is checked, so a connection failure is reported
            // even when the size is also invalid.
            SqlConnection conn = PrepareConnection("master");
            if (Size != 1 &&
                Size != 5 &&
                Size != 10 &&
                Size != 20 &&
                Size != 30 &&
                Size != 40 &&
                Size != 50)
            {
                // This throw is outside the try, so the finally does not run for it; the
                // connection must be closed here.
                conn.Close();
                throw new SqlAzureException("-1", "Database size is not supported."); 
            }
            try
            {
                // Size 10 and name sales give CREATE DATABASE [sales] (MAXSIZE = 10 GB).
                SqlCommand cmd = new SqlCommand(string.Format("CREATE DATABASE {0} (MAXSIZE = {1} GB)", QuoteName(DatabaseName), Size), conn);

                cmd.ExecuteNonQuery();
            }
            catch (SqlException sqle)
            {
                throw HandlingSqlException(sqle);
            }
            catch (Exception ex)
            {
                throw new SqlAzureException("-1", ex.Message);
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Same quoting and error mapping as ChangeLoginPassword, with CREATE in place of ALTER;
        /// only the login in master is made, no database user.
        /// </summary>
        public void CreateLogin(string LoginName, string Password)
        {
            SqlConnection conn = PrepareConnection("master");
            try
            {
                SqlCommand cmd = new SqlCommand(string.Format("CREATE LOGIN {0} WITH PASSWORD = '{1}'", QuoteName(LoginName), EscapeLiteral(Password)), conn);

                cmd.ExecuteNonQuery();
            }
            catch (SqlException sqle)
            {
                throw HandlingSqlException(sqle);
            }
            catch (Exception ex)
            {
                throw new SqlAzureException("-1", ex.Message);
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// The result type is chosen by the first word after any leading whitespace and comments:
        /// SELECT or WITH (any case) is filled into a DataTable, anything else runs as a non-query.
        /// </summary>
        public ISqlAzureRunSQLResult RunSQL(string DatabaseName, string SqlStatement)
        {
            // The finally closes this connection on every path, including after a result is
            // returned.
            SqlConnection conn = PrepareConnection(DatabaseName);
            try
            {
               

                SqlCommand cmd = new SqlCommand(SqlStatement, conn);
                if (Regex.IsMatch(SqlStatement, @"^(\s|--[^\n]*|/\*.*?\*/)*(SELECT|WITH)", RegexOptions.IgnoreCase | RegexOptions.Singleline))
                {
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    System.Data.DataTable dt = new System.Data.DataTable();
                    adapter.Fill(dt);
                    adapter = null;
                    return new SqlAzureQueryResult(dt);
                }
                else
                {
                    // ExecuteNonQuery returns -1 for statements that change no rows by count, such
                    // as DDL.
                    int rowsAffected = cmd.ExecuteNonQuery();
                    return new SqlAzureCommandResult(rowsAffected);
                }
            }
            catch (SqlException sqle)
            {
                throw HandlingSqlException(sqle);
            }
            catch (Exception ex)
            {
                throw new SqlAzureException("-1", ex.Message);
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Brackets the name and doubles each ], so it stays one identifier; null gives [].
        /// Example: sales] x becomes [sales]] x].
        /// </summary>
        private static string QuoteName(string Name)
        {
            return "[" + (Name ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Doubles single quotes for use inside '...'; null gives an empty literal.
        /// </summary>
        private static string EscapeLiteral(string Value)
        {
            return (Value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Builds, but does not throw, the mapped exception: numbers 40615 and 40632 map to the two
        /// subclasses, whose Code is that number as text; any other number gives a plain
        /// SqlAzureException with the number and message.
        /// </summary>
        private SqlAzureException HandlingSqlException(SqlException exception)
        {
            //Firewall Exception
            if (exception.Number == 40615)
                return new SqlAzureFirewallException();
            else if (exception.Number == 40632)
                return new SqlAzurePasswordNotEnoughComplexityException();
            else
                return new SqlAzureException(exception.Number.ToString(), exception.Message);
        }
    }
}
