/*
 * Defines the plain types MyRemoteObject serializes to and from JSON with Newtonsoft. ChannelAgent
 * carries registration results, ChannelConfiguration carries an agent's settings, and
 * ChannelCollection entries inside it mirror the collection entries copied to and from ElmeFen.
 * Constructors and initializers supply the values for members that JSON omits.
 */
using System;
using System.Collections.Generic;

namespace Remoteable
{
    public class ChannelAgent
    {
        public int agentRegister;
        public string agentId;
        public string agentName;

        public ChannelAgent()
        {
            // -1 marks a result not yet set. RegisterAgent replaces it with a code from 0 to 5 on
            // every path.
            agentRegister = -1;
            agentId = string.Empty;
            agentName = string.Empty;
        }
    }

    public class ChannelCollection
    {
        #region Atributtes
        public int ObjectType { get; set; }
        public string StartIp { get; set; }
        public string EndIp { get; set; }
        public int SnmpTimeout { get; set; }
        public int SnmpRetries { get; set; }
        public int SnmpVersion { get; set; }
        public string SnmpCommunity { get; set; }
        public string SnmpSecurity { get; set; }
        #endregion

        #region Constructor
        public ChannelCollection()
        {
            ObjectType = 0;
            StartIp = string.Empty;
            EndIp = string.Empty;
            // These defaults survive for any member missing from the JSON. An entry with only
            // StartIp and EndIp deserializes with timeout 5000, 1 retry, version 1 and community
            // "public".
            SnmpTimeout = 5000;
            SnmpRetries = 1;
            SnmpVersion = 1;
            SnmpCommunity = "public";
            SnmpSecurity = string.Empty;
        }
        #endregion
    }
    
    public class ChannelDiscovery
    {
        #region Atributtes
        public bool IsIP;
        public string DiscoveryInfo; //A range of IP, a MAC Address, or an IP
        #endregion

        #region Constructor
        public ChannelDiscovery()
        {
            IsIP = false;
            DiscoveryInfo = string.Empty;
        }
        #endregion
    }

    public class ChannelConfiguration
    {
        #region Attributes
        /// <summary>
        /// MyRemoteObject never sets agentIPAddress or agentVersion, so they serialize as null.
        /// </summary>
        public string agentID;
        public string pukCode;
        public string agentHostName;
        public string agentIPAddress;
        public bool isRegistered;
        public string agentVersion;
        public DateTime dateLastSave;
        public int communication;
        public int scanMethod;
        public string scanCommunity;
        public int scanTimeout;
        public int scanRetries;
        public int connectionNumber;
        public int connectionTimeout;
        public string cardName;
        public int communicationValue;
        public bool discoveryActivated;
        public int discoveryInterval;
        public int discoveryValue;
        public long discoveryStartTime;
        public int discoveryWeek;
        public bool metersActivated;
        public int metersInterval;
        public int metersValue;
        public long metersStartTime;
        public int metersWeek;
        public bool supplyActivated;
        public int supplyInterval;
        public int supplyValue;
        public long supplyStartTime;
        public int supplyWeek;
        public bool partsActivated;
        public int partsInterval;
        public int partsValue;
        public long partsStartTime;
        public int partsWeek;
        public bool alertActivated;
        public int alertInterval;
        public int alertValue;
        public long alertStartTime;
        public int alertWeek;
        public bool updateActivated;
        public int updateInterval;
        public int updateValue;
        public long updateStartTime;
        public int updateWeek;
        /// <summary>
        /// GetConfiguration fills TimeZone, but SetConfiguration does not read it back.
        /// </summary>
        public double TimeZone;
        /// <summary>
        /// New instances get empty lists, but JSON that sets these members to null stores null.
        /// That is why SetConfiguration checks arrayCollection before iterating.
        /// </summary>
        public List<ChannelCollection> arrayCollection = new List<ChannelCollection>();
        public List<string> arrayCard = new List<string>();
        public ChannelConnector agentCollector = new ChannelConnector();
        #endregion
    }
}
