/*
 * SNMPv3 authentication digest choices, where SHA512 is 4 and SHA384 is 5.
 */
namespace CSnmp
{
    public enum AuthenticationDigests
    {
        None = 0,
        MD5 = 1,
        SHA1 = 2,
        SHA256 = 3,
        SHA512 = 4,
        SHA384 = 5
    }
}
