/*
 * Reads and writes local settings kept in the database file QUABERELSettings.dtb: one
 * Communication row, one Parameter row, and the Collections list of ranges, single addresses and
 * hosts. QUABERELConfSettings holds these in three public fields. GetCommunication, GetParameter
 * and GetCollections copy rows into those fields, and the Set methods write the fields or given
 * values back, each opening and closing its own connection. Exceptions inside each database step
 * are caught and only written to the optional AppTrace, with GetCommunication and GetParameter
 * falling back to the defaults of QUABERELConfCommunication and QUABERELConfParameter.
 * GetCommunicationConfigurationAsText runs the three loaders in turn and formats the result as
 * text.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using CalviLor.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using static System.Net.Mime.MediaTypeNames;

namespace QUABEREL.Config
{


    #region QUABERELConfSettings
    /// <summary>
    /// Callers change ElmeFen, QuaberelParameter or QUABERELCollection and then call the matching
    /// Set method. The loaders overwrite those same fields, so any unsaved change is lost if a Get
    /// method or GetCommunicationConfigurationAsText runs first.
    /// </summary>
    public class QUABERELConfSettings
    {

        /// <summary>
        /// Starts with the QUABERELConfCommunication defaults protocolHTTP and 15, so reading it
        /// before GetCommunication gives those values and not the stored row.
        /// </summary>
        public  QUABERELConfCommunication ElmeFen = new QUABERELConfCommunication();
        /// <summary>
        /// Starts with the QUABERELConfParameter defaults until GetParameter loads the Parameter
        /// row. SetMethod and SetParameter save from this object, not from arguments, so it must be
        /// filled before they are called.
        /// </summary>
        public  QUABERELConfParameter QuaberelParameter = new QUABERELConfParameter();
        /// <summary>
        /// GetCollections clears and refills this list in database Id order. SetCollections writes
        /// it back whole, numbering rows by their position in the list.
        /// </summary>
        public List<IPCollection> QUABERELCollection = new List<IPCollection>();

        /// <summary>
        /// Holds the directory of the running assembly with any trailing backslash removed, so that
        /// appending the file name gives a single separator. For example, a root C:\ becomes C:,
        /// and the database path becomes C:\QUABERELSettings.dtb.
        /// </summary>
        private string sAbsolutePath= Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        private string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + "\\Traces";
        private string sLogFileName = string.Empty;

        /// <summary>
        /// Built once by a constructor and copied into a new connection by every database method.
        /// Since sAbsolutePath is only set in the constructors, the opened file stays the same for
        /// the whole life of the object.
        /// </summary>
        private string sConnexion = string.Empty;
        private AppTrace appTrace = null;
        public QUABERELConfSettings(AppTrace _appTrace)
        {
            appTrace = _appTrace;
            this.sConnexion = "Version=3,busy_timeout=1000,uri=file:" + this.sAbsolutePath + "\\QUABERELSettings.dtb";
        }
        public QUABERELConfSettings(AppTrace _appTrace, string path)
        {
            // The given path replaces the assembly directory as it is, without the
            // trailing-backslash trim done for the default. It is therefore expected to have no
            // final backslash.
            this.sAbsolutePath = path;
            appTrace = _appTrace;
            this.sConnexion = "Version=3,busy_timeout=1000,uri=file:" + this.sAbsolutePath + "\\QUABERELSettings.dtb";
        }
        /// <summary>
        /// Loads the single Communication row into ElmeFen. A missing table,
        /// unreadable row or exception falls back to "protocolHTTP" every 15. With no row, the
        /// current in-memory values are kept.
        /// </summary>
        public void GetCommunication()
        {
            if (this.appTrace != null)
               this.appTrace.Write(TypeTrace.LOCALCONFIG, "GetCommunication local");
            // A fresh connection is made for every call and closed in finally, so no connection
            // stays open between calls.
            SqliteConnection sqlConnection = new SqliteConnection();
            sqlConnection.ConnectionString = this.sConnexion;
            try
            {
                string sqlRequest=string.Empty;
                sqlConnection.Open();
                sqlRequest = "select * from Communication";
                IDbCommand sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandText = sqlRequest;
                IDataReader sqlReader = sqlCommand.ExecuteReader();
                // Only the first row is read; any further rows in Communication are ignored.
                if (sqlReader.Read())
                {
                    this.ElmeFen.Protocol = sqlReader.GetString(sqlReader.GetOrdinal("Protocol"));
                    this.ElmeFen.Value = sqlReader.GetInt32(sqlReader.GetOrdinal("Value"));

                    // An empty stored Protocol resets both fields. For example, a row with an
                    // empty Protocol and Value 30 loads as protocolHTTP and 15, and the stored 30
                    // is discarded.
                    if(string.IsNullOrEmpty(this.ElmeFen.Protocol))
                    {
                        this.ElmeFen.Protocol = "protocolHTTP";
                        this.ElmeFen.Value = 15;
                    }
                }
                sqlReader.Close();
                sqlReader.Dispose();
                sqlCommand.Dispose();
                if (this.appTrace != null)
                    this.appTrace.Write(TypeTrace.LOCALCONFIG, string.Format("GetCommunication {0} {1}", this.ElmeFen.Protocol, this.ElmeFen.Value));
            }
            catch (Exception e)
            {
                if (this.appTrace != null)
                    this.appTrace.Write(TypeTrace.ERROR, "GetCommunication local error: "  + e.Message);
                // A failed open, query or read lands here and resets both fields. The caller
                // therefore gets usable communication settings instead of an exception.
                this.ElmeFen.Protocol = "protocolHTTP";
                this.ElmeFen.Value = 15;
            }
            finally
            {
                if (sqlConnection.State == ConnectionState.Open) { sqlConnection.Close(); }
            }
            // Runs after the try, so it covers a stored zero as well as in-memory values kept when
            // no row exists. For example, a row protocolHTTP, 0 loads as protocolHTTP, 15, while
            // negative values are kept.
            if (this.ElmeFen.Value == 0)
                this.ElmeFen.Value = 15;
        }
        /// <summary>
        /// Loads the first Parameter row into QuaberelParameter. With no row the current values
        /// stay, and any exception sets all eight fields to the constructor defaults. The checks
        /// after the try then replace empty strings and zero numbers field by field.
        /// </summary>
        public void GetParameter()
        {
            if (this.appTrace != null)
                this.appTrace.Write(TypeTrace.LOCALCONFIG, "GetParameter local");
            SqliteConnection sqlConnection = new SqliteConnection();
            sqlConnection.ConnectionString = this.sConnexion;
            try
            {
                string sqlRequest = string.Empty;
                sqlConnection.Open();
                sqlRequest = "select * from Parameter";
                IDbCommand sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandText = sqlRequest;
                IDataReader sqlReader = sqlCommand.ExecuteReader();
                if (sqlReader.Read())
                {
                    this.QuaberelParameter.Method = sqlReader.GetString(sqlReader.GetOrdinal("Method"));
                    this.QuaberelParameter.Community = sqlReader.GetString(sqlReader.GetOrdinal("Community"));
                    // The Timeout and Retries columns feed SnmpTimeout and SnmpRetries. The insert
                    // statements in SetMethod, SetLanguage and SetParameter use the same column
                    // names, so a rename must touch all of them.
                    this.QuaberelParameter.SnmpTimeout = sqlReader.GetInt32(sqlReader.GetOrdinal("Timeout"));
                    this.QuaberelParameter.SnmpRetries = sqlReader.GetInt32(sqlReader.GetOrdinal("Retries"));
                    this.QuaberelParameter.RangeConnection = sqlReader.GetInt32(sqlReader.GetOrdinal("RangeConnection"));
                    this.QuaberelParameter.RangeTimeout = sqlReader.GetInt32(sqlReader.GetOrdinal("RangeTimeout"));
                    this.QuaberelParameter.CardName = sqlReader.GetString(sqlReader.GetOrdinal("CardName"));
                    this.QuaberelParameter.Language = sqlReader.GetString(sqlReader.GetOrdinal("Language"));
                }
                sqlReader.Close();
                sqlReader.Dispose();
                sqlCommand.Dispose();
            }
            catch (Exception e)
            {
                if (this.appTrace != null)
                    this.appTrace.Write(TypeTrace.ERROR, "GetParameter local error: " + e.Message);
                // These values match the QUABERELConfParameter constructor and the default columns
                // inserted by SetMethod and SetLanguage.
                this.QuaberelParameter.Method = "networkRange";
                QuaberelParameter.Community = "public";
                this.QuaberelParameter.SnmpTimeout = 5000;
                this.QuaberelParameter.SnmpRetries = 2;
                this.QuaberelParameter.RangeConnection = 5;
                this.QuaberelParameter.RangeTimeout = 250;
                this.QuaberelParameter.CardName = string.Empty;
                this.QuaberelParameter.Language = "lngFR";
            }
            finally
            {
                if (sqlConnection.State == ConnectionState.Open) { sqlConnection.Close(); }
            }
            // SnmpRetries and CardName are not checked here, so a stored 0 retries or an empty
            // card name stays. For example, a row with Timeout 0 and Retries 0 loads as 5000 and
            // 0.
            if(string.IsNullOrEmpty(this.QuaberelParameter.Method))
                this.QuaberelParameter.Method = "networkRange";
            if (string.IsNullOrEmpty(this.QuaberelParameter.Community))
                this.QuaberelParameter.Community = "public";
            if (string.IsNullOrEmpty(this.QuaberelParameter.Language))
                this.QuaberelParameter.Language = "lngFR";
            if (this.QuaberelParameter.SnmpTimeout == 0)
                this.QuaberelParameter.SnmpTimeout = 5000;
            if (this.QuaberelParameter.RangeConnection == 0)
                this.QuaberelParameter.RangeConnection = 5;
            if (this.QuaberelParameter.RangeTimeout == 0)
                this.QuaberelParameter.RangeTimeout = 250;
            if (this.appTrace != null)
                this.appTrace.Write(TypeTrace.LOCALCONFIG, string.Format("GetParameter {0} {1} {2} {3} {4} {5} {6}", this.QuaberelParameter.Method, this.QuaberelParameter.Community, this.QuaberelParameter.SnmpTimeout,
                    this.QuaberelParameter.SnmpRetries, this.QuaberelParameter.RangeConnection, this.QuaberelParameter.RangeTimeout, this.QuaberelParameter.CardName));
        }
        /// <summary>
        /// Reads only the Language column and returns it without touching QuaberelParameter. No
        /// row, an empty value or an error all give lngFR.
        /// </summary>
        public string GetLanguage()
        {
            if (this.appTrace != null)
                this.appTrace.Write(TypeTrace.LOCALCONFIG, "GetLanguage local");
            string language = "lngFR";
            SqliteConnection sqlConnection = new SqliteConnection();
            sqlConnection.ConnectionString = this.sConnexion;
            try
            {
                string sqlRequest = string.Empty;
                sqlConnection.Open();
                sqlRequest = "select Language from Parameter";
                IDbCommand sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandText = sqlRequest;
                IDataReader sqlReader = sqlCommand.ExecuteReader();
                if (sqlReader.Read())
                {
                    language = sqlReader.GetString(sqlReader.GetOrdinal("Language"));
                    if(string.IsNullOrEmpty(language))
                        language = "lngFR";
                }
                sqlReader.Close();
                sqlReader.Dispose();
                sqlCommand.Dispose();
            }
            catch (Exception e)
            {
                if (this.appTrace != null)
                    this.appTrace.Write(TypeTrace.ERROR, "GetLanguage local error: " + e.Message);
                language = "lngFR";
            }
            finally
            {
                if (sqlConnection.State == ConnectionState.Open) { sqlConnection.Close(); }
            }
            if (this.appTrace != null)
                this.appTrace.Write(TypeTrace.LOCALCONFIG, string.Format("GetLanguage {0}", language));
            return language;
        }
        /// <summary>
        /// Reloads all three groups from the database through GetCommunication, GetParameter and
        /// GetCollections before formatting, so the text shows stored values or their defaults,
        /// never unsaved field changes. Each group becomes a header line followed by tab-indented
        /// lines, and calling this also replaces the in-memory fields.
        /// </summary>
        public string GetCommunicationConfigurationAsText()
        {
            if (this.appTrace != null)
                this.appTrace.Write(TypeTrace.LOCALCONFIG, "GetConfigurationAsText local Start");
            string configuration = string.Empty;
            this.GetCommunication();
            configuration += "Communication" + Environment.NewLine;
            configuration += "\tProtocol: " + ElmeFen.Protocol + Environment.NewLine;
            configuration += "\tValue: " + ElmeFen.Value.ToString() + Environment.NewLine;
            this.GetParameter();
            configuration += "Parameter" + Environment.NewLine;
            configuration += "\tLanguage: " + QuaberelParameter.Language + Environment.NewLine;
            configuration += "\tMethod: " + QuaberelParameter.Method + Environment.NewLine;
            configuration += "\tCommunity: " + QuaberelParameter.Community + Environment.NewLine;
            configuration += "\tSnmpTimeout: " + QuaberelParameter.SnmpTimeout.ToString() + Environment.NewLine;
            configuration += "\tSnmpRetries: " + QuaberelParameter.SnmpRetries.ToString() + Environment.NewLine;
            configuration += "\tCardName: " + QuaberelParameter.CardName + Environment.NewLine;
            configuration += "\tRangeConnection: " + QuaberelParameter.RangeConnection.ToString() + Environment.NewLine;
            configuration += "\tRangeTimeout: " + QuaberelParameter.RangeTimeout.ToString() + Environment.NewLine;
            this.GetCollections();
            configuration += "Collection - Range" + Environment.NewLine;
            // The list is scanned three times, once per ObjectType, so the output is grouped as
            // Range, IP, Host while keeping Id order inside each group. Entries with any other
            // ObjectType are not printed at all.
            foreach (IPCollection IPcollection in this.QUABERELCollection)
            {
                if (IPcollection.ObjectType == (int)TypeIPCollection.Range)
                {
                    // Range lines show StartIp - EndIp followed by the SNMP settings. For example,
                    // a range with version 1, 2 retries, timeout 5000 and community public ends
                    // with Version [1] Retries [2] Timeout [5000] Community [public].
                    configuration += "\t" + IPcollection.StartIp + " - " + IPcollection.EndIp  + " - " +
                    string.Format("Version [{0}] Retries [{1}] Timeout [{2}] Community [{3}]", IPcollection.SnmpVersion, IPcollection.SnmpRetries, IPcollection.SnmpTimeout, IPcollection.SnmpCommunity) + Environment.NewLine;
                }
            }
            configuration += "Collection - IP" + Environment.NewLine;
            foreach (IPCollection IPcollection in this.QUABERELCollection)
            {
                if (IPcollection.ObjectType == (int)TypeIPCollection.IP)
                {
                    // Single IP and Host entries print only StartIp; their EndIp is left out.
                    configuration += "\t" + IPcollection.StartIp  + " - " +
                    String.Format("Version [{0}] Retries [{1}] Timeout [{2}] Community [{3}]", IPcollection.SnmpVersion, IPcollection.SnmpRetries, IPcollection.SnmpTimeout, IPcollection.SnmpCommunity) + Environment.NewLine;
                }
            }
            configuration += "Collection - Host" + Environment.NewLine;
            foreach (IPCollection IPcollection in this.QUABERELCollection)
            {
                if (IPcollection.ObjectType == (int)TypeIPCollection.Host)
                {
                    configuration += "\t" + IPcollection.StartIp  + " - " +
                    String.Format("Version [{0}] Retries [{1}] Timeout [{2}] Community [{3}]", IPcollection.SnmpVersion, IPcollection.SnmpRetries, IPcollection.SnmpTimeout, IPcollection.SnmpCommunity) + Environment.NewLine;
                }
            }
            if (this.appTrace != null)
                this.appTrace.Write(TypeTrace.LOCALCONFIG, "GetConfigurationAsText local End");
            return configuration;
        }
        /// <summary>
        /// Saves ElmeFen as the single Communication row, updating it if any row
        /// exists and inserting it otherwise. Errors are only traced, so the caller is not told
        /// about a failed save.
        /// </summary>
        public void SetCommunication()
        {
            if (this.appTrace != null)
                this.appTrace.Write(TypeTrace.LOCALCONFIG, "SetCommunication local");
            SqliteConnection sqlConnection = new SqliteConnection();
            sqlConnection.ConnectionString = this.sConnexion;

            try
            {
                string sqlRequest = string.Empty;
                // A zero Value is set to 15 in ElmeFen itself before saving, so the object and the
                // stored row agree with what GetCommunication would load.
                if (this.ElmeFen.Value == 0)
                    this.ElmeFen.Value = 15;
                sqlConnection.Open();
                sqlRequest = "select count(*) from Communication";
                IDbCommand sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandText = sqlRequest;
                sqlRequest = string.Empty;
                // The row count chooses between update and insert. The update has no where clause,
                // so it rewrites every Communication row and keeps them all equal.
                int count = Convert.ToInt32(sqlCommand.ExecuteScalar());
                if (count > 0)
                {
                    // Doubling single quotes keeps a quote inside the SQL string literal, so a'b
                    // is written as 'a''b'. A null Protocol formats as an empty string, which
                    // GetCommunication later turns into protocolHTTP with Value 15.
                    sqlRequest = string.Format("update Communication set Protocol = '{0}', Value = {1}", this.ElmeFen.Protocol?.Replace("'", "''"), this.ElmeFen.Value.ToString());
                }
                else
                {
                    sqlRequest = string.Format("insert into Communication (Protocol, Value) values ('{0}', {1})", this.ElmeFen.Protocol?.Replace("'", "''"), this.ElmeFen.Value.ToString());
                }
                if (this.appTrace != null)
                    this.appTrace.Write(TypeTrace.LOCALCONFIG, "SetCommunication local: " + sqlRequest);
                sqlCommand.CommandText = sqlRequest;
                sqlCommand.ExecuteNonQuery();
                sqlCommand.Dispose();
            }
            catch (Exception e)
            {
                if (this.appTrace != null)
                    this.appTrace.Write(TypeTrace.ERROR, "SetCommunication local error: " + e.Message);
            }
            finally
            {
                if (sqlConnection.State == ConnectionState.Open) { sqlConnection.Close(); }
            }
        }
        /// <summary>
        /// Reads only the Protocol column and does not update ElmeFen. Its fallback is http, not
        /// the protocolHTTP used by GetCommunication and QUABERELConfCommunication, so the two
        /// readers return different text when no row exists or the read fails.
        /// </summary>
        public string GetProtocol()
        {
            if (this.appTrace != null)
                this.appTrace.Write(TypeTrace.LOCALCONFIG, "GetProtocol local");
            string protocol = "http";
            SqliteConnection sqlConnection = new SqliteConnection();
            sqlConnection.ConnectionString = this.sConnexion;
            try
            {
                string sqlRequest = string.Empty;
                sqlConnection.Open();
                sqlRequest = "select Protocol from Communication";
                IDbCommand sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandText = sqlRequest;
                IDataReader sqlReader = sqlCommand.ExecuteReader();
                if (sqlReader.Read())
                {
                    protocol = sqlReader.GetString(sqlReader.GetOrdinal("Protocol"));
                    if (string.IsNullOrEmpty(protocol))
                        protocol = "http";
                }
                sqlReader.Close();
                sqlReader.Dispose();
                sqlCommand.Dispose();
            }
            catch (Exception e)
            {
                if (this.appTrace != null)
                    this.appTrace.Write(TypeTrace.ERROR, "GetProtocol local error: " + e.Message);
                protocol = "http";
            }
            finally
            {
                if (sqlConnection.State == ConnectionState.Open) { sqlConnection.Close(); }
            }
            if (this.appTrace != null)
                this.appTrace.Write(TypeTrace.LOCALCONFIG, string.Format("GetProtocol {0}", protocol));
            return protocol;
        }
        /// <summary>
        /// Writes only the Protocol column and leaves the stored Value alone. When Communication
        /// has no row, it inserts one with Value 15, the same default used elsewhere.
        /// </summary>
        public void SetProtocol(string newProtocol)
        {
            if (this.appTrace != null)
                this.appTrace.Write(TypeTrace.LOCALCONFIG, "SetProtocol local");
            SqliteConnection sqlConnection = new SqliteConnection();
            sqlConnection.ConnectionString = this.sConnexion;

            try
            {
                string sqlRequest = string.Empty;
                sqlConnection.Open();
                sqlRequest = "select count(*) from Communication";
                IDbCommand sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandText = sqlRequest;
                sqlRequest = string.Empty;
                int count = Convert.ToInt32(sqlCommand.ExecuteScalar());
                if (count > 0)
                {
                    sqlRequest = string.Format("update Communication set Protocol = '{0}'", newProtocol?.Replace("'", "''"));
                }
                else
                {
                    sqlRequest = string.Format("insert into Communication (Protocol, Value) values ('{0}', {1})", newProtocol?.Replace("'", "''"), 15);
                }
                if (this.appTrace != null)
                    this.appTrace.Write(TypeTrace.LOCALCONFIG, "SetProtocol local: " + sqlRequest);
                // ElmeFen.Protocol changes before the statement runs, so it keeps the new value
                // even if the write then fails.
                this.ElmeFen.Protocol = newProtocol;
                sqlCommand.CommandText = sqlRequest;
                sqlCommand.ExecuteNonQuery();
                sqlCommand.Dispose();
            }
            catch (Exception e)
            {
                if (this.appTrace != null)
                    this.appTrace.Write(TypeTrace.ERROR, "SetProtocol local error: " + e.Message);
            }
            finally
            {
                if (sqlConnection.State == ConnectionState.Open) { sqlConnection.Close(); }
            }
        }
        /// <summary>
        /// Stores only the Method field. When Parameter is empty, the other columns are filled with
        /// the same defaults as QUABERELConfParameter.
        /// </summary>
        public void SetMethod()
        {
            if (this.appTrace != null)
                this.appTrace.Write(TypeTrace.LOCALCONFIG, "SetMethod local");
            SqliteConnection sqlConnection = new SqliteConnection();
            sqlConnection.ConnectionString = this.sConnexion;

            try
            {
                string sqlRequest = string.Empty;
                sqlConnection.Open();
                sqlRequest = "select count(*) from Parameter";
                IDbCommand sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandText = sqlRequest;
                sqlRequest = string.Empty;
                int count = Convert.ToInt32(sqlCommand.ExecuteScalar());
                if (count > 0)
                {
                    // The value comes from QuaberelParameter.Method, so callers set that field
                    // first. The update has no where clause and changes every Parameter row.
                    sqlRequest = string.Format("update Parameter set Method = '{0}'", this.QuaberelParameter.Method?.Replace("'", "''"));
                }
                else
                {
                    sqlRequest = string.Format("insert into Parameter (Method, Community, Timeout, Retries, RangeConnection, RangeTimeout, CardName, Language) " +
                    "values ('{0}', '{1}', {2}, {3}, {4}, {5}, '{6}', '{7}')",
                        this.QuaberelParameter.Method?.Replace("'", "''"), "public", 5000, 2, 5, 250, "", "lngFR");
                }
                if (this.appTrace != null)
                    this.appTrace.Write(TypeTrace.LOCALCONFIG, "SetMethod local : " + sqlRequest);
                sqlCommand.CommandText = sqlRequest;
                sqlCommand.ExecuteNonQuery();
                sqlCommand.Dispose();
            }
            catch (Exception e)
            {
                if (this.appTrace != null)
                    this.appTrace.Write(TypeTrace.ERROR, "SetMethod local error: " + e.Message);
            }
            finally
            {
                if (sqlConnection.State == ConnectionState.Open) { sqlConnection.Close(); }
            }
        }
        /// <summary>
        /// Takes the language as an argument rather than from QuaberelParameter, stores it, and
        /// copies it into QuaberelParameter.Language. With no Parameter row, it inserts one
        /// carrying the QUABERELConfParameter defaults plus the new language.
        /// </summary>
        public void SetLanguage(string newLanguage)
        {
            if (this.appTrace != null)
                this.appTrace.Write(TypeTrace.LOCALCONFIG, "SetLanguage local");
            SqliteConnection sqlConnection = new SqliteConnection();
            sqlConnection.ConnectionString = this.sConnexion;

            try
            {
                string sqlRequest = string.Empty;
                sqlConnection.Open();
                sqlRequest = "select count(*) from Parameter";
                IDbCommand sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandText = sqlRequest;
                sqlRequest = string.Empty;
                int count = Convert.ToInt32(sqlCommand.ExecuteScalar());
                if (count > 0)
                {
                    sqlRequest = string.Format("update Parameter set Language = '{0}'", newLanguage?.Replace("'", "''"));
                }
                else
                {
                    sqlRequest = string.Format("insert into Parameter (Method, Community, Timeout, Retries, RangeConnection, RangeTimeout, CardName, Language) " +
                    "values ('{0}', '{1}', {2}, {3}, {4}, {5}, '{6}', '{7}')",
                        "networkRange", "public", 5000, 2, 5, 250, "", newLanguage?.Replace("'", "''"));
                }
                if (this.appTrace != null)
                    this.appTrace.Write(TypeTrace.LOCALCONFIG, "SetLanguage local: " + sqlRequest);
                // As in SetProtocol, the field changes before the write runs and is not restored
                // if the write fails.
                this.QuaberelParameter.Language = newLanguage;
                sqlCommand.CommandText = sqlRequest;
                sqlCommand.ExecuteNonQuery();
                sqlCommand.Dispose();
            }
            catch (Exception e)
            {
                if (this.appTrace != null)
                    this.appTrace.Write(TypeTrace.ERROR, "SetLanguage local error: " + e.Message);
            }
            finally
            {
                if (sqlConnection.State == ConnectionState.Open) { sqlConnection.Close(); }
            }
        }
        /// <summary>
        /// Saves QuaberelParameter into the Parameter row. The update leaves the Language column
        /// alone, which SetLanguage writes, while a first insert stores Language too.
        /// </summary>
        public void SetParameter()
        {
            if (this.appTrace != null)
                this.appTrace.Write(TypeTrace.LOCALCONFIG, "SetParameter local");
            SqliteConnection sqlConnection = new SqliteConnection();
            sqlConnection.ConnectionString = this.sConnexion;

            try
            {
                string sqlRequest = string.Empty;
                sqlConnection.Open();
                IDbCommand sqlCommand = sqlConnection.CreateCommand();
                // With the networkBroadcast method, the Ranges and Hosts tables are emptied before
                // saving; the Collections table is not touched. These deletes run outside any
                // transaction, so they remain even if the later Parameter write fails.
                if (this.QuaberelParameter.Method == "networkBroadcast")
                {
                    if (this.appTrace != null)
                        this.appTrace.Write(TypeTrace.LOCALCONFIG, "SetParameter: delete from Ranges");
                    sqlCommand.CommandText = "delete from Ranges";
                    sqlCommand.ExecuteNonQuery();
                    if (this.appTrace != null)
                        this.appTrace.Write(TypeTrace.LOCALCONFIG, "SetParameter: delete from Hosts");
                    sqlCommand.CommandText = "delete from Hosts";
                    sqlCommand.ExecuteNonQuery();
                }
                sqlRequest = "select count(*) from Parameter";
                sqlCommand.CommandText = sqlRequest;
                sqlRequest = string.Empty;
                int count = Convert.ToInt32(sqlCommand.ExecuteScalar());

                if (count > 0)
                {
                    // Community and CardName use a plain Replace, so both must be non-null: a null
                    // throws, the catch traces it, and no Parameter row is written. Method may be
                    // null and is then stored as an empty string.
                    sqlRequest = string.Format("update Parameter set Method = '{0}', Community = '{1}', Timeout = {2}, Retries = {3}, RangeConnection = {4}, RangeTimeout = {5}, CardName = '{6}'",
                        QuaberelParameter.Method?.Replace("'", "''"), QuaberelParameter.Community.Replace("'", "''"), QuaberelParameter.SnmpTimeout, QuaberelParameter.SnmpRetries, QuaberelParameter.RangeConnection, QuaberelParameter.RangeTimeout, QuaberelParameter.CardName.Replace("'", "''"));
                }
                else
                {
                    // A first insert stores every field, Method and Language included, from
                    // QuaberelParameter.
                    sqlRequest = string.Format("insert into Parameter (Method, Community, Timeout, Retries, RangeConnection, RangeTimeout, CardName, Language) " +
                    "values ('{0}', '{1}', {2}, {3}, {4}, {5}, '{6}', '{7}')",
                        QuaberelParameter.Method?.Replace("'", "''"), QuaberelParameter.Community.Replace("'", "''"), QuaberelParameter.SnmpTimeout, QuaberelParameter.SnmpRetries, QuaberelParameter.RangeConnection, QuaberelParameter.RangeTimeout, QuaberelParameter.CardName.Replace("'", "''"), QuaberelParameter.Language?.Replace("'", "''"));
                }
                if (this.appTrace != null)
                    this.appTrace.Write(TypeTrace.LOCALCONFIG, "SetParameter local: " + sqlRequest);
                sqlCommand.CommandText = sqlRequest;
                sqlCommand.ExecuteNonQuery();
                sqlCommand.Dispose();
            }
            catch (Exception e)
            {
                if (this.appTrace != null)
                    this.appTrace.Write(TypeTrace.ERROR, "SetParameter local error: " + e.Message);
            }
            finally
            {
                if (sqlConnection.State == ConnectionState.Open) { sqlConnection.Close(); }
            }
        }
        /// <summary>
        /// Rebuilds QUABERELCollection from Collections in Id order. The list is cleared first and
        /// cleared again on any error, so a failure partway through leaves it empty rather than
        /// partly filled. No defaults are applied to the rows read.
        /// </summary>
        public void GetCollections()
        {
            if (this.appTrace != null)
                this.appTrace.Write(TypeTrace.LOCALCONFIG, "GetCollections local");
            this.QUABERELCollection.Clear();
            SqliteConnection sqlConnection = new SqliteConnection();
            sqlConnection.ConnectionString = this.sConnexion;
            try
            {
                string sqlRequest = string.Empty;
                sqlConnection.Open();
                sqlRequest = "select * from Collections order by Id asc";
                IDbCommand sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandText = sqlRequest;
                IDataReader sqlReader = sqlCommand.ExecuteReader();
                while (sqlReader.Read())
                {
                    IPCollection IPcollection = new IPCollection();
                    // ObjectType is stored as an integer and later compared with the
                    // TypeIPCollection values cast to int.
                    IPcollection.ObjectType = sqlReader.GetInt32(sqlReader.GetOrdinal("ObjectType"));
                    IPcollection.StartIp = sqlReader.GetString(sqlReader.GetOrdinal("StartIp"));
                    IPcollection.EndIp = sqlReader.GetString(sqlReader.GetOrdinal("EndIp"));
                    IPcollection.SnmpTimeout = sqlReader.GetInt32(sqlReader.GetOrdinal("SnmpTimeout"));
                    IPcollection.SnmpRetries = sqlReader.GetInt32(sqlReader.GetOrdinal("SnmpRetries"));
                    IPcollection.SnmpVersion = sqlReader.GetInt32(sqlReader.GetOrdinal("SnmpVersion"));
                    IPcollection.SnmpCommunity = sqlReader.GetString(sqlReader.GetOrdinal("SnmpCommunity"));
                    IPcollection.SnmpSecurity= sqlReader.GetString(sqlReader.GetOrdinal("SnmpSecurity"));
                    this.QUABERELCollection.Add(IPcollection);
                }
                sqlReader.Close();
                sqlReader.Dispose();
                sqlCommand.Dispose();
            }
            catch (Exception e)
            {
                if (this.appTrace != null)
                    this.appTrace.Write(TypeTrace.WARNING, "GetCollections from local database error: " + e.ToString());
                // Rows added before the failing one are dropped here, so the list holds either
                // every row or none.
                this.QUABERELCollection.Clear();
            }
            finally
            {
                if (sqlConnection.State == ConnectionState.Open) { sqlConnection.Close(); }
            }
            if (this.appTrace != null)
                this.appTrace.Write(TypeTrace.LOCALCONFIG, string.Format("GetCollections {0} ", this.QUABERELCollection.Count));
        }
        /// <summary>
        /// Replaces the whole Collections table with the contents of QUABERELCollection. An empty
        /// list leaves the table empty.
        /// </summary>
        public void SetCollections()
        {
            if (this.appTrace != null)
                this.appTrace.Write(TypeTrace.LOCALCONFIG, "SetCollections local");
            SqliteConnection sqlConnection = new SqliteConnection();
            sqlConnection.ConnectionString = this.sConnexion;
            try
            {
                string sqlRequest = string.Empty;
                sqlConnection.Open();
                IDbCommand sqlCommand = sqlConnection.CreateCommand();
                // The delete and all the inserts run in one transaction, and Commit is reached
                // only when every row succeeds. Disposing without Commit rolls them back.
                using (var transaction = sqlConnection.BeginTransaction())
                {
                    sqlRequest = "delete from Collections";
                    sqlCommand.CommandText = sqlRequest;
                    // Collections is emptied inside the transaction, so if an insert fails the
                    // rollback restores the old rows.
                    sqlCommand.ExecuteNonQuery();
                    if (this.appTrace != null)
                        this.appTrace.Write(TypeTrace.LOCALCONFIG, "SetCollections local: " + sqlRequest);
                    // Ids are renumbered from 1 in list order, ignoring any earlier Ids; a list of
                    // three entries is stored as Ids 1, 2 and 3.
                    int IdCollection = 1;
                    if (this.appTrace != null)
                        this.appTrace.Write(TypeTrace.LOCALCONFIG, string.Format("SetCollections info: Collection [{0}]]", this.QUABERELCollection.Count));
                    sqlRequest = "INSERT INTO Collections (" + 
                        "Id, " + 
                        "ObjectType, " + 
                        "StartIp, " + 
                        "EndIp, " + 
                        "SnmpTimeout, " + 
                        "SnmpRetries, " + 
                        "SnmpVersion, " + 
                        "SnmpCommunity, " + 
                        "SnmpSecurity) VALUES ($Id, $ObjectType, $StartIp, $EndIp, $SnmpTimeout, $SnmpRetries, $SnmpVersion, $SnmpCommunity, $SnmpSecurity );";

                    sqlCommand.CommandText = sqlRequest;
                    // The parameters are created and added once. The loop below only changes their
                    // values and reruns the same command for each entry.
                    IDbDataParameter paramId = sqlCommand.CreateParameter();
                    paramId.ParameterName = "Id";
                    sqlCommand.Parameters.Add(paramId);
                    IDbDataParameter paramObjectType = sqlCommand.CreateParameter();
                    paramObjectType.ParameterName = "ObjectType";
                    sqlCommand.Parameters.Add(paramObjectType);
                    IDbDataParameter paramStartIp = sqlCommand.CreateParameter();
                    paramStartIp.ParameterName = "StartIp";
                    sqlCommand.Parameters.Add(paramStartIp);
                    IDbDataParameter paramEndIp = sqlCommand.CreateParameter();
                    paramEndIp.ParameterName = "EndIp";
                    sqlCommand.Parameters.Add(paramEndIp);
                    IDbDataParameter paramSnmpTimeout = sqlCommand.CreateParameter();
                    paramSnmpTimeout.ParameterName = "SnmpTimeout";
                    sqlCommand.Parameters.Add(paramSnmpTimeout);
                    IDbDataParameter paramSnmpRetries = sqlCommand.CreateParameter();
                    paramSnmpRetries.ParameterName = "SnmpRetries";
                    sqlCommand.Parameters.Add(paramSnmpRetries);
                    IDbDataParameter paramSnmpVersion = sqlCommand.CreateParameter();
                    paramSnmpVersion.ParameterName = "SnmpVersion";
                    sqlCommand.Parameters.Add(paramSnmpVersion);
                    IDbDataParameter paramSnmpCommunity = sqlCommand.CreateParameter();
                    paramSnmpCommunity.ParameterName = "SnmpCommunity";
                    sqlCommand.Parameters.Add(paramSnmpCommunity);
                    IDbDataParameter paramSnmpSecurity = sqlCommand.CreateParameter();
                    paramSnmpSecurity.ParameterName = "SnmpSecurity";
                    sqlCommand.Parameters.Add(paramSnmpSecurity);
                    foreach (IPCollection  IPcollection in this.QUABERELCollection)
                    {
                        // A null SnmpSecurity is replaced on the list item itself, so the
                        // in-memory entry also holds an empty string afterwards.
                        if(IPcollection.SnmpSecurity== null) { IPcollection.SnmpSecurity = ""; }
                        paramId.Value = IdCollection;
                        // Numeric fields are passed in their string forms; GetCollections reads
                        // the same columns back with GetInt32.
                        paramObjectType.Value = IPcollection.ObjectType.ToString();
                        paramStartIp.Value = IPcollection.StartIp;
                        paramEndIp.Value = IPcollection.EndIp;
                        paramSnmpTimeout.Value = IPcollection.SnmpTimeout.ToString();
                        paramSnmpRetries.Value = IPcollection.SnmpRetries.ToString();
                        paramSnmpVersion.Value = IPcollection.SnmpVersion.ToString();
                        paramSnmpCommunity.Value = IPcollection.SnmpCommunity;
                        paramSnmpSecurity.Value = IPcollection.SnmpSecurity;
                        sqlCommand.ExecuteNonQuery();
                        IdCollection += 1;
                    }
                    transaction.Commit();
                }
                
                sqlCommand.Dispose();
            }
            catch (Exception e)
            {
                if (this.appTrace != null)
                    this.appTrace.Write(TypeTrace.WARNING, "SetCollections into local database error : " + e.ToString());
            }
            finally
            {
                if (sqlConnection.State == ConnectionState.Open) { sqlConnection.Close(); }
            }
            if (this.appTrace != null)
                this.appTrace.Write(TypeTrace.LOCALCONFIG, "SetCollections local fin");
        }
    }
    #endregion QUABERELConfSettings
    #region Settings
    /// <summary>
    /// The defaults protocolHTTP and 15 are the same values GetCommunication falls back to, so a
    /// new object and a failed load look alike.
    /// </summary>
    public class QUABERELConfCommunication
    {
        public string Protocol { get; set; }
        public int Value { get; set; }
        public QUABERELConfCommunication()
        {
            this.Protocol = "protocolHTTP";
            this.Value = 15;
        }
    }
    /// <summary>
    /// The constructor defaults equal the fallbacks in GetParameter and the default columns
    /// inserted by SetMethod and SetLanguage. Changing one without the others makes a fresh object
    /// differ from a failed load or a first saved row.
    /// </summary>
    public class QUABERELConfParameter
    {
        public string Method { get; set; }
        public string Community { get; set; }
        public int SnmpTimeout { get; set; }
        public int SnmpRetries { get; set; }
        public int RangeConnection { get; set; }
        public int RangeTimeout { get; set; }
        public string CardName { get; set; }
        public string Language { get; set; }
        public QUABERELConfParameter()
        {
            this.Method = "networkRange";
            this.Community = "public";
            this.SnmpTimeout = 5000;
            // A stored SnmpRetries of 0 is not replaced by this 2; only the catch in GetParameter
            // restores it.
            this.SnmpRetries = 2;
            this.RangeConnection = 5;
            this.RangeTimeout = 250;
            this.CardName = string.Empty;
            this.Language = "lngFR";
        }
    }
    #endregion Settings
}
