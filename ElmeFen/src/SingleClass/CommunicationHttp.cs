/*
 * Calls a generated SOAP service for the agent: each public method rebuilds the client for the
 * current Url and proxy settings, sends one of the public input fields and returns the reply. Url,
 * ConnectionGroupName and the needed input field must be set before a call, since each is read at
 * call time. Most methods share one pattern: an exception whose message starts with the English or
 * French connection-closed text closes the connection group for Url and repeats the call once;
 * otherwise a null result becomes an ArgumentException carrying the recorded error. The six
 * configuration operations go through a name-based dispatcher.
 */
using KDCII = Quaberel.DataCollectionIntelligence;
using Config = QUABEREL.Config;
using ElmeFen = QUABEREL.ElmeFen;
using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Net.Security;
using QUABEREL.Communication.Services.SoapClient;

namespace QUABEREL.SingleClass
{
    public class CommunicationHttp
    {
        #region Properties

        public WebProxy Proxy { get; set; }
        /// <summary>
        /// Proxy settings used by ConfigureUrlAndProxy; if a caller assigns one before the first
        /// call, it is used as given and the settings lookup is skipped.
        /// </summary>
        public Config.QUABERELConfProxy oQUABERELConfProxy { get; set; }

        /// <summary>
        /// Request payloads, each sent as it stands at call time: inputConfig serves the six
        /// configuration calls and SetCollections, inputEula both GetEula and GetLogo, inputPukCode
        /// both CheckExistingAgent and RegisterAgent, inputOperation both GetOperations and
        /// SetOperations, inputConnexion CheckServerName, inputServer GetServerVersion and
        /// inputLastDate SetLastDate.
        /// </summary>
        public ElmeFen.AgentConfiguration inputConfig;
        public ElmeFen.AgentConnexion inputConnexion;
        public ElmeFen.AgentPukCode inputPukCode;
        public ElmeFen.AgentOperation inputOperation;
        public ElmeFen.AgentLastDate inputLastDate;
        public ElmeFen.ServerInformation inputServer;
        public ElmeFen.AgentEula inputEula;

        public string UserAgent { get; set; }
        /// <summary>
        /// Service address: parsed into the endpoint on every call, and also used to find the
        /// service point whose connection group is closed before a retry.
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// Name of the connection group closed on the service point for Url before a call is
        /// retried.
        /// </summary>
        public string ConnectionGroupName { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Replaced by a new client at the start of every public call, so each call uses the
        /// client, endpoint and behaviors built for it.
        /// </summary>
        private ElmeFen.ElmeFenSoapClient elmeFenSoapClient;
        
        /// <summary>
        /// Runs at the start of every public call, so a change to Url or to the proxy settings
        /// takes effect on the next call. The proxy settings are read only once, when
        /// oQUABERELConfProxy is still null, and are then kept.
        /// </summary>
        private void ConfigureUrlAndProxy()
        {
            // The binding comes from the ElmeFenSoap endpoint configuration, while the address
            // comes from the current Url.
            ElmeFen.ElmeFenSoapClient.EndpointConfiguration conf = ElmeFen.ElmeFenSoapClient.EndpointConfiguration.ElmeFenSoap;
            System.ServiceModel.EndpointAddress endpointAddress = new EndpointAddress(Url);
            elmeFenSoapClient = new ElmeFen.ElmeFenSoapClient(conf, endpointAddress);

            // Each new client gets its own behavior wrapping a new TelemetryHeaderInjector; it is
            // added before the proxy check, so it is present with or without a proxy.
            TelemetryHeaderInjector telemetryHeaderInjector = new TelemetryHeaderInjector();
            SoapClientBehaviorInjector soapClientBehaviorInjector = new SoapClientBehaviorInjector(telemetryHeaderInjector);
            elmeFenSoapClient.Endpoint.EndpointBehaviors.Add(soapClientBehaviorInjector);

            if (oQUABERELConfProxy == null)
            {
                oQUABERELConfProxy = new Config.QUABERELConfProxy(new KDCII.Functions.AppTrace());
                oQUABERELConfProxy.GetProxy();
            }

            // With no proxy in use, the method stops here and the binding keeps the settings it
            // got from the endpoint configuration.
            if (!oQUABERELConfProxy.ProxyUsed)
                return;

            HttpTransportSecurity httpTransportSecurity = new HttpTransportSecurity();

            Uri proxyUri = new Uri($"http://{oQUABERELConfProxy.ProxyName}:{oQUABERELConfProxy.ProxyPort}");

            // With authentication, an empty or null domain selects Basic and puts login and
            // password into the user name credentials, while a domain selects NTLM with a Windows
            // NetworkCredential. Without authentication no proxy credentials are sent.
            if (oQUABERELConfProxy.ProxyAuthentication)
            {
                if (string.IsNullOrEmpty(oQUABERELConfProxy.ProxyDomain))
                {
                    httpTransportSecurity.ProxyCredentialType = HttpProxyCredentialType.Basic;
                    elmeFenSoapClient.ClientCredentials.UserName.UserName = oQUABERELConfProxy.ProxyLogin;
                    elmeFenSoapClient.ClientCredentials.UserName.Password = oQUABERELConfProxy.ProxyPassword;
                }
                else
                {
                    httpTransportSecurity.ProxyCredentialType = HttpProxyCredentialType.Ntlm;
                    elmeFenSoapClient.ClientCredentials.Windows.ClientCredential = new NetworkCredential(oQUABERELConfProxy.ProxyLogin, oQUABERELConfProxy.ProxyPassword, oQUABERELConfProxy.ProxyDomain);
                }
            }
            else
            {
                httpTransportSecurity.ProxyCredentialType = HttpProxyCredentialType.None;
            }

            System.Uri uri = endpointAddress.Uri;
            // Which cast is used depends on the URL scheme. The binding chosen for ElmeFenSoap
            // must match that scheme, otherwise `as` returns null and the next line throws a
            // NullReferenceException.
            if(uri.Scheme == "https")
            {
                System.ServiceModel.BasicHttpsBinding bind = elmeFenSoapClient.Endpoint.Binding as System.ServiceModel.BasicHttpsBinding;
                // The default system proxy is switched off so the explicit ProxyAddress applies;
                // Transport mode keeps TLS to the server and carries the proxy credential type set
                // above.
                bind.UseDefaultWebProxy = false;
                bind.Security.Mode = System.ServiceModel.BasicHttpsSecurityMode.Transport;
                bind.ProxyAddress = proxyUri;
                bind.Security.Transport = httpTransportSecurity;
            }
            else
            {
                System.ServiceModel.BasicHttpBinding bind = elmeFenSoapClient.Endpoint.Binding as System.ServiceModel.BasicHttpBinding;
                bind.UseDefaultWebProxy = false;
                // For plain http, TransportCredentialOnly lets the proxy credential type apply
                // without transport encryption; the other settings match the https branch.
                bind.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.TransportCredentialOnly;
                bind.ProxyAddress = proxyUri;
                bind.Security.Transport = httpTransportSecurity;
            }
        }

        public ElmeFen.AgentConfiguration GetConfigDate()
        {
            ConfigureUrlAndProxy();
            // The configuration calls differ only in the operation name passed here; retry and
            // error handling live in CallEndpointWhichReturnsAgentConfiguration.
            return CallEndpointWhichReturnsAgentConfiguration("GetConfigDate");
        }

        public ElmeFen.AgentConfiguration GetConfiguration()
        {
            ConfigureUrlAndProxy();
            return CallEndpointWhichReturnsAgentConfiguration("GetConfiguration");
        }

        public ElmeFen.AgentEula GetEula()
        {
            ConfigureUrlAndProxy();

            string error = string.Empty;
            ElmeFen.AgentEula oEula = null;
            try
            {
                oEula = elmeFenSoapClient.GetEula(inputEula);
            }
            catch (Exception ex)
            {
                error = ex.ToString();
                // Only a connection-closed message, in English or French, leads to a retry:
                // closing the connection group for Url makes the second call open a new
                // connection, and any exception from that retry is not caught and reaches the
                // caller. Other exceptions are kept only as text in error.
                if (ex.Message.StartsWith("The underlying connection was closed") || ex.Message.StartsWith("La connexion sous-jacente a été fermée"))
                {
                    System.Net.ServicePointManager.FindServicePoint(new Uri(this.Url)).CloseConnectionGroup(this.ConnectionGroupName);
                    oEula = elmeFenSoapClient.GetEula(inputEula);
                }
            }
            // Null covers both a failed call that was not retried and a null reply; in the latter
            // case error is still empty, so the ArgumentException has an empty message.
            if (oEula == null)
            {
                throw new ArgumentException(error);
            }
            return oEula;
        }

        /// <summary>
        /// Sends the same inputEula payload as GetEula to the logo operation and returns the reply
        /// as an AgentEula, with the same retry and null handling.
        /// </summary>
        public ElmeFen.AgentEula GetLogo()
        {
            ConfigureUrlAndProxy();

            string error = string.Empty;
            ElmeFen.AgentEula oEula = null;
            try
            {
                oEula = elmeFenSoapClient.GetLogo(inputEula);
            }
            catch (Exception ex)
            {
                error = ex.ToString();
                if (ex.Message.StartsWith("The underlying connection was closed") || ex.Message.StartsWith("La connexion sous-jacente a été fermée"))
                {
                    System.Net.ServicePointManager.FindServicePoint(new Uri(this.Url)).CloseConnectionGroup(this.ConnectionGroupName);
                    oEula = elmeFenSoapClient.GetLogo(inputEula);
                }
            }
            if (oEula == null)
            {
                throw new ArgumentException(error);
            }
            return oEula;
        }

        public ElmeFen.AgentConfiguration SetConfiguration()
        {
            ConfigureUrlAndProxy();
            return CallEndpointWhichReturnsAgentConfiguration("SetConfiguration");
        }

        /// <summary>
        /// This method returns nothing and throws on failure. ProtocolException is rethrown, a
        /// closed connection is retried once, and any other exception is rethrown.
        /// </summary>
        public void SetCollections()
        {
            // An exception from building the client or loading proxy settings is thrown before the
            // try and is never retried.
            ConfigureUrlAndProxy();

            try
            {
                elmeFenSoapClient.SetCollections(inputConfig);
            }
            catch(ProtocolException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                // The match is on message text, so the retry happens only for the English or
                // French connection-closed wording; a failure in the retried call escapes this
                // catch.
                if (ex.Message.StartsWith("The underlying connection was closed") || ex.Message.StartsWith("La connexion sous-jacente a été fermée"))
                {
                    System.Net.ServicePointManager.FindServicePoint(new Uri(Url)).CloseConnectionGroup(ConnectionGroupName);
                    elmeFenSoapClient.SetCollections(inputConfig);
                }
                else
                    throw;
            }
        }

        public ElmeFen.AgentConfiguration SetCommunication()
        {
            ConfigureUrlAndProxy();
            return CallEndpointWhichReturnsAgentConfiguration("SetCommunication");
        }

        public ElmeFen.AgentConfiguration SetSchedulers()
        {
            ConfigureUrlAndProxy();
            return CallEndpointWhichReturnsAgentConfiguration("SetSchedulers");
        }

        public ElmeFen.AgentConfiguration SetSettings()
        {
            ConfigureUrlAndProxy();
            return CallEndpointWhichReturnsAgentConfiguration("SetSettings");
        }

        public ElmeFen.AgentConnexion CheckServerName()
        {
            ConfigureUrlAndProxy();

            string error = string.Empty;
            ElmeFen.AgentConnexion oElmeFenAgentConnexion = null;
            try
            {
                // Only connection-closed exceptions are caught, by the filter below; all others
                // propagate unchanged, and so does any exception from the retry.
                oElmeFenAgentConnexion = elmeFenSoapClient.CheckServerName(inputConnexion);
            }
            catch (Exception ex) when (ex.Message.StartsWith("The underlying connection was closed") || ex.Message.StartsWith("La connexion sous-jacente a été fermée"))
            {
                System.Net.ServicePointManager.FindServicePoint(new Uri(this.Url)).CloseConnectionGroup(this.ConnectionGroupName);
                oElmeFenAgentConnexion = elmeFenSoapClient.CheckServerName(inputConnexion);
            }
            // Unlike the other calls, a null reply is returned to the caller rather than turned
            // into an ArgumentException.
            return oElmeFenAgentConnexion;
        }

        /// <summary>
        /// Sends inputServer, with the same retry-once and null-to-ArgumentException handling as
        /// GetEula.
        /// </summary>
        public ElmeFen.ServerInformation GetServerVersion()
        {
            ConfigureUrlAndProxy();

            ElmeFen.ServerInformation oQuaberelServerRevision = null;
            string error = string.Empty;
            try
            {
                oQuaberelServerRevision = elmeFenSoapClient.GetServerVersion(inputServer);
            }
            catch (Exception ex)
            {
                error = ex.ToString();
                if (ex.Message.StartsWith("The underlying connection was closed") || ex.Message.StartsWith("La connexion sous-jacente a été fermée"))
                {
                    System.Net.ServicePointManager.FindServicePoint(new Uri(this.Url)).CloseConnectionGroup(this.ConnectionGroupName);
                    oQuaberelServerRevision = elmeFenSoapClient.GetServerVersion(inputServer);
                }
            }
            if (oQuaberelServerRevision == null)
            {
                throw new ArgumentException(error);
            }
            return oQuaberelServerRevision;
        }

        /// <summary>
        /// Sends inputPukCode, with the same retry-once and null-to-ArgumentException handling as
        /// GetEula.
        /// </summary>
        public ElmeFen.AgentPukCode CheckExistingAgent()
        {
            ConfigureUrlAndProxy();

            ElmeFen.AgentPukCode oElmeFenAgentPukCode = null;
            string error = string.Empty;
            try
            {
                oElmeFenAgentPukCode = elmeFenSoapClient.CheckExistingAgent(inputPukCode);
            }
            catch (Exception ex)
            {
                error = ex.ToString();
                if (ex.Message.StartsWith("The underlying connection was closed") || ex.Message.StartsWith("La connexion sous-jacente a été fermée"))
                {
                    System.Net.ServicePointManager.FindServicePoint(new Uri(this.Url)).CloseConnectionGroup(this.ConnectionGroupName);
                    oElmeFenAgentPukCode = elmeFenSoapClient.CheckExistingAgent(inputPukCode);
                }
            }
            if (oElmeFenAgentPukCode == null)
            {
                throw new ArgumentException(error);
            }
            return oElmeFenAgentPukCode;
        }

        /// <summary>
        /// Sends the same inputPukCode field as CheckExistingAgent, to the registration operation,
        /// with the same handling.
        /// </summary>
        public ElmeFen.AgentPukCode RegisterAgent()
        {
            ConfigureUrlAndProxy();

            ElmeFen.AgentPukCode oElmeFenAgentPukCode = null;
            string error = string.Empty;
            try
            {
                oElmeFenAgentPukCode = elmeFenSoapClient.RegisterAgent(inputPukCode);
            }
            catch (Exception ex)
            {
                error = ex.ToString();
                if (ex.Message.StartsWith("The underlying connection was closed") || ex.Message.StartsWith("La connexion sous-jacente a été fermée"))
                {
                    System.Net.ServicePointManager.FindServicePoint(new Uri(this.Url)).CloseConnectionGroup(this.ConnectionGroupName);
                    oElmeFenAgentPukCode = elmeFenSoapClient.RegisterAgent(inputPukCode);
                }
            }
            if (oElmeFenAgentPukCode == null)
            {
                throw new ArgumentException(error);
            }
            return oElmeFenAgentPukCode;
        }

        /// <summary>
        /// Sends inputOperation to the GetOperations operation; retry and null handling match
        /// GetEula.
        /// </summary>
        public ElmeFen.AgentOperation GetOperations()
        {
            ConfigureUrlAndProxy();

            ElmeFen.AgentOperation oElmeFenAgentOperation = null;
            string error = string.Empty;
            try
            {
                oElmeFenAgentOperation = elmeFenSoapClient.GetOperations(inputOperation);
            }
            catch (Exception ex)
            {
                error = ex.ToString();
                if (ex.Message.StartsWith("The underlying connection was closed") || ex.Message.StartsWith("La connexion sous-jacente a été fermée"))
                {
                    System.Net.ServicePointManager.FindServicePoint(new Uri(this.Url)).CloseConnectionGroup(this.ConnectionGroupName);
                    oElmeFenAgentOperation = elmeFenSoapClient.GetOperations(inputOperation);
                }
            }
            if (oElmeFenAgentOperation == null)
            {
                throw new ArgumentException(error);
            }
            return oElmeFenAgentOperation;
        }

        /// <summary>
        /// Shares inputOperation with GetOperations, so the caller must set its content before each
        /// call, since the same field feeds both.
        /// </summary>
        public ElmeFen.AgentOperation SetOperations()
        {
            ConfigureUrlAndProxy();

            ElmeFen.AgentOperation oElmeFenAgentOperation = null;
            string error = string.Empty;
            try
            {
                oElmeFenAgentOperation = elmeFenSoapClient.SetOperations(inputOperation);
            }
            catch (Exception ex)
            {
                error = ex.ToString();
                if (ex.Message.StartsWith("The underlying connection was closed") || ex.Message.StartsWith("La connexion sous-jacente a été fermée"))
                {
                    System.Net.ServicePointManager.FindServicePoint(new Uri(this.Url)).CloseConnectionGroup(this.ConnectionGroupName);
                    oElmeFenAgentOperation = elmeFenSoapClient.SetOperations(inputOperation);
                }
            }
            if (oElmeFenAgentOperation == null)
            {
                throw new ArgumentException(error);
            }
            return oElmeFenAgentOperation;
        }

        /// <summary>
        /// Sends inputLastDate, with the same retry-once and null-to-ArgumentException handling.
        /// </summary>
        public ElmeFen.AgentLastDate SetLastDate()
        {
            ConfigureUrlAndProxy();

            ElmeFen.AgentLastDate oElmeFenAgentLastDate = null;
            string error = string.Empty;
            try
            {
                oElmeFenAgentLastDate = elmeFenSoapClient.SetLastDate(inputLastDate);
            }
            catch (Exception ex)
            {
                error = ex.ToString();
                if (ex.Message.StartsWith("The underlying connection was closed") || ex.Message.StartsWith("La connexion sous-jacente a été fermée"))
                {
                    System.Net.ServicePointManager.FindServicePoint(new Uri(this.Url)).CloseConnectionGroup(this.ConnectionGroupName);
                    oElmeFenAgentLastDate = elmeFenSoapClient.SetLastDate(inputLastDate);
                }
            }
            if (oElmeFenAgentLastDate == null)
            {
                throw new ArgumentException(error);
            }
            return oElmeFenAgentLastDate;
        }

        /// <summary>
        /// Shared handling for the six configuration operations. Unlike the other methods it
        /// records only ex.Message, not ex.ToString(), so the ArgumentException for a failed call
        /// holds the message without stack trace or inner exceptions.
        /// </summary>
        private ElmeFen.AgentConfiguration CallEndpointWhichReturnsAgentConfiguration(string endpoint)
        {
            string errorMessage = string.Empty;
            ElmeFen.AgentConfiguration agentConfiguration = null;
            try
            {
                agentConfiguration = CallConfigurationEndpointAgainstStringEndpoint(endpoint);
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                if (ex.Message.StartsWith("The underlying connection was closed") ||
                    ex.Message.StartsWith("La connexion sous-jacente a été fermée"))
                {
                    System.Net.ServicePointManager.FindServicePoint(new Uri(this.Url)).CloseConnectionGroup(this.ConnectionGroupName);
                    // The retry goes through the same dispatcher with the same name and the same
                    // client; its exceptions are not caught.
                    agentConfiguration = CallConfigurationEndpointAgainstStringEndpoint(endpoint);
                }
            }

            if (agentConfiguration == null)
            {
                throw new ArgumentException(errorMessage);
            }
            return agentConfiguration;
        }

        /// <summary>
        /// Maps an operation name to the matching client call with inputConfig; e.g. SetSchedulers
        /// sends inputConfig to the SetSchedulers operation. Names are matched case-sensitively.
        /// </summary>
        private ElmeFen.AgentConfiguration CallConfigurationEndpointAgainstStringEndpoint(string endpoint)
        {
            ElmeFen.AgentConfiguration agentConnexion;
            switch (endpoint)
            {
                case "GetConfigDate":
                    agentConnexion = elmeFenSoapClient.GetConfigDate(inputConfig);
                    break;
                case "GetConfiguration":
                    agentConnexion = elmeFenSoapClient.GetConfiguration(inputConfig);
                    break;
                case "SetConfiguration":
                    agentConnexion = elmeFenSoapClient.SetConfiguration(inputConfig);
                    break;
                case "SetCommunication":
                    agentConnexion = elmeFenSoapClient.SetCommunication(inputConfig);
                    break;
                case "SetSchedulers":
                    agentConnexion = elmeFenSoapClient.SetSchedulers(inputConfig);
                    break;
                case "SetSettings":
                    agentConnexion = elmeFenSoapClient.SetSettings(inputConfig);
                    break;
                // An unknown name yields null, which CallEndpointWhichReturnsAgentConfiguration
                // turns into an ArgumentException with an empty message.
                default:
                    agentConnexion = null;
                    break;
            }

            return agentConnexion;
        }

        #endregion
    }
}
