namespace ObviZa.SynchronizationService.ObviZaService {
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public enum scSoapApiProductClassAttributeType {
        
        TEXT,
        
        TEXT_ML,
        
        SELECT,
        
        RADIO_BUTTONS,
        
        MULTIPLE_SELECT,
    }
}
