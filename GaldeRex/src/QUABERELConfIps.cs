/*
 * Keeps a SQLite device table and the public QuaberelIPs list in step. GetIps fills the list from
 * the table, callers edit it, and SetIps writes it back by replacing every row. The two count
 * methods and GetUniqueIP query the table directly and leave the list alone, except that a failure
 * in GetUniqueIP empties it. GetConfigurationAsText calls GetIps first, so it drops any list edits
 * not yet saved with SetIps. Database errors inside each try block are caught and traced, so a
 * count of 0, an empty list or an entry with an empty ip is also what a failure looks like.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.IO;

using System.Data;
using CalviLor.Client;

using Quaberel.DataCollectionIntelligence.Functions;

namespace QUABEREL.Config
{
    /// <summary>
    /// Loads and saves the list of devices to poll from the CollectIp table of QUABERELIp.dtb, next
    /// to the executing assembly. Every method opens and closes its own connection, so instances
    /// hold no open database state between calls.
    /// </summary>
    public class QUABERELConfIPs
    {
        #region Properties
        /// <summary>
        /// This is the working list shared by GetIps, GetConfigurationAsText and SetIps. GetIps
        /// refills it and SetIps saves exactly its contents, so edits made between the two calls
        /// are what gets stored. As a public field, callers can also replace it outright.
        /// </summary>
        public List<QUABERELScanIP> QuaberelIPs = new List<QUABERELScanIP>();
        // Attributs
        string sAbsolutePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + @"\Traces";
        string sLogFileName = string.Empty;
        string sConnexion  = string.Empty;
        /// <summary>
        /// May be null; every method here except GetConfigurationAsText checks it before tracing.
        /// </summary>
        AppTrace appTrace = null;
        #endregion

        #region Constructors
        /// <summary>
        /// No database access happens here; the file is first opened by whichever method runs
        /// first.
        /// </summary>
        public QUABERELConfIPs(AppTrace _appTrace)
        {
            appTrace = _appTrace;
            // Every method opens its own connection with this string. sAbsolutePath had its
            // trailing backslash trimmed, so a root folder does not double the separator: "C:\"
            // becomes "C:", giving "C:\QUABERELIp.dtb".
            sConnexion = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + @"\QUABERELIp.dtb";
        }
        #endregion

        #region Public_Functions

        //GetUnique count
        public int GetUniqueCollectedIpCount()
        {
            // return the number of unique collected IP
            int result = 0;
            // Counts distinct addresses, so with rows A, A, B it returns 2. count(distinct) still
            // counts an empty address, which GetIps would skip.
            if (appTrace != null)
                appTrace.Write(TypeTrace.Function, "Start GetUniqueCollectedIpCount...");

            using (SqliteConnection connection = new SqliteConnection(sConnexion))
            {
                try
                {
                    connection.Open();
                    IDbCommand cmd = connection.CreateCommand();
                    // first, compute IP with "collect" assigned and unique
                    cmd.CommandText = "select count(distinct(IpAddress)) from CollectIp";
                    // ExecuteScalar returns the single count value; Convert.ToInt32 turns it into
                    // an int whatever numeric type the provider hands back.
                    result = Convert.ToInt32(cmd.ExecuteScalar());
                    // A zero is retried once on the same open command. A second zero is returned
                    // as is, so a truly empty table costs two queries.
                    if (result == 0)
                    {
                        // detect a problem of db handling. As to detect number of unique IP, let's try a second time
                        if (appTrace != null)
                            appTrace.Write(TypeTrace.Warning, "No result, new try to detect number of IP");
                        result = Convert.ToInt32(cmd.ExecuteScalar());
                    }
                }
                catch (Exception ex)
                {
                    // A failure can only happen before result got a non-zero value, so the method
                    // returns 0 and callers cannot tell a failure from an empty table.
                    if (appTrace != null)
                        appTrace.Write(TypeTrace.Error, "GetUniqueCollectedIpCount error: " + ex);
                }
                finally
                {
                    // Close matters only when the try got past Open; the using block disposes the
                    // connection either way.
                    if (connection.State == ConnectionState.Open)
                        connection.Close();
                }
            }
            if (appTrace != null)
                appTrace.Write(TypeTrace.Function, "End GetUniqueCollectedIpCount: " + result.ToString());

            return result;
        }
        /// <summary>
        /// Counts every row, duplicates included, so rows A, A, B give 3. It uses the same
        /// retry-once-on-zero and the same 0-on-failure as the distinct count.
        /// </summary>
        public int GetCollectedIpCount()
        {
            // return the number of collected IP
            int result = 0;
            if (appTrace != null)
                appTrace.Write(TypeTrace.Function, "Start GetCollectedIpCount...");

            using (SqliteConnection connection = new SqliteConnection(sConnexion))                       
            {
                try
                {
                    connection.Open();
                    IDbCommand cmd = connection.CreateCommand();
                    // first, compute IP with "collect" assigned
                    cmd.CommandText = "select count(*) from CollectIp";
                    result = Convert.ToInt32(cmd.ExecuteScalar());
                    if (result == 0)
                    {
                        // detect a problem of db handling. As to detect number of IP, let's try a second time
                        if (appTrace != null)
                            appTrace.Write(TypeTrace.Warning, "No result, new try to detect number of IP");
                        result = Convert.ToInt32(cmd.ExecuteScalar());
                    }
                }
                catch (Exception ex)
                {
                    if (appTrace != null)
                        appTrace.Write(TypeTrace.Error, "GetCollectedIpCount error: " + ex);
                }
                finally
                {
                    if (connection.State == ConnectionState.Open)
                        connection.Close();
                }
            }
            if (appTrace != null)
                appTrace.Write(TypeTrace.Function, "End GetCollectedIpCount: " + result.ToString());

            return result;
        }

        /// <summary>
        /// Rebuilds QuaberelIPs from the table in Id order, keeping the first row of each address,
        /// so later duplicate rows never override its SNMP settings. On any error the list is left
        /// empty rather than partly filled.
        /// </summary>
        public void GetIps()
        {
            if (appTrace != null)
                appTrace.Write(TypeTrace.Info, "GetIps local");
            // The list is cleared before opening, so a failed open also leaves it empty and a
            // reload never mixes old and new entries.
            QuaberelIPs.Clear();

            // This connection is not in a using block, so the Close in finally is what releases
            // the file.
            SqliteConnection connection = new SqliteConnection();
            connection.ConnectionString = sConnexion;
            string sQuery = String.Empty;
            try
            {
                connection.Open();
                // order by Id makes the first-wins rule below deterministic: the row with the
                // lowest Id supplies the settings for its address. SetIps writes Ids in list
                // order, so a save followed by a load keeps that order.
                sQuery = "select IpAddress, SnmpTimeout, SnmpRetries, SnmpVersion, SnmpCommunity, SnmpSecurity from CollectIp order by Id asc";
                System.Data.IDbCommand cmd = connection.CreateCommand();
                cmd.CommandText = sQuery;
                System.Data.IDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // All six columns are read before the empty-address check, so an exception
                    // from any of these reads ends the loop in the catch.
                    string myIP = dr.GetString(dr.GetOrdinal("IpAddress"));
                    int mtimeout = dr.GetInt32(dr.GetOrdinal("SnmpTimeout"));
                    int mretries = dr.GetInt32(dr.GetOrdinal("SnmpRetries"));
                    int mversion = dr.GetInt32(dr.GetOrdinal("SnmpVersion"));
                    string mcommunity = dr.GetString(dr.GetOrdinal("SnmpCommunity"));
                    string securitystring = dr.GetString(dr.GetOrdinal("SnmpSecurity"));
                    // Rows with an empty address are skipped, so they reach neither the list nor
                    // the count traced at the end.
                    if (!String.IsNullOrEmpty(myIP))
                    {
                        // Add to class QUABERELScanIP only if not already present
                        // because in SQLITE IP may be duplicate
                        if (QuaberelIPs.Find(cl => cl.ip == myIP) == null)
                        {
                            // Find scans the whole list for each row, so loading n rows costs up
                            // to about n*n/2 comparisons. The match is exact string equality, so
                            // two spellings of one device stay separate entries.
                            QUABERELScanIP myQuaberelScanIP = new QUABERELScanIP();
                            myQuaberelScanIP.ip = myIP;
                            myQuaberelScanIP.timeout = mtimeout;
                            myQuaberelScanIP.retries = mretries;
                            myQuaberelScanIP.version = mversion;
                            myQuaberelScanIP.community = mcommunity;
                            // Only version 3 rows carry a security blob; for other versions
                            // quaberelSnmpSecurity keeps whatever the new object defaults to.
                            if (mversion == 3)
                            {
                                myQuaberelScanIP.quaberelSnmpSecurity = SeltaVo.DeserializeSnmpSecurity(securitystring);
                            }
                            QuaberelIPs.Add(myQuaberelScanIP);
                        }
                    }
                }
                dr.Close();
                dr.Dispose();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                if (appTrace != null)
                    appTrace.Write(TypeTrace.Error, "GetIps local error: " + ex.Message);
                QuaberelIPs.Clear();
            }
            finally
            {
                if (connection.State == ConnectionState.Open)
                    connection.Close();
            }
            // The traced count is after duplicates and empty addresses were dropped, so it can be
            // lower than GetCollectedIpCount.
            if (appTrace != null)
                appTrace.Write(TypeTrace.Info, string.Format("GetIps {0}", QuaberelIPs.Count));
        }
        /// <summary>
        /// Reloads from the database first, so the text reflects stored rows, not unsaved changes
        /// made to QuaberelIPs. The security settings are not included in the output.
        /// </summary>
        public string GetConfigurationAsText()
        {
            // appTrace is used here without a null check, so this method needs an instance built
            // with a trace object.
            appTrace.Write(TypeTrace.Info, "GetConfigurationAsText local start");
            string sConfiguration = string.Empty;
            GetIps();
            sConfiguration += "IPs" + Environment.NewLine;
            foreach (QUABERELScanIP my_IP in QuaberelIPs)
            {
                // Each loaded address gives one tab-indented line under the IPs header, for
                // example "IP: A - Version [1] Retries [1] Timeout [5000] Community [public]".
                // Each += builds a new string.
                sConfiguration += "\tIP: " + my_IP.ip + " - " +
                                        string.Format("Version [{0}] Retries [{1}] Timeout [{2}] Community [{3}]", 
                                                            my_IP.version, my_IP.retries, my_IP.timeout, my_IP.community) + 
                                                            Environment.NewLine;
            }
            appTrace.Write(TypeTrace.Info, "GetConfigurationAsText local end"); 
            return sConfiguration;
        }
        /// <summary>
        /// Replaces the whole table with QuaberelIPs. The delete runs outside the transaction, so a
        /// failure during the inserts leaves the table empty or holding only the rows already
        /// written; the error is only logged.
        /// </summary>
        public void SetIps()
        {
            // Nothing is read back first, so the table ends up holding QuaberelIPs as it stands,
            // and calling this on an empty list deletes every row.
            if (appTrace != null)
                appTrace.Write(TypeTrace.Function, "Start SetIps local : " + QuaberelIPs.Count.ToString());
            SqliteConnection connection = new SqliteConnection();
            connection.ConnectionString = sConnexion;
            string sQuery = string.Empty;
            try
            {
                connection.Open();
                IDbCommand cmd = connection.CreateCommand();

                // Manage transaction to increase speed; the delete runs inside it, so a failed
                // insert keeps the saved rows.
                using (var transaction = connection.BeginTransaction())
                {
                    // The delete and every insert run before Commit, which is reached only if all
                    // of them succeeded. An exception jumps past Commit to the catch, which only
                    // traces it.
                    sQuery = string.Empty;
                    sQuery = "delete from CollectIp";
                    cmd.CommandText = sQuery;
                    // A CommandTimeout of 0 is the ADO.NET setting for no time limit. It is set
                    // again before each statement because the same command object is reused.
                    cmd.CommandTimeout = 0;
                    cmd.ExecuteNonQuery();

                    // Ids are renumbered from 0 in list order on each save, so earlier Ids are not
                    // kept; three entries get 0, 1 and 2.
                    int i = 0;
                    foreach (QUABERELScanIP myQUABERELScanIP in QuaberelIPs)
                    {
                        // Entries that are not version 3 store an empty security string, matching
                        // GetIps, which only deserializes it for version 3.
                        string sSecurity = "";
                        if (myQUABERELScanIP.version == 3)
                        {
                            sSecurity = SeltaVo.SerializeSnmpSecurity(myQUABERELScanIP.quaberelSnmpSecurity);
                            // change ' into '' to manage writing into sqlite
                            sSecurity = sSecurity.Replace("'", "''");
                        }
                        sQuery = string.Empty;
                        // Values are spliced into the SQL text, not bound as parameters, so every
                        // text value must have its quotes doubled: ip through EscapeSqlText,
                        // community inline and security above. a'b is written as 'a''b' and read
                        // back as a'b. A null community makes Replace throw, which ends the save
                        // before Commit.
                        sQuery = string.Format("insert into CollectIp (Id, IpAddress, SnmpTimeout, SnmpRetries, SnmpVersion, SnmpCommunity, SnmpSecurity) " +
                                                "values ({0}, '{1}', {2}, {3}, {4}, '{5}', '{6}')",
                            i, EscapeSqlText(myQUABERELScanIP.ip), myQUABERELScanIP.timeout, myQUABERELScanIP.retries, myQUABERELScanIP.version, myQUABERELScanIP.community.Replace("'","''"), sSecurity);
                        cmd.CommandText = sQuery;
                        cmd.CommandTimeout = 0;
                        cmd.ExecuteNonQuery();
                        i += 1;
                    }
                    transaction.Commit();
                }
                // End of transation
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                if (appTrace != null) 
                    appTrace.Write(TypeTrace.Error, "SetIps local error: " + ex.Message);
            }
            finally
            {
                if (connection.State == ConnectionState.Open)
                    connection.Close();
            }
            if (appTrace != null)
                appTrace.Write(TypeTrace.Function, string.Format("End local SetIps {0}", QuaberelIPs.Count));
        }
        /// <summary>
        /// Reads one address straight from the table and does not use QuaberelIPs on success. The
        /// result is never null: if the address is absent, empty or the read fails, ip stays an
        /// empty string and the other fields keep QUABERELScanIP's defaults, so callers test ip.
        /// </summary>
        public QUABERELScanIP GetUniqueIP(string ipAddress)
        {
            if (appTrace != null)
                appTrace.Write(TypeTrace.Info, "GetUniqueIP local");
            bool bIpIsPresent = false;

            QUABERELScanIP myIP = new QUABERELScanIP();
            myIP.ip = string.Empty;

            SqliteConnection connection = new SqliteConnection();
            connection.ConnectionString = sConnexion;
            string sQuery = String.Empty;
            try
            {
                connection.Open();
                // The query has no order by, so when an address is stored twice, SQLite decides
                // which row comes first, while GetIps takes the lowest Id. A null ipAddress
                // concatenates as nothing and matches only empty addresses, which the check below
                // rejects.
                sQuery = "select IpAddress, SnmpTimeout, SnmpRetries, SnmpVersion, SnmpCommunity, SnmpSecurity from CollectIp where IpAddress = '" + EscapeSqlText(ipAddress) + "'";
                if (appTrace != null)
                    appTrace.Write(TypeTrace.Info, string.Format("{0} - {1}","GetUniqueIP", sQuery));
                System.Data.IDbCommand cmd = connection.CreateCommand();
                cmd.CommandText = sQuery;
                System.Data.IDataReader dr = cmd.ExecuteReader();
                // Only the first matching row is read; any further rows are ignored.
                if (dr.Read())
                {
                    string myRetrievedIP = dr.GetString(dr.GetOrdinal("IpAddress"));
                    int mtimeout = dr.GetInt32(dr.GetOrdinal("SnmpTimeout"));
                    int mretries = dr.GetInt32(dr.GetOrdinal("SnmpRetries"));
                    int mversion = dr.GetInt32(dr.GetOrdinal("SnmpVersion"));
                    string mcommunity = dr.GetString(dr.GetOrdinal("SnmpCommunity"));
                    string securitystring = dr.GetString(dr.GetOrdinal("SnmpSecurity"));
                    if (!String.IsNullOrEmpty(myRetrievedIP))
                    {
                        myIP.ip = myRetrievedIP;
                        myIP.timeout = mtimeout;
                        myIP.retries = mretries;
                        myIP.version = mversion;
                        myIP.community = mcommunity;
                        if (mversion == 3)
                        {
                            myIP.quaberelSnmpSecurity = SeltaVo.DeserializeSnmpSecurity(securitystring);
                        }
                        if (appTrace != null)
                            appTrace.Write(TypeTrace.Info, string.Format("{0} - {1} - {2} - {3} - {4}", 
                                                                "GetUniqueIP", 
                                                                mversion, 
                                                                mtimeout, 
                                                                mretries, 
                                                                mcommunity));
                        // This flag is set only when a non-empty address was found, and it feeds
                        // only the final trace line.
                        bIpIsPresent = true;
                    }
                }
                dr.Close();
                dr.Dispose();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                if (appTrace != null)
                    appTrace.Write(TypeTrace.Error, "GetIps local error: " + ex.Message);
                // This clears QuaberelIPs, the list loaded by GetIps, even though this method
                // never fills it.
                QuaberelIPs.Clear();
            }
            finally
            {
                if (connection.State == ConnectionState.Open)
                    connection.Close();
            }
            if (appTrace != null)
                appTrace.Write(TypeTrace.Info, string.Format("{0} - {1} - {2}", "GetUniqueIP", "Found", bIpIsPresent));
            return myIP;
        }
        #endregion

        #region Private_Functions
        /// <summary>
        /// Null passes through as null, and string.Format or concatenation then inserts nothing, so
        /// the literal becomes ''.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            // change ' into '' so the value stays inside its sqlite string literal
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

    }
}
