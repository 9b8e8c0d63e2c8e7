// Stands in for the SNMP library the code was written against (namespace CSnmp): written from its
// callers and from RFC 1157, 3416, 3412, 3414, 3826 and 7860.
namespace CSnmp
{
    /// <summary>
    /// BER (X.690) writing helpers for the subset SNMP uses.
    /// </summary>
    internal static class Ber
    {
        internal static void WriteLength(List<byte> buffer, int length)
        {
            if (length < 0x80)
            {
                buffer.Add((byte)length);
                return;
            }
            int n = 0;
            for (int l = length; l > 0; l >>= 8)
                n++;
            buffer.Add((byte)(0x80 | n));
            for (int i = n - 1; i >= 0; i--)
                buffer.Add((byte)(length >> (8 * i)));
        }

        internal static void WriteTlv(List<byte> buffer, byte tag, IList<byte> content)
        {
            buffer.Add(tag);
            WriteLength(buffer, content.Count);
            buffer.AddRange(content);
        }

        internal static byte[] Tlv(byte tag, IList<byte> content)
        {
            List<byte> b = new List<byte>(content.Count + 6);
            WriteTlv(b, tag, content);
            return b.ToArray();
        }

        /// <summary>Length of the tag and length octets for a content of the given size.</summary>
        internal static int HeaderLength(int contentLength)
        {
            List<byte> b = new List<byte>(6);
            WriteLength(b, contentLength);
            return 1 + b.Count;
        }

        internal static void WriteInteger(List<byte> buffer, byte tag, long value)
        {
            // Two's complement, shortest form.
            List<byte> content = new List<byte>(9);
            int n = 8;
            while (n > 1)
            {
                byte top = (byte)(value >> (8 * (n - 1)));
                byte next = (byte)(value >> (8 * (n - 2)));
                if ((top == 0x00 && (next & 0x80) == 0) || (top == 0xFF && (next & 0x80) != 0))
                    n--;
                else
                    break;
            }
            for (int i = n - 1; i >= 0; i--)
                content.Add((byte)(value >> (8 * i)));
            WriteTlv(buffer, tag, content);
        }

        internal static void WriteUnsigned(List<byte> buffer, byte tag, ulong value)
        {
            List<byte> content = new List<byte>(9);
            int n = 8;
            while (n > 1 && (byte)(value >> (8 * (n - 1))) == 0)
                n--;
            if (((value >> (8 * (n - 1))) & 0x80) != 0)
                content.Add(0);
            for (int i = n - 1; i >= 0; i--)
                content.Add((byte)(value >> (8 * i)));
            WriteTlv(buffer, tag, content);
        }
    }

    /// <summary>
    /// Sequential BER reader over a received buffer. Offset is absolute in the buffer.
    /// </summary>
    internal class BerReader
    {
        private readonly byte[] data;
        private readonly int end;

        internal BerReader(byte[] data, int offset, int length)
        {
            this.data = data;
            Offset = offset;
            end = offset + length;
        }

        internal int Offset { get; private set; }

        internal bool AtEnd => Offset >= end;

        internal byte[] Data => data;

        internal byte PeekTag()
        {
            if (Offset >= end)
                throw new SnmpException("Unexpected end of BER data", AsyncRequestResult.DecodeError);
            return data[Offset];
        }

        /// <summary>Reads a tag and a length and leaves the position on the contents.</summary>
        internal int ReadHeader(out byte tag)
        {
            tag = PeekTag();
            Offset++;
            if (Offset >= end)
                throw new SnmpException("Truncated BER length", AsyncRequestResult.DecodeError);
            int first = data[Offset++];
            int length;
            if (first < 0x80)
            {
                length = first;
            }
            else
            {
                int n = first & 0x7F;
                if (n == 0 || n > 4 || Offset + n > end)
                    throw new SnmpException("Invalid BER length", AsyncRequestResult.DecodeError);
                length = 0;
                for (int i = 0; i < n; i++)
                    length = (length << 8) | data[Offset++];
            }
            if (length < 0 || Offset + length > end)
                throw new SnmpException("BER length beyond the data", AsyncRequestResult.DecodeError);
            return length;
        }

        internal int ReadHeader(byte expected)
        {
            int length = ReadHeader(out byte tag);
            if (tag != expected)
                throw new SnmpException(string.Format("Unexpected BER tag 0x{0:X2}, 0x{1:X2} awaited", tag, expected),
                    AsyncRequestResult.DecodeError);
            return length;
        }

        /// <summary>Reads one whole element and returns its contents.</summary>
        internal byte[] ReadTlv(out byte tag)
        {
            int length = ReadHeader(out tag);
            byte[] content = new byte[length];
            Array.Copy(data, Offset, content, 0, length);
            Offset += length;
            return content;
        }

        internal byte[] ReadOctets(byte expected)
        {
            byte[] content = ReadTlv(out byte tag);
            if (tag != expected)
                throw new SnmpException(string.Format("Unexpected BER tag 0x{0:X2}, 0x{1:X2} awaited", tag, expected),
                    AsyncRequestResult.DecodeError);
            return content;
        }

        internal int ReadInteger()
        {
            byte[] c = ReadOctets(AsnType.INTEGER);
            if (c.Length == 0 || c.Length > 4 && !(c.Length == 5 && c[0] == 0))
                throw new SnmpException("Invalid INTEGER length", AsyncRequestResult.DecodeError);
            long v = (c[0] & 0x80) != 0 ? -1 : 0;
            foreach (byte b in c)
                v = (v << 8) | b;
            return unchecked((int)v);
        }

        internal ulong ReadUnsigned(byte expected)
        {
            byte[] c = ReadOctets(expected);
            if (c.Length == 0 || c.Length > 9)
                throw new SnmpException("Invalid unsigned length", AsyncRequestResult.DecodeError);
            ulong v = 0;
            foreach (byte b in c)
                v = (v << 8) | b;
            return v;
        }

        internal Oid ReadOid()
        {
            byte[] c = ReadOctets(AsnType.OBJECTID);
            return Oid.FromBer(c);
        }
    }
}
