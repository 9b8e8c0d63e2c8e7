/*
 * Collects the agent's interface version and agent id and publishes them as static properties
 * shared by all readers. Construct with a trace object, then call Init; before that both values
 * are null, and each later Init overwrites them.
 */
using System;
using Tools = QUABEREL;
using KDCII = Quaberel.DataCollectionIntelligence;

namespace QUABEREL.Services.Telemetry
{
	public class AgentInfo
	{
        public static string Version { get; private set; }
        public static string AgentId { get; private set; }

        private KDCII.Functions.AppTrace appTrace { get; set; }

        public AgentInfo(KDCII.Functions.AppTrace appTrace)
        {
            this.appTrace = appTrace;
        }

		public void Init()
		{
            Version = GetVersion();
            AgentId = GetAgentId();
		}

        private string GetVersion()
        {
            // Only InterfaceVersion is kept, read after GetVersions has filled the versions
            // object.
            Tools.Config.QUABERELVersions version = new Tools.Config.QUABERELVersions(appTrace);
            version.GetVersions();
            return version.InterfaceVersion;
        }


        private string GetAgentId()
        {
            Tools.Config.QUABERELConfAgent agent = new Tools.Config.QUABERELConfAgent(appTrace);
            return agent.GetAgentId();
        }

    }
}
