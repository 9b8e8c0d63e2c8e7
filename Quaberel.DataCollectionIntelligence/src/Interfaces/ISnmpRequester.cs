/*
 * Declares one SNMP request call that sends a Pdu to a UdpTarget using SNMP and agent parameters,
 * returning a packet or null.
 */
using CSnmp;
using Quaberel.DataCollectionIntelligence.Models;

namespace Quaberel.DataCollectionIntelligence.Interfaces;

public interface ISnmpRequester
{
    /// <summary>
    /// throwsExceptions defaults to false when omitted.
    /// </summary>
    SnmpPacket? Request(SnmpParameters? snmpInformation, IAgentParameters? agentParameters, UdpTarget? localtarget,
        Pdu? pdu, bool throwsExceptions = false);
}
