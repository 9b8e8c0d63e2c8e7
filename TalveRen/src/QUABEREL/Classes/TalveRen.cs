/*
 * Repairs the agent by downloading its core package again. RunRepair first converts the old
 * configuration into the database and checks that five .dtb files exist beside the executable. It
 * then reads the server, agent id and registration state and picks http or https. Next it builds
 * the update URLs from the entry assembly's major version and collects the proxy settings. It
 * hands all of this to ServiceRepair, which downloads the files. Every step is written to the
 * trace, and also to the repair form when one was given. For https, a certificate check is
 * installed process-wide before the download and cleared after it.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.ServiceProcess;
using System.Security.Principal;
using Quaberel.DataCollectionIntelligence.Functions;
using QUABEREL.Repair.Config;
using QUABEREL.Models;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace QUABEREL.Classes
{
    class TalveRen
    {
        /// <summary>
        /// The directory of the running assembly, with any trailing backslash removed, so that
        /// adding "\\Name.dtb" gives exactly one separator.
        /// </summary>
        private string sAbsolutePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        /// <summary>
        /// The same package name is used for the remote file and the local copy.
        /// </summary>
        private string sUpdateUrlFile = "TalveRen.zip";
        private string sLocalUrlFile = "TalveRen.zip";
        private string sUpdateServer = string.Empty;
        private string subUrlUpdate = "/updatev2/Agent/Core/";
        /// <summary>
        /// These three fields start empty or false. RunRepair fills them from the agent
        /// configuration before it checks them.
        /// </summary>
        private string sAgentId = string.Empty;
        private string sPukCode = string.Empty;
        private bool bIsRegister = false;
        AppTrace appTrace = null;
        /// <summary>
        /// This stays null when the one-argument constructor is used, so every form call is guarded
        /// by a null check.
        /// </summary>
        Repair.FormRepair formRepair = null;

        #region Constructor

        public TalveRen(AppTrace _appTrace)
        {
            appTrace = _appTrace;
        }

        public TalveRen(AppTrace _appTrace, Repair.FormRepair _formRepair)
        {
            appTrace = _appTrace;
            formRepair = _formRepair;
        }

        #endregion

        #region Proxy Functions

        /// <summary>
        /// Any failure while setting the protocol is ignored. The callback is set on
        /// ServicePointManager, so it applies to every connection in the process until SSLStatusOff
        /// clears it.
        /// </summary>
        private void SSLStatusOn()
        {
            // Add SSL Policy
            try { ServicePointManager.SecurityProtocol = SecurityProtocolType.SystemDefault; }
            catch { }
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
        }

        private void SSLStatusOff()
        {
            ServicePointManager.ServerCertificateValidationCallback = null;
        }

        /// <summary>
        /// Accepts a certificate only when there are no policy errors at all. A name mismatch or an
        /// untrusted chain makes the connection fail.
        /// </summary>
        private bool ValidateServerCertificate(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors error)
        {
            // Accept only valid SSL certificates
            return error == SslPolicyErrors.None;
        }

        #endregion
        /// <summary>
        /// Stops early, with a log message, when a .dtb file is missing, when the agent is not
        /// linked to a server, or when the major version is below 3. Only a run that passes all
        /// three checks reaches the download.
        /// </summary>
        public void RunRepair()
        {

            bool bCheckDTBFile = false;

            //Write Header
            appTrace.Write(TypeTrace.Information, "Start repair QUABEREL Agent");
            if (formRepair != null)
                formRepair.AppendTextAndScroll("Start repair QUABEREL Agent");

            //Convert Config To Database

            SQLLiteDatabase sqlLite = new SQLLiteDatabase();
            // Conversion runs before the file check, so the check sees the files as they are after
            // conversion.
            sqlLite.ConvertConfigToDatabase();

            //Check DTB Files
            bCheckDTBFile = CheckDTBFiles();

            // A failed check ends the repair before any configuration is read or any network
            // access happens.
            if(!bCheckDTBFile)
            {
                appTrace.Write(TypeTrace.InformationAndWrite, "Impossible to repair QUABEREL Agent, one DTB file is missing");
                appTrace.Write(TypeTrace.Information, "End repair QUABEREL Agent");
                if (formRepair != null)
                    formRepair.AppendTextAndScroll("Impossible to repair QUABEREL Agent, one DTB file is missing");
                if (formRepair != null)
                    formRepair.AppendTextAndScroll("End repair QUABEREL Agent");
            }
            else
            {
                //All dtb files are present
                //Get Agent Information
                QUABERELConfAgent quaberelConfAgent = new QUABERELConfAgent(appTrace);
                quaberelConfAgent.GetServer();

                appTrace.Write(TypeTrace.Information, "QUABEREL Server: " + quaberelConfAgent.AgentServer);
                appTrace.Write(TypeTrace.Information, "Agent ID: " + quaberelConfAgent.AgentId);
                appTrace.Write(TypeTrace.Information, "PUK code: ******************");
                appTrace.Write(TypeTrace.Information, "Is Registered: " + quaberelConfAgent.AgentIsRegistered.ToString());
                if (formRepair != null)
                    formRepair.AppendTextAndScroll("QUABEREL Server: " + quaberelConfAgent.AgentServer);
                if (formRepair != null)
                    formRepair.AppendTextAndScroll("Agent ID: " + quaberelConfAgent.AgentId);
                if (formRepair != null)
                    formRepair.AppendTextAndScroll("PUK code: " + quaberelConfAgent.AgentPukCode);
                if (formRepair != null)
                    formRepair.AppendTextAndScroll("Is Registered: " + quaberelConfAgent.AgentIsRegistered.ToString());

                //Read Agent Information
                sUpdateServer = quaberelConfAgent.AgentServer;
                sAgentId = quaberelConfAgent.AgentId;
                sPukCode = quaberelConfAgent.AgentPukCode;
                bIsRegister = quaberelConfAgent.AgentIsRegistered;

                // Verify the information
                if (((sUpdateServer == "") ||
                     (sAgentId == "")) ||
                     (bIsRegister == false))
                {
                    appTrace.Write(TypeTrace.InformationAndWrite, "Impossible to repair QUABEREL Agent, Agent is not linked to a server");
                    appTrace.Write(TypeTrace.Information, "End repair QUABEREL Agent");
                    if (formRepair != null)
                        formRepair.AppendTextAndScroll("Impossible to repair QUABEREL Agent, Agent is not linked to a server");
                    if (formRepair != null)
                        formRepair.AppendTextAndScroll("End repair QUABEREL Agent");
                }
                else
                {
                    //Initialize process to repair files
                    // Select Protocol
                    QUABERELConfSettings quaberelConfSettings = new QUABERELConfSettings(appTrace);
                    string strExtend = quaberelConfSettings.GetProtocol();
                    // Any protocol value other than the https one falls back to plain http.
                    strExtend = (strExtend == AppProtocol.GetHttps()) ? "https" : "http";
                    appTrace.Write(TypeTrace.Information, "Selected protocol: " + strExtend);
                    //SSL on if HTTPS protocol
                    if (strExtend == "https")
                    {
                        // The callback is set before the proxy is read and before the download, so
                        // it covers every request ServiceRepair makes.
                        SSLStatusOn();
                    }

                    //Get the proxy configured in Proxy.dtb
                    QUABERELConfProxy quaberelConfProxy = new QUABERELConfProxy(appTrace);
                    quaberelConfProxy.GetProxy();

                    //Get version

                    Version version = Assembly.GetEntryAssembly()?.GetName()?.Version;
                    int versionMajor = version.Major;
                    UpdateSettings settings = new UpdateSettings();
                    // In this branch only the warning is written. Nothing is downloaded and the
                    // end message is not logged.
                    if (versionMajor < 3)
                    {
                        appTrace.Write(TypeTrace.Warning, string.Format("Version {0} of the agent is not supported", version));
                    }
                    else
                    {
                        if (versionMajor == 3)
                        {
                            //Fallback at V3
                            settings.FallbackUpdateServer = strExtend + "://" + sUpdateServer + subUrlUpdate;
                        }
                        // Initialize proxy parameters
                        ProxySettings proxySettings = new ProxySettings
                        {
                            IsProxyEnabled = quaberelConfProxy.ProxyUsed,
                            ProxyUserAgent = false,
                            ProxyAuthentication = false,
                            ProxyHttp10 = quaberelConfProxy.ProxyHttp10
                        };


                        // Get process parameters
                        settings.UpdateServer = $"{strExtend}://{sUpdateServer}{subUrlUpdate}{versionMajor}/";
                        settings.UpdateUrlFile = sUpdateUrlFile;
                        settings.LocalUrlFile = sLocalUrlFile;

                        // Get service name
                        string strServiceName = quaberelConfAgent.GetBelveRixName();

                        // Write information in log
                        appTrace.Write(TypeTrace.Information, "Update URL Path: " + settings.UpdateServer);
                        // The fallback URL is logged only when the service name from
                        // GetBelveRixName is empty. The form output further down follows the same
                        // rule.
                        if (string.IsNullOrEmpty(strServiceName))
                        {
                            appTrace.Write(TypeTrace.Information, "Fallback update URL Path: " + settings.FallbackUpdateServer);
                        }
                        appTrace.Write(TypeTrace.Information, "Update URL File: " + sUpdateUrlFile);
                        appTrace.Write(TypeTrace.Information, "Local URL File: " + sLocalUrlFile);
                        appTrace.Write(TypeTrace.Information, "QUABEREL Service Name: " + strServiceName);
                        appTrace.Write(TypeTrace.Information, "Proxy use: " + proxySettings.IsProxyEnabled.ToString());
                        if (formRepair != null)
                            formRepair.AppendTextAndScroll("Update URL Path: " + settings.UpdateServer);
                        if (string.IsNullOrEmpty(strServiceName))
                        {
                            if (formRepair != null)
                                formRepair.AppendTextAndScroll("Fallback update URL Path: " + settings.FallbackUpdateServer);
                        }
                        if (formRepair != null)
                            formRepair.AppendTextAndScroll("Update URL File: " + sUpdateUrlFile);
                        if (formRepair != null)
                            formRepair.AppendTextAndScroll("Local URL File: " + sLocalUrlFile);
                        if (formRepair != null)
                            formRepair.AppendTextAndScroll("QUABEREL Service Name: " + strServiceName);
                        if (formRepair != null)
                            formRepair.AppendTextAndScroll("Proxy use: " + proxySettings.IsProxyEnabled.ToString());

                        // Get proxy settings
                        if (proxySettings.IsProxyEnabled)
                        {
                            proxySettings.ProxyUserAgent = quaberelConfProxy.ProxyUserAgent;
                            appTrace.Write(TypeTrace.Information, "Proxy user agent: " + quaberelConfProxy.ProxyUserAgent.ToString());
                            if (formRepair != null)
                                formRepair.AppendTextAndScroll("Proxy user agent: " + quaberelConfProxy.ProxyUserAgent.ToString());

                            proxySettings.ProxyServerName = quaberelConfProxy.ProxyName;
                            proxySettings.ProxyServerPort = quaberelConfProxy.ProxyPort;
                            proxySettings.ProxyAuthentication = quaberelConfProxy.ProxyAuthentication;
                            appTrace.Write(TypeTrace.Information, "Proxy server name: " + proxySettings.ProxyServerName);
                            appTrace.Write(TypeTrace.Information, "Proxy server port: " + proxySettings.ProxyServerPort.ToString());
                            appTrace.Write(TypeTrace.Information, "Proxy with autentication: " + proxySettings.ProxyAuthentication.ToString());
                            if (formRepair != null)
                                formRepair.AppendTextAndScroll("Proxy server name: " + proxySettings.ProxyServerName);
                            if (formRepair != null)
                                formRepair.AppendTextAndScroll("Proxy server port: " + proxySettings.ProxyServerPort.ToString());
                            if (formRepair != null)
                                formRepair.AppendTextAndScroll("Proxy with autentication: " + proxySettings.ProxyAuthentication.ToString());

                            // Credentials are copied only when the proxy needs authentication. The
                            // password is masked both in the trace and in the form.
                            if (proxySettings.ProxyAuthentication)
                            {
                                proxySettings.ProxyDomain = quaberelConfProxy.ProxyDomain;
                                proxySettings.ProxyLogin = quaberelConfProxy.ProxyLogin;
                                proxySettings.ProxyPassword = quaberelConfProxy.ProxyPassword;

                                appTrace.Write(TypeTrace.Information, "Authentication domain: " + proxySettings.ProxyDomain);
                                appTrace.Write(TypeTrace.Information, "Authentication login: " + proxySettings.ProxyLogin);
                                appTrace.Write(TypeTrace.Information, "Authentication password: ******************");
                                if (formRepair != null)
                                    formRepair.AppendTextAndScroll("Authentication domain: " + proxySettings.ProxyDomain);
                                if (formRepair != null)
                                    formRepair.AppendTextAndScroll("Authentication login: " + proxySettings.ProxyLogin);
                                if (formRepair != null)
                                    formRepair.AppendTextAndScroll("Authentication password: ******************");

                            }
                        }

                        // ServiceRepair gets the proxy, the URLs, the service name and the
                        // optional form. InitUpdate is called with the trace before DownloadFiles.
                        ServiceRepair serviceRepair = new ServiceRepair(proxySettings, settings, strServiceName, formRepair);
                        serviceRepair.InitUpdate(appTrace);
                        serviceRepair.DownloadFiles();

                        //SSL
                        if (strExtend == "https")
                        {
                            SSLStatusOff();

                        }
                        appTrace.Write(TypeTrace.Information, "End repair QUABEREL Agent");
                        if (formRepair != null)
                            formRepair.AppendTextAndScroll("End repair QUABEREL Agent");
                    }
                }
            }
        }

        /// <summary>
        /// Checks all five files without stopping at the first missing one, so every missing file
        /// is logged. The result is false if any file is absent.
        /// </summary>
        private bool CheckDTBFiles()
        {
            bool retval = true;

            if (formRepair != null)
                formRepair.AppendTextAndScroll("Checking QUABERELServer.dtb file");
            if (File.Exists(sAbsolutePath + "\\QUABERELServer.dtb") == false)
            {
                appTrace.Write(TypeTrace.InformationAndWrite, "QUABERELServer.dtb file is missing");
                if (formRepair != null)
                    formRepair.AppendTextAndScroll("QUABERELServer.dtb file is missing");
                retval = false;
            }
            if (formRepair != null)
                formRepair.AppendTextAndScroll("Checking QUABERELSettings.dtb file");
            if (File.Exists(sAbsolutePath + "\\QUABERELSettings.dtb") == false)
            {
                appTrace.Write(TypeTrace.InformationAndWrite, "QUABERELSettings.dtb file is missing");
                if (formRepair != null)
                    formRepair.AppendTextAndScroll("QUABERELSettings.dtb file is missing");
                retval = false;
            }
            if (formRepair != null)
                formRepair.AppendTextAndScroll("Checking QUABERELSchedulers.dtb file");
            if (File.Exists(sAbsolutePath + "\\QUABERELSchedulers.dtb") == false)
            {
                appTrace.Write(TypeTrace.InformationAndWrite, "QUABERELSchedulers.dtb file is missing");
                if (formRepair != null)
                    formRepair.AppendTextAndScroll("QUABERELSchedulers.dtb file is missing");
                retval = false;
            }
            if (formRepair != null)
                formRepair.AppendTextAndScroll("Checking QUABERELIp.dtb file");
            if (File.Exists(sAbsolutePath + "\\QUABERELIp.dtb") == false)
            {
                appTrace.Write(TypeTrace.InformationAndWrite, "QUABERELIp.dtb file is missing");
                if (formRepair != null)
                    formRepair.AppendTextAndScroll("QUABERELIp.dtb file is missing");
                retval = false;
            }
            if (formRepair != null)
                formRepair.AppendTextAndScroll("Checking QUABERELDate.dtb file");
            if (File.Exists(sAbsolutePath + "\\QUABERELDate.dtb") == false)
            {
                appTrace.Write(TypeTrace.InformationAndWrite, "QUABERELDate.dtb file is missing");
                if (formRepair != null)
                    formRepair.AppendTextAndScroll("QUABERELDate.dtb file is missing");
                retval = false;
            }

            return retval;
        }
    }
}
