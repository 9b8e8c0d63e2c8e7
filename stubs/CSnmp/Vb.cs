// Stands in for the SNMP library the code was written against (namespace CSnmp): written from its
// callers and from RFC 1157, 3416, 3412, 3414, 3826 and 7860.
namespace CSnmp
{
    /// <summary>
    /// Variable binding: an object identifier and its value (Null in requests).
    /// </summary>
    public class Vb
    {
        internal Vb(Oid oid)
            : this(oid, new Null())
        {
        }

        internal Vb(string oid)
            : this(new Oid(oid), new Null())
        {
        }

        internal Vb(Oid oid, AsnType value)
        {
            Oid = oid;
            Value = value;
        }

        public Oid Oid { get; set; }

        public AsnType Value { get; set; }

        public override string ToString()
        {
            if (Value == null)
                return string.Format("{0}: null", Oid);
            return string.Format("{0} ({1}): {2}", Oid, SnmpConstants.GetTypeName(Value.Type), Value);
        }

        internal void Encode(List<byte> buffer)
        {
            List<byte> content = new List<byte>();
            (Oid ?? new Oid()).Encode(content);
            (Value ?? new Null()).Encode(content);
            Ber.WriteTlv(buffer, AsnType.SEQUENCE, content);
        }

        internal static Vb Decode(BerReader reader)
        {
            int length = reader.ReadHeader(AsnType.SEQUENCE);
            int end = reader.Offset + length;
            Oid oid = reader.ReadOid();
            AsnType value = AsnType.Decode(reader);
            if (reader.Offset != end)
                throw new SnmpException("Malformed variable binding", AsyncRequestResult.DecodeError);
            return new Vb(oid, value);
        }
    }
}
