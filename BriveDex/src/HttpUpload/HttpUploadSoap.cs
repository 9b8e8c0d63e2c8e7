// Channel of the central server's upload service (QuaberelAgentUpload.asmx), written the way the
// messages in QUABERELUploadWSHTTP.cs are; HttpUploadSoapClient implements it.
namespace QUABEREL.HttpUpload {
    
    /// <summary>
    /// Declares the three upload operations as WCF message-contract calls. Each comes in a blocking
    /// form and a Task form that share one SOAP action, so the server sees the same operation
    /// whichever form a caller uses. ReplyAction "*" accepts a reply with any action. The
    /// ConfigurationName is the contract name an endpoint in the application configuration must
    /// give to bind to this channel.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://tempuri.org/", ConfigurationName="QUABEREL.HttpUpload.HttpUploadSoap")]
    public interface HttpUploadSoap {
        
        /// <summary>
        /// SupportFaults tells the XmlSerializer to read SOAP faults returned by this operation as
        /// well as normal replies.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SecurityMethod", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SecurityMethodResponse SecurityMethod(SecurityMethodRequest request);
        
        /// <summary>
        /// Task form of SecurityMethod; awaiting it gives the same response type as the blocking
        /// call.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SecurityMethod", ReplyAction="*")]
        System.Threading.Tasks.Task<SecurityMethodResponse> SecurityMethodAsync(SecurityMethodRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/HttpUploadFile", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        HttpUploadFileResponse HttpUploadFile(HttpUploadFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/HttpUploadFile", ReplyAction="*")]
        System.Threading.Tasks.Task<HttpUploadFileResponse> HttpUploadFileAsync(HttpUploadFileRequest request);
        
        /// <summary>
        /// Same call pattern as HttpUploadFile, with its own request, response and action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UsbHttpUploadFile", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        UsbHttpUploadFileResponse UsbHttpUploadFile(UsbHttpUploadFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UsbHttpUploadFile", ReplyAction="*")]
        System.Threading.Tasks.Task<UsbHttpUploadFileResponse> UsbHttpUploadFileAsync(UsbHttpUploadFileRequest request);
    }
}
