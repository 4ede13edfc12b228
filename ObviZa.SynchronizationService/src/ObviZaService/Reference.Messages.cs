namespace ObviZa.SynchronizationService.ObviZaService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
        public ObviZa.SynchronizationService.ObviZaService.scSoapApiRequestHeader scSoapApiRequestHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/", Order=0)]
        public ObviZa.SynchronizationService.ObviZaService.scSoapApiGetRequest scSoapApiGetRequest;
        
        public getRequest() {
        }
        
        public getRequest(ObviZa.SynchronizationService.ObviZaService.scSoapApiRequestHeader scSoapApiRequestHeader, ObviZa.SynchronizationService.ObviZaService.scSoapApiGetRequest scSoapApiGetRequest) {
            this.scSoapApiRequestHeader = scSoapApiRequestHeader;
            this.scSoapApiGetRequest = scSoapApiGetRequest;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getResponse {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
        public ObviZa.SynchronizationService.ObviZaService.scSoapApiResponseHeader scSoapApiResponseHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/", Order=0)]
        public ObviZa.SynchronizationService.ObviZaService.scSoapApiGetResponse scSoapApiGetResponse;
        
        public getResponse() {
        }
        
        public getResponse(ObviZa.SynchronizationService.ObviZaService.scSoapApiResponseHeader scSoapApiResponseHeader, ObviZa.SynchronizationService.ObviZaService.scSoapApiGetResponse scSoapApiGetResponse) {
            this.scSoapApiResponseHeader = scSoapApiResponseHeader;
            this.scSoapApiGetResponse = scSoapApiGetResponse;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiGetRequest : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int[] categorySelectorField;
        
        private int[] manufacturerSelectorField;
        
        private int[] productClassSelectorField;
        
        private int[] productClassAttributeSelectorField;
        
        private int[] productClassAttributeValueSelectorField;
        
        private int[] productAttributeValueSelectorField;
        
        private int[] productSelectorField;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("CategoryId", IsNullable=false)]
        public int[] CategorySelector {
            get {
                return this.categorySelectorField;
            }
            set {
                this.categorySelectorField = value;
                this.RaisePropertyChanged("CategorySelector");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ManufacturerId", IsNullable=false)]
        public int[] ManufacturerSelector {
            get {
                return this.manufacturerSelectorField;
            }
            set {
                this.manufacturerSelectorField = value;
                this.RaisePropertyChanged("ManufacturerSelector");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=2)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ProductClassId", IsNullable=false)]
        public int[] ProductClassSelector {
            get {
                return this.productClassSelectorField;
            }
            set {
                this.productClassSelectorField = value;
                this.RaisePropertyChanged("ProductClassSelector");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=3)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ProductClassAttributeId", IsNullable=false)]
        public int[] ProductClassAttributeSelector {
            get {
                return this.productClassAttributeSelectorField;
            }
            set {
                this.productClassAttributeSelectorField = value;
                this.RaisePropertyChanged("ProductClassAttributeSelector");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=4)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ProductClassAttributeValueId", IsNullable=false)]
        public int[] ProductClassAttributeValueSelector {
            get {
                return this.productClassAttributeValueSelectorField;
            }
            set {
                this.productClassAttributeValueSelectorField = value;
                this.RaisePropertyChanged("ProductClassAttributeValueSelector");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=5)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ProductAttributeValueId", IsNullable=false)]
        public int[] ProductAttributeValueSelector {
            get {
                return this.productAttributeValueSelectorField;
            }
            set {
                this.productAttributeValueSelectorField = value;
                this.RaisePropertyChanged("ProductAttributeValueSelector");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=6)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ProductId", IsNullable=false)]
        public int[] ProductSelector {
            get {
                return this.productSelectorField;
            }
            set {
                this.productSelectorField = value;
                this.RaisePropertyChanged("ProductSelector");
            }
        }
        
	    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
	    
	    protected void RaisePropertyChanged(string propertyName) {
		    System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
		    if ((propertyChanged != null)) {
			    propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		    }
	    }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiGetResponse : object, System.ComponentModel.INotifyPropertyChanged {
        
        private scSoapApiCategory[] categoryField;
        
        private scSoapApiManufacturer[] manufacturerField;
        
        private scSoapApiProduct[] productField;
        
        private scSoapApiProductClass[] productClassField;
        
        private scSoapApiProductClassAttribute[] productClassAttributeField;
        
        private scSoapApiProductClassAttributeValue[] productClassAttributeValueField;
        
        private scSoapApiProductAttributeValue[] productAttributeValueField;
        
        [System.Xml.Serialization.XmlElementAttribute("Category", Order=0)]
        public scSoapApiCategory[] Category {
            get {
                return this.categoryField;
            }
            set {
                this.categoryField = value;
                this.RaisePropertyChanged("Category");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Manufacturer", Order=1)]
        public scSoapApiManufacturer[] Manufacturer {
            get {
                return this.manufacturerField;
            }
            set {
                this.manufacturerField = value;
                this.RaisePropertyChanged("Manufacturer");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Product", Order=2)]
        public scSoapApiProduct[] Product {
            get {
                return this.productField;
            }
            set {
                this.productField = value;
                this.RaisePropertyChanged("Product");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductClass", Order=3)]
        public scSoapApiProductClass[] ProductClass {
            get {
                return this.productClassField;
            }
            set {
                this.productClassField = value;
                this.RaisePropertyChanged("ProductClass");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductClassAttribute", Order=4)]
        public scSoapApiProductClassAttribute[] ProductClassAttribute {
            get {
                return this.productClassAttributeField;
            }
            set {
                this.productClassAttributeField = value;
                this.RaisePropertyChanged("ProductClassAttribute");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductClassAttributeValue", Order=5)]
        public scSoapApiProductClassAttributeValue[] ProductClassAttributeValue {
            get {
                return this.productClassAttributeValueField;
            }
            set {
                this.productClassAttributeValueField = value;
                this.RaisePropertyChanged("ProductClassAttributeValue");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductAttributeValue", Order=6)]
        public scSoapApiProductAttributeValue[] ProductAttributeValue {
            get {
                return this.productAttributeValueField;
            }
            set {
                this.productAttributeValueField = value;
                this.RaisePropertyChanged("ProductAttributeValue");
            }
        }
        
	    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
	    
	    protected void RaisePropertyChanged(string propertyName) {
		    System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
		    if ((propertyChanged != null)) {
			    propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		    }
	    }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getSyncRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
        public ObviZa.SynchronizationService.ObviZaService.scSoapApiRequestHeader scSoapApiRequestHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/", Order=0)]
        public ObviZa.SynchronizationService.ObviZaService.scSoapApiSyncRequest scSoapApiSyncRequest;
        
        public getSyncRequest() {
        }
        
        public getSyncRequest(ObviZa.SynchronizationService.ObviZaService.scSoapApiRequestHeader scSoapApiRequestHeader, ObviZa.SynchronizationService.ObviZaService.scSoapApiSyncRequest scSoapApiSyncRequest) {
            this.scSoapApiRequestHeader = scSoapApiRequestHeader;
            this.scSoapApiSyncRequest = scSoapApiSyncRequest;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class getSyncResponse {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
        public ObviZa.SynchronizationService.ObviZaService.scSoapApiResponseHeader scSoapApiResponseHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/", Order=0)]
        public ObviZa.SynchronizationService.ObviZaService.scSoapApiSyncResponse scSoapApiSyncResponse;
        
        public getSyncResponse() {
        }
        
        public getSyncResponse(ObviZa.SynchronizationService.ObviZaService.scSoapApiResponseHeader scSoapApiResponseHeader, ObviZa.SynchronizationService.ObviZaService.scSoapApiSyncResponse scSoapApiSyncResponse) {
            this.scSoapApiResponseHeader = scSoapApiResponseHeader;
            this.scSoapApiSyncResponse = scSoapApiSyncResponse;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiSyncRequest : object, System.ComponentModel.INotifyPropertyChanged {
        
        private scSoapApiCategorySyncInfo[] categorySyncInfoField;
        
        private scSoapApiManufacturerSyncInfo[] manufacturerSyncInfoField;
        
        private scSoapApiProductClassSyncInfo[] productClassSyncInfoField;
        
        private scSoapApiProductClassAttributeSyncInfo[] productClassAttributeSyncInfoField;
        
        private scSoapApiProductClassAttributeValueSyncInfo[] productClassAttributeValueSyncInfoField;
        
        private scSoapApiProductAttributeValueSyncInfo[] productAttributeValueSyncInfoField;
        
        private scSoapApiProductSyncInfo[] productSyncInfoField;
        
        private bool returnNonSyncedField;
        
        [System.Xml.Serialization.XmlElementAttribute("CategorySyncInfo", Order=0)]
        public scSoapApiCategorySyncInfo[] CategorySyncInfo {
            get {
                return this.categorySyncInfoField;
            }
            set {
                this.categorySyncInfoField = value;
                this.RaisePropertyChanged("CategorySyncInfo");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ManufacturerSyncInfo", Order=1)]
        public scSoapApiManufacturerSyncInfo[] ManufacturerSyncInfo {
            get {
                return this.manufacturerSyncInfoField;
            }
            set {
                this.manufacturerSyncInfoField = value;
                this.RaisePropertyChanged("ManufacturerSyncInfo");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductClassSyncInfo", Order=2)]
        public scSoapApiProductClassSyncInfo[] ProductClassSyncInfo {
            get {
                return this.productClassSyncInfoField;
            }
            set {
                this.productClassSyncInfoField = value;
                this.RaisePropertyChanged("ProductClassSyncInfo");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductClassAttributeSyncInfo", Order=3)]
        public scSoapApiProductClassAttributeSyncInfo[] ProductClassAttributeSyncInfo {
            get {
                return this.productClassAttributeSyncInfoField;
            }
            set {
                this.productClassAttributeSyncInfoField = value;
                this.RaisePropertyChanged("ProductClassAttributeSyncInfo");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductClassAttributeValueSyncInfo", Order=4)]
        public scSoapApiProductClassAttributeValueSyncInfo[] ProductClassAttributeValueSyncInfo {
            get {
                return this.productClassAttributeValueSyncInfoField;
            }
            set {
                this.productClassAttributeValueSyncInfoField = value;
                this.RaisePropertyChanged("ProductClassAttributeValueSyncInfo");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductAttributeValueSyncInfo", Order=5)]
        public scSoapApiProductAttributeValueSyncInfo[] ProductAttributeValueSyncInfo {
            get {
                return this.productAttributeValueSyncInfoField;
            }
            set {
                this.productAttributeValueSyncInfoField = value;
                this.RaisePropertyChanged("ProductAttributeValueSyncInfo");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductSyncInfo", Order=6)]
        public scSoapApiProductSyncInfo[] ProductSyncInfo {
            get {
                return this.productSyncInfoField;
            }
            set {
                this.productSyncInfoField = value;
                this.RaisePropertyChanged("ProductSyncInfo");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public bool ReturnNonSynced {
            get {
                return this.returnNonSyncedField;
            }
            set {
                this.returnNonSyncedField = value;
                this.RaisePropertyChanged("ReturnNonSynced");
            }
        }
        
	    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
	    
	    protected void RaisePropertyChanged(string propertyName) {
		    System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
		    if ((propertyChanged != null)) {
			    propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		    }
	    }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiSyncResponse : object, System.ComponentModel.INotifyPropertyChanged {
        
        private scSoapApiCategorySyncInfoResult[] categorySyncInfoResultField;
        
        private scSoapApiManufacturerSyncInfoResult[] manufacturerSyncInfoResultField;
        
        private scSoapApiProductClassSyncInfoResult[] productClassSyncInfoResultField;
        
        private scSoapApiProductClassAttributeSyncInfoResult[] productClassAttributeSyncInfoResultField;
        
        private scSoapApiProductClassAttributeValueSyncInfoResult[] productClassAttributeValueSyncInfoResultField;
        
        private scSoapApiProductAttributeValueSyncInfoResult[] productAttributeValueSyncInfoResultField;
        
        private scSoapApiProductSyncInfoResult[] productSyncInfoResultField;
        
        [System.Xml.Serialization.XmlElementAttribute("CategorySyncInfoResult", Order=0)]
        public scSoapApiCategorySyncInfoResult[] CategorySyncInfoResult {
            get {
                return this.categorySyncInfoResultField;
            }
            set {
                this.categorySyncInfoResultField = value;
                this.RaisePropertyChanged("CategorySyncInfoResult");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ManufacturerSyncInfoResult", Order=1)]
        public scSoapApiManufacturerSyncInfoResult[] ManufacturerSyncInfoResult {
            get {
                return this.manufacturerSyncInfoResultField;
            }
            set {
                this.manufacturerSyncInfoResultField = value;
                this.RaisePropertyChanged("ManufacturerSyncInfoResult");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductClassSyncInfoResult", Order=2)]
        public scSoapApiProductClassSyncInfoResult[] ProductClassSyncInfoResult {
            get {
                return this.productClassSyncInfoResultField;
            }
            set {
                this.productClassSyncInfoResultField = value;
                this.RaisePropertyChanged("ProductClassSyncInfoResult");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductClassAttributeSyncInfoResult", Order=3)]
        public scSoapApiProductClassAttributeSyncInfoResult[] ProductClassAttributeSyncInfoResult {
            get {
                return this.productClassAttributeSyncInfoResultField;
            }
            set {
                this.productClassAttributeSyncInfoResultField = value;
                this.RaisePropertyChanged("ProductClassAttributeSyncInfoResult");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductClassAttributeValueSyncInfoResult", Order=4)]
        public scSoapApiProductClassAttributeValueSyncInfoResult[] ProductClassAttributeValueSyncInfoResult {
            get {
                return this.productClassAttributeValueSyncInfoResultField;
            }
            set {
                this.productClassAttributeValueSyncInfoResultField = value;
                this.RaisePropertyChanged("ProductClassAttributeValueSyncInfoResult");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductAttributeValueSyncInfoResult", Order=5)]
        public scSoapApiProductAttributeValueSyncInfoResult[] ProductAttributeValueSyncInfoResult {
            get {
                return this.productAttributeValueSyncInfoResultField;
            }
            set {
                this.productAttributeValueSyncInfoResultField = value;
                this.RaisePropertyChanged("ProductAttributeValueSyncInfoResult");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductSyncInfoResult", Order=6)]
        public scSoapApiProductSyncInfoResult[] ProductSyncInfoResult {
            get {
                return this.productSyncInfoResultField;
            }
            set {
                this.productSyncInfoResultField = value;
                this.RaisePropertyChanged("ProductSyncInfoResult");
            }
        }
        
	    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
	    
	    protected void RaisePropertyChanged(string propertyName) {
		    System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
		    if ((propertyChanged != null)) {
			    propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		    }
	    }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiResponseHeader : object, System.ComponentModel.INotifyPropertyChanged {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
	    
	    protected void RaisePropertyChanged(string propertyName) {
		    System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
		    if ((propertyChanged != null)) {
			    propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		    }
	    }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiModifyRequest : object, System.ComponentModel.INotifyPropertyChanged {
        
        private scSoapApiCategoryOperation[] categoryOperationField;
        
        private scSoapApiManufacturerOperation[] manufacturerOperationField;
        
        private scSoapApiProductClassOperation[] productClassOperationField;
        
        private scSoapApiProductClassAttributeOperation[] productClassAttributeOperationField;
        
        private scSoapApiProductClassAttributeValueOperation[] productClassAttributeValueOperationField;
        
        private scSoapApiProductAttributeValueOperation[] productAttributeValueOperationField;
        
        private scSoapApiProductOperation[] productOperationField;
        
        private bool allowPartialSuccessField;
        
        [System.Xml.Serialization.XmlElementAttribute("CategoryOperation", Order=0)]
        public scSoapApiCategoryOperation[] CategoryOperation {
            get {
                return this.categoryOperationField;
            }
            set {
                this.categoryOperationField = value;
                this.RaisePropertyChanged("CategoryOperation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ManufacturerOperation", Order=1)]
        public scSoapApiManufacturerOperation[] ManufacturerOperation {
            get {
                return this.manufacturerOperationField;
            }
            set {
                this.manufacturerOperationField = value;
                this.RaisePropertyChanged("ManufacturerOperation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductClassOperation", Order=2)]
        public scSoapApiProductClassOperation[] ProductClassOperation {
            get {
                return this.productClassOperationField;
            }
            set {
                this.productClassOperationField = value;
                this.RaisePropertyChanged("ProductClassOperation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductClassAttributeOperation", Order=3)]
        public scSoapApiProductClassAttributeOperation[] ProductClassAttributeOperation {
            get {
                return this.productClassAttributeOperationField;
            }
            set {
                this.productClassAttributeOperationField = value;
                this.RaisePropertyChanged("ProductClassAttributeOperation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductClassAttributeValueOperation", Order=4)]
        public scSoapApiProductClassAttributeValueOperation[] ProductClassAttributeValueOperation {
            get {
                return this.productClassAttributeValueOperationField;
            }
            set {
                this.productClassAttributeValueOperationField = value;
                this.RaisePropertyChanged("ProductClassAttributeValueOperation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductAttributeValueOperation", Order=5)]
        public scSoapApiProductAttributeValueOperation[] ProductAttributeValueOperation {
            get {
                return this.productAttributeValueOperationField;
            }
            set {
                this.productAttributeValueOperationField = value;
                this.RaisePropertyChanged("ProductAttributeValueOperation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductOperation", Order=6)]
        public scSoapApiProductOperation[] ProductOperation {
            get {
                return this.productOperationField;
            }
            set {
                this.productOperationField = value;
                this.RaisePropertyChanged("ProductOperation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public bool AllowPartialSuccess {
            get {
                return this.allowPartialSuccessField;
            }
            set {
                this.allowPartialSuccessField = value;
                this.RaisePropertyChanged("AllowPartialSuccess");
            }
        }
        
	    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
	    
	    protected void RaisePropertyChanged(string propertyName) {
		    System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
		    if ((propertyChanged != null)) {
			    propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		    }
	    }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiModifyResponse : object, System.ComponentModel.INotifyPropertyChanged {
        
        private scSoapApiCategoryOperationResult[] categoryOperationResultField;
        
        private scSoapApiManufacturerOperationResult[] manufacturerOperationResultField;
        
        private scSoapApiProductClassOperationResult[] productClassOperationResultField;
        
        private scSoapApiProductClassAttributeOperationResult[] productClassAttributeOperationResultField;
        
        private scSoapApiProductClassAttributeValueOperationResult[] productClassAttributeValueOperationResultField;
        
        private scSoapApiProductAttributeValueOperationResult[] productAttributeValueOperationResultField;
        
        private scSoapApiProductOperationResult[] productOperationResultField;
        
        [System.Xml.Serialization.XmlElementAttribute("CategoryOperationResult", Order=0)]
        public scSoapApiCategoryOperationResult[] CategoryOperationResult {
            get {
                return this.categoryOperationResultField;
            }
            set {
                this.categoryOperationResultField = value;
                this.RaisePropertyChanged("CategoryOperationResult");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ManufacturerOperationResult", Order=1)]
        public scSoapApiManufacturerOperationResult[] ManufacturerOperationResult {
            get {
                return this.manufacturerOperationResultField;
            }
            set {
                this.manufacturerOperationResultField = value;
                this.RaisePropertyChanged("ManufacturerOperationResult");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductClassOperationResult", Order=2)]
        public scSoapApiProductClassOperationResult[] ProductClassOperationResult {
            get {
                return this.productClassOperationResultField;
            }
            set {
                this.productClassOperationResultField = value;
                this.RaisePropertyChanged("ProductClassOperationResult");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductClassAttributeOperationResult", Order=3)]
        public scSoapApiProductClassAttributeOperationResult[] ProductClassAttributeOperationResult {
            get {
                return this.productClassAttributeOperationResultField;
            }
            set {
                this.productClassAttributeOperationResultField = value;
                this.RaisePropertyChanged("ProductClassAttributeOperationResult");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductClassAttributeValueOperationResult", Order=4)]
        public scSoapApiProductClassAttributeValueOperationResult[] ProductClassAttributeValueOperationResult {
            get {
                return this.productClassAttributeValueOperationResultField;
            }
            set {
                this.productClassAttributeValueOperationResultField = value;
                this.RaisePropertyChanged("ProductClassAttributeValueOperationResult");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductAttributeValueOperationResult", Order=5)]
        public scSoapApiProductAttributeValueOperationResult[] ProductAttributeValueOperationResult {
            get {
                return this.productAttributeValueOperationResultField;
            }
            set {
                this.productAttributeValueOperationResultField = value;
                this.RaisePropertyChanged("ProductAttributeValueOperationResult");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductOperationResult", Order=6)]
        public scSoapApiProductOperationResult[] ProductOperationResult {
            get {
                return this.productOperationResultField;
            }
            set {
                this.productOperationResultField = value;
                this.RaisePropertyChanged("ProductOperationResult");
            }
        }
        
	    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
	    
	    protected void RaisePropertyChanged(string propertyName) {
		    System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
		    if ((propertyChanged != null)) {
			    propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		    }
	    }
    }
}
