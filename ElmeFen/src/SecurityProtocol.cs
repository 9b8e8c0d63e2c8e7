namespace QUABEREL
{
    /// <summary>
    /// The SSL security protocol to use for web requests. Uses enum values from .NET framework.
    /// </summary>
    public enum SecurityProtocol
    {
        // ReSharper disable InconsistentNaming

        /// <summary>
        /// Specifies which protocol does this application framework use.
        /// </summary>
        SystemDefault = 0,
        /// <summary>
        /// Specifies the Secure Socket Layer (SSL) 3.0 security protocol. SSL 3.0 has been superseded by the Transport Layer Security (TLS) protocol and is provided for backward compatibility only.
        /// </summary>
        Ssl3 = System.Net.SecurityProtocolType.Ssl3,

        /// <summary>
        /// Specifies the Transport Layer Security (TLS) 1.0 security protocol. The TLS 1.0 protocol is defined in IETF RFC 2246
        /// </summary>
        Tls = System.Net.SecurityProtocolType.Tls,

        /// <summary>
        /// Specifies the Transport Layer Security (TLS) 1.1 security protocol. The TLS 1.1 protocol is defined in IETF RFC 4346. On Windows systems, this value is supported only on Windows 7 and later.
        /// </summary>
        Tls11 = System.Net.SecurityProtocolType.Tls11,

        /// <summary>
        /// Specifies the Transport Layer Security (TLS) 1.2 security protocol. The TLS 1.2 protocol is defined in IETF RFC 5246. On Windows systems, this value is supported only on Windows 7 and later.
        /// </summary>
        Tls12 = System.Net.SecurityProtocolType.Tls12,
        /// <summary>
        /// Specifies the Transport Layer Security (TLS) 1.3 security protocol. The TLS 1.3 protocol is defined in IETF RFC 8446.
        /// </summary>
        Tls13 = 12288

        // ReSharper restore InconsistentNaming
    }
}
