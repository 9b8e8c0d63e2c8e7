// Stands in for the SNMP library the code was written against (namespace CSnmp): written from its
// callers and from RFC 1157, 3416, 3412, 3414, 3826 and 7860.
namespace CSnmp
{
    /// <summary>
    /// Community-based parameters for SNMP version 1 and 2c requests.
    /// </summary>
    public class AgentParameters : IAgentParameters
    {
        public AgentParameters(OctetString community)
        {
            Community = community;
            Version = SnmpVersion.Ver1;
        }

        public SnmpVersion Version { get; set; }

        public OctetString Community { get; set; }

        /// <summary>True for version 1 or 2c with a community.</summary>
        public bool Valid()
        {
            return Community != null && (Version == SnmpVersion.Ver1 || Version == SnmpVersion.Ver2);
        }

        public void InitializePacket(SnmpPacket packet)
        {
            SnmpCommunityPacket p = packet as SnmpCommunityPacket;
            if (p == null || p.Version != Version)
                throw new SnmpException("Packet does not match the parameters' version", AsyncRequestResult.EncodeError);
            p.Community = (OctetString)Community.Clone();
        }

        public object Clone()
        {
            return new AgentParameters((OctetString)Community?.Clone()) { Version = Version };
        }
    }
}
