/*
 * Contract for remote agent calls, each addressed by a protocol plus a server or URL.
 */
namespace Remoteable
{	
	public interface ISharedAssemblyInterface
	{
		bool CheckServerName(string protocol, string server);

		/// <summary>
		/// The EULA is exposed as a date string and as raw bytes.
		/// </summary>
		string GetEulaDate(string protocol, string url);
		byte[] GetEulaContent(string protocol, string url);
		
		string RegisterAgent(string protocol, string url, string pukCode);

		string GetConfiguration(string protocol, string server, string agentId, string pukCode);
		void SetConfiguration(string protocol, string url, string agentId, string pukCode, string agentConfiguration);
	}
}
