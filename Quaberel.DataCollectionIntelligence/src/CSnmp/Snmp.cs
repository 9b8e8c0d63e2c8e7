/*
 * Result codes for an asynchronous SNMP request, plus two callbacks. The internal one receives the
 * raw received bytes with the peer and length, and the public one receives the parsed SnmpPacket.
 */
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;

namespace CSnmp
{
    public enum AsyncRequestResult
    {
        NoError = 0,
        RequestInProgress,
        Timeout,
        SocketSendError,
        SocketReceiveError,
        Terminated,
        NoDataReceived,
        AuthenticationError,
        PrivacyError,
        EncodeError,
        DecodeError
    }

    internal delegate void SnmpAsyncCallback(AsyncRequestResult status, IPEndPoint peer, byte[] buffer, int length);

    public delegate void SnmpAsyncResponse(AsyncRequestResult result, SnmpPacket packet);
}
