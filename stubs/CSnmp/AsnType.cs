// Stands in for the SNMP library the code was written against (namespace CSnmp): written from its
// callers and from RFC 1157, 3416, 3412, 3414, 3826 and 7860.
namespace CSnmp
{
    /// <summary>
    /// Base of every value a variable binding carries. Type holds the BER tag of the value.
    /// </summary>
    public abstract class AsnType : ICloneable
    {
        public const byte BOOLEAN = 0x01;
        public const byte INTEGER = 0x02;
        public const byte BITSTRING = 0x03;
        public const byte OCTETSTRING = 0x04;
        public const byte NULL = 0x05;
        public const byte OBJECTID = 0x06;
        public const byte SEQUENCE = 0x30;
        public const byte UNIVERSAL = 0x00;
        public const byte APPLICATION = 0x40;
        public const byte CONTEXT = 0x80;
        public const byte CONSTRUCTOR = 0x20;

        public const byte IPADDRESS = APPLICATION | 0;
        public const byte COUNTER32 = APPLICATION | 1;
        public const byte GAUGE32 = APPLICATION | 2;
        public const byte TIMETICKS = APPLICATION | 3;
        public const byte OPAQUE = APPLICATION | 4;
        public const byte COUNTER64 = APPLICATION | 6;

        public const byte NOSUCHOBJECT = CONTEXT | 0;
        public const byte NOSUCHINSTANCE = CONTEXT | 1;
        public const byte ENDOFMIBVIEW = CONTEXT | 2;

        /// <summary>BER tag of the value.</summary>
        public byte Type { get; protected set; }

        /// <summary>Appends the value, tag and length included, to the buffer.</summary>
        internal abstract void Encode(List<byte> buffer);

        public abstract object Clone();

        /// <summary>Reads one value at the reader's position, its class given by its tag.</summary>
        internal static AsnType Decode(BerReader reader)
        {
            byte tag = reader.PeekTag();
            switch (tag)
            {
                case INTEGER:
                    return new Integer32(reader.ReadInteger());
                case OCTETSTRING:
                    return new OctetString(reader.ReadOctets(OCTETSTRING));
                case NULL:
                    reader.ReadTlv(out _);
                    return new Null();
                case OBJECTID:
                    return reader.ReadOid();
                case IPADDRESS:
                    return new IpAddress(reader.ReadOctets(IPADDRESS));
                case COUNTER32:
                    return new Counter32((uint)reader.ReadUnsigned(COUNTER32));
                case GAUGE32:
                    return new Gauge32((uint)reader.ReadUnsigned(GAUGE32));
                case TIMETICKS:
                    return new TimeTicks((uint)reader.ReadUnsigned(TIMETICKS));
                case COUNTER64:
                    return new Counter64(reader.ReadUnsigned(COUNTER64));
                case NOSUCHOBJECT:
                    reader.ReadTlv(out _);
                    return new NoSuchObject();
                case NOSUCHINSTANCE:
                    reader.ReadTlv(out _);
                    return new NoSuchInstance();
                case ENDOFMIBVIEW:
                    reader.ReadTlv(out _);
                    return new EndOfMibView();
                default:
                    // Opaque and any other tag: the raw contents, keeping the tag.
                    byte[] raw = reader.ReadTlv(out byte t);
                    return new OctetString(raw) { Type = t };
            }
        }
    }
}
