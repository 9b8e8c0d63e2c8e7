/*
 * SNMP versions, where Ver2 is implicitly 1 and Ver3 is set explicitly to 3.
 */
namespace CSnmp
{
    public enum SnmpVersion
    {
        Ver1 = 0,
        Ver2,
        Ver3 = 3
    }
}
