namespace ObviZa.SynchronizationService.ObviZaService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class modifyRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
        public scSoapApiRequestHeader scSoapApiRequestHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/", Order=0)]
        public scSoapApiModifyRequest scSoapApiModifyRequest;
        
        public modifyRequest() {
        }
        
        public modifyRequest(scSoapApiRequestHeader scSoapApiRequestHeader, scSoapApiModifyRequest scSoapApiModifyRequest) {
            this.scSoapApiRequestHeader = scSoapApiRequestHeader;
            this.scSoapApiModifyRequest = scSoapApiModifyRequest;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class modifyResponse {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
        public scSoapApiResponseHeader scSoapApiResponseHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/", Order=0)]
        public scSoapApiModifyResponse scSoapApiModifyResponse;
        
        public modifyResponse() {
        }
        
        public modifyResponse(scSoapApiResponseHeader scSoapApiResponseHeader, scSoapApiModifyResponse scSoapApiModifyResponse) {
            this.scSoapApiResponseHeader = scSoapApiResponseHeader;
            this.scSoapApiModifyResponse = scSoapApiModifyResponse;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class SoapApiServiceInterfaceClient : System.ServiceModel.ClientBase<SoapApiServiceInterface>, SoapApiServiceInterface {
        
        public SoapApiServiceInterfaceClient() {
        }
        
        public SoapApiServiceInterfaceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SoapApiServiceInterfaceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SoapApiServiceInterfaceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SoapApiServiceInterfaceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getSyncResponse SoapApiServiceInterface.getSync(getSyncRequest request) {
            return base.Channel.getSync(request);
        }
        
        public scSoapApiResponseHeader getSync(scSoapApiRequestHeader scSoapApiRequestHeader, scSoapApiSyncRequest scSoapApiSyncRequest, out scSoapApiSyncResponse scSoapApiSyncResponse) {
            getSyncRequest inValue = new getSyncRequest();
            inValue.scSoapApiRequestHeader = scSoapApiRequestHeader;
            inValue.scSoapApiSyncRequest = scSoapApiSyncRequest;
            getSyncResponse retVal = ((SoapApiServiceInterface)(this)).getSync(inValue);
            scSoapApiSyncResponse = retVal.scSoapApiSyncResponse;
            return retVal.scSoapApiResponseHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        getResponse SoapApiServiceInterface.@get(getRequest request) {
            return base.Channel.@get(request);
        }
        
        public scSoapApiResponseHeader @get(scSoapApiRequestHeader scSoapApiRequestHeader, scSoapApiGetRequest scSoapApiGetRequest, out scSoapApiGetResponse scSoapApiGetResponse) {
            getRequest inValue = new getRequest();
            inValue.scSoapApiRequestHeader = scSoapApiRequestHeader;
            inValue.scSoapApiGetRequest = scSoapApiGetRequest;
            getResponse retVal = ((SoapApiServiceInterface)(this)).@get(inValue);
            scSoapApiGetResponse = retVal.scSoapApiGetResponse;
            return retVal.scSoapApiResponseHeader;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        modifyResponse SoapApiServiceInterface.modify(modifyRequest request) {
            return base.Channel.modify(request);
        }
        
        public scSoapApiResponseHeader modify(scSoapApiRequestHeader scSoapApiRequestHeader, scSoapApiModifyRequest scSoapApiModifyRequest, out scSoapApiModifyResponse scSoapApiModifyResponse) {
            modifyRequest inValue = new modifyRequest();
            inValue.scSoapApiRequestHeader = scSoapApiRequestHeader;
            inValue.scSoapApiModifyRequest = scSoapApiModifyRequest;
            modifyResponse retVal = ((SoapApiServiceInterface)(this)).modify(inValue);
            scSoapApiModifyResponse = retVal.scSoapApiModifyResponse;
            return retVal.scSoapApiResponseHeader;
        }
    }
}
