namespace QUABEREL.HttpUpload {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class HttpUploadSoapClient : System.ServiceModel.ClientBase<HttpUploadSoap>, HttpUploadSoap {
        
        public HttpUploadSoapClient(HttpUploadSoapClient.EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(HttpUploadSoapClient.GetBindingForEndpoint(endpointConfiguration, remoteAddress), remoteAddress) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        SecurityMethodResponse HttpUploadSoap.SecurityMethod(SecurityMethodRequest request) {
            return base.Channel.SecurityMethod(request);
        }
        
        public HttpResponse SecurityMethod(AuthHeaderCS AuthHeaderCS) {
            SecurityMethodRequest inValue = new SecurityMethodRequest();
            inValue.AuthHeaderCS = AuthHeaderCS;
            SecurityMethodResponse retVal = ((HttpUploadSoap)(this)).SecurityMethod(inValue);
            return retVal.SecurityMethodResult;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        global::System.Threading.Tasks.Task<SecurityMethodResponse> HttpUploadSoap.SecurityMethodAsync(SecurityMethodRequest request) {
            return base.Channel.SecurityMethodAsync(request);
        }
        
        public global::System.Threading.Tasks.Task<SecurityMethodResponse> SecurityMethodAsync(AuthHeaderCS AuthHeaderCS) {
            SecurityMethodRequest inValue = new SecurityMethodRequest();
            inValue.AuthHeaderCS = AuthHeaderCS;
            return ((HttpUploadSoap)(this)).SecurityMethodAsync(inValue);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        HttpUploadFileResponse HttpUploadSoap.HttpUploadFile(HttpUploadFileRequest request) {
            return base.Channel.HttpUploadFile(request);
        }
        
        public HttpResponse HttpUploadFile(AuthHeaderCS AuthHeaderCS, byte[] P_bFileStream, string P_sFileName, int P_iSentLength) {
            HttpUploadFileRequest inValue = new HttpUploadFileRequest();
            inValue.AuthHeaderCS = AuthHeaderCS;
            inValue.P_bFileStream = P_bFileStream;
            inValue.P_sFileName = P_sFileName;
            inValue.P_iSentLength = P_iSentLength;
            HttpUploadFileResponse retVal = ((HttpUploadSoap)(this)).HttpUploadFile(inValue);
            return retVal.HttpUploadFileResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        global::System.Threading.Tasks.Task<HttpUploadFileResponse> HttpUploadSoap.HttpUploadFileAsync(HttpUploadFileRequest request) {
            return base.Channel.HttpUploadFileAsync(request);
        }
        
        public global::System.Threading.Tasks.Task<HttpUploadFileResponse> HttpUploadFileAsync(AuthHeaderCS AuthHeaderCS, byte[] P_bFileStream, string P_sFileName, int P_iSentLength) {
            HttpUploadFileRequest inValue = new HttpUploadFileRequest();
            inValue.AuthHeaderCS = AuthHeaderCS;
            inValue.P_bFileStream = P_bFileStream;
            inValue.P_sFileName = P_sFileName;
            inValue.P_iSentLength = P_iSentLength;
            return ((HttpUploadSoap)(this)).HttpUploadFileAsync(inValue);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        UsbHttpUploadFileResponse HttpUploadSoap.UsbHttpUploadFile(UsbHttpUploadFileRequest request) {
            return base.Channel.UsbHttpUploadFile(request);
        }
        
        public byte[] UsbHttpUploadFile(byte[] inputBytes) {
            UsbHttpUploadFileRequest inValue = new UsbHttpUploadFileRequest();
            inValue.inputBytes = inputBytes;
            UsbHttpUploadFileResponse retVal = ((HttpUploadSoap)(this)).UsbHttpUploadFile(inValue);
            return retVal.UsbHttpUploadFileResult;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        global::System.Threading.Tasks.Task<UsbHttpUploadFileResponse> HttpUploadSoap.UsbHttpUploadFileAsync(UsbHttpUploadFileRequest request) {
            return base.Channel.UsbHttpUploadFileAsync(request);
        }
        
        public global::System.Threading.Tasks.Task<UsbHttpUploadFileResponse> UsbHttpUploadFileAsync(byte[] inputBytes) {
            UsbHttpUploadFileRequest inValue = new UsbHttpUploadFileRequest();
            inValue.inputBytes = inputBytes;
            return ((HttpUploadSoap)(this)).UsbHttpUploadFileAsync(inValue);
        }
        
        public virtual global::System.Threading.Tasks.Task OpenAsync() {
            return global::System.Threading.Tasks.Task.Factory.FromAsync(((global::System.ServiceModel.ICommunicationObject)(this)).BeginOpen(null, null), new System.Action<global::System.IAsyncResult>(((global::System.ServiceModel.ICommunicationObject)(this)).EndOpen));
        }
        
        public virtual global::System.Threading.Tasks.Task CloseAsync() {
            return global::System.Threading.Tasks.Task.Factory.FromAsync(((global::System.ServiceModel.ICommunicationObject)(this)).BeginClose(null, null), new System.Action<global::System.IAsyncResult>(((global::System.ServiceModel.ICommunicationObject)(this)).EndClose));
        }
        
        private static global::System.ServiceModel.Channels.Binding GetBindingForEndpoint(HttpUploadSoapClient.EndpointConfiguration endpointConfiguration, global::System.ServiceModel.EndpointAddress remoteAddress) {
            if ((remoteAddress.Uri.Scheme == "https")) {
                System.ServiceModel.BasicHttpsBinding binding = new System.ServiceModel.BasicHttpsBinding();
                binding.Security.Transport.ClientCredentialType = System.ServiceModel.HttpClientCredentialType.None;
                binding.Security.Mode = System.ServiceModel.BasicHttpsSecurityMode.Transport;
                int bigBufferSize = int.MaxValue;
                binding.MaxBufferSize = bigBufferSize;
                binding.MaxReceivedMessageSize = bigBufferSize;
                binding.ReaderQuotas = global::System.Xml.XmlDictionaryReaderQuotas.Max;
                binding.AllowCookies = true;
                return binding;
            }
            System.ServiceModel.BasicHttpBinding binding1 = new System.ServiceModel.BasicHttpBinding();
            binding1.Security.Transport.ClientCredentialType = System.ServiceModel.HttpClientCredentialType.None;
            binding1.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.None;
            int bigBufferSize1 = int.MaxValue;
            binding1.MaxBufferSize = bigBufferSize1;
            binding1.MaxReceivedMessageSize = bigBufferSize1;
            binding1.ReaderQuotas = global::System.Xml.XmlDictionaryReaderQuotas.Max;
            binding1.AllowCookies = true;
            return binding1;
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpointOld(HttpUploadSoapClient.EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == HttpUploadSoapClient.EndpointConfiguration.HttpUploadSoap)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = int.MaxValue;
                result.ReaderQuotas = global::System.Xml.XmlDictionaryReaderQuotas.Max;
                result.MaxReceivedMessageSize = 2147483647;
                result.AllowCookies = true;
                return result;
            }
            if ((endpointConfiguration == HttpUploadSoapClient.EndpointConfiguration.HttpUploadSoap12)) {
                System.ServiceModel.Channels.CustomBinding result = new System.ServiceModel.Channels.CustomBinding();
                System.ServiceModel.Channels.TextMessageEncodingBindingElement textBindingElement = new System.ServiceModel.Channels.TextMessageEncodingBindingElement();
                textBindingElement.MessageVersion = System.ServiceModel.Channels.MessageVersion.CreateVersion(System.ServiceModel.EnvelopeVersion.Soap12, System.ServiceModel.Channels.AddressingVersion.None);
                result.Elements.Add(textBindingElement);
                System.ServiceModel.Channels.HttpTransportBindingElement httpBindingElement = new System.ServiceModel.Channels.HttpTransportBindingElement();
                httpBindingElement.AllowCookies = true;
                httpBindingElement.MaxBufferSize = int.MaxValue;
                httpBindingElement.MaxReceivedMessageSize = 2147483647;
                result.Elements.Add(httpBindingElement);
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(HttpUploadSoapClient.EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == HttpUploadSoapClient.EndpointConfiguration.HttpUploadSoap)) {
                return new System.ServiceModel.EndpointAddress("http://beta.upload.example/AgentWS/AgentUpload.asmx");
            }
            if ((endpointConfiguration == HttpUploadSoapClient.EndpointConfiguration.HttpUploadSoap12)) {
                return new System.ServiceModel.EndpointAddress("http://beta.upload.example/AgentWS/AgentUpload.asmx");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        public enum EndpointConfiguration {
            
            HttpUploadSoap,
            
            HttpUploadSoap12,
        }
    }
}
