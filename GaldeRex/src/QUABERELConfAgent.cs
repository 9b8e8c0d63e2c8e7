/*
 * Keeps the agent's local settings in a SQLite database file next to the program and copies them
 * between that file and the public properties. Each database method opens its own connection from
 * the shared connection string, runs one read or write, and closes the connection before
 * returning, so no connection outlives a call. The Agent table is used as a single row: reads take
 * the first row, updates carry no where clause, and the setters insert a row only when the table
 * is empty. A second table, TemporaryUrl, holds one URL together with the time it was saved. Most
 * failures inside a call are caught and turned into empty or default values, and most are also
 * written to the trace.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using CalviLor.Client;
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace QUABEREL.Config;

/// <summary>
/// QUABEREL portable local configuration file management
/// </summary>
public class QUABERELConfAgent
{
    // the local agent server url
    public string AgentServer { get; set; }
    // True if the agent is register on QUABEREL Manager
    public Boolean AgentIsRegistered { get; set; }
    /// <summary>
    /// Mirrors the AgentId column. GetServer or GetAgentId fills it, and SetServer or
    /// SetServerAgentId writes it back. It starts empty.
    /// </summary>
    public string AgentId { get; set; }
    /// <summary>
    /// Mirrors the AgentName column. GetServer fills it, and SetServer or SetServerAgentName writes
    /// it back.
    /// </summary>
    public string AgentName { get; set; }
    /// <summary>
    /// Mirrors the PUKCode column. GetServer fills it, and SetServer or SetServerAgentPukCode
    /// writes it back.
    /// </summary>
    public string AgentPukCode { get; set; }

    // the program is located in the QUABEREL-installation\QUABEREL-Agent directory
    private string sAbsolutePath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
    private string sLogFileName = string.Empty;
    /// <summary>
    /// The constructor builds this once from sAbsolutePath. Every database method except
    /// CreateTemporaryTableForUrl opens its connection with it.
    /// </summary>
    private string sConnexion = string.Empty;
    /// <summary>
    /// Trace sink passed to the constructor. Every public method other than GetBelveRixName writes
    /// to it before entering its try block, so it must not be null.
    /// </summary>
    private AppTrace appTrace = null;
    /// <summary>
    /// Cache for GetBelveRixName. It stays empty until the first call and then holds the computed
    /// name for the life of the object.
    /// </summary>
    private string belveRixName = string.Empty;

    /// <summary>
    /// The KPAN configuration loader
    /// </summary>
    /// <param name="_appTrace"></param>
    public QUABERELConfAgent(AppTrace _appTrace)
    {
        // The properties start empty and unregistered, so callers that read them before GetServer
        // get defaults rather than null. The setter methods call Replace on these strings to
        // escape quotes.
        appTrace = _appTrace;
        AgentServer = string.Empty;
        AgentIsRegistered = false;
        AgentId = string.Empty;
        AgentName = string.Empty;
        AgentPukCode = string.Empty;
        // The database file QUABERELServer.dtb sits next to the program; busy_timeout waits up to
        // 1000 ms for a lock held by another process before a call fails.
        sConnexion = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELServer.dtb";
    }

    /// <summary>
    /// The KPAN configuration loader (test only)
    /// </summary>
    /// <param name="_appTrace"></param>
    /// <param name="path"></param>
    public QUABERELConfAgent(AppTrace _appTrace, string path)
    {
        // The path is used as given, so it must not end with a backslash, because
        // "\\QUABERELServer.dtb" is appended to it below.
        sAbsolutePath = path;
        appTrace = _appTrace;
        AgentServer = string.Empty;
        AgentIsRegistered = false;
        AgentId = string.Empty;
        AgentName = string.Empty;
        AgentPukCode = string.Empty;
        // The sAbsolutePath field initializer has already run by this point, and the assignment
        // above replaced its value. This instance therefore reads and writes the database under
        // the given path instead of the program directory.
        sConnexion = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELServer.dtb";
    }

    // get the URL creation date on the client computer
    public DateTime GetOldUrlDate()
    {
        // returns 1900 if not found
        DateTime createdOn = new(1900, 1, 1, 0, 0, 0);
        // Besides a missing row, the 1900-01-01 value also comes back when the TemporaryUrl table
        // does not exist yet, when the stored text cannot be parsed, or when any database error
        // occurs. Callers can compare the result with that date to tell that no usable URL is
        // stored.
        appTrace.Write(TypeTrace.Trace, "GetOldUrlDate local");
        SqliteConnection dbCon = new SqliteConnection();
        dbCon.ConnectionString = sConnexion;
        string sqlCommande = string.Empty;
        try
        {
            dbCon.Open();
            // Only the first row is read. CreateTemporaryTableForUrl keeps the table at one row by
            // updating an existing row instead of adding another.
            sqlCommande = "select CreatedOn from TemporaryUrl";
            IDbCommand dbcmd = dbCon.CreateCommand();
            dbcmd.CommandText = sqlCommande;
            IDataReader reader = dbcmd.ExecuteReader();
            if (reader.Read())
            {
                // get values
                string sCreatedOn = reader.GetString(reader.GetOrdinal("CreatedOn"));
                try
                {
                    // CreateTemporaryTableForUrl writes the text in the sortable "s" pattern
                    // yyyy-MM-ddTHH:mm:ss, which Convert.ToDateTime accepts. The value is local
                    // time with no zone.
                    createdOn = Convert.ToDateTime(sCreatedOn);
                }
                catch
                {
                    createdOn = new DateTime(1900, 1, 1, 0, 0, 0);
                }
            }
            reader.Close();
            reader.Dispose();
            dbcmd.Dispose();
        }
        catch (Exception error)
        {
            string sError = error.Message;
            // Unlike the Agent reads, this path writes no trace. The caller sees a failure only as
            // the 1900 date.
            createdOn = new DateTime(1900, 1, 1, 0, 0, 0);
        }
        finally
        {
            // Checking State skips Close when Open itself threw before the connection was opened.
            if (dbCon.State == ConnectionState.Open)
                dbCon.Close();
        }
        return createdOn;
    }

    // get the URL on the client
    public string GetOldUrlName()
    {
        string url = string.Empty;
        // Returns the URL from the first TemporaryUrl row. It returns an empty string when there
        // is no row, no table, or any error. It pairs with GetOldUrlDate, which reads the date
        // from the same row.
        appTrace.Write(TypeTrace.Trace, "GetOldUrlName local");
        SqliteConnection dbCon = new SqliteConnection();
        dbCon.ConnectionString = sConnexion;
        string sqlCommande = string.Empty;
        try
        {
            dbCon.Open();
            sqlCommande = "select Url from TemporaryUrl";
            IDbCommand dbcmd = dbCon.CreateCommand();
            dbcmd.CommandText = sqlCommande;
            IDataReader reader = dbcmd.ExecuteReader();
            if (reader.Read())
            {
                url = reader.GetString(reader.GetOrdinal("Url"));
            }
            reader.Close();
            reader.Dispose();
            dbcmd.Dispose();
        }
        catch (Exception error)
        {
            string sError = error.Message;
            url = string.Empty;
        }
        finally
        {
            if (dbCon.State == ConnectionState.Open)
                dbCon.Close();
        }
        return url;
    }

    // get the server url and registration key
    public void GetServer()
    {
        // Loads all five Agent columns from the first row into the properties. When the table has
        // no row, the properties keep the values they held before the call; only an exception
        // resets them to empty and unregistered.
        appTrace.Write(TypeTrace.Trace, "GetServer local");
        SqliteConnection dbCon = new SqliteConnection();
        dbCon.ConnectionString = sConnexion;
        string sqlCommande = string.Empty;
        try
        {
            dbCon.Open();
            // Columns are found by name through GetOrdinal, so select * does not depend on column
            // order. Any read that throws sends control to the catch, which clears every property,
            // including those already assigned from this row.
            sqlCommande = "select * from Agent";
            IDbCommand dbcmd = dbCon.CreateCommand();
            dbcmd.CommandText = sqlCommande;
            IDataReader reader = dbcmd.ExecuteReader();
            if (reader.Read())
            {
                AgentServer = reader.GetString(reader.GetOrdinal("Server"));
                // The setters store IsRegistered as an unquoted 1 or 0, and it is read back here
                // as a boolean.
                AgentIsRegistered = reader.GetBoolean(reader.GetOrdinal("IsRegistered"));
                AgentId = reader.GetString(reader.GetOrdinal("AgentId"));
                AgentName = reader.GetString(reader.GetOrdinal("AgentName"));
                AgentPukCode = reader.GetString(reader.GetOrdinal("PUKCode"));
            }
            reader.Close();
            reader.Dispose();
            dbcmd.Dispose();
            appTrace.Write(TypeTrace.Trace, string.Format("GetServer {0} {1} {2} {3} {4}", AgentServer, AgentIsRegistered, AgentId, AgentName, AgentPukCode));
        }
        catch (Exception error)
        {
            appTrace.Write(TypeTrace.Error, "GetServer local error: " + error.Message);
            AgentServer = string.Empty;
            AgentIsRegistered = false;
            AgentId = string.Empty;
            AgentName = string.Empty;
            AgentPukCode = string.Empty;
        }
        finally
        {
            if (dbCon.State == ConnectionState.Open)
                dbCon.Close();
        }
    }

    // get the URl and Registered Id from local
    public string GetServerConfigurationAsText()
    {
        // Reads the same Agent row as GetServer but leaves the properties untouched and only
        // returns text. The result starts with a line "Agent", followed by five tab-indented
        // lines, one per column, such as "\tServer: " plus the stored value. Every line ends in
        // Environment.NewLine. When the table has no row, the result is an empty string.
        appTrace.Write(TypeTrace.Trace, "GetConfigurationAsText local start");
        string sDescription = string.Empty;
        SqliteConnection dbCon = new SqliteConnection();
        dbCon.ConnectionString = sConnexion;
        // Initializes the search string
        string sqlCommande = string.Empty;
        try
        {
            dbCon.Open();
            sqlCommande = "select * from Agent";
            IDbCommand dbcmd = dbCon.CreateCommand();
            dbcmd.CommandText = sqlCommande;
            IDataReader reader = dbcmd.ExecuteReader();
            if (reader.Read())
            {
                // builds the description to display
                sDescription = sDescription + "Agent" + System.Environment.NewLine;
                string sServer = reader.GetString(reader.GetOrdinal("Server"));
                sDescription = sDescription + "\tServer: " + sServer + System.Environment.NewLine;
                // The value goes through bool.ToString, so the line reads "IsRegistered: True" or
                // "IsRegistered: False".
                string sIsRegistered = reader.GetBoolean(reader.GetOrdinal("IsRegistered")).ToString();
                sDescription = sDescription + "\tIsRegistered: " + sIsRegistered + System.Environment.NewLine;
                string sAgentId = reader.GetString(reader.GetOrdinal("AgentId"));
                sDescription = sDescription + "\tAgentId: " + sAgentId + System.Environment.NewLine;
                string sAgentName = reader.GetString(reader.GetOrdinal("AgentName"));
                sDescription = sDescription + "\tAgentName: " + sAgentName + System.Environment.NewLine;
                string sPUKCode = reader.GetString(reader.GetOrdinal("PUKCode"));
                sDescription = sDescription + "\tPukCode: " + sPUKCode + System.Environment.NewLine;
            }
            reader.Close();
            reader.Dispose();
            dbcmd.Dispose();
        }
        catch (Exception error)
        {
            appTrace.Write(TypeTrace.Error, "GetConfigurationAsText local error: " + error.Message);
            // Any partial text built before the failure is discarded, so callers get either the
            // full description or an empty string.
            sDescription = string.Empty;
        }
        finally
        {
            if (dbCon.State == ConnectionState.Open)
                dbCon.Close();
        }
        appTrace.Write(TypeTrace.Trace, "GetConfigurationAsText local end");
        return sDescription;
    }

    // get the AgentId
    public string GetAgentId()
    {
        // Reads only the AgentId column, stores it in the property and also returns it. When there
        // is no row, the property comes back unchanged, so a value set earlier in memory is
        // returned even though nothing is stored. The using blocks dispose the reader, command and
        // connection, so no finally block is needed.
        appTrace.Write(TypeTrace.Trace, "GetAgentId local");
        using (SqliteConnection dbCon = new SqliteConnection(sConnexion))
        {
            try
            {
                dbCon.Open();
                string sqlCommande = "select AgentId from Agent";
                using (IDbCommand dbcmd = dbCon.CreateCommand())
                {
                    dbcmd.CommandText = sqlCommande;
                    using (IDataReader reader = dbcmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            AgentId = reader.GetString(reader.GetOrdinal("AgentId"));
                        }
                        reader.Close();
                    }
                }
                appTrace.Write(TypeTrace.Trace, string.Format("GetAgentId {0}", AgentId));
            }
            catch (Exception error)
            {
                appTrace.Write(TypeTrace.Error, "GetAgentId local error: " + error.Message);
                AgentId = string.Empty;
            }
        }
        return AgentId;
    }
    public string GetBelveRixName()
    {
        // The name is worked out once and then served from belveRixName. Both branches below
        // produce a non-empty name, so the IsNullOrEmpty test stops later calls from repeating the
        // file lookup.
        if (string.IsNullOrEmpty(belveRixName))
        {
            int majorVersion = 0;
            AssemblyName agentAssemblyName;
            try
            {
                // GetAssemblyName reads the version from the DLL file in sAbsolutePath without
                // loading it. A missing or unreadable file throws, and control moves to the
                // fallback below.
                agentAssemblyName = AssemblyName.GetAssemblyName(sAbsolutePath + "\\QUABERELAgent.dll");
            }
            catch
            {
                // falls back on the version of this program
                agentAssemblyName = Assembly.GetExecutingAssembly()?.GetName();
            }
            // If neither the assembly name nor its version is available, majorVersion stays 0 and
            // the else branch below applies.
            majorVersion = agentAssemblyName?.Version?.Major ?? 0;
            // For example, agent version 4.2 gives "QUABEREL Agent 4 Service", version 5.0 gives
            // "QUABEREL Agent 5 Service", and version 3.x gives "Quaberel Service".
            if (majorVersion >= 4)
            {
                belveRixName = $"QUABEREL Agent {majorVersion} Service";
            }
            else
            {
                belveRixName = "Quaberel Service";
            }
        }
        return belveRixName;
    }

    // Sets the Agent server (Url and id) 
    public void SetServer()
    {
        // Writes all five properties to the Agent row in one statement. It runs an update when at
        // least one row exists and an insert otherwise, so the stored values match the properties
        // either way.
        appTrace.Write(TypeTrace.Trace, "SetServer local");
        SqliteConnection dbCon = new SqliteConnection();
        dbCon.ConnectionString = sConnexion;
        string sqlCommande = string.Empty;
        try
        {
            dbCon.Open();
            sqlCommande = "select count(*) from Agent";
            IDbCommand dbcmd = dbCon.CreateCommand();
            dbcmd.CommandText = sqlCommande;
            sqlCommande = string.Empty;
            // ExecuteScalar returns the count as an object, hence Convert.ToInt32. The same
            // command object is then reused for the write by replacing its CommandText.
            int nbLig = Convert.ToInt32(dbcmd.ExecuteScalar());
            // The update has no where clause, so it rewrites every row in the table. Single quotes
            // in each text value are doubled so the value stays inside its SQL string literal; for
            // example, it's is written as 'it''s'. Booleans go in unquoted as 1 or 0.
            if (nbLig > 0)
                sqlCommande = string.Format("update Agent set Server = '{0}', IsRegistered = {1}, AgentId = '{2}', AgentName = '{3}', PUKCode = '{4}'",
                    AgentServer?.Replace("'", "''"),
                    AgentIsRegistered  ? "1" : "0",
                    AgentId?.Replace("'", "''"),
                    AgentName.Replace("'", "''"),
                    AgentPukCode?.Replace("'", "''"));
            else
                sqlCommande = string.Format("insert into Agent (Server, IsRegistered, AgentId, AgentName, PUKCode) values ('{0}', {1}, '{2}', '{3}', '{4}')",
                     AgentServer?.Replace("'", "''"),
                     AgentIsRegistered ? "1" : "0",
                     AgentId?.Replace("'", "''"),
                     AgentName.Replace("'", "''"),
                     AgentPukCode?.Replace("'", "''"));

            appTrace.Write(TypeTrace.Trace, "SetServer local: " + sqlCommande);
            dbcmd.CommandText = sqlCommande;
            int nbLignes = dbcmd.ExecuteNonQuery();
            dbcmd.Dispose();
        }
        catch (Exception error)
        {
            // Errors are only logged. The caller gets no signal that nothing was written, and the
            // properties keep their new values.
            appTrace.Write(TypeTrace.Error, "SetServer local error: " + error.Message);
        }
        finally
        {
            if (dbCon.State == ConnectionState.Open)
                dbCon.Close();
        }
    }

    // Set the agent's server URl (used to recover from an HA error)
    public void SetServerName(string newServer)
    {
        // Changes only the Server column to newServer and does not touch the AgentServer property,
        // so call GetServer afterwards if the in-memory value must match. With an empty Agent
        // table the update changes nothing and no row is created, unlike the parameterless
        // overload.
        appTrace.Write(TypeTrace.Trace, "SetServerName local");
        SqliteConnection dbCon = new SqliteConnection();
        dbCon.ConnectionString = sConnexion;
        string sqlCommande = string.Empty;
        try
        {
            dbCon.Open();
            IDbCommand dbcmd = dbCon.CreateCommand();
            // Quotes are doubled as in SetServer. A null newServer becomes null through ?., and
            // string.Format writes it as empty text, so the column is set to an empty string.
            sqlCommande = string.Format("update Agent set Server = '{0}'", newServer?.Replace("'", "''"));
            appTrace.Write(TypeTrace.Trace, "SetServerName local: " + sqlCommande);
            dbcmd.CommandText = sqlCommande;
            dbcmd.ExecuteNonQuery();
            dbcmd.Dispose();
        }
        catch (Exception error)
        {
            appTrace.Write(TypeTrace.Error, "SetServerName local error: " + error.Message);
        }
        finally
        {
            if (dbCon.State == ConnectionState.Open)
                dbCon.Close();
        }
    }


    // Delete the temporary URL table
    public void DeleteTemporaryUrl()
    {
        // Removes every TemporaryUrl row but keeps the table. Afterwards GetOldUrlName returns an
        // empty string and GetOldUrlDate returns 1900 until CreateTemporaryTableForUrl stores a
        // URL again. If the table was never created, the delete throws and the error is only
        // logged.
        appTrace.Write(TypeTrace.Trace, "DeleteTemporaryUrl local");
        SqliteConnection dbCon = new SqliteConnection();
        dbCon.ConnectionString = sConnexion;
        string sqlCommande = string.Empty;
        try
        {
            dbCon.Open();
            IDbCommand dbcmd = dbCon.CreateCommand();
            sqlCommande = string.Format("delete from TemporaryUrl");
            dbcmd.CommandText = sqlCommande;
            dbcmd.ExecuteNonQuery();
            dbcmd.Dispose();
        }
        catch (Exception error)
        {
            appTrace.Write(TypeTrace.Error, "DeleteTemporaryUrl local error: " + error.Message);
        }
        finally
        {
            if (dbCon.State == ConnectionState.Open)
                dbCon.Close();
        }
    }
    // Sets the agent's server URL, creating the agent row if needed
    public void SetServerName()
    {
        // Writes the AgentServer property to the Server column. When the table is empty, it
        // inserts a new row with IsRegistered 0 and an empty id, name and PUK code. A row created
        // here can then be completed column by column with the other setters.
        appTrace.Write(TypeTrace.Trace, "SetServerName local");
        SqliteConnection dbCon = new SqliteConnection();
        dbCon.ConnectionString = sConnexion;
        string sqlCommande = string.Empty;
        try
        {
            dbCon.Open();
            sqlCommande = "select count(*) from Agent";
            IDbCommand dbcmd = dbCon.CreateCommand();
            dbcmd.CommandText = sqlCommande;
            sqlCommande = string.Empty;
            int nbLig = Convert.ToInt32(dbcmd.ExecuteScalar());
            // The update form leaves the other four columns as they are.
            if (nbLig > 0)
                sqlCommande = string.Format("update Agent set Server = '{0}'", AgentServer?.Replace("'", "''"));
            else
                sqlCommande = string.Format("insert into Agent (Server, IsRegistered, AgentId, AgentName, PUKCode) values ('{0}', {1}, '{2}', '{3}', '{4}')", AgentServer?.Replace("'", "''"), "0", "", "", "");

            appTrace.Write(TypeTrace.Trace, "SetServerName local: " + sqlCommande);
            dbcmd.CommandText = sqlCommande;
            int nbLignes = dbcmd.ExecuteNonQuery();
            dbcmd.Dispose();
        }
        catch (Exception error)
        {
            appTrace.Write(TypeTrace.Error, "SetServerName localerror: " + error.Message);
        }
        finally
        {
            if (dbCon.State == ConnectionState.Open)
                dbCon.Close();
        }
    }

    // Sets the Agent server registration
    public void SetServerRegister()
    {
        // Uses the same count-then-update-or-insert steps for the IsRegistered column alone,
        // written as an unquoted 1 or 0. An insert leaves the server, id, name and PUK code empty.
        appTrace.Write(TypeTrace.Trace, "SetServerRegister local");
        SqliteConnection dbCon = new SqliteConnection();
        dbCon.ConnectionString = sConnexion;
        string sqlCommande = string.Empty;
        try
        {
            dbCon.Open();
            sqlCommande = "select count(*) from Agent";
            IDbCommand dbcmd = dbCon.CreateCommand();
            dbcmd.CommandText = sqlCommande;
            sqlCommande = string.Empty;
            int nbLig = Convert.ToInt32(dbcmd.ExecuteScalar());
            // Once a row exists, each single-column setter changes only its own column, so these
            // setters can run in any order. Only the first setter to run on an empty table creates
            // the row, and the other columns start from their empty or 0 defaults.
            if (nbLig > 0)
                sqlCommande = string.Format("update Agent set IsRegistered = {0}", AgentIsRegistered ? "1" : "0");
            else
                sqlCommande = string.Format("insert into Agent (Server, IsRegistered, AgentId, AgentName, PUKCode) values ('{0}', {1}, '{2}', '{3}', '{4}')", "", AgentIsRegistered ? "1" : "0", "", "", "");

            appTrace.Write(TypeTrace.Trace, "SetServerRegister local: " + sqlCommande);
            dbcmd.CommandText = sqlCommande;
            int nbLignes = dbcmd.ExecuteNonQuery();
            dbcmd.Dispose();
        }
        catch (Exception error)
        {
            appTrace.Write(TypeTrace.Error, "SetServerRegister local error: " + error.Message);
        }
        finally
        {
            if (dbCon.State == ConnectionState.Open)
                dbCon.Close();
        }
    }
    // Sets the Agent agent Id
    public void SetServerAgentId()
    {
        // Uses the same count-then-update-or-insert steps for AgentId, with quotes doubled. An
        // insert fills the other text columns with empty strings and IsRegistered with 0.
        appTrace.Write(TypeTrace.Trace, "SetServerAgentId local");
        SqliteConnection dbCon = new SqliteConnection();
        dbCon.ConnectionString = sConnexion;
        string sqlCommande = string.Empty;
        try
        {
            dbCon.Open();
            sqlCommande = "select count(*) from Agent";
            IDbCommand dbcmd = dbCon.CreateCommand();
            dbcmd.CommandText = sqlCommande;
            sqlCommande = string.Empty;
            int nbLig = Convert.ToInt32(dbcmd.ExecuteScalar());
            if (nbLig > 0)
                sqlCommande = string.Format("update Agent set AgentId = '{0}'", AgentId?.Replace("'", "''"));
            else
                sqlCommande = string.Format("insert into Agent (Server, IsRegistered, AgentId, AgentName, PUKCode) values ('{0}', {1}, '{2}', '{3}', '{4}')", "", "0", AgentId?.Replace("'", "''"), "", "");

            appTrace.Write(TypeTrace.Trace, "SetServerAgentId: " + sqlCommande);
            dbcmd.CommandText = sqlCommande;
            int nbLignes = dbcmd.ExecuteNonQuery();
            dbcmd.Dispose();
        }
        catch (Exception error)
        {
            appTrace.Write(TypeTrace.Error, "SetServerAgentId  localerror: " + error.Message);
        }
        finally
        {
            if (dbCon.State == ConnectionState.Open)
                dbCon.Close();
        }
    }

    // Sets the Agent agent name
    public void SetServerAgentName()
    {
        // Uses the same count-then-update-or-insert steps for AgentName, with quotes doubled. An
        // insert leaves the server, id and PUK code empty and IsRegistered at 0.
        appTrace.Write(TypeTrace.Trace, "SetServerAgentName local");
        SqliteConnection dbCon = new SqliteConnection();
        dbCon.ConnectionString = sConnexion;
        string sqlCommande = string.Empty;
        try
        {
            dbCon.Open();
            sqlCommande = "select count(*) from Agent";
            IDbCommand dbcmd = dbCon.CreateCommand();
            dbcmd.CommandText = sqlCommande;
            sqlCommande = string.Empty;
            int nbLig = Convert.ToInt32(dbcmd.ExecuteScalar());
            if (nbLig > 0)
                sqlCommande = string.Format("update Agent set AgentName = '{0}'", AgentName.Replace("'", "''"));
            else
                sqlCommande = string.Format("insert into Agent (Server, IsRegistered, AgentId, AgentName, PUKCode) values ('{0}', {1}, '{2}', '{3}', '{4}')", "", "0", "", AgentName.Replace("'", "''"), "");

            appTrace.Write(TypeTrace.Trace, "SetServerAgentName local: " + sqlCommande);
            dbcmd.CommandText = sqlCommande;
            int nbLignes = dbcmd.ExecuteNonQuery();
            dbcmd.Dispose();
        }
        catch (Exception error)
        {
            appTrace.Write(TypeTrace.Error, "SetServerAgentName local error: " + error.Message);
        }
        finally
        {
            if (dbCon.State == ConnectionState.Open)
                dbCon.Close();
        }
    }

    // Sets the Agent agent puk code
    public void SetServerAgentPukCode()
    {
        // Uses the same count-then-update-or-insert steps for PUKCode, with quotes doubled. An
        // insert leaves the server, id and name empty and IsRegistered at 0.
        appTrace.Write(TypeTrace.Trace, "SetServerAgentPukCode local");
        SqliteConnection dbCon = new SqliteConnection();
        dbCon.ConnectionString = sConnexion;
        string sqlCommande = string.Empty;
        try
        {
            dbCon.Open();
            sqlCommande = "select count(*) from Agent";
            IDbCommand dbcmd = dbCon.CreateCommand();
            dbcmd.CommandText = sqlCommande;
            sqlCommande = string.Empty;
            int nbLig = Convert.ToInt32(dbcmd.ExecuteScalar());
            if (nbLig > 0)
                sqlCommande = string.Format("update Agent set PUKCode = '{0}'", AgentPukCode?.Replace("'", "''"));
            else
                sqlCommande = string.Format("insert into Agent (Server, IsRegistered, AgentId, AgentName, PUKCode) values ('{0}', {1}, '{2}', '{3}', '{4}')", "", "0", "", "", AgentPukCode?.Replace("'", "''"));

            appTrace.Write(TypeTrace.Trace, "SetServerAgentPukCode local: " + sqlCommande);
            dbcmd.CommandText = sqlCommande;
            int nbLignes = dbcmd.ExecuteNonQuery();
            dbcmd.Dispose();
        }
        catch (Exception error)
        {
            appTrace.Write(TypeTrace.Error, "SetServerAgentPukCode local error: " + error.Message);
        }
        finally
        {
            if (dbCon.State == ConnectionState.Open)
                dbCon.Close();
        }
    }

    // Creates the temporary table for storing the request URL
    public void CreateTemporaryTableForUrl()
    {
        // Stores the current AgentServer with the local time in TemporaryUrl and creates the table
        // on first use. GetOldUrlName and GetOldUrlDate read these values back, and
        // DeleteTemporaryUrl clears them.
        appTrace.Write(TypeTrace.Trace, "CreateTemporaryTableForUrl local");
        // This local string has the same value as the sConnexion field; it is built from
        // sAbsolutePath at call time.
        string sConnexion = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELServer.dtb";
        SqliteConnection dbCon = new SqliteConnection();
        dbCon.ConnectionString = sConnexion;
        dbCon.Open();
        {
            IDbCommand dbcmd = dbCon.CreateCommand();
            try
            {
                // "if not exists" lets this statement run on every call. Both columns are text, so
                // CreatedOn holds the time as a string.
                string sqlCommande = "create table if not exists TemporaryUrl (Url nvarchar(128), CreatedOn nvarchar(24))";
                dbcmd.CommandText = sqlCommande;
                int nbLignes = dbcmd.ExecuteNonQuery();
                sqlCommande = "select count(*) from TemporaryUrl";
                dbcmd.CommandText = sqlCommande;
                int nbLig = Convert.ToInt32(dbcmd.ExecuteScalar());
                sqlCommande = string.Empty;
                // Keeps a single row: an existing row is overwritten, otherwise one row is
                // inserted, so the readers always see the latest saved URL.
                // DateTime.Now.ToString("s") gives local time as yyyy-MM-ddTHH:mm:ss, the form
                // GetOldUrlDate parses back.
                if (nbLig > 0)
                    sqlCommande = string.Format("update TemporaryUrl set Url = '{0}', CreatedOn = '{1}'", AgentServer.Replace("'", "''"), DateTime.Now.ToString("s"));
                else
                    sqlCommande = string.Format("insert into TemporaryUrl (Url, CreatedOn) values ('{0}', '{1}')", AgentServer.Replace("'", "''"), DateTime.Now.ToString("s"));
                appTrace.Write(TypeTrace.Trace, "CreateTemporaryTableForUrl: " + sqlCommande);
                dbcmd.CommandText = sqlCommande;
                nbLignes = dbcmd.ExecuteNonQuery();
                dbcmd.Dispose();
            }
            catch (Exception error)
            {
                appTrace.Write(TypeTrace.Error, "CreateTemporaryTableForUrl error: " + error.Message);
            }
            finally
            {
                if (dbCon.State == ConnectionState.Open)
                    dbCon.Close();
            }
        }
    }
}
