/*
 * Protocol choices whose values are non-overlapping bit patterns, so they can be combined with
 * bitwise OR.
 */
namespace Quaberel.DataCollectionIntelligence.Enums
{
    public enum SecurityProtocol
    {
        SystemDefault = 0,
        Ssl3 = 48,
        Tls = 192,
        Tls11 = 768,
        Tls12 = 3072,
        Tls13 = 12288,
    }
}
