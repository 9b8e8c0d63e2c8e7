// Stands in for the SNMP library the code was written against (namespace CSnmp): written from its
// callers and from RFC 1157, 3416, 3412, 3414, 3826 and 7860.
using System.Net;

namespace CSnmp
{
    /// <summary>
    /// IpAddress (RFC 2578): four octets, application tag 0. Built from the address text the code
    /// holds and converted to System.Net.IPAddress for UdpTarget.
    /// </summary>
    public class IpAddress : OctetString
    {
        internal IpAddress(byte[] value)
            : base(value)
        {
            Type = IPADDRESS;
        }

        public IpAddress(string address)
            : this(Parse(address))
        {
        }

        private static byte[] Parse(string address)
        {
            IPAddress ip;
            if (!IPAddress.TryParse(address, out ip))
                throw new SnmpException("Not an IP address: " + address, AsyncRequestResult.EncodeError);
            return ip.GetAddressBytes();
        }

        public static explicit operator IPAddress(IpAddress address)
        {
            return new IPAddress(address.RawData);
        }

        public override string ToString()
        {
            if (Length != 4)
                return ToHexString(" ");
            byte[] b = RawData;
            return string.Format("{0}.{1}.{2}.{3}", b[0], b[1], b[2], b[3]);
        }

        public override object Clone()
        {
            return new IpAddress(RawData);
        }
    }
}
