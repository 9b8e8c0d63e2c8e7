// Stands in for the SNMP library the code was written against (namespace CSnmp): written from its
// callers and from RFC 1157, 3416, 3412, 3414, 3826 and 7860.
using System.Globalization;

namespace CSnmp
{
    /// <summary>
    /// OBJECT IDENTIFIER, printed in dotted form without a leading dot ("1.3.6.1.2.1.1.1.0").
    /// Two Oids are equal (==) when their arcs are equal.
    /// </summary>
    public class Oid : AsnType
    {
        private uint[] arcs;

        public Oid()
        {
            Type = OBJECTID;
            arcs = new uint[0];
        }

        internal Oid(uint[] value)
            : this()
        {
            arcs = value == null ? new uint[0] : (uint[])value.Clone();
        }

        public Oid(string value)
            : this()
        {
            arcs = Parse(value);
        }

        private static uint[] Parse(string value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            string s = value.Trim().TrimStart('.');
            if (s.Length == 0)
                return new uint[0];
            string[] parts = s.Split('.');
            uint[] result = new uint[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                if (!uint.TryParse(parts[i], NumberStyles.None, CultureInfo.InvariantCulture, out result[i]))
                    throw new SnmpException("Invalid object identifier: " + value, AsyncRequestResult.EncodeError);
            }
            return result;
        }

        /// <summary>True when other is this Oid or lies below it in the tree (a Get reply for
        /// the same OID counts, as ExistExactOid expects).</summary>
        public bool IsRootOf(Oid other)
        {
            if ((object)other == null || other.arcs.Length < arcs.Length)
                return false;
            for (int i = 0; i < arcs.Length; i++)
                if (arcs[i] != other.arcs[i])
                    return false;
            return true;
        }

        /// <summary>A new Oid with the arcs of the dotted text appended.</summary>
        public static Oid operator +(Oid oid, string suffix)
        {
            uint[] more = Parse(suffix);
            uint[] all = new uint[oid.arcs.Length + more.Length];
            oid.arcs.CopyTo(all, 0);
            more.CopyTo(all, oid.arcs.Length);
            return new Oid(all);
        }

        public static bool operator ==(Oid a, Oid b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if ((object)a == null || (object)b == null)
                return false;
            return a.Equals(b);
        }

        public static bool operator !=(Oid a, Oid b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            Oid other = obj as Oid;
            if ((object)other == null || other.arcs.Length != arcs.Length)
                return false;
            for (int i = 0; i < arcs.Length; i++)
                if (arcs[i] != other.arcs[i])
                    return false;
            return true;
        }

        public override int GetHashCode()
        {
            int h = 17;
            foreach (uint a in arcs)
                h = unchecked(h * 31 + (int)a);
            return h;
        }

        public override string ToString()
        {
            return string.Join(".", arcs.Select(a => a.ToString(CultureInfo.InvariantCulture)));
        }

        public override object Clone()
        {
            return new Oid(arcs);
        }

        internal override void Encode(List<byte> buffer)
        {
            List<byte> content = new List<byte>();
            if (arcs.Length == 1)
            {
                AppendArc(content, arcs[0] * 40);
            }
            else if (arcs.Length >= 2)
            {
                AppendArc(content, arcs[0] * 40 + arcs[1]);
                for (int i = 2; i < arcs.Length; i++)
                    AppendArc(content, arcs[i]);
            }
            Ber.WriteTlv(buffer, OBJECTID, content);
        }

        private static void AppendArc(List<byte> content, uint value)
        {
            // Base 128, most significant group first, bit 8 set on all but the last.
            int groups = 1;
            for (uint v = value >> 7; v > 0; v >>= 7)
                groups++;
            for (int g = groups - 1; g >= 0; g--)
            {
                byte b = (byte)((value >> (7 * g)) & 0x7F);
                if (g > 0)
                    b |= 0x80;
                content.Add(b);
            }
        }

        internal static Oid FromBer(byte[] content)
        {
            List<uint> result = new List<uint>();
            ulong current = 0;
            bool first = true;
            for (int i = 0; i < content.Length; i++)
            {
                current = (current << 7) | (uint)(content[i] & 0x7F);
                if (current > uint.MaxValue + 80UL)
                    throw new SnmpException("Object identifier arc too large", AsyncRequestResult.DecodeError);
                if ((content[i] & 0x80) != 0)
                    continue;
                if (first)
                {
                    if (current < 40)
                    {
                        result.Add(0);
                        result.Add((uint)current);
                    }
                    else if (current < 80)
                    {
                        result.Add(1);
                        result.Add((uint)(current - 40));
                    }
                    else
                    {
                        result.Add(2);
                        result.Add((uint)(current - 80));
                    }
                    first = false;
                }
                else
                {
                    if (current > uint.MaxValue)
                        throw new SnmpException("Object identifier arc too large", AsyncRequestResult.DecodeError);
                    result.Add((uint)current);
                }
                current = 0;
            }
            return new Oid(result.ToArray());
        }
    }
}
