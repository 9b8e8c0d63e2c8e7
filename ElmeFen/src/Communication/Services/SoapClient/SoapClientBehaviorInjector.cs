/*
 * Endpoint behaviour that, once added to a client endpoint, registers one message inspector on the
 * client runtime so every outgoing request passes through it. The binding, dispatch and validation
 * hooks do nothing.
 */
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace QUABEREL.Communication.Services.SoapClient
{
    /// <summary>
    /// Endpoint behavior that plugs the given message inspector into the SOAP client.
    /// </summary>
    public class SoapClientBehaviorInjector : IEndpointBehavior
    {
        /// <summary>
        /// Set once in the constructor; the same instance is added to every client runtime this
        /// behaviour is applied to.
        /// </summary>
        private readonly IClientMessageInspector inspector;

        public SoapClientBehaviorInjector(IClientMessageInspector inspector)
        {
            this.inspector = inspector;
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// Runs when the channel factory builds the client.
        /// </summary>
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // ClientRuntime.MessageInspectors: Mono's ClientMessageInspectors is not implemented.
            clientRuntime.MessageInspectors.Add(inspector);
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
