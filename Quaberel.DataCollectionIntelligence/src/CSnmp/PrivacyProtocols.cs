/*
 * SNMPv3 privacy choices, with None at 0 and DES through TripleDES at 1 to 5.
 */
namespace CSnmp
{
    public enum PrivacyProtocols
    {
        None = 0,
        DES,
        AES128,
        AES192,
        AES256,
        TripleDES
    }
}
