/*
 * Stores proxy settings in the Proxy table of QUABERELServer.dtb, mirrored by nine public
 * properties. GetProxy loads the first row into the properties; callers adjust them, and SetProxy
 * writes them all back, updating when a row exists and inserting otherwise. GetConfigurationAsText
 * renders the stored row as readable text with the password hidden. Booleans are written as 1 or 0
 * and read back with GetBoolean, and the port is written as an unquoted integer.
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
/// Reads and writes the proxy row of QUABERELServer.dtb. Every call opens its own connection and
/// swallows failures after logging them.
/// </summary>
public class QUABERELConfProxy
{
    /// <summary>
    /// Folder of the running assembly with the trailing backslash removed, so the database file
    /// name can be appended with one separator; the second constructor overrides it.
    /// </summary>
    private string sAbsolutePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');

    private string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') +
                                   @"\Traces";

    private string sLogFileName = string.Empty;
    private string sConnexion = string.Empty;
    /// <summary>
    /// Must be non-null: each method writes to it before its try block.
    /// </summary>
    private AppTrace appTrace = null;

    /// <summary>
    /// Each property maps to one Proxy column: Used for ProxyUsed, and a column of the same name
    /// for each of the others. Defaults are false, empty strings and 0.
    /// </summary>
    public bool ProxyUsed { get; set; }

    public string ProxyName { get; set; }

    public int ProxyPort { get; set; }

    public bool ProxyAuthentication { get; set; }

    public string ProxyDomain { get; set; }

    public string ProxyLogin { get; set; }

    public string ProxyPassword { get; set; }

    public bool ProxyHttp10 { get; set; }

    public bool ProxyUserAgent { get; set; }

    /// <summary>
    /// Uses QUABERELServer.dtb in the running assembly's folder.
    /// </summary>
    public QUABERELConfProxy(AppTrace _appTrace)
    {
        appTrace = _appTrace;
        ProxyUsed = false;
        ProxyName = string.Empty;
        ProxyPort = 0;
        ProxyAuthentication = false;
        ProxyDomain = string.Empty;
        ProxyLogin = string.Empty;
        ProxyPassword = string.Empty;
        ProxyHttp10 = false;
        ProxyUserAgent = false;
        sConnexion = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + @"\QUABERELServer.dtb";
    }

    /// <summary>
    /// Builds the database path from the given folder exactly as passed, without trimming a
    /// trailing separator.
    /// </summary>
    public QUABERELConfProxy(AppTrace _appTrace, string path)
    {
        sAbsolutePath = path;
        appTrace = _appTrace;
        ProxyUsed = false;
        ProxyName = string.Empty;
        ProxyPort = 0;
        ProxyAuthentication = false;
        ProxyDomain = string.Empty;
        ProxyLogin = string.Empty;
        ProxyPassword = string.Empty;
        ProxyHttp10 = false;
        ProxyUserAgent = false;
        sConnexion = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + @"\QUABERELServer.dtb";
    }

    /// <summary>
    /// Loads the first Proxy row into the properties. With no row, they keep their current values;
    /// on any error, all nine are reset to their defaults.
    /// </summary>
    public void GetProxy()
    {
        appTrace.Write(TypeTrace.Data, "GetProxy");
        var conn = new SqliteConnection();
        conn.ConnectionString = sConnexion;
        var strQuery = string.Empty;
        try
        {
            conn.Open();
            strQuery = "select * from Proxy";
            var cmd = conn.CreateCommand();
            cmd.CommandText = strQuery;
            var reader = cmd.ExecuteReader();
            if (reader.Read())
            {
                ProxyUsed = reader.GetBoolean(reader.GetOrdinal("Used"));
                ProxyName = reader.GetString(reader.GetOrdinal("ProxyName"));
                // ProxyPort is read as a 32-bit integer, matching the decimal text SetProxy
                // writes.
                ProxyPort = reader.GetInt32(reader.GetOrdinal("ProxyPort"));
                ProxyAuthentication = reader.GetBoolean(reader.GetOrdinal("ProxyAuthentication"));
                ProxyDomain = reader.GetString(reader.GetOrdinal("ProxyDomain"));
                ProxyLogin = reader.GetString(reader.GetOrdinal("ProxyLogin"));
                ProxyPassword = reader.GetString(reader.GetOrdinal("ProxyPassword"));
                ProxyHttp10 = reader.GetBoolean(reader.GetOrdinal("ProxyHttp10"));
                ProxyUserAgent = reader.GetBoolean(reader.GetOrdinal("ProxyUserAgent"));
            }

            // The trace lists every setting except ProxyPassword.
            appTrace.Write(TypeTrace.Data,
                $@"GetProxy {ProxyUsed} {ProxyName} {ProxyPort} {ProxyAuthentication} {ProxyDomain} {ProxyLogin} {ProxyHttp10} {ProxyUserAgent}");
            reader.Close();
            reader.Dispose();
            cmd.Dispose();
        }
        catch (Exception ex)
        {
            appTrace.Write(TypeTrace.Error, "GetProxy error: " + ex.Message);
            ProxyUsed = false;
            ProxyName = string.Empty;
            ProxyPort = 0;
            ProxyAuthentication = false;
            ProxyDomain = string.Empty;
            ProxyLogin = string.Empty;
            ProxyPassword = string.Empty;
            ProxyHttp10 = false;
            ProxyUserAgent = false;
        }
        finally
        {
            if (conn.State == ConnectionState.Open)
                conn.Close();
        }
    }

    /// <summary>
    /// Formats the first Proxy row as a "Proxy" line followed by tab-indented "Name: value" lines.
    /// Returns an empty string when no row exists or any read fails.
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
            strQuery = "select * from Proxy";
            var cmd = conn.CreateCommand();
            cmd.CommandText = strQuery;
            var reader = cmd.ExecuteReader();
            if (reader.Read())
            {
                config = config + "Proxy" + Environment.NewLine;
                config = config + "\tProxyUsed: " + reader.GetBoolean(reader.GetOrdinal("Used")) + Environment.NewLine;
                config = config + "\tProxyName: " + reader.GetString(reader.GetOrdinal("ProxyName")) +
                         Environment.NewLine;
                config = config + "\tProxyPort: " + reader.GetInt32(reader.GetOrdinal("ProxyPort")) +
                         Environment.NewLine;
                config = config + "\tProxyAuthentication: " + reader.GetBoolean(reader.GetOrdinal("ProxyAuthentication")) +
                         Environment.NewLine;
                config = config + "\tProxyDomain: " + reader.GetString(reader.GetOrdinal("ProxyDomain")) +
                         Environment.NewLine;
                config = config + "\tProxyLogin: " + reader.GetString(reader.GetOrdinal("ProxyLogin")) +
                         Environment.NewLine;
                // The password column is never read here; a fixed run of asterisks is printed in
                // its place.
                config = config + "\tProxyPassword: " + "******************" + Environment.NewLine;
                config = config + "\tProxyHttp10: " + reader.GetBoolean(reader.GetOrdinal("ProxyHttp10")) +
                         Environment.NewLine;
                config = config + "\tProxyUserAgent: " + reader.GetBoolean(reader.GetOrdinal("ProxyUserAgent")) +
                         Environment.NewLine;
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
    /// Writes every property to Proxy in one statement chosen by a row count: an update if any row
    /// exists, otherwise an insert. Failures are logged and not passed to the caller.
    /// </summary>
    public void SetProxy()
    {
        appTrace.Write(TypeTrace.Data, "SetProxy");
        var conn = new SqliteConnection();
        conn.ConnectionString = sConnexion;
        var strQuery = string.Empty;
        var strQueryDebug = string.Empty;
        try
        {
            conn.Open();
            strQuery = "select count(*) from Proxy";
            var cmd = conn.CreateCommand();
            cmd.CommandText = strQuery;
            strQuery = string.Empty;
            var count = Convert.ToInt32(cmd.ExecuteScalar());
            if (count > 0)
            {
                // Text values have single quotes doubled inside their literals, e.g. it's becomes
                // 'it''s'. Booleans become 1 or 0, and the port becomes unquoted decimal text,
                // e.g. 8080. The update has no where clause, so every Proxy row receives these
                // values.
                strQuery = string.Format(
                    @"update Proxy set Used = {0}, ProxyName = '{1}', ProxyPort = {2}, ProxyAuthentication = {3}, ProxyDomain = '{4}', ProxyLogin = '{5}', ProxyPassword = '{6}', ProxyHttp10 = {7}, ProxyUserAgent = {8}",
                    ProxyUsed ? "1" : "0", ProxyName?.Replace("'", "''"), ProxyPort.ToString(), ProxyAuthentication ? "1" : "0",
                    ProxyDomain?.Replace("'", "''"), ProxyLogin?.Replace("'", "''"), ProxyPassword?.Replace("'", "''"),
                    ProxyHttp10 ? "1" : "0", ProxyUserAgent ? "1" : "0");
                // Logged copy of the same statement with the password masked; only strQuery is
                // executed.
                strQueryDebug = string.Format(
                    @"update Proxy set Used = {0}, ProxyName = '{1}', ProxyPort = {2}, ProxyAuthentication = {3}, ProxyDomain = '{4}', ProxyLogin = '{5}', ProxyPassword = '{6}', ProxyHttp10 = {7}, ProxyUserAgent = {8}",
                    ProxyUsed ? "1" : "0", ProxyName?.Replace("'", "''"), ProxyPort.ToString(), ProxyAuthentication ? "1" : "0",
                    ProxyDomain?.Replace("'", "''"), ProxyLogin?.Replace("'", "''"), "****************",
                    ProxyHttp10 ? "1" : "0", ProxyUserAgent ? "1" : "0");
            }
            else
            {
                strQuery = string.Format(
                    @"insert into Proxy (Used, ProxyName, ProxyPort, ProxyAuthentication, ProxyDomain, ProxyLogin, ProxyPassword, ProxyHttp10, ProxyUserAgent) values ({0}, '{1}', {2}, {3}, '{4}', '{5}', '{6}', {7}, {8})",
                    ProxyUsed ? "1" : "0", ProxyName?.Replace("'", "''"), ProxyPort.ToString(), ProxyAuthentication ? "1" : "0",
                    ProxyDomain?.Replace("'", "''"), ProxyLogin?.Replace("'", "''"), ProxyPassword?.Replace("'", "''"),
                    ProxyHttp10 ? "1" : "0", ProxyUserAgent ? "1" : "0");
                strQueryDebug = string.Format(
                    @"insert into Proxy (Used, ProxyName, ProxyPort, ProxyAuthentication, ProxyDomain, ProxyLogin, ProxyPassword, ProxyHttp10, ProxyUserAgent) values ({0}, '{1}', {2}, {3}, '{4}', '{5}', '{6}', {7}, {8})",
                    ProxyUsed ? "1" : "0", ProxyName?.Replace("'", "''"), ProxyPort.ToString(), ProxyAuthentication ? "1" : "0",
                    ProxyDomain?.Replace("'", "''"), ProxyLogin?.Replace("'", "''"), "****************",
                    ProxyHttp10 ? "1" : "0", ProxyUserAgent ? "1" : "0");
            }

            appTrace.Write(TypeTrace.Data, "SetProxy: " + strQueryDebug);
            // Reuses the command that ran the count, swapping in the write statement.
            cmd.CommandText = strQuery;
            var reader = cmd.ExecuteNonQuery();
            cmd.Dispose();
        }
        catch (Exception ex)
        {
            appTrace.Write(TypeTrace.Error, "SetProxy error: " + ex.Message);
        }
        finally
        {
            if (conn.State == ConnectionState.Open)
                conn.Close();
        }
    }
}
