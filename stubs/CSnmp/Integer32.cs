// Stands in for the SNMP library the code was written against (namespace CSnmp): written from its
// callers and from RFC 1157, 3416, 3412, 3414, 3826 and 7860.
namespace CSnmp
{
    /// <summary>
    /// INTEGER / Integer32 (RFC 2578).
    /// </summary>
    public class Integer32 : AsnType
    {
        internal Integer32(int value)
        {
            Type = INTEGER;
            Value = value;
        }

        public int Value { get; set; }

        internal override void Encode(List<byte> buffer)
        {
            Ber.WriteInteger(buffer, Type, Value);
        }

        public override object Clone()
        {
            return new Integer32(Value);
        }

        public override string ToString()
        {
            return Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
