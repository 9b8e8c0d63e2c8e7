// Stands in for the SNMP library the code was written against (namespace CSnmp): written from its
// callers and from RFC 1157, 3416, 3412, 3414, 3826 and 7860.
using System.Net;
using System.Net.Sockets;

namespace CSnmp
{
    /// <summary>
    /// IpAddress (RFC 2578): four octets, application tag 0. Built from the text the code holds
    /// (a dotted address, or a host name that resolves to an IPv4 address) and converted to
    /// System.Net.IPAddress for UdpTarget.
    /// </summary>
    public class IpAddress : OctetString
    {
        public IpAddress()
            : this(new byte[] { 0, 0, 0, 0 })
        {
        }

        public IpAddress(byte[] value)
            : base(value)
        {
            Type = IPADDRESS;
        }

        public IpAddress(IPAddress address)
            : this(address.GetAddressBytes())
        {
        }

        public IpAddress(string address)
            : this(Resolve(address))
        {
        }

        private static byte[] Resolve(string address)
        {
            IPAddress ip;
            if (!IPAddress.TryParse(address, out ip))
            {
                ip = Dns.GetHostAddresses(address).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
                if (ip == null)
                    throw new SnmpException("No IPv4 address for " + address, AsyncRequestResult.NoError);
            }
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
