/*
 * Stores one proxy configuration in the Proxy table of the QUABERELServer.dtb database file and
 * turns it into a System.Net.WebProxy. The constructor fixes the database location and sets the
 * nine public properties to "no proxy" defaults. GetProxy loads a row into those properties,
 * SetProxy writes them back, and GetProxyConfigurationAsText renders the stored row as text with
 * the password masked. ReadProxy calls GetProxy first, so it always uses the current database
 * contents. Each database method opens and closes its own connection and writes errors to the
 * trace without rethrowing them.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using Quaberel.DataCollectionIntelligence.Functions;

namespace QUABEREL.Config
{
    /// <summary>
    /// Active Class for Proxy Configuration
    /// </summary>
    public class QUABERELConfProxy
    {
        #region Properties

        /// <summary>
        /// Proxy used
        /// </summary>
        public bool ProxyUsed { get; set; }

        /// <summary>
        /// Proxy Name
        /// </summary>
        public string ProxyName { get; set; }

        /// <summary>
        /// Proxy Port
        /// </summary>
        public int ProxyPort { get; set; }

        /// <summary>
        /// Proxy Authentication
        /// </summary>
        public bool ProxyAuthentication { get; set; }

        /// <summary>
        /// Proxy Domain Authentication
        /// </summary>
        public string ProxyDomain { get; set; }

        /// <summary>
        /// Proxy Login Authentication
        /// </summary>
        public string ProxyLogin { get; set; }

        /// <summary>
        /// Proxy Password Authentication
        /// </summary>
        public string ProxyPassword { get; set; }

        /// <summary>
        /// Proxy with http/1.0
        /// </summary>
        public bool ProxyHttp10 { get; set; }

        /// <summary>
        /// Proxy with User Agent
        /// </summary>
        public bool ProxyUserAgent { get; set; }

        #endregion

        #region Attributes

        /// <summary>
        /// The folder of the running assembly is used, with any trailing backslash removed, because
        /// "\\QUABERELServer.dtb" is appended later and a second separator would be doubled.
        /// </summary>
        private String sAbsolutePath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        private String sPathLogFiles = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + "\\Traces";
        private String sLogFileName = String.Empty;
        /// <summary>
        /// Built once in each constructor from sAbsolutePath, so changing the folder later has no
        /// effect on the database that is opened.
        /// </summary>
        private String sConnexion = String.Empty;
        /// <summary>
        /// GetProxyConfigurationAsText and SetProxy write to this trace before their try blocks, so
        /// a null trace makes them throw instead of being handled.
        /// </summary>
        private AppTrace appTrace = null;

        #endregion

        #region Constructor
        /// <summary>
        /// Construcor default
        /// </summary>
        /// <param name="_appTrace"></param>
        public QUABERELConfProxy(AppTrace _appTrace)
        {
            appTrace = _appTrace;

            // These defaults mean a new instance reports no proxy, and ReadProxy would return
            // null, until values are loaded or set.
            ProxyUsed = false;
            ProxyName = String.Empty;
            ProxyPort = 0;
            ProxyAuthentication = false;
            ProxyDomain = String.Empty;
            ProxyLogin = String.Empty;
            ProxyPassword = String.Empty;
            ProxyHttp10 = false;
            ProxyUserAgent = false;

            // The file name is appended with its own backslash, so the folder must not end in one.
            // The default folder is trimmed for this reason.
            sConnexion = @"Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELServer.dtb";

        }
        /// <summary>
        /// Constructor overload with path of Database
        /// </summary>
        /// <param name="_appTrace"></param>
        /// <param name="path"></param>
        public QUABERELConfProxy(AppTrace _appTrace, string path)
        {
            // The path is used as given and is not trimmed. A folder such as C:\Data\ would
            // produce C:\Data\\QUABERELServer.dtb in the connection string.
            sAbsolutePath = path;
            appTrace = _appTrace;

            ProxyUsed = false;
            ProxyName = String.Empty;
            ProxyPort = 0;
            ProxyAuthentication = false;
            ProxyDomain = String.Empty;
            ProxyLogin = String.Empty;
            ProxyPassword = String.Empty;
            ProxyHttp10 = false;
            ProxyUserAgent = false;

            sConnexion = @"Version=3,busy_timeout=1000,uri=file:" + sAbsolutePath + "\\QUABERELServer.dtb";
        }

        #endregion

        #region Connexion Methods
        /// <summary>
        /// Get Proxy from Database
        /// </summary>
        public void GetProxy()
        {
            //===>Charger la définition du proxy
            var conn = new CalviLor.Client.SqliteConnection();
            // Every call creates a new connection object, so no connection stays open on the
            // instance between calls.
            conn.ConnectionString = sConnexion;
            string sSQLStatement = String.Empty;

            try
            {
                conn.Open();
                sSQLStatement = "select * from Proxy";
                System.Data.IDbCommand dbcmd = conn.CreateCommand();
                dbcmd.CommandText = sSQLStatement;
                System.Data.IDataReader dtreader = dbcmd.ExecuteReader();

                // Only the first row returned is read. If the table is empty, the properties keep
                // whatever values they already had and are not reset.
                if (dtreader.Read())
                {
                    // Columns are found by name. A missing column or a NULL value makes the typed
                    // getter throw, which sends control to the catch block below.
                    ProxyUsed = dtreader.GetBoolean(dtreader.GetOrdinal("Used"));
                    ProxyName = dtreader.GetString(dtreader.GetOrdinal("ProxyName"));
                    ProxyPort = dtreader.GetInt32(dtreader.GetOrdinal("ProxyPort"));
                    ProxyAuthentication = dtreader.GetBoolean(dtreader.GetOrdinal("ProxyAuthentication"));
                    ProxyDomain = dtreader.GetString(dtreader.GetOrdinal("ProxyDomain"));
                    ProxyLogin = dtreader.GetString(dtreader.GetOrdinal("ProxyLogin"));
                    ProxyPassword = dtreader.GetString(dtreader.GetOrdinal("ProxyPassword"));
                    ProxyHttp10 = dtreader.GetBoolean(dtreader.GetOrdinal("ProxyHttp10"));
                    ProxyUserAgent = dtreader.GetBoolean(dtreader.GetOrdinal("ProxyUserAgent"));
                }

                dtreader.Close();
                dtreader.Dispose();
                dbcmd.Dispose();
            }
            catch (Exception exp)
            {
                // Any failure, including a failed Open, resets every property to its default.
                // ReadProxy then sees ProxyUsed as false and returns null.
                appTrace.Write(TypeTrace.ERRR, "GetProxy local error: " + exp.Message);
                ProxyUsed = false;
                ProxyName = String.Empty;
                ProxyPort = 0;
                ProxyAuthentication = false;
                ProxyDomain = String.Empty;
                ProxyLogin = String.Empty;
                ProxyPassword = String.Empty;
                ProxyHttp10 = false;
                ProxyUserAgent = false;
            }
            finally
            {
                // The state check avoids calling Close when Open itself failed and the connection
                // never opened.
                if (conn.State == ConnectionState.Open) conn.Close();
            }
        }
        /// <summary>
        /// Get Configuration vor Administration
        /// </summary>
        /// <returns>Text with the proxy configuration to display</returns>
        public string GetProxyConfigurationAsText()
        {
            appTrace.Write(TypeTrace.INIT, "GetConfigurationAsText local start");

            string ConfigText = String.Empty;

            //===>Charger la définition du proxy
            var conn = new CalviLor.Client.SqliteConnection();
            conn.ConnectionString = sConnexion;
            string sSQLStatement = String.Empty;

            try
            {
                conn.Open();
                sSQLStatement = "select * from Proxy";
                System.Data.IDbCommand dbcmd = conn.CreateCommand();
                dbcmd.CommandText = sSQLStatement;
                System.Data.IDataReader dtreader = dbcmd.ExecuteReader();

                // An empty table leaves ConfigText empty. That looks the same to the caller as the
                // error case below.
                if (dtreader.Read())
                {
                    ConfigText = ConfigText + "Proxy" + Environment.NewLine;
                    // The text is one "Proxy" header line followed by one tab-indented "Name:
                    // value" line per column. Booleans are shown as True or False.
                    ConfigText = ConfigText + "\tProxyUsed: "              + dtreader.GetBoolean(dtreader.GetOrdinal("Used")).ToString()               + Environment.NewLine;
                    ConfigText = ConfigText + "\tProxyName: "               + dtreader.GetString(dtreader.GetOrdinal("ProxyName"))                      + Environment.NewLine;
                    ConfigText = ConfigText + "\tProxyPort: "               + dtreader.GetInt32(dtreader.GetOrdinal("ProxyPort")).ToString()            + Environment.NewLine;
                    ConfigText = ConfigText + "\tProxyAuthentication: "     + dtreader.GetBoolean(dtreader.GetOrdinal("ProxyAuthentication")).ToString()+ Environment.NewLine;
                    ConfigText = ConfigText + "\tProxyDomain: "              + dtreader.GetString(dtreader.GetOrdinal("ProxyDomain"))                    + Environment.NewLine;
                    ConfigText = ConfigText + "\tProxyLogin: "               + dtreader.GetString(dtreader.GetOrdinal("ProxyLogin"))                     + Environment.NewLine;
                    // The password column is never read here. A fixed mask is written instead, so
                    // the stored password cannot reach the display text.
                    ConfigText = ConfigText + "\tProxyPassword: ******************"                                                                       + Environment.NewLine;
                    ConfigText = ConfigText + "\tProxyHttp10: "              + dtreader.GetBoolean(dtreader.GetOrdinal("ProxyHttp10")).ToString()        + Environment.NewLine;
                    ConfigText = ConfigText + "\tProxyUserAgent: "           + dtreader.GetBoolean(dtreader.GetOrdinal("ProxyUserAgent")).ToString()     + Environment.NewLine;
                }

                dtreader.Close();
                dtreader.Dispose();
                dbcmd.Dispose();
            }
            catch (Exception exp)
            {
                appTrace.Write(TypeTrace.ERRR, "GetConfigurationAsText error: " + exp.Message);
                // On error the caller receives an empty string, not partial text built before the
                // failure.
                ConfigText = String.Empty;
            }
            finally
            {
                if (conn.State == ConnectionState.Open) conn.Close();
            }

            appTrace.Write(TypeTrace.INIT, "GetConfigurationAsText local end");
            return ConfigText;
        }
        /// <summary>
        /// Set Proxy from GUI
        /// </summary>
        public void SetProxy()
        {
            appTrace.Write(TypeTrace.INIT, "SetProxy local");

            //===>Sauver la définition du proxy
            var conn = new CalviLor.Client.SqliteConnection();
            conn.ConnectionString = sConnexion;

            string sCountStatment = String.Empty;
            string sSQLStatement = String.Empty;
            string sLogMessage = String.Empty;
            int iRowNumber = 0;
            
            try
            {
                conn.Open();

                sCountStatment = "select count(*) from Proxy";
                System.Data.IDbCommand dbcmd = conn.CreateCommand();
                dbcmd.CommandText = sCountStatment;

                sSQLStatement = String.Empty;
                // The row count decides between update and insert, so repeated calls keep a single
                // configuration row instead of adding new ones.
                iRowNumber = Convert.ToInt32(dbcmd.ExecuteScalar());
                if (iRowNumber > 0)
                {
                    // The update has no WHERE clause, so every row in Proxy receives these values.
                    // Booleans are written as 1 or 0. Text is placed inside single quotes after
                    // EscapeSqlText doubles any quote, so proxy's becomes 'proxy''s'.
                    sSQLStatement = String.Format("update Proxy set Used = {0}, ProxyName = '{1}', ProxyPort = {2}, ProxyAuthentication = {3}, ProxyDomain = '{4}', ProxyLogin = '{5}', ProxyPassword = '{6}', ProxyHttp10 = {7}, ProxyUserAgent = {8}",
                            ProxyUsed == true ? "1" : "0",
                            EscapeSqlText(ProxyName),
                            ProxyPort.ToString(),
                            ProxyAuthentication == true ? "1" : "0",
                            EscapeSqlText(ProxyDomain),
                            EscapeSqlText(ProxyLogin),
                            EscapeSqlText(ProxyPassword),
                            ProxyHttp10 == true ? "1" : "0",
                            ProxyUserAgent == true ? "1" : "0");

                    // This copy is only for the trace. It uses the raw text and a fixed mask in
                    // place of the password, so the password is not written to the log.
                    sLogMessage = String.Format("update Proxy set Used = {0}, ProxyName = '{1}', ProxyPort = {2}, ProxyAuthentication = {3}, ProxyDomain = '{4}', ProxyLogin = '{5}', ProxyPassword = '{6}', ProxyHttp10 = {7}, ProxyUserAgent = {8}",
                            ProxyUsed == true ? "1" : "0",
                            ProxyName,
                            ProxyPort.ToString(),
                            ProxyAuthentication == true ? "1" : "0",
                            ProxyDomain,
                            ProxyLogin,
                            "****************",
                            ProxyHttp10 == true ? "1" : "0",
                            ProxyUserAgent == true ? "1" : "0");

                }
                else
                {
                    //insertion
                    sSQLStatement = String.Format("insert into Proxy (Used, ProxyName, ProxyPort, ProxyAuthentication, ProxyDomain, ProxyLogin, ProxyPassword, ProxyHttp10, ProxyUserAgent) values ({0}, '{1}', {2}, {3}, '{4}', '{5}', '{6}', {7}, {8})",
                            ProxyUsed == true ? "1" : "0",
                            EscapeSqlText(ProxyName),
                            ProxyPort.ToString(),
                            ProxyAuthentication == true ? "1" : "0",
                            EscapeSqlText(ProxyDomain),
                            EscapeSqlText(ProxyLogin),
                            EscapeSqlText(ProxyPassword),
                            ProxyHttp10 == true ? "1" : "0",
                            ProxyUserAgent == true ? "1" : "0");

                    // This is the trace copy of the insert, built the same way as the update copy.
                    // The password is masked.
                    sLogMessage = String.Format("insert into Proxy (Used, ProxyName, ProxyPort, ProxyAuthentication, ProxyDomain, ProxyLogin, ProxyPassword, ProxyHttp10, ProxyUserAgent) values ({0}, '{1}', {2}, {3}, '{4}', '{5}', '{6}', {7}, {8})",
                            ProxyUsed == true ? "1" : "0",
                            ProxyName,
                            ProxyPort.ToString(),
                            ProxyAuthentication == true ? "1" : "0",
                            ProxyDomain,
                            ProxyLogin,
                            "****************",
                            ProxyHttp10 == true ? "1" : "0",
                            ProxyUserAgent == true ? "1" : "0");

                }
                // The statement is traced before it runs, so the log shows the attempted change
                // even when execution fails.
                appTrace.Write(TypeTrace.INIT, "SetProxy local: " + sLogMessage);
                dbcmd.CommandText = sSQLStatement;
                dbcmd.ExecuteNonQuery();
                dbcmd.Dispose();
            }
            catch (Exception exp)
            {
                    // Failures are only traced. The caller receives no result or exception telling
                    // it the save did not happen.
                    appTrace.Write(TypeTrace.ERRR, "SetProxy local error: " + exp.Message);
            }
            finally
            {
                if (conn.State == ConnectionState.Open) conn.Close();
            }

        }

        /// <summary>
        /// Escape a text value for a SQL string literal
        /// </summary>
        /// <param name="value">Text value</param>
        /// <returns>Escaped text value</returns>
        private static string EscapeSqlText(string value)
        {
            // A single quote becomes two, so a'b becomes a''b. A null value stays null, and
            // String.Format renders null as an empty string, so a null property is stored as ''.
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion
        /// <summary>
        /// Read WebProxy
        /// </summary>
        /// <returns>WebProxy</returns>
        public WebProxy ReadProxy()
        {
            //===>verifie si un proxy est configure
            GetProxy();
            // GetProxy has just refreshed the properties. On a load error they were reset, which
            // makes this test false.
            if (ProxyUsed)
            {
                // Only the name, port, authentication and credential fields are applied.
                // ProxyHttp10 and ProxyUserAgent are loaded but are not used here.
                WebProxy myProxy = new WebProxy(ProxyName, ProxyPort);
                // Requests to local addresses skip the proxy.
                myProxy.BypassProxyOnLocal = true;
                if (ProxyAuthentication)
                {
                    // Only an empty string selects the two-argument credential. A null domain is
                    // not equal to "", so it goes to the three-argument overload.
                    if (ProxyDomain == "")
                    {
                        myProxy.Credentials = new NetworkCredential(ProxyLogin, ProxyPassword);
                    }
                    else
                    {
                        myProxy.Credentials = new NetworkCredential(ProxyLogin, ProxyPassword, ProxyDomain);
                    }
                }
                return myProxy;
            }
            // A null result means the stored configuration says no proxy, the table was empty on a
            // fresh instance, or loading failed.
            return null;
        }

    }
}
