/*
 * Holds proxy options as plain settable properties: whether a proxy is used, its server name and
 * port, two boolean flags, and whether authentication with domain, login and password applies.
 */
using System;

namespace QUABEREL.Models
{
    public class ProxySettings
    {
        public bool IsProxyEnabled { get; set; }
        public String ProxyServerName { get; set; }
        public bool ProxyHttp10 { get; set; }
        public bool ProxyUserAgent { get; set; }
        public int ProxyServerPort { get; set; }
        public bool ProxyAuthentication { get; set; }
        public String ProxyDomain { get; set; }
        public String ProxyLogin { get; set; }
        public String ProxyPassword { get; set; }
    }
}
