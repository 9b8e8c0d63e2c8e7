// Stands in for the SNMP library the code was written against (namespace CSnmp): written from its
// callers and from RFC 1157, 3416, 3412, 3414, 3826 and 7860.
using System.Diagnostics;

namespace CSnmp
{
    /// <summary>
    /// SNMPv3 parameters: the user and its secrets, and what discovery learned of the agent's
    /// engine (engine id, boots and time, kept running from the moment they were learned).
    /// </summary>
    public class SecureAgentParameters : IAgentParameters
    {
        private static readonly Random saltSource = new Random();

        private int engineTimeBase;
        private readonly Stopwatch sinceTimeBase = new Stopwatch();
        private ulong salt;

        private string keyStamp;
        private byte[] authKey;
        private byte[] privKey;

        public SecureAgentParameters()
        {
            SecurityName = new OctetString();
            AuthenticationSecret = new OctetString();
            PrivacySecret = new OctetString();
            ContextName = new OctetString();
            Authentication = AuthenticationDigests.None;
            Privacy = PrivacyProtocols.None;
            EngineId = new OctetString();
            MaxMessageSize = 65507;
            lock (saltSource)
                salt = ((ulong)(uint)saltSource.Next() << 32) | (uint)saltSource.Next();
        }

        public SnmpVersion Version => SnmpVersion.Ver3;

        public OctetString SecurityName { get; private set; }

        public AuthenticationDigests Authentication { get; set; }

        public OctetString AuthenticationSecret { get; private set; }

        public PrivacyProtocols Privacy { get; set; }

        public OctetString PrivacySecret { get; private set; }

        public OctetString ContextName { get; private set; }

        /// <summary>Authoritative engine id, learned by discovery.</summary>
        internal OctetString EngineId { get; private set; }

        internal int EngineBoots { get; private set; }

        /// <summary>The agent's engine time as estimated now.</summary>
        internal int EngineTime
        {
            get
            {
                if (!sinceTimeBase.IsRunning)
                    return engineTimeBase;
                return (int)Math.Min(int.MaxValue, engineTimeBase + sinceTimeBase.ElapsedMilliseconds / 1000);
            }
        }

        internal int MaxMessageSize { get; set; }

        internal bool IsDiscovered => EngineId.Length > 0;

        /// <summary>Records the engine values a reply carried.</summary>
        internal void SetEngine(OctetString engineId, int boots, int time)
        {
            if (engineId != null && engineId.Length > 0)
                EngineId = (OctetString)engineId.Clone();
            EngineBoots = boots;
            engineTimeBase = time;
            sinceTimeBase.Restart();
        }

        internal bool HasAuthentication => Authentication != AuthenticationDigests.None;

        internal bool HasPrivacy => Privacy != PrivacyProtocols.None;

        /// <summary>
        /// True when the secrets match the protocols: privacy needs authentication, and each
        /// protocol chosen needs its secret.
        /// </summary>
        public bool Valid()
        {
            if (HasPrivacy && !HasAuthentication)
                return false;
            if (HasAuthentication && AuthenticationSecret.Length == 0)
                return false;
            if (HasPrivacy && PrivacySecret.Length == 0)
                return false;
            return true;
        }

        public void InitializePacket(SnmpPacket packet)
        {
            SnmpV3Packet p = packet as SnmpV3Packet;
            if (p == null)
                throw new SnmpException("SNMPv3 parameters need an SNMPv3 packet", AsyncRequestResult.EncodeError);
            p.USM.EngineId = (OctetString)EngineId.Clone();
            p.USM.EngineBoots = EngineBoots;
            p.USM.EngineTime = EngineTime;
            p.USM.SecurityName = (OctetString)SecurityName.Clone();
            p.ContextEngineId = (OctetString)EngineId.Clone();
            p.ContextName = (OctetString)ContextName.Clone();
            p.MaxMessageSize = MaxMessageSize;
            p.Authenticated = HasAuthentication && IsDiscovered;
            p.Private = HasPrivacy && IsDiscovered;
        }

        public object Clone()
        {
            SecureAgentParameters copy = new SecureAgentParameters();
            copy.SecurityName.Set(SecurityName.ToArray());
            copy.Authentication = Authentication;
            copy.AuthenticationSecret.Set(AuthenticationSecret.ToArray());
            copy.Privacy = Privacy;
            copy.PrivacySecret.Set(PrivacySecret.ToArray());
            copy.ContextName.Set(ContextName.ToArray());
            copy.EngineId = (OctetString)EngineId.Clone();
            copy.EngineBoots = EngineBoots;
            copy.engineTimeBase = EngineTime;
            copy.sinceTimeBase.Restart();
            copy.MaxMessageSize = MaxMessageSize;
            return copy;
        }

        /// <summary>Next privacy salt (a local counter started at random).</summary>
        internal ulong NextSalt()
        {
            return ++salt;
        }

        /// <summary>Localized authentication key for the engine id; derived once per secret.</summary>
        internal byte[] AuthenticationKey(OctetString engineId)
        {
            Derive(engineId);
            return authKey;
        }

        internal byte[] PrivacyKey(OctetString engineId)
        {
            Derive(engineId);
            return privKey;
        }

        private void Derive(OctetString engineId)
        {
            string stamp = string.Join("|", Authentication, AuthenticationSecret.ToHexStringNoSep(), Privacy,
                PrivacySecret.ToHexStringNoSep(), engineId.ToHexStringNoSep());
            if (stamp == keyStamp)
                return;
            authKey = HasAuthentication
                ? UsmCrypto.LocalizedKey(Authentication, AuthenticationSecret.ToArray(), engineId.ToArray())
                : null;
            privKey = HasAuthentication && HasPrivacy
                ? UsmCrypto.PrivacyKey(Authentication, Privacy, PrivacySecret.ToArray(), engineId.ToArray())
                : null;
            keyStamp = stamp;
        }
    }
}
