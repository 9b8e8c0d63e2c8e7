using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using QUABEREL.Services.Telemetry;

namespace QUABEREL.Communication.Services.SoapClient
{
    /// <summary>
    /// Adds the telemetry HTTP headers (agent version and id, OS bitness and name, as cached by
    /// AgentInfo and OsInfo) to every SOAP request. A value not initialised yet goes out empty.
    /// </summary>
    public class TelemetryHeaderInjector : IClientMessageInspector
    {
        public const string AgentVersionHeader = "X-Agent-Version";
        public const string AgentIdHeader = "X-Agent-Id";
        public const string OsBitnessHeader = "X-Os-Bitness";
        public const string OsNameHeader = "X-Os-Name";

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            HttpRequestMessageProperty httpRequest;
            if (request.Properties.TryGetValue(HttpRequestMessageProperty.Name, out object property))
            {
                httpRequest = (HttpRequestMessageProperty)property;
            }
            else
            {
                httpRequest = new HttpRequestMessageProperty();
                request.Properties.Add(HttpRequestMessageProperty.Name, httpRequest);
            }

            httpRequest.Headers[AgentVersionHeader] = AgentInfo.Version ?? string.Empty;
            httpRequest.Headers[AgentIdHeader] = AgentInfo.AgentId ?? string.Empty;
            httpRequest.Headers[OsBitnessHeader] = OsInfo.Bitness ?? string.Empty;
            httpRequest.Headers[OsNameHeader] = OsInfo.NameAndVersion ?? string.Empty;
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }
    }
}
