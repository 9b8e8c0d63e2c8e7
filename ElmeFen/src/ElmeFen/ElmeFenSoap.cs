// SOAP contracts of the central server's ElmeFen.asmx service, written the way BriveDex's generated
// QUABERELUploadWSHTTP.cs is (XmlSerializer message contracts, namespace http://tempuri.org/):
// the ElmeFenSoap channel that ElmeFenSoapClient implements, its request/response messages and the
// data types with the members the agent's parts use.
namespace QUABEREL.ElmeFen {
    
    /// <summary>
    /// Defines the client side of the central server's configuration service: a WCF contract whose
    /// calls each send one wrapped SOAP body and get one back, plus the XmlSerializer data classes
    /// those bodies carry. A caller builds a data object such as AgentConfiguration, wraps it in
    /// the matching request class, calls the channel and reads the Result field of the response.
    /// Typed calls carry the same data type in both directions, so a reply comes back in the shape
    /// of the request; the Usb calls pass opaque byte arrays instead, and three Set calls get
    /// responses with no body. Property names and Order values fix the XML layout on the wire.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://tempuri.org/", ConfigurationName="QUABEREL.ElmeFen.ElmeFenSoap")]
    public interface ElmeFenSoap {
        
        /// <summary>
        /// Blocking call: sends an AgentConfiguration inside a GetConfigDate wrapper and returns
        /// the one read from GetConfigDateResult. The thread waits until the reply arrives or the
        /// binding's send timeout raises a TimeoutException.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetConfigDate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetConfigDateResponse GetConfigDate(GetConfigDateRequest request);
        
        /// <summary>
        /// Task form of GetConfigDate with the same action string, so the server cannot tell which
        /// form was used.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetConfigDate", ReplyAction="*")]
        System.Threading.Tasks.Task<GetConfigDateResponse> GetConfigDateAsync(GetConfigDateRequest request);
        
        /// <summary>
        /// Same message shape as GetConfigDate, AgentConfiguration in and out, but a different
        /// action, and the action is all that routes the call to a different server method.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetConfigurationResponse GetConfiguration(GetConfigurationRequest request);
        
        /// <summary>
        /// Task form of GetConfiguration sharing its action; awaiting it yields a
        /// GetConfigurationResponse.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetConfiguration", ReplyAction="*")]
        System.Threading.Tasks.Task<GetConfigurationResponse> GetConfigurationAsync(GetConfigurationRequest request);
        
        /// <summary>
        /// SetConfiguration also returns an AgentConfiguration, read from SetConfigurationResult,
        /// so the caller gets the answer in the same type it sent.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetConfigurationResponse SetConfiguration(SetConfigurationRequest request);
        
        /// <summary>
        /// Task form of SetConfiguration; as with the blocking form, the response's result field is
        /// null when the reply body lacks that element.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetConfiguration", ReplyAction="*")]
        System.Threading.Tasks.Task<SetConfigurationResponse> SetConfigurationAsync(SetConfigurationRequest request);
        
        /// <summary>
        /// SetCommunication, SetSchedulers and SetSettings all take AgentConfiguration. Only the
        /// action and wrapper names differ, so the compiler cannot catch a call made to the wrong
        /// one of them.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetCommunication", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetCommunicationResponse SetCommunication(SetCommunicationRequest request);
        
        /// <summary>
        /// Task form of SetCommunication, sharing its action and its message classes.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetCommunication", ReplyAction="*")]
        System.Threading.Tasks.Task<SetCommunicationResponse> SetCommunicationAsync(SetCommunicationRequest request);
        
        /// <summary>
        /// Sends the whole AgentConfiguration, not only the scheduling groups; the XML carries
        /// every member whatever the caller filled in.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetSchedulers", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetSchedulersResponse SetSchedulers(SetSchedulersRequest request);
        
        /// <summary>
        /// Task form of SetSchedulers sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetSchedulers", ReplyAction="*")]
        System.Threading.Tasks.Task<SetSchedulersResponse> SetSchedulersAsync(SetSchedulersRequest request);
        
        /// <summary>
        /// Same request and response shape as SetConfiguration under the SetSettings action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetSettings", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetSettingsResponse SetSettings(SetSettingsRequest request);
        
        /// <summary>
        /// Task form of SetSettings sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetSettings", ReplyAction="*")]
        System.Threading.Tasks.Task<SetSettingsResponse> SetSettingsAsync(SetSettingsRequest request);
        
        /// <summary>
        /// GetOperations moves an AgentOperation in both directions; its arrayOperation list is the
        /// member that can carry Operation entries.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetOperations", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetOperationsResponse GetOperations(GetOperationsRequest request);
        
        /// <summary>
        /// Task form of GetOperations sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetOperations", ReplyAction="*")]
        System.Threading.Tasks.Task<GetOperationsResponse> GetOperationsAsync(GetOperationsRequest request);
        
        /// <summary>
        /// SetOperations sends the same AgentOperation type back, so any Operation entries, with
        /// their NewStatut values, travel in arrayOperation.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetOperations", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetOperationsResponse SetOperations(SetOperationsRequest request);
        
        /// <summary>
        /// Task form of SetOperations sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetOperations", ReplyAction="*")]
        System.Threading.Tasks.Task<SetOperationsResponse> SetOperationsAsync(SetOperationsRequest request);
        
        /// <summary>
        /// SetAgentConnector and SetJamConnector both carry AgentConnector, which declares no
        /// members. The request body therefore holds only an empty AgentConnector element, and the
        /// reply yields at most an empty object.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetAgentConnector", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetAgentConnectorResponse SetAgentConnector(SetAgentConnectorRequest request);
        
        /// <summary>
        /// Task form of SetAgentConnector sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetAgentConnector", ReplyAction="*")]
        System.Threading.Tasks.Task<SetAgentConnectorResponse> SetAgentConnectorAsync(SetAgentConnectorRequest request);
        
        /// <summary>
        /// Same AgentConnector payload as SetAgentConnector, told apart only by the SetJamConnector
        /// action and wrapper names.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetJamConnector", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetJamConnectorResponse SetJamConnector(SetJamConnectorRequest request);
        
        /// <summary>
        /// Task form of SetJamConnector sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetJamConnector", ReplyAction="*")]
        System.Threading.Tasks.Task<SetJamConnectorResponse> SetJamConnectorAsync(SetJamConnectorRequest request);
        
        /// <summary>
        /// SetJamLog sends a ConnectorLog, which also declares no members, so its body part is an
        /// empty element.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetJamLog", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetJamLogResponse SetJamLog(SetJamLogRequest request);
        
        /// <summary>
        /// Task form of SetJamLog sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetJamLog", ReplyAction="*")]
        System.Threading.Tasks.Task<SetJamLogResponse> SetJamLogAsync(SetJamLogRequest request);
        
        /// <summary>
        /// SetLastDate sends an AgentLastDate: credentials, agentID and pukCode, one lastDate, and
        /// an integer typeDate whose values this code does not define.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetLastDate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetLastDateResponse SetLastDate(SetLastDateRequest request);
        
        /// <summary>
        /// Task form of SetLastDate sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetLastDate", ReplyAction="*")]
        System.Threading.Tasks.Task<SetLastDateResponse> SetLastDateAsync(SetLastDateRequest request);
        
        /// <summary>
        /// GetServerVersion sends a ServerInformation: user name, password, time zone, a status
        /// flag and a ServerVersion string, in that element order.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetServerVersion", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetServerVersionResponse GetServerVersion(GetServerVersionRequest request);
        
        /// <summary>
        /// Task form of GetServerVersion sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetServerVersion", ReplyAction="*")]
        System.Threading.Tasks.Task<GetServerVersionResponse> GetServerVersionAsync(GetServerVersionRequest request);
        
        /// <summary>
        /// CheckServerName uses AgentConnexion, the smallest typed payload here: user name,
        /// password, time zone and one communicationStatus flag.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CheckServerName", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CheckServerNameResponse CheckServerName(CheckServerNameRequest request);
        
        /// <summary>
        /// Task form of CheckServerName sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CheckServerName", ReplyAction="*")]
        System.Threading.Tasks.Task<CheckServerNameResponse> CheckServerNameAsync(CheckServerNameRequest request);
        
        /// <summary>
        /// CheckExistingAgent, CheckStatusAgent and RegisterAgent all use AgentPukCode in both
        /// directions, so only the action decides which server method runs.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CheckExistingAgent", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CheckExistingAgentResponse CheckExistingAgent(CheckExistingAgentRequest request);
        
        /// <summary>
        /// Task form of CheckExistingAgent sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CheckExistingAgent", ReplyAction="*")]
        System.Threading.Tasks.Task<CheckExistingAgentResponse> CheckExistingAgentAsync(CheckExistingAgentRequest request);
        
        /// <summary>
        /// Same AgentPukCode payload as CheckExistingAgent under the CheckStatusAgent action; the
        /// reply comes back in CheckStatusAgentResult.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CheckStatusAgent", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CheckStatusAgentResponse CheckStatusAgent(CheckStatusAgentRequest request);
        
        /// <summary>
        /// Task form of CheckStatusAgent sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CheckStatusAgent", ReplyAction="*")]
        System.Threading.Tasks.Task<CheckStatusAgentResponse> CheckStatusAgentAsync(CheckStatusAgentRequest request);
        
        /// <summary>
        /// Third AgentPukCode operation. The request carries host name, IP address, version and
        /// customer name along with the agent id and puk code.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RegisterAgent", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        RegisterAgentResponse RegisterAgent(RegisterAgentRequest request);
        
        /// <summary>
        /// Task form of RegisterAgent sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RegisterAgent", ReplyAction="*")]
        System.Threading.Tasks.Task<RegisterAgentResponse> RegisterAgentAsync(RegisterAgentRequest request);
        
        /// <summary>
        /// LibertyGetAgentWSVersion carries a LibertyAgent with no declared members. It sends an
        /// empty element, and the reply gives at most an empty object when the result element is
        /// present.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LibertyGetAgentWSVersion", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        LibertyGetAgentWSVersionResponse LibertyGetAgentWSVersion(LibertyGetAgentWSVersionRequest request);
        
        /// <summary>
        /// Task form of LibertyGetAgentWSVersion sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LibertyGetAgentWSVersion", ReplyAction="*")]
        System.Threading.Tasks.Task<LibertyGetAgentWSVersionResponse> LibertyGetAgentWSVersionAsync(LibertyGetAgentWSVersionRequest request);
        
        /// <summary>
        /// GetJamFeature passes a JamFeature, another type with no members, so nothing inside the
        /// reply's result element is read.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetJamFeature", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetJamFeatureResponse GetJamFeature(GetJamFeatureRequest request);
        
        /// <summary>
        /// Task form of GetJamFeature sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetJamFeature", ReplyAction="*")]
        System.Threading.Tasks.Task<GetJamFeatureResponse> GetJamFeatureAsync(GetJamFeatureRequest request);
        
        /// <summary>
        /// GetParentHierarchy uses ParentHierarchy, which likewise declares no members and so
        /// carries no data either way.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetParentHierarchy", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetParentHierarchyResponse GetParentHierarchy(GetParentHierarchyRequest request);
        
        /// <summary>
        /// Task form of GetParentHierarchy sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetParentHierarchy", ReplyAction="*")]
        System.Threading.Tasks.Task<GetParentHierarchyResponse> GetParentHierarchyAsync(GetParentHierarchyRequest request);
        
        /// <summary>
        /// GetJamInformation uses JamInformation, an empty type, so the call's visible effect on
        /// the client is whether it completes or fails.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetJamInformation", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetJamInformationResponse GetJamInformation(GetJamInformationRequest request);
        
        /// <summary>
        /// Task form of GetJamInformation sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetJamInformation", ReplyAction="*")]
        System.Threading.Tasks.Task<GetJamInformationResponse> GetJamInformationAsync(GetJamInformationRequest request);
        
        /// <summary>
        /// GetEula and GetLogo both take and return AgentEula, which holds both EULAContent and
        /// AgentLogo as base64-encoded byte arrays.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetEula", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetEulaResponse GetEula(GetEulaRequest request);
        
        /// <summary>
        /// Task form of GetEula sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetEula", ReplyAction="*")]
        System.Threading.Tasks.Task<GetEulaResponse> GetEulaAsync(GetEulaRequest request);
        
        /// <summary>
        /// Same AgentEula type as GetEula under the GetLogo action; its result field is
        /// GetLogoResult.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetLogo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetLogoResponse GetLogo(GetLogoRequest request);
        
        /// <summary>
        /// Task form of GetLogo sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetLogo", ReplyAction="*")]
        System.Threading.Tasks.Task<GetLogoResponse> GetLogoAsync(GetLogoRequest request);
        
        /// <summary>
        /// SetRanges, SetHosts and SetCollections send an AgentConfiguration, but their response
        /// classes declare no body member, so the call returns an empty response object once it
        /// completes without a fault.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetRanges", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetRangesResponse SetRanges(SetRangesRequest request);
        
        /// <summary>
        /// Task form of SetRanges; the awaited result has no members to read.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetRanges", ReplyAction="*")]
        System.Threading.Tasks.Task<SetRangesResponse> SetRangesAsync(SetRangesRequest request);
        
        /// <summary>
        /// Same request shape as SetRanges under the SetHosts action, with an equally empty
        /// response.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetHosts", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetHostsResponse SetHosts(SetHostsRequest request);
        
        /// <summary>
        /// Task form of SetHosts sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetHosts", ReplyAction="*")]
        System.Threading.Tasks.Task<SetHostsResponse> SetHostsAsync(SetHostsRequest request);
        
        /// <summary>
        /// Third operation of this kind: AgentConfiguration out, empty SetCollectionsResponse back.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetCollections", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetCollectionsResponse SetCollections(SetCollectionsRequest request);
        
        /// <summary>
        /// Task form of SetCollections sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SetCollections", ReplyAction="*")]
        System.Threading.Tasks.Task<SetCollectionsResponse> SetCollectionsAsync(SetCollectionsRequest request);
        
        /// <summary>
        /// From here the Usb operations send and receive raw byte arrays instead of typed objects.
        /// The XML carries them as base64 text, and their inner layout is set by the caller and the
        /// server, not by this contract.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UsbDefineAgent", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        UsbDefineAgentResponse UsbDefineAgent(UsbDefineAgentRequest request);
        
        /// <summary>
        /// Task form of UsbDefineAgent sharing its action; the awaited response holds the result
        /// bytes.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UsbDefineAgent", ReplyAction="*")]
        System.Threading.Tasks.Task<UsbDefineAgentResponse> UsbDefineAgentAsync(UsbDefineAgentRequest request);
        
        /// <summary>
        /// Byte-array counterpart of CheckServerName: bytes go in inputBytes and come back in
        /// UsbCheckServerNameResult.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UsbCheckServerName", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        UsbCheckServerNameResponse UsbCheckServerName(UsbCheckServerNameRequest request);
        
        /// <summary>
        /// Task form of UsbCheckServerName sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UsbCheckServerName", ReplyAction="*")]
        System.Threading.Tasks.Task<UsbCheckServerNameResponse> UsbCheckServerNameAsync(UsbCheckServerNameRequest request);
        
        /// <summary>
        /// Byte-array counterpart of CheckExistingAgent, with the same inputBytes and Result
        /// pattern.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UsbCheckExistingAgent", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        UsbCheckExistingAgentResponse UsbCheckExistingAgent(UsbCheckExistingAgentRequest request);
        
        /// <summary>
        /// Task form of UsbCheckExistingAgent sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UsbCheckExistingAgent", ReplyAction="*")]
        System.Threading.Tasks.Task<UsbCheckExistingAgentResponse> UsbCheckExistingAgentAsync(UsbCheckExistingAgentRequest request);
        
        /// <summary>
        /// Byte-array counterpart of RegisterAgent; nothing on the client checks the bytes before
        /// they are encoded and sent.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UsbRegisterAgent", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        UsbRegisterAgentResponse UsbRegisterAgent(UsbRegisterAgentRequest request);
        
        /// <summary>
        /// Task form of UsbRegisterAgent sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UsbRegisterAgent", ReplyAction="*")]
        System.Threading.Tasks.Task<UsbRegisterAgentResponse> UsbRegisterAgentAsync(UsbRegisterAgentRequest request);
        
        /// <summary>
        /// Reads settings as bytes; the caller must decode UsbGetSettingsAgentResult itself, and it
        /// is null if the reply omits the element.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UsbGetSettingsAgent", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        UsbGetSettingsAgentResponse UsbGetSettingsAgent(UsbGetSettingsAgentRequest request);
        
        /// <summary>
        /// Task form of UsbGetSettingsAgent sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UsbGetSettingsAgent", ReplyAction="*")]
        System.Threading.Tasks.Task<UsbGetSettingsAgentResponse> UsbGetSettingsAgentAsync(UsbGetSettingsAgentRequest request);
        
        /// <summary>
        /// Writes settings as bytes in inputBytes; the reply also comes back as bytes.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UsbSetSettingsAgent", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        UsbSetSettingsAgentResponse UsbSetSettingsAgent(UsbSetSettingsAgentRequest request);
        
        /// <summary>
        /// Task form of UsbSetSettingsAgent sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UsbSetSettingsAgent", ReplyAction="*")]
        System.Threading.Tasks.Task<UsbSetSettingsAgentResponse> UsbSetSettingsAgentAsync(UsbSetSettingsAgentRequest request);
        
        /// <summary>
        /// Date reads and writes follow in the same byte-array form, each operation with its own
        /// action and wrapper names.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UsbGetDateSaveAgent", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        UsbGetDateSaveAgentResponse UsbGetDateSaveAgent(UsbGetDateSaveAgentRequest request);
        
        /// <summary>
        /// Task form of UsbGetDateSaveAgent sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UsbGetDateSaveAgent", ReplyAction="*")]
        System.Threading.Tasks.Task<UsbGetDateSaveAgentResponse> UsbGetDateSaveAgentAsync(UsbGetDateSaveAgentRequest request);
        
        /// <summary>
        /// Companion to UsbGetDateSaveAgent under its own action; the date is inside the bytes, not
        /// in a typed DateTime member.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UsbSetDateSaveAgent", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        UsbSetDateSaveAgentResponse UsbSetDateSaveAgent(UsbSetDateSaveAgentRequest request);
        
        /// <summary>
        /// Task form of UsbSetDateSaveAgent sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UsbSetDateSaveAgent", ReplyAction="*")]
        System.Threading.Tasks.Task<UsbSetDateSaveAgentResponse> UsbSetDateSaveAgentAsync(UsbSetDateSaveAgentRequest request);
        
        /// <summary>
        /// Same byte-array shape as UsbSetDateSaveAgent under the UsbSetDateScanAgent action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UsbSetDateScanAgent", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        UsbSetDateScanAgentResponse UsbSetDateScanAgent(UsbSetDateScanAgentRequest request);
        
        /// <summary>
        /// Task form of UsbSetDateScanAgent sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UsbSetDateScanAgent", ReplyAction="*")]
        System.Threading.Tasks.Task<UsbSetDateScanAgentResponse> UsbSetDateScanAgentAsync(UsbSetDateScanAgentRequest request);
        
        /// <summary>
        /// Last Usb date operation, with the same inputBytes and Result pattern as the two above.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UsbSetDateSendAgent", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        UsbSetDateSendAgentResponse UsbSetDateSendAgent(UsbSetDateSendAgentRequest request);
        
        /// <summary>
        /// Task form of UsbSetDateSendAgent sharing its action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UsbSetDateSendAgent", ReplyAction="*")]
        System.Threading.Tasks.Task<UsbSetDateSendAgentResponse> UsbSetDateSendAgentAsync(UsbSetDateSendAgentRequest request);
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class AgentConfiguration {
        
        /// <summary>
        /// Backing store for Username. XmlSerializer works only through the public properties, so
        /// these private fields never appear in the XML and can be renamed without changing the
        /// wire format.
        /// </summary>
        private string usernameField;
        
        /// <summary>
        /// Password travels as ordinary element text in the same body as every other member of this
        /// class.
        /// </summary>
        private string passwordField;
        
        /// <summary>
        /// Stored as a double so fractional values survive; XmlConvert writes it
        /// culture-independently, so 5.5 goes out as 5.5 even where the locale uses a decimal
        /// comma.
        /// </summary>
        private double timeZoneField;
        
        /// <summary>
        /// agentID and pukCode recur with the same element names in AgentOperation and
        /// AgentLastDate; AgentPukCode and AgentEula spell them AgentId and PukCode instead.
        /// </summary>
        private string agentIDField;
        
        /// <summary>
        /// Held as a string, so the value goes out exactly as set, with any leading zeros or
        /// letters kept.
        /// </summary>
        private string pukCodeField;
        
        /// <summary>
        /// A null string member is left out of the XML, while an empty string writes an empty
        /// element.
        /// </summary>
        private string agentNameField;
        
        /// <summary>
        /// Host name, IP address and version are plain strings; nothing in this class checks their
        /// format before sending.
        /// </summary>
        private string agentHostNameField;
        
        private string agentIPAddressField;
        
        /// <summary>
        /// Appears again as AgentVersion in AgentPukCode, with different casing and therefore a
        /// different element name.
        /// </summary>
        private string agentVersionField;
        
        /// <summary>
        /// Plain string; this class does not parse it as a URI.
        /// </summary>
        private string agentUrlField;
        
        /// <summary>
        /// DateTime is a value type, so it is always written; if never set it goes out as
        /// DateTime.MinValue, 0001-01-01T00:00:00.
        /// </summary>
        private System.DateTime dateLastCommunicationField;
        
        /// <summary>
        /// Same rule as dateLastCommunication. The value's Kind decides whether the written text
        /// ends with a local offset, with Z for UTC, or with nothing for an unspecified kind.
        /// </summary>
        private System.DateTime dateLastSaveField;
        
        /// <summary>
        /// The status is kept twice, as a bool and as a string side by side, and nothing here keeps
        /// the two consistent.
        /// </summary>
        private bool communicationStatusBoolField;
        
        /// <summary>
        /// String form of the status; when null it is omitted from the XML rather than sent empty.
        /// </summary>
        private string communicationStatusStringField;
        
        /// <summary>
        /// Integer code whose values are defined outside this code. Value types here have no
        /// companion Specified flag, so 0 is always sent and the server cannot tell it from unset.
        /// </summary>
        private int communicationField;
        
        /// <summary>
        /// Paired with communication and sent the same way, as a plain integer.
        /// </summary>
        private int communicationValueField;
        
        /// <summary>
        /// Integer code that, like communication, goes out as 0 when never set.
        /// </summary>
        private int scanMethodField;
        
        /// <summary>
        /// Plain string, omitted from the XML when null.
        /// </summary>
        private string scanCommunityField;
        
        /// <summary>
        /// scanTimeout and scanRetries are ints with no range check here; a negative value is sent
        /// as is.
        /// </summary>
        private int scanTimeoutField;
        
        private int scanRetriesField;
        
        /// <summary>
        /// connectionNumber and connectionTimeout are also unchecked ints, written as given.
        /// </summary>
        private int connectionNumberField;
        
        private int connectionTimeoutField;
        
        /// <summary>
        /// Single string, while arrayCard below holds a list of strings.
        /// </summary>
        private string cardNameField;
        
        /// <summary>
        /// List of IPCollection ranges. A null list is left out of the XML, while an empty list
        /// writes an empty arrayCollection element.
        /// </summary>
        private System.Collections.Generic.List<IPCollection> arrayCollectionField;
        
        /// <summary>
        /// Each entry becomes a string child element of arrayCard, the item name XmlSerializer uses
        /// by default for strings.
        /// </summary>
        private System.Collections.Generic.List<string> arrayCardField;
        
        /// <summary>
        /// First of six groups with the same five-member shape (Activated bool, Interval int, Value
        /// int, StartTime long, Week int): discovery, meters, supply, parts, alert and update.
        /// </summary>
        private bool discoveryActivatedField;
        
        /// <summary>
        /// Interval and Value are separate ints in every group; this class attaches no meaning or
        /// range to either.
        /// </summary>
        private int discoveryIntervalField;
        
        private int discoveryValueField;
        
        /// <summary>
        /// The six StartTime fields are the only 64-bit members of this class, so they take values
        /// beyond int's 2 147 483 647.
        /// </summary>
        private long discoveryStartTimeField;
        
        /// <summary>
        /// Last member of the discovery group; meters follows with the same shape.
        /// </summary>
        private int discoveryWeekField;
        
        /// <summary>
        /// Meters group, same five members in the same order as discovery.
        /// </summary>
        private bool metersActivatedField;
        
        private int metersIntervalField;
        
        private int metersValueField;
        
        private long metersStartTimeField;
        
        /// <summary>
        /// Ends the meters group.
        /// </summary>
        private int metersWeekField;
        
        /// <summary>
        /// Supply group, same shape again.
        /// </summary>
        private bool supplyActivatedField;
        
        private int supplyIntervalField;
        
        private int supplyValueField;
        
        private long supplyStartTimeField;
        
        private int supplyWeekField;
        
        /// <summary>
        /// Parts group, same shape.
        /// </summary>
        private bool partsActivatedField;
        
        private int partsIntervalField;
        
        private int partsValueField;
        
        private long partsStartTimeField;
        
        private int partsWeekField;
        
        /// <summary>
        /// Alert group, same shape.
        /// </summary>
        private bool alertActivatedField;
        
        private int alertIntervalField;
        
        private int alertValueField;
        
        private long alertStartTimeField;
        
        private int alertWeekField;
        
        /// <summary>
        /// Update group, the last of the six and the last data in the class.
        /// </summary>
        private bool updateActivatedField;
        
        private int updateIntervalField;
        
        private int updateValueField;
        
        private long updateStartTimeField;
        
        /// <summary>
        /// Final backing field; its property carries the highest Order in the class.
        /// </summary>
        private int updateWeekField;
        
        /// <summary>
        /// Order gives the element sequence XmlSerializer writes and expects on read. Once one
        /// serialized member of a class has an Order, every one must have one, so a new property
        /// here needs its own number, such as 55.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Username {
            get {
                // Returns the stored reference with no default substituted, so an unset Username
                // reads as null.
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
        
        /// <summary>
        /// Order 1 puts Password right after Username; swapping the numbers would swap the elements
        /// on the wire.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        /// <summary>
        /// Order 2 in this class, as in the other credential-carrying types in this file.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public double TimeZone {
            get {
                return this.timeZoneField;
            }
            set {
                this.timeZoneField = value;
            }
        }
        
        /// <summary>
        /// The element name is the property name as written, so this goes out as agentID while
        /// Username above is capitalised; XML names are case-sensitive, so renaming either changes
        /// what the server receives.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string agentID {
            get {
                return this.agentIDField;
            }
            set {
                this.agentIDField = value;
            }
        }
        
        /// <summary>
        /// pukCode with a lower-case p here, but PukCode in AgentPukCode and AgentEula.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string pukCode {
            get {
                return this.pukCodeField;
            }
            set {
                this.pukCodeField = value;
            }
        }
        
        /// <summary>
        /// Element names are case-sensitive, so agentName and AgentName would be different
        /// elements.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string agentName {
            get {
                return this.agentNameField;
            }
            set {
                this.agentNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string agentHostName {
            get {
                return this.agentHostNameField;
            }
            set {
                this.agentHostNameField = value;
            }
        }
        
        /// <summary>
        /// The property name gives the element name, agentIPAddress, exactly as spelled.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string agentIPAddress {
            get {
                return this.agentIPAddressField;
            }
            set {
                this.agentIPAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string agentVersion {
            get {
                return this.agentVersionField;
            }
            set {
                this.agentVersionField = value;
            }
        }
        
        /// <summary>
        /// Order 9, the last of the agent-description strings before the dates.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string agentUrl {
            get {
                return this.agentUrlField;
            }
            set {
                this.agentUrlField = value;
            }
        }
        
        /// <summary>
        /// A DateTime property is always serialized because the type cannot be null; see
        /// dateLastCommunicationField for the value sent when it is unset.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public System.DateTime dateLastCommunication {
            get {
                return this.dateLastCommunicationField;
            }
            set {
                // The setter keeps the Kind of the value it is given, which later controls how the
                // date is written.
                this.dateLastCommunicationField = value;
            }
        }
        
        /// <summary>
        /// Order 11; keeps the two dates adjacent in the XML.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public System.DateTime dateLastSave {
            get {
                return this.dateLastSaveField;
            }
            set {
                this.dateLastSaveField = value;
            }
        }
        
        /// <summary>
        /// Order 12 and 13 keep the bool and string status members together.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public bool communicationStatusBool {
            get {
                return this.communicationStatusBoolField;
            }
            set {
                this.communicationStatusBoolField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public string communicationStatusString {
            get {
                return this.communicationStatusStringField;
            }
            set {
                this.communicationStatusStringField = value;
            }
        }
        
        /// <summary>
        /// communication and communicationValue are Orders 14 and 15.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public int communication {
            get {
                return this.communicationField;
            }
            set {
                this.communicationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public int communicationValue {
            get {
                return this.communicationValueField;
            }
            set {
                this.communicationValueField = value;
            }
        }
        
        /// <summary>
        /// Order 16 starts the scan settings, which run through 19.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public int scanMethod {
            get {
                return this.scanMethodField;
            }
            set {
                this.scanMethodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public string scanCommunity {
            get {
                return this.scanCommunityField;
            }
            set {
                this.scanCommunityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public int scanTimeout {
            get {
                return this.scanTimeoutField;
            }
            set {
                this.scanTimeoutField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public int scanRetries {
            get {
                return this.scanRetriesField;
            }
            set {
                this.scanRetriesField = value;
            }
        }
        
        /// <summary>
        /// Connection settings take Orders 20 and 21.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public int connectionNumber {
            get {
                return this.connectionNumberField;
            }
            set {
                this.connectionNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public int connectionTimeout {
            get {
                return this.connectionTimeoutField;
            }
            set {
                this.connectionTimeoutField = value;
            }
        }
        
        /// <summary>
        /// Order 22, just before the two lists.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public string cardName {
            get {
                return this.cardNameField;
            }
            set {
                this.cardNameField = value;
            }
        }
        
        /// <summary>
        /// XmlArray writes a wrapper element named arrayCollection with one IPCollection child per
        /// entry. A list of 3 ranges becomes one arrayCollection element holding 3 IPCollection
        /// elements.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(Order=23)]
        public System.Collections.Generic.List<IPCollection> arrayCollection {
            get {
                // Returns the live list object, so a caller who adds to it changes what a later
                // send serializes.
                return this.arrayCollectionField;
            }
            set {
                this.arrayCollectionField = value;
            }
        }
        
        /// <summary>
        /// Also an XmlArray: a list of two cards, say, becomes arrayCard holding two string
        /// elements.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(Order=24)]
        public System.Collections.Generic.List<string> arrayCard {
            get {
                return this.arrayCardField;
            }
            set {
                this.arrayCardField = value;
            }
        }
        
        /// <summary>
        /// Order 25 starts the discovery group; each group spans five consecutive Order values.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=25)]
        public bool discoveryActivated {
            get {
                return this.discoveryActivatedField;
            }
            set {
                this.discoveryActivatedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=26)]
        public int discoveryInterval {
            get {
                return this.discoveryIntervalField;
            }
            set {
                this.discoveryIntervalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=27)]
        public int discoveryValue {
            get {
                return this.discoveryValueField;
            }
            set {
                this.discoveryValueField = value;
            }
        }
        
        /// <summary>
        /// Declared long, matching discoveryStartTimeField.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=28)]
        public long discoveryStartTime {
            get {
                return this.discoveryStartTimeField;
            }
            set {
                this.discoveryStartTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=29)]
        public int discoveryWeek {
            get {
                return this.discoveryWeekField;
            }
            set {
                this.discoveryWeekField = value;
            }
        }
        
        /// <summary>
        /// Meters group, Orders 30 to 34.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=30)]
        public bool metersActivated {
            get {
                return this.metersActivatedField;
            }
            set {
                this.metersActivatedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=31)]
        public int metersInterval {
            get {
                return this.metersIntervalField;
            }
            set {
                this.metersIntervalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=32)]
        public int metersValue {
            get {
                return this.metersValueField;
            }
            set {
                this.metersValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=33)]
        public long metersStartTime {
            get {
                return this.metersStartTimeField;
            }
            set {
                this.metersStartTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=34)]
        public int metersWeek {
            get {
                return this.metersWeekField;
            }
            set {
                this.metersWeekField = value;
            }
        }
        
        /// <summary>
        /// Supply group, Orders 35 to 39.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=35)]
        public bool supplyActivated {
            get {
                return this.supplyActivatedField;
            }
            set {
                this.supplyActivatedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=36)]
        public int supplyInterval {
            get {
                return this.supplyIntervalField;
            }
            set {
                this.supplyIntervalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=37)]
        public int supplyValue {
            get {
                return this.supplyValueField;
            }
            set {
                this.supplyValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=38)]
        public long supplyStartTime {
            get {
                return this.supplyStartTimeField;
            }
            set {
                this.supplyStartTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=39)]
        public int supplyWeek {
            get {
                return this.supplyWeekField;
            }
            set {
                this.supplyWeekField = value;
            }
        }
        
        /// <summary>
        /// Parts group, Orders 40 to 44.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=40)]
        public bool partsActivated {
            get {
                return this.partsActivatedField;
            }
            set {
                this.partsActivatedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=41)]
        public int partsInterval {
            get {
                return this.partsIntervalField;
            }
            set {
                this.partsIntervalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=42)]
        public int partsValue {
            get {
                return this.partsValueField;
            }
            set {
                this.partsValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=43)]
        public long partsStartTime {
            get {
                return this.partsStartTimeField;
            }
            set {
                this.partsStartTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=44)]
        public int partsWeek {
            get {
                return this.partsWeekField;
            }
            set {
                this.partsWeekField = value;
            }
        }
        
        /// <summary>
        /// Alert group, Orders 45 to 49.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=45)]
        public bool alertActivated {
            get {
                return this.alertActivatedField;
            }
            set {
                this.alertActivatedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=46)]
        public int alertInterval {
            get {
                return this.alertIntervalField;
            }
            set {
                this.alertIntervalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=47)]
        public int alertValue {
            get {
                return this.alertValueField;
            }
            set {
                this.alertValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=48)]
        public long alertStartTime {
            get {
                return this.alertStartTimeField;
            }
            set {
                this.alertStartTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=49)]
        public int alertWeek {
            get {
                return this.alertWeekField;
            }
            set {
                this.alertWeekField = value;
            }
        }
        
        /// <summary>
        /// Update group, Orders 50 to 54.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=50)]
        public bool updateActivated {
            get {
                return this.updateActivatedField;
            }
            set {
                this.updateActivatedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=51)]
        public int updateInterval {
            get {
                return this.updateIntervalField;
            }
            set {
                this.updateIntervalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=52)]
        public int updateValue {
            get {
                return this.updateValueField;
            }
            set {
                this.updateValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=53)]
        public long updateStartTime {
            get {
                return this.updateStartTimeField;
            }
            set {
                this.updateStartTimeField = value;
            }
        }
        
        /// <summary>
        /// Order 54 is the highest in the class; a new member needs an Order of its own, since
        /// XmlSerializer rejects a class that mixes ordered and unordered members.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=54)]
        public int updateWeek {
            get {
                return this.updateWeekField;
            }
            set {
                this.updateWeekField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class IPCollection {
        
        /// <summary>
        /// One entry of AgentConfiguration.arrayCollection: a StartIp and EndIp pair of strings
        /// plus SNMP timeout, retries, version, community and security values. The integer here has
        /// no meaning defined in this code.
        /// </summary>
        private int objectTypeField;
        
        /// <summary>
        /// Addresses are kept as strings; nothing in this class parses them or checks that StartIp
        /// comes before EndIp.
        /// </summary>
        private string startIpField;
        
        private string endIpField;
        
        /// <summary>
        /// SnmpTimeout and SnmpRetries are unchecked ints, sent as 0 when unset.
        /// </summary>
        private int snmpTimeoutField;
        
        private int snmpRetriesField;
        
        /// <summary>
        /// Integer with no range or meaning defined in this code.
        /// </summary>
        private int snmpVersionField;
        
        /// <summary>
        /// Strings here are omitted from the XML when null.
        /// </summary>
        private string snmpCommunityField;
        
        /// <summary>
        /// Last backing field; its property carries Order 7.
        /// </summary>
        private string snmpSecurityField;
        
        /// <summary>
        /// Names here are PascalCase, unlike most AgentConfiguration members, and must match the
        /// server's element names exactly, since XML is case-sensitive.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int ObjectType {
            get {
                return this.objectTypeField;
            }
            set {
                this.objectTypeField = value;
            }
        }
        
        /// <summary>
        /// Order 1; StartIp is written before EndIp.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string StartIp {
            get {
                return this.startIpField;
            }
            set {
                this.startIpField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string EndIp {
            get {
                return this.endIpField;
            }
            set {
                this.endIpField = value;
            }
        }
        
        /// <summary>
        /// Orders 3 to 7 hold the SNMP settings in a fixed sequence.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int SnmpTimeout {
            get {
                return this.snmpTimeoutField;
            }
            set {
                this.snmpTimeoutField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int SnmpRetries {
            get {
                return this.snmpRetriesField;
            }
            set {
                this.snmpRetriesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public int SnmpVersion {
            get {
                return this.snmpVersionField;
            }
            set {
                this.snmpVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string SnmpCommunity {
            get {
                return this.snmpCommunityField;
            }
            set {
                this.snmpCommunityField = value;
            }
        }
        
        /// <summary>
        /// Order 7 closes the element sequence of each IPCollection entry.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string SnmpSecurity {
            get {
                return this.snmpSecurityField;
            }
            set {
                this.snmpSecurityField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class AgentOperation {
        
        /// <summary>
        /// Starts with the same credential members, names and Orders as AgentConfiguration
        /// (Username, Password, TimeZone, agentID, pukCode, Orders 0 to 4), then a list of
        /// Operation entries and the two status members.
        /// </summary>
        private string usernameField;
        
        private string passwordField;
        
        /// <summary>
        /// Double, written culture-independently like TimeZone in AgentConfiguration.
        /// </summary>
        private double timeZoneField;
        
        private string agentIDField;
        
        private string pukCodeField;
        
        /// <summary>
        /// A null list is omitted from the XML; an empty one writes an empty arrayOperation
        /// element.
        /// </summary>
        private System.Collections.Generic.List<Operation> arrayOperationField;
        
        /// <summary>
        /// Status kept as both bool and string, as in AgentConfiguration.
        /// </summary>
        private bool communicationStatusBoolField;
        
        private string communicationStatusStringField;
        
        /// <summary>
        /// Order 0; the credential block keeps the same sequence in every class that carries it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public double TimeZone {
            get {
                return this.timeZoneField;
            }
            set {
                this.timeZoneField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string agentID {
            get {
                return this.agentIDField;
            }
            set {
                this.agentIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string pukCode {
            get {
                return this.pukCodeField;
            }
            set {
                this.pukCodeField = value;
            }
        }
        
        /// <summary>
        /// XmlArray gives a wrapper element named arrayOperation with one Operation child per
        /// entry; 2 operations become 2 Operation elements in arrayOperation.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(Order=5)]
        public System.Collections.Generic.List<Operation> arrayOperation {
            get {
                // Returns the live list, so changes made through it show up in the next
                // serialization.
                return this.arrayOperationField;
            }
            set {
                this.arrayOperationField = value;
            }
        }
        
        /// <summary>
        /// Orders 6 and 7 come after the list, so the status members are written last.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public bool communicationStatusBool {
            get {
                return this.communicationStatusBoolField;
            }
            set {
                this.communicationStatusBoolField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string communicationStatusString {
            get {
                return this.communicationStatusStringField;
            }
            set {
                this.communicationStatusStringField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class Operation {
        
        /// <summary>
        /// One entry of AgentOperation.arrayOperation: a string id, an integer type, five string
        /// parameters and an integer NewStatut.
        /// </summary>
        private string idOperationField;
        
        /// <summary>
        /// Integer whose values are defined outside this code; this class attaches no meaning to
        /// them.
        /// </summary>
        private int typeOperationField;
        
        /// <summary>
        /// Five string slots. Which ones a given TypeOperation uses is not fixed by this class, and
        /// any left null are omitted from the XML.
        /// </summary>
        private string parameter1Field;
        
        private string parameter2Field;
        
        private string parameter3Field;
        
        private string parameter4Field;
        
        private string parameter5Field;
        
        /// <summary>
        /// Always written, as 0 when unset, because an int has no null state.
        /// </summary>
        private int newStatutField;
        
        /// <summary>
        /// IdOperation is a string, so its value goes out exactly as set.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string IdOperation {
            get {
                return this.idOperationField;
            }
            set {
                this.idOperationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int TypeOperation {
            get {
                return this.typeOperationField;
            }
            set {
                this.typeOperationField = value;
            }
        }
        
        /// <summary>
        /// Parameter1 to Parameter5 take Orders 2 to 6 in sequence.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string Parameter1 {
            get {
                return this.parameter1Field;
            }
            set {
                this.parameter1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string Parameter2 {
            get {
                return this.parameter2Field;
            }
            set {
                this.parameter2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string Parameter3 {
            get {
                return this.parameter3Field;
            }
            set {
                this.parameter3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string Parameter4 {
            get {
                return this.parameter4Field;
            }
            set {
                this.parameter4Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string Parameter5 {
            get {
                return this.parameter5Field;
            }
            set {
                this.parameter5Field = value;
            }
        }
        
        /// <summary>
        /// Order 7, the last element of each Operation.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public int NewStatut {
            get {
                return this.newStatutField;
            }
            set {
                this.newStatutField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class AgentConnexion {
        
        /// <summary>
        /// Credential-only payload used by CheckServerName: user name, password, time zone and one
        /// status flag.
        /// </summary>
        private string usernameField;
        
        private string passwordField;
        
        /// <summary>
        /// Same double time zone member as in the larger classes, at the same Order 2.
        /// </summary>
        private double timeZoneField;
        
        /// <summary>
        /// A single bool, with no string companion as AgentConfiguration has.
        /// </summary>
        private bool communicationStatusField;
        
        /// <summary>
        /// Orders 0 to 2 match the credential block used throughout this file.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public double TimeZone {
            get {
                return this.timeZoneField;
            }
            set {
                this.timeZoneField = value;
            }
        }
        
        /// <summary>
        /// Order 3; always written, as false when unset.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool communicationStatus {
            get {
                return this.communicationStatusField;
            }
            set {
                this.communicationStatusField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ServerInformation {
        
        /// <summary>
        /// Payload of GetServerVersion: the credential block, one status flag and the ServerVersion
        /// string.
        /// </summary>
        private string usernameField;
        
        private string passwordField;
        
        private double timeZoneField;
        
        private bool communicationStatusField;
        
        /// <summary>
        /// String, so the version is not parsed or compared here; a null value is omitted from the
        /// XML.
        /// </summary>
        private string serverVersionField;
        
        /// <summary>
        /// Same element names and Orders for the credential block as AgentConnexion.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public double TimeZone {
            get {
                return this.timeZoneField;
            }
            set {
                this.timeZoneField = value;
            }
        }
        
        /// <summary>
        /// Bool status at Order 3; ServerVersion follows at Order 4.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool communicationStatus {
            get {
                return this.communicationStatusField;
            }
            set {
                this.communicationStatusField = value;
            }
        }
        
        /// <summary>
        /// Last element of ServerInformation.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string ServerVersion {
            get {
                return this.serverVersionField;
            }
            set {
                this.serverVersionField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class AgentPukCode {
        
        /// <summary>
        /// Payload of CheckExistingAgent, CheckStatusAgent and RegisterAgent: the credentials plus
        /// agent id, puk code, host, address, version, customer name and the two status members.
        /// </summary>
        private string usernameField;
        
        private string passwordField;
        
        private double timeZoneField;
        
        /// <summary>
        /// Backs AgentId, which is written with a capital A, unlike agentID in AgentConfiguration.
        /// </summary>
        private string agentIdField;
        
        private string pukCodeField;
        
        /// <summary>
        /// Host name, IP address and version repeat AgentConfiguration's members under PascalCase
        /// names.
        /// </summary>
        private string agentHostNameField;
        
        private string agentIPAddressField;
        
        private string agentVersionField;
        
        /// <summary>
        /// Plain string, omitted when null.
        /// </summary>
        private string customerNameField;
        
        /// <summary>
        /// Status kept as bool and string, Orders 9 and 10.
        /// </summary>
        private bool communicationStatusBoolField;
        
        private string communicationStatusStringField;
        
        /// <summary>
        /// The credential block keeps Orders 0 to 2 here as well.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public double TimeZone {
            get {
                return this.timeZoneField;
            }
            set {
                this.timeZoneField = value;
            }
        }
        
        /// <summary>
        /// Order 3; the element is AgentId, which differs from AgentConfiguration's agentID.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string AgentId {
            get {
                return this.agentIdField;
            }
            set {
                this.agentIdField = value;
            }
        }
        
        /// <summary>
        /// Order 4; PukCode with a capital P.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string PukCode {
            get {
                return this.pukCodeField;
            }
            set {
                this.pukCodeField = value;
            }
        }
        
        /// <summary>
        /// Orders 5 to 8 hold host, address, version and customer name in that sequence.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string AgentHostName {
            get {
                return this.agentHostNameField;
            }
            set {
                this.agentHostNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string AgentIPAddress {
            get {
                return this.agentIPAddressField;
            }
            set {
                this.agentIPAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string AgentVersion {
            get {
                return this.agentVersionField;
            }
            set {
                this.agentVersionField = value;
            }
        }
        
        /// <summary>
        /// Order 8, just before the status members.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string CustomerName {
            get {
                return this.customerNameField;
            }
            set {
                this.customerNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public bool communicationStatusBool {
            get {
                return this.communicationStatusBoolField;
            }
            set {
                this.communicationStatusBoolField = value;
            }
        }
        
        /// <summary>
        /// Order 10, the last element of AgentPukCode.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string communicationStatusString {
            get {
                return this.communicationStatusStringField;
            }
            set {
                this.communicationStatusStringField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class AgentEula {
        
        /// <summary>
        /// Payload of GetEula and GetLogo: credentials, agent id and puk code, an OnlyDate flag,
        /// the two byte arrays, a ModifiedOn date and a status flag.
        /// </summary>
        private string usernameField;
        
        private string passwordField;
        
        private double timeZoneField;
        
        private string agentIdField;
        
        private string pukCodeField;
        
        /// <summary>
        /// Bool sent as false when unset; its effect is decided by the server.
        /// </summary>
        private bool onlyDateField;
        
        /// <summary>
        /// The EULA content as raw bytes, carried as base64 text on the wire.
        /// </summary>
        private byte[] eULAContentField;
        
        /// <summary>
        /// Logo bytes, encoded the same way as the EULA content.
        /// </summary>
        private byte[] agentLogoField;
        
        /// <summary>
        /// Always written; DateTime.MinValue when unset.
        /// </summary>
        private System.DateTime modifiedOnField;
        
        /// <summary>
        /// Only a bool status here; AgentEula has no string status member.
        /// </summary>
        private bool communicationStatusBoolField;
        
        /// <summary>
        /// Credential block at Orders 0 to 2, as in the other classes.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public double TimeZone {
            get {
                return this.timeZoneField;
            }
            set {
                this.timeZoneField = value;
            }
        }
        
        /// <summary>
        /// AgentId and PukCode use the PascalCase names also found in AgentPukCode.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string AgentId {
            get {
                return this.agentIdField;
            }
            set {
                this.agentIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string PukCode {
            get {
                return this.pukCodeField;
            }
            set {
                this.pukCodeField = value;
            }
        }
        
        /// <summary>
        /// Order 5, placed before the byte arrays.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool OnlyDate {
            get {
                return this.onlyDateField;
            }
            set {
                this.onlyDateField = value;
            }
        }
        
        /// <summary>
        /// DataType base64Binary makes XmlSerializer write the bytes as base64 text. Every 3 bytes
        /// become 4 characters, so a 300 000-byte document grows to 400 000 characters in the
        /// message.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Order=6)]
        public byte[] EULAContent {
            get {
                // Returns the array itself, not a copy, so changing its bytes changes what a later
                // send encodes.
                return this.eULAContentField;
            }
            set {
                this.eULAContentField = value;
            }
        }
        
        /// <summary>
        /// Same base64 encoding as EULAContent; a request that leaves both null omits both
        /// elements.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Order=7)]
        public byte[] AgentLogo {
            get {
                return this.agentLogoField;
            }
            set {
                this.agentLogoField = value;
            }
        }
        
        /// <summary>
        /// Order 8; the Kind of the value decides how it is written.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public System.DateTime ModifiedOn {
            get {
                return this.modifiedOnField;
            }
            set {
                this.modifiedOnField = value;
            }
        }
        
        /// <summary>
        /// Order 9, the last element of AgentEula.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public bool communicationStatusBool {
            get {
                return this.communicationStatusBoolField;
            }
            set {
                this.communicationStatusBoolField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class AgentLastDate {
        
        /// <summary>
        /// Payload of SetLastDate: the credential block, agentID and pukCode, one date with an
        /// integer typeDate, and the bool and string status members.
        /// </summary>
        private string usernameField;
        
        private string passwordField;
        
        private double timeZoneField;
        
        /// <summary>
        /// Lower-case agentID and pukCode, as in AgentConfiguration and AgentOperation.
        /// </summary>
        private string agentIDField;
        
        private string pukCodeField;
        
        /// <summary>
        /// One date per message. A DateTime is always written, so an unset value goes out as
        /// 0001-01-01T00:00:00.
        /// </summary>
        private System.DateTime lastDateField;
        
        /// <summary>
        /// Integer whose values are defined outside this code; it goes out as 0 when unset.
        /// </summary>
        private int typeDateField;
        
        /// <summary>
        /// Bool and string status at Orders 7 and 8.
        /// </summary>
        private bool communicationStatusBoolField;
        
        private string communicationStatusStringField;
        
        /// <summary>
        /// Orders 0 to 2 again hold the credential block.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public double TimeZone {
            get {
                return this.timeZoneField;
            }
            set {
                this.timeZoneField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string agentID {
            get {
                return this.agentIDField;
            }
            set {
                this.agentIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string pukCode {
            get {
                return this.pukCodeField;
            }
            set {
                this.pukCodeField = value;
            }
        }
        
        /// <summary>
        /// Order 5 places the date right after the identifying members.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public System.DateTime lastDate {
            get {
                return this.lastDateField;
            }
            set {
                this.lastDateField = value;
            }
        }
        
        /// <summary>
        /// Order 6, just after lastDate.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int typeDate {
            get {
                return this.typeDateField;
            }
            set {
                this.typeDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public bool communicationStatusBool {
            get {
                return this.communicationStatusBoolField;
            }
            set {
                this.communicationStatusBoolField = value;
            }
        }
        
        /// <summary>
        /// Order 8, the last element of AgentLastDate.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string communicationStatusString {
            get {
                return this.communicationStatusStringField;
            }
            set {
                this.communicationStatusStringField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class AgentConnector {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ConnectorLog {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class LibertyAgent {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class JamFeature {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class ParentHierarchy {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class JamInformation {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetConfigDate", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetConfigDateRequest {
        
        /// <summary>
        /// Sole body member, so the wrapper holds one element:
        /// &lt;GetConfigDate&gt;&lt;AgentConfiguration&gt;…&lt;/AgentConfiguration&gt;&lt;/GetConfigDate&gt;,
        /// in the contract's namespace.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentConfiguration AgentConfiguration;
        
        /// <summary>
        /// WCF needs a parameterless constructor to create the message object; the field stays null
        /// until set.
        /// </summary>
        public GetConfigDateRequest() {
        }
        
        /// <summary>
        /// Stores the given reference without copying, so changes made to the object before the
        /// call is sent are still serialized.
        /// </summary>
        public GetConfigDateRequest(QUABEREL.ElmeFen.AgentConfiguration AgentConfiguration) {
            this.AgentConfiguration = AgentConfiguration;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetConfigDateResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetConfigDateResponse {
        
        /// <summary>
        /// Filled from the GetConfigDateResult element of the reply; a reply without that element
        /// leaves it null, so callers should check before use.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentConfiguration GetConfigDateResult;
        
        /// <summary>
        /// Used by WCF to create the response before the body is read into it.
        /// </summary>
        public GetConfigDateResponse() {
        }
        
        public GetConfigDateResponse(QUABEREL.ElmeFen.AgentConfiguration GetConfigDateResult) {
            this.GetConfigDateResult = GetConfigDateResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetConfiguration", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetConfigurationRequest {
        
        /// <summary>
        /// Body member of GetConfiguration; if it is left null, the wrapper element goes out
        /// without an AgentConfiguration inside.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentConfiguration AgentConfiguration;
        
        public GetConfigurationRequest() {
        }
        
        /// <summary>
        /// Convenience constructor; the object is sent as it stands when the call is made.
        /// </summary>
        public GetConfigurationRequest(QUABEREL.ElmeFen.AgentConfiguration AgentConfiguration) {
            this.AgentConfiguration = AgentConfiguration;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetConfigurationResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetConfigurationResponse {
        
        /// <summary>
        /// Read from GetConfigurationResult; null when that element is absent from the reply.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentConfiguration GetConfigurationResult;
        
        public GetConfigurationResponse() {
        }
        
        public GetConfigurationResponse(QUABEREL.ElmeFen.AgentConfiguration GetConfigurationResult) {
            this.GetConfigurationResult = GetConfigurationResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetConfiguration", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SetConfigurationRequest {
        
        /// <summary>
        /// Same AgentConfiguration body part as the other configuration calls, under the
        /// SetConfiguration wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentConfiguration AgentConfiguration;
        
        public SetConfigurationRequest() {
        }
        
        /// <summary>
        /// Stores the reference only; nothing is validated at construction.
        /// </summary>
        public SetConfigurationRequest(QUABEREL.ElmeFen.AgentConfiguration AgentConfiguration) {
            this.AgentConfiguration = AgentConfiguration;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetConfigurationResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SetConfigurationResponse {
        
        /// <summary>
        /// The reply's AgentConfiguration, or null when SetConfigurationResult is missing.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentConfiguration SetConfigurationResult;
        
        public SetConfigurationResponse() {
        }
        
        public SetConfigurationResponse(QUABEREL.ElmeFen.AgentConfiguration SetConfigurationResult) {
            this.SetConfigurationResult = SetConfigurationResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetCommunication", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SetCommunicationRequest {
        
        /// <summary>
        /// AgentConfiguration body part inside the SetCommunication wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentConfiguration AgentConfiguration;
        
        public SetCommunicationRequest() {
        }
        
        /// <summary>
        /// Keeps the caller's object; it is serialized when the call runs.
        /// </summary>
        public SetCommunicationRequest(QUABEREL.ElmeFen.AgentConfiguration AgentConfiguration) {
            this.AgentConfiguration = AgentConfiguration;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetCommunicationResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SetCommunicationResponse {
        
        /// <summary>
        /// Read from SetCommunicationResult, null if absent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentConfiguration SetCommunicationResult;
        
        public SetCommunicationResponse() {
        }
        
        public SetCommunicationResponse(QUABEREL.ElmeFen.AgentConfiguration SetCommunicationResult) {
            this.SetCommunicationResult = SetCommunicationResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetSchedulers", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SetSchedulersRequest {
        
        /// <summary>
        /// AgentConfiguration body part inside the SetSchedulers wrapper; every member is written,
        /// not only the scheduling groups.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentConfiguration AgentConfiguration;
        
        public SetSchedulersRequest() {
        }
        
        /// <summary>
        /// Stores the reference as given.
        /// </summary>
        public SetSchedulersRequest(QUABEREL.ElmeFen.AgentConfiguration AgentConfiguration) {
            this.AgentConfiguration = AgentConfiguration;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetSchedulersResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SetSchedulersResponse {
        
        /// <summary>
        /// Read from SetSchedulersResult, null if absent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentConfiguration SetSchedulersResult;
        
        public SetSchedulersResponse() {
        }
        
        public SetSchedulersResponse(QUABEREL.ElmeFen.AgentConfiguration SetSchedulersResult) {
            this.SetSchedulersResult = SetSchedulersResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetSettings", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SetSettingsRequest {
        
        /// <summary>
        /// AgentConfiguration body part inside the SetSettings wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentConfiguration AgentConfiguration;
        
        public SetSettingsRequest() {
        }
        
        /// <summary>
        /// Stores the reference as given.
        /// </summary>
        public SetSettingsRequest(QUABEREL.ElmeFen.AgentConfiguration AgentConfiguration) {
            this.AgentConfiguration = AgentConfiguration;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetSettingsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SetSettingsResponse {
        
        /// <summary>
        /// Read from SetSettingsResult, null if absent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentConfiguration SetSettingsResult;
        
        public SetSettingsResponse() {
        }
        
        public SetSettingsResponse(QUABEREL.ElmeFen.AgentConfiguration SetSettingsResult) {
            this.SetSettingsResult = SetSettingsResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetOperations", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetOperationsRequest {
        
        /// <summary>
        /// AgentOperation body part:
        /// &lt;GetOperations&gt;&lt;AgentOperation&gt;…&lt;/AgentOperation&gt;&lt;/GetOperations&gt;.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentOperation AgentOperation;
        
        public GetOperationsRequest() {
        }
        
        /// <summary>
        /// Stores the reference; its arrayOperation list is serialized as it stands at send time.
        /// </summary>
        public GetOperationsRequest(QUABEREL.ElmeFen.AgentOperation AgentOperation) {
            this.AgentOperation = AgentOperation;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetOperationsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetOperationsResponse {
        
        /// <summary>
        /// Read from GetOperationsResult. Its arrayOperation may itself be null when the reply has
        /// no arrayOperation element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentOperation GetOperationsResult;
        
        public GetOperationsResponse() {
        }
        
        public GetOperationsResponse(QUABEREL.ElmeFen.AgentOperation GetOperationsResult) {
            this.GetOperationsResult = GetOperationsResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetOperations", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SetOperationsRequest {
        
        /// <summary>
        /// AgentOperation body part inside the SetOperations wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentOperation AgentOperation;
        
        public SetOperationsRequest() {
        }
        
        /// <summary>
        /// Stores the reference as given.
        /// </summary>
        public SetOperationsRequest(QUABEREL.ElmeFen.AgentOperation AgentOperation) {
            this.AgentOperation = AgentOperation;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetOperationsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SetOperationsResponse {
        
        /// <summary>
        /// Read from SetOperationsResult, null if absent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentOperation SetOperationsResult;
        
        public SetOperationsResponse() {
        }
        
        public SetOperationsResponse(QUABEREL.ElmeFen.AgentOperation SetOperationsResult) {
            this.SetOperationsResult = SetOperationsResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetAgentConnector", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SetAgentConnectorRequest {
        
        /// <summary>
        /// AgentConnector declares no members, so this body part is written as an empty element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentConnector AgentConnector;
        
        public SetAgentConnectorRequest() {
        }
        
        /// <summary>
        /// Stores the reference; an object with no members adds nothing but the empty element.
        /// </summary>
        public SetAgentConnectorRequest(QUABEREL.ElmeFen.AgentConnector AgentConnector) {
            this.AgentConnector = AgentConnector;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetAgentConnectorResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SetAgentConnectorResponse {
        
        /// <summary>
        /// Becomes an empty AgentConnector when the result element is present and stays null
        /// otherwise; no data is read into it either way.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentConnector SetAgentConnectorResult;
        
        public SetAgentConnectorResponse() {
        }
        
        public SetAgentConnectorResponse(QUABEREL.ElmeFen.AgentConnector SetAgentConnectorResult) {
            this.SetAgentConnectorResult = SetAgentConnectorResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetJamConnector", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SetJamConnectorRequest {
        
        /// <summary>
        /// Same empty AgentConnector body part, under the SetJamConnector wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentConnector AgentConnector;
        
        public SetJamConnectorRequest() {
        }
        
        /// <summary>
        /// Stores the reference as given.
        /// </summary>
        public SetJamConnectorRequest(QUABEREL.ElmeFen.AgentConnector AgentConnector) {
            this.AgentConnector = AgentConnector;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetJamConnectorResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SetJamConnectorResponse {
        
        /// <summary>
        /// Empty object or null, as for SetAgentConnectorResult.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentConnector SetJamConnectorResult;
        
        public SetJamConnectorResponse() {
        }
        
        public SetJamConnectorResponse(QUABEREL.ElmeFen.AgentConnector SetJamConnectorResult) {
            this.SetJamConnectorResult = SetJamConnectorResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetJamLog", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SetJamLogRequest {
        
        /// <summary>
        /// ConnectorLog declares no members, so this body part is an empty element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.ConnectorLog ConnectorLog;
        
        public SetJamLogRequest() {
        }
        
        /// <summary>
        /// Stores the reference as given.
        /// </summary>
        public SetJamLogRequest(QUABEREL.ElmeFen.ConnectorLog ConnectorLog) {
            this.ConnectorLog = ConnectorLog;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetJamLogResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SetJamLogResponse {
        
        /// <summary>
        /// Empty object or null, depending on whether SetJamLogResult is in the reply.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.ConnectorLog SetJamLogResult;
        
        public SetJamLogResponse() {
        }
        
        public SetJamLogResponse(QUABEREL.ElmeFen.ConnectorLog SetJamLogResult) {
            this.SetJamLogResult = SetJamLogResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetLastDate", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SetLastDateRequest {
        
        /// <summary>
        /// AgentLastDate body part inside the SetLastDate wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentLastDate AgentLastDate;
        
        public SetLastDateRequest() {
        }
        
        /// <summary>
        /// Stores the reference; lastDate and typeDate are read from it when the message is
        /// written.
        /// </summary>
        public SetLastDateRequest(QUABEREL.ElmeFen.AgentLastDate AgentLastDate) {
            this.AgentLastDate = AgentLastDate;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetLastDateResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SetLastDateResponse {
        
        /// <summary>
        /// Read from SetLastDateResult, null if absent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentLastDate SetLastDateResult;
        
        public SetLastDateResponse() {
        }
        
        public SetLastDateResponse(QUABEREL.ElmeFen.AgentLastDate SetLastDateResult) {
            this.SetLastDateResult = SetLastDateResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetServerVersion", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetServerVersionRequest {
        
        /// <summary>
        /// ServerInformation body part inside the GetServerVersion wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.ServerInformation ServerInformation;
        
        public GetServerVersionRequest() {
        }
        
        /// <summary>
        /// Stores the reference as given.
        /// </summary>
        public GetServerVersionRequest(QUABEREL.ElmeFen.ServerInformation ServerInformation) {
            this.ServerInformation = ServerInformation;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetServerVersionResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetServerVersionResponse {
        
        /// <summary>
        /// Read from GetServerVersionResult; callers reading ServerVersion must first check this
        /// field for null.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.ServerInformation GetServerVersionResult;
        
        public GetServerVersionResponse() {
        }
        
        public GetServerVersionResponse(QUABEREL.ElmeFen.ServerInformation GetServerVersionResult) {
            this.GetServerVersionResult = GetServerVersionResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckServerName", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CheckServerNameRequest {
        
        /// <summary>
        /// AgentConnexion body part inside the CheckServerName wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentConnexion AgentConnexion;
        
        public CheckServerNameRequest() {
        }
        
        /// <summary>
        /// Stores the reference as given.
        /// </summary>
        public CheckServerNameRequest(QUABEREL.ElmeFen.AgentConnexion AgentConnexion) {
            this.AgentConnexion = AgentConnexion;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckServerNameResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CheckServerNameResponse {
        
        /// <summary>
        /// Read from CheckServerNameResult; its communicationStatus is false both when the server
        /// sends false and when it omits the element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentConnexion CheckServerNameResult;
        
        public CheckServerNameResponse() {
        }
        
        public CheckServerNameResponse(QUABEREL.ElmeFen.AgentConnexion CheckServerNameResult) {
            this.CheckServerNameResult = CheckServerNameResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckExistingAgent", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CheckExistingAgentRequest {
        
        /// <summary>
        /// AgentPukCode body part inside the CheckExistingAgent wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentPukCode AgentPukCode;
        
        public CheckExistingAgentRequest() {
        }
        
        /// <summary>
        /// Stores the reference as given.
        /// </summary>
        public CheckExistingAgentRequest(QUABEREL.ElmeFen.AgentPukCode AgentPukCode) {
            this.AgentPukCode = AgentPukCode;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckExistingAgentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CheckExistingAgentResponse {
        
        /// <summary>
        /// Read from CheckExistingAgentResult, null if absent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentPukCode CheckExistingAgentResult;
        
        public CheckExistingAgentResponse() {
        }
        
        public CheckExistingAgentResponse(QUABEREL.ElmeFen.AgentPukCode CheckExistingAgentResult) {
            this.CheckExistingAgentResult = CheckExistingAgentResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckStatusAgent", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CheckStatusAgentRequest {
        
        /// <summary>
        /// Same AgentPukCode body part, under the CheckStatusAgent wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentPukCode AgentPukCode;
        
        public CheckStatusAgentRequest() {
        }
        
        /// <summary>
        /// Stores the reference as given.
        /// </summary>
        public CheckStatusAgentRequest(QUABEREL.ElmeFen.AgentPukCode AgentPukCode) {
            this.AgentPukCode = AgentPukCode;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckStatusAgentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CheckStatusAgentResponse {
        
        /// <summary>
        /// Read from CheckStatusAgentResult, null if absent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentPukCode CheckStatusAgentResult;
        
        public CheckStatusAgentResponse() {
        }
        
        public CheckStatusAgentResponse(QUABEREL.ElmeFen.AgentPukCode CheckStatusAgentResult) {
            this.CheckStatusAgentResult = CheckStatusAgentResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RegisterAgent", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class RegisterAgentRequest {
        
        /// <summary>
        /// AgentPukCode body part inside the RegisterAgent wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentPukCode AgentPukCode;
        
        public RegisterAgentRequest() {
        }
        
        /// <summary>
        /// Stores the reference as given.
        /// </summary>
        public RegisterAgentRequest(QUABEREL.ElmeFen.AgentPukCode AgentPukCode) {
            this.AgentPukCode = AgentPukCode;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RegisterAgentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class RegisterAgentResponse {
        
        /// <summary>
        /// Read from RegisterAgentResult, null if absent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentPukCode RegisterAgentResult;
        
        public RegisterAgentResponse() {
        }
        
        public RegisterAgentResponse(QUABEREL.ElmeFen.AgentPukCode RegisterAgentResult) {
            this.RegisterAgentResult = RegisterAgentResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="LibertyGetAgentWSVersion", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class LibertyGetAgentWSVersionRequest {
        
        /// <summary>
        /// LibertyAgent has no members, so this body part is an empty element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.LibertyAgent LibertyAgent;
        
        public LibertyGetAgentWSVersionRequest() {
        }
        
        /// <summary>
        /// Stores the reference as given.
        /// </summary>
        public LibertyGetAgentWSVersionRequest(QUABEREL.ElmeFen.LibertyAgent LibertyAgent) {
            this.LibertyAgent = LibertyAgent;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="LibertyGetAgentWSVersionResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class LibertyGetAgentWSVersionResponse {
        
        /// <summary>
        /// Empty object or null; nothing is read into it.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.LibertyAgent LibertyGetAgentWSVersionResult;
        
        public LibertyGetAgentWSVersionResponse() {
        }
        
        public LibertyGetAgentWSVersionResponse(QUABEREL.ElmeFen.LibertyAgent LibertyGetAgentWSVersionResult) {
            this.LibertyGetAgentWSVersionResult = LibertyGetAgentWSVersionResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetJamFeature", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetJamFeatureRequest {
        
        /// <summary>
        /// JamFeature has no members, so this body part is an empty element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.JamFeature JamFeature;
        
        public GetJamFeatureRequest() {
        }
        
        /// <summary>
        /// Stores the reference as given.
        /// </summary>
        public GetJamFeatureRequest(QUABEREL.ElmeFen.JamFeature JamFeature) {
            this.JamFeature = JamFeature;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetJamFeatureResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetJamFeatureResponse {
        
        /// <summary>
        /// Empty object or null, depending on whether GetJamFeatureResult appears in the reply.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.JamFeature GetJamFeatureResult;
        
        public GetJamFeatureResponse() {
        }
        
        public GetJamFeatureResponse(QUABEREL.ElmeFen.JamFeature GetJamFeatureResult) {
            this.GetJamFeatureResult = GetJamFeatureResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetParentHierarchy", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetParentHierarchyRequest {
        
        /// <summary>
        /// ParentHierarchy has no members, so this body part is an empty element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.ParentHierarchy ParentHierarchy;
        
        public GetParentHierarchyRequest() {
        }
        
        /// <summary>
        /// Stores the reference as given.
        /// </summary>
        public GetParentHierarchyRequest(QUABEREL.ElmeFen.ParentHierarchy ParentHierarchy) {
            this.ParentHierarchy = ParentHierarchy;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetParentHierarchyResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetParentHierarchyResponse {
        
        /// <summary>
        /// Empty object or null; no data is read into it.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.ParentHierarchy GetParentHierarchyResult;
        
        public GetParentHierarchyResponse() {
        }
        
        public GetParentHierarchyResponse(QUABEREL.ElmeFen.ParentHierarchy GetParentHierarchyResult) {
            this.GetParentHierarchyResult = GetParentHierarchyResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetJamInformation", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetJamInformationRequest {
        
        /// <summary>
        /// JamInformation has no members, so this body part is an empty element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.JamInformation JamInformation;
        
        public GetJamInformationRequest() {
        }
        
        /// <summary>
        /// Stores the reference as given.
        /// </summary>
        public GetJamInformationRequest(QUABEREL.ElmeFen.JamInformation JamInformation) {
            this.JamInformation = JamInformation;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetJamInformationResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetJamInformationResponse {
        
        /// <summary>
        /// Empty object or null, depending on the reply.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.JamInformation GetJamInformationResult;
        
        public GetJamInformationResponse() {
        }
        
        public GetJamInformationResponse(QUABEREL.ElmeFen.JamInformation GetJamInformationResult) {
            this.GetJamInformationResult = GetJamInformationResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetEula", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetEulaRequest {
        
        /// <summary>
        /// AgentEula body part inside the GetEula wrapper; any byte arrays already set on it are
        /// sent too, base64-encoded.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentEula AgentEula;
        
        public GetEulaRequest() {
        }
        
        /// <summary>
        /// Stores the reference as given.
        /// </summary>
        public GetEulaRequest(QUABEREL.ElmeFen.AgentEula AgentEula) {
            this.AgentEula = AgentEula;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetEulaResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetEulaResponse {
        
        /// <summary>
        /// Read from GetEulaResult; its EULAContent is null when the reply leaves that element out.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentEula GetEulaResult;
        
        public GetEulaResponse() {
        }
        
        public GetEulaResponse(QUABEREL.ElmeFen.AgentEula GetEulaResult) {
            this.GetEulaResult = GetEulaResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetLogo", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetLogoRequest {
        
        /// <summary>
        /// Same AgentEula body part, under the GetLogo wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentEula AgentEula;
        
        public GetLogoRequest() {
        }
        
        /// <summary>
        /// Stores the reference as given.
        /// </summary>
        public GetLogoRequest(QUABEREL.ElmeFen.AgentEula AgentEula) {
            this.AgentEula = AgentEula;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetLogoResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class GetLogoResponse {
        
        /// <summary>
        /// Read from GetLogoResult; its AgentLogo is null when the reply leaves that element out.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentEula GetLogoResult;
        
        public GetLogoResponse() {
        }
        
        public GetLogoResponse(QUABEREL.ElmeFen.AgentEula GetLogoResult) {
            this.GetLogoResult = GetLogoResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetRanges", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SetRangesRequest {
        
        /// <summary>
        /// AgentConfiguration body part inside the SetRanges wrapper; arrayCollection is one of the
        /// members written.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentConfiguration AgentConfiguration;
        
        public SetRangesRequest() {
        }
        
        /// <summary>
        /// Stores the reference as given.
        /// </summary>
        public SetRangesRequest(QUABEREL.ElmeFen.AgentConfiguration AgentConfiguration) {
            this.AgentConfiguration = AgentConfiguration;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetRangesResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SetRangesResponse {
        
        /// <summary>
        /// No body member: the SetRangesResponse wrapper is read but nothing inside it is kept, so
        /// a completed call only shows that no fault or transport error occurred.
        /// </summary>
        public SetRangesResponse() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetHosts", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SetHostsRequest {
        
        /// <summary>
        /// AgentConfiguration body part inside the SetHosts wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentConfiguration AgentConfiguration;
        
        public SetHostsRequest() {
        }
        
        /// <summary>
        /// Stores the reference as given.
        /// </summary>
        public SetHostsRequest(QUABEREL.ElmeFen.AgentConfiguration AgentConfiguration) {
            this.AgentConfiguration = AgentConfiguration;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetHostsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SetHostsResponse {
        
        /// <summary>
        /// No body member, as with SetRangesResponse; the call returns this empty object.
        /// </summary>
        public SetHostsResponse() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetCollections", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SetCollectionsRequest {
        
        /// <summary>
        /// AgentConfiguration body part inside the SetCollections wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.ElmeFen.AgentConfiguration AgentConfiguration;
        
        public SetCollectionsRequest() {
        }
        
        /// <summary>
        /// Stores the reference as given.
        /// </summary>
        public SetCollectionsRequest(QUABEREL.ElmeFen.AgentConfiguration AgentConfiguration) {
            this.AgentConfiguration = AgentConfiguration;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SetCollectionsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SetCollectionsResponse {
        
        /// <summary>
        /// No body member; an empty response object is all a successful call returns.
        /// </summary>
        public SetCollectionsResponse() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UsbDefineAgent", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UsbDefineAgentRequest {
        
        /// <summary>
        /// The bytes go out as base64 text in an inputBytes element inside the UsbDefineAgent
        /// wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] inputBytes;
        
        /// <summary>
        /// Leaves inputBytes null until the caller sets it.
        /// </summary>
        public UsbDefineAgentRequest() {
        }
        
        /// <summary>
        /// Stores the array itself, not a copy, so editing it before the send changes what is
        /// encoded.
        /// </summary>
        public UsbDefineAgentRequest(byte[] inputBytes) {
            this.inputBytes = inputBytes;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UsbDefineAgentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UsbDefineAgentResponse {
        
        /// <summary>
        /// Decoded from the base64 text of UsbDefineAgentResult; null when the reply lacks that
        /// element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] UsbDefineAgentResult;
        
        public UsbDefineAgentResponse() {
        }
        
        public UsbDefineAgentResponse(byte[] UsbDefineAgentResult) {
            this.UsbDefineAgentResult = UsbDefineAgentResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UsbCheckServerName", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UsbCheckServerNameRequest {
        
        /// <summary>
        /// Base64 inputBytes inside the UsbCheckServerName wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] inputBytes;
        
        public UsbCheckServerNameRequest() {
        }
        
        /// <summary>
        /// Stores the array reference as given.
        /// </summary>
        public UsbCheckServerNameRequest(byte[] inputBytes) {
            this.inputBytes = inputBytes;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UsbCheckServerNameResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UsbCheckServerNameResponse {
        
        /// <summary>
        /// Decoded from UsbCheckServerNameResult, null if absent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] UsbCheckServerNameResult;
        
        public UsbCheckServerNameResponse() {
        }
        
        public UsbCheckServerNameResponse(byte[] UsbCheckServerNameResult) {
            this.UsbCheckServerNameResult = UsbCheckServerNameResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UsbCheckExistingAgent", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UsbCheckExistingAgentRequest {
        
        /// <summary>
        /// Base64 inputBytes inside the UsbCheckExistingAgent wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] inputBytes;
        
        public UsbCheckExistingAgentRequest() {
        }
        
        /// <summary>
        /// Stores the array reference as given.
        /// </summary>
        public UsbCheckExistingAgentRequest(byte[] inputBytes) {
            this.inputBytes = inputBytes;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UsbCheckExistingAgentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UsbCheckExistingAgentResponse {
        
        /// <summary>
        /// Decoded from UsbCheckExistingAgentResult, null if absent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] UsbCheckExistingAgentResult;
        
        public UsbCheckExistingAgentResponse() {
        }
        
        public UsbCheckExistingAgentResponse(byte[] UsbCheckExistingAgentResult) {
            this.UsbCheckExistingAgentResult = UsbCheckExistingAgentResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UsbRegisterAgent", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UsbRegisterAgentRequest {
        
        /// <summary>
        /// Base64 inputBytes inside the UsbRegisterAgent wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] inputBytes;
        
        public UsbRegisterAgentRequest() {
        }
        
        /// <summary>
        /// Stores the array reference as given.
        /// </summary>
        public UsbRegisterAgentRequest(byte[] inputBytes) {
            this.inputBytes = inputBytes;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UsbRegisterAgentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UsbRegisterAgentResponse {
        
        /// <summary>
        /// Decoded from UsbRegisterAgentResult, null if absent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] UsbRegisterAgentResult;
        
        public UsbRegisterAgentResponse() {
        }
        
        public UsbRegisterAgentResponse(byte[] UsbRegisterAgentResult) {
            this.UsbRegisterAgentResult = UsbRegisterAgentResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UsbGetSettingsAgent", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UsbGetSettingsAgentRequest {
        
        /// <summary>
        /// Base64 inputBytes inside the UsbGetSettingsAgent wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] inputBytes;
        
        public UsbGetSettingsAgentRequest() {
        }
        
        /// <summary>
        /// Stores the array reference as given.
        /// </summary>
        public UsbGetSettingsAgentRequest(byte[] inputBytes) {
            this.inputBytes = inputBytes;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UsbGetSettingsAgentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UsbGetSettingsAgentResponse {
        
        /// <summary>
        /// Decoded from UsbGetSettingsAgentResult; its length follows from the base64 text, with
        /// each 4 characters giving 3 bytes.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] UsbGetSettingsAgentResult;
        
        public UsbGetSettingsAgentResponse() {
        }
        
        public UsbGetSettingsAgentResponse(byte[] UsbGetSettingsAgentResult) {
            this.UsbGetSettingsAgentResult = UsbGetSettingsAgentResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UsbSetSettingsAgent", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UsbSetSettingsAgentRequest {
        
        /// <summary>
        /// Base64 inputBytes inside the UsbSetSettingsAgent wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] inputBytes;
        
        public UsbSetSettingsAgentRequest() {
        }
        
        /// <summary>
        /// Stores the array reference as given.
        /// </summary>
        public UsbSetSettingsAgentRequest(byte[] inputBytes) {
            this.inputBytes = inputBytes;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UsbSetSettingsAgentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UsbSetSettingsAgentResponse {
        
        /// <summary>
        /// Decoded from UsbSetSettingsAgentResult, null if absent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] UsbSetSettingsAgentResult;
        
        public UsbSetSettingsAgentResponse() {
        }
        
        public UsbSetSettingsAgentResponse(byte[] UsbSetSettingsAgentResult) {
            this.UsbSetSettingsAgentResult = UsbSetSettingsAgentResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UsbGetDateSaveAgent", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UsbGetDateSaveAgentRequest {
        
        /// <summary>
        /// Base64 inputBytes inside the UsbGetDateSaveAgent wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] inputBytes;
        
        public UsbGetDateSaveAgentRequest() {
        }
        
        /// <summary>
        /// Stores the array reference as given.
        /// </summary>
        public UsbGetDateSaveAgentRequest(byte[] inputBytes) {
            this.inputBytes = inputBytes;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UsbGetDateSaveAgentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UsbGetDateSaveAgentResponse {
        
        /// <summary>
        /// Decoded from UsbGetDateSaveAgentResult, null if absent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] UsbGetDateSaveAgentResult;
        
        public UsbGetDateSaveAgentResponse() {
        }
        
        public UsbGetDateSaveAgentResponse(byte[] UsbGetDateSaveAgentResult) {
            this.UsbGetDateSaveAgentResult = UsbGetDateSaveAgentResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UsbSetDateSaveAgent", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UsbSetDateSaveAgentRequest {
        
        /// <summary>
        /// Base64 inputBytes inside the UsbSetDateSaveAgent wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] inputBytes;
        
        public UsbSetDateSaveAgentRequest() {
        }
        
        /// <summary>
        /// Stores the array reference as given.
        /// </summary>
        public UsbSetDateSaveAgentRequest(byte[] inputBytes) {
            this.inputBytes = inputBytes;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UsbSetDateSaveAgentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UsbSetDateSaveAgentResponse {
        
        /// <summary>
        /// Decoded from UsbSetDateSaveAgentResult, null if absent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] UsbSetDateSaveAgentResult;
        
        public UsbSetDateSaveAgentResponse() {
        }
        
        public UsbSetDateSaveAgentResponse(byte[] UsbSetDateSaveAgentResult) {
            this.UsbSetDateSaveAgentResult = UsbSetDateSaveAgentResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UsbSetDateScanAgent", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UsbSetDateScanAgentRequest {
        
        /// <summary>
        /// Base64 inputBytes inside the UsbSetDateScanAgent wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] inputBytes;
        
        public UsbSetDateScanAgentRequest() {
        }
        
        /// <summary>
        /// Stores the array reference as given.
        /// </summary>
        public UsbSetDateScanAgentRequest(byte[] inputBytes) {
            this.inputBytes = inputBytes;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UsbSetDateScanAgentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UsbSetDateScanAgentResponse {
        
        /// <summary>
        /// Decoded from UsbSetDateScanAgentResult, null if absent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] UsbSetDateScanAgentResult;
        
        public UsbSetDateScanAgentResponse() {
        }
        
        public UsbSetDateScanAgentResponse(byte[] UsbSetDateScanAgentResult) {
            this.UsbSetDateScanAgentResult = UsbSetDateScanAgentResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UsbSetDateSendAgent", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UsbSetDateSendAgentRequest {
        
        /// <summary>
        /// Base64 inputBytes inside the UsbSetDateSendAgent wrapper.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] inputBytes;
        
        public UsbSetDateSendAgentRequest() {
        }
        
        /// <summary>
        /// Stores the array reference as given.
        /// </summary>
        public UsbSetDateSendAgentRequest(byte[] inputBytes) {
            this.inputBytes = inputBytes;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UsbSetDateSendAgentResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UsbSetDateSendAgentResponse {
        
        /// <summary>
        /// Decoded from UsbSetDateSendAgentResult, null if absent.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] UsbSetDateSendAgentResult;
        
        public UsbSetDateSendAgentResponse() {
        }
        
        /// <summary>
        /// Last message class: it stores the given result array, the same way every response
        /// constructor above stores its result.
        /// </summary>
        public UsbSetDateSendAgentResponse(byte[] UsbSetDateSendAgentResult) {
            this.UsbSetDateSendAgentResult = UsbSetDateSendAgentResult;
        }
    }
}
