namespace ObviZa.SynchronizationService.ObviZaService {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/", ConfigurationName="ObviZaService.SoapApiServiceInterface")]
    public interface SoapApiServiceInterface {
        
        [System.ServiceModel.FaultContractAttribute(typeof(ObviZa.SynchronizationService.ObviZaService.scSoapApiException), Name="scSoapApiException", Action="")]
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ObviZa.SynchronizationService.ObviZaService.getSyncResponse getSync(ObviZa.SynchronizationService.ObviZaService.getSyncRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(ObviZa.SynchronizationService.ObviZaService.scSoapApiException), Name="scSoapApiException", Action="")]
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ObviZa.SynchronizationService.ObviZaService.getResponse get(ObviZa.SynchronizationService.ObviZaService.getRequest request);
        
        [System.ServiceModel.FaultContractAttribute(typeof(ObviZa.SynchronizationService.ObviZaService.scSoapApiException), Name="scSoapApiException", Action="")]
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        ObviZa.SynchronizationService.ObviZaService.modifyResponse modify(ObviZa.SynchronizationService.ObviZaService.modifyRequest request);
    }
}
