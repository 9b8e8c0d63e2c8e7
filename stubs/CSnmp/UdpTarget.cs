// Stands in for the SNMP library the code was written against (namespace CSnmp): written from its
// callers and from RFC 1157, 3416, 3412, 3414, 3826 and 7860.
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace CSnmp
{
    /// <summary>
    /// An agent reached over UDP. Each request is sent, and sent again on silence, until the
    /// retries are spent: retries + 1 sends in all, each waiting Timeout milliseconds for the
    /// matching reply. Silence throws SnmpException with AsyncRequestResult.Timeout.
    /// </summary>
    public class UdpTarget : IDisposable
    {
        private static readonly Random messageIds = new Random();
        private Socket socket;

        public UdpTarget(IPAddress peer, int port, int timeout, int retries)
        {
            Address = peer;
            Port = port;
            Timeout = timeout;
            Retries = retries;
        }

        public IPAddress Address { get; }

        public int Port { get; }

        /// <summary>Milliseconds to wait for a reply to each send.</summary>
        public int Timeout { get; }

        /// <summary>Sends after the first one.</summary>
        public int Retries { get; }

        /// <summary>
        /// Sends the PDU with the parameters' version and security and returns the reply:
        /// SnmpV1Packet, SnmpV2Packet or SnmpV3Packet. A PDU with RequestId 0 gets a random one.
        /// For SNMPv3 a user whose agent was not discovered yet is discovered first, and the
        /// engine boots and time a reply carries are kept in the parameters.
        /// </summary>
        public SnmpPacket Request(Pdu pdu, IAgentParameters agentParameters)
        {
            if (pdu == null)
                throw new ArgumentNullException(nameof(pdu));
            if (agentParameters == null)
                throw new ArgumentNullException(nameof(agentParameters));
            if (!agentParameters.Valid())
                throw new SnmpException("Invalid agent parameters", AsyncRequestResult.EncodeError);
            if (pdu.RequestId == 0)
                pdu.RequestId = Pdu.NewRequestId();

            SecureAgentParameters secure = agentParameters as SecureAgentParameters;
            if (secure != null)
                return RequestV3(pdu, secure);

            SnmpCommunityPacket packet;
            if (agentParameters.Version == SnmpVersion.Ver1)
                packet = new SnmpV1Packet();
            else if (agentParameters.Version == SnmpVersion.Ver2)
                packet = new SnmpV2Packet();
            else
                throw new SnmpException("Community parameters of version " + agentParameters.Version, AsyncRequestResult.EncodeError);
            agentParameters.InitializePacket(packet);
            packet.Pdu = pdu;
            byte[] message = packet.Encode();

            int requestId = pdu.RequestId;
            SnmpVersion version = packet.Version;
            return Exchange(message, (data, length) =>
            {
                if (SnmpPacket.PeekVersion(data, length) != version)
                    return null;
                SnmpCommunityPacket reply = version == SnmpVersion.Ver1 ? (SnmpCommunityPacket)new SnmpV1Packet() : new SnmpV2Packet();
                reply.Decode(data, length);
                return reply.Pdu.RequestId == requestId ? reply : null;
            });
        }

        /// <summary>
        /// Learns the agent's engine id, boots and time (RFC 3414 4) into the parameters.
        /// False when the agent does not answer with them.
        /// </summary>
        public bool Discovery(SecureAgentParameters parameters)
        {
            if (parameters == null)
                return false;
            try
            {
                SnmpV3Packet reply = SendV3(new Pdu(PduType.Get) { RequestId = Pdu.NewRequestId() }, parameters, true);
                return reply.Pdu.Type == PduType.Report && parameters.IsDiscovered;
            }
            catch (SnmpException)
            {
                return false;
            }
        }

        private SnmpPacket RequestV3(Pdu pdu, SecureAgentParameters parameters)
        {
            // A named user needs the engine id first; an anonymous request is itself a probe.
            if (!parameters.IsDiscovered && parameters.SecurityName.Length > 0 && !Discovery(parameters))
                throw new SnmpException("SNMPv3 discovery failed", AsyncRequestResult.Timeout);
            return SendV3(pdu, parameters, false);
        }

        private SnmpV3Packet SendV3(Pdu pdu, SecureAgentParameters parameters, bool probe)
        {
            SnmpV3Packet packet = new SnmpV3Packet();
            if (probe)
            {
                // noAuthNoPriv, empty engine id and user name, no variable bindings.
                packet.MaxMessageSize = parameters.MaxMessageSize;
            }
            else
            {
                parameters.InitializePacket(packet);
            }
            lock (messageIds)
                packet.MessageId = messageIds.Next(1, int.MaxValue);
            packet.Pdu = pdu;
            byte[] message = packet.Encode(parameters);

            int messageId = packet.MessageId;
            bool authenticated = packet.Authenticated;
            return (SnmpV3Packet)Exchange(message, (data, length) =>
            {
                if (SnmpPacket.PeekVersion(data, length) != SnmpVersion.Ver3)
                    return null;
                SnmpV3Packet reply = SnmpV3Packet.Decode(data, length, parameters, messageId);
                if (reply == null)
                    return null;
                // A request that was authenticated accepts unauthenticated Reports only.
                if (authenticated && !reply.Authenticated && reply.Pdu.Type != PduType.Report)
                    return null;
                if (reply.Authenticated)
                    parameters.SetEngine(reply.USM.EngineId, reply.USM.EngineBoots, reply.USM.EngineTime);
                else if (reply.IsReportOf(SnmpConstants.usmStatsUnknownEngineIDs))
                    parameters.SetEngine(reply.USM.EngineId, reply.USM.EngineBoots, reply.USM.EngineTime);
                return reply;
            });
        }

        /// <summary>
        /// Sends the message up to Retries + 1 times and returns the first reply the filter
        /// accepts. Datagrams from other peers, and those the filter rejects or cannot decode,
        /// are ignored.
        /// </summary>
        private SnmpPacket Exchange(byte[] message, Func<byte[], int, SnmpPacket> accept)
        {
            if (socket == null)
                socket = new Socket(Address.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
            IPEndPoint peer = new IPEndPoint(Address, Port);
            byte[] buffer = new byte[65535];
            SnmpException lastError = null;

            for (int attempt = 0; attempt <= Math.Max(0, Retries); attempt++)
            {
                try
                {
                    socket.SendTo(message, peer);
                }
                catch (SocketException e)
                {
                    throw new SnmpException("Send failed: " + e.Message, AsyncRequestResult.SocketSendError);
                }

                Stopwatch wait = Stopwatch.StartNew();
                while (true)
                {
                    long left = Timeout - wait.ElapsedMilliseconds;
                    if (left <= 0)
                        break;
                    if (!socket.Poll((int)Math.Min(left * 1000, int.MaxValue), SelectMode.SelectRead))
                        break;
                    EndPoint from = new IPEndPoint(Address.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0);
                    int length;
                    try
                    {
                        length = socket.ReceiveFrom(buffer, ref from);
                    }
                    catch (SocketException)
                    {
                        // An ICMP error reported on the socket: keep waiting for the timeout.
                        continue;
                    }
                    if (!peer.Equals(from))
                        continue;
                    try
                    {
                        SnmpPacket reply = accept(buffer, length);
                        if (reply != null)
                            return reply;
                    }
                    catch (SnmpException e) when (e.Result == AsyncRequestResult.AuthenticationError)
                    {
                        // A reply to this very message that fails authentication: wrong secret.
                        throw;
                    }
                    catch (SnmpException e)
                    {
                        lastError = e;
                    }
                    catch (Exception e)
                    {
                        lastError = new SnmpException("Undecodable reply: " + e.Message, AsyncRequestResult.DecodeError);
                    }
                }
            }
            throw new SnmpException("No reply from " + peer + " after " + (Math.Max(0, Retries) + 1) + " tries"
                + (lastError != null ? " (" + lastError.Message + ")" : ""), AsyncRequestResult.Timeout);
        }

        public void Close()
        {
            if (socket != null)
            {
                socket.Close();
                socket = null;
            }
        }

        public void Dispose()
        {
            Close();
        }
    }
}
