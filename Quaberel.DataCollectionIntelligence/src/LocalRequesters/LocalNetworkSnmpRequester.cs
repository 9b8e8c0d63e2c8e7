/*
 * Sends one SNMP request through a CSnmp UdpTarget, choosing a path from the configured version.
 * Versions 1 and 2 send the PDU with the caller's agent parameters. Version 3 builds its own
 * secure parameters, sends an empty PDU, runs Discovery, applies the credentials and then sends
 * the PDU, resending while a Report PDU comes back. Errors become null unless throwsExceptions is
 * set.
 */
using CSnmp;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Interfaces;
using Quaberel.DataCollectionIntelligence.Models;

namespace Quaberel.DataCollectionIntelligence.LocalRequesters;

/// <summary>
/// Provides SNMP requesting functionality for local network devices.
/// </summary>
public class LocalNetworkSnmpRequester : ISnmpRequester
{
    /// <summary>
    /// Sends an SNMP request to a local network device using the specified SNMP version and parameters.
    /// </summary>
    /// <param name="SnmpInformation">The SNMP parameters, including version and credentials.</param>
    /// <param name="agentParameters">The agent parameters for SNMP communication.</param>
    /// <param name="localtarget">The UDP target device.</param>
    /// <param name="pdu">The SNMP protocol data unit.</param>
    /// <param name="throwsExceptions">If true, exceptions are thrown; otherwise, null is returned on error.</param>
    /// <returns>The SNMP response packet, or null if an error occurs and <paramref name="throwsExceptions"/> is false.</returns>
    public SnmpPacket? Request(
        SnmpParameters SnmpInformation, 
        IAgentParameters agentParameters,
        UdpTarget localtarget,
        Pdu pdu,
        bool throwsExceptions = false)
    {
        SnmpPacket? result = null;

        // A null target returns null even when throwsExceptions is true.
        if (localtarget == null)
            return result;

        // The three version checks are independent. Any other version value leaves result null.
        if (SnmpInformation.snmpVersion == SnmpVersion.Ver1)
            result = RequestSnmpV1(agentParameters, localtarget, pdu, throwsExceptions);

        if (SnmpInformation.snmpVersion == SnmpVersion.Ver2)
            result = RequestSnmpV2(agentParameters, localtarget, pdu, throwsExceptions);

        if (SnmpInformation.snmpVersion == SnmpVersion.Ver3)
            result = RequestSnmpV3(SnmpInformation, localtarget, pdu, throwsExceptions);

        return result;
    }

    private SnmpV1Packet? RequestSnmpV1(
        IAgentParameters agentParameters,
        UdpTarget localtarget, 
        Pdu pdu,
        bool throwsExceptions)
    {
        SnmpV1Packet? result = null;
        try
        {
            // The explicit cast throws InvalidCastException if a different packet type comes back,
            // and the filter below handles that like any other error.
            result = (SnmpV1Packet?)localtarget.Request(pdu, agentParameters);
        }
        catch when (!throwsExceptions)
        {
            // Reached only when throwsExceptions is false. Otherwise the filter lets every
            // exception propagate to the caller.
            result = null;
        }
        return result;
    }

    private SnmpV2Packet? RequestSnmpV2(
        IAgentParameters agentParameters,
        UdpTarget localtarget,
        Pdu pdu,
        bool throwsExceptions)
    {
        SnmpV2Packet? result = null;
        try
        {
            result = (SnmpV2Packet?)localtarget.Request(pdu, agentParameters);
        }
        catch when (!throwsExceptions)
        {
            result = null;
        }
        return result;
    }
    private SnmpV3Packet? RequestSnmpV3(
        SnmpParameters snmpInformation, 
        UdpTarget localtarget, 
        Pdu pdu, 
        bool throwsExceptions)
    {
        SnmpV3Packet? result = null;
        try
        {
            // Version 3 ignores the caller's agent parameters and starts from a new
            // SecureAgentParameters object.
            SecureAgentParameters agentParameters = new SecureAgentParameters();

            // サーバ識別子を特定
            result = (SnmpV3Packet?)localtarget.Request(new Pdu(), agentParameters);
            // A failed Discovery returns null regardless of throwsExceptions.
            if (!localtarget.Discovery(agentParameters))
                return null;

            // 認証パラメータを作成
            OctetString cloneOctetString = (OctetString)result.USM.EngineId.Clone();
            int boots = result.USM.EngineBoots;
            int time = result.USM.EngineTime;
            DateTime start1970 = DateTime.Now;
            int maxMessageSize = result.MaxMessageSize;
            // Credentials are applied to the same object used for Discovery, so the data request
            // reuses whatever state that step left on it.
            agentParameters = ApplySnmpV3Security(snmpInformation, agentParameters);

            // データリクエスト
            result = (SnmpV3Packet?)localtarget.Request(pdu, agentParameters);
            // A Report PDU in reply triggers a resend. At most three data requests go out, and a
            // third Report is returned as it is.
            if (result.Pdu.Type == PduType.Report)
            {
                result = (SnmpV3Packet?)localtarget.Request(pdu, agentParameters);
                if (result.Pdu.Type == PduType.Report)
                {
                    result = (SnmpV3Packet?)localtarget.Request(pdu, agentParameters);
                }
            }
        } 
        catch when (!throwsExceptions)
        {
            result = null;
        }
        return result;
    }

    private SecureAgentParameters ApplySnmpV3Security(
        SnmpParameters snmpInformation,
        SecureAgentParameters paramSecure)
    {
        // SecurityName is always set. Each secret is set only when its protocol is not None; for
        // example, an authentication digest with privacy None sets only the authentication secret
        // from password1.
        paramSecure.SecurityName.Set(snmpInformation.username);
        paramSecure.Authentication = snmpInformation.authentication;
        if (snmpInformation.authentication != AuthenticationDigests.None)
            paramSecure.AuthenticationSecret.Set(snmpInformation.password1);

        paramSecure.Privacy = snmpInformation.protocol;
        if (snmpInformation.protocol != PrivacyProtocols.None)
            paramSecure.PrivacySecret.Set(snmpInformation.password2);

        // The context name is applied only when it is non-empty. Otherwise the object keeps its
        // existing context.
        if (!string.IsNullOrEmpty(snmpInformation.contextname))
            paramSecure.ContextName.Set(snmpInformation.contextname);

        return paramSecure;
    }
}
