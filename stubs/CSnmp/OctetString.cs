// Stands in for the SNMP library the code was written against (namespace CSnmp): written from its
// callers and from RFC 1157, 3416, 3412, 3414, 3826 and 7860.
using System.Text;

namespace CSnmp
{
    /// <summary>
    /// OCTET STRING. Printed as text when its bytes are text, else as upper-case hex pairs
    /// separated by spaces ("07 E7 0C 08").
    /// </summary>
    public class OctetString : AsnType
    {
        private byte[] data;

        public OctetString()
        {
            Type = OCTETSTRING;
            data = new byte[0];
        }

        public OctetString(string value)
            : this()
        {
            Set(value);
        }

        internal OctetString(byte[] value)
            : this()
        {
            Set(value);
        }

        /// <summary>Number of bytes held.</summary>
        public int Length => data.Length;

        /// <summary>Sets the value to the UTF-8 bytes of the string (empty for null).</summary>
        public void Set(string value)
        {
            data = string.IsNullOrEmpty(value) ? new byte[0] : Encoding.UTF8.GetBytes(value);
        }

        internal void Set(byte[] value)
        {
            data = value == null ? new byte[0] : (byte[])value.Clone();
        }

        /// <summary>A copy of the bytes held.</summary>
        internal byte[] ToArray()
        {
            return (byte[])data.Clone();
        }

        internal byte[] RawData => data;

        /// <summary>Upper-case hex pairs joined by the separator.</summary>
        public string ToHexString(string separator)
        {
            StringBuilder sb = new StringBuilder(data.Length * 3);
            for (int i = 0; i < data.Length; i++)
            {
                if (i > 0 && separator != null)
                    sb.Append(separator);
                sb.Append(data[i].ToString("X2"));
            }
            return sb.ToString();
        }

        public string ToHexStringNoSep()
        {
            return ToHexString(string.Empty);
        }

        /// <summary>The four bytes read as a big-endian IEEE 754 single.</summary>
        public float ToFloat()
        {
            if (data.Length != 4)
                throw new SnmpException("An OctetString of 4 bytes is needed for a float", AsyncRequestResult.DecodeError);
            byte[] b = (byte[])data.Clone();
            if (BitConverter.IsLittleEndian)
                Array.Reverse(b);
            return BitConverter.ToSingle(b, 0);
        }

        /// <summary>
        /// True when the bytes read as text: no control characters other than tab, CR and LF,
        /// trailing NULs allowed.
        /// </summary>
        internal bool IsPrintable()
        {
            int len = data.Length;
            while (len > 0 && data[len - 1] == 0)
                len--;
            for (int i = 0; i < len; i++)
            {
                byte b = data[i];
                if ((b < 0x20 && b != 0x09 && b != 0x0A && b != 0x0D) || b == 0x7F)
                    return false;
            }
            return true;
        }

        public override string ToString()
        {
            if (data.Length == 0)
                return string.Empty;
            if (!IsPrintable())
                return ToHexString(" ");
            int len = data.Length;
            while (len > 0 && data[len - 1] == 0)
                len--;
            try
            {
                return new UTF8Encoding(false, true).GetString(data, 0, len);
            }
            catch (ArgumentException)
            {
                // Not UTF-8: read the bytes as Latin-1.
                return Encoding.GetEncoding(28591).GetString(data, 0, len);
            }
        }

        internal override void Encode(List<byte> buffer)
        {
            Ber.WriteTlv(buffer, Type, data);
        }

        public override object Clone()
        {
            OctetString copy = new OctetString(data);
            copy.Type = Type;
            return copy;
        }

        public override bool Equals(object obj)
        {
            OctetString other = obj as OctetString;
            if (other == null || other.Length != Length)
                return false;
            for (int i = 0; i < data.Length; i++)
                if (data[i] != other.data[i])
                    return false;
            return true;
        }

        public override int GetHashCode()
        {
            int h = 17;
            foreach (byte b in data)
                h = h * 31 + b;
            return h;
        }
    }
}
