/*
 * Sends one file to an agent web service over HTTP or HTTPS. The constructor reads the server
 * host, the protocol and the proxy settings from the config classes. Start chooses the scheme from
 * the protocol and calls SendFileUsingHttp, which builds an UploadHttp client, authenticates
 * through SecurityMethod and, only if that returns true, uploads the whole file with UploadFiles.
 * Sending paths report a Boolean and write to the shared AppTrace instead of throwing. For HTTPS,
 * a process-wide certificate callback is installed before the calls and removed on each exit path.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using System;
using System.Reflection;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using QUABEREL.HttpUpload;
using QUABEREL.Config;
using System.Security.Policy;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace QUABEREL.Send
{
    /// <summary>
    /// Each instance is tied to the file named at construction, while Start(String) can send
    /// another file with the same loaded settings.
    /// </summary>
    public class BriveDex
    {
        private Task itemScanType;
        private String sShortFileName = String.Empty;
        private String sLongFileName = String.Empty;
        /// <summary>
        /// Host with optional port or path but without scheme, for example server:8080.
        /// SendFileUsingHttp adds the scheme, and an empty value makes both Start overloads return
        /// false.
        /// </summary>
        private String sHostServer = String.Empty;
        /// <summary>
        /// Compared with AppProtocol.GetHttp and AppProtocol.GetHttps, and any other value makes
        /// Start return false.
        /// </summary>
        private String sProtocolCommunication = String.Empty;

        // ** PATH **
        private String sPathAbsolute = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        private String sPathLogFiles = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + @"\Traces";

        /// <summary>
        /// The proxy fields keep these defaults unless the config marks the proxy as used; domain,
        /// login and password are filled only when proxy authentication is also on.
        /// </summary>
        private Boolean bProxyUsed = false;
        private String sProxyName = String.Empty;
        private int iProxyPort = 0;
        private Boolean bProxyAuth = false;
        private String sProxyDomain = String.Empty;
        private String sProxyLogin = String.Empty;
        private String sProxyPassword = String.Empty;

        private Boolean bProxyHttp10 = false;
        private Boolean bProxyUserAgent = false;

        private String versionProgramm = Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.MinorRevision.ToString();

        private AppTrace appTrace = new AppTrace();

        /// <summary>
        /// Settings are loaded once here, so later config changes are not seen by this instance.
        /// FileInfo throws for a null, empty or malformed path, so a bad file name fails at
        /// construction rather than in Start.
        /// </summary>
        public BriveDex(String sFileName, Task typeScan, AppTrace _appTrace)
        {
            appTrace = _appTrace;
            itemScanType = typeScan;

            appTrace.Write(TypeTrace.INFO, "Version QUABEREL Send: " + versionProgramm);

            QUABEREL.Config.QUABERELConfAgent oQUABERELConfAgent = new QUABEREL.Config.QUABERELConfAgent(appTrace);
            oQUABERELConfAgent.GetServer();
            sHostServer = oQUABERELConfAgent.AgentServer;

            QUABEREL.Config.QUABERELConfSettings oQUABERELConfLog = new QUABEREL.Config.QUABERELConfSettings(appTrace);
            oQUABERELConfLog.GetCommunication();
            sProtocolCommunication = oQUABERELConfLog.ElmeFen.Protocol;

            QUABEREL.Config.QUABERELConfProxy oQUABERELConfProxy = new QUABEREL.Config.QUABERELConfProxy(appTrace);
            oQUABERELConfProxy.GetProxy();

            bProxyUsed = oQUABERELConfProxy.ProxyUsed;
            // ProxyHttp10 is read even when no proxy is used, so the Expect100Continue switch in
            // SendFileUsingHttp also applies to direct connections.
            bProxyHttp10 = oQUABERELConfProxy.ProxyHttp10;

            if (bProxyUsed)
            {
                sProxyName = oQUABERELConfProxy.ProxyName;
                iProxyPort = oQUABERELConfProxy.ProxyPort;
                bProxyAuth = oQUABERELConfProxy.ProxyAuthentication;

                if (bProxyAuth)
                {
                    sProxyDomain = oQUABERELConfProxy.ProxyDomain;
                    sProxyLogin = oQUABERELConfProxy.ProxyLogin;
                    sProxyPassword = oQUABERELConfProxy.ProxyPassword;
                }

                bProxyUserAgent = oQUABERELConfProxy.ProxyUserAgent;
            }

            // The full path is kept for reading the bytes; only the short name is sent to the
            // server as the file name.
            sLongFileName = sFileName;

            FileInfo theFile = new FileInfo(sFileName);
            sShortFileName = theFile.Name;
        }

        /// <summary>
        /// Does not check that the constructor's file still exists, so a missing file surfaces
        /// after authentication as a logged UploadFiles error and a false result.
        /// </summary>
        public Boolean Start()
        {
            Boolean bStatus = false;

            if (sHostServer == String.Empty)
            {
                appTrace.Write(TypeTrace.WARNING, "No host server has been defined");
                bStatus = false;
                return bStatus;
            }

            appTrace.Write(TypeTrace.INFO, "Start sending file: " + sShortFileName);

            // Type 1 means HTTP and 2 means HTTPS. SendFileUsingHttp uses the value both for the
            // URL scheme and to decide whether to install the certificate callback.
            if (sProtocolCommunication == AppProtocol.GetHttp())
            {
                bStatus = this.SendFileUsingHttp(sShortFileName, sLongFileName, 1);
            }
            else if (sProtocolCommunication == AppProtocol.GetHttps())
            {
                bStatus = this.SendFileUsingHttp(sShortFileName, sLongFileName, 2);
            }
            else
            {
                // An unknown protocol returns false without writing any trace entry.
                bStatus = false;
            }

            return bStatus;
        }

        /// <summary>
        /// Like Start, but for another file and with an existence check first; the file given to
        /// the constructor is left unchanged.
        /// </summary>
        public Boolean Start(String sOtherFile)
        {
            Boolean bStatus = false;

            if (sHostServer == String.Empty)
            {
                appTrace.Write(TypeTrace.WARNING, "No host server has been defined");
                bStatus = false;
                return bStatus;
            }

            if (File.Exists(sOtherFile) == false)
            {
                appTrace.Write(TypeTrace.PROBLEM, "File does not exist any more: " + sOtherFile);
                bStatus = false;
                return bStatus;
            }

            // FullName turns a relative path into an absolute one against the current directory.
            FileInfo itemFile = new FileInfo(sOtherFile);
            String sLocalFileName = itemFile.FullName;
            String sLocalShortFileName = itemFile.Name;

            if (sProtocolCommunication == AppProtocol.GetHttp())
            {
                bStatus = this.SendFileUsingHttp(sLocalShortFileName, sLocalFileName, 1);
            }
            else if (sProtocolCommunication == AppProtocol.GetHttps())
            {
                bStatus = this.SendFileUsingHttp(sLocalShortFileName, sLocalFileName, 2);
            }
            else
            {
                bStatus = false;
            }

            return bStatus;
        }

        /// <summary>
        /// Both settings are static on ServicePointManager, so they affect every request in the
        /// process until SSLStatusOff clears the callback. SystemDefault lets the operating system
        /// choose the TLS version; a failure to set it is ignored and the callback is still
        /// installed.
        /// </summary>
        private void SSLStatusOn()
        {
            try
            {
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.SystemDefault;
            }
            catch
            {
            }

            System.Net.ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
        }

        /// <summary>
        /// Clears only the callback; SecurityProtocol keeps the value set by SSLStatusOn.
        /// </summary>
        private void SSLStatusOff()
        {
            System.Net.ServicePointManager.ServerCertificateValidationCallback = null;
        }

        /// <summary>
        /// Accepts the certificate only when the standard checks found no error, so a name mismatch
        /// or an untrusted chain rejects the connection.
        /// </summary>
        private Boolean ValidateServerCertificate(Object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors error)
        {
            return error == SslPolicyErrors.None;
        }

        /// <summary>
        /// Returns false instead of throwing for every failure. With iType 2 the work is bracketed
        /// by SSLStatusOn and SSLStatusOff, and each return path and the catch call SSLStatusOff so
        /// the global callback does not outlive this call.
        /// </summary>
        public Boolean SendFileUsingHttp(String sShortFileName, String sLongFileName, Int16 iType)
        {
            // *********
            // Use HTTP
            // *********

            try
            {
                if (iType == 2)
                {
                    this.SSLStatusOn();
                }

                UploadHttp oUploadHttp = new UploadHttp();

                // Reads a fresh QUABERELConfProxy, from which UploadHttp configures the WCF
                // binding's proxy. This is apart from the WebProxy built below from the fields
                // loaded in the constructor.
                oUploadHttp.oQUABERELConfProxy = GetQUABERELConfProxy(appTrace);

                String sBaseUrl;
                if (this.sHostServer.EndsWith("/"))
                {
                    if (iType == 1)
                        sBaseUrl = "http://" + this.sHostServer;
                    else
                        sBaseUrl = "https://" + this.sHostServer;
                }
                else
                {
                    if (iType == 1)
                        sBaseUrl = "http://" + this.sHostServer + "/";
                    else
                        sBaseUrl = "https://" + this.sHostServer + "/";
                }

                oUploadHttp.Url = sBaseUrl + "QuaberelAgentWS/QuaberelAgentUpload.asmx";
                oUploadHttp.ConnectionGroupName = "QUABERELAgent";

                if (this.bProxyHttp10 == true)
                {
                    appTrace.Write(TypeTrace.INFO, "Use a communication only in HTTP 1.0");
                    // Expect100Continue is process-wide and is not restored here, so later
                    // requests in the process also skip the 100-Continue handshake.
                    System.Net.ServicePointManager.Expect100Continue = false;
                }

                if (bProxyUsed == true)
                {
                    if (this.bProxyUserAgent == true)
                    {
                        appTrace.Write(TypeTrace.INFO, "Use QUABEREL Agent name as UserAgent");
                        oUploadHttp.UserAgent = "QUABEREL Agent Communicator";
                    }

                    WebProxy myProxy = new WebProxy(this.sProxyName, this.iProxyPort);
                    appTrace.Write(TypeTrace.INFO, "Use a proxy server [" + this.sProxyName + "] [" + this.iProxyPort.ToString() + "]");
                    // Requests for local addresses go directly, without the proxy.
                    myProxy.BypassProxyOnLocal = true;

                    if (bProxyAuth == true)
                    {
                        // An empty domain builds a two-part credential; otherwise the domain is
                        // added as the third part.
                        if (this.sProxyDomain == "")
                        {
                            appTrace.Write(TypeTrace.INFO, "Proxy with Auth - User [" + this.sProxyLogin + "] Password [******************]");
                            myProxy.Credentials = new System.Net.NetworkCredential(this.sProxyLogin, this.sProxyPassword);
                        }
                        else
                        {
                            appTrace.Write(TypeTrace.INFO, "Proxy with Auth - Domain [" + this.sProxyDomain + "] User [" + this.sProxyLogin + "] Password [******************]");
                            myProxy.Credentials = new System.Net.NetworkCredential(this.sProxyLogin, this.sProxyPassword, this.sProxyDomain);
                        }
                    }
                    else
                    {
                        appTrace.Write(TypeTrace.INFO, "Proxy without Authentication");
                    }

                    oUploadHttp.Proxy = myProxy;
                }

                appTrace.Write(TypeTrace.INFO, oUploadHttp.Url);

                // Authentication must succeed before any upload. The encrypted header stays in
                // AuthHeaderCSValue and HttpUploadFile sends it again with the file.
                if (!this.SoapClientAuthentication(oUploadHttp, SeltaVo.sAgentLogin, SeltaVo.sAgentPassword))
                {
                    appTrace.Write(TypeTrace.WARNING, "Authentication error");

                    if (iType == 2)
                    {
                        this.SSLStatusOff();
                    }

                    return false;
                }

                Boolean bStatus = this.UploadFiles(oUploadHttp, sShortFileName, sLongFileName);

                if (iType == 2)
                {
                    this.SSLStatusOff();
                }

                return bStatus;
            }
            catch (Exception e1)
            {
                appTrace.Write(TypeTrace.FAILED, "HTTP Send error : " + e1.ToString());

                if (iType == 2)
                {
                    this.SSLStatusOff();
                }

                return false;
            }
        }

        /// <summary>
        /// Both credentials are encrypted with SeltaVo.sClePrive before going into the
        /// header. The result is the server's UploadStatus. Any exception, including one from a
        /// null response, yields false.
        /// </summary>
        private Boolean SoapClientAuthentication(UploadHttp P_obpUpload,String P_sUSername, String P_sPassword)
        {
            try
            {
                QUABEREL.HttpUpload.AuthHeaderCS quaberelAuthHeaderCS = new QUABEREL.HttpUpload.AuthHeaderCS();
                QUABEREL.HttpUpload.HttpResponse wsHttpResponse = new QUABEREL.HttpUpload.HttpResponse();

                quaberelAuthHeaderCS.Username = SeltaVo.Encrypt(P_sUSername, SeltaVo.sClePrive);
                quaberelAuthHeaderCS.Password = SeltaVo.Encrypt(P_sPassword, SeltaVo.sClePrive);

                P_obpUpload.AuthHeaderCSValue = quaberelAuthHeaderCS;
                wsHttpResponse = P_obpUpload.SecurityMethod();

                appTrace.Write(TypeTrace.INFO, "Response from server [" + wsHttpResponse.UploadMessage + "]");
                return wsHttpResponse.UploadStatus;
            }
            catch(Exception e1)
            {
                appTrace.Write(TypeTrace.FAILED, "SoapClientAuthentication error : " + e1.ToString());
                return false;
            }
        }

        /// <summary>
        /// Reads the proxy settings again on every call instead of reusing the values loaded in the
        /// constructor.
        /// </summary>
        private QUABERELConfProxy GetQUABERELConfProxy(AppTrace appTrace)
        {
            QUABERELConfProxy oQUABERELConfProxy = new QUABERELConfProxy(appTrace);
            oQUABERELConfProxy.GetProxy();
            return oQUABERELConfProxy;
        }

        /// <summary>
        /// Reads the whole file into one array and sends it in one call, with its length as
        /// P_iSentLength. Convert.ToInt32 throws for files over int.MaxValue bytes. That, a missing
        /// file, or a null response from HttpUploadFile each end in the catch and return false.
        /// Only the message is logged here, not the full exception text.
        /// </summary>
        private Boolean UploadFiles(UploadHttp P_objUpload, String P_sShortFileName, String P_sLongFileName)
        {
            try
            {
                QUABEREL.HttpUpload.HttpResponse wsHttpResponse = new QUABEREL.HttpUpload.HttpResponse();

                FileStream myStream = new FileStream(P_sLongFileName, FileMode.Open, FileAccess.Read);
                Byte[] bFileStream = new byte[myStream.Length];
                myStream.Read(bFileStream, 0, Convert.ToInt32(myStream.Length));

                wsHttpResponse = P_objUpload.HttpUploadFile(bFileStream, P_sShortFileName, bFileStream.Length);
                myStream.Close();

                appTrace.Write(TypeTrace.INFO, "Soap transfert : " + wsHttpResponse.UploadMessage + " [ " + wsHttpResponse.UploadStatus.ToString() + " ]");

                return wsHttpResponse.UploadStatus;
            }
            catch(Exception e1)
            {
                appTrace.Write(TypeTrace.FAILED, "UploadFiles error : " + e1.Message);
                return false;
            }
        }
    }
}
