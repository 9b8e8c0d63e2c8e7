// Stands in for the SNMP library the code was written against (namespace CSnmp): written from its
// callers and from RFC 1157, 3416, 3412, 3414, 3826 and 7860.
namespace CSnmp
{
    /// <summary>
    /// Raised by UdpTarget when a request cannot be completed: timeout after the retries,
    /// invalid parameters, undecodable or unauthentic replies.
    /// </summary>
    public class SnmpException : Exception
    {
        public SnmpException(string message, AsyncRequestResult result)
            : base(message)
        {
            Result = result;
        }

        /// <summary>What went wrong.</summary>
        public AsyncRequestResult Result { get; private set; }
    }
}
