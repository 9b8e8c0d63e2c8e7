/*
 * Declares the SNMP read surface of a collector: settable per-device context (address, port,
 * trace, task, parameters) plus lookups that return an OID's value as a string, bytes, a number,
 * hex text, a child list or an existence flag. The overloads taking an out SnmpStatus report how a
 * lookup went alongside the value. PutOidSubTreeIntoCache and PutOidListIntoCache take a root OID
 * or an OID list, GetSnmpValues returns values keyed by string, and EndCollect closes the surface.
 */
using CSnmp;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Snmp;

namespace Quaberel.DataCollectionIntelligence.Interfaces;

public interface ISnmpCollector
{
    AppTrace TTrace { get; set; }
    bool withTrace { get; set; }
    int ipIndex { get; set; }
    string? printerip { get; set; }
    int printerPort { get; set; }
    Functions.Task task { get; set; }
    bool G_bAccountPartsAnalyse { get; set; }
    AgentParameters? param { get; set; }
    SnmpParameters? SnmpInformation { get; set; }

    string? GetOid(string oid);
    /// <summary>
    /// snmpStatus receives one of the SnmpStatus members; the caller supplies defaultValue for the
    /// returned string.
    /// </summary>
    string? GetOid(string oid, string? defaultValue, out SnmpStatus snmpStatus);
    byte[]? GetOidByte(string oid);
    List<Vb> GetOidChildren(string rootOid);
    string? GetNextOidHexString(string oid);
    bool GetSubOid(string oid);
    int GetOidNumber(string oid, int defaultValue, out SnmpStatus snmpStatus);
    int GetOidNumber(string oid);
    string? GetOidHexString(string oid);
    /// <summary>
    /// authorizeGaugeType is false unless passed, so GetOidNumberForHP("x") is the same call as
    /// GetOidNumberForHP("x", false).
    /// </summary>
    int GetOidNumberForHP(string oid, bool authorizeGaugeType = false);
    double GetOidDoubleForHP(string oid);
    int GetOidNumber(string oid, int iDefaultValue);
    int GetNextOidNumber(string oid);
    bool ExistOid(string oid);
    bool ExistExactOid(string oid);
    void PutOidSubTreeIntoCache(string rootOid);
    void PutOidListIntoCache(List<string> oidList);
    Dictionary<string, Vb> GetSnmpValues();
    void EndCollect();
}
