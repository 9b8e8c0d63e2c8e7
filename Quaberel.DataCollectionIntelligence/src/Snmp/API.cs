/*
 * Wraps an SNMP collector, an SNMP requester and an HTTP requester, all passed to the constructor,
 * behind one API object. The trace, trace flag, IP index and printer address setters store each
 * value and copy it into the collector, so both objects hold the same settings. ApplyParameters
 * picks community or secure agent parameters from the SNMP version and hands the result to the
 * collector. Until it runs, the timeout and retry getters read a default-constructed
 * SnmpParameters. Most read methods forward straight to the collector, while HEX2ASCII converts
 * hex text locally.
 */
using System;
using System.Collections.Generic;
using CSnmp;
using Quaberel.DataCollectionIntelligence.Interfaces;
using Quaberel.DataCollectionIntelligence.Models;
using Quaberel.DataCollectionIntelligence.Functions;

namespace Quaberel.DataCollectionIntelligence.Snmp;

public partial class API : IApi
{
    private AppTrace _trace;
    public AppTrace TTrace
    {
        get => _trace;
        set
        {
            _trace = value;
            snmpCollector.TTrace = _trace;
        }
    }

    private bool _withTrace;
    public bool withTrace
    {
        get => _withTrace;
        set
        {
            _withTrace = value;
            snmpCollector.withTrace = _withTrace;
        }
    }

    private int _ipIndex;
    public int ipIndex
    {
        get => _ipIndex;
        set 
        { 
            _ipIndex = value; 
            snmpCollector.ipIndex = _ipIndex;
        }
    }
    private string _printerip;
    public string printerip
    {
        get => _printerip;
        set
        {
            _printerip = value;
            snmpCollector.printerip = _printerip;
        }
    }
    /// <summary>
    /// Defaults to 161, the standard SNMP agent port.
    /// </summary>
    public int printerPort { get; set; } = 161;
    public Functions.Task task { get; set; }
    public bool G_bAccountPartsAnalyse { get; set; } = false;

    readonly Random rndCanon = new();
    private readonly Manufacturers.Services.LanguageHelper languageHelper = new();
    /// <summary>
    /// Holds the community-based parameters for versions 1 and 2, which are forwarded to the
    /// collector and used by Request.
    /// </summary>
    private AgentParameters param;
    /// <summary>
    /// Holds the version 3 user, digest, privacy and context settings built by ApplySnmpV3Security.
    /// </summary>
    private SecureAgentParameters paramSecure;
    private SnmpParameters SnmpInformation;

    private ISnmpCollector snmpCollector;
    private ISnmpRequester snmpRequester;
    private IHttpRequester httpRequester;
    public API(ISnmpCollector snmpCollector, ISnmpRequester snmpRequester, IHttpRequester httpRequester)
    {
        this.snmpCollector = snmpCollector;
        this.snmpRequester = snmpRequester;
        this.httpRequester = httpRequester;

        // This goes through the TTrace setter, so it also clears the collector's trace. It must
        // come after snmpCollector is assigned above, or the setter would dereference null.
        TTrace = null;
        SnmpInformation = new();
    }

    /// <summary>
    /// Requires paramSecure to be created first, as ApplyParameters does. The authentication secret
    /// is set only when a digest is chosen, the privacy secret only when a privacy protocol is
    /// chosen, and the context name only when it is non-empty.
    /// </summary>
    private void ApplySnmpV3Security()
    {
        paramSecure.SecurityName.Set(SnmpInformation.username);
        paramSecure.Authentication = SnmpInformation.authentication;
        if (SnmpInformation.authentication != AuthenticationDigests.None)
        {
            paramSecure.AuthenticationSecret.Set(SnmpInformation.password1);
        }
        paramSecure.Privacy = SnmpInformation.protocol;
        if (SnmpInformation.protocol != PrivacyProtocols.None)
        {
            paramSecure.PrivacySecret.Set(SnmpInformation.password2);
        }
        if (!string.IsNullOrEmpty(SnmpInformation.contextname))
        {
            paramSecure.ContextName.Set(SnmpInformation.contextname);
        }
    }

    /// <summary>
    /// The version checks are independent and at most one matches. A Ver3 setting rebuilds only
    /// paramSecure and leaves param as it was. A version outside these three leaves both parameter
    /// objects unchanged.
    /// </summary>
    public void ApplyParameters(SnmpParameters _snmpParameters)
    {
        SnmpInformation = _snmpParameters;

        if (SnmpInformation.snmpVersion == SnmpVersion.Ver1)
        {
            param = new AgentParameters(new OctetString(SnmpInformation.community)) { Version = SnmpVersion.Ver1 };
        }

        if (SnmpInformation.snmpVersion == SnmpVersion.Ver2)
        {
            param = new AgentParameters(new OctetString(SnmpInformation.community)) { Version = SnmpVersion.Ver2 };
        }

        if (SnmpInformation.snmpVersion == SnmpVersion.Ver3)
        {
            paramSecure = new SecureAgentParameters();
            ApplySnmpV3Security();
        }

        // The readers go through the collector, so it gets the same parameters.
        snmpCollector.param = param;
        snmpCollector.SnmpInformation = SnmpInformation;
    }

    public int GetSnmpTimeout()
    {
        return SnmpInformation.timeout;
    }

    public int GetSnmpRetries()
    {
        return SnmpInformation.retries;
    }

    public SnmpPacket Request(UdpTarget localtarget, Pdu pdu)
    {
        // Sends the caller's PDU to the given target using the stored settings and the
        // community-based param.
        return snmpRequester.Request(SnmpInformation, param, localtarget, pdu, false);
    }

    public string GetOid(string oid)
    {
        return snmpCollector.GetOid(oid);
    }

    public string GetOid(string oid, string defaultValue, out SnmpStatus snmpStatus)
    {
        return snmpCollector.GetOid(oid, defaultValue, out snmpStatus);
    }

    public byte[] GetOidByte(string oid)
    {
        return snmpCollector.GetOidByte(oid);
    }

    public List<Vb> GetOidChildren(string rootOid)
    {
        return snmpCollector.GetOidChildren(rootOid);
    }

    public string GetNextOidHexString(string oid)
    {
        return snmpCollector.GetNextOidHexString(oid);
    }

    public string GetOidHexString(string oid)
    {
        return snmpCollector.GetOidHexString(oid);
    }

    public bool GetSubOid(string oid)
    {
        return snmpCollector.GetSubOid(oid);
    }

    public int GetOidNumber(string oid, int defaultValue, out SnmpStatus snmpStatus)
    {
        return snmpCollector.GetOidNumber(oid, defaultValue, out snmpStatus);
    }

    public int GetOidNumber(string oid)
    {
        return snmpCollector.GetOidNumber(oid);
    }

    public int GetOidNumberForHP(string oid, bool authorizeGaugeType = false)
    {
        return snmpCollector.GetOidNumberForHP(oid, authorizeGaugeType);
    }

    public double GetOidDoubleForHP(string oid)
    {
        return snmpCollector.GetOidDoubleForHP(oid);
    }

    public int GetOidNumber(string oid, int iDefaultValue)
    {
        return snmpCollector.GetOidNumber(oid, iDefaultValue);
    }

    public int GetNextOidNumber(string oid)
    {
        return snmpCollector.GetNextOidNumber(oid);
    }

    public bool ExistOid(string oid)
    {
        return snmpCollector.ExistOid(oid);
    }

    public bool ExistExactOid(string oid)
    {
        return snmpCollector.ExistExactOid(oid);
    }

    /// <summary>
    /// Reads the input two characters at a time as one hex byte and appends the character with that
    /// code. For example, "4142" gives 0x41 = 65 = 'A', then 0x42 = 66 = 'B', so the result is
    /// "AB". An empty string returns empty.
    /// </summary>
    public string HEX2ASCII(string hex)
    {
        string strReturn = string.Empty;
        for (int i = 0; i < hex.Length; i += 2)
        {
            // With an odd-length input, the last Substring call runs past the end and throws
            // ArgumentOutOfRangeException.
            string strHexValue = hex.Substring(i, 2);
            // Characters that are not hex digits make Convert.ToInt32 throw FormatException.
            int ivalue = Convert.ToInt32(strHexValue, 16);
            char charValue = (char)ivalue;
            strReturn += charValue;
        }
        return strReturn;
    }
}
