// Stand-in for CalviLor.Client.SqliteConnection, the SQLite connection of the CalviLor provider
// (CalviLor.dll) the code was written against. It hands every call on to Mono.Data.Sqlite and
// takes the code's connection strings "Version=3,busy_timeout=1000,uri=file:<dir>\X.dtb" as they are.
using System;
using System.Data;
using System.IO;

namespace CalviLor.Client
{
    public class SqliteConnection : IDisposable
    {
        private readonly Mono.Data.Sqlite.SqliteConnection connection = new Mono.Data.Sqlite.SqliteConnection();
        private string connectionString = string.Empty;

        public SqliteConnection()
        {
        }

        public SqliteConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        /// <summary>
        /// Comma-separated keys: Version, busy_timeout (milliseconds) and uri=file:path, which
        /// runs to the end of the string. Backslashes in the path become the system separator.
        /// </summary>
        public string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value ?? string.Empty;
                var builder = new Mono.Data.Sqlite.SqliteConnectionStringBuilder();
                string rest = connectionString;
                while (rest.Length > 0)
                {
                    int comma = rest.IndexOf(',');
                    string part = rest.Trim();
                    if (part.StartsWith("uri=", StringComparison.OrdinalIgnoreCase))
                        comma = -1;
                    else if (comma >= 0)
                        part = rest.Substring(0, comma).Trim();
                    rest = comma >= 0 ? rest.Substring(comma + 1) : string.Empty;

                    int equal = part.IndexOf('=');
                    if (equal < 0)
                        continue;
                    string key = part.Substring(0, equal).Trim().ToLowerInvariant();
                    string val = part.Substring(equal + 1).Trim();
                    if (key == "version")
                    {
                        builder.Version = Convert.ToInt32(val);
                    }
                    else if (key == "busy_timeout")
                    {
                        // Mono.Data.Sqlite retries a busy database for its command timeout, in seconds.
                        builder.DefaultTimeout = Math.Max(1, (Convert.ToInt32(val) + 999) / 1000);
                    }
                    else if (key == "uri")
                    {
                        if (val.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                            val = val.Substring(7);
                        else if (val.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                            val = val.Substring(5);
                        builder.DataSource = val.Replace('\\', Path.DirectorySeparatorChar);
                    }
                }
                connection.ConnectionString = builder.ToString();
            }
        }

        public ConnectionState State
        {
            get { return connection.State; }
        }

        public void Open()
        {
            connection.Open();
        }

        public void Close()
        {
            connection.Close();
        }

        public IDbCommand CreateCommand()
        {
            return connection.CreateCommand();
        }

        public IDbTransaction BeginTransaction()
        {
            return connection.BeginTransaction();
        }

        public void Dispose()
        {
            connection.Dispose();
        }
    }
}
