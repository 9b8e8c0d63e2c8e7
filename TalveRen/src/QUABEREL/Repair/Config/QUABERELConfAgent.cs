/*
 * Stores the agent's connection settings in QUABERELServer.dtb: an Agent row holding server,
 * registration flag, agent id, name and PUK code, and a TemporaryUrl row holding a URL with the
 * time it was stored. GetServer loads the Agent row into the public properties. Callers change
 * those properties, then call SetServer to write them all or one of the narrower SetServer methods
 * to write a single column. Most writes count the rows first, then update when any exist or insert
 * a row with defaults for the other columns. CreateTemporaryTableForUrl stores AgentServer as the
 * temporary URL, GetOldUrlName and GetOldUrlDate read it back, and DeleteTemporaryUrl clears it.
 */
#region

#region
using Quaberel.DataCollectionIntelligence.Functions;
using CalviLor.Client;
using System;
using System.Data;
using System.IO;
using System.Reflection;
#endregion
#endregion

namespace QUABEREL.Repair.Config;

/// <summary>
/// Reads and writes the single agent row and the TemporaryUrl row in QUABERELServer.dtb next to the
/// given or executing assembly. Every call opens and closes its own connection, and every failure
/// is caught and logged rather than thrown.
/// </summary>
public class QUABERELConfAgent
{
    /// <summary>
    /// Folder of the running assembly with any trailing backslash removed, so appending
    /// \QUABERELServer.dtb or \QUABERELAgent.dll gives a single separator; the second constructor
    /// replaces it with its path argument.
    /// </summary>
    private string sAbsolutePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
    private string sLogFileName = string.Empty;
    private string sConnexion = string.Empty;
    /// <summary>
    /// Must be non-null: every method except GetBelveRixName writes to it as its first step, before
    /// any try block.
    /// </summary>
    private AppTrace appTrace = null;
    /// <summary>
    /// Holds the name computed by GetBelveRixName; an empty value means it has not been computed
    /// yet.
    /// </summary>
    private string belveRixName = string.Empty;

    /// <summary>
    /// The five properties mirror the Agent columns Server, IsRegistered, AgentId, AgentName and
    /// PUKCode; they start as empty strings and false, GetServer fills them, and the SetServer
    /// methods write them back.
    /// </summary>
    public string AgentServer { get; set; }

    public bool AgentIsRegistered { get; set; }

    public string AgentId { get; set; }

    public string AgentName { get; set; }
    public string AgentPukCode { get; set; }

    /// <summary>
    /// Points at QUABERELServer.dtb in the running assembly's folder.
    /// </summary>
    public QUABERELConfAgent(AppTrace _appTrace)
    {
        appTrace = _appTrace;
        AgentServer = string.Empty;
        AgentIsRegistered = false;
        AgentId = string.Empty;
        AgentName = string.Empty;
        AgentPukCode = string.Empty;
        // Shared by every query method; CreateTemporaryTableForUrl builds the same string again
        // from sAbsolutePath.
        sConnexion = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + @"\QUABERELServer.dtb";
    }

    /// <summary>
    /// Uses the given folder both for the database file and for the QUABERELAgent.dll lookup in
    /// GetBelveRixName.
    /// </summary>
    public QUABERELConfAgent(AppTrace _appTrace, string path)
    {
        // The path is used as given with no trailing-backslash trim, so a path ending in '\'
        // yields a doubled separator before QUABERELServer.dtb.
        sAbsolutePath = path;
        appTrace = _appTrace;
        AgentServer = string.Empty;
        AgentIsRegistered = false;
        AgentId = string.Empty;
        AgentName = string.Empty;
        AgentPukCode = string.Empty;
        sConnexion = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + @"\QUABERELServer.dtb";
    }

    /// <summary>
    /// Returns the CreatedOn time of the first TemporaryUrl row, or the sentinel set on the next
    /// line when the table is empty or missing, when the stored text does not parse, or when any
    /// database call fails.
    /// </summary>
    public DateTime GetOldUrlDate()
    {
        var oldDate = new DateTime(1900, 1, 1, 0, 0, 0);
        appTrace.Write(TypeTrace.Data, "GetOldUrlDate");
        var conn = new SqliteConnection();
        conn.ConnectionString = sConnexion;
        var strQuery = string.Empty;
        try
        {
            conn.Open();
            strQuery = "select CreatedOn from TemporaryUrl";
            var cmd = conn.CreateCommand();
            cmd.CommandText = strQuery;
            var reader = cmd.ExecuteReader();
            if (reader.Read())
            {
                // CreatedOn is stored as text by CreateTemporaryTableForUrl, in the sortable "s"
                // format yyyy-MM-ddTHH:mm:ss, local time with no offset.
                var date = reader.GetString(reader.GetOrdinal("CreatedOn"));
                try
                {
                    // Convert.ToDateTime parses with the current culture; text it cannot read
                    // gives the sentinel, and the rest of the call continues normally.
                    oldDate = Convert.ToDateTime(date);
                }
                catch
                {
                    oldDate = new DateTime(1900, 1, 1, 0, 0, 0);
                }
            }

            reader.Close();
            reader.Dispose();
            cmd.Dispose();
        }
        catch (Exception ex)
        {
            var message = ex.Message;
            oldDate = new DateTime(1900, 1, 1, 0, 0, 0);
        }
        finally
        {
            // Open can throw before the connection changes state, so Close is called only when the
            // connection actually opened.
            if (conn.State == ConnectionState.Open)
                conn.Close();
        }

        return oldDate;
    }

    /// <summary>
    /// Returns the Url of the first TemporaryUrl row. It returns an empty string when there is no
    /// row or the query fails, for example because the table has not been created yet.
    /// </summary>
    public string GetOldUrlName()
    {
        var urlName = string.Empty;
        appTrace.Write(TypeTrace.Data, "GetOldUrlName");
        var conn = new SqliteConnection();
        conn.ConnectionString = sConnexion;
        var strQuery = string.Empty;
        try
        {
            conn.Open();
            strQuery = "select Url from TemporaryUrl";
            var cmd = conn.CreateCommand();
            cmd.CommandText = strQuery;
            var reader = cmd.ExecuteReader();
            if (reader.Read()) urlName = reader.GetString(reader.GetOrdinal("Url"));

            reader.Close();
            reader.Dispose();
            cmd.Dispose();
        }
        catch (Exception ex)
        {
            var message = ex.Message;
            urlName = string.Empty;
        }
        finally
        {
            if (conn.State == ConnectionState.Open)
                conn.Close();
        }

        return urlName;
    }

    /// <summary>
    /// Loads the first Agent row into the five properties. With no row, the properties keep
    /// whatever they held before; on any error, all five are reset to empty strings and false.
    /// </summary>
    public void GetServer()
    {
        appTrace.Write(TypeTrace.Data, "GetServer");
        var conn = new SqliteConnection();
        conn.ConnectionString = sConnexion;
        var strQuery = string.Empty;
        try
        {
            conn.Open();
            strQuery = "select * from Agent";
            var cmd = conn.CreateCommand();
            cmd.CommandText = strQuery;
            var reader = cmd.ExecuteReader();
            if (reader.Read())
            {
                AgentServer = reader.GetString(reader.GetOrdinal("Server"));
                // The setters write IsRegistered as 1 or 0, and it is read back here as a boolean.
                AgentIsRegistered = reader.GetBoolean(reader.GetOrdinal("IsRegistered"));
                AgentId = reader.GetString(reader.GetOrdinal("AgentId"));
                AgentName = reader.GetString(reader.GetOrdinal("AgentName"));
                AgentPukCode = reader.GetString(reader.GetOrdinal("PUKCode"));
            }

            reader.Close();
            reader.Dispose();
            cmd.Dispose();
            // The PUK code is replaced by asterisks in the trace; the other four values are logged
            // as read.
            appTrace.Write(TypeTrace.Data,
                $@"GetServer {AgentServer} {AgentIsRegistered} {AgentId} {AgentName} ****************");
        }
        catch (Exception ex)
        {
            appTrace.Write(TypeTrace.Error, "GetServer error: " + ex.Message);
            AgentServer = string.Empty;
            AgentIsRegistered = false;
            AgentId = string.Empty;
            AgentName = string.Empty;
            AgentPukCode = string.Empty;
        }
        finally
        {
            if (conn.State == ConnectionState.Open)
                conn.Close();
        }
    }

    /// <summary>
    /// Formats the first Agent row as an "Agent" line followed by one tab-indented "Name: value"
    /// line per column, with booleans shown as True or False. Returns an empty string when there is
    /// no row, and also on any error, so partly built text is never returned.
    /// </summary>
    public string GetConfigurationAsText()
    {
        appTrace.Write(TypeTrace.Data, "GetConfigurationAsText start");
        var config = string.Empty;
        var conn = new SqliteConnection();
        conn.ConnectionString = sConnexion;
        var strQuery = string.Empty;
        try
        {
            conn.Open();
            strQuery = "select * from Agent";
            var cmd = conn.CreateCommand();
            cmd.CommandText = strQuery;
            var reader = cmd.ExecuteReader();
            if (reader.Read())
            {
                config = config + "Agent" + Environment.NewLine;
                config = config + "\tServer: " + reader.GetString(reader.GetOrdinal("Server")) + Environment.NewLine;
                config = config + "\tIsRegistered: " + reader.GetBoolean(reader.GetOrdinal("IsRegistered")) +
                         Environment.NewLine;
                config = config + "\tAgentId: " + reader.GetString(reader.GetOrdinal("AgentId")) + Environment.NewLine;
                config = config + "\tAgentName: " + reader.GetString(reader.GetOrdinal("AgentName")) +
                         Environment.NewLine;
                config = config + "\tPukCode: " + reader.GetString(reader.GetOrdinal("PUKCode")) + Environment.NewLine;
            }

            reader.Close();
            reader.Dispose();
            cmd.Dispose();
        }
        catch (Exception ex)
        {
            appTrace.Write(TypeTrace.Error, "GetConfigurationAsText error: " + ex.Message);
            config = string.Empty;
        }
        finally
        {
            if (conn.State == ConnectionState.Open)
                conn.Close();
        }

        appTrace.Write(TypeTrace.Data, "GetConfigurationAsText end");
        return config;
    }

    /// <summary>
    /// The result is cached after the first call, so a QUABERELAgent.dll replaced later in the
    /// process is not seen.
    /// </summary>
    public string GetBelveRixName()
    {
        if (string.IsNullOrEmpty(belveRixName))
        {
            var quaberelAgentVersion = 0;

            AssemblyName assembly;
            try
            {
                // GetAssemblyName reads only the file's assembly identity, without loading the
                // assembly into the process.
                assembly = AssemblyName.GetAssemblyName(@$"{sAbsolutePath}\QUABERELAgent.dll");
            }
            catch
            {
                // If QUABERELAgent.dll is missing or is not a managed assembly, the version of
                // this repair tool is used instead.
                assembly = Assembly.GetExecutingAssembly()?.GetName();
            }

            // Falls back to 0 when neither the assembly name nor its version is available.
            quaberelAgentVersion = assembly?.Version?.Major ?? 0;
            // Major version 4 or higher gives a versioned name, e.g. major 5 gives "QUABEREL Agent
            // 5 Service"; 0 to 3, including an unknown version, gives the legacy name.
            if (quaberelAgentVersion >= 4) belveRixName = $"QUABEREL Agent {quaberelAgentVersion} Service";
            else belveRixName = "Quaberel Service";
        }

        return belveRixName;
    }


    /// <summary>
    /// Writes all five properties to Agent in one statement: an update when at least one row
    /// exists, otherwise an insert. Errors are logged and not passed to the caller, so the caller
    /// cannot tell a failed write from a successful one.
    /// </summary>
    public void SetServer()
    {
        appTrace.Write(TypeTrace.Data, "SetServer");
        var conn = new SqliteConnection();
        conn.ConnectionString = sConnexion;
        var strQuery = string.Empty;
        var strQueryDebug = string.Empty;
        try
        {
            conn.Open();
            // The row count decides between update and insert, so an empty table gets exactly one
            // new row.
            strQuery = "select count(*) from Agent";
            var cmd = conn.CreateCommand();
            cmd.CommandText = strQuery;
            // Only the local variable is cleared; the command keeps the count query until
            // CommandText is set again below.
            strQuery = string.Empty;
            var count = Convert.ToInt32(cmd.ExecuteScalar());
            if (count > 0)
            {
                // Single quotes are doubled so each value stays inside its SQL literal, e.g. it's
                // becomes 'it''s'. The update has no where clause, so it sets these columns on
                // every Agent row. A null AgentName throws at Replace, the catch logs it, and
                // nothing is written.
                strQuery = string.Format(
                    @"update Agent set Server = '{0}', IsRegistered = {1}, AgentId = '{2}', AgentName = '{3}', PUKCode = '{4}'",
                    AgentServer?.Replace("'", "''"), AgentIsRegistered ? "1" : "0", AgentId?.Replace("'", "''"),
                    AgentName.Replace("'", "''"), AgentPukCode?.Replace("'", "''"));
                // The same statement with the PUK code masked; only this copy is logged, and only
                // strQuery is executed.
                strQueryDebug = string.Format(
                    @"update Agent set Server = '{0}', IsRegistered = {1}, AgentId = '{2}', AgentName = '{3}', PUKCode = '{4}'",
                    AgentServer?.Replace("'", "''"), AgentIsRegistered ? "1" : "0", AgentId?.Replace("'", "''"),
                    AgentName.Replace("'", "''"), "****************");
            }
            else
            {
                // Insert used when Agent is empty, with the same quoting and the same masked copy
                // for the log.
                strQuery = string.Format(
                    @"insert into Agent (Server, IsRegistered, AgentId, AgentName, PUKCode) values ('{0}', {1}, '{2}', '{3}', '{4}')",
                    AgentServer?.Replace("'", "''"), AgentIsRegistered ? "1" : "0", AgentId?.Replace("'", "''"),
                    AgentName.Replace("'", "''"), AgentPukCode?.Replace("'", "''"));
                strQueryDebug = string.Format(
                    @"insert into Agent (Server, IsRegistered, AgentId, AgentName, PUKCode) values ('{0}', {1}, '{2}', '{3}', '{4}')",
                    AgentServer?.Replace("'", "''"), AgentIsRegistered ? "1" : "0", AgentId?.Replace("'", "''"),
                    AgentName.Replace("'", "''"), "****************");
            }

            appTrace.Write(TypeTrace.Data, "SetServer: " + strQueryDebug);
            // The command that ran the count now runs the write, on the connection that is still
            // open.
            cmd.CommandText = strQuery;
            var reader = cmd.ExecuteNonQuery();
            cmd.Dispose();
        }
        catch (Exception ex)
        {
            appTrace.Write(TypeTrace.Error, "SetServer error: " + ex.Message);
        }
        finally
        {
            if (conn.State == ConnectionState.Open)
                conn.Close();
        }
    }

    /// <summary>
    /// Sets Server on every existing Agent row to newServer. Unlike the parameterless overload, it
    /// never inserts, so nothing is stored when Agent is empty. A null newServer formats as an
    /// empty string and is written as ''.
    /// </summary>
    public void SetServerName(string newServer)
    {
        appTrace.Write(TypeTrace.Data, "SetServerName");
        var conn = new SqliteConnection();
        conn.ConnectionString = sConnexion;
        var strQuery = string.Empty;
        try
        {
            conn.Open();
            var cmd = conn.CreateCommand();
            strQuery = string.Format(@"update Agent set Server = '{0}'", newServer?.Replace("'", "''"));
            appTrace.Write(TypeTrace.Data, "SetServerName: " + strQuery);
            cmd.CommandText = strQuery;
            var reader = cmd.ExecuteNonQuery();
            cmd.Dispose();
        }
        catch (Exception ex)
        {
            appTrace.Write(TypeTrace.Error, "SetServerName error: " + ex.Message);
        }
        finally
        {
            if (conn.State == ConnectionState.Open)
                conn.Close();
        }
    }

    /// <summary>
    /// Removes every TemporaryUrl row but keeps the table, so GetOldUrlName then returns an empty
    /// string and GetOldUrlDate its sentinel. If the table does not exist, the delete fails and is
    /// only logged.
    /// </summary>
    public void DeleteTemporaryUrl()
    {
        appTrace.Write(TypeTrace.Data, "DeleteTemporaryUrl");
        var conn = new SqliteConnection();
        conn.ConnectionString = sConnexion;
        var strQuery = string.Empty;
        try
        {
            conn.Open();
            var cmd = conn.CreateCommand();
            strQuery = string.Format(@"delete from TemporaryUrl");
            cmd.CommandText = strQuery;
            var reader = cmd.ExecuteNonQuery();
            cmd.Dispose();
        }
        catch (Exception ex)
        {
            appTrace.Write(TypeTrace.Error, "DeleteTemporaryUrl error: " + ex.Message);
        }
        finally
        {
            if (conn.State == ConnectionState.Open)
                conn.Close();
        }
    }

    /// <summary>
    /// Writes only AgentServer. When Agent is empty, it inserts a row with IsRegistered 0 and empty
    /// id, name and PUK code, which GetServer later reads as false and empty strings.
    /// </summary>
    public void SetServerName()
    {
        appTrace.Write(TypeTrace.Data, "SetServerName");
        var conn = new SqliteConnection();
        conn.ConnectionString = sConnexion;
        var strQuery = string.Empty;
        try
        {
            conn.Open();
            strQuery = "select count(*) from Agent";
            var cmd = conn.CreateCommand();
            cmd.CommandText = strQuery;
            strQuery = string.Empty;
            var count = Convert.ToInt32(cmd.ExecuteScalar());
            if (count > 0)
                strQuery = string.Format(@"update Agent set Server = '{0}'", AgentServer?.Replace("'", "''"));
            else
                strQuery = string.Format(
                    @"insert into Agent (Server, IsRegistered, AgentId, AgentName, PUKCode) values ('{0}', {1}, '{2}', '{3}', '{4}')",
                    AgentServer?.Replace("'", "''"), "0", "", "", "");
            appTrace.Write(TypeTrace.Data, "SetServerName: " + strQuery);
            cmd.CommandText = strQuery;
            var reader = cmd.ExecuteNonQuery();
            cmd.Dispose();
        }
        catch (Exception ex)
        {
            appTrace.Write(TypeTrace.Error, "SetServerName error: " + ex.Message);
        }
        finally
        {
            if (conn.State == ConnectionState.Open)
                conn.Close();
        }
    }

    /// <summary>
    /// Writes only AgentIsRegistered as 1 or 0; when Agent is empty, it inserts a row whose text
    /// columns are empty.
    /// </summary>
    public void SetServerRegister()
    {
        appTrace.Write(TypeTrace.Data, "SetServerRegister");
        var conn = new SqliteConnection();
        conn.ConnectionString = sConnexion;
        var strQuery = string.Empty;
        try
        {
            conn.Open();
            strQuery = "select count(*) from Agent";
            var cmd = conn.CreateCommand();
            cmd.CommandText = strQuery;
            strQuery = string.Empty;
            var count = Convert.ToInt32(cmd.ExecuteScalar());
            if (count > 0)
                strQuery = string.Format(@"update Agent set IsRegistered = {0}", AgentIsRegistered ? "1" : "0");
            else
                strQuery = string.Format(
                    @"insert into Agent (Server, IsRegistered, AgentId, AgentName, PUKCode) values ('{0}', {1}, '{2}', '{3}', '{4}')",
                    "", AgentIsRegistered ? "1" : "0", "", "", "");
            appTrace.Write(TypeTrace.Data, "SetServerRegister: " + strQuery);
            cmd.CommandText = strQuery;
            var reader = cmd.ExecuteNonQuery();
            cmd.Dispose();
        }
        catch (Exception ex)
        {
            appTrace.Write(TypeTrace.Error, "SetServerRegister error: " + ex.Message);
        }
        finally
        {
            if (conn.State == ConnectionState.Open)
                conn.Close();
        }
    }

    /// <summary>
    /// Writes only AgentId; when Agent is empty, it inserts a row with IsRegistered 0 and the other
    /// text columns empty.
    /// </summary>
    public void SetServerAgentId()
    {
        appTrace.Write(TypeTrace.Data, "SetServerAgentId");
        var conn = new SqliteConnection();
        conn.ConnectionString = sConnexion;
        var strQuery = string.Empty;
        try
        {
            conn.Open();
            strQuery = "select count(*) from Agent";
            var cmd = conn.CreateCommand();
            cmd.CommandText = strQuery;
            strQuery = string.Empty;
            var count = Convert.ToInt32(cmd.ExecuteScalar());
            if (count > 0)
                strQuery = string.Format(@"update Agent set AgentId = '{0}'", AgentId?.Replace("'", "''"));
            else
                strQuery = string.Format(
                    @"insert into Agent (Server, IsRegistered, AgentId, AgentName, PUKCode) values ('{0}', {1}, '{2}', '{3}', '{4}')",
                    "", "0", AgentId?.Replace("'", "''"), "", "");
            appTrace.Write(TypeTrace.Data, "SetServerAgentId: " + strQuery);
            cmd.CommandText = strQuery;
            var reader = cmd.ExecuteNonQuery();
            cmd.Dispose();
        }
        catch (Exception ex)
        {
            appTrace.Write(TypeTrace.Error, "SetServerAgentId error: " + ex.Message);
        }
        finally
        {
            if (conn.State == ConnectionState.Open)
                conn.Close();
        }
    }

    /// <summary>
    /// Writes only AgentName; a null AgentName throws at Replace, and the write is skipped after
    /// the error is logged.
    /// </summary>
    public void SetServerAgentName()
    {
        appTrace.Write(TypeTrace.Data, "SetServerAgentName");
        var conn = new SqliteConnection();
        conn.ConnectionString = sConnexion;
        var strQuery = string.Empty;
        try
        {
            conn.Open();
            strQuery = "select count(*) from Agent";
            var cmd = conn.CreateCommand();
            cmd.CommandText = strQuery;
            strQuery = string.Empty;
            var count = Convert.ToInt32(cmd.ExecuteScalar());
            if (count > 0)
                strQuery = string.Format(@"update Agent set AgentName = '{0}'", AgentName.Replace("'", "''"));
            else
                strQuery = string.Format(
                    @"insert into Agent (Server, IsRegistered, AgentId, AgentName, PUKCode) values ('{0}', {1}, '{2}', '{3}', '{4}')",
                    "", "0", "", AgentName.Replace("'", "''"), "");
            appTrace.Write(TypeTrace.Data, "SetServerAgentName: " + strQuery);
            cmd.CommandText = strQuery;
            var reader = cmd.ExecuteNonQuery();
            cmd.Dispose();
        }
        catch (Exception ex)
        {
            appTrace.Write(TypeTrace.Error, "SetServerAgentName error: " + ex.Message);
        }
        finally
        {
            if (conn.State == ConnectionState.Open)
                conn.Close();
        }
    }

    /// <summary>
    /// Writes only AgentPukCode. The logged statement carries asterisks in place of the code, while
    /// the executed statement carries the real value.
    /// </summary>
    public void SetServerAgentPukCode()
    {
        appTrace.Write(TypeTrace.Data, "SetServerAgentPukCode");
        var conn = new SqliteConnection();
        conn.ConnectionString = sConnexion;
        var strQuery = string.Empty;
        var strQueryDebug = string.Empty;
        try
        {
            conn.Open();
            strQuery = "select count(*) from Agent";
            var cmd = conn.CreateCommand();
            cmd.CommandText = strQuery;
            strQuery = string.Empty;
            var count = Convert.ToInt32(cmd.ExecuteScalar());
            if (count > 0)
            {
                strQuery = string.Format(@"update Agent set PUKCode = '{0}'", AgentPukCode?.Replace("'", "''"));
                strQueryDebug = string.Format(@"update Agent set PUKCode = '{0}'", "****************");
            }
            else
            {
                strQuery = string.Format(
                    @"insert into Agent (Server, IsRegistered, AgentId, AgentName, PUKCode) values ('{0}', {1}, '{2}', '{3}', '{4}')",
                    "", "0", "", "", AgentPukCode?.Replace("'", "''"));
                strQueryDebug = string.Format(
                    @"insert into Agent (Server, IsRegistered, AgentId, AgentName, PUKCode) values ('{0}', {1}, '{2}', '{3}', '{4}')",
                    "", "0", "", "", "****************");
            }

            appTrace.Write(TypeTrace.Data, "SetServerAgentPukCode: " + strQueryDebug);
            cmd.CommandText = strQuery;
            var reader = cmd.ExecuteNonQuery();
            cmd.Dispose();
        }
        catch (Exception ex)
        {
            appTrace.Write(TypeTrace.Error, "SetServerAgentPukCode error: " + ex.Message);
        }
        finally
        {
            if (conn.State == ConnectionState.Open)
                conn.Close();
        }
    }

    /// <summary>
    /// Makes sure TemporaryUrl exists, then stores AgentServer as its Url together with the current
    /// local time. It updates the existing rows or inserts one; GetOldUrlName and GetOldUrlDate
    /// read these values back.
    /// </summary>
    public void CreateTemporaryTableForUrl()
    {
        appTrace.Write(TypeTrace.Data, "CreateTemporaryTableForUrl");
        var dbFile = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + @"\QUABERELServer.dtb";
        var conn = new SqliteConnection();
        conn.ConnectionString = dbFile;
        conn.Open();
        var cmd = conn.CreateCommand();
        try
        {
            // "if not exists" leaves an existing table and its rows in place, so a repeated call
            // falls through to the update below.
            var strQuery = "create table if not exists TemporaryUrl (Url nvarchar(128), CreatedOn nvarchar(24))";
            cmd.CommandText = strQuery;
            cmd.ExecuteNonQuery();
            strQuery = "select count(*) from TemporaryUrl";
            cmd.CommandText = strQuery;
            var count = Convert.ToInt32(cmd.ExecuteScalar());
            strQuery = string.Empty;
            // The update has no where clause, so every existing row receives the same Url and
            // time.
            if (count > 0)
                strQuery = string.Format(@"update TemporaryUrl set Url = '{0}', CreatedOn = '{1}'",
                    AgentServer.Replace("'", "''"), DateTime.Now.ToString("s"));
            else
                strQuery = string.Format(@"insert into TemporaryUrl (Url, CreatedOn) values ('{0}', '{1}')",
                    AgentServer.Replace("'", "''"), DateTime.Now.ToString("s"));
            appTrace.Write(TypeTrace.Data, "CreateTemporaryTableForUrl: " + strQuery);
            cmd.CommandText = strQuery;
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }
        catch (Exception ex)
        {
            appTrace.Write(TypeTrace.Error, "CreateTemporaryTableForUrl error: " + ex.Message);
        }
        finally
        {
            if (conn.State == ConnectionState.Open)
                conn.Close();
        }
    }
}
