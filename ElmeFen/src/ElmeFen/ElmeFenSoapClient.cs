namespace QUABEREL.ElmeFen {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ElmeFenSoapClient : System.ServiceModel.ClientBase<ElmeFenSoap>, ElmeFenSoap {
        
        public enum EndpointConfiguration {
            ElmeFenSoap,
            ElmeFenSoap12,
        }

        public ElmeFenSoapClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(ElmeFenSoapClient.GetBindingForEndpoint(endpointConfiguration, remoteAddress), remoteAddress) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public ElmeFenSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetConfigDateResponse ElmeFenSoap.GetConfigDate(GetConfigDateRequest request) {
            return base.Channel.GetConfigDate(request);
        }
        
        public AgentConfiguration GetConfigDate(AgentConfiguration AgentConfiguration) {
            GetConfigDateRequest inValue = new GetConfigDateRequest();
            inValue.AgentConfiguration = AgentConfiguration;
            GetConfigDateResponse retVal = ((ElmeFenSoap)(this)).GetConfigDate(inValue);
            return retVal.GetConfigDateResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetConfigDateResponse> ElmeFenSoap.GetConfigDateAsync(GetConfigDateRequest request) {
            return base.Channel.GetConfigDateAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetConfigDateResponse> GetConfigDateAsync(AgentConfiguration AgentConfiguration) {
            GetConfigDateRequest inValue = new GetConfigDateRequest();
            inValue.AgentConfiguration = AgentConfiguration;
            return ((ElmeFenSoap)(this)).GetConfigDateAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetConfigurationResponse ElmeFenSoap.GetConfiguration(GetConfigurationRequest request) {
            return base.Channel.GetConfiguration(request);
        }
        
        public AgentConfiguration GetConfiguration(AgentConfiguration AgentConfiguration) {
            GetConfigurationRequest inValue = new GetConfigurationRequest();
            inValue.AgentConfiguration = AgentConfiguration;
            GetConfigurationResponse retVal = ((ElmeFenSoap)(this)).GetConfiguration(inValue);
            return retVal.GetConfigurationResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetConfigurationResponse> ElmeFenSoap.GetConfigurationAsync(GetConfigurationRequest request) {
            return base.Channel.GetConfigurationAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetConfigurationResponse> GetConfigurationAsync(AgentConfiguration AgentConfiguration) {
            GetConfigurationRequest inValue = new GetConfigurationRequest();
            inValue.AgentConfiguration = AgentConfiguration;
            return ((ElmeFenSoap)(this)).GetConfigurationAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetConfigurationResponse ElmeFenSoap.SetConfiguration(SetConfigurationRequest request) {
            return base.Channel.SetConfiguration(request);
        }
        
        public AgentConfiguration SetConfiguration(AgentConfiguration AgentConfiguration) {
            SetConfigurationRequest inValue = new SetConfigurationRequest();
            inValue.AgentConfiguration = AgentConfiguration;
            SetConfigurationResponse retVal = ((ElmeFenSoap)(this)).SetConfiguration(inValue);
            return retVal.SetConfigurationResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SetConfigurationResponse> ElmeFenSoap.SetConfigurationAsync(SetConfigurationRequest request) {
            return base.Channel.SetConfigurationAsync(request);
        }
        
        public System.Threading.Tasks.Task<SetConfigurationResponse> SetConfigurationAsync(AgentConfiguration AgentConfiguration) {
            SetConfigurationRequest inValue = new SetConfigurationRequest();
            inValue.AgentConfiguration = AgentConfiguration;
            return ((ElmeFenSoap)(this)).SetConfigurationAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetCommunicationResponse ElmeFenSoap.SetCommunication(SetCommunicationRequest request) {
            return base.Channel.SetCommunication(request);
        }
        
        public AgentConfiguration SetCommunication(AgentConfiguration AgentConfiguration) {
            SetCommunicationRequest inValue = new SetCommunicationRequest();
            inValue.AgentConfiguration = AgentConfiguration;
            SetCommunicationResponse retVal = ((ElmeFenSoap)(this)).SetCommunication(inValue);
            return retVal.SetCommunicationResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SetCommunicationResponse> ElmeFenSoap.SetCommunicationAsync(SetCommunicationRequest request) {
            return base.Channel.SetCommunicationAsync(request);
        }
        
        public System.Threading.Tasks.Task<SetCommunicationResponse> SetCommunicationAsync(AgentConfiguration AgentConfiguration) {
            SetCommunicationRequest inValue = new SetCommunicationRequest();
            inValue.AgentConfiguration = AgentConfiguration;
            return ((ElmeFenSoap)(this)).SetCommunicationAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetSchedulersResponse ElmeFenSoap.SetSchedulers(SetSchedulersRequest request) {
            return base.Channel.SetSchedulers(request);
        }
        
        public AgentConfiguration SetSchedulers(AgentConfiguration AgentConfiguration) {
            SetSchedulersRequest inValue = new SetSchedulersRequest();
            inValue.AgentConfiguration = AgentConfiguration;
            SetSchedulersResponse retVal = ((ElmeFenSoap)(this)).SetSchedulers(inValue);
            return retVal.SetSchedulersResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SetSchedulersResponse> ElmeFenSoap.SetSchedulersAsync(SetSchedulersRequest request) {
            return base.Channel.SetSchedulersAsync(request);
        }
        
        public System.Threading.Tasks.Task<SetSchedulersResponse> SetSchedulersAsync(AgentConfiguration AgentConfiguration) {
            SetSchedulersRequest inValue = new SetSchedulersRequest();
            inValue.AgentConfiguration = AgentConfiguration;
            return ((ElmeFenSoap)(this)).SetSchedulersAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetSettingsResponse ElmeFenSoap.SetSettings(SetSettingsRequest request) {
            return base.Channel.SetSettings(request);
        }
        
        public AgentConfiguration SetSettings(AgentConfiguration AgentConfiguration) {
            SetSettingsRequest inValue = new SetSettingsRequest();
            inValue.AgentConfiguration = AgentConfiguration;
            SetSettingsResponse retVal = ((ElmeFenSoap)(this)).SetSettings(inValue);
            return retVal.SetSettingsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SetSettingsResponse> ElmeFenSoap.SetSettingsAsync(SetSettingsRequest request) {
            return base.Channel.SetSettingsAsync(request);
        }
        
        public System.Threading.Tasks.Task<SetSettingsResponse> SetSettingsAsync(AgentConfiguration AgentConfiguration) {
            SetSettingsRequest inValue = new SetSettingsRequest();
            inValue.AgentConfiguration = AgentConfiguration;
            return ((ElmeFenSoap)(this)).SetSettingsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetOperationsResponse ElmeFenSoap.GetOperations(GetOperationsRequest request) {
            return base.Channel.GetOperations(request);
        }
        
        public AgentOperation GetOperations(AgentOperation AgentOperation) {
            GetOperationsRequest inValue = new GetOperationsRequest();
            inValue.AgentOperation = AgentOperation;
            GetOperationsResponse retVal = ((ElmeFenSoap)(this)).GetOperations(inValue);
            return retVal.GetOperationsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetOperationsResponse> ElmeFenSoap.GetOperationsAsync(GetOperationsRequest request) {
            return base.Channel.GetOperationsAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetOperationsResponse> GetOperationsAsync(AgentOperation AgentOperation) {
            GetOperationsRequest inValue = new GetOperationsRequest();
            inValue.AgentOperation = AgentOperation;
            return ((ElmeFenSoap)(this)).GetOperationsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetOperationsResponse ElmeFenSoap.SetOperations(SetOperationsRequest request) {
            return base.Channel.SetOperations(request);
        }
        
        public AgentOperation SetOperations(AgentOperation AgentOperation) {
            SetOperationsRequest inValue = new SetOperationsRequest();
            inValue.AgentOperation = AgentOperation;
            SetOperationsResponse retVal = ((ElmeFenSoap)(this)).SetOperations(inValue);
            return retVal.SetOperationsResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SetOperationsResponse> ElmeFenSoap.SetOperationsAsync(SetOperationsRequest request) {
            return base.Channel.SetOperationsAsync(request);
        }
        
        public System.Threading.Tasks.Task<SetOperationsResponse> SetOperationsAsync(AgentOperation AgentOperation) {
            SetOperationsRequest inValue = new SetOperationsRequest();
            inValue.AgentOperation = AgentOperation;
            return ((ElmeFenSoap)(this)).SetOperationsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetAgentConnectorResponse ElmeFenSoap.SetAgentConnector(SetAgentConnectorRequest request) {
            return base.Channel.SetAgentConnector(request);
        }
        
        public AgentConnector SetAgentConnector(AgentConnector AgentConnector) {
            SetAgentConnectorRequest inValue = new SetAgentConnectorRequest();
            inValue.AgentConnector = AgentConnector;
            SetAgentConnectorResponse retVal = ((ElmeFenSoap)(this)).SetAgentConnector(inValue);
            return retVal.SetAgentConnectorResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SetAgentConnectorResponse> ElmeFenSoap.SetAgentConnectorAsync(SetAgentConnectorRequest request) {
            return base.Channel.SetAgentConnectorAsync(request);
        }
        
        public System.Threading.Tasks.Task<SetAgentConnectorResponse> SetAgentConnectorAsync(AgentConnector AgentConnector) {
            SetAgentConnectorRequest inValue = new SetAgentConnectorRequest();
            inValue.AgentConnector = AgentConnector;
            return ((ElmeFenSoap)(this)).SetAgentConnectorAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetJamConnectorResponse ElmeFenSoap.SetJamConnector(SetJamConnectorRequest request) {
            return base.Channel.SetJamConnector(request);
        }
        
        public AgentConnector SetJamConnector(AgentConnector AgentConnector) {
            SetJamConnectorRequest inValue = new SetJamConnectorRequest();
            inValue.AgentConnector = AgentConnector;
            SetJamConnectorResponse retVal = ((ElmeFenSoap)(this)).SetJamConnector(inValue);
            return retVal.SetJamConnectorResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SetJamConnectorResponse> ElmeFenSoap.SetJamConnectorAsync(SetJamConnectorRequest request) {
            return base.Channel.SetJamConnectorAsync(request);
        }
        
        public System.Threading.Tasks.Task<SetJamConnectorResponse> SetJamConnectorAsync(AgentConnector AgentConnector) {
            SetJamConnectorRequest inValue = new SetJamConnectorRequest();
            inValue.AgentConnector = AgentConnector;
            return ((ElmeFenSoap)(this)).SetJamConnectorAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetJamLogResponse ElmeFenSoap.SetJamLog(SetJamLogRequest request) {
            return base.Channel.SetJamLog(request);
        }
        
        public ConnectorLog SetJamLog(ConnectorLog ConnectorLog) {
            SetJamLogRequest inValue = new SetJamLogRequest();
            inValue.ConnectorLog = ConnectorLog;
            SetJamLogResponse retVal = ((ElmeFenSoap)(this)).SetJamLog(inValue);
            return retVal.SetJamLogResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SetJamLogResponse> ElmeFenSoap.SetJamLogAsync(SetJamLogRequest request) {
            return base.Channel.SetJamLogAsync(request);
        }
        
        public System.Threading.Tasks.Task<SetJamLogResponse> SetJamLogAsync(ConnectorLog ConnectorLog) {
            SetJamLogRequest inValue = new SetJamLogRequest();
            inValue.ConnectorLog = ConnectorLog;
            return ((ElmeFenSoap)(this)).SetJamLogAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetLastDateResponse ElmeFenSoap.SetLastDate(SetLastDateRequest request) {
            return base.Channel.SetLastDate(request);
        }
        
        public AgentLastDate SetLastDate(AgentLastDate AgentLastDate) {
            SetLastDateRequest inValue = new SetLastDateRequest();
            inValue.AgentLastDate = AgentLastDate;
            SetLastDateResponse retVal = ((ElmeFenSoap)(this)).SetLastDate(inValue);
            return retVal.SetLastDateResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SetLastDateResponse> ElmeFenSoap.SetLastDateAsync(SetLastDateRequest request) {
            return base.Channel.SetLastDateAsync(request);
        }
        
        public System.Threading.Tasks.Task<SetLastDateResponse> SetLastDateAsync(AgentLastDate AgentLastDate) {
            SetLastDateRequest inValue = new SetLastDateRequest();
            inValue.AgentLastDate = AgentLastDate;
            return ((ElmeFenSoap)(this)).SetLastDateAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetServerVersionResponse ElmeFenSoap.GetServerVersion(GetServerVersionRequest request) {
            return base.Channel.GetServerVersion(request);
        }
        
        public ServerInformation GetServerVersion(ServerInformation ServerInformation) {
            GetServerVersionRequest inValue = new GetServerVersionRequest();
            inValue.ServerInformation = ServerInformation;
            GetServerVersionResponse retVal = ((ElmeFenSoap)(this)).GetServerVersion(inValue);
            return retVal.GetServerVersionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetServerVersionResponse> ElmeFenSoap.GetServerVersionAsync(GetServerVersionRequest request) {
            return base.Channel.GetServerVersionAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetServerVersionResponse> GetServerVersionAsync(ServerInformation ServerInformation) {
            GetServerVersionRequest inValue = new GetServerVersionRequest();
            inValue.ServerInformation = ServerInformation;
            return ((ElmeFenSoap)(this)).GetServerVersionAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CheckServerNameResponse ElmeFenSoap.CheckServerName(CheckServerNameRequest request) {
            return base.Channel.CheckServerName(request);
        }
        
        public AgentConnexion CheckServerName(AgentConnexion AgentConnexion) {
            CheckServerNameRequest inValue = new CheckServerNameRequest();
            inValue.AgentConnexion = AgentConnexion;
            CheckServerNameResponse retVal = ((ElmeFenSoap)(this)).CheckServerName(inValue);
            return retVal.CheckServerNameResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CheckServerNameResponse> ElmeFenSoap.CheckServerNameAsync(CheckServerNameRequest request) {
            return base.Channel.CheckServerNameAsync(request);
        }
        
        public System.Threading.Tasks.Task<CheckServerNameResponse> CheckServerNameAsync(AgentConnexion AgentConnexion) {
            CheckServerNameRequest inValue = new CheckServerNameRequest();
            inValue.AgentConnexion = AgentConnexion;
            return ((ElmeFenSoap)(this)).CheckServerNameAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CheckExistingAgentResponse ElmeFenSoap.CheckExistingAgent(CheckExistingAgentRequest request) {
            return base.Channel.CheckExistingAgent(request);
        }
        
        public AgentPukCode CheckExistingAgent(AgentPukCode AgentPukCode) {
            CheckExistingAgentRequest inValue = new CheckExistingAgentRequest();
            inValue.AgentPukCode = AgentPukCode;
            CheckExistingAgentResponse retVal = ((ElmeFenSoap)(this)).CheckExistingAgent(inValue);
            return retVal.CheckExistingAgentResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CheckExistingAgentResponse> ElmeFenSoap.CheckExistingAgentAsync(CheckExistingAgentRequest request) {
            return base.Channel.CheckExistingAgentAsync(request);
        }
        
        public System.Threading.Tasks.Task<CheckExistingAgentResponse> CheckExistingAgentAsync(AgentPukCode AgentPukCode) {
            CheckExistingAgentRequest inValue = new CheckExistingAgentRequest();
            inValue.AgentPukCode = AgentPukCode;
            return ((ElmeFenSoap)(this)).CheckExistingAgentAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CheckStatusAgentResponse ElmeFenSoap.CheckStatusAgent(CheckStatusAgentRequest request) {
            return base.Channel.CheckStatusAgent(request);
        }
        
        public AgentPukCode CheckStatusAgent(AgentPukCode AgentPukCode) {
            CheckStatusAgentRequest inValue = new CheckStatusAgentRequest();
            inValue.AgentPukCode = AgentPukCode;
            CheckStatusAgentResponse retVal = ((ElmeFenSoap)(this)).CheckStatusAgent(inValue);
            return retVal.CheckStatusAgentResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CheckStatusAgentResponse> ElmeFenSoap.CheckStatusAgentAsync(CheckStatusAgentRequest request) {
            return base.Channel.CheckStatusAgentAsync(request);
        }
        
        public System.Threading.Tasks.Task<CheckStatusAgentResponse> CheckStatusAgentAsync(AgentPukCode AgentPukCode) {
            CheckStatusAgentRequest inValue = new CheckStatusAgentRequest();
            inValue.AgentPukCode = AgentPukCode;
            return ((ElmeFenSoap)(this)).CheckStatusAgentAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RegisterAgentResponse ElmeFenSoap.RegisterAgent(RegisterAgentRequest request) {
            return base.Channel.RegisterAgent(request);
        }
        
        public AgentPukCode RegisterAgent(AgentPukCode AgentPukCode) {
            RegisterAgentRequest inValue = new RegisterAgentRequest();
            inValue.AgentPukCode = AgentPukCode;
            RegisterAgentResponse retVal = ((ElmeFenSoap)(this)).RegisterAgent(inValue);
            return retVal.RegisterAgentResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<RegisterAgentResponse> ElmeFenSoap.RegisterAgentAsync(RegisterAgentRequest request) {
            return base.Channel.RegisterAgentAsync(request);
        }
        
        public System.Threading.Tasks.Task<RegisterAgentResponse> RegisterAgentAsync(AgentPukCode AgentPukCode) {
            RegisterAgentRequest inValue = new RegisterAgentRequest();
            inValue.AgentPukCode = AgentPukCode;
            return ((ElmeFenSoap)(this)).RegisterAgentAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        LibertyGetAgentWSVersionResponse ElmeFenSoap.LibertyGetAgentWSVersion(LibertyGetAgentWSVersionRequest request) {
            return base.Channel.LibertyGetAgentWSVersion(request);
        }
        
        public LibertyAgent LibertyGetAgentWSVersion(LibertyAgent LibertyAgent) {
            LibertyGetAgentWSVersionRequest inValue = new LibertyGetAgentWSVersionRequest();
            inValue.LibertyAgent = LibertyAgent;
            LibertyGetAgentWSVersionResponse retVal = ((ElmeFenSoap)(this)).LibertyGetAgentWSVersion(inValue);
            return retVal.LibertyGetAgentWSVersionResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<LibertyGetAgentWSVersionResponse> ElmeFenSoap.LibertyGetAgentWSVersionAsync(LibertyGetAgentWSVersionRequest request) {
            return base.Channel.LibertyGetAgentWSVersionAsync(request);
        }
        
        public System.Threading.Tasks.Task<LibertyGetAgentWSVersionResponse> LibertyGetAgentWSVersionAsync(LibertyAgent LibertyAgent) {
            LibertyGetAgentWSVersionRequest inValue = new LibertyGetAgentWSVersionRequest();
            inValue.LibertyAgent = LibertyAgent;
            return ((ElmeFenSoap)(this)).LibertyGetAgentWSVersionAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetJamFeatureResponse ElmeFenSoap.GetJamFeature(GetJamFeatureRequest request) {
            return base.Channel.GetJamFeature(request);
        }
        
        public JamFeature GetJamFeature(JamFeature JamFeature) {
            GetJamFeatureRequest inValue = new GetJamFeatureRequest();
            inValue.JamFeature = JamFeature;
            GetJamFeatureResponse retVal = ((ElmeFenSoap)(this)).GetJamFeature(inValue);
            return retVal.GetJamFeatureResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetJamFeatureResponse> ElmeFenSoap.GetJamFeatureAsync(GetJamFeatureRequest request) {
            return base.Channel.GetJamFeatureAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetJamFeatureResponse> GetJamFeatureAsync(JamFeature JamFeature) {
            GetJamFeatureRequest inValue = new GetJamFeatureRequest();
            inValue.JamFeature = JamFeature;
            return ((ElmeFenSoap)(this)).GetJamFeatureAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetParentHierarchyResponse ElmeFenSoap.GetParentHierarchy(GetParentHierarchyRequest request) {
            return base.Channel.GetParentHierarchy(request);
        }
        
        public ParentHierarchy GetParentHierarchy(ParentHierarchy ParentHierarchy) {
            GetParentHierarchyRequest inValue = new GetParentHierarchyRequest();
            inValue.ParentHierarchy = ParentHierarchy;
            GetParentHierarchyResponse retVal = ((ElmeFenSoap)(this)).GetParentHierarchy(inValue);
            return retVal.GetParentHierarchyResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetParentHierarchyResponse> ElmeFenSoap.GetParentHierarchyAsync(GetParentHierarchyRequest request) {
            return base.Channel.GetParentHierarchyAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetParentHierarchyResponse> GetParentHierarchyAsync(ParentHierarchy ParentHierarchy) {
            GetParentHierarchyRequest inValue = new GetParentHierarchyRequest();
            inValue.ParentHierarchy = ParentHierarchy;
            return ((ElmeFenSoap)(this)).GetParentHierarchyAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetJamInformationResponse ElmeFenSoap.GetJamInformation(GetJamInformationRequest request) {
            return base.Channel.GetJamInformation(request);
        }
        
        public JamInformation GetJamInformation(JamInformation JamInformation) {
            GetJamInformationRequest inValue = new GetJamInformationRequest();
            inValue.JamInformation = JamInformation;
            GetJamInformationResponse retVal = ((ElmeFenSoap)(this)).GetJamInformation(inValue);
            return retVal.GetJamInformationResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetJamInformationResponse> ElmeFenSoap.GetJamInformationAsync(GetJamInformationRequest request) {
            return base.Channel.GetJamInformationAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetJamInformationResponse> GetJamInformationAsync(JamInformation JamInformation) {
            GetJamInformationRequest inValue = new GetJamInformationRequest();
            inValue.JamInformation = JamInformation;
            return ((ElmeFenSoap)(this)).GetJamInformationAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetEulaResponse ElmeFenSoap.GetEula(GetEulaRequest request) {
            return base.Channel.GetEula(request);
        }
        
        public AgentEula GetEula(AgentEula AgentEula) {
            GetEulaRequest inValue = new GetEulaRequest();
            inValue.AgentEula = AgentEula;
            GetEulaResponse retVal = ((ElmeFenSoap)(this)).GetEula(inValue);
            return retVal.GetEulaResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetEulaResponse> ElmeFenSoap.GetEulaAsync(GetEulaRequest request) {
            return base.Channel.GetEulaAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetEulaResponse> GetEulaAsync(AgentEula AgentEula) {
            GetEulaRequest inValue = new GetEulaRequest();
            inValue.AgentEula = AgentEula;
            return ((ElmeFenSoap)(this)).GetEulaAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetLogoResponse ElmeFenSoap.GetLogo(GetLogoRequest request) {
            return base.Channel.GetLogo(request);
        }
        
        public AgentEula GetLogo(AgentEula AgentEula) {
            GetLogoRequest inValue = new GetLogoRequest();
            inValue.AgentEula = AgentEula;
            GetLogoResponse retVal = ((ElmeFenSoap)(this)).GetLogo(inValue);
            return retVal.GetLogoResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetLogoResponse> ElmeFenSoap.GetLogoAsync(GetLogoRequest request) {
            return base.Channel.GetLogoAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetLogoResponse> GetLogoAsync(AgentEula AgentEula) {
            GetLogoRequest inValue = new GetLogoRequest();
            inValue.AgentEula = AgentEula;
            return ((ElmeFenSoap)(this)).GetLogoAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetRangesResponse ElmeFenSoap.SetRanges(SetRangesRequest request) {
            return base.Channel.SetRanges(request);
        }
        
        public void SetRanges(AgentConfiguration AgentConfiguration) {
            SetRangesRequest inValue = new SetRangesRequest();
            inValue.AgentConfiguration = AgentConfiguration;
            SetRangesResponse retVal = ((ElmeFenSoap)(this)).SetRanges(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SetRangesResponse> ElmeFenSoap.SetRangesAsync(SetRangesRequest request) {
            return base.Channel.SetRangesAsync(request);
        }
        
        public System.Threading.Tasks.Task<SetRangesResponse> SetRangesAsync(AgentConfiguration AgentConfiguration) {
            SetRangesRequest inValue = new SetRangesRequest();
            inValue.AgentConfiguration = AgentConfiguration;
            return ((ElmeFenSoap)(this)).SetRangesAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetHostsResponse ElmeFenSoap.SetHosts(SetHostsRequest request) {
            return base.Channel.SetHosts(request);
        }
        
        public void SetHosts(AgentConfiguration AgentConfiguration) {
            SetHostsRequest inValue = new SetHostsRequest();
            inValue.AgentConfiguration = AgentConfiguration;
            SetHostsResponse retVal = ((ElmeFenSoap)(this)).SetHosts(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SetHostsResponse> ElmeFenSoap.SetHostsAsync(SetHostsRequest request) {
            return base.Channel.SetHostsAsync(request);
        }
        
        public System.Threading.Tasks.Task<SetHostsResponse> SetHostsAsync(AgentConfiguration AgentConfiguration) {
            SetHostsRequest inValue = new SetHostsRequest();
            inValue.AgentConfiguration = AgentConfiguration;
            return ((ElmeFenSoap)(this)).SetHostsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetCollectionsResponse ElmeFenSoap.SetCollections(SetCollectionsRequest request) {
            return base.Channel.SetCollections(request);
        }
        
        public void SetCollections(AgentConfiguration AgentConfiguration) {
            SetCollectionsRequest inValue = new SetCollectionsRequest();
            inValue.AgentConfiguration = AgentConfiguration;
            SetCollectionsResponse retVal = ((ElmeFenSoap)(this)).SetCollections(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SetCollectionsResponse> ElmeFenSoap.SetCollectionsAsync(SetCollectionsRequest request) {
            return base.Channel.SetCollectionsAsync(request);
        }
        
        public System.Threading.Tasks.Task<SetCollectionsResponse> SetCollectionsAsync(AgentConfiguration AgentConfiguration) {
            SetCollectionsRequest inValue = new SetCollectionsRequest();
            inValue.AgentConfiguration = AgentConfiguration;
            return ((ElmeFenSoap)(this)).SetCollectionsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UsbDefineAgentResponse ElmeFenSoap.UsbDefineAgent(UsbDefineAgentRequest request) {
            return base.Channel.UsbDefineAgent(request);
        }
        
        public byte[] UsbDefineAgent(byte[] inputBytes) {
            UsbDefineAgentRequest inValue = new UsbDefineAgentRequest();
            inValue.inputBytes = inputBytes;
            UsbDefineAgentResponse retVal = ((ElmeFenSoap)(this)).UsbDefineAgent(inValue);
            return retVal.UsbDefineAgentResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UsbDefineAgentResponse> ElmeFenSoap.UsbDefineAgentAsync(UsbDefineAgentRequest request) {
            return base.Channel.UsbDefineAgentAsync(request);
        }
        
        public System.Threading.Tasks.Task<UsbDefineAgentResponse> UsbDefineAgentAsync(byte[] inputBytes) {
            UsbDefineAgentRequest inValue = new UsbDefineAgentRequest();
            inValue.inputBytes = inputBytes;
            return ((ElmeFenSoap)(this)).UsbDefineAgentAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UsbCheckServerNameResponse ElmeFenSoap.UsbCheckServerName(UsbCheckServerNameRequest request) {
            return base.Channel.UsbCheckServerName(request);
        }
        
        public byte[] UsbCheckServerName(byte[] inputBytes) {
            UsbCheckServerNameRequest inValue = new UsbCheckServerNameRequest();
            inValue.inputBytes = inputBytes;
            UsbCheckServerNameResponse retVal = ((ElmeFenSoap)(this)).UsbCheckServerName(inValue);
            return retVal.UsbCheckServerNameResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UsbCheckServerNameResponse> ElmeFenSoap.UsbCheckServerNameAsync(UsbCheckServerNameRequest request) {
            return base.Channel.UsbCheckServerNameAsync(request);
        }
        
        public System.Threading.Tasks.Task<UsbCheckServerNameResponse> UsbCheckServerNameAsync(byte[] inputBytes) {
            UsbCheckServerNameRequest inValue = new UsbCheckServerNameRequest();
            inValue.inputBytes = inputBytes;
            return ((ElmeFenSoap)(this)).UsbCheckServerNameAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UsbCheckExistingAgentResponse ElmeFenSoap.UsbCheckExistingAgent(UsbCheckExistingAgentRequest request) {
            return base.Channel.UsbCheckExistingAgent(request);
        }
        
        public byte[] UsbCheckExistingAgent(byte[] inputBytes) {
            UsbCheckExistingAgentRequest inValue = new UsbCheckExistingAgentRequest();
            inValue.inputBytes = inputBytes;
            UsbCheckExistingAgentResponse retVal = ((ElmeFenSoap)(this)).UsbCheckExistingAgent(inValue);
            return retVal.UsbCheckExistingAgentResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UsbCheckExistingAgentResponse> ElmeFenSoap.UsbCheckExistingAgentAsync(UsbCheckExistingAgentRequest request) {
            return base.Channel.UsbCheckExistingAgentAsync(request);
        }
        
        public System.Threading.Tasks.Task<UsbCheckExistingAgentResponse> UsbCheckExistingAgentAsync(byte[] inputBytes) {
            UsbCheckExistingAgentRequest inValue = new UsbCheckExistingAgentRequest();
            inValue.inputBytes = inputBytes;
            return ((ElmeFenSoap)(this)).UsbCheckExistingAgentAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UsbRegisterAgentResponse ElmeFenSoap.UsbRegisterAgent(UsbRegisterAgentRequest request) {
            return base.Channel.UsbRegisterAgent(request);
        }
        
        public byte[] UsbRegisterAgent(byte[] inputBytes) {
            UsbRegisterAgentRequest inValue = new UsbRegisterAgentRequest();
            inValue.inputBytes = inputBytes;
            UsbRegisterAgentResponse retVal = ((ElmeFenSoap)(this)).UsbRegisterAgent(inValue);
            return retVal.UsbRegisterAgentResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UsbRegisterAgentResponse> ElmeFenSoap.UsbRegisterAgentAsync(UsbRegisterAgentRequest request) {
            return base.Channel.UsbRegisterAgentAsync(request);
        }
        
        public System.Threading.Tasks.Task<UsbRegisterAgentResponse> UsbRegisterAgentAsync(byte[] inputBytes) {
            UsbRegisterAgentRequest inValue = new UsbRegisterAgentRequest();
            inValue.inputBytes = inputBytes;
            return ((ElmeFenSoap)(this)).UsbRegisterAgentAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UsbGetSettingsAgentResponse ElmeFenSoap.UsbGetSettingsAgent(UsbGetSettingsAgentRequest request) {
            return base.Channel.UsbGetSettingsAgent(request);
        }
        
        public byte[] UsbGetSettingsAgent(byte[] inputBytes) {
            UsbGetSettingsAgentRequest inValue = new UsbGetSettingsAgentRequest();
            inValue.inputBytes = inputBytes;
            UsbGetSettingsAgentResponse retVal = ((ElmeFenSoap)(this)).UsbGetSettingsAgent(inValue);
            return retVal.UsbGetSettingsAgentResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UsbGetSettingsAgentResponse> ElmeFenSoap.UsbGetSettingsAgentAsync(UsbGetSettingsAgentRequest request) {
            return base.Channel.UsbGetSettingsAgentAsync(request);
        }
        
        public System.Threading.Tasks.Task<UsbGetSettingsAgentResponse> UsbGetSettingsAgentAsync(byte[] inputBytes) {
            UsbGetSettingsAgentRequest inValue = new UsbGetSettingsAgentRequest();
            inValue.inputBytes = inputBytes;
            return ((ElmeFenSoap)(this)).UsbGetSettingsAgentAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UsbSetSettingsAgentResponse ElmeFenSoap.UsbSetSettingsAgent(UsbSetSettingsAgentRequest request) {
            return base.Channel.UsbSetSettingsAgent(request);
        }
        
        public byte[] UsbSetSettingsAgent(byte[] inputBytes) {
            UsbSetSettingsAgentRequest inValue = new UsbSetSettingsAgentRequest();
            inValue.inputBytes = inputBytes;
            UsbSetSettingsAgentResponse retVal = ((ElmeFenSoap)(this)).UsbSetSettingsAgent(inValue);
            return retVal.UsbSetSettingsAgentResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UsbSetSettingsAgentResponse> ElmeFenSoap.UsbSetSettingsAgentAsync(UsbSetSettingsAgentRequest request) {
            return base.Channel.UsbSetSettingsAgentAsync(request);
        }
        
        public System.Threading.Tasks.Task<UsbSetSettingsAgentResponse> UsbSetSettingsAgentAsync(byte[] inputBytes) {
            UsbSetSettingsAgentRequest inValue = new UsbSetSettingsAgentRequest();
            inValue.inputBytes = inputBytes;
            return ((ElmeFenSoap)(this)).UsbSetSettingsAgentAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UsbGetDateSaveAgentResponse ElmeFenSoap.UsbGetDateSaveAgent(UsbGetDateSaveAgentRequest request) {
            return base.Channel.UsbGetDateSaveAgent(request);
        }
        
        public byte[] UsbGetDateSaveAgent(byte[] inputBytes) {
            UsbGetDateSaveAgentRequest inValue = new UsbGetDateSaveAgentRequest();
            inValue.inputBytes = inputBytes;
            UsbGetDateSaveAgentResponse retVal = ((ElmeFenSoap)(this)).UsbGetDateSaveAgent(inValue);
            return retVal.UsbGetDateSaveAgentResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UsbGetDateSaveAgentResponse> ElmeFenSoap.UsbGetDateSaveAgentAsync(UsbGetDateSaveAgentRequest request) {
            return base.Channel.UsbGetDateSaveAgentAsync(request);
        }
        
        public System.Threading.Tasks.Task<UsbGetDateSaveAgentResponse> UsbGetDateSaveAgentAsync(byte[] inputBytes) {
            UsbGetDateSaveAgentRequest inValue = new UsbGetDateSaveAgentRequest();
            inValue.inputBytes = inputBytes;
            return ((ElmeFenSoap)(this)).UsbGetDateSaveAgentAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UsbSetDateSaveAgentResponse ElmeFenSoap.UsbSetDateSaveAgent(UsbSetDateSaveAgentRequest request) {
            return base.Channel.UsbSetDateSaveAgent(request);
        }
        
        public byte[] UsbSetDateSaveAgent(byte[] inputBytes) {
            UsbSetDateSaveAgentRequest inValue = new UsbSetDateSaveAgentRequest();
            inValue.inputBytes = inputBytes;
            UsbSetDateSaveAgentResponse retVal = ((ElmeFenSoap)(this)).UsbSetDateSaveAgent(inValue);
            return retVal.UsbSetDateSaveAgentResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UsbSetDateSaveAgentResponse> ElmeFenSoap.UsbSetDateSaveAgentAsync(UsbSetDateSaveAgentRequest request) {
            return base.Channel.UsbSetDateSaveAgentAsync(request);
        }
        
        public System.Threading.Tasks.Task<UsbSetDateSaveAgentResponse> UsbSetDateSaveAgentAsync(byte[] inputBytes) {
            UsbSetDateSaveAgentRequest inValue = new UsbSetDateSaveAgentRequest();
            inValue.inputBytes = inputBytes;
            return ((ElmeFenSoap)(this)).UsbSetDateSaveAgentAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UsbSetDateScanAgentResponse ElmeFenSoap.UsbSetDateScanAgent(UsbSetDateScanAgentRequest request) {
            return base.Channel.UsbSetDateScanAgent(request);
        }
        
        public byte[] UsbSetDateScanAgent(byte[] inputBytes) {
            UsbSetDateScanAgentRequest inValue = new UsbSetDateScanAgentRequest();
            inValue.inputBytes = inputBytes;
            UsbSetDateScanAgentResponse retVal = ((ElmeFenSoap)(this)).UsbSetDateScanAgent(inValue);
            return retVal.UsbSetDateScanAgentResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UsbSetDateScanAgentResponse> ElmeFenSoap.UsbSetDateScanAgentAsync(UsbSetDateScanAgentRequest request) {
            return base.Channel.UsbSetDateScanAgentAsync(request);
        }
        
        public System.Threading.Tasks.Task<UsbSetDateScanAgentResponse> UsbSetDateScanAgentAsync(byte[] inputBytes) {
            UsbSetDateScanAgentRequest inValue = new UsbSetDateScanAgentRequest();
            inValue.inputBytes = inputBytes;
            return ((ElmeFenSoap)(this)).UsbSetDateScanAgentAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UsbSetDateSendAgentResponse ElmeFenSoap.UsbSetDateSendAgent(UsbSetDateSendAgentRequest request) {
            return base.Channel.UsbSetDateSendAgent(request);
        }
        
        public byte[] UsbSetDateSendAgent(byte[] inputBytes) {
            UsbSetDateSendAgentRequest inValue = new UsbSetDateSendAgentRequest();
            inValue.inputBytes = inputBytes;
            UsbSetDateSendAgentResponse retVal = ((ElmeFenSoap)(this)).UsbSetDateSendAgent(inValue);
            return retVal.UsbSetDateSendAgentResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UsbSetDateSendAgentResponse> ElmeFenSoap.UsbSetDateSendAgentAsync(UsbSetDateSendAgentRequest request) {
            return base.Channel.UsbSetDateSendAgentAsync(request);
        }
        
        public System.Threading.Tasks.Task<UsbSetDateSendAgentResponse> UsbSetDateSendAgentAsync(byte[] inputBytes) {
            UsbSetDateSendAgentRequest inValue = new UsbSetDateSendAgentRequest();
            inValue.inputBytes = inputBytes;
            return ((ElmeFenSoap)(this)).UsbSetDateSendAgentAsync(inValue);
        }

        public virtual System.Threading.Tasks.Task OpenAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndOpen));
        }

        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(ElmeFenSoapClient.EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) {
            if ((remoteAddress.Uri.Scheme == "https"))
            {
                System.ServiceModel.BasicHttpsBinding basic = new System.ServiceModel.BasicHttpsBinding();
                basic.Security.Transport.ClientCredentialType = System.ServiceModel.HttpClientCredentialType.None;
                basic.Security.Mode = System.ServiceModel.BasicHttpsSecurityMode.Transport;
                int maxBufferSize = int.MaxValue;
                basic.MaxBufferSize = maxBufferSize;
                basic.MaxReceivedMessageSize = maxBufferSize;
                basic.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                basic.AllowCookies = true;
                return basic;
            }
            System.ServiceModel.BasicHttpBinding http = new System.ServiceModel.BasicHttpBinding();
            http.Security.Transport.ClientCredentialType = System.ServiceModel.HttpClientCredentialType.None;
            http.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.None;
            int maxBufferSizeHttp = int.MaxValue;
            http.MaxBufferSize = maxBufferSizeHttp;
            http.MaxReceivedMessageSize = maxBufferSizeHttp;
            http.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
            http.AllowCookies = true;
            return http;
        }
    }
}
