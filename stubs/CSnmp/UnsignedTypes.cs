// Stands in for the SNMP library the code was written against (namespace CSnmp): written from its
// callers and from RFC 1157, 3416, 3412, 3414, 3826 and 7860.
namespace CSnmp
{
    /// <summary>
    /// Base of the 32-bit unsigned application types.
    /// </summary>
    public abstract class UnsignedValue32 : AsnType
    {
        internal UnsignedValue32(byte type, uint value)
        {
            Type = type;
            Value = value;
        }

        public uint Value { get; set; }

        internal override void Encode(List<byte> buffer)
        {
            Ber.WriteUnsigned(buffer, Type, Value);
        }

        public override string ToString()
        {
            return Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Counter32 (RFC 2578).</summary>
    public class Counter32 : UnsignedValue32
    {
        internal Counter32(uint value) : base(COUNTER32, value) { }

        public override object Clone()
        {
            return new Counter32(Value);
        }
    }

    /// <summary>Gauge32 / Unsigned32 (RFC 2578).</summary>
    public class Gauge32 : UnsignedValue32
    {
        internal Gauge32(uint value) : base(GAUGE32, value) { }

        public override object Clone()
        {
            return new Gauge32(Value);
        }
    }

    /// <summary>TimeTicks, hundredths of a second (RFC 2578). Printed as the raw count.</summary>
    public class TimeTicks : UnsignedValue32
    {
        internal TimeTicks(uint value) : base(TIMETICKS, value) { }

        public override object Clone()
        {
            return new TimeTicks(Value);
        }
    }

    /// <summary>Counter64 (RFC 2578), which agents may return during walks.</summary>
    public class Counter64 : AsnType
    {
        internal Counter64(ulong value)
        {
            Type = COUNTER64;
            Value = value;
        }

        public ulong Value { get; set; }

        internal override void Encode(List<byte> buffer)
        {
            Ber.WriteUnsigned(buffer, Type, Value);
        }

        public override object Clone()
        {
            return new Counter64(Value);
        }

        public override string ToString()
        {
            return Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
