/*
 * Reports whether the device answers one fixed OID exactly, used as a firmware marker.
 */
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services
{
    internal static class ManufacturerDetector
    {
        public static bool HasLexmarkFirmware(IApi api)
        {
            return api.ExistExactOid("1.3.6.1.4.1.641.1.1.1.0");
        }   
    }
}
