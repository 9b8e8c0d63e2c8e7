/*
 * Wraps the generated HttpUploadSoapClient, so each operation builds a new client for Url and,
 * when the proxy config says so, routes it through an explicit proxy with the configured
 * credentials. SecurityMethod and HttpUploadFile both send AuthHeaderCSValue as the SOAP header.
 * Each retries once on the same client when the connection was closed, which is recognised by an
 * English or French exception message prefix.
 */
using QUABEREL.Config;
using QUABEREL.HttpUpload;
using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml.Serialization;

namespace QUABEREL.Send
{
    /// <summary>
    /// Wraps the generated SOAP client. Url, AuthHeaderCSValue and optionally oQUABERELConfProxy
    /// must be set before a call, because each call builds a new client from them.
    /// </summary>
    public class UploadHttp
    {
        public String UserAgent { get; set; }
        public WebProxy Proxy { get; set; }
        public QUABERELConfProxy oQUABERELConfProxy { get; set; }
        public String Url { get; set; }
        public String ConnectionGroupName { get; set; }
        /// <summary>
        /// A public field rather than a property; it is sent as the header on every call and stays
        /// null if never set.
        /// </summary>
        public AuthHeaderCS AuthHeaderCSValue;

        /// <summary>
        /// Replaced by a new client on every call to ConfigureUrlAndProxy.
        /// </summary>
        private HttpUploadSoapClient quaberelHttpUploadSoapClient;

        // Constructeur par défaut
        public UploadHttp()
        {
        }

        // Méthode pour configurer l'URL et le proxy dans le client SOAP
        private void ConfigureUrlAndProxy()
        {
            // The endpoint configuration supplies the binding, and the address built from Url
            // replaces the generated one.
            var endpointConfiguration = HttpUploadSoapClient.EndpointConfiguration.HttpUploadSoap;

            // Configurer l'URL dynamiquement
            EndpointAddress endpointAddress = new EndpointAddress(this.Url);
            quaberelHttpUploadSoapClient = new HttpUploadSoapClient(endpointConfiguration, endpointAddress);

            // Configurer le proxy si nécessaire
            if (oQUABERELConfProxy == null)
            {
                // Falls back to loading the proxy config with a new AppTrace, so its output does
                // not reach the caller's trace. The loaded object is kept for later calls.
                oQUABERELConfProxy = new QUABERELConfProxy(new Quaberel.DataCollectionIntelligence.Functions.AppTrace());
                oQUABERELConfProxy.GetProxy();
            }

            if (oQUABERELConfProxy.ProxyUsed)
            {
                // Configurer le proxy derrière l'endpoint
                HttpTransportSecurity proxySecurity = new HttpTransportSecurity();
                Uri proxyUri = new Uri($"http://{oQUABERELConfProxy.ProxyName}:{oQUABERELConfProxy.ProxyPort}");

                if (oQUABERELConfProxy.ProxyAuthentication)
                {
                    // With no domain, Basic with user name credentials is used; with a domain,
                    // NTLM with a Windows NetworkCredential.
                    if (String.IsNullOrEmpty(oQUABERELConfProxy.ProxyDomain))
                    {
                        proxySecurity.ProxyCredentialType = HttpProxyCredentialType.Basic;
                        quaberelHttpUploadSoapClient.ClientCredentials.UserName.UserName = oQUABERELConfProxy.ProxyLogin;
                        quaberelHttpUploadSoapClient.ClientCredentials.UserName.Password = oQUABERELConfProxy.ProxyPassword;
                    }
                    else
                    {
                        proxySecurity.ProxyCredentialType = HttpProxyCredentialType.Ntlm;
                        quaberelHttpUploadSoapClient.ClientCredentials.Windows.ClientCredential = new NetworkCredential(
                            oQUABERELConfProxy.ProxyLogin,
                            oQUABERELConfProxy.ProxyPassword,
                            oQUABERELConfProxy.ProxyDomain);
                    }
                }
                else
                {
                    proxySecurity.ProxyCredentialType = HttpProxyCredentialType.None;
                }

                // Application du proxy sur le binding
                Binding binding = quaberelHttpUploadSoapClient.Endpoint.Binding;
                // The endpoint scheme decides which binding type is cast. UseDefaultWebProxy must
                // be false for ProxyAddress to be used. HTTPS keeps Transport security, while
                // plain HTTP uses TransportCredentialOnly, which carries HTTP credentials without
                // TLS.
                if (endpointAddress.Uri.Scheme == "https")
                {
                    BasicHttpsBinding httpsBinding = binding as BasicHttpsBinding;
                    httpsBinding.UseDefaultWebProxy = false;
                    httpsBinding.Security.Mode = BasicHttpsSecurityMode.Transport;
                    httpsBinding.ProxyAddress = proxyUri;
                    httpsBinding.Security.Transport = proxySecurity;
                }
                else
                {
                    BasicHttpBinding httpBinding = binding as BasicHttpBinding;
                    httpBinding.UseDefaultWebProxy = false;
                    httpBinding.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
                    httpBinding.ProxyAddress = proxyUri;
                    httpBinding.Security.Transport = proxySecurity;
                }
            }
        }

        // Méthode pour appeler SecurityMethod
        public HttpResponse SecurityMethod()
        {
            // Because a new client is built on every call, settings changed since the last call
            // take effect here.
            ConfigureUrlAndProxy();

            HttpResponse response = null;
            try
            {
                response = quaberelHttpUploadSoapClient.SecurityMethod(AuthHeaderCSValue);
            }
            catch (Exception ex) when (ex.Message.StartsWith("The underlying connection was closed") || ex.Message.StartsWith("La connexion sous-jacente a été fermée"))
            {
                // Retries once. An exception from the retry, or any other exception from the first
                // attempt, reaches the caller.
                response = quaberelHttpUploadSoapClient.SecurityMethod(AuthHeaderCSValue);
            }

            return response;
        }

        // Méthode pour appeler HttpUploadFile
        public HttpResponse HttpUploadFile([XmlElement(DataType = "base64Binary")] byte[] P_bFileStream, string P_sFileName, int P_iSentLength)
        {
            ConfigureUrlAndProxy();

            HttpResponse response = null;
            try
            {
                response = quaberelHttpUploadSoapClient.HttpUploadFile(AuthHeaderCSValue, P_bFileStream, P_sFileName, P_iSentLength);
            }
            catch(Exception e1)
            {
                // Unlike SecurityMethod, any other exception is caught here and the method returns
                // null. An exception thrown by the retry still reaches the caller.
                if(e1.Message.StartsWith("The underlying connection was closed") || e1.Message.StartsWith("La connexion sous-jacente a été fermée"))
                {
                    response = quaberelHttpUploadSoapClient.HttpUploadFile(AuthHeaderCSValue, P_bFileStream, P_sFileName, P_iSentLength);
                }
            }

            return response;
        }
    }
}
