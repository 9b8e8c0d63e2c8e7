/*
 * Pairs a MAC address with its object ID, both starting empty rather than null.
 */
namespace Quaberel.DataCollectionIntelligence.Snmp
{
    public class MAC
    {
        public string Address;
        public string ObjectId;
        public MAC()
        {
            Address = string.Empty;
            ObjectId = string.Empty;
        }
    }
}
