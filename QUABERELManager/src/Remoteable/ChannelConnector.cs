/*
 * Holds a connector's credentials, status, agent link and discovery ranges. GetConfiguration
 * returns a fresh default instance inside ChannelConfiguration.
 */
using System;
using System.Collections.Generic;
using Quaberel.DataCollectionIntelligence.Functions;
using QUABEREL.ElmeFen;

namespace Remoteable
{
    public class ChannelConnector
    {
        #region Atributtes
        public string Username;
        public string Password;
        public bool communicationStatusBool;
        public string communicationStatusString;
        public int JamType;
        public string AgentId;
        public string JamObjectInfo; //IP of the JAM or SNMP configuration of the Jam
        public List<ChannelDiscovery> connectorRanges;
        public double TimeZone;
        #endregion

        #region Constructor
        /// <summary>
        /// Username, Password and communicationStatusString stay null and communicationStatusBool
        /// stays false, so they serialize that way.
        /// </summary>
        public ChannelConnector()
        {
            JamType = 0;
            JamObjectInfo = string.Empty;
            connectorRanges = new List<ChannelDiscovery>();
            AgentId = string.Empty;
            TimeZone = 0;
        }
        #endregion
    }
}
