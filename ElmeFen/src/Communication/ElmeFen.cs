/*
 * Runs the agent side of the exchange with a management server. Each public method builds a
 * CommunicationHttp client aimed at the server's ElmeFen.asmx endpoint, applies TLS and proxy
 * settings, and fills a request with credentials passed through SeltaVo.Encrypt plus the agent's
 * identity. It then maps the reply onto this object's public properties or into local
 * configuration stores. Start is the full sync cycle: check the server answers, fetch its
 * configuration and pending operations, confirm them, then push or pull the whole configuration
 * depending on which side saved last. Collection lists go up in batches of 150 through a Polly
 * retry pipeline that retries on HTTP 429. TLS, certificate and proxy choices live in process-wide
 * ServicePointManager settings and in shared proxy fields refreshed before each call.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

using QUABEREL.SingleClass;
using QUABEREL.ElmeFen;

using Quaberel.DataCollectionIntelligence.Functions;

using QUABEREL.Config;
using IPCollection = QUABEREL.ElmeFen.IPCollection;
using Polly;

namespace QUABEREL.Communication

{
	/// <summary>
	/// Class ElmeFen
	/// </summary>
    public class ElmeFen
    {
        /// <summary>
        /// Identity state filled by RegisterAgent and by the configuration replies of
        /// GetConfiguration and the Set* methods. Start does not read these; it takes the agent ID,
        /// PUK code and registered flag from local configuration through QUABERELConfAgent.
        /// </summary>
        public string agentID { get; set; }
        public string customerName { get; set; }
        public string pukCode { get; set; }
        public bool isRegistered { get; set; }
        /// <summary>
        /// Server-side time of the last configuration save. Every successful configuration reply
        /// overwrites it. Start uses it to decide the sync direction, and a value equal to
        /// emptyDate means the server holds no saved configuration.
        /// </summary>
        public DateTime dateLastSave { get; set; }

        /// <summary>
        /// Protocol code in the form exchanged with the server. AppProtocol.GetCode and
        /// AppProtocol.GetProtocolName convert between this code and the local protocol setting.
        /// </summary>
        public int communication { get; set; }
        /// <summary>
        /// A value of 1 selects the method that uses cardName. Any other value selects the method
        /// that uses arrayCollection. SendFullConfiguration and WriteFullConfiguration both branch
        /// on exactly this test.
        /// </summary>
        public int scanMethod { get; set; }
        public string scanCommunity { get; set; }
        public int scanTimeout { get; set; }
        public int scanRetries { get; set; }
        public int connectionNumber { get; set; }
        /// <summary>
        /// Never taken from the server. Every reply handler sets it to 250, and every request that
        /// carries it sends 250.
        /// </summary>
        public int connectionTimeout { get; set; }

        public string AgentWSVersion { get; set; }

        public string cardName { get; set; }


        /// <summary>
        /// Interval value paired with the communication protocol. A 0 is replaced by 15 when
        /// SendFullConfiguration sends it and when WriteFullConfiguration stores it.
        /// </summary>
        public int communicationValue { get; set; }

        /// <summary>
        /// Sentinel meaning "never saved". Start compares the server's dateLastSave against it to
        /// tell whether the server has a configuration. GetConfiguration sends it as
        /// dateLastCommunication. Because it is a public mutable field, changing it changes both
        /// behaviours.
        /// </summary>
        public DateTime emptyDate = new DateTime(1900, 1, 1, 0, 0, 0);

        /// <summary>
        /// Each of the six scheduler groups has the same five members: activated flag, interval,
        /// value, start time and week. WriteFullConfiguration stores them locally as scheduler
        /// types 1 to 6 in the order discovery, meters, supply, parts, alert, update.
        /// </summary>
        public bool discoveryActivated { get; set; }
        public int discoveryInterval { get; set; }
        public int discoveryValue { get; set; }
        /// <summary>
        /// Start times pass between server replies, these properties and the local scheduler store
        /// without conversion. Interval and week go through AppInterval and AppDays.
        /// </summary>
        public Int64 discoveryStartTime { get; set; }
        public int discoveryWeek{ get; set; }
        
        public bool metersActivated { get; set; }
        public int metersInterval { get; set; }
        public int metersValue { get; set; }
        public Int64 metersStartTime { get; set; }
        public int metersWeek{ get; set; }
        
        public bool supplyActivated { get; set; }
        public int supplyInterval { get; set; }
        public int supplyValue { get; set; }
        public Int64 supplyStartTime { get; set; }
        public int supplyWeek{ get; set; }
        
        public bool partsActivated { get; set; }
        public int partsInterval { get; set; }
        public int partsValue { get; set; }
        public Int64 partsStartTime { get; set; }
        public int partsWeek{ get; set; }
        
        public bool alertActivated { get; set; }
        public int alertInterval { get; set; }
        public int alertValue { get; set; }
        public Int64 alertStartTime { get; set; }
        public int alertWeek{ get; set; }
        
        public bool updateActivated { get; set; }
        public int updateInterval { get; set; }
        public int updateValue { get; set; }
        public Int64 updateStartTime { get; set; }
        public int updateWeek{ get; set; }

        /// <summary>
        /// Shared list with several owners. SendFullConfiguration hands this same list to the
        /// request and clears it. GetConfiguration and the Set* methods replace the field with the
        /// reply's list. Code holding an older reference may therefore see it emptied, or no longer
        /// attached to this object.
        /// </summary>
        public List<IPCollection> arrayCollection = new List<IPCollection>();
        /// <summary>
        /// Sent by reference in GetConfiguration and SetConfiguration requests.
        /// SendFullConfiguration clears it through the request object, which empties this field as
        /// well because both names point at one list.
        /// </summary>
        public List<string> arrayCard = new List<string>();
        /// <summary>
        /// Start assigns this list to its operation request and then clears it, so anything queued
        /// here before Start is discarded. SetOperations sends whatever the list holds at the time
        /// of the call.
        /// </summary>
        public List<Operation> arrayOperation = new List<Operation>();

        /// <summary>
        /// Short status code written only by RegisterAgent. It is empty on success, and otherwise
        /// InvalidPukCode, AlreadyRegistered or ConnectError. Callers can branch on it instead of
        /// parsing the exception message.
        /// </summary>
        public string remoteMessageError = string.Empty;

        /// <summary>
        /// True only while Start runs. Every early return and the final line of Start set it back
        /// to false, so it can be polled to see whether a cycle is in progress.
        /// </summary>
        public bool bIsStarted { get; set; }
        /// <summary>
        /// Read by GetLogo as the flag it sends. GetEula sends its own parameter of the same name
        /// and leaves this property unchanged.
        /// </summary>
        public bool OnlyDate { get; set; }
        public string ModifiedBy { get; set; }
        public DateTime ModifiedOn { get; set; }
        /// <summary>
        /// Filled by GetEula and GetLogo. Both methods null them before the call, so a failed call
        /// never leaves content from an earlier call in place.
        /// </summary>
        public byte[] EULAContent { get; set; }
        public byte[] AgentLogo { get; set; }

        string sPathAbsolute = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
        string sPathLogFiles = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + "\\Traces";

        string sNameLogFile = string.Empty;

        /// <summary>
        /// Proxy state cached across calls. GetProxy refreshes it on every request, and callers
        /// read bProxyHttp10 and bProxyUserAgent right after calling GetProxy. Moving those reads
        /// before GetProxy would use the previous request's settings.
        /// </summary>
        bool bProxyUsed = false;
        string sProxyName = string.Empty;
        int iProxyPort = 0;
        bool bProxyAuth = false;
        string sProxyDomain = string.Empty;
        string sProxyLogin = string.Empty;
        string sProxyPassword = string.Empty;
        bool bProxyHttp10 = false;
        bool bProxyUserAgent = false;

        /// <summary>
        /// Built once per instance as Major.Minor.Build.MinorRevision without padding, so revision
        /// 7 ends in .7. The version sent in configuration requests pads the last part to four
        /// digits instead, giving .0007.
        /// </summary>
        private string versionProgramm =
            Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." +
            Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + "." +
            Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + "." +
            Assembly.GetExecutingAssembly().GetName().Version.MinorRevision.ToString();

        /// <summary>
        /// Set by the constructor. Most methods call Write on it without a null check.
        /// </summary>
        Quaberel.DataCollectionIntelligence.Functions.AppTrace appTrace = null;

        /// <summary>
        /// Built once in the constructor and shared by every collection upload. Execute runs the
        /// delegate synchronously, so batches go out strictly one after another.
        /// </summary>
        ResiliencePipeline oRetryPipelineForSetCollections = null;

        public ElmeFen(Quaberel.DataCollectionIntelligence.Functions.AppTrace _appTrace)
        {
            // The constructor writes to the trace at once, so passing a null trace object fails
            // construction with a NullReferenceException.
            appTrace = _appTrace;
            appTrace.Write(TypeTrace.Info, "Version QUABEREL Communication: " + versionProgramm);

            // Must run before any method that uploads collections. SetConfiguration, SetSettings
            // and SetCollection all call Execute on the pipeline field.
            InitResilienceStrategyPipelines();
        }

        private void InitResilienceStrategyPipelines()
        {
            // The only handled case is a System.ServiceModel.ProtocolException whose message
            // contains 429, the HTTP Too Many Requests status. Any other exception, including
            // other protocol errors, skips the retry and reaches the caller's catch blocks on the
            // first failure.
            ResiliencePipelineBuilder resiliencePipelineBuilder = new ResiliencePipelineBuilder();

            Polly.Retry.RetryStrategyOptions retryStrategyOptions = new Polly.Retry.RetryStrategyOptions
            {
                ShouldHandle = new PredicateBuilder().Handle<System.ServiceModel.ProtocolException>(ProtocolException => ProtocolException.Message.Contains("429")),
                BackoffType = DelayBackoffType.Exponential,
                UseJitter = true,
                MaxRetryAttempts = 5,
                MaxDelay = TimeSpan.FromSeconds(30),
                Delay = TimeSpan.FromSeconds(1),
                OnRetry = args =>
                {
                    // RetryDelay.Seconds is only the whole-seconds component of the TimeSpan, so a
                    // delay of 1.8 s is logged as 1.
                    appTrace.Write(TypeTrace.Info, string.Format("SetCollections call got a 429 code, retrying attempt: {0} Delay: {1}s ", args.AttemptNumber, args.RetryDelay.Seconds));
                    // Returning default gives an already completed ValueTask, so the hook only
                    // logs and never delays or cancels the retry.
                    return default;
                }
            };

            // The pipeline holds just this retry strategy; no timeout or circuit breaker wraps the
            // calls.
            oRetryPipelineForSetCollections = resiliencePipelineBuilder.AddRetry(retryStrategyOptions).Build();
        }

        #region Proxy and SSL management

        /// <summary>
        /// Enable the supported TLS protocols and the server certificate check
        /// </summary>
        public void SSLStatusOn()
        {
            // This method is called at the start of every HTTPS exchange in this class and may run
            // many times in one Start cycle. Each run rebuilds the same protocol set.
            if (appTrace != null)
                appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Info, string.Format("[{0}] - [{1}]", "SSLStatusOn", "Start"));

            // SSL / TLS

            try
            {
                // SystemDefault is the zero value of the flags enum, so this assignment wipes any
                // earlier protocol choice. The OR steps below then add explicit versions on top of
                // that empty set.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.SystemDefault;
            }
            catch (Exception ex)
            {
                string mes = ex.ToString();
                if (appTrace != null)
                    appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Warning, string.Format("[{0}] - [{1}]", "Add SystemDefault failed", ex.ToString()));
            }

            // Each protocol is added in its own try block. A runtime that rejects one value, for
            // example TLS 1.3, then only loses that version, and the others are still enabled and
            // logged.
            try
            {
                System.Net.ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls;
            }
            catch (Exception ex)
            {
                string mes = ex.ToString();
                if (appTrace != null)
                    appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Warning, string.Format("[{0}] - [{1}]", "Add TLS failed", ex.ToString()));
                }

            try
            {
                System.Net.ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11;
            }
            catch (Exception ex)
            {
                string mes = ex.ToString();
                if (appTrace != null)
                    appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Warning, string.Format("[{0}] - [{1}]", "Add TLS1.1 failed", ex.ToString()));
            }

            try
            {
                System.Net.ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            }
            catch (Exception ex)
            {
                string mes = ex.ToString();
                if (appTrace != null)
                    appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Warning, string.Format("[{0}] - [{1}]", "Add TLS1.2 failed", ex.ToString()));
            }

            try
            {
                System.Net.ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls13;
            }
            catch (Exception ex)
            {
                string mes = ex.ToString();
                if (appTrace != null)
                    appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Warning, string.Format("[{0}] - [{1}]", "Add TLS1.3 failed", ex.ToString()));
            }

            // ServicePointManager settings apply to every connection in the process, not only to
            // this client. The callback stays in force until SSLStatusOff replaces it with null.
            System.Net.ServicePointManager.ServerCertificateValidationCallback =
                     new System.Net.Security.RemoteCertificateValidationCallback(ValidateServerCertificate);
            
            // The final trace shows the combined flags, for example "Tls, Tls11, Tls12, Tls13"
            // when every addition succeeded. This is the quickest check of what a given machine
            // actually accepted.
            if (appTrace != null)
                appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Info, string.Format("[{0}] - [{1}] - [{2}]", "SSLStatusOn", "End", System.Net.ServicePointManager.SecurityProtocol.ToString()));
        }

        private void SSLStatusOff()
        {
            // Setting null returns certificate checking to the framework's default handling. The
            // protocol flags chosen by SSLStatusOn are not reset. Each public method calls this in
            // its finally block, so the callback never outlives one exchange.
            System.Net.ServicePointManager.ServerCertificateValidationCallback = null;
        }

        private bool ValidateServerCertificate(object sender, X509Certificate cert, X509Chain chain, System.Net.Security.SslPolicyErrors error)
        {
            // Accepts the certificate only when the framework reports no policy errors. A name
            // mismatch, an untrusted chain or a missing certificate each makes the TLS handshake
            // fail.
            return error == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Method to get the list of IP adresses of the current agent
        /// </summary>
        /// <param name="computername">HostName of this agent</param>
        /// <returns>A list of IP addresses of this agent</returns>
        private List<string> GetIPaddresses(string computername)
        {
            // Always returns a list, possibly empty, never null. Callers send only its first
            // element as the agent's address.
            List<string> strIPaddr = new List<string>();
            try
            {
                IPHostEntry ipHostEntry = Dns.GetHostEntry(computername);
                foreach (IPAddress ipAddress in ipHostEntry.AddressList)
                {
                    // Drops every address whose family name contains V6, so InterNetworkV6 entries
                    // are skipped and InterNetwork (IPv4) entries are kept. A host with only IPv6
                    // addresses yields an empty list, and callers then send an empty address
                    // string.
                    if (!(ipAddress.IsIPv6LinkLocal || ipAddress.IsIPv6Multicast || ipAddress.IsIPv6SiteLocal || (ipAddress.AddressFamily.ToString().ToUpper().Contains("V6"))))
                    {
                        strIPaddr.Add(ipAddress.ToString());
                    }
                }
            }
            catch
            {
            }
            // A failed DNS lookup falls into the empty catch above. The result is an empty list,
            // never an exception.
            return strIPaddr;
        }

        #endregion

        #region QUABEREL communication external function
        /// <summary>
        /// Main method to start the communication with the server
        /// </summary>
        public void Start()
        {
            // The outer try swallows every exception, so Start never throws. Failures only show in
            // the trace, and the last line of the method always clears bIsStarted.
            try
            {
                appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Info, "Start Communication scheduler");
                bIsStarted = true;
                // Placeholder. It is overwritten by the configured protocol, which is then
                // normalized by AppProtocol.GetProtocolName before any comparison with "https".
                string sProtocol = "http";
                //Structure for checking the activity of the server
                ActiveServer activeServer = new ActiveServer();

                // HERE : Recuperation des informations de configuration
                QUABERELConfAgent agent = new QUABERELConfAgent(appTrace);
                // Loads the server name, agent ID, PUK code and registered flag from local
                // configuration. The precondition checks below depend on these values.
                agent.GetServer();
                appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Info, "Server name: " + agent.AgentServer);
                    
                string sManagementServerUrl = agent.AgentServer;
                string sManagementServerUrlNoChange = agent.AgentServer;

                QUABERELConfSettings oQUABERELConfSettings = new QUABERELConfSettings(appTrace);
                sProtocol = oQUABERELConfSettings.GetProtocol();


                // Normalizes the stored protocol setting into the name used in URLs. The later
                // checks compare against the exact lowercase string "https".
                sProtocol = AppProtocol.GetProtocolName(sProtocol);

                string sAgentId = agent.AgentId;
                string sAgentPuk = agent.AgentPukCode;
                bool isRegistered = agent.AgentIsRegistered;

                // Three preconditions each end the run with bIsStarted false: a configured server
                // name, a non-empty agent ID, and the registered flag. No network call is made
                // before they pass.
                if (sManagementServerUrl == "")
                {
                    bIsStarted = false;
                    appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Error, "Agent is not linked to a server");
                    return;
                }

                if (sAgentId == "")
                {
                    bIsStarted = false;
                    appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Error, "Agent is not registered");
                    return;
                }

                if (!isRegistered)
                {
                    bIsStarted = false;
                    appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Error, "Agent is not registered");
                    return;
                }              

                // Enables the TLS set and the certificate callback before the first HTTPS request.
                // CheckServerName below switches the callback on again itself and clears it in its
                // finally block.
                if (sProtocol == "https")
                {
                    SSLStatusOn();
                }

                string sURL;
                if (sManagementServerUrl.EndsWith("/"))
                {
                    sURL = sProtocol + "://" + sManagementServerUrl;
                }
                else
                {
                    sURL = sProtocol + "://" + sManagementServerUrl + "/";
                }

                // ServerRequest starts as the request and, after GetConfiguration, holds the
                // server's reply. This method does not reassign myComm.inputConfig afterwards.
                // SendFullConfiguration fills whatever object that property still holds, including
                // the identity and credential fields set here.
                AgentConfiguration ServerRequest = new QUABEREL.ElmeFen.AgentConfiguration();
                AgentConfiguration myInputConfig = new QUABEREL.ElmeFen.AgentConfiguration();

                AgentOperation ServerOperationRequest = new QUABEREL.ElmeFen.AgentOperation();
                AgentOperation ServerOperationResponse = new QUABEREL.ElmeFen.AgentOperation();

                myInputConfig.dateLastSave = emptyDate;

                // Web Service client
                QUABEREL.SingleClass.CommunicationHttp myComm = new CommunicationHttp();
                myComm.ConnectionGroupName = "QUABERELAgent";
                // Endpoint path shared by every method in this class: server name plus
                // /QuaberelAgentWS/ElmeFen.asmx. It is built from the configured name as stored.
                myComm.Url = sProtocol + "://" + sManagementServerUrlNoChange + "/QuaberelAgentWS/ElmeFen.asmx";
                // GetProxy must run before the bProxyHttp10 and bProxyUserAgent checks below,
                // because it refreshes those fields from the current proxy configuration.
                myComm.Proxy = GetProxy();
                // The proxy configuration is loaded a second time and handed to the client
                // alongside the WebProxy object, so the client sees the same stored settings.
                myComm.oQUABERELConfProxy = GetQUABERELConfProxy(appTrace);

                // Expect100Continue is a process-wide switch. Once set to false here, it stays
                // false for every later request in the process, since nothing in this class sets
                // it back.
                if (bProxyHttp10)
                {
                    appTrace.Write(TypeTrace.Info, "Use a communication only in HTTP 1.0");
                    System.Net.ServicePointManager.Expect100Continue = false;
                }

                // The fixed user agent string is applied only when a proxy is actually in use and
                // the proxy configuration asks for it.
                if (myComm.Proxy != null)
                {
                    if (bProxyUserAgent)
                    {
                        appTrace.Write(TypeTrace.Info, "Use QUABEREL Agent name as UserAgent");
                        myComm.UserAgent = "QUABEREL Agent Communicator";
                    }
                }

                appTrace.Write(TypeTrace.Info, myComm.Url);

                QUABERELConfLastDate oLastDate = new QUABERELConfLastDate(appTrace);
                // Locally stored time of the last save. An empty or unparsable value leaves
                // convertDate false, which later makes a configuration that exists on the server
                // win over the local one.
                string sLastDate = oLastDate.GetLastDateSaved();
                // Defaults to now so the trace line after the exchange always prints a value. The
                // direction decision only reads it when convertDate is true.
                DateTime lastDateSaved = DateTime.Now;
                DateTime lastDateTime = lastDateSaved;

                bool convertDate = false;
                // Despite its name, this becomes true when the server reports a save time other
                // than emptyDate, meaning the server already has a configuration.
                bool firstConnection = false;

                if (sLastDate != "")
                {
                    try
                    {
                        lastDateSaved = System.Convert.ToDateTime(sLastDate);
                        convertDate = true;
                    }
                    catch
                    {
                        convertDate = false;
                    }
                }

                appTrace.Write(TypeTrace.Info, "Check if server is responding");
                activeServer.ServerProtocol = sProtocol;
                activeServer.ServerName = sManagementServerUrl;
                // An unreachable server stops the run before any configuration or operations are
                // exchanged. The certificate callback is cleared before returning.
                if (!CheckServerName(activeServer))
                {
                    appTrace.Write(TypeTrace.Error, "Server is not responding, stop QUABEREL communication process");
                    bIsStarted = false;
                    if (activeServer.ServerProtocol == "https")
                    {
                        SSLStatusOff();
                    }
                    return;
                }
                appTrace.Write(TypeTrace.Info, "Server is responding");

                appTrace.Write(TypeTrace.Info, "Start last date comparison and find special operation");
                bool checkChanged;
                try
                {
                    // Current local time truncated to whole seconds. It is sent as the
                    // communication time and later stored locally as last date type 0.
                    DateTime myDateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                    // Credentials come from SeltaVo and pass through SeltaVo.Encrypt before being
                    // sent. Every request in this class builds Username and Password the same way.
                    ServerRequest.Username = SeltaVo.Encrypt(SeltaVo.sAgentLogin, SeltaVo.sClePrive);
                    ServerRequest.Password = SeltaVo.Encrypt(SeltaVo.sAgentPassword, SeltaVo.sClePrive);
                    ServerRequest.TimeZone = SeltaVo.GetTimeZone();
                    ServerRequest.agentID = sAgentId;
                    ServerRequest.pukCode = sAgentPuk;
                    ServerRequest.agentHostName = System.Environment.MachineName;
                    // Only the first address from GetIPaddresses is sent. An empty list sends an
                    // empty string.
                    List<string> strIPaddr = GetIPaddresses(System.Environment.MachineName);
                    ServerRequest.agentIPAddress = string.Empty;
                    if (strIPaddr.Count > 0)
                        ServerRequest.agentIPAddress = strIPaddr[0];

                    // The last part is padded to four digits, so revision 101 gives "x.y.z.0101"
                    // and revision 7 gives "x.y.z.0007".
                    ServerRequest.agentVersion = Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." +
                     Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + "." +
                     Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + "." +
                     Assembly.GetExecutingAssembly().GetName().Version.MinorRevision.ToString("0000");
                    appTrace.Write(Quaberel.DataCollectionIntelligence.Functions.TypeTrace.Info, "Agent version: " + ServerRequest.agentVersion);

                    ServerRequest.dateLastCommunication = myDateTime;
                    myComm.inputConfig = ServerRequest;
                    // From here on, ServerRequest holds the server's configuration.
                    // WriteFullConfiguration may later store it locally.
                    ServerRequest = myComm.GetConfiguration();
                    dateLastSave = ServerRequest.dateLastSave;
                    if (ServerRequest.dateLastSave != emptyDate)
                    {
                        firstConnection = true;
                    }

                    try
                    {
                        // A non-empty agentUrl that differs from the local server name, compared
                        // ignoring case, starts a move. The move is applied only if the new server
                        // answers and also recognises this agent ID and PUK code.
                        if (!string.IsNullOrEmpty(ServerRequest.agentUrl))
                        {
                            appTrace.Write(TypeTrace.Info, "URL from Server: " + ServerRequest.agentUrl);
                            if (ServerRequest.agentUrl.ToUpper() != sManagementServerUrl.ToUpper())
                            {
                                // URL changed
                                bool bURL = false;
                                appTrace.Write(TypeTrace.Info, "URL has been changed from [" + sManagementServerUrl + "] to [" + ServerRequest.agentUrl + "]");
                                try
                                {
                                    appTrace.Write(TypeTrace.Info, "Try to apply new URL");
                                    activeServer.ServerName = ServerRequest.agentUrl;
                                    // The same reachability check as before, now against the
                                    // proposed server name and with the current protocol.
                                    if (!CheckServerName(activeServer))
                                    {
                                        appTrace.Write(TypeTrace.Warning, "Server is not responding, URL changed is impossible");
                                    }
                                    else
                                    {
                                        appTrace.Write(TypeTrace.Info, "Server is responding, URL changed is possible");
                                        bURL = true;
                                    }
                                }
                                catch (Exception exc )
                                {
                                    appTrace.Write(TypeTrace.Exception, "Exception during URL changed: " + exc.ToString());
                                }

                                if (bURL)
                                {
                                    // URL checking can be done
                                    activeServer.ServerName = ServerRequest.agentUrl;
                                    // Runs only after the new server answered. A false result
                                    // keeps the agent on its current server.
                                    bURL = CheckExistingAgent(activeServer, sAgentId, sAgentPuk);
                                }

                                if (bURL)
                                {
                                    // URL can be changed
                                    appTrace.Write(TypeTrace.Info, "Agent has been found on new server, URL can be changed");
                                    if (sManagementServerUrl.EndsWith("/"))
                                    {
                                        sURL = activeServer.ServerProtocol + "://" + ServerRequest.agentUrl;
                                    }
                                    else
                                    {
                                        sURL = activeServer.ServerProtocol + "://" + ServerRequest.agentUrl + "/";
                                    }
                                    // From here, the operation exchange and any configuration push
                                    // in this run go to the new server. The new name is then
                                    // persisted locally so later runs use it.
                                    myComm.Url = sURL + "QuaberelAgentWS/ElmeFen.asmx";
                                    // The temporary table is prepared before the new name is
                                    // assigned and saved through SetServerName.
                                    agent.CreateTemporaryTableForUrl();
                                    agent.AgentServer = ServerRequest.agentUrl;
                                    agent.SetServerName();
                                    appTrace.Write(TypeTrace.Info, "Agent URL has be changed");
                                }
                                else
                                {
                                    appTrace.Write(TypeTrace.Warning, "Agent has not been found on new server, URL cannot be changed");
                                }
                            }
                        }
                        else
                        {
                            appTrace.Write(TypeTrace.Info, "URL moving is not activated");
                        }

                    }
                    catch (Exception exc)
                    {

                        // A failure while moving is logged and the run continues with whatever URL
                        // myComm holds at that point.
                        appTrace.Write(TypeTrace.Exception, "Error while detecting url changed: " + exc.ToString());

                    }

                    ServerOperationRequest.Username = SeltaVo.Encrypt(SeltaVo.sAgentLogin, SeltaVo.sClePrive);
                    ServerOperationRequest.Password = SeltaVo.Encrypt(SeltaVo.sAgentPassword, SeltaVo.sClePrive);
                    ServerOperationRequest.agentID = sAgentId;
                    ServerOperationRequest.pukCode = sAgentPuk;
                    // The request now shares the arrayOperation field's list, so the Clear that
                    // follows also empties the field. Operations are requested with an empty list.
                    ServerOperationRequest.arrayOperation = arrayOperation;
                    ServerOperationRequest.arrayOperation.Clear();
                    ServerOperationRequest.TimeZone = SeltaVo.GetTimeZone();
                    myComm.inputOperation = ServerOperationRequest;
                    ServerOperationResponse = myComm.GetOperations();
                    
                    // The reply's arrayOperation is assumed to be non-null here. A null list
                    // throws and skips to the outer exchange catch, bypassing the date steps.
                    appTrace.Write(TypeTrace.Info, string.Format("Number of operations: {0}", ServerOperationResponse.arrayOperation.Count.ToString()));
                    try
                    {
                        // Each operation is stored locally with requester "Server", its type, ID
                        // and five parameters. All of them are saved by one SaveOperartion call
                        // after the loop.
                        if (ServerOperationResponse.arrayOperation.Count > 0)
                        {
                            // HERE : Recuperation des informations de configuration
                            QUABERELConfOperation oQUABERELConfOperation = new QUABERELConfOperation(appTrace);
                            for (int i = 0; i < ServerOperationResponse.arrayOperation.Count; i++)
                            {
                                oQUABERELConfOperation.AddOperation(ServerOperationResponse.arrayOperation[i].TypeOperation, "Server", ServerOperationResponse.arrayOperation[i].IdOperation,
                                    ServerOperationResponse.arrayOperation[i].Parameter1, ServerOperationResponse.arrayOperation[i].Parameter2,
                                    ServerOperationResponse.arrayOperation[i].Parameter3, ServerOperationResponse.arrayOperation[i].Parameter4, ServerOperationResponse.arrayOperation[i].Parameter5);
                                appTrace.Write(TypeTrace.Info, string.Format("Operation {0}: Type {1}, Request {2}, Id {3}, Parameters {4} - {5} - {6} - {7} - {8}",
                                    i, ServerOperationResponse.arrayOperation[i].TypeOperation,
                                    "Server", ServerOperationResponse.arrayOperation[i].IdOperation,
                                     ServerOperationResponse.arrayOperation[i].Parameter1, ServerOperationResponse.arrayOperation[i].Parameter2,
                                    ServerOperationResponse.arrayOperation[i].Parameter3, ServerOperationResponse.arrayOperation[i].Parameter4, ServerOperationResponse.arrayOperation[i].Parameter5));
                            }
                            oQUABERELConfOperation.SaveOperartion();
                        }

                        // Pickup confirmation: the same operations go back to the server with
                        // NewStatut set to 1.
                        if (ServerOperationResponse.arrayOperation.Count > 0)
                        {
                            appTrace.Write(TypeTrace.Info, "Start sending pickup confirmation to the server");
                            ServerOperationRequest.Username = SeltaVo.Encrypt(SeltaVo.sAgentLogin, SeltaVo.sClePrive);
                            ServerOperationRequest.Password = SeltaVo.Encrypt(SeltaVo.sAgentPassword, SeltaVo.sClePrive);
                            ServerOperationRequest.agentID = sAgentId;
                            ServerOperationRequest.pukCode = sAgentPuk;
                            // Clear runs on the list the request still references, which is the
                            // arrayOperation field, before the request is pointed at the reply's
                            // list.
                            ServerOperationRequest.arrayOperation.Clear();
                            ServerOperationRequest.arrayOperation = ServerOperationResponse.arrayOperation;
                            ServerOperationRequest.TimeZone = SeltaVo.GetTimeZone();
                            for (int i = 0; i < ServerOperationRequest.arrayOperation.Count; i++)
                            {
                                // NewStatut is set on the reply's own operation objects, and those
                                // objects are what SetOperations sends back.
                                ServerOperationRequest.arrayOperation[i].NewStatut = 1;
                            }

                            if (ServerOperationRequest.arrayOperation.Count > 0)
                            {
                                myComm.inputOperation = ServerOperationRequest;
                                ServerOperationResponse = myComm.SetOperations();
                            }
                            appTrace.Write(TypeTrace.Info, "End sending pickup confirmation to the server");
                        }
                    }
                    catch (Exception eopr)
                    {
                        // Storage or confirmation errors are caught here. The local last date is
                        // still written and the sync direction is still decided.
                        appTrace.Write(TypeTrace.Exception, "Error while reading opertion: " + eopr.ToString());
                    }

                    // Re-reads the same reply as before the operation exchange. The values come
                    // from the configuration reply, not from the operation calls.
                    dateLastSave = ServerRequest.dateLastSave;
                    if (ServerRequest.dateLastSave != emptyDate)
                    {
                        firstConnection = true;
                    }

                    oLastDate = new QUABERELConfLastDate(appTrace);
                    // Stores the communication time as local last date type 0 before the
                    // comparison below. The comparison still uses lastDateSaved, which was read
                    // before this write.
                    oLastDate.SetLastDate(0, myDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
                }
                catch (Exception caught)
                {
                    // Any failure in the exchange lands here. firstConnection keeps whatever value
                    // it had reached, so a failure before the configuration reply leads to the
                    // push branch below.
                    appTrace.Write(TypeTrace.Exception, "Exception-Start: " + caught.ToString());
                }

                appTrace.Write(TypeTrace.Info, "Local Date: " + lastDateSaved.ToString() + " Network Date: " + dateLastSave.ToString());
                checkChanged = false;
                // Sync direction. If the server has a configuration and the local date parsed, the
                // later side wins. If the local date did not parse, the server wins. If the server
                // has none, the local configuration is pushed.
                if (firstConnection)
                {
                    if (convertDate)
                    {
                        // Local time later than the server's, for example local 10:05 against
                        // server 10:00, pushes the local configuration.
                        if (lastDateSaved.CompareTo(dateLastSave) > 0)
                        {
                            // Send all configuration
                            appTrace.Write(TypeTrace.Info, "Send configuration to the server");
                            SendFullConfiguration(myComm);
                        }

                        // Local time earlier than the server's pulls the server's configuration
                        // into local storage. Equal times do nothing in either direction.
                        if (lastDateSaved.CompareTo(dateLastSave) < 0)
                        {
                            appTrace.Write(TypeTrace.Info, "Receive configuration from the server");
                            // Write all configuration
                            WriteFullConfiguration(ServerRequest);
                            checkChanged = true;
                        }
                    }
                    else
                    {
                        // The server has a configuration but no usable local date exists, so the
                        // server's copy is written locally.
                        appTrace.Write(TypeTrace.Info, "Receive configuration from the server");
                        // Write all configuration
                        WriteFullConfiguration(ServerRequest);
                        checkChanged = true;
                    }
                }
                else
                {
                    // The server reported emptyDate, so it has no configuration yet and the full
                    // local configuration is sent.
                    appTrace.Write(TypeTrace.Info, "Send configuration to the server");
                    SendFullConfiguration(myComm);
                }

                appTrace.Write(TypeTrace.Info, "Local configuration is modified: " + checkChanged);

                // Clears the certificate callback at the end of a normal run. Exceptions caught by
                // the outer catch skip this step.
                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOff();
                }
            }
            catch (Exception exc)
            {
                // Reached for failures outside the inner exchange, such as loading local settings
                // or an exception thrown by SendFullConfiguration or WriteFullConfiguration.
                appTrace.Write(TypeTrace.Exception, "Unmanage error: " + exc.ToString());
            }

            // Reached on every path that does not return early, whether the run succeeded or
            // failed.
            bIsStarted = false;
        }


        /// <summary>
        /// Test if the server is available
        /// </summary>
        /// <param name="activeServer">Structure for checking the activity of the server</param>
        /// <returns></returns>
        public bool CheckServerName(ActiveServer activeServer)
        {
            bool communicationStatus = false;
            appTrace.Write(TypeTrace.Info, "Start CheckServerName");

            // An empty name returns false without any network call.
            if (activeServer.ServerName == "")
            {
                communicationStatus = false;
                appTrace.Write(TypeTrace.Error, "End CheckServerName: server name is empty");
            }
            else
            {
                try
                {
                    CommunicationHttp myCommunication = new CommunicationHttp();
                    AgentConnexion myConnexion = new AgentConnexion();
                    AgentConnexion outConnexion = new AgentConnexion();

                    myCommunication.ConnectionGroupName = "QUABERELAgent";

                    // Builds the standard endpoint from the protocol and name in activeServer.
                    // This lets the method probe a server other than the configured one, as Start
                    // does for a URL move.
                    myCommunication.Url = activeServer.ServerProtocol + "://" + activeServer.ServerName + "/QuaberelAgentWS/ElmeFen.asmx";
                    appTrace.Write(TypeTrace.Info, "CheckServerName on URL: " + myCommunication.Url);

                    // SSL handling is self-contained. The callback is switched on here, and the
                    // finally block below always clears it, even when the caller had switched it
                    // on before calling.
                    if (activeServer.ServerProtocol == "https")
                    {
                        SSLStatusOn();
                    }

                    // Same order as in Start: GetProxy first, then the HTTP 1.0 and user agent
                    // checks that read the fields it refreshes.
                    myCommunication.Proxy = GetProxy();
                    myCommunication.oQUABERELConfProxy = GetQUABERELConfProxy(appTrace);

                    if (bProxyHttp10)
                    {
                        appTrace.Write(TypeTrace.Info, "Use a communication only in HTTP 1.0");
                        System.Net.ServicePointManager.Expect100Continue = false;
                    }

                    if (myCommunication.Proxy != null)
                    {
                        if (bProxyUserAgent)
                        {
                            appTrace.Write(TypeTrace.Info, "Use QUABEREL Agent name as UserAgent");
                            myCommunication.UserAgent = "QUABEREL Agent Communicator";
                        }
                    }

                    appTrace.Write(TypeTrace.Info, myCommunication.Url);

                    myConnexion.Username = SeltaVo.Encrypt(SeltaVo.sAgentLogin, SeltaVo.sClePrive);
                    myConnexion.Password =  SeltaVo.Encrypt(SeltaVo.sAgentPassword, SeltaVo.sClePrive);
                    myConnexion.TimeZone = SeltaVo.GetTimeZone();
                    myCommunication.inputConnexion = myConnexion;       
                    // The result is the server's communicationStatus flag. A reply that is not
                    // positive gives false, exactly as a failed call does.
                    outConnexion = myCommunication.CheckServerName();
                    communicationStatus = outConnexion.communicationStatus;
                }
                catch (Exception exc)
                {
                    // Any exception, such as a DNS, TLS or HTTP failure, turns into false after
                    // being logged. Callers only ever see a boolean.
                    communicationStatus = false;
                    appTrace.Write(TypeTrace.Exception, "Connection error: " + exc.ToString());
                }
                finally
                {
                    if (activeServer.ServerProtocol == "https")
                    {
                        SSLStatusOff();
                    }
                }
                appTrace.Write(TypeTrace.Info, "End CheckServerName");
            }
            return communicationStatus;
        }


        /// <summary>
        /// Retun the version of the server. Can be empty if the function is not supported
        /// </summary>
        /// <param name="activeServer">Structure for checking the activity of the server</param>
        /// <returns></returns>
        public string GetServerVersion(ActiveServer activeServer)
        {
            // Empty unless the call succeeds and the server sets communicationStatus. Errors are
            // logged and return an empty string rather than an exception.
            string ServerVersion = string.Empty;
            bool communicationStatus = false;
            appTrace.Write(TypeTrace.Info, "Start GetServerVersion");

            if (activeServer.ServerName == "")
            {
                communicationStatus = false;
                appTrace.Write(TypeTrace.Error, "End GetServerVersion: server name is empty");
                // An empty server name returns at once. The finally block is not entered, so no
                // SSL switching happens.
                return string.Empty;
            }
            else
            {
                try
                {
                    CommunicationHttp myCommunication = new CommunicationHttp();

                    myCommunication.ConnectionGroupName = "QUABERELAgent";
                    QUABEREL.ElmeFen.ServerInformation myServer = new QUABEREL.ElmeFen.ServerInformation();
                    QUABEREL.ElmeFen.ServerInformation outServer = new QUABEREL.ElmeFen.ServerInformation();

                    myCommunication.Url = activeServer.ServerProtocol + "://" + activeServer.ServerName + "/QuaberelAgentWS/ElmeFen.asmx";
                    appTrace.Write(TypeTrace.Info, "GetServerVersion on URL: " + myCommunication.Url);

                    if (activeServer.ServerProtocol == "https")
                    {
                        SSLStatusOn();
                    }

                    myCommunication.Proxy = GetProxy();
                    myCommunication.oQUABERELConfProxy = GetQUABERELConfProxy(appTrace);

                    if (bProxyHttp10)
                    {
                        appTrace.Write(TypeTrace.Info, "Use a communication only in HTTP 1.0");
                        System.Net.ServicePointManager.Expect100Continue = false;
                    }


                    if (myCommunication.Proxy != null)
                    {
                        if (bProxyUserAgent)
                        {
                            appTrace.Write(TypeTrace.Info, "Use QUABEREL Agent name as UserAgent");
                            myCommunication.UserAgent = "QUABEREL Agent Communicator";
                        }
                    }

                    appTrace.Write(TypeTrace.Info, myCommunication.Url);

                    myServer.Username = SeltaVo.Encrypt(SeltaVo.sAgentLogin, SeltaVo.sClePrive);
                    myServer.Password = SeltaVo.Encrypt(SeltaVo.sAgentPassword, SeltaVo.sClePrive);
                    myServer.TimeZone = SeltaVo.GetTimeZone();
                    myCommunication.inputServer = myServer;
                    // The reply's ServerVersion is copied only when its communicationStatus is
                    // true. A negative reply gives an empty string even if the field holds a
                    // value.
                    outServer = myCommunication.GetServerVersion();
                    communicationStatus = outServer.communicationStatus;
                    if (communicationStatus)
                    {
                        ServerVersion = outServer.ServerVersion;
                    }
                }
                catch (Exception exc)
                {
                    communicationStatus = false;
                    appTrace.Write(TypeTrace.Exception, "Connection error: " + exc.ToString());
                }
                finally
                {
                    if (activeServer.ServerProtocol == "https")
                    {
                        SSLStatusOff();
                    }
                }
                appTrace.Write(TypeTrace.Info, "End GetServerVersion");
                return ServerVersion;
            }
        }

        /// <summary>
        /// Is a server already has been paired with this agent
        /// </summary>
        /// <param name="activeServer">Structure for checking the activity of the server</param>
        /// <param name="AgentId">Id of the agent</param>
        /// <param name="PukCode">PukeCode to be checked</param>
        /// <returns></returns>
        public bool CheckExistingAgent(ActiveServer activeServer, string AgentId, string PukCode)
        {
            // Returns the server's communicationStatusBool for the given agent ID and PUK code.
            // Any failure, including an empty server name, returns false.
            bool communicationStatus = false;
            appTrace.Write(TypeTrace.Info, "Start CheckExistingAgent");

            if (activeServer.ServerName == "")
            {
                communicationStatus = false;
                appTrace.Write(TypeTrace.Error, "End CheckExistingAgent: server name is empty");
                return communicationStatus;
            }
            else
            {
                try
                {
                    CommunicationHttp myCommunication = new CommunicationHttp();

                    myCommunication.ConnectionGroupName = "QUABERELAgent";
                    AgentPukCode myAgentPukCode = new QUABEREL.ElmeFen.AgentPukCode();
                    AgentPukCode outAgentPukCode = new QUABEREL.ElmeFen.AgentPukCode();

                    myCommunication.Url = activeServer.ServerProtocol + "://" + activeServer.ServerName + "/QuaberelAgentWS/ElmeFen.asmx";
                    appTrace.Write(TypeTrace.Info, "CheckExistingAgent on URL: " + myCommunication.Url);

                    if (activeServer.ServerProtocol == "https")
                    {
                        SSLStatusOn();
                    }

                    myCommunication.Proxy = GetProxy();
                    myCommunication.oQUABERELConfProxy = GetQUABERELConfProxy(appTrace);

                    if (bProxyHttp10)
                    {
                        appTrace.Write(TypeTrace.Info, "Use a communication only in HTTP 1.0");
                        System.Net.ServicePointManager.Expect100Continue = false;
                    }


                    if (myCommunication.Proxy != null)
                    {
                        if (bProxyUserAgent)
                        {
                            appTrace.Write(TypeTrace.Info, "Use QUABEREL Agent name as UserAgent");
                            myCommunication.UserAgent = "QUABEREL Agent Communicator";
                        }
                    }
                    
                    appTrace.Write(TypeTrace.Info, myCommunication.Url);

                    myAgentPukCode.Username = SeltaVo.Encrypt(SeltaVo.sAgentLogin, SeltaVo.sClePrive);
                    myAgentPukCode.Password = SeltaVo.Encrypt(SeltaVo.sAgentPassword, SeltaVo.sClePrive);
                    // Unlike CheckServerName, the request carries the agent ID and PUK code, and
                    // the result comes from communicationStatusBool rather than
                    // communicationStatus.
                    myAgentPukCode.AgentId = AgentId;
                    myAgentPukCode.PukCode = PukCode;
                    myAgentPukCode.TimeZone = SeltaVo.GetTimeZone();
                    myCommunication.inputPukCode = myAgentPukCode;
                    outAgentPukCode.communicationStatusBool = false;
                    // The reply object replaces the preset one, so its communicationStatusBool
                    // decides the result.
                    outAgentPukCode = myCommunication.CheckExistingAgent();

                    communicationStatus = outAgentPukCode.communicationStatusBool;
                }
                catch (Exception exc)
                {
                    communicationStatus = false;
                    appTrace.Write(TypeTrace.Exception, "Connection error: " + exc.ToString());
                }
                finally
                {
                    if (activeServer.ServerProtocol == "https")
                    {
                        SSLStatusOff();
                    }
                }
                appTrace.Write(TypeTrace.Info, "End CheckExistingAgent");
                return communicationStatus;
            }
        }

        /// <summary>
        /// Register this agent to a specific server
        /// </summary>
        /// <param name="activeServer">Structure for checking the activity of the server</param>
        /// <param name="sPukCode">PukCode to register</param>
        public void RegisterAgent(ActiveServer activeServer, string sPukCode)
        {
            // Registration state is cleared first. A failed registration leaves isRegistered false
            // and agentID and customerName empty, while pukCode keeps the code that was attempted.
            isRegistered = false;
            agentID = string.Empty;
            customerName = string.Empty;
            pukCode = sPukCode;

            appTrace.Write(TypeTrace.Info, "Start RegisterServer");
            // Only the empty string is rejected before the call. The message comes from the
            // resource EmptyPukCode.
            if (pukCode == "")
            {
                throw (new Exception(Properties.Resources.EmptyPukCode));
            }

            AgentPukCode myAgentPukCode = new QUABEREL.ElmeFen.AgentPukCode();
            AgentPukCode outAgentPukCode = new QUABEREL.ElmeFen.AgentPukCode();
            outAgentPukCode.communicationStatusBool = false;
            // Reset so that a success leaves an empty code and every failure path sets its own
            // code.
            remoteMessageError = string.Empty;

            try
            {
                CommunicationHttp myCommunication = new CommunicationHttp();

                myCommunication.ConnectionGroupName = "QUABERELAgent";

                myCommunication.Url = activeServer.ServerProtocol + "://" + activeServer.ServerName + "/QuaberelAgentWS/ElmeFen.asmx";
                appTrace.Write(TypeTrace.Info, "RegisterServer on URL: " + myCommunication.Url);

                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOn();
                }

                myCommunication.Proxy = GetProxy();
                myCommunication.oQUABERELConfProxy = GetQUABERELConfProxy(appTrace);

                if (bProxyHttp10)
                {
                    appTrace.Write(TypeTrace.Info, "Use a communication only in HTTP 1.0");
                    System.Net.ServicePointManager.Expect100Continue = false;
                }

                if (myCommunication.Proxy != null)
                {
                    if (bProxyUserAgent)
                    {
                        appTrace.Write(TypeTrace.Info, "Use QUABEREL Agent name as UserAgent");
                        myCommunication.UserAgent = "QUABEREL Agent Communicator";
                    }
                }

                appTrace.Write(TypeTrace.Info, myCommunication.Url);

                myAgentPukCode.Username = SeltaVo.Encrypt(SeltaVo.sAgentLogin, SeltaVo.sClePrive);
                myAgentPukCode.Password = SeltaVo.Encrypt(SeltaVo.sAgentPassword, SeltaVo.sClePrive);
                myAgentPukCode.PukCode = sPukCode;
                // The machine name and first IPv4 address are sent so the server can record where
                // the agent runs.
                myAgentPukCode.AgentHostName = System.Environment.MachineName;
                myAgentPukCode.TimeZone = SeltaVo.GetTimeZone();
                List<string> strIPaddr = GetIPaddresses(System.Environment.MachineName);
                myAgentPukCode.AgentIPAddress = string.Empty;
                if (strIPaddr.Count > 0)
                    myAgentPukCode.AgentIPAddress = strIPaddr[0];

                // Unpadded last part, as in the startup trace, so revision 7 sends "x.y.z.7". The
                // configuration requests instead send "x.y.z.0007".
                myAgentPukCode.AgentVersion = Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." +
                 Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + "." +
                 Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + "." +
                 Assembly.GetExecutingAssembly().GetName().Version.MinorRevision.ToString();

                myCommunication.inputPukCode = myAgentPukCode;
                outAgentPukCode = myCommunication.RegisterAgent();
            }
            catch (Exception exc)
            {
                // Transport failures set ConnectError and throw a new exception whose message is
                // the ConnectError resource text followed by the full original exception text.
                remoteMessageError = "ConnectError";
                appTrace.Write(TypeTrace.Exception, "Connection error: " + exc.ToString());
                throw (new Exception(Properties.Resources.ConnectError + exc.ToString()));
            }
            finally
            {
                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOff();
                }
            }

            // Success copies the registered flag, agent ID and customer name from the reply. These
            // are the only values RegisterAgent writes besides pukCode.
            if (outAgentPukCode.communicationStatusBool)
            {
                isRegistered = outAgentPukCode.communicationStatusBool;
                agentID = outAgentPukCode.AgentId;
                customerName = outAgentPukCode.CustomerName;
                remoteMessageError = "";
            }
            else
            {
                // Known refusals map to their own codes and resource messages. InvalidAgent
                // becomes InvalidPukCode, and Registered becomes AlreadyRegistered.
                if (outAgentPukCode.communicationStatusString == "InvalidAgent")
                {
                    remoteMessageError = "InvalidPukCode";
                    throw (new Exception(Properties.Resources.InvalidAgent));
                }
                if (outAgentPukCode.communicationStatusString == "Registered")
                {
                    remoteMessageError = "AlreadyRegistered";
                    throw (new Exception(Properties.Resources.RegisteredAgent));
                }
                // Any other status keeps ConnectError as the code and uses the server's status
                // string as the exception message.
                remoteMessageError = "ConnectError";
                    throw (new Exception(outAgentPukCode.communicationStatusString));
            }
        }

        public void GetEula(ActiveServer activeServer, bool OnlyDate)
        {
            // Fetches the EULA content, logo and modification time. OnlyDate is passed to the
            // server as given, and whatever the reply then holds is copied into the properties.
            appTrace.Write(TypeTrace.Info, "Start GetEula");
            AgentEula myAgentEula = new QUABEREL.ElmeFen.AgentEula();
            AgentEula outAgentEula = new QUABEREL.ElmeFen.AgentEula();
            outAgentEula.communicationStatusBool = false;
            EULAContent = null;
            AgentLogo = null;
            // Reset to the same value as emptyDate, so a failed call leaves the sentinel rather
            // than a previous time.
            ModifiedOn = new DateTime(1900, 1, 1, 0, 0, 0);

            try
            {
                CommunicationHttp myCommunication = new CommunicationHttp();

                myCommunication.ConnectionGroupName = "QUABERELAgent";

                myCommunication.Url = activeServer.ServerProtocol + "://" + activeServer.ServerName + "/QuaberelAgentWS/ElmeFen.asmx";
                appTrace.Write(TypeTrace.Info, "GetEula on URL: " + myCommunication.Url);

                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOn();
                }

                myCommunication.Proxy = GetProxy();
                myCommunication.oQUABERELConfProxy = GetQUABERELConfProxy(appTrace);

                if (bProxyHttp10)
                {
                    appTrace.Write(TypeTrace.Info, "Use a communication only in HTTP 1.0");
                    System.Net.ServicePointManager.Expect100Continue = false;
                }

                if (myCommunication.Proxy != null)
                {
                    if (bProxyUserAgent)
                    {
                        appTrace.Write(TypeTrace.Info, "Use QUABEREL Agent name as UserAgent");
                        myCommunication.UserAgent = "QUABEREL Agent Communicator";
                    }
                }

                appTrace.Write(TypeTrace.Info, myCommunication.Url);

                myAgentEula.Username = SeltaVo.Encrypt(SeltaVo.sAgentLogin, SeltaVo.sClePrive);
                myAgentEula.Password = SeltaVo.Encrypt(SeltaVo.sAgentPassword, SeltaVo.sClePrive);
                myAgentEula.OnlyDate = OnlyDate;
                myAgentEula.TimeZone = SeltaVo.GetTimeZone();
                myCommunication.inputEula = myAgentEula;
                outAgentEula = myCommunication.GetEula();

                // All three properties are copied without checking communicationStatusBool, so a
                // negative reply can leave them null or at their reply defaults.
                EULAContent = outAgentEula.EULAContent;
                AgentLogo = outAgentEula.AgentLogo;
                ModifiedOn = outAgentEula.ModifiedOn;
            }
            catch (Exception exc)
            {
                // Unlike GetLogo, failures are rethrown as exceptions carrying the ConnectError
                // text and the original exception text.
                appTrace.Write(TypeTrace.Error, "Connection error: " + exc.ToString());
                throw (new Exception(Properties.Resources.ConnectError + exc.ToString()));
            }
            finally
            {
                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOff();
                }
            }
        }

        public void GetLogo(ActiveServer activeServer, string AgentId, string PukCode)
        {
            // Fetches only the logo for the given agent ID and PUK code. Every failure is
            // swallowed and leaves AgentLogo null, so callers must treat null as "no logo".
            appTrace.Write(TypeTrace.Info, "Start GetLogo");
            AgentEula myAgentEula = new QUABEREL.ElmeFen.AgentEula();
            AgentEula outAgentEula = new QUABEREL.ElmeFen.AgentEula();
            outAgentEula.communicationStatusBool = false;
            EULAContent = null;
            AgentLogo = null;
            // EULAContent and ModifiedOn are cleared too, although this method fills only
            // AgentLogo afterwards.
            ModifiedOn = new DateTime(1900, 1, 1, 0, 0, 0);
            try
            {
                CommunicationHttp myCommunication = new CommunicationHttp();

                myCommunication.ConnectionGroupName = "QUABERELAgent";
               
                myCommunication.Url = activeServer.ServerProtocol + "://" + activeServer.ServerName + "/QuaberelAgentWS/ElmeFen.asmx";
                appTrace.Write(TypeTrace.Info, "GetLogo on URL: " + myCommunication.Url);

                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOn();
                }

                myCommunication.Proxy = GetProxy();
                myCommunication.oQUABERELConfProxy = GetQUABERELConfProxy(appTrace);

                if (bProxyHttp10)
                {
                    appTrace.Write(TypeTrace.Info, "Use a communication only in HTTP 1.0");
                    System.Net.ServicePointManager.Expect100Continue = false;
                }

                if (myCommunication.Proxy != null)
                {
                    if (bProxyUserAgent)
                    {
                        appTrace.Write(TypeTrace.Info, "Use QUABEREL Agent name as UserAgent");
                        myCommunication.UserAgent = "QUABEREL Agent Communicator";
                    }
                }

                appTrace.Write(TypeTrace.Info, myCommunication.Url);

                myAgentEula.Username = SeltaVo.Encrypt(SeltaVo.sAgentLogin, SeltaVo.sClePrive);
                myAgentEula.Password = SeltaVo.Encrypt(SeltaVo.sAgentPassword, SeltaVo.sClePrive);
                myAgentEula.AgentId = AgentId;
                myAgentEula.PukCode = PukCode;
                // Sends the OnlyDate property as currently set on this object.
                myAgentEula.OnlyDate = OnlyDate;
                myAgentEula.TimeZone = SeltaVo.GetTimeZone();
                myCommunication.inputEula = myAgentEula;
                outAgentEula = myCommunication.GetLogo();

                AgentLogo = outAgentEula.AgentLogo;
            }
            catch (Exception exc)
            {
                // The exception text is kept only in a local variable and not traced, so logo
                // failures leave no trace entry.
                string s = exc.ToString();
                AgentLogo = null;
            }
            finally
            {
                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOff();
                }
            }
        }

        public void GetOperations(ActiveServer activeServer, string AgentId, string PukCode)
        {
            // Same fetch, store and confirm sequence as in Start, but for an explicit server and
            // identity. Its list checks tolerate null, and it never throws.
            appTrace.Write(TypeTrace.Info, "Start GetOperations");
            AgentOperation ServerOperationRequest = new QUABEREL.ElmeFen.AgentOperation();
            AgentOperation ServerOperationResponse = new QUABEREL.ElmeFen.AgentOperation();
            ServerOperationRequest.communicationStatusBool = false;
            try
            {
                CommunicationHttp myCommunication = new CommunicationHttp();

                myCommunication.ConnectionGroupName = "QUABERELAgent";
                
                myCommunication.Url = activeServer.ServerProtocol + "://" + activeServer.ServerName + "/QuaberelAgentWS/ElmeFen.asmx";
                appTrace.Write(TypeTrace.Info, "GetOperations on URL: " + myCommunication.Url);

                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOn();
                }

                myCommunication.Proxy = GetProxy();
                myCommunication.oQUABERELConfProxy = GetQUABERELConfProxy(appTrace);

                if (bProxyHttp10)
                {
                    appTrace.Write(TypeTrace.Info, "Use a communication only in HTTP 1.0");
                    System.Net.ServicePointManager.Expect100Continue = false;
                }

                if (myCommunication.Proxy != null)
                {
                    if (bProxyUserAgent)
                    {
                        appTrace.Write(TypeTrace.Info, "Use QUABEREL Agent name as UserAgent");
                        myCommunication.UserAgent = "QUABEREL Agent Communicator";
                    }
                }

                appTrace.Write(TypeTrace.Info, myCommunication.Url);

                ServerOperationRequest.Username = SeltaVo.Encrypt(SeltaVo.sAgentLogin, SeltaVo.sClePrive);
                ServerOperationRequest.Password = SeltaVo.Encrypt(SeltaVo.sAgentPassword, SeltaVo.sClePrive);
                ServerOperationRequest.agentID = AgentId;
                ServerOperationRequest.pukCode = PukCode;
                // ?. skips the clear when the request type leaves arrayOperation null. A request
                // with a null list is sent as is.
                ServerOperationRequest.arrayOperation?.Clear();
                ServerOperationRequest.TimeZone = SeltaVo.GetTimeZone();
                myCommunication.inputOperation = ServerOperationRequest;
                ServerOperationResponse = myCommunication.GetOperations();
                // With a null list, the count expression yields null, which string.Format prints
                // as empty text.
                appTrace.Write(TypeTrace.Info, string.Format("Number of operations: {0}", ServerOperationResponse.arrayOperation?.Count.ToString()));

                try
                {
                    // ?.Count > 0 evaluates to false for a null list, so nothing is stored or
                    // confirmed in that case.
                    if (ServerOperationResponse.arrayOperation?.Count > 0)
                    {
                        // HERE : Recuperation des informations de configuration
                        QUABERELConfOperation oQUABERELConfOperation = new QUABERELConfOperation(appTrace);
                        for (int i = 0; i < ServerOperationResponse.arrayOperation.Count; i++)
                        {
                            oQUABERELConfOperation.AddOperation(ServerOperationResponse.arrayOperation[i].TypeOperation, "Server", ServerOperationResponse.arrayOperation[i].IdOperation,
                                 ServerOperationResponse.arrayOperation[i].Parameter1, ServerOperationResponse.arrayOperation[i].Parameter2,
                                ServerOperationResponse.arrayOperation[i].Parameter3, ServerOperationResponse.arrayOperation[i].Parameter4, ServerOperationResponse.arrayOperation[i].Parameter5);
                            appTrace.Write(TypeTrace.Info, string.Format("Operation {0}: Type {1}, Request {2}, Id {3}, Parameters {4} - {5} - {6} - {7} - {8}",
                                i, ServerOperationResponse.arrayOperation[i].TypeOperation,
                                "Server", ServerOperationResponse.arrayOperation[i].IdOperation,
                                 ServerOperationResponse.arrayOperation[i].Parameter1, ServerOperationResponse.arrayOperation[i].Parameter2,
                                ServerOperationResponse.arrayOperation[i].Parameter3, ServerOperationResponse.arrayOperation[i].Parameter4, ServerOperationResponse.arrayOperation[i].Parameter5));
                        }
                        oQUABERELConfOperation.SaveOperartion();
                    }

                    if (ServerOperationResponse.arrayOperation?.Count > 0)
                    {
                        appTrace.Write(TypeTrace.Info, "Start sending pickup confirmation to the server");
                        ServerOperationRequest.Username = SeltaVo.Encrypt(SeltaVo.sAgentLogin, SeltaVo.sClePrive);
                        ServerOperationRequest.Password = SeltaVo.Encrypt(SeltaVo.sAgentPassword, SeltaVo.sClePrive);
                        ServerOperationRequest.agentID = AgentId;
                        ServerOperationRequest.pukCode = PukCode;
                        // If the request's own list is null, this Clear throws. The inner catch
                        // below then logs it and no confirmation is sent.
                        ServerOperationRequest.arrayOperation.Clear();
                        ServerOperationRequest.arrayOperation = ServerOperationResponse.arrayOperation;
                        ServerOperationRequest.TimeZone = SeltaVo.GetTimeZone();
                        for (int i = 0; i < ServerOperationRequest.arrayOperation.Count; i++)
                        {
                            ServerOperationRequest.arrayOperation[i].NewStatut = 1;
                        }

                        if (ServerOperationRequest.arrayOperation.Count > 0)
                        {
                            myCommunication.inputOperation = ServerOperationRequest;
                            // The confirmation reuses the same client, so it goes to the same URL
                            // with the same proxy and SSL state.
                            ServerOperationResponse = myCommunication.SetOperations();
                        }
                        appTrace.Write(TypeTrace.Info, "End sending pickup confirmation to the server");
                    }
                }
                catch (Exception eopr)
                {
                    // Covers local storage and confirmation errors. Transport errors from the
                    // first GetOperations call are handled by the outer catch.
                    appTrace.Write(TypeTrace.Exception, "Error while reading operation: " + eopr.ToString());
                }

            }
            catch (Exception exc)
            {
                // Transport failures are swallowed without a trace entry. The method returns
                // normally.
                string s = exc.ToString();
                AgentLogo = null;
            }
            finally
            {
                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOff();
                }
            }
        }

        #endregion

        #region QUABEREL communication internal function not defined in WSDL

        /// <summary>
        /// Get agent configuration
        /// </summary>
        /// <param name="activeServer">Structure for checking the activity of the server</param>
        /// <param name="sAgentId">Id of the agent</param>
        /// <param name="sPukCode">Puk code</param>
        public void GetConfiguration(ActiveServer activeServer, string sAgentId, string sPukCode)
        {
            appTrace.Write(TypeTrace.Info, "Start GetConfiguration");
            // An empty agent ID throws before any network activity, with the EmptyAgentID resource
            // message.
            if (sAgentId == "")
            {
                throw (new Exception(Properties.Resources.EmptyAgentID));
            }


            AgentConfiguration myAgentConfigurationRequest = new QUABEREL.ElmeFen.AgentConfiguration();
            AgentConfiguration myAgentConfigurationResponse = new QUABEREL.ElmeFen.AgentConfiguration();
            myAgentConfigurationResponse.communicationStatusBool = false;

            try
            {
                CommunicationHttp myCommunication = new CommunicationHttp();

                myCommunication.ConnectionGroupName = "QUABERELAgent";

                myCommunication.Url = activeServer.ServerProtocol + "://" + activeServer.ServerName + "/QuaberelAgentWS/ElmeFen.asmx";
                appTrace.Write(TypeTrace.Info, "GetConfiguration on URL: " + myCommunication.Url);

                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOn();
                }

                myCommunication.Proxy = GetProxy();
                myCommunication.oQUABERELConfProxy = GetQUABERELConfProxy(appTrace);

                if (bProxyHttp10)
                {
                    appTrace.Write(TypeTrace.Info, "Use a communication only in HTTP 1.0");
                    System.Net.ServicePointManager.Expect100Continue = false;
                }

                if (myCommunication.Proxy != null)
                {
                    if (bProxyUserAgent)
                    {
                        appTrace.Write(TypeTrace.Info, "Use QUABEREL Agent name as UserAgent");
                        myCommunication.UserAgent = "QUABEREL Agent Communicator";
                    }
                }

                appTrace.Write(TypeTrace.Info, myCommunication.Url);
                myAgentConfigurationRequest.Username = SeltaVo.Encrypt(SeltaVo.sAgentLogin, SeltaVo.sClePrive);
                myAgentConfigurationRequest.Password = SeltaVo.Encrypt(SeltaVo.sAgentPassword, SeltaVo.sClePrive);
                myAgentConfigurationRequest.agentID = sAgentId;
                myAgentConfigurationRequest.pukCode = sPukCode;
                myAgentConfigurationRequest.TimeZone = SeltaVo.GetTimeZone();
                // The arrayCard field is sent by reference, so whatever it holds at call time goes
                // to the server.
                myAgentConfigurationRequest.arrayCard = arrayCard;
                // Sends emptyDate as the communication time. Start sends the current time in the
                // same field.
                myAgentConfigurationRequest.dateLastCommunication = emptyDate;
                myCommunication.inputConfig = myAgentConfigurationRequest;
                myAgentConfigurationResponse = myCommunication.GetConfiguration();
            }
            catch (Exception exc)
            {
                appTrace.Write(TypeTrace.Exception, "Connection error: " + exc.ToString());
                // Transport failures become an exception with the ConnectError resource text
                // followed by the original exception text.
                throw (new Exception(Properties.Resources.ConnectError + exc.ToString()));
            }
            finally
            {
                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOff();
                }
            }

            // Only a positive communicationStatusBool updates the properties. On a negative reply
            // nothing is changed before the exception is thrown.
            if (myAgentConfigurationResponse.communicationStatusBool)
            {
                customerName = myAgentConfigurationResponse.agentName;
                agentID = myAgentConfigurationResponse.agentID;
                pukCode = myAgentConfigurationResponse.pukCode;
                isRegistered = myAgentConfigurationResponse.communicationStatusBool;
                dateLastSave = myAgentConfigurationResponse.dateLastSave;

                communication = myAgentConfigurationResponse.communication;
                scanMethod = myAgentConfigurationResponse.scanMethod;
                scanCommunity = myAgentConfigurationResponse.scanCommunity;
                scanTimeout = myAgentConfigurationResponse.scanTimeout;
                scanRetries = myAgentConfigurationResponse.scanRetries;
                connectionNumber = myAgentConfigurationResponse.connectionNumber;
                // Fixed at 250 regardless of the reply, matching every other place that sets this
                // value.
                connectionTimeout = 250;
                cardName = myAgentConfigurationResponse.cardName;
                communicationValue = myAgentConfigurationResponse.communicationValue;

                discoveryActivated = myAgentConfigurationResponse.discoveryActivated;
                discoveryInterval = myAgentConfigurationResponse.discoveryInterval;
                discoveryValue = myAgentConfigurationResponse.discoveryValue;
                discoveryStartTime = myAgentConfigurationResponse.discoveryStartTime;
                discoveryWeek = myAgentConfigurationResponse.discoveryWeek;

                metersActivated = myAgentConfigurationResponse.metersActivated;
                metersInterval = myAgentConfigurationResponse.metersInterval;
                metersValue = myAgentConfigurationResponse.metersValue;
                metersStartTime = myAgentConfigurationResponse.metersStartTime;
                metersWeek = myAgentConfigurationResponse.metersWeek;

                supplyActivated = myAgentConfigurationResponse.supplyActivated;
                supplyInterval = myAgentConfigurationResponse.supplyInterval;
                supplyValue = myAgentConfigurationResponse.supplyValue;
                supplyStartTime = myAgentConfigurationResponse.supplyStartTime;
                supplyWeek = myAgentConfigurationResponse.supplyWeek;

                partsActivated = myAgentConfigurationResponse.partsActivated;
                partsInterval = myAgentConfigurationResponse.partsInterval;
                partsValue = myAgentConfigurationResponse.partsValue;
                partsStartTime = myAgentConfigurationResponse.partsStartTime;
                partsWeek = myAgentConfigurationResponse.partsWeek;

                alertActivated = myAgentConfigurationResponse.alertActivated;
                alertInterval = myAgentConfigurationResponse.alertInterval;
                alertValue = myAgentConfigurationResponse.alertValue;
                alertStartTime = myAgentConfigurationResponse.alertStartTime;
                alertWeek = myAgentConfigurationResponse.alertWeek;

                updateActivated = myAgentConfigurationResponse.updateActivated;
                updateInterval = myAgentConfigurationResponse.updateInterval;
                updateValue = myAgentConfigurationResponse.updateValue;
                updateStartTime = myAgentConfigurationResponse.updateStartTime;
                updateWeek = myAgentConfigurationResponse.updateWeek;


                // The field now refers to the reply's own list, not a copy, so later changes
                // through either reference affect both.
                arrayCollection = myAgentConfigurationResponse.arrayCollection;


            }
            else
            {
                // Known status strings map to resource messages: InvalidAgent, NotRegistered,
                // NoLink and Empty. Any other string becomes the exception message as is.
                if (myAgentConfigurationResponse.communicationStatusString == "InvalidAgent")
                    throw (new Exception(Properties.Resources.InvalidAgentID));
                if (myAgentConfigurationResponse.communicationStatusString == "NotRegistered")
                    throw (new Exception(Properties.Resources.NotRegisteredAgent));
                if (myAgentConfigurationResponse.communicationStatusString == "NoLink")
                    throw (new Exception(Properties.Resources.NotLinked));
                if (myAgentConfigurationResponse.communicationStatusString == "Empty")
                    throw (new Exception(Properties.Resources.PukIdEmpty));
                throw (new Exception(myAgentConfigurationResponse.communicationStatusString));
            }
        }

        /// <summary>
        /// Set all agent configuration
        /// </summary>
        /// <param name="activeServer">Structure for checking the activity of the server</param>
        /// <param name="sAgentId">Id of the agent</param>
        /// <param name="sPukCode">Puk code</param>
        public void SetConfiguration(ActiveServer activeServer, string sAgentId, string sPukCode)
        {
            appTrace.Write(TypeTrace.Info, "Start SetConfiguration");
            // An empty agent ID throws before the collection snapshot or any network call.
            if (sAgentId == "")
            {
                throw (new Exception(Properties.Resources.EmptyAgentID));
            }

            AgentConfiguration myAgentConfigurationRequest = new QUABEREL.ElmeFen.AgentConfiguration();
            AgentConfiguration myAgentConfigurationResponse = new QUABEREL.ElmeFen.AgentConfiguration();

            // Snapshot taken before any network call. The request's list is sent in batches and
            // cleared, and the arrayCollection field is replaced by the reply's list at the end,
            // so this copy is the only full set.
            List<IPCollection> lstCollection = new List<IPCollection>();
            foreach (IPCollection IPColl in arrayCollection)
            {
                lstCollection.Add(IPColl);
            }

            myAgentConfigurationResponse.communicationStatusBool = false;

            try
            {
                CommunicationHttp myCommunication = new CommunicationHttp();

                myCommunication.ConnectionGroupName = "QUABERELAgent";

                myCommunication.Url = activeServer.ServerProtocol + "://" + activeServer.ServerName + "/QuaberelAgentWS/ElmeFen.asmx";
                appTrace.Write(TypeTrace.Info, "SetConfiguration on URL: " + myCommunication.Url);

                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOn();
                }

                myCommunication.Proxy = GetProxy();
                myCommunication.oQUABERELConfProxy = GetQUABERELConfProxy(appTrace);

                if (bProxyHttp10)
                {
                    appTrace.Write(TypeTrace.Info, "Use a communication only in HTTP 1.0");
                    System.Net.ServicePointManager.Expect100Continue = false;
                }

                if (myCommunication.Proxy != null)
                {
                    if (bProxyUserAgent)
                    {
                        appTrace.Write(TypeTrace.Info, "Use QUABEREL Agent name as UserAgent");
                        myCommunication.UserAgent = "QUABEREL Agent Communicator";
                    }
                }

                appTrace.Write(TypeTrace.Info, myCommunication.Url);
                myAgentConfigurationRequest.Username = SeltaVo.Encrypt(SeltaVo.sAgentLogin, SeltaVo.sClePrive);
                myAgentConfigurationRequest.Password = SeltaVo.Encrypt(SeltaVo.sAgentPassword, SeltaVo.sClePrive);
                myAgentConfigurationRequest.TimeZone = SeltaVo.GetTimeZone();
                myAgentConfigurationRequest.agentID = sAgentId;
                myAgentConfigurationRequest.pukCode = sPukCode;


                // Sends the agent's current dateLastSave. The reply's value replaces it on
                // success.
                myAgentConfigurationRequest.dateLastSave = dateLastSave;

                myAgentConfigurationRequest.communication = communication;
                myAgentConfigurationRequest.scanMethod = scanMethod;
                myAgentConfigurationRequest.scanCommunity = scanCommunity;
                myAgentConfigurationRequest.scanTimeout = scanTimeout;
                myAgentConfigurationRequest.scanRetries = scanRetries;
                myAgentConfigurationRequest.connectionNumber = connectionNumber;
                myAgentConfigurationRequest.connectionTimeout = 250;
                myAgentConfigurationRequest.cardName = cardName;

                // The configuration goes up with an empty collection list. Collections follow
                // separately through SetCollections batches on the same client.
                myAgentConfigurationRequest.arrayCollection = new List<IPCollection>();
                myAgentConfigurationRequest.arrayCard = arrayCard;
                myAgentConfigurationRequest.communicationValue = communicationValue;

                myAgentConfigurationRequest.discoveryActivated = discoveryActivated;
                myAgentConfigurationRequest.discoveryInterval = discoveryInterval;
                myAgentConfigurationRequest.discoveryValue = discoveryValue;
                myAgentConfigurationRequest.discoveryStartTime = discoveryStartTime;
                myAgentConfigurationRequest.discoveryWeek = discoveryWeek;

                myAgentConfigurationRequest.metersActivated = metersActivated;
                myAgentConfigurationRequest.metersInterval = metersInterval;
                myAgentConfigurationRequest.metersValue = metersValue;
                myAgentConfigurationRequest.metersStartTime = metersStartTime;
                myAgentConfigurationRequest.metersWeek = metersWeek;

                myAgentConfigurationRequest.supplyActivated = supplyActivated;
                myAgentConfigurationRequest.supplyInterval = supplyInterval;
                myAgentConfigurationRequest.supplyValue = supplyValue;
                myAgentConfigurationRequest.supplyStartTime = supplyStartTime;
                myAgentConfigurationRequest.supplyWeek = supplyWeek;

                myAgentConfigurationRequest.partsActivated = partsActivated;
                myAgentConfigurationRequest.partsInterval = partsInterval;
                myAgentConfigurationRequest.partsValue = partsValue;
                myAgentConfigurationRequest.partsStartTime = partsStartTime;
                myAgentConfigurationRequest.partsWeek = partsWeek;

                myAgentConfigurationRequest.alertActivated = alertActivated;
                myAgentConfigurationRequest.alertInterval = alertInterval;
                myAgentConfigurationRequest.alertValue = alertValue;
                myAgentConfigurationRequest.alertStartTime = alertStartTime;
                myAgentConfigurationRequest.alertWeek = alertWeek;

                myAgentConfigurationRequest.updateActivated = updateActivated;
                myAgentConfigurationRequest.updateInterval = updateInterval;
                myAgentConfigurationRequest.updateValue = updateValue;
                myAgentConfigurationRequest.updateStartTime = updateStartTime;
                myAgentConfigurationRequest.updateWeek = updateWeek;
                myAgentConfigurationRequest.agentVersion = Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." +
                    Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + "." +
                    Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + "." +
                    Assembly.GetExecutingAssembly().GetName().Version.MinorRevision.ToString("0000");

                myAgentConfigurationRequest.agentVersion = "2.0.22.0101";

                myAgentConfigurationRequest.arrayCollection.Clear();
                myCommunication.inputConfig = myAgentConfigurationRequest;
                // The configuration call comes before the collection batches, and only its reply
                // updates the properties below. SetCollections replies are not read.
                myAgentConfigurationResponse = myCommunication.SetConfiguration();

                // Batches of 150: 320 collections go out as 150, 150 and a final 20. With exactly
                // 150, the loop sends one batch, and the check after the loop finds an empty list
                // and sends nothing.
                foreach (IPCollection IPColl in lstCollection)
                {
                    myAgentConfigurationRequest.arrayCollection.Add(IPColl);
                    if (myAgentConfigurationRequest.arrayCollection.Count == 150)
                    {
                        myCommunication.inputConfig = myAgentConfigurationRequest;
                        // The lambda reads myCommunication.inputConfig on every attempt, so a
                        // retry after a 429 resends the same batch. The list is cleared only after
                        // Execute returns.
                        oRetryPipelineForSetCollections.Execute(() => myCommunication.SetCollections());
                        myAgentConfigurationRequest.arrayCollection.Clear();
                    }
                }
                // Sends the remainder, between 1 and 149 items. It is skipped when the count
                // divided evenly into batches or there were no collections.
                if (myAgentConfigurationRequest.arrayCollection.Count > 0)
                {
                    myCommunication.inputConfig = myAgentConfigurationRequest;
                    oRetryPipelineForSetCollections.Execute(() => myCommunication.SetCollections());
                }

                // Refills the reply's list from the snapshot, so the field assigned from it below
                // holds every local collection rather than what the server echoed. A null list in
                // the reply throws here and surfaces as a ConnectError exception.
                myAgentConfigurationResponse.arrayCollection.Clear();
                foreach (IPCollection IPColl in lstCollection)
                {
                    myAgentConfigurationResponse.arrayCollection.Add(IPColl);
                }

            }
            catch (System.ServiceModel.ProtocolException ex)
            {
                // A ProtocolException reaching here with 429 means the five retries ran out. It
                // becomes ServerUnreachableException, which callers can catch apart from the
                // generic exceptions. This path writes no trace entry.
                if (ex.Message.Contains("429"))              
                    throw (new Exceptions.ServerUnreachableException("HTTP 429 : Too Many Requests"));
                else
                    throw (new Exception(Properties.Resources.ConnectError + ex.ToString()));
            }
            catch (Exception exc)
            {
                // All other failures are traced and rethrown with the ConnectError resource text.
                appTrace.Write(TypeTrace.Exception, "Connection error: " + exc.ToString());
                throw (new Exception(Properties.Resources.ConnectError + exc.ToString()));
            }
            finally
            {
                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOff();
                }
            }

            // On success, everything in the reply is copied back, including identity and all
            // scheduler groups, even though the request also sent them.
            if (myAgentConfigurationResponse.communicationStatusBool)
            {
                agentID = myAgentConfigurationResponse.agentID;
                pukCode = myAgentConfigurationResponse.pukCode;
                isRegistered = myAgentConfigurationResponse.communicationStatusBool;
                dateLastSave = myAgentConfigurationResponse.dateLastSave;

                communication = myAgentConfigurationResponse.communication;
                scanMethod = myAgentConfigurationResponse.scanMethod;
                scanCommunity = myAgentConfigurationResponse.scanCommunity;
                scanTimeout = myAgentConfigurationResponse.scanTimeout;
                scanRetries = myAgentConfigurationResponse.scanRetries;
                connectionNumber = myAgentConfigurationResponse.connectionNumber;
                // Stays 250 whatever the server returned.
                connectionTimeout = 250;
                cardName = myAgentConfigurationResponse.cardName;

                discoveryActivated = myAgentConfigurationResponse.discoveryActivated;
                discoveryInterval = myAgentConfigurationResponse.discoveryInterval;
                discoveryValue = myAgentConfigurationResponse.discoveryValue;
                discoveryStartTime = myAgentConfigurationResponse.discoveryStartTime;
                discoveryWeek = myAgentConfigurationResponse.discoveryWeek;

                metersActivated = myAgentConfigurationResponse.metersActivated;
                metersInterval = myAgentConfigurationResponse.metersInterval;
                metersValue = myAgentConfigurationResponse.metersValue;
                metersStartTime = myAgentConfigurationResponse.metersStartTime;
                metersWeek = myAgentConfigurationResponse.metersWeek;

                supplyActivated = myAgentConfigurationResponse.supplyActivated;
                supplyInterval = myAgentConfigurationResponse.supplyInterval;
                supplyValue = myAgentConfigurationResponse.supplyValue;
                supplyStartTime = myAgentConfigurationResponse.supplyStartTime;
                supplyWeek = myAgentConfigurationResponse.supplyWeek;

                partsActivated = myAgentConfigurationResponse.partsActivated;
                partsInterval = myAgentConfigurationResponse.partsInterval;
                partsValue = myAgentConfigurationResponse.partsValue;
                partsStartTime = myAgentConfigurationResponse.partsStartTime;
                partsWeek = myAgentConfigurationResponse.partsWeek;

                alertActivated = myAgentConfigurationResponse.alertActivated;
                alertInterval = myAgentConfigurationResponse.alertInterval;
                alertValue = myAgentConfigurationResponse.alertValue;
                alertStartTime = myAgentConfigurationResponse.alertStartTime;
                alertWeek = myAgentConfigurationResponse.alertWeek;

                updateActivated = myAgentConfigurationResponse.updateActivated;
                updateInterval = myAgentConfigurationResponse.updateInterval;
                updateValue = myAgentConfigurationResponse.updateValue;
                updateStartTime = myAgentConfigurationResponse.updateStartTime;
                updateWeek = myAgentConfigurationResponse.updateWeek;

                // arrayCollection now holds the reply list that was refilled from the local
                // snapshot above.
                arrayCollection = myAgentConfigurationResponse.arrayCollection;
            }
            else
            {
                // Only InvalidAgent and NotRegistered map to resource messages here. Other
                // statuses, NoLink and Empty included, become the raw status string.
                if (myAgentConfigurationResponse.communicationStatusString == "InvalidAgent")
                    throw (new Exception(Properties.Resources.InvalidAgentID));
                if (myAgentConfigurationResponse.communicationStatusString == "NotRegistered")
                    throw (new Exception(Properties.Resources.NotRegisteredAgent));
                throw (new Exception(myAgentConfigurationResponse.communicationStatusString));
            }
        }

        /// <summary>
        /// Set all agent communication
        /// </summary>
        /// <param name="activeServer">Activr server information</param>
        /// <param name="sAgentId">Id of the agent</param>
        /// <param name="sPukCode">Puk code</param>
        public void SetCommunication(ActiveServer activeServer, string sAgentId, string sPukCode)
        {
            // Pushes only the communication protocol code and the last save date, then copies the
            // whole reply into the properties, collections included.
            appTrace.Write(TypeTrace.Info, "Start SetCommunication");
            if (sAgentId == "")
            {
                throw (new Exception(Properties.Resources.EmptyAgentID));
            }

            AgentConfiguration ServerRequest = new QUABEREL.ElmeFen.AgentConfiguration();
            AgentConfiguration ServerResponse = new QUABEREL.ElmeFen.AgentConfiguration();
            ServerResponse.communicationStatusBool = false;

            try
            {
                CommunicationHttp myCommunication = new CommunicationHttp();

                myCommunication.ConnectionGroupName = "QUABERELAgent";

                myCommunication.Url = activeServer.ServerProtocol + "://" + activeServer.ServerName + "/QuaberelAgentWS/ElmeFen.asmx";
                appTrace.Write(TypeTrace.Info, "SetCommunication on URL: " + myCommunication.Url);

                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOn();
                }

                myCommunication.Proxy = GetProxy();
                myCommunication.oQUABERELConfProxy = GetQUABERELConfProxy(appTrace);

                if (bProxyHttp10)
                {
                    appTrace.Write(TypeTrace.Info, "Use a communication only in HTTP 1.0");
                    System.Net.ServicePointManager.Expect100Continue = false;
                }

                if (myCommunication.Proxy != null)
                {
                    if (bProxyUserAgent)
                    {
                        appTrace.Write(TypeTrace.Info, "Use QUABEREL Agent name as UserAgent");
                        myCommunication.UserAgent = "QUABEREL Agent Communicator";
                    }
                }

                appTrace.Write(TypeTrace.Info, myCommunication.Url);
                ServerRequest.Username = SeltaVo.Encrypt(SeltaVo.sAgentLogin, SeltaVo.sClePrive);
                ServerRequest.Password = SeltaVo.Encrypt(SeltaVo.sAgentPassword, SeltaVo.sClePrive);
                ServerRequest.TimeZone = SeltaVo.GetTimeZone();
                ServerRequest.agentID = sAgentId;
                ServerRequest.pukCode = sPukCode;
                // Only communication and dateLastSave carry agent state. The scan settings,
                // schedulers and collections are left at the request type's defaults.
                ServerRequest.communication = communication;
                ServerRequest.dateLastSave = dateLastSave;
                ServerRequest.agentVersion = Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." +
                    Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + "." +
                    Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + "." +
                    Assembly.GetExecutingAssembly().GetName().Version.MinorRevision.ToString("0000");
                myCommunication.inputConfig = ServerRequest;
                ServerResponse = myCommunication.SetCommunication();
            }
            catch (Exception exc)
            {
                appTrace.Write(TypeTrace.Exception, "Connection error: " + exc.ToString());
                throw (new Exception(Properties.Resources.ConnectError + exc.ToString()));
            }
            finally
            {
                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOff();
                }
            }

            // A positive reply overwrites every property group, so the server's view replaces
            // anything not yet pushed by the other Set* methods.
            if (ServerResponse.communicationStatusBool)
            {
                agentID = ServerResponse.agentID;
                pukCode = ServerResponse.pukCode;
                isRegistered = ServerResponse.communicationStatusBool;
                dateLastSave = ServerResponse.dateLastSave;

                communication = ServerResponse.communication;
                scanMethod = ServerResponse.scanMethod;
                scanCommunity = ServerResponse.scanCommunity;
                scanTimeout = ServerResponse.scanTimeout;
                scanRetries = ServerResponse.scanRetries;
                connectionNumber = ServerResponse.connectionNumber;
                connectionTimeout = 250;
                cardName = ServerResponse.cardName;

                discoveryActivated = ServerResponse.discoveryActivated;
                discoveryInterval = ServerResponse.discoveryInterval;
                discoveryValue = ServerResponse.discoveryValue;
                discoveryStartTime = ServerResponse.discoveryStartTime;
                discoveryWeek = ServerResponse.discoveryWeek;

                metersActivated = ServerResponse.metersActivated;
                metersInterval = ServerResponse.metersInterval;
                metersValue = ServerResponse.metersValue;
                metersStartTime = ServerResponse.metersStartTime;
                metersWeek = ServerResponse.metersWeek;

                supplyActivated = ServerResponse.supplyActivated;
                supplyInterval = ServerResponse.supplyInterval;
                supplyValue = ServerResponse.supplyValue;
                supplyStartTime = ServerResponse.supplyStartTime;
                supplyWeek = ServerResponse.supplyWeek;

                partsActivated = ServerResponse.partsActivated;
                partsInterval = ServerResponse.partsInterval;
                partsValue = ServerResponse.partsValue;
                partsStartTime = ServerResponse.partsStartTime;
                partsWeek = ServerResponse.partsWeek;

                alertActivated = ServerResponse.alertActivated;
                alertInterval = ServerResponse.alertInterval;
                alertValue = ServerResponse.alertValue;
                alertStartTime = ServerResponse.alertStartTime;
                alertWeek = ServerResponse.alertWeek;

                updateActivated = ServerResponse.updateActivated;
                updateInterval = ServerResponse.updateInterval;
                updateValue = ServerResponse.updateValue;
                updateStartTime = ServerResponse.updateStartTime;
                updateWeek = ServerResponse.updateWeek;


                // The field now refers to the reply's list, which replaces local collections held
                // here.
                arrayCollection = ServerResponse.arrayCollection;

            }
            else
            {
                if (ServerResponse.communicationStatusString == "InvalidAgent")
                    throw (new Exception(Properties.Resources.InvalidAgentID));
                if (ServerResponse.communicationStatusString == "NotRegistered")
                    throw (new Exception(Properties.Resources.NotRegisteredAgent));
                throw (new Exception(ServerResponse.communicationStatusString));
            }
        }

        /// <summary>
        /// Set all agent schedulers
        /// </summary>
        /// <param name="activeServer">Activr server information</param>
        /// <param name="sAgentId">Id of the agent</param>
        /// <param name="sPukCode">Puk code</param>
        public void SetSchedulers(ActiveServer activeServer, string sAgentId, string sPukCode)
        {
            // Pushes the six scheduler groups. On success only agentID, dateLastSave and the
            // scheduler fields are updated, so scan settings, collections and pukCode keep their
            // current values.
            appTrace.Write(TypeTrace.Info, "Start SetSchedulers");
            if (sAgentId == "")
            {
                throw (new Exception(Properties.Resources.EmptyAgentID));
            }
            AgentConfiguration ServerRequest = new QUABEREL.ElmeFen.AgentConfiguration();
            AgentConfiguration ServerResponse = new QUABEREL.ElmeFen.AgentConfiguration();
            ServerResponse.communicationStatusBool = false;

            try
            {
                CommunicationHttp myCommunication = new CommunicationHttp();


                myCommunication.ConnectionGroupName = "QUABERELAgent";

                myCommunication.Url = activeServer.ServerProtocol + "://" + activeServer.ServerName + "/QuaberelAgentWS/ElmeFen.asmx";
                appTrace.Write(TypeTrace.Info, "SetSchedulers on URL: " + myCommunication.Url);

                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOn();
                }

                myCommunication.Proxy = GetProxy();
                myCommunication.oQUABERELConfProxy = GetQUABERELConfProxy(appTrace);

                if (bProxyHttp10)
                {
                    appTrace.Write(TypeTrace.Info, "Use a communication only in HTTP 1.0");
                    System.Net.ServicePointManager.Expect100Continue = false;
                }

                if (myCommunication.Proxy != null)
                {
                    if (bProxyUserAgent)
                    {
                        appTrace.Write(TypeTrace.Info, "Use QUABEREL Agent name as UserAgent");
                        myCommunication.UserAgent = "QUABEREL Agent Communicator";
                    }
                }

                appTrace.Write(TypeTrace.Info, myCommunication.Url);
                ServerRequest.Username = SeltaVo.Encrypt(SeltaVo.sAgentLogin, SeltaVo.sClePrive);
                ServerRequest.Password = SeltaVo.Encrypt(SeltaVo.sAgentPassword, SeltaVo.sClePrive);
                ServerRequest.TimeZone = SeltaVo.GetTimeZone();
                ServerRequest.agentID = sAgentId;
                ServerRequest.pukCode = sPukCode;

                ServerRequest.discoveryActivated = discoveryActivated;
                ServerRequest.discoveryInterval = discoveryInterval;
                ServerRequest.discoveryValue = discoveryValue;
                ServerRequest.discoveryStartTime = discoveryStartTime;
                ServerRequest.discoveryWeek = discoveryWeek;

                ServerRequest.metersActivated = metersActivated;
                ServerRequest.metersInterval = metersInterval;
                ServerRequest.metersValue = metersValue;
                ServerRequest.metersStartTime = metersStartTime;
                ServerRequest.metersWeek = metersWeek;

                ServerRequest.supplyActivated = supplyActivated;
                ServerRequest.supplyInterval = supplyInterval;
                ServerRequest.supplyValue = supplyValue;
                ServerRequest.supplyStartTime = supplyStartTime;
                ServerRequest.supplyWeek = supplyWeek;

                ServerRequest.partsActivated = partsActivated;
                ServerRequest.partsInterval = partsInterval;
                ServerRequest.partsValue = partsValue;
                ServerRequest.partsStartTime = partsStartTime;
                ServerRequest.partsWeek = partsWeek;

                ServerRequest.alertActivated = alertActivated;
                ServerRequest.alertInterval = alertInterval;
                ServerRequest.alertValue = alertValue;
                ServerRequest.alertStartTime = alertStartTime;
                ServerRequest.alertWeek = alertWeek;

                ServerRequest.updateActivated = updateActivated;
                ServerRequest.updateInterval = updateInterval;
                ServerRequest.updateValue = updateValue;
                ServerRequest.updateStartTime = updateStartTime;
                ServerRequest.updateWeek = updateWeek;

                // The agent's last save date goes with the schedulers, and the reply's date
                // replaces it on success.
                ServerRequest.dateLastSave = dateLastSave;

                ServerRequest.agentVersion = Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." +
                    Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + "." +
                    Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + "." +
                    Assembly.GetExecutingAssembly().GetName().Version.MinorRevision.ToString("0000");
                myCommunication.inputConfig = ServerRequest;
                ServerResponse = myCommunication.SetSchedulers();
            }
            catch (Exception exc)
            {
                appTrace.Write(TypeTrace.Exception, "Connection error: " + exc.ToString());
                throw (new Exception(Properties.Resources.ConnectError + exc.ToString()));
            }
            finally
            {
                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOff();
                }
            }

            // Unlike SetConfiguration, the reply's pukCode and isRegistered are not copied here.
            if (ServerResponse.communicationStatusBool)
            {
                agentID = ServerResponse.agentID;
                dateLastSave = ServerResponse.dateLastSave;

                discoveryActivated = ServerResponse.discoveryActivated;
                discoveryInterval = ServerResponse.discoveryInterval;
                discoveryValue = ServerResponse.discoveryValue;
                discoveryStartTime = ServerResponse.discoveryStartTime;
                discoveryWeek = ServerResponse.discoveryWeek;

                metersActivated = ServerResponse.metersActivated;
                metersInterval = ServerResponse.metersInterval;
                metersValue = ServerResponse.metersValue;
                metersStartTime = ServerResponse.metersStartTime;
                metersWeek = ServerResponse.metersWeek;

                supplyActivated = ServerResponse.supplyActivated;
                supplyInterval = ServerResponse.supplyInterval;
                supplyValue = ServerResponse.supplyValue;
                supplyStartTime = ServerResponse.supplyStartTime;
                supplyWeek = ServerResponse.supplyWeek;

                partsActivated = ServerResponse.partsActivated;
                partsInterval = ServerResponse.partsInterval;
                partsValue = ServerResponse.partsValue;
                partsStartTime = ServerResponse.partsStartTime;
                partsWeek = ServerResponse.partsWeek;

                alertActivated = ServerResponse.alertActivated;
                alertInterval = ServerResponse.alertInterval;
                alertValue = ServerResponse.alertValue;
                alertStartTime = ServerResponse.alertStartTime;
                alertWeek = ServerResponse.alertWeek;

                updateActivated = ServerResponse.updateActivated;
                updateInterval = ServerResponse.updateInterval;
                updateValue = ServerResponse.updateValue;
                updateStartTime = ServerResponse.updateStartTime;
                updateWeek = ServerResponse.updateWeek;
            }
            else
            {
                if (ServerResponse.communicationStatusString == "InvalidAgent")
                    throw (new Exception(Properties.Resources.InvalidAgentID));
                if (ServerResponse.communicationStatusString == "NotRegistered")
                    throw (new Exception(Properties.Resources.NotRegisteredAgent));
                throw (new Exception(ServerResponse.communicationStatusString));
            }
        }

        /// <summary>
        /// Set all agent settings
        /// </summary>
        /// <param name="activeServer">Activr server information</param>
        /// <param name="sAgentId">Id of the agent</param>
        /// <param name="sPukCode">Puk code</param>
        public void SetSettings(ActiveServer activeServer, string sAgentId, string sPukCode)
        {
            // Pushes the scan settings, then the collections in batches of 150 through the retry
            // pipeline. The settings reply updates the scan fields and arrayCollection.
            appTrace.Write(TypeTrace.Info, "Start SetSettings");
            if (sAgentId == "")
            {
                throw (new Exception(Properties.Resources.EmptyAgentID));
            }

            AgentConfiguration ServerRequest = new QUABEREL.ElmeFen.AgentConfiguration();
            AgentConfiguration ServerResponse = new QUABEREL.ElmeFen.AgentConfiguration();

            // Snapshot of the collections, needed for the same reasons as in SetConfiguration: the
            // request list is cleared per batch, and the field is replaced at the end.
            List<IPCollection> lstCollection = new List<IPCollection>();
            foreach (IPCollection IPColl in arrayCollection)
            {
                lstCollection.Add(IPColl);
            }

            ServerResponse.communicationStatusBool = false;

            try
            {
                CommunicationHttp myCommunication = new CommunicationHttp();

                myCommunication.ConnectionGroupName = "QUABERELAgent";
                
                myCommunication.Url = activeServer.ServerProtocol + "://" + activeServer.ServerName + "/QuaberelAgentWS/ElmeFen.asmx";
                appTrace.Write(TypeTrace.Info, "SetSettings on URL: " + myCommunication.Url);

                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOn();
                }

                myCommunication.Proxy = GetProxy();
                myCommunication.oQUABERELConfProxy = GetQUABERELConfProxy(appTrace);

                if (bProxyHttp10)
                {
                    appTrace.Write(TypeTrace.Info, "Use a communication only in HTTP 1.0");
                    System.Net.ServicePointManager.Expect100Continue = false;
                }

                if (myCommunication.Proxy != null)
                {
                    if (bProxyUserAgent)
                    {
                        appTrace.Write(TypeTrace.Info, "Use QUABEREL Agent name as UserAgent");
                        myCommunication.UserAgent = "QUABEREL Agent Communicator";
                    }
                }

                appTrace.Write(TypeTrace.Info, myCommunication.Url);
                ServerRequest.Username = SeltaVo.Encrypt(SeltaVo.sAgentLogin, SeltaVo.sClePrive);
                ServerRequest.Password = SeltaVo.Encrypt(SeltaVo.sAgentPassword, SeltaVo.sClePrive);
                ServerRequest.TimeZone = SeltaVo.GetTimeZone();
                ServerRequest.agentID = sAgentId;
                ServerRequest.pukCode = sPukCode;

                ServerRequest.scanMethod = scanMethod;
                ServerRequest.scanCommunity = scanCommunity;
                ServerRequest.scanTimeout = scanTimeout;
                ServerRequest.scanRetries = scanRetries;
                ServerRequest.connectionNumber = connectionNumber;
                // Always sends 250, as in every other request that carries this field.
                ServerRequest.connectionTimeout = 250;
                ServerRequest.cardName = cardName;

                ServerRequest.arrayCollection = new List<IPCollection>();

                ServerRequest.dateLastSave = dateLastSave;

                ServerRequest.agentVersion = Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." +
                    Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + "." +
                    Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + "." +
                    Assembly.GetExecutingAssembly().GetName().Version.MinorRevision.ToString("0000");

                ServerRequest.arrayCollection.Clear();
                myCommunication.inputConfig = ServerRequest;
                // The settings themselves go up with an empty collection list, and their reply is
                // the one applied to the properties below.
                ServerResponse = myCommunication.SetSettings();

                appTrace.Write(TypeTrace.Info, "Start of sendings collections to the server");
                // Same batching rule as SetConfiguration: full batches of 150 inside the loop, and
                // the remainder after it.
                foreach (IPCollection IPColl in lstCollection)
                {
                    ServerRequest.arrayCollection.Add(IPColl);
                    if (ServerRequest.arrayCollection.Count == 150)
                    {
                        myCommunication.inputConfig = ServerRequest;
                        oRetryPipelineForSetCollections.Execute(() => myCommunication.SetCollections());
                        ServerRequest.arrayCollection.Clear();
                    }
                }
                if (ServerRequest.arrayCollection.Count > 0)
                {
                    myCommunication.inputConfig = ServerRequest;
                    oRetryPipelineForSetCollections.Execute(() => myCommunication.SetCollections());
                }
                appTrace.Write(TypeTrace.Info, "End of sendings collections to the server");

                // Unlike SetConfiguration, the reply's list is not cleared first. Any collections
                // the server returned stay ahead of the local snapshot, and a null list in the
                // reply throws here.
                foreach (IPCollection IPColl in lstCollection)
                {
                    ServerResponse.arrayCollection.Add(IPColl);
                }
            }
            catch (System.ServiceModel.ProtocolException ex)
            {
                // An exhausted 429 retry becomes ServerUnreachableException. Other protocol errors
                // become ConnectError exceptions without a trace entry.
                if (ex.Message.Contains("429"))             
                    throw (new Exceptions.ServerUnreachableException("HTTP 429 : Too Many Requests"));
                else
                    throw (new Exception(Properties.Resources.ConnectError + ex.ToString()));
            }
            catch (Exception exc)
            {
                appTrace.Write(TypeTrace.Exception, "Connection error: " + exc.ToString());
                throw (new Exception(Properties.Resources.ConnectError + exc.ToString()));
            }
            finally
            {
                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOff();
                }
            }

            // Only agentID, dateLastSave, the scan fields and arrayCollection change on success.
            if (ServerResponse.communicationStatusBool)
            {

                agentID = ServerResponse.agentID;
                dateLastSave = ServerResponse.dateLastSave;

                scanMethod = ServerResponse.scanMethod;
                scanCommunity = ServerResponse.scanCommunity;
                scanTimeout = ServerResponse.scanTimeout;
                scanRetries = ServerResponse.scanRetries;
                connectionNumber = ServerResponse.connectionNumber;
                connectionTimeout = 250;
                cardName = ServerResponse.cardName;
                arrayCollection = ServerResponse.arrayCollection;


            }
            else
            {
                if (ServerResponse.communicationStatusString == "InvalidAgent")
                    throw (new Exception(Properties.Resources.InvalidAgentID));
                if (ServerResponse.communicationStatusString == "NotRegistered")
                    throw (new Exception(Properties.Resources.NotRegisteredAgent));
               // Any status other than InvalidAgent or NotRegistered is thrown as the raw status
               // string.
               throw (new Exception(ServerResponse.communicationStatusString));
            }
        }


        /// <summary>
        /// Set all agent collection to the server
        /// </summary>
        /// <param name="activeServer">Activr server information</param>
        /// <param name="sAgentId">Id of the agent</param>
        /// <param name="sPukCode">Puk code</param>
        public void SetCollection(ActiveServer activeServer, string sAgentId, string sPukCode)
        {
            // Uploads only the collections, in batches of 150 through the retry pipeline. Nothing
            // from the server updates the properties afterwards.
            appTrace.Write(TypeTrace.Info, "Start SetCollection");
            if (sAgentId == "")
            {
                throw (new Exception(Properties.Resources.EmptyAgentID));
            }

            AgentConfiguration ServerRequest = new QUABEREL.ElmeFen.AgentConfiguration();
            AgentConfiguration ServerResponse = new QUABEREL.ElmeFen.AgentConfiguration();

            // Snapshot of the arrayCollection field. The field itself is only read here, never
            // replaced.
            List<IPCollection> lstCollection = new List<IPCollection>();
            foreach (IPCollection IPColl in arrayCollection)
            {
                lstCollection.Add(IPColl);
            }

            ServerResponse.communicationStatusBool = false;

            try
            {
                // Web Service client
                CommunicationHttp myCommunication = new CommunicationHttp();
                myCommunication.ConnectionGroupName = "QUABERELAgent";
                myCommunication.Url = activeServer.ServerProtocol + "://" + activeServer.ServerName + "/QuaberelAgentWS/ElmeFen.asmx";
                appTrace.Write(TypeTrace.Info, "SetCollection on URL: " + myCommunication.Url);

                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOn();
                }

                myCommunication.Proxy = GetProxy();
                myCommunication.oQUABERELConfProxy = GetQUABERELConfProxy(appTrace);

                if (bProxyHttp10)
                {
                    appTrace.Write(TypeTrace.Info, "Use a communication only in HTTP 1.0");
                    System.Net.ServicePointManager.Expect100Continue = false;
                }

                if (myCommunication.Proxy != null)
                {
                    if (bProxyUserAgent)
                    {
                        appTrace.Write(TypeTrace.Info, "Use QUABEREL Agent name as UserAgent");
                        myCommunication.UserAgent = "QUABEREL Agent Communicator";
                    }
                }


                appTrace.Write(TypeTrace.Info, myCommunication.Url);
                ServerRequest.Username = SeltaVo.Encrypt(SeltaVo.sAgentLogin, SeltaVo.sClePrive);
                ServerRequest.Password = SeltaVo.Encrypt(SeltaVo.sAgentPassword, SeltaVo.sClePrive);
                ServerRequest.TimeZone = SeltaVo.GetTimeZone();
                ServerRequest.agentID = sAgentId;
                ServerRequest.pukCode = sPukCode;

                ServerRequest.agentVersion = Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." +
                    Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + "." +
                    Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + "." +
                    Assembly.GetExecutingAssembly().GetName().Version.MinorRevision.ToString("0000");

                ServerRequest.arrayCollection = new List<IPCollection>();

                ServerRequest.arrayCollection.Clear();
                myCommunication.inputConfig = ServerRequest;
                // Same batching rule as the other upload methods. The same request object is sent
                // with each batch and cleared after the call returns.
                foreach (IPCollection IPColl in lstCollection)
                {
                    ServerRequest.arrayCollection.Add(IPColl);
                    if (ServerRequest.arrayCollection.Count == 150)
                    {
                        myCommunication.inputConfig = ServerRequest;
                        oRetryPipelineForSetCollections.Execute(() => myCommunication.SetCollections());
                        ServerRequest.arrayCollection.Clear();
                    }
                }
                if (ServerRequest.arrayCollection.Count > 0)
                {
                    myCommunication.inputConfig = ServerRequest;
                    oRetryPipelineForSetCollections.Execute(() => myCommunication.SetCollections());
                }
                foreach (IPCollection IPColl in lstCollection)
                {
                    ServerResponse.arrayCollection.Add(IPColl);
                }
            }
            catch (Exception exc)
            {
                // There is no separate ProtocolException handler here. An exhausted 429 retry
                // therefore surfaces as a general ConnectError exception instead of
                // ServerUnreachableException.
                appTrace.Write(TypeTrace.Exception, "Connection error: " + exc.ToString());
                throw (new Exception(Properties.Resources.ConnectError + exc.ToString()));
            }
            finally
            {
                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOff();
                }
            }
        }

        /// <summary>
        /// GetProxy
        /// </summary>
        /// <returns></returns>
        private QUABERELConfProxy GetQUABERELConfProxy(Quaberel.DataCollectionIntelligence.Functions.AppTrace appTrace)
        {
            // Each call creates and loads a fresh proxy configuration, so changes to the stored
            // proxy settings take effect from the next request without restarting.
            QUABERELConfProxy oQUABERELConfProxy = new QUABERELConfProxy(appTrace);

            oQUABERELConfProxy.GetProxy();

            return oQUABERELConfProxy;
        }

        /// <summary>
        /// GetProxy
        /// </summary>
        /// <returns></returns>
        private WebProxy GetProxy()
        {
            // Returns a WebProxy when the stored configuration enables a proxy, and otherwise
            // null. As a side effect it refreshes the shared proxy fields that callers read right
            // afterwards.
            QUABERELConfProxy oQUABERELConfProxy = GetQUABERELConfProxy(appTrace);

            bProxyUsed = oQUABERELConfProxy.ProxyUsed;
            // bProxyHttp10 is refreshed even when no proxy is used, so the HTTP 1.0 setting can
            // apply to direct connections too.
            bProxyHttp10 = oQUABERELConfProxy.ProxyHttp10;
           
            if (bProxyUsed)
            {
                sProxyName = oQUABERELConfProxy.ProxyName;
                iProxyPort = oQUABERELConfProxy.ProxyPort;
                bProxyAuth = oQUABERELConfProxy.ProxyAuthentication;

                // The log line includes the proxy host, port, flags, domain and login. The
                // password is left out of this line.
                appTrace.Write(TypeTrace.Info, string.Format("GetProxy {0} {1} {2} {3} {4} {5} {6} {7}",
                    bProxyUsed, sProxyName, iProxyPort, bProxyAuth,
                    oQUABERELConfProxy.ProxyDomain, oQUABERELConfProxy.ProxyLogin,
                    oQUABERELConfProxy.ProxyHttp10, oQUABERELConfProxy.ProxyUserAgent));

                // The credential fields are refreshed only when authentication is enabled.
                // Otherwise they keep their previous values but are not used below.
                if (bProxyAuth)
                {
                    sProxyDomain = oQUABERELConfProxy.ProxyDomain;
                    sProxyLogin = oQUABERELConfProxy.ProxyLogin;
                    sProxyPassword = oQUABERELConfProxy.ProxyPassword;
                }
                
                // Refreshed only when a proxy is used. With no proxy it keeps its last value, but
                // callers read it only when the returned proxy is not null.
                bProxyUserAgent = oQUABERELConfProxy.ProxyUserAgent;

                WebProxy oWebProxy = new WebProxy(sProxyName, iProxyPort);
                // Requests to local addresses skip the proxy.
                oWebProxy.BypassProxyOnLocal = true;

                if (bProxyAuth)
                {
                    // An empty domain builds a login-and-password credential. A non-empty domain
                    // builds the three-part domain credential.
                    if (sProxyDomain == "")
                    {
                        appTrace.Write(TypeTrace.Info, "Proxy with Auth - User [" + sProxyLogin + "] Password [******************]");
                        oWebProxy.Credentials = new NetworkCredential(sProxyLogin, sProxyPassword);
                    }
                    else
                    {
                        appTrace.Write(TypeTrace.Info, "Proxy with Auth - Domain [" + sProxyDomain + "] User [" + sProxyLogin + "] Password [******************]");
                        oWebProxy.Credentials = new NetworkCredential(sProxyLogin, sProxyPassword, sProxyDomain);
                    }
                }
                else
                {
                    appTrace.Write(TypeTrace.Info, "Proxy without Authentication");
                }
                return oWebProxy;
            }
            else
                return null;
        }


        /// <summary>
        /// Fills the request already held by myComm.inputConfig from the local configuration stores
        /// and sends it with SetConfiguration. Identity and credentials set earlier by Start stay
        /// on that object. Errors from the call are logged and not rethrown.
        /// </summary>
        private void SendFullConfiguration(CommunicationHttp myComm)
        {
            QUABERELConfAgent agent = new QUABERELConfAgent(appTrace);
            QUABERELConfSettings oConfSettings = new QUABERELConfSettings(appTrace);
            QUABERELConfSchedulers oConfSchedulers;
            QUABERELConfLastDate oLastDate;

            // GetCommunication and GetParameter must run first, because the reads below use the
            // values they load into oConfSettings.
            oConfSettings.GetCommunication();
            oConfSettings.GetParameter();
            myComm.inputConfig.communication = AppProtocol.GetCode(oConfSettings.ElmeFen.Protocol);
            myComm.inputConfig.communicationValue = oConfSettings.ElmeFen.Value;

            // A stored value of 0 goes to the server as 15.
            if (myComm.inputConfig.communicationValue == 0)
                myComm.inputConfig.communicationValue = 15;

            myComm.inputConfig.connectionNumber = oConfSettings.QuaberelParameter.RangeConnection;
            myComm.inputConfig.connectionTimeout = 250;
            // The request takes the arrayCard and arrayCollection fields by reference, so these
            // Clear calls also empty the fields on this object.
            myComm.inputConfig.arrayCard = arrayCard;
            myComm.inputConfig.arrayCard.Clear();
            myComm.inputConfig.arrayCollection = arrayCollection;
            myComm.inputConfig.arrayCollection.Clear();
            myComm.inputConfig.scanMethod = AppMethod.GetMethod(oConfSettings.QuaberelParameter.Method);

            // Scan method 1 sends only the card name and an empty collection list. Any other
            // method loads the stored collections and sends an empty card name.
            if (myComm.inputConfig.scanMethod == 1)
            {
                myComm.inputConfig.cardName = oConfSettings.QuaberelParameter.CardName;
            }
            else
            {
                oConfSettings.GetCollections();
                myComm.inputConfig.cardName = "";
                for (int i = 0; i < oConfSettings.QUABERELCollection.Count; i++)
                {
                    IPCollection oCollection = (IPCollection)oConfSettings.QUABERELCollection[i];
                    myComm.inputConfig.arrayCollection.Add(oCollection);
                }
            }

            myComm.inputConfig.scanCommunity = oConfSettings.QuaberelParameter.Community;
            myComm.inputConfig.scanTimeout = oConfSettings.QuaberelParameter.SnmpTimeout;
            myComm.inputConfig.scanRetries = oConfSettings.QuaberelParameter.SnmpRetries;

            oConfSchedulers = new QUABERELConfSchedulers(appTrace);
            // Each scheduler's interval and week pass through AppInterval.GetInterval and
            // AppDays.GetDay into the int form the request carries. The activated flag, value and
            // start time are copied as they are.
            oConfSchedulers.GetSchedulers();
            myComm.inputConfig.discoveryActivated = oConfSchedulers.QuaberelSchedulerDiscovery.SchedulerActivated;
            myComm.inputConfig.discoveryInterval = AppInterval.GetInterval(oConfSchedulers.QuaberelSchedulerDiscovery.SchedulerInterval);
            myComm.inputConfig.discoveryValue = oConfSchedulers.QuaberelSchedulerDiscovery.SchedulerValue;
            myComm.inputConfig.discoveryStartTime = oConfSchedulers.QuaberelSchedulerDiscovery.SchedulerStartTime;
            myComm.inputConfig.discoveryWeek = AppDays.GetDay(oConfSchedulers.QuaberelSchedulerDiscovery.SchedulerWeek);

            myComm.inputConfig.metersActivated = oConfSchedulers.QuaberelSchedulerMeter.SchedulerActivated;
            myComm.inputConfig.metersInterval = AppInterval.GetInterval(oConfSchedulers.QuaberelSchedulerMeter.SchedulerInterval);
            myComm.inputConfig.metersValue = oConfSchedulers.QuaberelSchedulerMeter.SchedulerValue;
            myComm.inputConfig.metersStartTime = oConfSchedulers.QuaberelSchedulerMeter.SchedulerStartTime;
            myComm.inputConfig.metersWeek = AppDays.GetDay(oConfSchedulers.QuaberelSchedulerMeter.SchedulerWeek);

            myComm.inputConfig.supplyActivated = oConfSchedulers.QuaberelSchedulerSupply.SchedulerActivated;
            myComm.inputConfig.supplyInterval = AppInterval.GetInterval(oConfSchedulers.QuaberelSchedulerSupply.SchedulerInterval);
            myComm.inputConfig.supplyValue = oConfSchedulers.QuaberelSchedulerSupply.SchedulerValue;
            myComm.inputConfig.supplyStartTime = oConfSchedulers.QuaberelSchedulerSupply.SchedulerStartTime;
            myComm.inputConfig.supplyWeek = AppDays.GetDay(oConfSchedulers.QuaberelSchedulerSupply.SchedulerWeek);

            myComm.inputConfig.partsActivated = oConfSchedulers.QuaberelSchedulerPart.SchedulerActivated;
            myComm.inputConfig.partsInterval = AppInterval.GetInterval(oConfSchedulers.QuaberelSchedulerPart.SchedulerInterval);
            myComm.inputConfig.partsValue = oConfSchedulers.QuaberelSchedulerPart.SchedulerValue;
            myComm.inputConfig.partsStartTime = oConfSchedulers.QuaberelSchedulerPart.SchedulerStartTime;
            myComm.inputConfig.partsWeek = AppDays.GetDay(oConfSchedulers.QuaberelSchedulerPart.SchedulerWeek);

            myComm.inputConfig.alertActivated = oConfSchedulers.QuaberelSchedulerAlert.SchedulerActivated;
            myComm.inputConfig.alertInterval = AppInterval.GetInterval(oConfSchedulers.QuaberelSchedulerAlert.SchedulerInterval);
            myComm.inputConfig.alertValue = oConfSchedulers.QuaberelSchedulerAlert.SchedulerValue;
            myComm.inputConfig.alertStartTime = oConfSchedulers.QuaberelSchedulerAlert.SchedulerStartTime;
            myComm.inputConfig.alertWeek = AppDays.GetDay(oConfSchedulers.QuaberelSchedulerAlert.SchedulerWeek);

            myComm.inputConfig.updateActivated = oConfSchedulers.QuaberelSchedulerUpdate.SchedulerActivated;
            myComm.inputConfig.updateInterval = AppInterval.GetInterval(oConfSchedulers.QuaberelSchedulerUpdate.SchedulerInterval);
            myComm.inputConfig.updateValue = oConfSchedulers.QuaberelSchedulerUpdate.SchedulerValue;
            myComm.inputConfig.updateStartTime = oConfSchedulers.QuaberelSchedulerUpdate.SchedulerStartTime;
            myComm.inputConfig.updateWeek = AppDays.GetDay(oConfSchedulers.QuaberelSchedulerUpdate.SchedulerWeek);

            oLastDate = new QUABERELConfLastDate(appTrace);
            // A stored date equal to the sentinel string is replaced by the current time, so a
            // never-saved local configuration is reported as saved now. An unparsable stored value
            // throws before the try below and ends the rest of Start through its outer catch.
            string myDate = oLastDate.GetLastDateSaved();
            if (myDate == "1900-01-01 00:00:00")
                myDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            myComm.inputConfig.dateLastSave = System.Convert.ToDateTime(myDate);

            try
            {
                // The reply is ignored. Success or failure shows only in the trace.
                myComm.SetConfiguration();
            }

            catch (Exception exc)
            {
                appTrace.Write(TypeTrace.Exception, "Connection error (SetConfiguration): " + exc.ToString());
            }
        }

        /// <summary>
        /// Writes a server configuration into local storage in this order: agent name, protocol and
        /// value, scan parameters, collections, last date type 7, then the six schedulers. The
        /// parameter is the server's configuration reply, despite its name.
        /// </summary>
        private void WriteFullConfiguration(AgentConfiguration myComm)
        {
            QUABERELConfAgent agent = new QUABERELConfAgent(appTrace);
            agent.GetServer();
            string sUrl = agent.AgentServer;
            // The agent name is stored only when the server sent a non-empty one.
            if (!string.IsNullOrEmpty(myComm.agentName))
            {
                agent.AgentName = myComm.agentName;
                agent.SetServerAgentName();
            }

            QUABERELConfSettings oConfSettings = new QUABERELConfSettings(appTrace);
            oConfSettings.GetCommunication();
            // A protocol different from the local one is adopted only if the server answers with
            // it. For example, local http and server https: CheckServerName is tried over https,
            // and if it fails the local protocol loaded by GetCommunication stays in place.
            if (oConfSettings.ElmeFen.Protocol != AppProtocol.GetCode(myComm.communication))
            {
                // Check server.
                ActiveServer activeServer = new ActiveServer();
                activeServer.ServerProtocol = AppProtocol.GetProtocolName(myComm.communication);
                activeServer.ServerName = sUrl;
                if (!CheckServerName(activeServer))
                {
                    appTrace.Write(TypeTrace.Warning, "Protocol can not be changed");
                }
                else
                {
                    appTrace.Write(TypeTrace.Info, "Protocol has been changed");
                    oConfSettings.ElmeFen.Protocol = AppProtocol.GetCode(myComm.communication);
                }
            }
            else
            {
                // Same protocol on both sides, so assigning it keeps the stored value unchanged.
                oConfSettings.ElmeFen.Protocol = AppProtocol.GetCode(myComm.communication);
            }

            oConfSettings.ElmeFen.Value = myComm.communicationValue;

            // A 0 from the server is stored as 15, matching the substitution in
            // SendFullConfiguration.
            if (oConfSettings.ElmeFen.Value == 0)
                oConfSettings.ElmeFen.Value = 15;

            // Persists the protocol and value before the scan parameters are written.
            oConfSettings.SetCommunication();

            // Server method 1 maps to the broadcast method with the card name. Any other value
            // maps to the range method with an empty card name.
            if (myComm.scanMethod == 1)
            {
                oConfSettings.QuaberelParameter.Method = AppMethod.GetBroadcast();
                oConfSettings.QuaberelParameter.CardName = myComm.cardName;
            }
            else
            {
                oConfSettings.QuaberelParameter.Method = AppMethod.GetRange();
                oConfSettings.QuaberelParameter.CardName = "";
            }

            oConfSettings.QuaberelParameter.RangeConnection = myComm.connectionNumber;
            // The local range timeout is fixed at 250, like connectionTimeout everywhere else.
            oConfSettings.QuaberelParameter.RangeTimeout = 250;
            oConfSettings.QuaberelParameter.Community = myComm.scanCommunity;
            oConfSettings.QuaberelParameter.SnmpTimeout = myComm.scanTimeout;
            oConfSettings.QuaberelParameter.SnmpRetries = myComm.scanRetries;
            oConfSettings.SetParameter();

            // Collections are replaced only for the range method. With method 1, the stored
            // collections are left as they were.
            if (myComm.scanMethod != 1)
            {
                oConfSettings.QUABERELCollection.Clear();
                foreach (IPCollection IPColl in myComm.arrayCollection)
                {
                    // Each server collection is converted with makeIPpCollectionConfig into the
                    // local collection form before saving.
                    oConfSettings.QUABERELCollection.Add(IPColl.makeIPpCollectionConfig());
                }
                oConfSettings.SetCollections();
            }

            QUABERELConfLastDate oLastDate = new QUABERELConfLastDate(appTrace);
            // Type 7 stores the server's save time. Start stores the communication time under type
            // 0.
            oLastDate.SetLastDate(7, myComm.dateLastSave.ToString("yyyy-MM-dd HH:mm:ss"));

            QUABERELConfSchedulers oQUABERELConfSchedulers = new QUABERELConfSchedulers(appTrace);

            // Scheduler types 1 to 6 follow the property order: discovery, meters, supply, parts,
            // alert and update. AppInterval and AppDays convert back from the int form.
            oQUABERELConfSchedulers.QuaberelSchedulers.Add(new QUABERELConfScheduler()
                {
                    SchedulerType = 1,
                    SchedulerActivated = myComm.discoveryActivated,
                    SchedulerInterval = AppInterval.GetInterval(myComm.discoveryInterval),
                    SchedulerValue = myComm.discoveryValue,
                    SchedulerStartTime = myComm.discoveryStartTime,
                    SchedulerWeek = AppDays.GetDay(myComm.discoveryWeek)
                });

            oQUABERELConfSchedulers.QuaberelSchedulers.Add(new QUABERELConfScheduler()
                {
                    SchedulerType = 2,
                    SchedulerActivated = myComm.metersActivated,
                    SchedulerInterval = AppInterval.GetInterval(myComm.metersInterval),
                    SchedulerValue = myComm.metersValue,
                    SchedulerStartTime = myComm.metersStartTime,
                    SchedulerWeek = AppDays.GetDay(myComm.metersWeek)
                });

            oQUABERELConfSchedulers.QuaberelSchedulers.Add(new QUABERELConfScheduler()
                {
                    SchedulerType = 3,
                    SchedulerActivated = myComm.supplyActivated,
                    SchedulerInterval = AppInterval.GetInterval(myComm.supplyInterval),
                    SchedulerValue = myComm.supplyValue,
                    SchedulerStartTime = myComm.supplyStartTime,
                    SchedulerWeek = AppDays.GetDay(myComm.supplyWeek)
                });

            oQUABERELConfSchedulers.QuaberelSchedulers.Add(new QUABERELConfScheduler()
                {
                    SchedulerType = 4,
                    SchedulerActivated = myComm.partsActivated,
                    SchedulerInterval = AppInterval.GetInterval(myComm.partsInterval),
                    SchedulerValue = myComm.partsValue,
                    SchedulerStartTime = myComm.partsStartTime,
                    SchedulerWeek = AppDays.GetDay(myComm.partsWeek)
                });

            oQUABERELConfSchedulers.QuaberelSchedulers.Add(new QUABERELConfScheduler()
                {
                    SchedulerType = 5,
                    SchedulerActivated = myComm.alertActivated,
                    SchedulerInterval = AppInterval.GetInterval(myComm.alertInterval),
                    SchedulerValue = myComm.alertValue,
                    SchedulerStartTime = myComm.alertStartTime,
                    SchedulerWeek = AppDays.GetDay(myComm.alertWeek)
                });

            oQUABERELConfSchedulers.QuaberelSchedulers.Add(new QUABERELConfScheduler()
                {
                    SchedulerType = 6,
                    SchedulerActivated = myComm.updateActivated,
                    SchedulerInterval = AppInterval.GetInterval(myComm.updateInterval),
                    SchedulerValue = myComm.updateValue,
                    SchedulerStartTime = myComm.updateStartTime,
                    SchedulerWeek = AppDays.GetDay(myComm.updateWeek)
                });

            // A single save persists all six schedulers added above.
            oQUABERELConfSchedulers.SetSchedulers();
        }


        /// <summary>
        /// Set all agent operations
        /// </summary>
        /// <param name="activeServer">Activr server information</param>
        /// <param name="sAgentId">Id of the agent</param>
        /// <param name="sPukCode">Puk code</param>
        public void SetOperations(ActiveServer activeServer, string sAgentId, string sPukCode)
        {
            appTrace.Write(TypeTrace.Info, "Start SetOperations");
            // An empty agent ID throws before any network call.
            if (sAgentId == "")
            {
                throw (new Exception(Properties.Resources.EmptyAgentID));
            }

            AgentOperation myClientOperations = new QUABEREL.ElmeFen.AgentOperation();
            AgentOperation myServerOperations = new QUABEREL.ElmeFen.AgentOperation();

            myServerOperations.communicationStatusBool = false;

            try
            {
                CommunicationHttp myCommunication = new CommunicationHttp();

                myCommunication.ConnectionGroupName = "QUABERELAgent";

                myCommunication.Url = activeServer.ServerProtocol + "://" + activeServer.ServerName + "/QuaberelAgentWS/ElmeFen.asmx";
                appTrace.Write(TypeTrace.Info, "SetOperations on URL: " + myCommunication.Url);

                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOn();
                }

                myCommunication.Proxy = GetProxy();
                myCommunication.oQUABERELConfProxy = GetQUABERELConfProxy(appTrace);

                if (bProxyHttp10)
                {
                    appTrace.Write(TypeTrace.Info, "Use a communication only in HTTP 1.0");
                    System.Net.ServicePointManager.Expect100Continue = false;
                }

                if (myCommunication.Proxy != null)
                {
                    if (bProxyUserAgent)
                    {
                        appTrace.Write(TypeTrace.Info, "Use QUABEREL Agent name as UserAgent");
                        myCommunication.UserAgent = "QUABEREL Agent Communicator";
                    }
                }

                appTrace.Write(TypeTrace.Info, myCommunication.Url);
                myClientOperations.Username = SeltaVo.Encrypt(SeltaVo.sAgentLogin, SeltaVo.sClePrive);
                myClientOperations.Password = SeltaVo.Encrypt(SeltaVo.sAgentPassword, SeltaVo.sClePrive);
                myClientOperations.agentID = sAgentId;
                myClientOperations.pukCode = sPukCode;
                myClientOperations.TimeZone = SeltaVo.GetTimeZone();
                // Sends the arrayOperation field as it stands; this method neither copies nor
                // clears it.
                myClientOperations.arrayOperation = arrayOperation;
                myCommunication.inputOperation = myClientOperations;
                myServerOperations = myCommunication.SetOperations();
            }
            catch (Exception exc)
            {
                appTrace.Write(TypeTrace.Exception, "Connection error: " + exc.ToString());
                throw (new Exception(Properties.Resources.ConnectError + exc.ToString()));
            }
            finally
            {
                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOff();
                }
            }

            // Success only writes a trace entry. A negative reply throws with the mapped resource
            // message or the raw status string.
            if (!myServerOperations.communicationStatusBool)
            {
                if (myServerOperations.communicationStatusString == "InvalidAgent")
                    throw (new Exception(Properties.Resources.InvalidAgentID));
                if (myServerOperations.communicationStatusString == "NotRegistered")
                    throw (new Exception(Properties.Resources.NotRegisteredAgent));
                throw (new Exception(myServerOperations.communicationStatusString));
            }
            appTrace.Write(TypeTrace.Info, "End SetOperations");
        }

        /// <summary>
        /// Set Last Date
        /// </summary>
        /// <param name="activeServer">Active server information</param>
        /// <param name="sAgentId">Id of the agent</param>
        /// <param name="sPukCode">PukCode</param>
        /// <param name="lastDateTime">Last date</param>
        public void SetLastDate(ActiveServer activeServer, string sAgentId, string sPukCode, DateTime lastDateTime, int whichDate)
        {
            appTrace.Write(TypeTrace.Info, "Start SetLastDate");
            // An empty agent ID throws before the reachability check.
            if (sAgentId == "")
            {
                throw (new Exception(Properties.Resources.EmptyAgentID));
            }

            appTrace.Write(TypeTrace.Info, "Check if server is responding");
            // The reachability check runs first and throws when the server does not answer. It
            // also clears the certificate callback on its way out, and the request below switches
            // it on again.
            if (!CheckServerName(activeServer))
            {
                appTrace.Write(TypeTrace.Error, "Server is not responding, SetLastDate failed");
                throw (new Exception("Server is not responding, SetLastDate failed"));
            }
            appTrace.Write(TypeTrace.Info, "Server is responding");

            AgentLastDate ClientRequest = new QUABEREL.ElmeFen.AgentLastDate();
            AgentLastDate ServerResponse = new QUABEREL.ElmeFen.AgentLastDate();
            ServerResponse.communicationStatusBool = false;

            try
            {
                CommunicationHttp myCommunication = new CommunicationHttp();

                myCommunication.ConnectionGroupName = "QUABERELAgent";

                myCommunication.Url = activeServer.ServerProtocol + "://" + activeServer.ServerName + "/QuaberelAgentWS/ElmeFen.asmx";
                appTrace.Write(TypeTrace.Info, "SetLastDate on URL: " + myCommunication.Url);

                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOn();
                }

                myCommunication.Proxy = GetProxy();
                myCommunication.oQUABERELConfProxy = GetQUABERELConfProxy(appTrace);

                if (bProxyHttp10)
                {
                    appTrace.Write(TypeTrace.Info, "Use a communication only in HTTP 1.0");
                    System.Net.ServicePointManager.Expect100Continue = false;
                }

                if (myCommunication.Proxy != null)
                {
                    if (bProxyUserAgent)
                    {
                        appTrace.Write(TypeTrace.Info, "Use QUABEREL Agent name as UserAgent");
                        myCommunication.UserAgent = "QUABEREL Agent Communicator";
                    }
                }

                appTrace.Write(TypeTrace.Info, myCommunication.Url);
                ClientRequest.Username = SeltaVo.Encrypt(SeltaVo.sAgentLogin, SeltaVo.sClePrive);
                ClientRequest.Password = SeltaVo.Encrypt(SeltaVo.sAgentPassword, SeltaVo.sClePrive);
                ClientRequest.agentID = sAgentId;
                ClientRequest.pukCode = sPukCode;
                // The date is sent as given. whichDate selects which of the server's dates is set,
                // and this method passes it through without checking its value.
                ClientRequest.lastDate = lastDateTime;
                ClientRequest.typeDate = whichDate;
                ClientRequest.TimeZone = SeltaVo.GetTimeZone();
                myCommunication.inputLastDate = ClientRequest;
                ServerResponse = myCommunication.SetLastDate();
            }
            catch (Exception exc)
            {
                appTrace.Write(TypeTrace.Exception, "Connection error: " + exc.ToString());
                throw (new Exception(Properties.Resources.ConnectError + exc.ToString()));
            }
            finally
            {
                if (activeServer.ServerProtocol == "https")
                {
                    SSLStatusOff();
                }
            }

            // A negative reply throws with the mapped resource message or the raw status string. A
            // positive reply changes no property.
            if (!ServerResponse.communicationStatusBool)
            {
                if (ServerResponse.communicationStatusString == "InvalidAgent")
                    throw (new Exception(Properties.Resources.InvalidAgentID));
                if (ServerResponse.communicationStatusString == "NotRegistered")
                    throw (new Exception(Properties.Resources.NotRegisteredAgent));
                throw (new Exception(ServerResponse.communicationStatusString));
            }
        }

        /// <summary>
        /// Deletes the file if it exists and ignores any error, so a locked or protected file is
        /// simply left in place.
        /// </summary>
        private void TryToDeleteFile(string fileToBeDeleted)
        {
            if (File.Exists(fileToBeDeleted))
            {
                try
                {
                    File.Delete(fileToBeDeleted);
                }
                catch { }
            }
        }

        /// <summary>
        /// Returns an empty string on success and the full exception text on failure, so callers
        /// test the result instead of catching.
        /// </summary>
        private string TryToWriteFile(string fileToBeWritten, byte[] BytesToBeWritten)
        {
            string messageException = string.Empty;
            try
            {
                File.WriteAllBytes(fileToBeWritten, BytesToBeWritten);
            }
            catch (Exception exc)
            {
                messageException = exc.ToString();
            }
            return messageException;
        }

        /// <summary>
        /// True only when the file exists and its length equals sizeNeeded exactly. A missing file,
        /// a different size or any error gives false.
        /// </summary>
        private bool TryToCheckSize(Int64 sizeNeeded, string fileToBeChecked)
        {
            bool communicationStatusBool = false;
            try
            {
                if (File.Exists(fileToBeChecked))
                {
                    FileInfo fileInfo = new FileInfo(fileToBeChecked);
                    if (fileInfo.Length == sizeNeeded)
                    {
                        communicationStatusBool = true;
                    }
                }
            }
            catch
            {
                return false;
            }

            return communicationStatusBool;
        }
        #endregion
    }
}
