namespace QUABEREL.HttpUpload {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class AuthHeaderCS {
        
        private string usernameField;
        
        private string passwordField;
        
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
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class HttpResponse {
        
        private bool uploadStatusField;
        
        private string uploadMessageField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool UploadStatus {
            get {
                return this.uploadStatusField;
            }
            set {
                this.uploadStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string UploadMessage {
            get {
                return this.uploadMessageField;
            }
            set {
                this.uploadMessageField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SecurityMethod", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SecurityMethodRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public QUABEREL.HttpUpload.AuthHeaderCS AuthHeaderCS;
        
        public SecurityMethodRequest() {
        }
        
        public SecurityMethodRequest(QUABEREL.HttpUpload.AuthHeaderCS AuthHeaderCS) {
            this.AuthHeaderCS = AuthHeaderCS;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SecurityMethodResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class SecurityMethodResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.HttpUpload.HttpResponse SecurityMethodResult;
        
        public SecurityMethodResponse() {
        }
        
        public SecurityMethodResponse(QUABEREL.HttpUpload.HttpResponse SecurityMethodResult) {
            this.SecurityMethodResult = SecurityMethodResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="HttpUploadFile", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class HttpUploadFileRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public QUABEREL.HttpUpload.AuthHeaderCS AuthHeaderCS;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] P_bFileStream;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string P_sFileName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public int P_iSentLength;
        
        public HttpUploadFileRequest() {
        }
        
        public HttpUploadFileRequest(QUABEREL.HttpUpload.AuthHeaderCS AuthHeaderCS, byte[] P_bFileStream, string P_sFileName, int P_iSentLength) {
            this.AuthHeaderCS = AuthHeaderCS;
            this.P_bFileStream = P_bFileStream;
            this.P_sFileName = P_sFileName;
            this.P_iSentLength = P_iSentLength;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="HttpUploadFileResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class HttpUploadFileResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public QUABEREL.HttpUpload.HttpResponse HttpUploadFileResult;
        
        public HttpUploadFileResponse() {
        }
        
        public HttpUploadFileResponse(QUABEREL.HttpUpload.HttpResponse HttpUploadFileResult) {
            this.HttpUploadFileResult = HttpUploadFileResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UsbHttpUploadFile", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UsbHttpUploadFileRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] inputBytes;
        
        public UsbHttpUploadFileRequest() {
        }
        
        public UsbHttpUploadFileRequest(byte[] inputBytes) {
            this.inputBytes = inputBytes;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UsbHttpUploadFileResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UsbHttpUploadFileResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] UsbHttpUploadFileResult;
        
        public UsbHttpUploadFileResponse() {
        }
        
        public UsbHttpUploadFileResponse(byte[] UsbHttpUploadFileResult) {
            this.UsbHttpUploadFileResult = UsbHttpUploadFileResult;
        }
    }
}
