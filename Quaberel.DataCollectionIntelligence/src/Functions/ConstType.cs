/*
 * Defines three lowercase string keys: range, ip and host.
 */
namespace Quaberel.DataCollectionIntelligence.Functions
{
    public class ConstType
    {
        public const string Range = "range";
        public const string IP = "ip";
        public const string Host = "host";
    }
}
