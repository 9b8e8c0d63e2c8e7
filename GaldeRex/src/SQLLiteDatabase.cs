/*
 * Migrates an agent's settings from the XML file QUABERELAgent.config.xml into SQLite database
 * files in one folder, then deletes the XML. Each database file (Server, Settings, Schedulers, Ip,
 * Date) is built only when it is missing, and its tables are seeded either from the XML or from
 * built-in defaults. The XML is read through one GaldeRex reader that the sections share; the
 * first section that needs it creates it. The Settings and Ip files are then reopened, even if
 * they already existed, to record assembly versions and to copy ranges, hosts and IPs into
 * Collections and CollectIp once. The result is true only when the Collections copy looped over at
 * least one range or host.
 */
using QUABEREL;
using QUABEREL.Config;
using CalviLor.Client;
using Quaberel.DataCollectionIntelligence.Functions;
using System;
using System.Data;
using System.IO;
using System.Reflection;

namespace QUABEREL.Config
{
    /// <summary>
    /// Define class to convert config to database
    /// </summary>
    public class SQLLiteDatabase
    {
        /// <summary>
        /// Absolute path of config
        /// </summary>
        private string sAbsolutePath =
                   Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');

        /// <summary>
        /// Constructor SQLLiteDatabase
        /// </summary>
        public SQLLiteDatabase()
        {

        }

        /// <summary>
        /// Constructor SQLLiteDatabase
        /// </summary>
        /// <param name="path">Path configuration</param>
        public SQLLiteDatabase(string path)
        {
            // Replaces the default, which is the executing assembly's folder with trailing
            // backslashes trimmed. Every file name is later appended as "\\Name", so a path ending
            // in a backslash gives a doubled separator.
            sAbsolutePath = path;
        }

        /// <summary>
        /// Escape a text value for a SQL string literal
        /// </summary>
        /// <param name="sValue">Text value</param>
        /// <returns>Escaped text</returns>
        private static string SqlText(string sValue)
        {
            // Doubling each single quote lets the value sit inside a '...' SQL literal built by
            // string concatenation. For example, it's becomes it''s, and SQL reads that back as
            // it's. A null becomes an empty string, so callers always emit '' rather than the text
            // null.
            return sValue == null ? String.Empty : sValue.Replace("'", "''");
        }

        /// <summary>
        /// Convert config to database
        /// </summary>
        /// <returns>Convert config to database</returns>
        public bool ConvertConfigToDatabase()
        {
            // Holds the result of the sqlite_master existence checks in the two conversion
            // sections. It is overwritten before each use.
            int nCount = 0;
            // Becomes true only inside the Collections conversion loops, once for each range or
            // host entry, including empty ones. It is the method's return value, so a run that
            // creates every file but converts nothing returns false.
            bool bConvert = false;
            // Created lazily and at most once, then shared by every section that builds a missing
            // database. It stays null when the XML is absent, and every read is guarded by
            // bXmlExist && cGaldeRex != null, so the defaults are used then.
            GaldeRex cGaldeRex = null;
            // Checked once at the start. If the XML appears or disappears later in the run, the
            // sections that follow do not see it.
            bool bXmlExist = false;

            // check if file exists
            if (File.Exists(sAbsolutePath + "\\QUABERELAgent.config.xml"))
            {
                // This flag alone decides between XML values and hard-coded defaults for every
                // database created below.
                bXmlExist = true;
            }

            #region Database Agent

            // check if file exists
            if (!File.Exists(sAbsolutePath + "\\QUABERELServer.dtb"))
            {
                // The same guard repeats at the top of each creating section. The reader is built
                // only if at least one database is missing and the XML exists, and it is never
                // built twice.
                if (bXmlExist && cGaldeRex == null)
                {
                    cGaldeRex = new GaldeRex(false, "GaldeRex");
                }

                // create connection
                string sConnectionString = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELServer.dtb";
                // The file was just found missing, so the tables below go into a new database. The
                // create table statements have no "if not exists", so they expect that state.
                SqliteConnection cConnection = new SqliteConnection();
                cConnection.ConnectionString = sConnectionString;
                cConnection.Open();

                // create tables
                IDbCommand cCommand = cConnection.CreateCommand();
                // The table holds a single row; the insert below adds exactly one.
                string sql = "create table Agent (Server nvarchar(128), IsRegistered bit, AgentId nvarchar(40), AgentName nvarchar(64), PUKCode nvarchar(16))";
                cCommand.CommandText = sql;
                cCommand.ExecuteNonQuery();

                // insert data
                string sServer = "";
                // These defaults are written when there is no XML, giving an unregistered agent
                // with empty identifiers.
                bool bRegister = false;
                string sCustomer = "";
                string sPuk = "";
                string sId = "";
                if (bXmlExist && cGaldeRex != null)
                {
                    sServer = cGaldeRex.GetStringValue("Agent/Server", "");
                    bRegister = cGaldeRex.GetBooleanValue("Agent/Register", false);
                    // The XML key Agent/Customer goes into the AgentName column, and Agent/Id into
                    // AgentId. Column and key names do not match one to one.
                    sCustomer = cGaldeRex.GetStringValue("Agent/Customer", "");
                    sPuk = cGaldeRex.GetStringValue("Agent/PUK", "");
                    sId = cGaldeRex.GetStringValue("Agent/Id", "");
                }
                string sData = String.Empty;
                // The row is built as literal SQL text. Booleans become 1 or 0 and strings pass
                // through SqlText; for example, server a'b registered gives values ('a''b', 1,
                // ...).
                sData += "insert into Agent (Server, IsRegistered, AgentId, AgentName, PUKCode) values (";
                sData += "'" + SqlText(sServer) + "', ";
                sData += (bRegister == true ? "1" : "0") + ", ";
                sData += "'" + SqlText(sId) + "', ";
                sData += "'" + SqlText(sCustomer) + "', ";
                sData += "'" + SqlText(sPuk) + "') ";
                // One command object is reused for every statement on this connection; only its
                // CommandText changes between executions.
                cCommand.CommandText = sData;
                cCommand.ExecuteNonQuery();

                // create tables
                sql = "create table Proxy (Used bit, ProxyName nvarchar(128), " +
                   "ProxyPort int, ProxyAuthentication bit, ProxyDomain nvarchar(64), " +
                   "ProxyLogin nvarchar(64), ProxyPassword nvarchar(64), ProxyHttp10 bit, " +
                   "ProxyUserAgent bit)";
                // The Proxy table also holds a single row, written right after.
                cCommand.CommandText = sql;
                cCommand.ExecuteNonQuery();

                // insert data
                bool bProxyUsed = false;
                string sProxyName = "";
                // Port 0 and the false flags are the values stored when there is no XML.
                int nProxyPort = 0;
                bool bProxyAuth = false;
                string sProxyDomain = "";
                string sProxyLogin = "";
                string sProxyPassword = "";
                bool bProxyHttp = false;
                bool bUserAgent = false;
                if (bXmlExist && cGaldeRex != null)
                {
                    bProxyUsed = cGaldeRex.GetBooleanValue("Proxy/Use", false);
                    sProxyName = cGaldeRex.GetStringValue("Proxy/Name", "");
                    nProxyPort = cGaldeRex.GetIntValue("Proxy/Port", 0);
                    bProxyAuth = cGaldeRex.GetBooleanValue("Proxy/Auth", false);
                    sProxyDomain = cGaldeRex.GetStringValue("Proxy/Domain", "");
                    sProxyLogin = cGaldeRex.GetStringValue("Proxy/Login", "");
                    sProxyPassword = cGaldeRex.GetStringValue("Proxy/Password", "");
                    // The XML key Proxy/Http1 is stored in the ProxyHttp10 column.
                    bProxyHttp = cGaldeRex.GetBooleanValue("Proxy/Http1", false);
                    bUserAgent = cGaldeRex.GetBooleanValue("Proxy/UserAgent", false);
                }
                sData = String.Empty;
                sData += "insert into Proxy (";
                sData += "Used, ProxyName, ProxyPort, ProxyAuthentication, ProxyDomain, ProxyLogin, ";
                sData += "ProxyPassword, ProxyHttp10, ProxyUserAgent) values (";
                // The integer port is appended through ToString without quotes, while the name,
                // domain, login and password are quoted and escaped.
                sData += (bProxyUsed == true ? "1" : "0") + ", ";
                sData += "'" + SqlText(sProxyName) + "'," + nProxyPort.ToString() + ", ";
                sData += (bProxyAuth == true ? "1" : "0") + ", ";
                sData += "'" + SqlText(sProxyDomain) + "'," + "'" + SqlText(sProxyLogin) + "'," + "'" + SqlText(sProxyPassword) + "',";
                sData += (bProxyHttp == true ? "1" : "0") + ", ";
                sData += (bUserAgent == true ? "1" : "0") + ")";
                cCommand.CommandText = sData;
                cCommand.ExecuteNonQuery();

                // close connection
                cConnection.Close();
            }

            #endregion

            #region Database Settings

            // check if file exists
            if (!File.Exists(sAbsolutePath + "\\QUABERELSettings.dtb"))
            {
                if (bXmlExist && cGaldeRex == null)
                {
                    cGaldeRex = new GaldeRex(false, "GaldeRex");
                }

                // create connection
                string sConnectionString = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELSettings.dtb";
                SqliteConnection cConnection = new SqliteConnection();
                cConnection.ConnectionString = sConnectionString;
                cConnection.Open();

                // create tables
                IDbCommand cCommand = cConnection.CreateCommand();
                // The Settings database starts with a one-row Communication table.
                string sql = "create table Communication (Protocol nvarchar(24), Value int)";
                cCommand.CommandText = sql;
                cCommand.ExecuteNonQuery();

                // insert data
                string sProtocol = "protocolHTTP";
                // The protocolHTTP / 15 pair is the fallback both without XML and when the XML
                // lacks the keys, because the same values are passed as the reader's default
                // argument.
                int nValue = 15;
                if (bXmlExist && cGaldeRex != null)
                {
                    sProtocol = cGaldeRex.GetStringValue("Communication/Protocol", "protocolHTTP");
                    nValue = cGaldeRex.GetIntValue("Communication/Value", 15);
                }
                string sData = String.Empty;
                sData += "insert into Communication (Protocol, Value) values (";
                sData += "'" + SqlText(sProtocol) + "', ";
                // Value is numeric, so it is written unquoted.
                sData += nValue.ToString() + ")";
                cCommand.CommandText = sData;
                cCommand.ExecuteNonQuery();

                // create tables
                sql = "create table Parameter (Method nvarchar(24), Community nvarchar(64), Timeout int, Retries int, " +
                    "RangeConnection int, RangeTimeout int, CardName nvarchar(128), Language nvarchar(12))";
                // The Parameter table holds one row of scan settings.
                cCommand.CommandText = sql;
                cCommand.ExecuteNonQuery();

                // insert data
                string sMethod = AppMethod.GetRange();
                // The defaults public, 1500, 2, 5, 250, an empty card and lngFR are repeated as
                // the reader fallbacks below, so the two paths agree.
                string sCommunity = "public";
                int nTimeout = 1500;
                int nRetries = 2;
                int nInterval = 5;
                int nIntervalTimeout = 250;
                string sCard = "";
                string sLanguage = "lngFR";
                if (bXmlExist && cGaldeRex != null)
                {
                    sMethod = cGaldeRex.GetStringValue("Settings/Method", AppMethod.GetRange());
                    sCommunity = cGaldeRex.GetStringValue("Settings/Community", "public");
                    nTimeout = cGaldeRex.GetIntValue("Settings/Timeout", 1500);
                    nRetries = cGaldeRex.GetIntValue("Settings/Retries", 2);
                    // Settings/IPRange/Connections and Settings/IPRange/Timeout are stored in the
                    // RangeConnection and RangeTimeout columns.
                    nInterval = cGaldeRex.GetIntValue("Settings/IPRange/Connections", 5);
                    nIntervalTimeout = cGaldeRex.GetIntValue("Settings/IPRange/Timeout", 250);
                    // The key is spelled Brodcast; it has to match the XML as written.
                    sCard = cGaldeRex.GetStringValue("Settings/Brodcast/Card", "");
                    // Language comes from the Agent branch of the XML, not the Settings branch.
                    sLanguage = cGaldeRex.GetStringValue("Agent/Language", "lngFR");
                }
                sData = String.Empty;
                // The integers are unquoted and the strings are escaped; the columns are listed
                // explicitly, so the value order follows this list.
                sData += "insert into Parameter (Method, Community, Timeout, Retries, RangeConnection, RangeTimeout, CardName, Language) values (";
                sData += "'" + SqlText(sMethod) + "', ";
                sData += "'" + SqlText(sCommunity) + "', ";
                sData += nTimeout.ToString() + ", ";
                sData += nRetries.ToString() + ", ";
                sData += nInterval.ToString() + ", ";
                sData += nIntervalTimeout.ToString() + ", ";
                sData += "'" + SqlText(sCard) + "', ";
                sData += "'" + SqlText(sLanguage) + "')";
                cCommand.CommandText = sData;
                cCommand.ExecuteNonQuery();

                // create tables
                sql = "create table Ranges (Id int, RangeName nvarchar(64))";
                // The Ranges table is created even without XML and then stays empty.
                cCommand.CommandText = sql;
                cCommand.ExecuteNonQuery();

                // insert data
                if (bXmlExist && cGaldeRex != null)
                {
                    // Children are not iterated directly. The count is taken, and names Range0 to
                    // Range(n-1) are probed. If the names are Range0, Range5 and Range7, the count
                    // is 3, but only Range0 is found.
                    int nCountRange = cGaldeRex.GetNumberChildren("Settings/IPRange/Ranges");
                    // The Id counts only inserted rows, so skipped entries leave no gap. With
                    // Range0 = A, Range1 empty and Range2 = B, the rows are (0, A) and (1, B).
                    int nRangeId = 0;

                    for (int nIndex = 0; nIndex < nCountRange; nIndex++)
                    {
                        string sValue = String.Format("Settings/IPRange/Ranges/Range{0}", nIndex);
                        string sRange = cGaldeRex.GetStringValue(sValue, "");
                        // An empty value, whether from a missing node or a blank one, is skipped
                        // and does not consume an Id.
                        if (sRange != String.Empty)
                        {
                            string sCommand = String.Empty;
                            sCommand += "insert into Ranges (Id, RangeName) values (";
                            sCommand += nRangeId.ToString() + ", ";
                            sCommand += "'" + SqlText(sRange) + "') ";
                            cCommand.CommandText = sCommand;
                            cCommand.ExecuteNonQuery();
                            nRangeId++;
                        }
                    }
                }

                // create tables
                sql = "create table Hosts (Id int, HostName nvarchar(64))";
                // Hosts mirrors Ranges and is also left empty when there is no XML.
                cCommand.CommandText = sql;
                cCommand.ExecuteNonQuery();

                // insert data
                if (bXmlExist && cGaldeRex != null)
                {
                    // Hosts are probed the same way, as Host0 to Host(n-1), with their own Id
                    // counter starting at 0.
                    int nCountHost = cGaldeRex.GetNumberChildren("Settings/IPRange/Hosts");
                    int nHostId = 0;

                    for (int nIndex = 0; nIndex < nCountHost; nIndex++)
                    {
                        string sValue = String.Format("Settings/IPRange/Hosts/Host{0}", nIndex);
                        string sHost = cGaldeRex.GetStringValue(sValue, "");
                        if (sHost != String.Empty)
                        {
                            string sCommand = String.Empty;
                            sCommand += "insert into Hosts (Id, HostName) values (";
                            sCommand += nHostId.ToString() + ", ";
                            sCommand += "'" + SqlText(sHost) + "') ";
                            cCommand.CommandText = sCommand;
                            cCommand.ExecuteNonQuery();
                            nHostId++;
                        }
                    }
                }

                // close connection
                cConnection.Close();
            }

            #endregion

            #region Database of versions
            // control if file exists
            if (File.Exists(sAbsolutePath + "\\QUABERELSettings.dtb"))
            {
                // create connection
                string sConnectionString = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELSettings.dtb";
                // This block runs whenever the Settings file exists, whether it was created just
                // above or already existed, so versions are refreshed on every call.
                SqliteConnection cConnection = new SqliteConnection();
                cConnection.ConnectionString = sConnectionString;
                cConnection.Open();
                // create table
                IDbCommand cCommand = cConnection.CreateCommand();
                // "if not exists" lets the statement run on every call without failing on a
                // database that already has the table.
                string sql = "create table if not exists Versions (Interface nvarchar(32), Scan nvarchar(32))";
                cCommand.CommandText = sql;
                cCommand.ExecuteNonQuery();

                // if file dll exist, read version
                string sVersion = String.Empty;
                // AssemblyName.GetAssemblyName reads the file's assembly metadata. If the file is
                // absent, sVersion stays empty and nothing is written.
                if (File.Exists(sAbsolutePath + "\\QUABERELAgent.dll"))
                {
                    try
                    {
                        AssemblyName cAssembly = AssemblyName.GetAssemblyName(sAbsolutePath + "\\QUABERELAgent.dll");
                        sVersion = Quaberel.DataCollectionIntelligence.Functions.SeltaVo.GetVersion(cAssembly);
                    }
                    catch (Exception cException)
                    {
                        // A failed read leaves the version empty, so the write below is skipped
                        // and the stored value is kept.
                        sVersion = String.Empty;
                        string sException = cException.ToString();
                    }
                }

                // record vertion QUABERELAgent.dll
                if (!String.IsNullOrEmpty(sVersion))
                {
                    // Versions is kept as at most one row: an existing row is updated and an empty
                    // table gets an insert. The update has no where clause, so it would set every
                    // row if there were several.
                    string sCommande = "select count(*) from Versions";
                    cCommand.CommandText = sCommande;
                    int nCountVersion = Convert.ToInt32(cCommand.ExecuteScalar());
                    sCommande = String.Empty;

                    // When neither column has been written before, the insert fills only Interface
                    // and leaves Scan null, ready for the Scan block below to update the same row.
                    if (nCountVersion > 0)
                    {
                        sCommande = String.Format("update Versions set Interface = '{0}'", SqlText(sVersion));
                    }
                    else
                    {
                        sCommande = String.Format("insert into Versions (Interface) values ('{0}')", SqlText(sVersion));
                    }

                    cCommand.CommandText = sCommande;
                    cCommand.ExecuteNonQuery();
                }

                // if file dll exist, read version
                string sIntelligence = String.Empty;
                // QUABERELScan.dll is read the same way, and its version goes into the Scan
                // column.
                if (File.Exists(sAbsolutePath + "\\QUABERELScan.dll"))
                {
                    try
                    {
                        AssemblyName cAssembly = AssemblyName.GetAssemblyName(sAbsolutePath + "\\QUABERELScan.dll");
                        sIntelligence = Quaberel.DataCollectionIntelligence.Functions.SeltaVo.GetVersion(cAssembly);
                    }
                    catch
                    {
                        sIntelligence = String.Empty;
                    }
                }

                // record vertion QUABERELScan.dll
                if (!String.IsNullOrEmpty(sIntelligence))
                {
                    // The row count is queried again after the Interface write. On a first run,
                    // the Interface insert makes the count 1 here, so Scan updates that row
                    // instead of adding a second one.
                    string sCommande = "select count(*) from Versions";
                    cCommand.CommandText = sCommande;
                    int nCountVersion = Convert.ToInt32(cCommand.ExecuteScalar());
                    sCommande = String.Empty;

                    if (nCountVersion > 0)
                    {
                        sCommande = String.Format("update Versions set Scan = '{0}'", SqlText(sIntelligence));
                    }
                    else
                    {
                        sCommande = String.Format("insert into Versions (Scan) values ('{0}')", SqlText(sIntelligence));
                    }

                    cCommand.CommandText = sCommande;
                    cCommand.ExecuteNonQuery();
                }

                #region Convert database ip and ranges

                // check if the table collections exist
                string sCollectionExist = "SELECT count(*) FROM sqlite_master WHERE type='table' AND name='Collections'";
                // Whether the table exists is the only marker that the conversion has already run.
                // Once Collections exists, ranges and hosts are never copied again, even if the
                // sources change.
                cCommand.CommandText = sCollectionExist;
                nCount = Convert.ToInt32(cCommand.ExecuteScalar());
                if (nCount == 0)
                {
                    // create table
                    string sCommande = "CREATE TABLE IF NOT EXISTS Collections (Id int, ObjectType int, StartIp varchar(64), EndIp varchar(64), SnmpTimeout int, SnmpRetries int, SnmpVersion int, SnmpCommunity varchar(64), SnmpSecurity varchar(512));";
                    cCommand.CommandText = sCommande;
                    cCommand.ExecuteNonQuery();

                    // convert ranges
                    QUABERELConversionSettings cConversionSettings = new QUABERELConversionSettings((AppTrace)null);
                    // GetParameter must run before the loops, because every inserted row takes its
                    // timeout, retries and community from QuaberelParameter. GetRanges and
                    // GetHosts fill the two lists read below.
                    cConversionSettings.GetParameter();
                    cConversionSettings.GetRanges();
                    cConversionSettings.GetHosts();

                    sCommande = String.Empty;

                    int nCountRanges = cConversionSettings.QuaberelRanges.Count;
                    // A single Id counter starts at 1 and runs through ranges and then hosts. Two
                    // ranges and one host give Ids 1, 2 and 3.
                    int nRangeId = 1;
                    for (int nIndex = 0; nIndex < nCountRanges; nIndex++)
                    {
                        // Set for every loop pass, before the empty check, so any non-zero range
                        // count makes the method return true.
                        bConvert = true;

                        string sRange = cConversionSettings.QuaberelRanges[nIndex];
                        if (!String.IsNullOrEmpty(sRange))
                        {
                            // A range string must contain a '-'; with none, sIP has one element
                            // and reading sIP[1] throws outside the try. Only the first two parts
                            // are used, so extra dashes are ignored.
                            string[] sIP = sRange.Split('-');
                            if (sIP[0] == sIP[1])
                            {
                                // host
                                sCommande = "insert into Collections (Id, ObjectType, StartIp, EndIp, SnmpTimeout, SnmpRetries, SnmpVersion, SnmpCommunity, SnmpSecurity) values (" +
                                nRangeId.ToString() + ", 1, '" + SqlText(sIP[0]) + "', '', " + cConversionSettings.QuaberelParameter.SnmpTimeout.ToString() + ", " + cConversionSettings.QuaberelParameter.SnmpRetries.ToString() + ", 1, '" + SqlText(cConversionSettings.QuaberelParameter.Community) + "', '')";
                            }
                            else
                            {
                                // range
                                sCommande = "insert into Collections (Id, ObjectType, StartIp, EndIp, SnmpTimeout, SnmpRetries, SnmpVersion, SnmpCommunity, SnmpSecurity) values (" +
                                nRangeId.ToString() + ", 0, '" + SqlText(sIP[0]) + "', '" + SqlText(sIP[1]) + "', " + cConversionSettings.QuaberelParameter.SnmpTimeout.ToString() + ", " + cConversionSettings.QuaberelParameter.SnmpRetries.ToString() + ", 1, '" + SqlText(cConversionSettings.QuaberelParameter.Community) + "', '')";
                            }
                            // A failed insert is caught and the Id is not advanced, so the next
                            // row reuses it and Ids stay consecutive.
                            cCommand.CommandText = sCommande;
                            try
                            {
                                cCommand.ExecuteNonQuery();
                                nRangeId += 1;
                            }
                            catch (Exception ex)
                            {
                                string sMessage = ex.Message;
                            }
                        }
                    }

                    // convert hosts
                    nCountRanges = cConversionSettings.QuaberelHosts.Count;

                    // Hosts from QuaberelHosts continue the range Id sequence and are stored as
                    // ObjectType 2 with an empty EndIp. ObjectType 1 marks a single-address range.
                    for (int nIndex = 0; nIndex < nCountRanges; nIndex++)
                    {
                        bConvert = true;
                        string sHost = cConversionSettings.QuaberelHosts[nIndex];
                        if (!String.IsNullOrEmpty(sHost))
                        {
                            // host
                            sCommande = "insert into Collections (Id, ObjectType, StartIp, EndIp, SnmpTimeout, SnmpRetries, SnmpVersion, SnmpCommunity, SnmpSecurity) values (" +
                                nRangeId.ToString() + ", 2, '" + SqlText(sHost) + "', '', " + cConversionSettings.QuaberelParameter.SnmpTimeout.ToString() + ", " + cConversionSettings.QuaberelParameter.SnmpRetries.ToString() + ", 1, '" + SqlText(cConversionSettings.QuaberelParameter.Community) + "', '')";

                            // As with ranges, a failure here is caught and the Id stays unchanged
                            // for the next host.
                            cCommand.CommandText = sCommande;
                            try
                            {
                                cCommand.ExecuteNonQuery();
                                nRangeId += 1;
                            }
                            catch (Exception ex)
                            {
                                string sMessage = ex.Message;
                            }
                        }
                    }
                }
                #endregion

                // close connection
                cConnection.Close();
            }

            #endregion

            #region Database Schedulers

            // check if file exists
            if (!File.Exists(sAbsolutePath + "\\QUABERELSchedulers.dtb"))
            {
                // The Schedulers section shares the reader created by an earlier section, if there
                // was one.
                if (bXmlExist && cGaldeRex == null)
                {
                    cGaldeRex = new GaldeRex(false, "GaldeRex");
                }

                // create connection
                string sConnectionString = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELSchedulers.dtb";
                SqliteConnection cConnection = new SqliteConnection();
                cConnection.ConnectionString = sConnectionString;
                cConnection.Open();

                // create tables
                IDbCommand cCommand = cConnection.CreateCommand();
                // StartTime is declared long; it holds DateTime tick counts written below as plain
                // integers.
                string sql = "create table Scheduler (TypeScheduler int, Activated bit, Interval nvarchar(24), Value int, StartTime long, Week nvarchar(24))";
                cCommand.CommandText = sql;
                cCommand.ExecuteNonQuery();

                // create tables
                sql = "create table Operation (TypeOperation int, Request nvarchar(64), IdOperation nvarchar(40), " +
                "Parameter1 nvarchar(64), Parameter2 nvarchar(64), Parameter3 nvarchar(64), Parameter4 nvarchar(64), Parameter5 nvarchar(64))";
                // Operation is created with its schema only; no rows are inserted here.
                cCommand.CommandText = sql;
                cCommand.ExecuteNonQuery();

                // insert data (discovery)
                bool bActivated = true;
                // The six Scheduler rows have TypeScheduler 1 to 6: discovery, meters, supply,
                // parts, alert and update. These variables are reused for each row.
                string sInterval = String.Empty;
                int nInterval = 0;
                long nTime = 0;
                string sWeek = String.Empty;
                if (bXmlExist && cGaldeRex != null)
                {
                    // Discovery is forced active whether or not the XML exists, and no
                    // Discovery/Activated key is read.
                    bActivated = true;
                    sInterval = cGaldeRex.GetStringValue("Discovery/Interval", "intervalHour");
                    nInterval = cGaldeRex.GetIntValue("Discovery/Value", 8);
                    // The fallback start is now plus one hour, in ticks (100-nanosecond units).
                    // Going through ToString and then Convert.ToInt64 returns the same number. The
                    // default is computed when this line runs, so every call yields a different
                    // value.
                    nTime = cGaldeRex.GetInt64Value("Discovery/StartTime", Convert.ToInt64((DateTime.Now.AddHours(1)).Ticks.ToString()));
                    sWeek = cGaldeRex.GetStringValue("Discovery/Week", "dayMonday");
                }
                else
                {
                    bActivated = true;
                    sInterval = "intervalHour";
                    nInterval = 8;
                    // Without XML the discovery row is active, hourly with value 8, and starts one
                    // hour from now.
                    nTime = Convert.ToInt64((DateTime.Now.AddHours(1)).Ticks.ToString());
                    sWeek = "dayMonday";
                }
                string sData = String.Empty;
                sData += "insert into Scheduler (TypeScheduler, Activated, Interval, Value, StartTime, Week) values (";
                sData += "1, ";
                sData += (bActivated == true ? "1" : "0") + ", ";
                sData += "'" + SqlText(sInterval) + "', ";
                sData += nInterval.ToString() + ", ";
                sData += nTime.ToString() + ", ";
                sData += "'" + SqlText(sWeek) + "')";
                cCommand.CommandText = sData;
                cCommand.ExecuteNonQuery();

                // insert data (meters)
                if (bXmlExist && cGaldeRex != null)
                {
                    // Meters defaults to inactive in both branches, with value 4.
                    bActivated = cGaldeRex.GetBooleanValue("Meters/Activated", false);
                    sInterval = cGaldeRex.GetStringValue("Meters/Interval", "intervalHour");
                    nInterval = cGaldeRex.GetIntValue("Meters/Value", 4);
                    // Meters defaults to now + 1.25 hours. The defaults stagger the jobs:
                    // discovery at +1h, meters at +1h15, update at +1h25, supply at +1h30, parts
                    // at +1h40 and alert at +1h50.
                    nTime = cGaldeRex.GetInt64Value("Meters/StartTime", Convert.ToInt64((DateTime.Now.AddHours(1.25)).Ticks.ToString()));
                    sWeek = cGaldeRex.GetStringValue("Meters/Week", "dayMonday");
                }
                else
                {
                    bActivated = false;
                    sInterval = "intervalHour";
                    nInterval = 4;
                    nTime = Convert.ToInt64((DateTime.Now.AddHours(1.25)).Ticks.ToString());
                    sWeek = "dayMonday";
                }
                sData = String.Empty;
                sData += "insert into Scheduler (TypeScheduler, Activated, Interval, Value, StartTime, Week) values (";
                // Each row's type number is a literal; row order and these numbers must stay
                // aligned with the comments above each block.
                sData += "2, ";
                sData += (bActivated == true ? "1" : "0") + ", ";
                sData += "'" + SqlText(sInterval) + "', ";
                sData += nInterval.ToString() + ", ";
                sData += nTime.ToString() + ", ";
                sData += "'" + SqlText(sWeek) + "')";
                cCommand.CommandText = sData;
                cCommand.ExecuteNonQuery();

                // insert data (supply)
                if (bXmlExist && cGaldeRex != null)
                {
                    bActivated = cGaldeRex.GetBooleanValue("Supply/Activated", false);
                    sInterval = cGaldeRex.GetStringValue("Supply/Interval", "intervalHour");
                    nInterval = cGaldeRex.GetIntValue("Supply/Value", 4);
                    // Supply's default start is now plus one and a half hours.
                    nTime = cGaldeRex.GetInt64Value("Supply/StartTime", Convert.ToInt64((DateTime.Now.AddHours(1.5)).Ticks.ToString()));
                    sWeek = cGaldeRex.GetStringValue("Supply/Week", "dayMonday");
                }
                else
                {
                    bActivated = false;
                    sInterval = "intervalHour";
                    nInterval = 4;
                    nTime = Convert.ToInt64((DateTime.Now.AddHours(1.5)).Ticks.ToString());
                    sWeek = "dayMonday";
                }
                sData = String.Empty;
                sData += "insert into Scheduler (TypeScheduler, Activated, Interval, Value, StartTime, Week) values (";
                sData += "3, ";
                sData += (bActivated == true ? "1" : "0") + ", ";
                sData += "'" + SqlText(sInterval) + "', ";
                sData += nInterval.ToString() + ", ";
                sData += nTime.ToString() + ", ";
                sData += "'" + SqlText(sWeek) + "')";
                cCommand.CommandText = sData;
                cCommand.ExecuteNonQuery();

                // insert data (parts)
                if (bXmlExist && cGaldeRex != null)
                {
                    bActivated = cGaldeRex.GetBooleanValue("Parts/Activated", false);
                    sInterval = cGaldeRex.GetStringValue("Parts/Interval", "intervalHour");
                    nInterval = cGaldeRex.GetIntValue("Parts/Value", 4);
                    // Parts defaults to now + 1 hour 40 minutes.
                    nTime = cGaldeRex.GetInt64Value("Parts/StartTime", Convert.ToInt64((DateTime.Now.AddHours(1).AddMinutes(40)).Ticks.ToString()));
                    sWeek = cGaldeRex.GetStringValue("Parts/Week", "dayMonday");
                }
                else
                {
                    bActivated = false;
                    sInterval = "intervalHour";
                    nInterval = 4;
                    nTime = Convert.ToInt64((DateTime.Now.AddHours(1).AddMinutes(40)).Ticks.ToString());
                    sWeek = "dayMonday";
                }
                sData = String.Empty;
                sData += "insert into Scheduler (TypeScheduler, Activated, Interval, Value, StartTime, Week) values (";
                sData += "4, ";
                sData += (bActivated == true ? "1" : "0") + ", ";
                sData += "'" + SqlText(sInterval) + "', ";
                sData += nInterval.ToString() + ", ";
                sData += nTime.ToString() + ", ";
                sData += "'" + SqlText(sWeek) + "')";
                cCommand.CommandText = sData;
                cCommand.ExecuteNonQuery();

                // insert data (alert)
                if (bXmlExist && cGaldeRex != null)
                {
                    bActivated = cGaldeRex.GetBooleanValue("Alert/Activated", false);
                    sInterval = cGaldeRex.GetStringValue("Alert/Interval", "intervalHour");
                    nInterval = cGaldeRex.GetIntValue("Alert/Value", 4);
                    // Alert defaults to now + 1 hour 50 minutes.
                    nTime = cGaldeRex.GetInt64Value("Alert/StartTime", Convert.ToInt64((DateTime.Now.AddHours(1).AddMinutes(50)).Ticks.ToString()));
                    sWeek = cGaldeRex.GetStringValue("Alert/Week", "dayMonday");
                }
                else
                {
                    bActivated = false;
                    sInterval = "intervalHour";
                    nInterval = 4;
                    nTime = Convert.ToInt64((DateTime.Now.AddHours(1).AddMinutes(50)).Ticks.ToString());
                    sWeek = "dayMonday";
                }
                sData = String.Empty;
                sData += "insert into Scheduler (TypeScheduler, Activated, Interval, Value, StartTime, Week) values (";
                sData += "5, ";
                sData += (bActivated == true ? "1" : "0") + ", ";
                sData += "'" + SqlText(sInterval) + "', ";
                sData += nInterval.ToString() + ", ";
                sData += nTime.ToString() + ", ";
                sData += "'" + SqlText(sWeek) + "')";
                cCommand.CommandText = sData;
                cCommand.ExecuteNonQuery();

                // insert data (update)
                if (bXmlExist && cGaldeRex != null)
                {
                    // Update defaults differ by branch. With XML but no Update/Activated key it is
                    // false; with no XML at all the branch below sets it true. Both use
                    // intervalDay with value 1.
                    bActivated = cGaldeRex.GetBooleanValue("Update/Activated", false);
                    sInterval = cGaldeRex.GetStringValue("Update/Interval", "intervalDay");
                    nInterval = cGaldeRex.GetIntValue("Update/Value", 1);
                    nTime = cGaldeRex.GetInt64Value("Update/StartTime", Convert.ToInt64((DateTime.Now.AddHours(1).AddMinutes(25)).Ticks.ToString()));
                    sWeek = cGaldeRex.GetStringValue("Update/Week", "dayMonday");
                }
                else
                {
                    // Update is one of only two jobs, with discovery, that start active when there
                    // is no XML.
                    bActivated = true;
                    sInterval = "intervalDay";
                    nInterval = 1;
                    nTime = Convert.ToInt64((DateTime.Now.AddHours(1).AddMinutes(25)).Ticks.ToString());
                    sWeek = "dayMonday";
                }
                sData = String.Empty;
                sData += "insert into Scheduler (TypeScheduler, Activated, Interval, Value, StartTime, Week) values (";
                // The update row closes the Scheduler table; the connection is closed right after.
                sData += "6, ";
                sData += (bActivated == true ? "1" : "0") + ", ";
                sData += "'" + SqlText(sInterval) + "', ";
                sData += nInterval.ToString() + ", ";
                sData += nTime.ToString() + ", ";
                sData += "'" + SqlText(sWeek) + "')";
                cCommand.CommandText = sData;
                cCommand.ExecuteNonQuery();

                // close connection
                cConnection.Close();
            }

            #endregion

            #region Database Ip

            // check if file exists
            if (!File.Exists(sAbsolutePath + "\\QUABERELIp.dtb"))
            {
                // The Ip section shares the same lazily created reader.
                if (bXmlExist && cGaldeRex == null)
                {
                    cGaldeRex = new GaldeRex(false, "GaldeRex");
                }

                // create connection
                string sConnectionString = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELIp.dtb";
                SqliteConnection cConnection = new SqliteConnection();
                cConnection.ConnectionString = sConnectionString;
                cConnection.Open();

                // create tables
                IDbCommand cCommand = cConnection.CreateCommand();
                // The Ips table is always created; it gets rows only from the XML.
                string sql = "create table Ips (Id int, IpAddress nvarchar(24))";
                cCommand.CommandText = sql;
                cCommand.ExecuteNonQuery();

                // insert data
                if (bXmlExist && cGaldeRex != null)
                {
                    // IPList children are probed by name as IP0 to IP(n-1), and only non-empty
                    // values are inserted, with a dense Id starting at 0. For example, IP0 = A,
                    // IP1 blank and IP2 = B give (0, A) and (1, B).
                    int nNumberIP = cGaldeRex.GetNumberChildren("IPList");
                    int nNumberIndex = 0;

                    for (int nIndex = 0; nIndex < nNumberIP; nIndex++)
                    {
                        string sValue = String.Format("IPList/IP{0}", nIndex);
                        string sIP = cGaldeRex.GetStringValue(sValue, "");
                        if (sIP != String.Empty)
                        {
                            string sData = String.Empty;
                            sData += "insert into Ips (Id, IpAddress) values (";
                            sData += nNumberIndex.ToString() + ", ";
                            sData += "'" + SqlText(sIP) + "') ";
                            cCommand.CommandText = sData;
                            cCommand.ExecuteNonQuery();
                            nNumberIndex++;
                        }
                    }
                }

                // close connection
                cConnection.Close();
            }
            #endregion

            #region Convert database ip

            // control if file exists
            if (File.Exists(sAbsolutePath + "\\QUABERELIp.dtb"))
            {
                // create connection
                string sConnectionString = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELIp.dtb";
                // Like the Versions block, this runs whenever the Ip file exists, whether it was
                // created just above or earlier.
                SqliteConnection cConnection = new SqliteConnection();
                cConnection.ConnectionString = sConnectionString;
                cConnection.Open();
                IDbCommand cCommand = cConnection.CreateCommand();

                // check if table collect ip exist
                string sCommande = "";
                // These locals, together with the shared nCount, are reset before the CollectIp
                // check.
                string sCollectIpExist = String.Empty;
                nCount = 0;

                sCollectIpExist = "SELECT count(*) FROM sqlite_master WHERE type='table' AND name='CollectIp'";
                cCommand.CommandText = sCollectIpExist;
                // CollectIp is filled once. If the table already exists, this whole block is
                // skipped on every later call.
                nCount = Convert.ToInt32(cCommand.ExecuteScalar());
                if (nCount == 0)
                {
                    string sQuery = "create table if not exists CollectIp (Id int, IpAddress nvarchar(64), SnmpTimeout int, SnmpRetries int, SnmpVersion int, SnmpCommunity varchar(64), SnmpSecurity varchar(512));";
                    cCommand.CommandText = sQuery;
                    cCommand.ExecuteNonQuery();

                    // Only GetParameter is needed here, because each CollectIp row copies the SNMP
                    // timeout, retries and community from QuaberelParameter.
                    QUABERELConversionSettings cConversionSettings = new QUABERELConversionSettings((AppTrace)null);
                    cConversionSettings.GetParameter();

                    // The IP list comes from QUABERELConversionIPs through GetIps, not from the
                    // Ips table written above.
                    QUABERELConversionIPs cConversionIps = new QUABERELConversionIPs(null);
                    cConversionIps.GetIps();

                    int nCountIps = cConversionIps.QuaberelIPs.Count;
                    // Unlike Collections, whose Ids start at 1, CollectIp Ids start at 0.
                    int nIpId = 0;

                    for (int nIndex = 0; nIndex < nCountIps; nIndex++)
                    {
                        string sIP = cConversionIps.QuaberelIPs[nIndex];
                        if (!String.IsNullOrEmpty(sIP))
                        {
                            // Each address is stored with SnmpVersion 1 and an empty SnmpSecurity,
                            // matching the Collections rows.
                            sCommande = "insert into CollectIp (Id, IpAddress, SnmpTimeout, SnmpRetries,SnmpVersion, SnmpCommunity, SnmpSecurity) values (" +
                                nIpId.ToString() + ", '" + SqlText(sIP) + "', " + cConversionSettings.QuaberelParameter.SnmpTimeout.ToString() + ", " + cConversionSettings.QuaberelParameter.SnmpRetries.ToString() + ", 1, '" + SqlText(cConversionSettings.QuaberelParameter.Community) + "', '')";
                            cCommand.CommandText = sCommande;
                            // This insert has no try, so an error here ends the method with an
                            // exception, leaving the XML undeleted.
                            cCommand.ExecuteNonQuery();

                            // The Id advances only after a successful insert, and empty entries
                            // are skipped, so Ids stay dense.
                            nIpId += 1;
                        }
                    }
                }

                // close connection
                cConnection.Close();
            }

            #endregion

            #region Database Date

            //check if file exists
            if (!File.Exists(sAbsolutePath + "\\QUABERELDate.dtb"))
            {
                // The Date section is the last one that may need the shared reader.
                if (bXmlExist && cGaldeRex == null)
                {
                    cGaldeRex = new GaldeRex(false, "GaldeRex");
                }

                // create connection
                string sConnectionString = "Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELDate.dtb";
                SqliteConnection cConnection = new SqliteConnection();
                cConnection.ConnectionString = sConnectionString;
                cConnection.Open();

                // create tables
                IDbCommand cCommand = cConnection.CreateCommand();
                // Dates holds one row for each TypeDate. Types 0 to 6 are the last communication,
                // discovery, meters, supply, parts, alert and update, and type 7 is LastSave/Date.
                string sql = "create table Dates (TypeDate int, LastDate nvarchar(24))";
                cCommand.CommandText = sql;
                cCommand.ExecuteNonQuery();

                // insert data
                string sDate = String.Empty;

                // The same fixed fallback string is used without XML and for missing keys, for
                // every TypeDate.
                sDate = "1900-01-01 00:00:00";
                if (bXmlExist && cGaldeRex != null)
                {
                    sDate = cGaldeRex.GetStringValue("Agent/LastCommunication", "1900-01-01 00:00:00");
                }
                // TypeDate 0 is the last communication with the server.
                string sData = "insert into Dates (TypeDate, LastDate) values (0, '" + SqlText(sDate) + "')";
                cCommand.CommandText = sData;
                cCommand.ExecuteNonQuery();

                sDate = "1900-01-01 00:00:00";
                if (bXmlExist && cGaldeRex != null)
                {
                    sDate = cGaldeRex.GetStringValue("Agent/LastDiscovery", "1900-01-01 00:00:00");
                }
                // TypeDate 1 to 6 follow the Scheduler order: discovery, meters, supply, parts,
                // alert, update.
                sData = "insert into Dates (TypeDate, LastDate) values (1, '" + SqlText(sDate) + "')";
                cCommand.CommandText = sData;
                cCommand.ExecuteNonQuery();

                sDate = "1900-01-01 00:00:00";
                if (bXmlExist && cGaldeRex != null)
                {
                    sDate = cGaldeRex.GetStringValue("Agent/LastMeters", "1900-01-01 00:00:00");
                }
                // Meters last run, TypeDate 2.
                sData = "insert into Dates (TypeDate, LastDate) values (2, '" + SqlText(sDate) + "')";
                cCommand.CommandText = sData;
                cCommand.ExecuteNonQuery();

                sDate = "1900-01-01 00:00:00";
                if (bXmlExist && cGaldeRex != null)
                {
                    sDate = cGaldeRex.GetStringValue("Agent/LastSupply", "1900-01-01 00:00:00");
                }
                // Supply last run, TypeDate 3.
                sData = "insert into Dates (TypeDate, LastDate) values (3, '" + SqlText(sDate) + "')";
                cCommand.CommandText = sData;
                cCommand.ExecuteNonQuery();

                sDate = "1900-01-01 00:00:00";
                if (bXmlExist && cGaldeRex != null)
                {
                    sDate = cGaldeRex.GetStringValue("Agent/LastParts", "1900-01-01 00:00:00");
                }
                // Parts last run, TypeDate 4.
                sData = "insert into Dates (TypeDate, LastDate) values (4, '" + SqlText(sDate) + "')";
                cCommand.CommandText = sData;
                cCommand.ExecuteNonQuery();

                sDate = "1900-01-01 00:00:00";
                if (bXmlExist && cGaldeRex != null)
                {
                    sDate = cGaldeRex.GetStringValue("Agent/LastAlert", "1900-01-01 00:00:00");
                }
                // Alert last run, TypeDate 5.
                sData = "insert into Dates (TypeDate, LastDate) values (5, '" + SqlText(sDate) + "')";
                cCommand.CommandText = sData;
                cCommand.ExecuteNonQuery();

                sDate = "1900-01-01 00:00:00";
                if (bXmlExist && cGaldeRex != null)
                {
                    sDate = cGaldeRex.GetStringValue("Agent/LastUpdate", "1900-01-01 00:00:00");
                }
                // Update last run, TypeDate 6.
                sData = "insert into Dates (TypeDate, LastDate) values (6, '" + SqlText(sDate) + "')";
                cCommand.CommandText = sData;
                cCommand.ExecuteNonQuery();

                sDate = "1900-01-01 00:00:00";
                if (bXmlExist && cGaldeRex != null)
                {
                    sDate = cGaldeRex.GetStringValue("LastSave/Date", "1900-01-01 00:00:00");
                }
                // TypeDate 7 comes from a different branch, LastSave/Date, rather than the Agent
                // branch.
                sData = "insert into Dates (TypeDate, LastDate) values (7, '" + SqlText(sDate) + "')";
                cCommand.CommandText = sData;
                cCommand.ExecuteNonQuery();

                // close connection
                cConnection.Close();
            }
            #endregion

            // delete file config QUABERELAgent.Config.xml
            try
            {
                // The XML is removed after every section has run, and any failure is ignored. A
                // later call then finds no XML, so a database missing at that point is built from
                // defaults.
                File.Delete(sAbsolutePath + "\\QUABERELAgent.config.xml");
            }
            catch
            {
            }

            // Reaches here only if no uncaught exception occurred. Every database section may have
            // run, even when this returns false.
            return bConvert;
        }
    }
}
