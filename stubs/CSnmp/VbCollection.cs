// Stands in for the SNMP library the code was written against (namespace CSnmp): written from its
// callers and from RFC 1157, 3416, 3412, 3414, 3826 and 7860.
using System.Collections;

namespace CSnmp
{
    /// <summary>
    /// The ordered variable bindings of a PDU.
    /// </summary>
    public class VbCollection : IEnumerable<Vb>
    {
        private readonly List<Vb> items = new List<Vb>();

        public int Count => items.Count;

        public Vb this[int index] => items[index];

        internal void Add(Vb vb)
        {
            items.Add(vb);
        }

        /// <summary>Adds the Oid with a Null value, as a request carries it.</summary>
        public void Add(Oid oid)
        {
            items.Add(new Vb((Oid)oid.Clone()));
        }

        public void Add(string oid)
        {
            items.Add(new Vb(oid));
        }

        public void Clear()
        {
            items.Clear();
        }

        public IEnumerator<Vb> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        internal void Encode(List<byte> buffer)
        {
            List<byte> content = new List<byte>();
            foreach (Vb vb in items)
                vb.Encode(content);
            Ber.WriteTlv(buffer, AsnType.SEQUENCE, content);
        }

        internal void Decode(BerReader reader)
        {
            items.Clear();
            int length = reader.ReadHeader(AsnType.SEQUENCE);
            int end = reader.Offset + length;
            while (reader.Offset < end)
                items.Add(Vb.Decode(reader));
        }
    }
}
