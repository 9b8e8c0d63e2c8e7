using System;

namespace QUABEREL.Communication.Exceptions
{
    /// <summary>
    /// Thrown when the server keeps refusing the calls (HTTP 429 after every retry), so callers
    /// can keep the configuration and send it later.
    /// </summary>
    public class ServerUnreachableException : Exception
    {
        public ServerUnreachableException(string message) : base(message)
        {
        }
    }
}
