// Stands in for the SNMP library the code was written against (namespace CSnmp): written from its
// callers and from RFC 1157, 3416, 3412, 3414, 3826 and 7860.
namespace CSnmp
{
    /// <summary>
    /// NULL: the value of every variable binding in a request, and of v1 error replies.
    /// </summary>
    public class Null : AsnType
    {
        internal Null()
        {
            Type = NULL;
        }

        internal override void Encode(List<byte> buffer)
        {
            buffer.Add(Type);
            buffer.Add(0);
        }

        public override object Clone()
        {
            return new Null();
        }

        public override string ToString()
        {
            return "Null";
        }
    }

    /// <summary>noSuchObject exception value (RFC 3416).</summary>
    public class NoSuchObject : AsnType
    {
        internal override void Encode(List<byte> buffer)
        {
            buffer.Add(Type);
            buffer.Add(0);
        }

        internal NoSuchObject()
        {
            Type = NOSUCHOBJECT;
        }

        public override object Clone()
        {
            return new NoSuchObject();
        }

        public override string ToString()
        {
            return "SNMP No-Such-Object";
        }
    }

    /// <summary>noSuchInstance exception value (RFC 3416).</summary>
    public class NoSuchInstance : AsnType
    {
        internal override void Encode(List<byte> buffer)
        {
            buffer.Add(Type);
            buffer.Add(0);
        }

        internal NoSuchInstance()
        {
            Type = NOSUCHINSTANCE;
        }

        public override object Clone()
        {
            return new NoSuchInstance();
        }

        public override string ToString()
        {
            return "SNMP No-Such-Instance";
        }
    }

    /// <summary>endOfMibView exception value (RFC 3416).</summary>
    public class EndOfMibView : AsnType
    {
        internal override void Encode(List<byte> buffer)
        {
            buffer.Add(Type);
            buffer.Add(0);
        }

        internal EndOfMibView()
        {
            Type = ENDOFMIBVIEW;
        }

        public override object Clone()
        {
            return new EndOfMibView();
        }

        public override string ToString()
        {
            return "SNMP End-of-MIB-View";
        }
    }
}
