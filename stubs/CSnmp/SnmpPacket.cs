// Stands in for the SNMP library the code was written against (namespace CSnmp): written from its
// callers and from RFC 1157, 3416, 3412, 3414, 3826 and 7860.
namespace CSnmp
{
    /// <summary>
    /// An SNMP message: the version, and the PDU it carries.
    /// </summary>
    public abstract class SnmpPacket
    {
        internal SnmpPacket(SnmpVersion version)
        {
            Version = version;
            Pdu = new Pdu();
        }

        public SnmpVersion Version { get; protected set; }

        public Pdu Pdu { get; set; }

        /// <summary>Reads the version field of a received message.</summary>
        internal static SnmpVersion PeekVersion(byte[] data, int length)
        {
            BerReader reader = new BerReader(data, 0, length);
            reader.ReadHeader(AsnType.SEQUENCE);
            int version = reader.ReadInteger();
            if (version != (int)SnmpVersion.Ver1 && version != (int)SnmpVersion.Ver2 && version != (int)SnmpVersion.Ver3)
                throw new SnmpException("Unknown SNMP version " + version, AsyncRequestResult.DecodeError);
            return (SnmpVersion)version;
        }
    }

    /// <summary>
    /// Community-based message shared by v1 (RFC 1157) and v2c (RFC 1901).
    /// </summary>
    public abstract class SnmpCommunityPacket : SnmpPacket
    {
        internal SnmpCommunityPacket(SnmpVersion version)
            : base(version)
        {
            Community = new OctetString("public");
        }

        public OctetString Community { get; set; }

        internal byte[] Encode()
        {
            List<byte> content = new List<byte>();
            Ber.WriteInteger(content, AsnType.INTEGER, (int)Version);
            Community.Encode(content);
            Pdu.Encode(content);
            return Ber.Tlv(AsnType.SEQUENCE, content);
        }

        internal void Decode(byte[] data, int length)
        {
            BerReader reader = new BerReader(data, 0, length);
            reader.ReadHeader(AsnType.SEQUENCE);
            int version = reader.ReadInteger();
            if (version != (int)Version)
                throw new SnmpException("SNMP version mismatch", AsyncRequestResult.DecodeError);
            Community = new OctetString(reader.ReadOctets(AsnType.OCTETSTRING));
            Pdu = Pdu.Decode(reader);
        }
    }

    /// <summary>SNMP version 1 message.</summary>
    public class SnmpV1Packet : SnmpCommunityPacket
    {
        internal SnmpV1Packet()
            : base(SnmpVersion.Ver1)
        {
        }
    }

    /// <summary>SNMP version 2c message.</summary>
    public class SnmpV2Packet : SnmpCommunityPacket
    {
        internal SnmpV2Packet()
            : base(SnmpVersion.Ver2)
        {
        }
    }
}
