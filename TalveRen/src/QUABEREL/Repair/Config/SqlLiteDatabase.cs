/*
 * Builds and seeds a set of SQLite database files in one folder from values read through a
 * GaldeRex instance, all in one call to ConvertConfigToDatabase. Whether QUABERELAgent.config.xml
 * exists decides if GaldeRex is used. It is created lazily by the first block that builds a
 * missing file and is then shared by every later block. Each database file is created and filled
 * only when it is absent, so without the XML file every new table gets hard-coded defaults. The
 * Settings and Ip files are reopened on every call to refresh the Versions table and to add the
 * Collections and CollectIp tables once. The method ends by deleting the XML file and disposing
 * the reader.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using CalviLor.Client;
using Quaberel.DataCollectionIntelligence.Functions;

namespace QUABEREL.Repair.Config
{
    /// <summary>
    /// Its only state is the folder path, and all work happens in ConvertConfigToDatabase. That
    /// method can be called again: every creation block is skipped once its file exists, and the
    /// Collections and CollectIp tables are filled only on the call that creates them.
    /// </summary>
    public class SQLLiteDatabase
    {
        #region "ATTRIBUTE"
        /// <summary>
        /// Folder that holds every file read, created or deleted below, taken from the executing
        /// assembly's location. TrimEnd removes a trailing backslash so that appending "\\name"
        /// gives exactly one separator; for a root folder "C:\\" this yields "C:", and the Server
        /// file becomes "C:\\QUABERELServer.dtb".
        /// </summary>
        string sAbsolutePath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        #endregion

        #region "CONSTRUCTOR"

        /// <summary>
        /// Keeps the default folder, the directory of the executing assembly.
        /// </summary>
        public SQLLiteDatabase()
		{
        }

        /// <summary>
        /// The given path replaces the default as is, with no trimming. It is joined with "\\" plus
        /// a file name, so "D:\\Agent" gives "D:\\Agent\\QUABERELIp.dtb".
        /// </summary>
        public SQLLiteDatabase(string path)
        {
            sAbsolutePath = path;
        }
        #endregion

        /// <summary>
        /// Escapes a value for use inside a single-quoted SQL literal by doubling each quote, so
        /// "a'b" becomes "a''b". Null is returned unchanged, and because C# string concatenation
        /// treats null as empty, the callers' "'" + null + "'" produces the empty literal ''.
        /// </summary>
        private static string SqlText(string value)
        {
            if (value == null)
                return value;
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Runs the blocks in a fixed order: Server, Settings, the Settings refresh, Schedulers,
        /// Ip, the Ip refresh, then Date. It returns true only when the Collections table was
        /// created on this call and at least one range or host entry was listed. The flag is set
        /// before the entry is checked for emptiness, so an all-empty list still returns true.
        /// Exceptions from the creation blocks are not caught here and reach the caller.
        /// </summary>
        public bool ConvertConfigToDatabase()
        {
            // Reused for both sqlite_master table-count queries, in the Settings refresh and the
            // Ip refresh.
            int number = 0;
            bool conversionHappened = false;
            GaldeRex _galdeRex = null;

            // Checked once at the start. Every block tests it together with _galdeRex, so a config
            // file that appears later in the call is not noticed.
            bool galdeRexExisted = false;

            if (File.Exists(sAbsolutePath + "\\QUABERELAgent.config.xml"))
            {
                galdeRexExisted = true;
            }

            // The Server file is built only when absent. Its Agent and Proxy tables each get
            // exactly one row, from the config or from the defaults declared below.
            if (!File.Exists(sAbsolutePath + "\\QUABERELServer.dtb"))
            {
                // 
                // QUABERELServer.dtb
                // 
                if (galdeRexExisted && _galdeRex == null)
                {
                    // Created lazily and only when the config file exists. The same guard appears
                    // in each creation block, so whichever block runs first creates the instance
                    // and the later ones reuse it.
                    _galdeRex = new GaldeRex(false, "GaldeRex");
                }

                // Every database in this method uses this form of connection string, with the file
                // path appended after uri=file:.
                string myConnectionString = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELServer.dtb";

                SqliteConnection myConnection = new SqliteConnection();
                myConnection.ConnectionString = myConnectionString;
                myConnection.Open();

                IDbCommand dbcommand = myConnection.CreateCommand();
                // The create statement has no "if not exists", so it relies on the surrounding
                // File.Exists check and fails if the table is already present.
                string sql = "create table Agent (Server nvarchar(128), IsRegistered bit, AgentId nvarchar(40), AgentName nvarchar(64), PUKCode nvarchar(16))";
                dbcommand.CommandText = sql;
                dbcommand.ExecuteNonQuery();

                // Defaults that are written when the config file is absent.
                string _server = "";
                bool _isRegistered = false;
                string _agentId = "";
                string _agentName = "";
                string _pukCode = "";
                
                if (galdeRexExisted && _galdeRex != null)
                {
                    _server = _galdeRex.GetStringValue("Agent/Server", "");
                    // IsRegistered is read from the key "Agent/Register", and AgentName below from
                    // "Agent/Customer". The column names differ from the key names.
                    _isRegistered = _galdeRex.GetBooleanValue("Agent/Register", false);
                    _agentId = _galdeRex.GetStringValue("Agent/Id", "");
                    _agentName = _galdeRex.GetStringValue("Agent/Customer", "");
                    _pukCode = _galdeRex.GetStringValue("Agent/PUK", "");
                }

                //
                // insert Agent values
                //
                string cmd = string.Empty;
                cmd = cmd + "insert into Agent (Server, IsRegistered, AgentId, AgentName, PUKCode) values (";
                cmd = cmd + "'" + SqlText(_server) + "', ";
                // Bit columns are written as the literals 1 or 0 and are not quoted.
                cmd = cmd + (_isRegistered ? "1" : "0") + ", ";
                cmd = cmd + "'" + SqlText(_agentId) + "', ";
                cmd = cmd + "'" + SqlText(_agentName) + "', ";
                cmd = cmd + "'" + SqlText(_pukCode) + "') ";

                dbcommand.CommandText = cmd;
                dbcommand.ExecuteNonQuery();

                // Proxy table holding a single row of connection settings; ProxyPort is the only
                // integer column.
                sql = "create table Proxy (";
                sql = sql + "Used bit, ";
                sql = sql + "ProxyName nvarchar(128), ";
                sql = sql + "ProxyPort int, ";
                sql = sql + "ProxyAuthentication bit, ";
                sql = sql + "ProxyDomain nvarchar(64), ";
                sql = sql + "ProxyLogin nvarchar(64), ";
                sql = sql + "ProxyPassword nvarchar(64), ";
                sql = sql + "ProxyHttp10 bit, ";
                sql = sql + "ProxyUserAgent bit)";

                dbcommand.CommandText = sql;
                dbcommand.ExecuteNonQuery();

                bool _used = false;
                string _proxyName = "";
                int _proxyPort = 0;
                bool _proxyAuthentication = false;
                string _proxyDomain = "";
                string _proxyLogin = "";
                string _proxyPassword = "";
                bool _proxyHttp10 = false;
                bool _proxyUserAgent = false;
                if (galdeRexExisted && _galdeRex != null)
                {
                    _used = _galdeRex.GetBooleanValue("Proxy/Use", false);
                    _proxyName = _galdeRex.GetStringValue("Proxy/Name", "");
                    // The port defaults to 0 when the key is missing and is written unquoted
                    // through ToString.
                    _proxyPort = _galdeRex.GetIntValue("Proxy/Port", 0);
                    _proxyAuthentication = _galdeRex.GetBooleanValue("Proxy/Auth", false);
                    _proxyDomain = _galdeRex.GetStringValue("Proxy/Domain", "");
                    _proxyLogin = _galdeRex.GetStringValue("Proxy/Login", "");
                    _proxyPassword = _galdeRex.GetStringValue("Proxy/Password", "");
                    // ProxyHttp10 takes its value from the key "Proxy/Http1".
                    _proxyHttp10 = _galdeRex.GetBooleanValue("Proxy/Http1", false);
                    _proxyUserAgent = _galdeRex.GetBooleanValue("Proxy/UserAgent", false);
                }

                //
                // insert Proxy values
                //
                string cmdAgent = string.Empty;
                // String fields go through SqlText inside quotes, while the numbers and bits are
                // appended raw. This keeps each value in its own literal in the generated
                // statement.
                cmdAgent = cmdAgent + "insert into Proxy (";
                cmdAgent = cmdAgent + "Used, ProxyName, ProxyPort, ProxyAuthentication, ProxyDomain, ProxyLogin, ";
                cmdAgent = cmdAgent + "ProxyPassword, ProxyHttp10, ProxyUserAgent) values (";
                cmdAgent = cmdAgent + (_used ? "1" : "0") + ", ";
                cmdAgent = cmdAgent + "'" + SqlText(_proxyName) + "',";
                cmdAgent = cmdAgent + _proxyPort.ToString() + ", ";
                cmdAgent = cmdAgent + (_proxyAuthentication ? "1" : "0") + ", ";
                cmdAgent = cmdAgent + "'" + SqlText(_proxyDomain) + "',";
                cmdAgent = cmdAgent + "'" + SqlText(_proxyLogin) + "',";
                cmdAgent = cmdAgent + "'" + SqlText(_proxyPassword) + "',";
                cmdAgent = cmdAgent + (_proxyHttp10 ? "1" : "0") + ", ";
                cmdAgent = cmdAgent + (_proxyUserAgent ? "1" : "0") + ")";

                dbcommand.CommandText = cmdAgent;
                dbcommand.ExecuteNonQuery();
                
                // Closed before the next block opens another database on a new connection.
                myConnection.Close();
            }

            
            // The Settings file is built only when absent. It gets the Communication, Parameter,
            // Ranges and Hosts tables, each seeded from the config or from the defaults below.
            if (!File.Exists(sAbsolutePath + "\\QUABERELSettings.dtb"))
            {
                // 
                // QUABERELSettings.dtb
                // 
                 if (galdeRexExisted && _galdeRex == null)
                {
                    _galdeRex = new GaldeRex(false, "GaldeRex");
                }

                string myConnectionString = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELSettings.dtb";

                SqliteConnection myConnection = new SqliteConnection();
                myConnection.ConnectionString = myConnectionString;
                myConnection.Open();

                IDbCommand dbcommand = myConnection.CreateCommand();
                string sql = "create table Communication (Protocol nvarchar(24), Value int)";
                dbcommand.CommandText = sql;
                dbcommand.ExecuteNonQuery();

                // Defaults: protocol "protocolHTTP" and value 15. The config read below passes the
                // same values as its fallbacks, so a missing key gives the same row as a missing
                // file.
                string _communicationProtocol = "protocolHTTP";
                int _communicationValue = 15;
                if (galdeRexExisted && _galdeRex != null)
                {
                    _communicationProtocol = _galdeRex.GetStringValue("Communication/Protocol", "protocolHTTP");
                    _communicationValue = _galdeRex.GetIntValue("Communication/Value", 15);
                }

                //
                // insert Communication values
                //
                string cmd = string.Empty;
                cmd = cmd + "insert into Communication (Protocol, Value) values (";
                cmd = cmd + "'" + SqlText(_communicationProtocol) + "', ";
                cmd = cmd + _communicationValue.ToString() + ")";

                dbcommand.CommandText = cmd;
                dbcommand.ExecuteNonQuery();



                // Parameter holds one row. The refresh block reads its Timeout, Retries and
                // Community counterparts through QUABERELConversionSettings, not through this
                // table.
                sql = "create table Parameter (Method nvarchar(24), Community nvarchar(64), Timeout int, Retries int, RangeConnection int, RangeTimeout int, CardName nvarchar(128), Language nvarchar(12))";
                dbcommand.CommandText = sql;
                dbcommand.ExecuteNonQuery();

                // The string from AppMethod.GetRange() is the Method default whether or not the
                // config file exists.
                string _snmpMethod = AppMethod.GetRange();
                string _snmpCommunity = "public";
                int _snmpTimeout = 1500;
                int _snmpRetries = 2;
                int _rangeConnection = 5;
                int _rangeTimeout = 250;
                string _brodcastCard = "";
                string _language = "lngFR";
                if (galdeRexExisted && _galdeRex != null)
                {
                    _snmpMethod = _galdeRex.GetStringValue("Settings/Method", AppMethod.GetRange());
                    _snmpCommunity = _galdeRex.GetStringValue("Settings/Community", "public");
                    _snmpTimeout = _galdeRex.GetIntValue("Settings/Timeout", 1500);
                    _snmpRetries = _galdeRex.GetIntValue("Settings/Retries", 2);
                    _rangeConnection = _galdeRex.GetIntValue("Settings/IPRange/Connections", 5);
                    _rangeTimeout = _galdeRex.GetIntValue("Settings/IPRange/Timeout", 250);
                    // CardName comes from "Settings/Brodcast/Card", a key spelled as it appears
                    // here.
                    _brodcastCard = _galdeRex.GetStringValue("Settings/Brodcast/Card", "");
                    // Language is read from the Agent section, not from Settings like the other
                    // fields in this row.
                    _language = _galdeRex.GetStringValue("Agent/Language", "lngFR");
                }

                //
                // insert parameter values
                //
                string cmdParameter = string.Empty;
                cmdParameter = cmdParameter + "insert into Parameter (Method, Community, Timeout, Retries, RangeConnection, RangeTimeout, CardName, Language) values (";
                cmdParameter = cmdParameter + "'" + SqlText(_snmpMethod) + "', ";
                cmdParameter = cmdParameter + "'" + SqlText(_snmpCommunity) + "', ";
                cmdParameter = cmdParameter + _snmpTimeout.ToString() + ", ";
                cmdParameter = cmdParameter + _snmpRetries.ToString() + ", ";
                cmdParameter = cmdParameter + _rangeConnection.ToString() + ", ";
                cmdParameter = cmdParameter + _rangeTimeout.ToString() + ", ";
                cmdParameter = cmdParameter + "'" + SqlText(_brodcastCard) + "', ";
                cmdParameter = cmdParameter + "'" + SqlText(_language) + "')";

                dbcommand.CommandText = cmdParameter;
                dbcommand.ExecuteNonQuery();

                // Ranges receives one row per non-empty child of Settings/IPRange/Ranges; without
                // the config it stays empty.
                sql = "create table Ranges (Id int, RangeName nvarchar(64))";
                dbcommand.CommandText = sql;
                dbcommand.ExecuteNonQuery();

                if (galdeRexExisted && _galdeRex != null)
                {
                    // Children are read as Range0 to Range{n-1}, where n is the child count. Only
                    // these sequential names are visited, so a child with any other name is not
                    // read by position.
                    int ranges = _galdeRex.GetNumberChildren("Settings/IPRange/Ranges");
                    // i walks the child names and j numbers only the rows actually written, so Ids
                    // stay dense from 0. With Range0 empty and Range1 and Range2 set, the stored
                    // Ids are 0 and 1.
                    for (int j=0, i = 0 ; i < ranges ; i++)
                    {
                        string path = string.Format("Settings/IPRange/Ranges/Range{0}", i);
                        string rangeName = _galdeRex.GetStringValue(path, "");
                        if (rangeName != string.Empty)
                        {
                            string cmdRanges = string.Empty;
                            cmdRanges = cmdRanges + "insert into Ranges (Id, RangeName) values (";
                            cmdRanges = cmdRanges + j.ToString() + ", ";
                            cmdRanges = cmdRanges + "'" + SqlText(rangeName) + "') ";

                            dbcommand.CommandText = cmdRanges;
                            dbcommand.ExecuteNonQuery();

                            j = j + 1;
                        }

                    }
                }

                // Hosts follows the same scheme as Ranges, reading Settings/IPRange/Hosts/Host0,
                // Host1 and so on, with dense Ids counted by j.
                sql = "create table Hosts (Id int, HostName nvarchar(64))";
                dbcommand.CommandText = sql;
                dbcommand.ExecuteNonQuery();

                if (galdeRexExisted && _galdeRex != null)
                {
                    int hosts = _galdeRex.GetNumberChildren("Settings/IPRange/Hosts");
                    for (int j = 0, i = 0; i < hosts; i++)
                    {
                        string path = string.Format("Settings/IPRange/Hosts/Host{0}", i);
                        string hostName = _galdeRex.GetStringValue(path, "");
                        if (hostName != string.Empty)
                        {
                            string cmdHosts = string.Empty;
                            cmdHosts = cmdHosts + "insert into Hosts (Id, HostName) values (";
                            cmdHosts = cmdHosts + j.ToString() + ", ";
                            cmdHosts = cmdHosts + "'" + SqlText(hostName) + "') ";
                           
                            dbcommand.CommandText = cmdHosts;
                            dbcommand.ExecuteNonQuery();

                            j = j + 1;
                        }

                    }
                }
                
                myConnection.Close();
            }

            // Runs on every call when the Settings file exists, whether it was just created above
            // or already present. It records component versions and, once, converts the ranges and
            // hosts into Collections.
            if (File.Exists(sAbsolutePath + "\\QUABERELSettings.dtb"))
            {
                string myConnectionString = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELSettings.dtb";
                SqliteConnection myConnection = new SqliteConnection();
                myConnection.ConnectionString = myConnectionString;
                myConnection.Open();
                IDbCommand dbcommand = myConnection.CreateCommand();
                // Uses "if not exists" because this block repeats on every call.
                string sql = "create table if not exists Versions (Interface nvarchar(32), Scan nvarchar(32))";
                dbcommand.CommandText = sql;
                dbcommand.ExecuteNonQuery();
                string kpaxinterfaceversion = string.Empty;
                // The version is read from the assembly metadata of the DLL through
                // AssemblyName.GetAssemblyName, without running its code. SeltaVo.GetVersion turns
                // that name into the string that gets stored.
                if (File.Exists(sAbsolutePath + "\\QUABERELAgent.dll"))
                {
                    try
                    {
                        AssemblyName exeName = AssemblyName.GetAssemblyName(sAbsolutePath + "\\QUABERELAgent.dll");
                        kpaxinterfaceversion = SeltaVo.GetVersion(exeName);
                    }
                    catch
                    {
                        // Any failure to read the version leaves the string empty, and the empty
                        // check below then skips the write.
                        kpaxinterfaceversion = string.Empty;
                    }
                }
                if (!string.IsNullOrEmpty(kpaxinterfaceversion))
                {
                    sql = "select count(*) from Versions";
                    dbcommand.CommandText = sql;
                    // Versions is kept to at most one row. When a row exists it is updated;
                    // otherwise one is inserted.
                    int rowCount = Convert.ToInt32(dbcommand.ExecuteScalar());
                    sql = string.Empty;
                    if (rowCount > 0)
                    {
                        // This update has no where clause, so it sets Interface on every row.
                        sql = string.Format("update Versions set Interface = '{0}'", SqlText(kpaxinterfaceversion));
                    }
                    else
                    {
                        // The first insert fills only Interface and leaves Scan null. The Scan
                        // step below then finds one row and updates it, so both values end up in
                        // the same row.
                        sql = string.Format("insert into Versions (Interface) values ('{0}')", SqlText(kpaxinterfaceversion));
                    }
                    dbcommand.CommandText = sql;
                    dbcommand.ExecuteNonQuery();
                }

                string kpaxscanversion = string.Empty;
                if (File.Exists(sAbsolutePath + "\\QUABERELScan.dll"))
                {
                    try
                    {
                        AssemblyName exeName = AssemblyName.GetAssemblyName(sAbsolutePath + "\\QUABERELScan.dll");
                        kpaxscanversion = SeltaVo.GetVersion(exeName);
                    }
                    catch
                    {
                        kpaxscanversion = string.Empty;
                    }
                }
                // Same pattern for the Scan version. If only this DLL is found, the row is
                // inserted here with Interface left null.
                if (!string.IsNullOrEmpty(kpaxscanversion))
                {
                    sql = "select count(*) from Versions";
                    dbcommand.CommandText = sql;
                    int rowCount = Convert.ToInt32(dbcommand.ExecuteScalar());
                    sql = string.Empty;
                    if (rowCount > 0)
                    {
                        sql = string.Format("update Versions set Scan = '{0}'", SqlText(kpaxscanversion));
                    }
                    else
                    {
                        sql = string.Format("insert into Versions (Scan) values ('{0}')", SqlText(kpaxscanversion));
                    }
                    dbcommand.CommandText = sql;
                    dbcommand.ExecuteNonQuery();
                }
                // The presence of the Collections table marks that the conversion has already run.
                // Collections is created and filled only when this count is 0, so later calls do
                // not add duplicate rows.
                sql = "SELECT count(*) FROM sqlite_master WHERE type='table' AND name='Collections'";
                dbcommand.CommandText = sql;
                number = Convert.ToInt32(dbcommand.ExecuteScalar());
                if (number == 0)
                {
                    string cmd = "CREATE TABLE IF NOT EXISTS Collections (Id int, ObjectType int, StartIp varchar(64), EndIp varchar(64), SnmpTimeout int, SnmpRetries int, SnmpVersion int, SnmpCommunity varchar(64), SnmpSecurity varchar(512));";
                    dbcommand.CommandText = cmd;
                    dbcommand.ExecuteNonQuery();
                    // GetParameter, GetRanges and GetHosts are called before QuaberelParameter,
                    // QuaberelRanges and QuaberelHosts are read below.
                    QUABERELConversionSettings _converisonSettings = new QUABERELConversionSettings((AppTrace)null);
                    _converisonSettings.GetParameter();
                    _converisonSettings.GetRanges();
                    _converisonSettings.GetHosts();
                    string cmdCollection = string.Empty;
                    int count = _converisonSettings.QuaberelRanges.Count;
                    // One Id counter is shared by ranges and hosts, starting at 1. With two ranges
                    // converted, they take Ids 1 and 2 and the first host takes 3.
                    int therange = 1;

                    for (int i = 0; i < count; i++)
                    {
                        // Set for every listed entry, before the empty check, so any non-empty
                        // list makes the method return true.
                        conversionHappened = true;
                        string rangeSelected = _converisonSettings.QuaberelRanges[i];
                        if (!string.IsNullOrEmpty(rangeSelected))
                        {
                            // Each range is expected in the form start-end. A value without '-'
                            // gives a one-element array, and aIps[1] then throws outside the try
                            // below, which ends the method.
                            string[] aIps = rangeSelected.Split('-');
                            if (aIps[0] == aIps[1])
                            {
                                cmdCollection = "insert into Collections (Id, ObjectType, StartIp, EndIp, SnmpTimeout, SnmpRetries, SnmpVersion, SnmpCommunity, SnmpSecurity) values (";
                                cmdCollection = cmdCollection + therange.ToString() + ", ";
                                cmdCollection = cmdCollection + "1, ";
                                cmdCollection = cmdCollection + "'" + SqlText(aIps[0]) + "', ";
                                cmdCollection = cmdCollection + "'', ";
                                // SnmpTimeout, SnmpRetries and SnmpCommunity come from the same
                                // QuaberelParameter for every row. SnmpVersion is always the
                                // literal 1 and SnmpSecurity is always empty.
                                cmdCollection = cmdCollection + _converisonSettings.QuaberelParameter.SnmpTimeout.ToString() + ", ";
                                cmdCollection = cmdCollection + _converisonSettings.QuaberelParameter.SnmpRetries.ToString() + ", ";
                                cmdCollection = cmdCollection + "1, ";
                                cmdCollection = cmdCollection + "'" + SqlText(_converisonSettings.QuaberelParameter.Community) + "', ";
                                cmdCollection = cmdCollection + "'')";
                            }
                            else
                            {
                                cmdCollection = "insert into Collections (Id, ObjectType, StartIp, EndIp, SnmpTimeout, SnmpRetries, SnmpVersion, SnmpCommunity, SnmpSecurity) values (";
                                cmdCollection = cmdCollection + therange.ToString() + ", ";
                                cmdCollection = cmdCollection + "0, ";
                                cmdCollection = cmdCollection + "'" + SqlText(aIps[0]) + "', ";
                                cmdCollection = cmdCollection + "'" + SqlText(aIps[1]) + "', ";
                                cmdCollection = cmdCollection + _converisonSettings.QuaberelParameter.SnmpTimeout.ToString() + ", ";
                                cmdCollection = cmdCollection + _converisonSettings.QuaberelParameter.SnmpRetries.ToString() + ", ";
                                cmdCollection = cmdCollection + "1, ";
                                cmdCollection = cmdCollection + "'" + SqlText(_converisonSettings.QuaberelParameter.Community) + "', ";
                                cmdCollection = cmdCollection + "'')";
                            }
                            
                            dbcommand.CommandText = cmdCollection;
                            // A failing insert is caught and the loop moves on to the next entry.
                            // therange advances only after success, so the next row reuses the Id
                            // of the failed one.
                            try
                            {
                                dbcommand.ExecuteNonQuery();
                                therange = therange + 1;
                            }
                            catch (Exception ex)
                            {
                                string sMessage = ex.Message;
                            }
                        }
                    }

                    // Hosts are appended after the ranges under the same Id sequence, each as
                    // ObjectType 2 with only StartIp set.
                    count = _converisonSettings.QuaberelHosts.Count;
                    for (int i = 0; i < count; i++)
                    {
                        conversionHappened = true;
                        string hostSelected = _converisonSettings.QuaberelHosts[i];
                        if (!string.IsNullOrEmpty(hostSelected))
                        {
                            cmdCollection = "insert into Collections (Id, ObjectType, StartIp, EndIp, SnmpTimeout, SnmpRetries, SnmpVersion, SnmpCommunity, SnmpSecurity) values (";
                            cmdCollection = cmdCollection + therange.ToString() + ", ";
                            cmdCollection = cmdCollection + "2, ";
                            cmdCollection = cmdCollection + "'" + SqlText(hostSelected) + "', ";
                            cmdCollection = cmdCollection + "'', ";
                            cmdCollection = cmdCollection + _converisonSettings.QuaberelParameter.SnmpTimeout.ToString() + ", ";
                            cmdCollection = cmdCollection + _converisonSettings.QuaberelParameter.SnmpRetries.ToString() + ", ";
                            cmdCollection = cmdCollection + "1, ";
                            cmdCollection = cmdCollection + "'" + SqlText(_converisonSettings.QuaberelParameter.Community) + "', ";
                            cmdCollection = cmdCollection + "'')";
                            dbcommand.CommandText = cmdCollection;
                            try
                            {
                                dbcommand.ExecuteNonQuery();
                                therange = therange + 1;
                            }
                            catch (Exception ex)
                            {
                                string sMessage = ex.Message;
                            }
                        }
                    }
                }
                // Reached whether or not Collections was created on this call.
                myConnection.Close();
            }

            // 
            // QUABERELSchedulers.dtb
            // 
            if (!File.Exists(sAbsolutePath + "\\QUABERELSchedulers.dtb"))
            {
                // The Schedulers file is built only when absent. It gets a Scheduler table with
                // one row per task type, 1 to 6, and an Operation table that this method creates
                // but leaves empty.
                if (galdeRexExisted && _galdeRex == null)
                {
                    _galdeRex = new GaldeRex(false, "GaldeRex");
                }

                string myConnectionString = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELSchedulers.dtb";

                SqliteConnection myConnection = new SqliteConnection();
                myConnection.ConnectionString = myConnectionString;
                myConnection.Open();

                IDbCommand dbcommand = myConnection.CreateCommand();
                // StartTime holds DateTime ticks, a 64-bit count of 100-nanosecond intervals,
                // written as a plain number.
                string sql = "create table Scheduler (TypeScheduler int, Activated bit, Interval nvarchar(24), Value int, StartTime long, Week nvarchar(24))";
                dbcommand.CommandText = sql;
                dbcommand.ExecuteNonQuery();

                sql = "create table Operation (TypeOperation int, Request nvarchar(64), IdOperation nvarchar(40), Parameter1 nvarchar(64), Parameter2 nvarchar(64), Parameter3 nvarchar(64), Parameter4 nvarchar(64), Parameter5 nvarchar(64))";
                dbcommand.CommandText = sql;
                dbcommand.ExecuteNonQuery();

                //
                // Discovery
                //
                bool _activated = true;
                string _interval = string.Empty;
                int _value = 0;
                Int64 _startTime = 0;
                string _week = string.Empty;

                if (galdeRexExisted && _galdeRex != null)
                {
                    // Discovery is stored as activated in both branches, whatever the config
                    // holds.
                    _activated = true; // always fill discovery push
                    _interval = _galdeRex.GetStringValue("Discovery/Interval", "intervalHour");
                    _value = _galdeRex.GetIntValue("Discovery/Value", 8);
                    // The fallback start is one hour from now, in ticks. The other tasks use later
                    // offsets: Meters +1h15, Update +1h25, Supply +1h30, Parts +1h40 and Alert
                    // +1h50.
                    _startTime = _galdeRex.GetInt64Value("Discovery/StartTime", Convert.ToInt64(DateTime.Now.AddHours(1).Ticks));
                    _week = _galdeRex.GetStringValue("Discovery/Week", "dayMonday");
                }
                else
                {
                    _activated = true; // always fill discovery push
                    _interval = "intervalHour";
                    _value = 8;
                    _startTime = Convert.ToInt64(DateTime.Now.AddHours(1).Ticks);
                    _week = "dayMonday";
                }
                string cmdDiscovery = string.Empty;
                cmdDiscovery = cmdDiscovery + "insert into Scheduler (TypeScheduler, Activated, Interval, Value, StartTime, Week) values (";
                // TypeScheduler 1 is the Discovery row. The following blocks insert 2 Meters, 3
                // Supply, 4 Parts, 5 Alert and 6 Update, reusing the same five locals each time.
                cmdDiscovery = cmdDiscovery + "1, ";
                cmdDiscovery = cmdDiscovery + (_activated ? "1" : "0") + ", ";
                cmdDiscovery = cmdDiscovery + "'" + SqlText(_interval) + "', ";
                cmdDiscovery = cmdDiscovery + _value.ToString() + ", ";
                cmdDiscovery = cmdDiscovery + _startTime.ToString() + ", ";
                cmdDiscovery = cmdDiscovery + "'" + SqlText(_week) + "')";

                dbcommand.CommandText = cmdDiscovery;
                dbcommand.ExecuteNonQuery();

                //
                // Meters
                // 
                if (galdeRexExisted && _galdeRex != null)
                {
                    // Every field is reassigned here, so nothing left over from the Discovery row
                    // carries into this one.
                    _activated = _galdeRex.GetBooleanValue("Meters/Activated", false);
                    _interval = _galdeRex.GetStringValue("Meters/Interval", "intervalHour");
                    _value = _galdeRex.GetIntValue("Meters/Value", 4);
                    _startTime = _galdeRex.GetInt64Value("Meters/StartTime", Convert.ToInt64(DateTime.Now.AddHours(1).AddMinutes(15).Ticks));
                    _week = _galdeRex.GetStringValue("Meters/Week", "dayMonday");
                }
                else
                {
                    // Without the config file, Meters, Supply, Parts and Alert are stored as
                    // inactive every 4 hours. Update is the exception.
                    _activated = false;
                    _interval = "intervalHour";
                    _value = 4;
                    _startTime = Convert.ToInt64(DateTime.Now.AddHours(1).AddMinutes(15).Ticks);
                    _week = "dayMonday";
                }
                string cmdMeters = string.Empty;
                cmdMeters = cmdMeters + "insert into Scheduler (TypeScheduler, Activated, Interval, Value, StartTime, Week) values (";
                cmdMeters = cmdMeters + "2, ";
                cmdMeters = cmdMeters + (_activated ? "1" : "0") + ", ";
                cmdMeters = cmdMeters + "'" + SqlText(_interval) + "', ";
                cmdMeters = cmdMeters + _value.ToString() + ", ";
                cmdMeters = cmdMeters + _startTime.ToString() + ", ";
                cmdMeters = cmdMeters + "'" + SqlText(_week) + "')";

                dbcommand.CommandText = cmdMeters;
                dbcommand.ExecuteNonQuery();

                //
                // Supply
                // 
                if (galdeRexExisted && _galdeRex != null)
                {
                    // Supply follows the Meters pattern, with its own key prefix and a +1h30
                    // start.
                    _activated = _galdeRex.GetBooleanValue("Supply/Activated", false);
                    _interval = _galdeRex.GetStringValue("Supply/Interval", "intervalHour");
                    _value = _galdeRex.GetIntValue("Supply/Value", 4);
                    _startTime = _galdeRex.GetInt64Value("Supply/StartTime", Convert.ToInt64(DateTime.Now.AddHours(1).AddMinutes(30).Ticks));
                    _week = _galdeRex.GetStringValue("Supply/Week", "dayMonday");
                }
                else
                {
                    _activated = false;
                    _interval = "intervalHour";
                    _value = 4;
                    _startTime = Convert.ToInt64(DateTime.Now.AddHours(1).AddMinutes(30).Ticks);
                    _week = "dayMonday";
                }
                string cmdSupply = string.Empty;
                cmdSupply = cmdSupply + "insert into Scheduler (TypeScheduler, Activated, Interval, Value, StartTime, Week) values (";
                cmdSupply = cmdSupply + "3, ";
                cmdSupply = cmdSupply + (_activated ? "1" : "0") + ", ";
                cmdSupply = cmdSupply + "'" + SqlText(_interval) + "', ";
                cmdSupply = cmdSupply + _value.ToString() + ", ";
                cmdSupply = cmdSupply + _startTime.ToString() + ", ";
                cmdSupply = cmdSupply + "'" + SqlText(_week) + "')";

                dbcommand.CommandText = cmdSupply;
                dbcommand.ExecuteNonQuery();

                //
                // Parts
                // 
                if (galdeRexExisted && _galdeRex != null)
                {
                    // Parts follows the same pattern, with a +1h40 start.
                    _activated = _galdeRex.GetBooleanValue("Parts/Activated", false);
                    _interval = _galdeRex.GetStringValue("Parts/Interval", "intervalHour");
                    _value = _galdeRex.GetIntValue("Parts/Value", 4);
                    _startTime = _galdeRex.GetInt64Value("Parts/StartTime", Convert.ToInt64(DateTime.Now.AddHours(1).AddMinutes(40).Ticks));
                    _week = _galdeRex.GetStringValue("Parts/Week", "dayMonday");
                }
                else
                {
                    _activated = false;
                    _interval = "intervalHour";
                    _value = 4;
                    _startTime = Convert.ToInt64(DateTime.Now.AddHours(1).AddMinutes(40).Ticks);
                    _week = "dayMonday";
                }
                string cmdParts = string.Empty;
                cmdParts = cmdParts + "insert into Scheduler (TypeScheduler, Activated, Interval, Value, StartTime, Week) values (";
                cmdParts = cmdParts + "4, ";
                cmdParts = cmdParts + (_activated ? "1" : "0") + ", ";
                cmdParts = cmdParts + "'" + SqlText(_interval) + "', ";
                cmdParts = cmdParts + _value.ToString() + ", ";
                cmdParts = cmdParts + _startTime.ToString() + ", ";
                cmdParts = cmdParts + "'" + SqlText(_week) + "')";

                dbcommand.CommandText = cmdParts;
                dbcommand.ExecuteNonQuery();

                //
                // Alert
                // 
                if (galdeRexExisted && _galdeRex != null)
                {
                    // Alert follows the same pattern, with a +1h50 start.
                    _activated = _galdeRex.GetBooleanValue("Alert/Activated", false);
                    _interval = _galdeRex.GetStringValue("Alert/Interval", "intervalHour");
                    _value = _galdeRex.GetIntValue("Alert/Value", 4);
                    _startTime = _galdeRex.GetInt64Value("Alert/StartTime", Convert.ToInt64(DateTime.Now.AddHours(1).AddMinutes(50).Ticks));
                    _week = _galdeRex.GetStringValue("Alert/Week", "dayMonday");
                }
                else
                {
                    _activated = false;
                    _interval = "intervalHour";
                    _value = 4;
                    _startTime = Convert.ToInt64(DateTime.Now.AddHours(1).AddMinutes(50).Ticks);
                    _week = "dayMonday";
                }
                string cmdAlert = string.Empty;
                cmdAlert = cmdAlert + "insert into Scheduler (TypeScheduler, Activated, Interval, Value, StartTime, Week) values (";
                cmdAlert = cmdAlert + "5, ";
                cmdAlert = cmdAlert + (_activated ? "1" : "0") + ", ";
                cmdAlert = cmdAlert + "'" + SqlText(_interval) + "', ";
                cmdAlert = cmdAlert + _value.ToString() + ", ";
                cmdAlert = cmdAlert + _startTime.ToString() + ", ";
                cmdAlert = cmdAlert + "'" + SqlText(_week) + "')";

                dbcommand.CommandText = cmdAlert;
                dbcommand.ExecuteNonQuery();

                //
                // Update
                // 
                if (galdeRexExisted && _galdeRex != null)
                {
                    // With the config file, Update's Activated falls back to false when the key is
                    // missing.
                    _activated = _galdeRex.GetBooleanValue("Update/Activated", false);
                    _interval = _galdeRex.GetStringValue("Update/Interval", "intervalDay");
                    _value = _galdeRex.GetIntValue("Update/Value", 1);
                    _startTime = _galdeRex.GetInt64Value("Update/StartTime", Convert.ToInt64(DateTime.Now.AddHours(1).AddMinutes(25).Ticks));
                    _week = _galdeRex.GetStringValue("Update/Week", "dayMonday");
                }
                else
                {
                    // Without the config file, Update is stored as activated, once per day
                    // ("intervalDay", value 1).
                    _activated = true;
                    _interval = "intervalDay";
                    _value = 1;
                    _startTime = Convert.ToInt64(DateTime.Now.AddHours(1).AddMinutes(25).Ticks);
                    _week = "dayMonday";
                }
                string cmdUpdate = string.Empty;
                cmdUpdate = cmdUpdate + "insert into Scheduler (TypeScheduler, Activated, Interval, Value, StartTime, Week) values (";
                cmdUpdate = cmdUpdate + "6, ";
                cmdUpdate = cmdUpdate + (_activated ? "1" : "0") + ", ";
                cmdUpdate = cmdUpdate + "'" + SqlText(_interval) + "', ";
                cmdUpdate = cmdUpdate + _value.ToString() + ", ";
                cmdUpdate = cmdUpdate + _startTime.ToString() + ", ";
                cmdUpdate = cmdUpdate + "'" + SqlText(_week) + "')";

                dbcommand.CommandText = cmdUpdate;
                dbcommand.ExecuteNonQuery();
                
                myConnection.Close();
            }
            // 
            // QUABERELIp.dtb
            // 
            if (!File.Exists(sAbsolutePath + "\\QUABERELIp.dtb"))
            {
                // The Ip file is built only when absent. Its Ips table takes each non-empty
                // IPList/IP{i} value, with dense Ids from 0 counted by j, or stays empty without
                // the config.
                if (galdeRexExisted && _galdeRex == null)
                {
                    _galdeRex = new GaldeRex(false, "GaldeRex");
                }

                string myConnectionString = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELIp.dtb";
                SqliteConnection myConnection = new SqliteConnection();
                myConnection.ConnectionString = myConnectionString;
                myConnection.Open();

                IDbCommand dbcommand = myConnection.CreateCommand();
                string sql = "create table Ips (Id int, IpAddress nvarchar(24))";
                dbcommand.CommandText = sql;
                dbcommand.ExecuteNonQuery();

                if (galdeRexExisted && _galdeRex != null)
                {
                    int ips = _galdeRex.GetNumberChildren("IPList");
                    for (int j=0, i = 0 ; i < ips ; i++ )
                    {
                        string path = string.Format("IPList/IP{0}", i);
                        string ip = _galdeRex.GetStringValue(path, "");
                        if (ip != string.Empty)
                        {
                            string cmdIp = string.Empty;
                            cmdIp = cmdIp + "insert into Ips (Id, IpAddress) values (";
                            cmdIp = cmdIp + j.ToString() + ", ";
                            cmdIp = cmdIp + "'" + SqlText(ip) + "') ";

                            dbcommand.CommandText = cmdIp;
                            dbcommand.ExecuteNonQuery();

                            j = j + 1;
                        }
                    }
                }
                
                myConnection.Close();
            }

            // Runs on every call when the Ip file exists. CollectIp is created and filled only
            // when sqlite_master shows it missing, so the addresses are converted once.
            if (File.Exists(sAbsolutePath + "\\QUABERELIp.dtb"))
            {
                string myConnectionString = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELIp.dtb";
                SqliteConnection myConnection = new SqliteConnection();
                myConnection.ConnectionString = myConnectionString;
                myConnection.Open();

                IDbCommand dbcommand = myConnection.CreateCommand();
                string cmd = string.Empty;
                number = 0;
                
                cmd = "SELECT count(*) FROM sqlite_master WHERE type='table' AND name='CollectIp'";
                dbcommand.CommandText = cmd;
                number = Convert.ToInt32(dbcommand.ExecuteScalar());
                if (number == 0)
                {
                    string cmdCollect = "create table if not exists CollectIp (Id int, IpAddress nvarchar(64), SnmpTimeout int, SnmpRetries int, SnmpVersion int, SnmpCommunity varchar(64), SnmpSecurity varchar(512));";
                    dbcommand.CommandText = cmdCollect;
                    dbcommand.ExecuteNonQuery();

                    // Here the conversion settings supply only QuaberelParameter, which gives the
                    // SNMP timeout, retries and community for every CollectIp row.
                    QUABERELConversionSettings _converisonSettings = new QUABERELConversionSettings((AppTrace)null);
                    _converisonSettings.GetParameter();

                    // GetIps is called before QuaberelIPs is read below.
                    QUABERELConversionIPs _converisonIPs = new QUABERELConversionIPs(null);
                    _converisonIPs.GetIps();

                    int count = _converisonIPs.QuaberelIPs.Count;

                    // Ids start at 0 here, unlike the Collections ids, which start at 1, and they
                    // count only non-empty addresses.
                    for (int j = 0, i = 0; i < count; i++)
                    {
                        string sIp = _converisonIPs.QuaberelIPs[i];
                        if (!string.IsNullOrEmpty(sIp))
                        {
                            cmd = "insert into CollectIp (Id, IpAddress, SnmpTimeout, SnmpRetries,SnmpVersion, SnmpCommunity, SnmpSecurity) values (";
                            cmd = cmd + j.ToString() + ", ";
                            cmd = cmd + "'" + SqlText(sIp) + "', ";
                            cmd = cmd + _converisonSettings.QuaberelParameter.SnmpTimeout.ToString() + ", ";
                            cmd = cmd + _converisonSettings.QuaberelParameter.SnmpRetries.ToString() + ", ";
                            cmd = cmd + "1, ";
                            cmd = cmd + "'" + SqlText(_converisonSettings.QuaberelParameter.Community) + "', ";
                            cmd = cmd + "'')";
                            dbcommand.CommandText = cmd;
                            // This insert is not inside a try, so a failing row ends the method
                            // instead of being skipped.
                            dbcommand.ExecuteNonQuery();
                            j = j + 1;
                        }
                    }
                    
                }
                myConnection.Close();
            }
            
            // 
            // QUABERELDate.dtb
            // 
            if (!File.Exists(sAbsolutePath + "\\QUABERELDate.dtb"))
            {
                // The Date file is built only when absent. Dates gets eight rows, TypeDate 0 to 7,
                // each holding a date string.
                if (galdeRexExisted && _galdeRex == null)
                {
                    _galdeRex = new GaldeRex(false, "GaldeRex");
                }

                string myConnectionString = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELDate.dtb";
                
                SqliteConnection myConnection = new SqliteConnection();
                myConnection.ConnectionString = myConnectionString;
                myConnection.Open();

                IDbCommand dbcommand = myConnection.CreateCommand();
                string sql = "create table Dates (TypeDate int, LastDate nvarchar(24))";
                dbcommand.CommandText = sql;
                dbcommand.ExecuteNonQuery();                

                string _lastDate = string.Empty;
                // A fixed fallback date used for any row that the config does not supply.
                _lastDate = "1900-01-01 00:00:00";

                if (galdeRexExisted && _galdeRex != null)
                {
                    _lastDate = _galdeRex.GetStringValue("Agent/LastCommunication", "1900-01-01 00:00:00");
                }

                
                // TypeDate 0 takes Agent/LastCommunication. Types 1 to 6 take LastDiscovery,
                // LastMeters, LastSupply, LastParts, LastAlert and LastUpdate, in the same order
                // as the scheduler type numbers, and 7 takes LastSave/Date.
                string cmdLastDate = "insert into Dates (TypeDate, LastDate) values (0, '" + SqlText(_lastDate) + "')";
                dbcommand.CommandText = cmdLastDate;
                dbcommand.ExecuteNonQuery();

                // Reset before each row so the next one starts from the fallback again.
                _lastDate = "1900-01-01 00:00:00";

                if (galdeRexExisted && _galdeRex != null)
                {
                    _lastDate = _galdeRex.GetStringValue("Agent/LastDiscovery", "1900-01-01 00:00:00");
                }
                
                cmdLastDate = "insert into Dates (TypeDate, LastDate) values (1, '" + SqlText(_lastDate) + "')";
                dbcommand.CommandText = cmdLastDate;
                dbcommand.ExecuteNonQuery();

                _lastDate = "1900-01-01 00:00:00";

                if (galdeRexExisted && _galdeRex != null)
                {
                    _lastDate = _galdeRex.GetStringValue("Agent/LastMeters", "1900-01-01 00:00:00");
                }
                
                cmdLastDate = "insert into Dates (TypeDate, LastDate) values (2, '" + SqlText(_lastDate) + "')";
                dbcommand.CommandText = cmdLastDate;
                dbcommand.ExecuteNonQuery();

                _lastDate = "1900-01-01 00:00:00";

                if (galdeRexExisted && _galdeRex != null)
                {
                    _lastDate = _galdeRex.GetStringValue("Agent/LastSupply", "1900-01-01 00:00:00");
                }

                cmdLastDate = "insert into Dates (TypeDate, LastDate) values (3, '" + SqlText(_lastDate) + "')";
                dbcommand.CommandText = cmdLastDate;
                dbcommand.ExecuteNonQuery();

                _lastDate = "1900-01-01 00:00:00";

                if (galdeRexExisted && _galdeRex != null)
                {
                    _lastDate = _galdeRex.GetStringValue("Agent/LastParts", "1900-01-01 00:00:00");
                }

                cmdLastDate = "insert into Dates (TypeDate, LastDate) values (4, '" + SqlText(_lastDate) + "')";
                dbcommand.CommandText = cmdLastDate;
                dbcommand.ExecuteNonQuery();

                _lastDate = "1900-01-01 00:00:00";

                if (galdeRexExisted && _galdeRex != null)
                {
                    _lastDate = _galdeRex.GetStringValue("Agent/LastAlert", "1900-01-01 00:00:00");
                }

                cmdLastDate = "insert into Dates (TypeDate, LastDate) values (5, '" + SqlText(_lastDate) + "')";
                dbcommand.CommandText = cmdLastDate;
                dbcommand.ExecuteNonQuery();

                _lastDate = "1900-01-01 00:00:00";

                if (galdeRexExisted && _galdeRex != null)
                {
                    _lastDate = _galdeRex.GetStringValue("Agent/LastUpdate", "1900-01-01 00:00:00");
                }

                cmdLastDate = "insert into Dates (TypeDate, LastDate) values (6, '" + SqlText(_lastDate) + "')";
                dbcommand.CommandText = cmdLastDate;
                dbcommand.ExecuteNonQuery();

                _lastDate = "1900-01-01 00:00:00";

                if (galdeRexExisted && _galdeRex != null)
                {
                    // Type 7 is read from the LastSave section rather than the Agent section.
                    _lastDate = _galdeRex.GetStringValue("LastSave/Date", "1900-01-01 00:00:00");
                }

                cmdLastDate = "insert into Dates (TypeDate, LastDate) values (7, '" + SqlText(_lastDate) + "')";
                dbcommand.CommandText = cmdLastDate;
                dbcommand.ExecuteNonQuery();

                myConnection.Close();
            }

            try
            {
                // Runs on every call, whether or not anything was converted. File.Delete does not
                // throw when the file is already gone, and any other failure is ignored.
                File.Delete(sAbsolutePath + "\\QUABERELAgent.config.xml");
            }
            catch
            {
            }

            try
            {
                // Only non-null when a creation block ran while the config file existed. Errors
                // during disposal are ignored.
                if (_galdeRex != null)
                    _galdeRex.Dispose();
            }
            catch
            {
            }

            // Reflects only the Collections conversion in the Settings refresh. Creating the other
            // files does not change it.
            return conversionHappened;

        }

    }
}
