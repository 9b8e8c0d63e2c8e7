/*
 * Runs one update check for the agent. MiraVan reads the server, agent id and registration flag
 * from local config, reports the check time to the server and saves it locally. It then configures
 * a ServiceUpdater with update URLs and proxy settings, built from config and the agent
 * executable's file version. In automatic mode Start detects and downloads a new version itself;
 * otherwise it only initialises the updater, and the DetectNewVersion, DownloadFiles and
 * GetFirstFile wrappers let a caller drive that same updater afterwards. ServiceInstaller holds
 * static helpers that run InstallUtil to install or remove a service and that query, start or stop
 * a service through ServiceController.
 */
using QUABEREL.Config;
using QUABEREL.Properties;
using QUABEREL.Update;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace QUABEREL.Update
{
    /// <summary>
    /// One instance owns one trace session and one updater for its whole life; the constructor
    /// opens the trace and Stop closes it.
    /// </summary>
    public class MiraVan
    {
        /// <summary>
        /// Set true on entry to Start and back to false when the agent is unlinked, when the date
        /// report fails, or when a check finishes, so a caller can poll it.
        /// </summary>
        public bool bIsStarted { set; get; }
        /// <summary>
        /// Trailing backslashes are trimmed so that appending "\\Traces" or "\\" plus a file name
        /// gives exactly one separator.
        /// </summary>
        private string sPathAbsolute = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        private string sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + "\\Traces";
        private string sUpdateUrlFile = "kpaxagentv2.xml";
        /// <summary>
        /// Filled in by Start with server name and protocol; the same object goes to SetLastDate
        /// and is used to build both update URLs.
        /// </summary>
        private ActiveServer activeServer = new ActiveServer();
        private ServiceUpdater objServiceUpdater = new ServiceUpdater();
        /// <summary>
        /// Decides whether Start detects and downloads by itself; set by the constructor and
        /// overwritten by Start(bool).
        /// </summary>
        private bool bAutomaticUpdate = false;

        /// <summary>
        /// The id and code are read from agent config in Start and sent with the last-check date;
        /// an empty id stops the check.
        /// </summary>
        private string sAgentId = string.Empty;
        private string sPukCode = string.Empty;

        private string versionProgramm =
            Assembly.GetExecutingAssembly().GetName().Version.Major + "." +
            Assembly.GetExecutingAssembly().GetName().Version.Minor + "." +
            Assembly.GetExecutingAssembly().GetName().Version.Build + "." +
            Assembly.GetExecutingAssembly().GetName().Version.MinorRevision;

        /// <summary>
        /// Begins and ends with a slash, so it sits between the server name and the optional
        /// major-version segment without doubled or missing separators.
        /// </summary>
        string subUrlUpdate = "/updatev2/Agent/Core/";

        Quaberel.DataCollectionIntelligence.Functions.AppTrace appTrace = null;
        /// <summary>
        /// Opens the trace under the Traces folder, with a trace name picked by the flag, logs the
        /// version string and keeps the flag as the default for Start().
        /// </summary>
        public MiraVan(bool bIsAutomaticUpdate)
        {
            appTrace = new Quaberel.DataCollectionIntelligence.Functions.AppTrace();
            if (bIsAutomaticUpdate == false)
                appTrace.StartTrace(sPathLogFiles, "MiraVan", 0, false);
            else
                appTrace.StartTrace(sPathLogFiles, "MiraVanManual", 0, false);

            appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Info, "Trace started ==================================");
            appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Info, "Version QUABEREL Update: " + versionProgramm);
            bAutomaticUpdate = bIsAutomaticUpdate;
        }

        public void Stop()
        {
            appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Info, "Trace ended ==================================");
            appTrace.StopTrace();
        }

        /// <summary>
        /// Each assignment has its own try, so a protocol set the runtime refuses leaves the last
        /// accepted set in place and the widest accepted combination wins. ServicePointManager is
        /// process-wide, so the validation callback then applies to every HTTPS connection until
        /// SSLStatusOff.
        /// </summary>
        public void SSLStatusOn()
        {
            try { System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.SystemDefault; } catch { }
            try { System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls; } catch { }
            try { System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11; } catch { }
            try { System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12; } catch { }
            try { System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12 | System.Net.SecurityProtocolType.Tls13; } catch { }
            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
        }

        /// <summary>
        /// Clearing the process-wide callback restores default certificate validation for later
        /// connections.
        /// </summary>
        public void SSLStatusOff()
        {
            System.Net.ServicePointManager.ServerCertificateValidationCallback = null;
        }

        /// <summary>
        /// A certificate is accepted only when the platform reported no policy errors, so a name
        /// mismatch or an untrusted chain fails the connection.
        /// </summary>
        private bool ValidateServerCertificate(
            Object sender,
            System.Security.Cryptography.X509Certificates.X509Certificate cert,
            System.Security.Cryptography.X509Certificates.X509Chain chain,
            System.Net.Security.SslPolicyErrors error)
        {
            return error == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Overrides the mode chosen in the constructor for this run and later ones, then runs the
        /// same check as Start().
        /// </summary>
        public void Start(bool isAutomatiqueUpdate)
        {
            bAutomaticUpdate = isAutomatiqueUpdate;
            Start();
        }

        public void Start()
        {
            bool bIsRegistered = false;

            bIsStarted = true;
            appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Info, "===== Check Update started =====");

            appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Info, "Start Update scheduler");

            // Get Server info from config
            QUABERELConfAgent objConfigAgent = new QUABERELConfAgent(appTrace);
            // GetServer is called first, and only then are server name, id, code and registration
            // flag copied out of the config object.
            objConfigAgent.GetServer();
            activeServer.ServerName = objConfigAgent.AgentServer;
            sAgentId = objConfigAgent.AgentId;
            sPukCode = objConfigAgent.AgentPukCode;

            bIsRegistered = objConfigAgent.AgentIsRegistered;

            // if server name is empty exit
            if (activeServer.ServerName == "" || sAgentId == "" || !bIsRegistered)
            {
                // Any of an empty server name, an empty agent id or an unregistered agent ends the
                // run here, before anything is sent or any TLS setting changes.
                appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Warning, "Agent is not linked to a server");
                appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Info, "End Update scheduler");
                appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Info, "===== Check Update ended =====");
                bIsStarted = false;
                return;
            }

            // protocol
            QUABERELConfSettings objConfigSettings = new QUABERELConfSettings(appTrace);
            // The configured value passes through GetProtocolName; the result is compared with
            // "https" later to decide TLS setup and cleanup.
            activeServer.ServerProtocol = objConfigSettings.GetProtocol();
            activeServer.ServerProtocol = Quaberel.DataCollectionIntelligence.Functions.AppProtocol.GetProtocolName(activeServer.ServerProtocol);

            // Last test check date
            DateTime curDate = new DateTime(
                DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
                DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);

            // send last date to the server.
            try
            {
                // The check time is reported before anything else is changed; if this throws, the
                // run ends before the local save and before SSLStatusOn, so no TLS cleanup is
                // needed.
                appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Info, "Start Update Last Check for update date to the serveur");
                QUABEREL.Communication.ElmeFen elmeFen = new Communication.ElmeFen(appTrace);
                elmeFen.SetLastDate(activeServer, sAgentId, sPukCode, curDate, 7);
                appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Info, "End Update Last Check for update date to the serveur");
            }
            catch (Exception exc)
            {
                appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Error, exc.Message);
                appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Info, "===== Check Update ended =====");
                bIsStarted = false;
                return;
            }

            // save data in local config
            QUABERELConfLastDate objLastDateConfig = new QUABERELConfLastDate(appTrace);
            // curDate has already lost its sub-second part, so a check at 14:05:07.812 is stored
            // with the time 14:05:07 in this format.
            objLastDateConfig.SetLastDate(6, curDate.ToString("yyyy-MM-dd HH:mm:ss"));

            QUABERELConfProxy objProxyConfig = new QUABERELConfProxy(appTrace);
            // Proxy settings are loaded here but copied into the updater only in the
            // supported-version branch.
            objProxyConfig.GetProxy();

            appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Info, "Selected protocol: " + activeServer.ServerProtocol);
            // Only https turns TLS handling on; the detect-error, no-update and normal exits
            // repeat this test before calling SSLStatusOff.
            if (activeServer.ServerProtocol == "https")
            {
                SSLStatusOn();
            }

            // get agent version
            FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(sPathAbsolute + "\\QUABERELAgent.exe");
            // Reads the FileVersion of the agent executable beside this assembly; a missing file
            // or an unparsable version string throws here and leaves Start with the exception.
            objServiceUpdater.CurrentVersion = new Version(myFileVersionInfo.FileVersion);

            int majorVersion = myFileVersionInfo.FileMajorPart;
            // A major version below 3 only logs an error, and the updater is neither configured
            // nor initialised.
            if (majorVersion < 3)
            {
                appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Error,
                    string.Format("Version {0} of the agent is not supported", myFileVersionInfo.FileVersion));
            }
            else
            {
                // Fallback
                if (majorVersion == 3)
                {
                    objServiceUpdater.FallbackUpdateServer = activeServer.ServerProtocol + "://" + activeServer.ServerName + subUrlUpdate;
                }

                // init Update
                objServiceUpdater.UpdateServer = string.Format("{0}://{1}{2}{3}/",activeServer.ServerProtocol,activeServer.ServerName,subUrlUpdate,majorVersion);
                objServiceUpdater.UpdateUrlFile = sUpdateUrlFile;

                // proxy
                objServiceUpdater.IsProxy = objProxyConfig.ProxyUsed;

                // Both flags are reset first so they stay off when no proxy is used; the proxy
                // branch below may turn them on.
                objServiceUpdater.ProxyUserAgent = false;
                objServiceUpdater.ProxyAuthentication = false;

                objServiceUpdater.ProxyHttp10 = objProxyConfig.ProxyHttp10;

                objServiceUpdater.AutomaticUpdate = bAutomaticUpdate;

                if (objServiceUpdater.IsProxy)
                {
                    objServiceUpdater.ProxyUserAgent = objProxyConfig.ProxyUserAgent;

                    objServiceUpdater.ProxyServerName = objProxyConfig.ProxyName;
                    objServiceUpdater.ProxyServerPort = objProxyConfig.ProxyPort;

                    // proxy authentication
                    objServiceUpdater.ProxyAuthentication = objProxyConfig.ProxyAuthentication;

                    // Domain, login and password are copied only when the configured proxy needs
                    // authentication.
                    if (objServiceUpdater.ProxyAuthentication)
                    {
                        objServiceUpdater.ProxyDomain = objProxyConfig.ProxyDomain;
                        objServiceUpdater.ProxyLogin = objProxyConfig.ProxyLogin;
                        objServiceUpdater.ProxyPassword = objProxyConfig.ProxyPassword;
                    }
                }

                // Called after every setting above has been made; in non-automatic mode this is
                // the last updater call Start makes.
                objServiceUpdater.InitUpdate(appTrace);

                if (bAutomaticUpdate)
                {
                    // -1 means the check failed and 0 means no update; any other value falls
                    // through to DownloadFiles.
                    int iRes = objServiceUpdater.DetectNewVersion();
                    if (iRes == -1)
                    {
                        appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Error, "An error occurs when checking update");
                        appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Info, "End Update scheduler");
                        appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Info, "===== Check Update ended =====");
                        bIsStarted = false;
                        if (activeServer.ServerProtocol == "https")
                        {
                            SSLStatusOff();
                        }
                        return;
                    }
                    if (iRes == 0)
                    {
                        appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Info, "No update available");
                        appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Info, "End Update scheduler");
                        appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Info, "===== Check Update ended =====");
                        bIsStarted = false;
                        if (activeServer.ServerProtocol == "https")
                        {
                            SSLStatusOff();
                        }
                        return;
                    }

                    // download new version
                    objServiceUpdater.DownloadFiles();
                }

                // Common exit for a completed check in either mode.
                appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Info, "End Update scheduler");
                appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Info, "===== Check Update ended =====");
                bIsStarted = false;

                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOff();
                }
            }
        }

        /// <summary>
        /// These three wrappers forward to the updater that Start configures and initialises, so a
        /// caller can finish a non-automatic run step by step.
        /// </summary>
        public void DownloadFiles()
        {
            objServiceUpdater.DownloadFiles();
        }

        /// <summary>
        /// Returns the updater's code unchanged; Start treats -1 as an error and 0 as no update.
        /// </summary>
        public int DetectNewVersion()
        {
            return objServiceUpdater.DetectNewVersion();
        }

        public string GetFirstFile()
        {
            return objServiceUpdater.GetFirstFile();
        }
    }

    /// <summary>
    /// Every member that does work is static; the instance constructor does nothing.
    /// </summary>
    public class ServiceInstaller
    {
        private static string sPathAbsolute = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');

        public ServiceInstaller()
        {

        }

        // uninstall service
        public static void Uninstall(string sExeName, string sLogName)
        {
            // get file name
            string sInstallUtilFile = @"C:\Program Files (x86)\Quaberel Soft\Quaberel Agent\InstallUtil.exe";
            // Null names become empty, and double quotes are removed so each name stays inside its
            // own quoted argument; /u makes InstallUtil uninstall, with the log file and the
            // assembly both under the fixed install folder.
            string arguments = "/u /LogFile=\"C:\\Program Files (x86)\\Quaberel Soft\\Quaberel Agent\\" + (sLogName ?? string.Empty).Replace("\"", string.Empty) + "\" \"C:\\Program Files (x86)\\Quaberel Soft\\Quaberel Agent\\" + (sExeName ?? string.Empty).Replace("\"", string.Empty) + "\"";

            ProcessStartInfo psInfo = new ProcessStartInfo(sInstallUtilFile);
            psInfo.Arguments = arguments;
            psInfo.WindowStyle = ProcessWindowStyle.Hidden;
            Process procNew = Process.Start(psInfo);
            // Blocks the caller until InstallUtil exits.
            procNew.WaitForExit();
        }

        /// <summary>
        /// True only if a controller can be built for the name and it reports a non-empty
        /// ServiceName; any exception, as from a missing service or an empty name, gives false.
        /// </summary>
        public static bool ServiceIsInstalled(string sServiceName)
        {
            System.ServiceProcess.ServiceController serviceController = null;

            try
            {
                // get service controller
                serviceController = new System.ServiceProcess.ServiceController(sServiceName);

                // test if service is installed and system as permission
                if (serviceController.ServiceName != "")
                    return true;
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        // install service
        public static void Install(string sExeName, string sLogName)
        {
            // get file name
            string sInstallUtilFile = @"C:\Program Files (x86)\Quaberel Soft\Quaberel Agent\InstallUtil.exe";
            // Same argument layout as Uninstall without the /u switch, so InstallUtil installs.
            string arguments = "/LogFile=\"C:\\Program Files (x86)\\Quaberel Soft\\Quaberel Agent\\" + (sLogName ?? string.Empty).Replace("\"", string.Empty) + "\" \"C:\\Program Files (x86)\\Quaberel Soft\\Quaberel Agent\\" + (sExeName ?? string.Empty).Replace("\"", string.Empty) + "\"";

            ProcessStartInfo psInfo = new ProcessStartInfo(sInstallUtilFile);
            psInfo.Arguments = arguments;
            psInfo.WindowStyle = ProcessWindowStyle.Hidden;
            Process procNew = Process.Start(psInfo);
            procNew.WaitForExit();
        }

        public static void StartService(string sServiceName)
        {
            System.ServiceProcess.ServiceController serv = new System.ServiceProcess.ServiceController(sServiceName);
            // Start is requested only when the service is not already running, and the call
            // returns without waiting for the Running state.
            if (serv.Status != System.ServiceProcess.ServiceControllerStatus.Running)
                serv.Start();
        }

        public static void StopService(string sServiceName)
        {
            System.ServiceProcess.ServiceController serv = new System.ServiceProcess.ServiceController(sServiceName);
            // Stop is skipped when the service is already stopped, and there is no wait for the
            // change either.
            if (serv.Status != System.ServiceProcess.ServiceControllerStatus.Stopped)
                serv.Stop();
        }

        // get service status
        public static System.ServiceProcess.ServiceControllerStatus GetServiceStatus(string sServiceName)
        {
            // get service controller
            System.ServiceProcess.ServiceController serviceController = new System.ServiceProcess.ServiceController(sServiceName);

            // Nothing is caught here, unlike ServiceIsInstalled, so an unknown service name throws
            // to the caller.
            System.ServiceProcess.ServiceControllerStatus serviceStatus = serviceController.Status;
            return serviceStatus;
        }
    }
}
