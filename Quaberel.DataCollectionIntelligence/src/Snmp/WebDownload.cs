/*
 * Extends WebClient so that each request it creates gets a timeout in milliseconds: 15 seconds by
 * default, or the value given to the constructor. Timeout can be changed between downloads, since
 * GetWebRequest reads it for every new request.
 */
using System;


using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Quaberel.DataCollectionIntelligence.Snmp
{
    public class WebDownload : WebClient
    {
        /// <summary>
        /// Time in milliseconds
        /// </summary>
        private int _timeout;

        /// <summary>
        /// Time in milliseconds
        /// </summary>
        public int Timeout
        {
            get
            {
                return _timeout;
            }
            set
            {
                _timeout = value;
            }
        }

        public WebDownload() : base()
        {
            this._timeout = 15 * 1000;
        }

        public WebDownload(int timeout) : base()
        {
            this._timeout = timeout;
        }
        protected override WebRequest GetWebRequest(Uri address)
        {
            // The timeout is applied here because WebClient builds a fresh WebRequest for each
            // call and has no timeout setting of its own.
            var result = base.GetWebRequest(address);
            result.Timeout = this._timeout;
            return result;
        }
    }
}
