/*
 * Contract that each SNMP version's agent settings implement: the version, a validity check,
 * packet setup and cloning.
 */
namespace CSnmp
{
    public interface IAgentParameters
    {
        SnmpVersion Version
        {
            get;
        }

        bool Valid();

        void InitializePacket(SnmpPacket packet);

        object Clone();
    }
}
