// Stands in for the SNMP library the code was written against (namespace CSnmp): written from its
// callers and from RFC 1157, 3416, 3412, 3414, 3826 and 7860.
namespace CSnmp
{
    /// <summary>
    /// msgSecurityParameters of the User-based Security Model (RFC 3414 2.4).
    /// </summary>
    public class UsmSecurityParameters
    {
        internal UsmSecurityParameters()
        {
            EngineId = new OctetString();
            SecurityName = new OctetString();
            AuthenticationParameters = new OctetString();
            PrivacyParameters = new OctetString();
        }

        /// <summary>msgAuthoritativeEngineID.</summary>
        public OctetString EngineId { get; set; }

        /// <summary>msgAuthoritativeEngineBoots.</summary>
        public int EngineBoots { get; set; }

        /// <summary>msgAuthoritativeEngineTime.</summary>
        public int EngineTime { get; set; }

        /// <summary>msgUserName.</summary>
        internal OctetString SecurityName { get; set; }

        internal OctetString AuthenticationParameters { get; set; }

        internal OctetString PrivacyParameters { get; set; }
    }

    /// <summary>
    /// SNMPv3 message (RFC 3412 6) with the USM security parameters and the scoped PDU.
    /// </summary>
    public class SnmpV3Packet : SnmpPacket
    {
        private const byte FlagAuth = 0x01;
        private const byte FlagPriv = 0x02;
        private const byte FlagReportable = 0x04;
        private const int UsmSecurityModel = 3;

        internal SnmpV3Packet()
            : base(SnmpVersion.Ver3)
        {
            USM = new UsmSecurityParameters();
            ContextEngineId = new OctetString();
            ContextName = new OctetString();
            MaxMessageSize = 65507;
            Reportable = true;
        }

        public UsmSecurityParameters USM { get; private set; }

        /// <summary>msgMaxSize of the sender.</summary>
        public int MaxMessageSize { get; set; }

        internal int MessageId { get; set; }

        internal bool Authenticated { get; set; }

        internal bool Private { get; set; }

        internal bool Reportable { get; set; }

        internal OctetString ContextEngineId { get; set; }

        internal OctetString ContextName { get; set; }

        /// <summary>True when the report is the agent's answer to an unknown engine id.</summary>
        internal bool IsReportOf(Oid counter)
        {
            return Pdu.Type == PduType.Report && Pdu.VbList.Count > 0 && Pdu.VbList[0].Oid == counter;
        }

        /// <summary>Encodes, encrypts and authenticates the message with the parameters' keys.</summary>
        internal byte[] Encode(SecureAgentParameters parameters)
        {
            List<byte> scoped = new List<byte>();
            ContextEngineId.Encode(scoped);
            ContextName.Encode(scoped);
            Pdu.Encode(scoped);
            byte[] scopedPdu = Ber.Tlv(AsnType.SEQUENCE, scoped);

            byte[] msgData;
            if (Private)
            {
                byte[] key = parameters.PrivacyKey(USM.EngineId);
                byte[] encrypted = UsmCrypto.Encrypt(parameters.Privacy, key, USM.EngineBoots, USM.EngineTime,
                    parameters.NextSalt(), scopedPdu, out byte[] privParameters);
                USM.PrivacyParameters = new OctetString(privParameters);
                msgData = Ber.Tlv(AsnType.OCTETSTRING, encrypted);
            }
            else
            {
                USM.PrivacyParameters = new OctetString();
                msgData = scopedPdu;
            }

            int macLength = Authenticated ? UsmCrypto.AuthParametersLength(parameters.Authentication) : 0;
            List<byte> usmBefore = new List<byte>();
            USM.EngineId.Encode(usmBefore);
            Ber.WriteInteger(usmBefore, AsnType.INTEGER, USM.EngineBoots);
            Ber.WriteInteger(usmBefore, AsnType.INTEGER, USM.EngineTime);
            USM.SecurityName.Encode(usmBefore);
            List<byte> usmContent = new List<byte>(usmBefore);
            Ber.WriteTlv(usmContent, AsnType.OCTETSTRING, new byte[macLength]);
            USM.PrivacyParameters.Encode(usmContent);
            byte[] usm = Ber.Tlv(AsnType.SEQUENCE, usmContent);
            byte[] securityParameters = Ber.Tlv(AsnType.OCTETSTRING, usm);

            List<byte> header = new List<byte>();
            Ber.WriteInteger(header, AsnType.INTEGER, MessageId);
            Ber.WriteInteger(header, AsnType.INTEGER, MaxMessageSize);
            byte flags = (byte)((Authenticated ? FlagAuth : 0) | (Private ? FlagPriv : 0) | (Reportable ? FlagReportable : 0));
            Ber.WriteTlv(header, AsnType.OCTETSTRING, new[] { flags });
            Ber.WriteInteger(header, AsnType.INTEGER, UsmSecurityModel);

            List<byte> message = new List<byte>();
            Ber.WriteInteger(message, AsnType.INTEGER, (int)SnmpVersion.Ver3);
            int versionLength = message.Count;
            Ber.WriteTlv(message, AsnType.SEQUENCE, header);
            int headerLength = message.Count - versionLength;
            message.AddRange(securityParameters);
            message.AddRange(msgData);
            byte[] whole = Ber.Tlv(AsnType.SEQUENCE, message);

            if (Authenticated)
            {
                // Position of the MAC: message header, version, header data, the two security
                // parameter headers, the USM fields before it and its own header.
                int offset = Ber.HeaderLength(message.Count) + versionLength + headerLength
                    + Ber.HeaderLength(usm.Length) + Ber.HeaderLength(usmContent.Count)
                    + usmBefore.Count + Ber.HeaderLength(macLength);
                byte[] mac = UsmCrypto.Authenticate(parameters.Authentication, parameters.AuthenticationKey(USM.EngineId), whole, whole.Length);
                mac.CopyTo(whole, offset);
                USM.AuthenticationParameters = new OctetString(mac);
            }
            return whole;
        }

        /// <summary>
        /// Decodes a received reply to the given message, checking its MAC and decrypting it with
        /// the parameters' secrets when its flags say so; null for a reply to another message.
        /// </summary>
        internal static SnmpV3Packet Decode(byte[] data, int length, SecureAgentParameters parameters, int expectedMessageId)
        {
            SnmpV3Packet packet = new SnmpV3Packet();
            BerReader reader = new BerReader(data, 0, length);
            reader.ReadHeader(AsnType.SEQUENCE);
            if (reader.ReadInteger() != (int)SnmpVersion.Ver3)
                throw new SnmpException("Not an SNMPv3 message", AsyncRequestResult.DecodeError);

            reader.ReadHeader(AsnType.SEQUENCE);
            packet.MessageId = reader.ReadInteger();
            // Replies to other messages are not looked into.
            if (packet.MessageId != expectedMessageId)
                return null;
            packet.MaxMessageSize = reader.ReadInteger();
            byte[] flags = reader.ReadOctets(AsnType.OCTETSTRING);
            if (flags.Length != 1)
                throw new SnmpException("Invalid msgFlags", AsyncRequestResult.DecodeError);
            packet.Authenticated = (flags[0] & FlagAuth) != 0;
            packet.Private = (flags[0] & FlagPriv) != 0;
            packet.Reportable = (flags[0] & FlagReportable) != 0;
            if (reader.ReadInteger() != UsmSecurityModel)
                throw new SnmpException("Security model other than USM", AsyncRequestResult.DecodeError);

            reader.ReadHeader(AsnType.OCTETSTRING);
            reader.ReadHeader(AsnType.SEQUENCE);
            packet.USM.EngineId = new OctetString(reader.ReadOctets(AsnType.OCTETSTRING));
            packet.USM.EngineBoots = reader.ReadInteger();
            packet.USM.EngineTime = reader.ReadInteger();
            packet.USM.SecurityName = new OctetString(reader.ReadOctets(AsnType.OCTETSTRING));
            byte[] mac = reader.ReadOctets(AsnType.OCTETSTRING);
            int macOffset = reader.Offset - mac.Length;
            packet.USM.AuthenticationParameters = new OctetString(mac);
            packet.USM.PrivacyParameters = new OctetString(reader.ReadOctets(AsnType.OCTETSTRING));

            if (packet.Authenticated)
            {
                if (!parameters.HasAuthentication || mac.Length != UsmCrypto.AuthParametersLength(parameters.Authentication))
                    throw new SnmpException("Authenticated reply without a matching digest", AsyncRequestResult.AuthenticationError);
                byte[] copy = new byte[length];
                Array.Copy(data, copy, length);
                Array.Clear(copy, macOffset, mac.Length);
                byte[] expected = UsmCrypto.Authenticate(parameters.Authentication,
                    parameters.AuthenticationKey(packet.USM.EngineId), copy, length);
                if (!expected.SequenceEqual(mac))
                    throw new SnmpException("Reply failed authentication", AsyncRequestResult.AuthenticationError);
            }
            else if (packet.Private)
            {
                throw new SnmpException("Encrypted reply without authentication", AsyncRequestResult.DecodeError);
            }

            BerReader scoped = reader;
            if (packet.Private)
            {
                if (!parameters.HasPrivacy)
                    throw new SnmpException("Encrypted reply without a privacy protocol", AsyncRequestResult.PrivacyError);
                byte[] encrypted = reader.ReadOctets(AsnType.OCTETSTRING);
                byte[] plain = UsmCrypto.Decrypt(parameters.Privacy, parameters.PrivacyKey(packet.USM.EngineId),
                    packet.USM.EngineBoots, packet.USM.EngineTime, packet.USM.PrivacyParameters.ToArray(), encrypted);
                scoped = new BerReader(plain, 0, plain.Length);
            }
            // Any padding after the scoped PDU (DES) is left unread.
            scoped.ReadHeader(AsnType.SEQUENCE);
            packet.ContextEngineId = new OctetString(scoped.ReadOctets(AsnType.OCTETSTRING));
            packet.ContextName = new OctetString(scoped.ReadOctets(AsnType.OCTETSTRING));
            packet.Pdu = Pdu.Decode(scoped);
            return packet;
        }
    }
}
