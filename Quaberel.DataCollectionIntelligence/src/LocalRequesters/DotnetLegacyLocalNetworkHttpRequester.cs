/*
 * Sends GET requests to a device on the local network with HttpWebRequest, times each call in
 * milliseconds and turns the reply into a QuaberelHttpResponseMessage through
 * QuaberelHttpResponseMessageMapper. Get uses plain http. GetWithSSL uses https: it first calls
 * SSLStatusOn, which widens the process-wide ServicePointManager protocol set and installs a
 * certificate callback that returns true, and its finally block calls SSLStatusOff to clear that
 * callback again. Failures reach the caller as QuaberelHttpRequestException.
 */
using Quaberel.DataCollectionIntelligence.Exceptions;
using Quaberel.DataCollectionIntelligence.Interfaces;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Services;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Quaberel.DataCollectionIntelligence.LocalRequesters
{
    /// <summary>
    /// Requester para hacer peticiones local del DCI a los dispositivos en la red local usando .NET Framework
    /// </summary>
    public class DotnetLegacyLocalNetworkHttpRequester : IHttpRequester
    {
        /// <summary>
        /// Inteliga HTTP Request para obtener la URL requerida en local con .Net Framework
        /// </summary>
        /// <param name="ip">Ip del dispositivo que se ejecuta el comando </param>
        /// <param name="url">URL donde se ejecuta el comando</param>
        /// <returns></returns>
        public QuaberelHttpResponseMessage GetWithSSL(string ip, string url,int encoding= 65001)
        {
            string request = "https://" + ip + "/" + url?.TrimStart('/');
            HttpWebResponse response = null;
            string respuesta = "";
            long tiempo = 0;
            try
            {
                // Must run before the request is created so the protocol set and certificate
                // callback are already in place; the finally block later undoes only the callback.
                SSLStatusOn();
                try
                {
                    Stopwatch sw = new Stopwatch();
                    sw.Start();
                    var webRequest = (HttpWebRequest)WebRequest.Create(request);

                    // GetResponse throws WebException for error status codes as well as for
                    // transport failures, so only successful replies reach the mapper below.
                    response = (HttpWebResponse)webRequest.GetResponse();
                    using (Stream stream = response.GetResponseStream())
                    {
                        // The body is decoded with the code page passed in encoding; a code page
                        // the runtime does not know makes GetEncoding throw, and the outer catch
                        // wraps that exception.
                        StreamReader sr = new StreamReader(stream, Encoding.GetEncoding(encoding));
                        respuesta = sr.ReadToEnd();
                    }
                    sw.Stop();
                    tiempo = sw.ElapsedMilliseconds;
                }
                catch (WebException webEx)
                {
                    // A failed TLS handshake gets exactly one retry, with the process-wide
                    // protocol set narrowed to Tls alone. That setting is still in effect after
                    // the method returns, because SSLStatusOff does not touch SecurityProtocol. If
                    // the retry also fails, its exception goes to the outer catch.
                    if (webEx.Status == WebExceptionStatus.SecureChannelFailure)
                    {
                        ServicePointManager.Expect100Continue = true;
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;
                        Stopwatch sw = new Stopwatch();
                        sw.Start();
                        var webRequest = (HttpWebRequest)WebRequest.Create(request);
                        response = (HttpWebResponse)webRequest.GetResponse();
                        using (Stream stream = response.GetResponseStream())
                        {
                            StreamReader sr = new StreamReader(stream, Encoding.GetEncoding(encoding));
                            respuesta = sr.ReadToEnd();
                        }
                        sw.Stop();
                        tiempo = sw.ElapsedMilliseconds;

                    }
                    else
                    {
                        // Every other status, including protocol errors, is wrapped here and then
                        // wrapped again by the outer catch, so the caller gets a
                        // QuaberelHttpRequestException whose inner exception is this one.
                        throw new QuaberelHttpRequestException(webEx.Message, webEx.InnerException);
                    }
                }
                return QuaberelHttpResponseMessageMapper.MapFromLegacyDotnetFrameworkClients(response.StatusCode, respuesta, response.StatusDescription, tiempo);
            }
            catch (Exception ex)
            {
                throw new QuaberelHttpRequestException(ex.Message, ex);
            }
            finally
            {
                // Runs on success and on failure. Because ServicePointManager is shared, clearing
                // the callback here also affects any other request running in the process at the
                // same moment.
                SSLStatusOff();
            }
        }
        /// <summary>
        /// Inteliga HTTP Request para obtener la URL requerida en local con .Net Framework
        /// </summary>
        /// <param name="ip">Ip del dispositivo que se ejecuta el comando </param>
        /// <param name="url">URL donde se ejecuta el comando</param>
        /// <returns></returns>
        public QuaberelHttpResponseMessage Get(string ip, string url,int encoding=65001)
        {
            string request = "http://" + ip + "/" + url?.TrimStart('/');
            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                var webRequest = (HttpWebRequest)WebRequest.Create(request);
                HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse();
                string respuesta="";
                using (Stream stream = response.GetResponseStream())
                {
                    StreamReader sr = new StreamReader(stream, Encoding.GetEncoding(encoding));
                    respuesta = sr.ReadToEnd();
                }
                sw.Stop();
                long tiempo = sw.ElapsedMilliseconds;
                return QuaberelHttpResponseMessageMapper.MapFromLegacyDotnetFrameworkClients(response.StatusCode, respuesta, response.StatusDescription, tiempo);
            }
            catch (Exception ex)
            {
                // Only the caught exception's inner exception is attached, so when it has none the
                // wrapper carries just the message.
                throw new QuaberelHttpRequestException(ex.Message, ex.InnerException);
            }
        }
        #region Métodos privados
        /// <summary>
        /// Activa el validador de los certificados SSL
        /// </summary>
        private void SSLStatusOn()
        {
            // First resets the protocol set to the operating-system default, and each later block
            // ORs in one more protocol. Every step sits in its own try, so a value the runtime
            // rejects is skipped without stopping the rest.
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.SystemDefault;
            }
            catch (Exception)
            {
            }
            try
            {
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Ssl3;
            }
            catch (Exception)
            {
            }
            try
            {
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls;
            }
            catch (Exception)
            {
            }
            try
            {
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11;
            }
            catch (Exception)
            {
            }
            try
            {
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            }
            catch (Exception)
            {
            }
            try
            {
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls13;
            }
            catch (Exception)
            {
            }
            // ValidateServerCertificate returns true whatever the policy errors are, so the
            // handshake does not fail on a certificate that the device presents but the chain
            // check rejects.
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
        }
        /// <summary>
        /// Desactiva el validador de los certificados SSL
        /// </summary>
        public void SSLStatusOff()
        {
            ServicePointManager.ServerCertificateValidationCallback = null;
        }
        private bool ValidateServerCertificate(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors error)
        {
            return true;
        }
        #endregion
    }
}
