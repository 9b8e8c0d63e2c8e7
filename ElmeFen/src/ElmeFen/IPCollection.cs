/*
 * Converts an IP collection entry between its SOAP form here and the settings form in
 * QUABEREL.Config, in both directions. makeIPpCollectionConfig builds a new settings object from
 * this instance. The implicit operator builds a new SOAP object from a settings one, so a settings
 * value can be assigned or returned wherever the SOAP type is expected.
 */
namespace QUABEREL.ElmeFen
{
    /// <summary>
    /// Conversions between the range sent over SOAP and the range kept in the settings
    /// (QUABEREL.Config.IPCollection); every member is copied as it is.
    /// </summary>
    public partial class IPCollection
    {
        public QUABEREL.Config.IPCollection makeIPpCollectionConfig()
        {
            return new QUABEREL.Config.IPCollection()
            {
                ObjectType = ObjectType,
                StartIp = StartIp,
                EndIp = EndIp,
                SnmpTimeout = SnmpTimeout,
                SnmpRetries = SnmpRetries,
                SnmpVersion = SnmpVersion,
                SnmpCommunity = SnmpCommunity,
                SnmpSecurity = SnmpSecurity
            };
        }

        public static implicit operator IPCollection(QUABEREL.Config.IPCollection collection)
        {
            // A null settings object converts to null rather than to an empty range, so no default
            // values appear.
            if (collection == null)
                return null;
            return new IPCollection()
            {
                ObjectType = collection.ObjectType,
                StartIp = collection.StartIp,
                EndIp = collection.EndIp,
                SnmpTimeout = collection.SnmpTimeout,
                SnmpRetries = collection.SnmpRetries,
                SnmpVersion = collection.SnmpVersion,
                SnmpCommunity = collection.SnmpCommunity,
                SnmpSecurity = collection.SnmpSecurity
            };
        }
    }
}
