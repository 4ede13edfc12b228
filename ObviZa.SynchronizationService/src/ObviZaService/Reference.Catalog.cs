namespace ObviZa.SynchronizationService.ObviZaService {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiRequestHeader : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string usernameField;
        
        private string passwordField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
                this.RaisePropertyChanged("Username");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
                this.RaisePropertyChanged("Password");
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
    public partial class scSoapApiException : object, System.ComponentModel.INotifyPropertyChanged {
        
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiCategoryOperation : object, System.ComponentModel.INotifyPropertyChanged {
        
        private scSoapApiOperationType operationField;
        
        private scSoapApiCategory categoryField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public scSoapApiOperationType Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
                this.RaisePropertyChanged("Operation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public scSoapApiCategory Category {
            get {
                return this.categoryField;
            }
            set {
                this.categoryField = value;
                this.RaisePropertyChanged("Category");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiCategory : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int categoryIdField;
        
        private bool categoryIdFieldSpecified;
        
        private scSoapApiCategoryKey categoryParentKeyField;
        
        private scSoapApiMultilanguageText[] categoryNameField;
        
        private scSoapApiMultilanguageText[] categoryDescriptionField;
        
        private int categorySortField;
        
        private bool categorySortFieldSpecified;
        
        private scSoapApiCategorySyncInfo categorySyncInfoField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int CategoryId {
            get {
                return this.categoryIdField;
            }
            set {
                this.categoryIdField = value;
                this.RaisePropertyChanged("CategoryId");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CategoryIdSpecified {
            get {
                return this.categoryIdFieldSpecified;
            }
            set {
                this.categoryIdFieldSpecified = value;
                this.RaisePropertyChanged("CategoryIdSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public scSoapApiCategoryKey CategoryParentKey {
            get {
                return this.categoryParentKeyField;
            }
            set {
                this.categoryParentKeyField = value;
                this.RaisePropertyChanged("CategoryParentKey");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CategoryName", Order=2)]
        public scSoapApiMultilanguageText[] CategoryName {
            get {
                return this.categoryNameField;
            }
            set {
                this.categoryNameField = value;
                this.RaisePropertyChanged("CategoryName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CategoryDescription", Order=3)]
        public scSoapApiMultilanguageText[] CategoryDescription {
            get {
                return this.categoryDescriptionField;
            }
            set {
                this.categoryDescriptionField = value;
                this.RaisePropertyChanged("CategoryDescription");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int CategorySort {
            get {
                return this.categorySortField;
            }
            set {
                this.categorySortField = value;
                this.RaisePropertyChanged("CategorySort");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CategorySortSpecified {
            get {
                return this.categorySortFieldSpecified;
            }
            set {
                this.categorySortFieldSpecified = value;
                this.RaisePropertyChanged("CategorySortSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public scSoapApiCategorySyncInfo CategorySyncInfo {
            get {
                return this.categorySyncInfoField;
            }
            set {
                this.categorySyncInfoField = value;
                this.RaisePropertyChanged("CategorySyncInfo");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiManufacturerOperation : object, System.ComponentModel.INotifyPropertyChanged {
        
        private scSoapApiOperationType operationField;
        
        private scSoapApiManufacturer manufacturerField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public scSoapApiOperationType Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
                this.RaisePropertyChanged("Operation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public scSoapApiManufacturer Manufacturer {
            get {
                return this.manufacturerField;
            }
            set {
                this.manufacturerField = value;
                this.RaisePropertyChanged("Manufacturer");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiManufacturer : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int manufacturerIdField;
        
        private bool manufacturerIdFieldSpecified;
        
        private scSoapApiMultilanguageText[] manufacturerNameField;
        
        private scSoapApiMultilanguageText[] manufacturerDescriptionField;
        
        private int manufacturerSortField;
        
        private bool manufacturerSortFieldSpecified;
        
        private scSoapApiManufacturerSyncInfo manufacturerSyncInfoField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int ManufacturerId {
            get {
                return this.manufacturerIdField;
            }
            set {
                this.manufacturerIdField = value;
                this.RaisePropertyChanged("ManufacturerId");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManufacturerIdSpecified {
            get {
                return this.manufacturerIdFieldSpecified;
            }
            set {
                this.manufacturerIdFieldSpecified = value;
                this.RaisePropertyChanged("ManufacturerIdSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ManufacturerName", Order=1)]
        public scSoapApiMultilanguageText[] ManufacturerName {
            get {
                return this.manufacturerNameField;
            }
            set {
                this.manufacturerNameField = value;
                this.RaisePropertyChanged("ManufacturerName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ManufacturerDescription", Order=2)]
        public scSoapApiMultilanguageText[] ManufacturerDescription {
            get {
                return this.manufacturerDescriptionField;
            }
            set {
                this.manufacturerDescriptionField = value;
                this.RaisePropertyChanged("ManufacturerDescription");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int ManufacturerSort {
            get {
                return this.manufacturerSortField;
            }
            set {
                this.manufacturerSortField = value;
                this.RaisePropertyChanged("ManufacturerSort");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManufacturerSortSpecified {
            get {
                return this.manufacturerSortFieldSpecified;
            }
            set {
                this.manufacturerSortFieldSpecified = value;
                this.RaisePropertyChanged("ManufacturerSortSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public scSoapApiManufacturerSyncInfo ManufacturerSyncInfo {
            get {
                return this.manufacturerSyncInfoField;
            }
            set {
                this.manufacturerSyncInfoField = value;
                this.RaisePropertyChanged("ManufacturerSyncInfo");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiProductClassOperation : object, System.ComponentModel.INotifyPropertyChanged {
        
        private scSoapApiOperationType operationField;
        
        private scSoapApiProductClass productClassField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public scSoapApiOperationType Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
                this.RaisePropertyChanged("Operation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public scSoapApiProductClass ProductClass {
            get {
                return this.productClassField;
            }
            set {
                this.productClassField = value;
                this.RaisePropertyChanged("ProductClass");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiProductClass : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int productClassIdField;
        
        private bool productClassIdFieldSpecified;
        
        private scSoapApiMultilanguageText[] productClassNameField;
        
        private int productClassSortField;
        
        private bool productClassSortFieldSpecified;
        
        private scSoapApiProductClassSyncInfo productClassSyncInfoField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int ProductClassId {
            get {
                return this.productClassIdField;
            }
            set {
                this.productClassIdField = value;
                this.RaisePropertyChanged("ProductClassId");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProductClassIdSpecified {
            get {
                return this.productClassIdFieldSpecified;
            }
            set {
                this.productClassIdFieldSpecified = value;
                this.RaisePropertyChanged("ProductClassIdSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductClassName", Order=1)]
        public scSoapApiMultilanguageText[] ProductClassName {
            get {
                return this.productClassNameField;
            }
            set {
                this.productClassNameField = value;
                this.RaisePropertyChanged("ProductClassName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int ProductClassSort {
            get {
                return this.productClassSortField;
            }
            set {
                this.productClassSortField = value;
                this.RaisePropertyChanged("ProductClassSort");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProductClassSortSpecified {
            get {
                return this.productClassSortFieldSpecified;
            }
            set {
                this.productClassSortFieldSpecified = value;
                this.RaisePropertyChanged("ProductClassSortSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public scSoapApiProductClassSyncInfo ProductClassSyncInfo {
            get {
                return this.productClassSyncInfoField;
            }
            set {
                this.productClassSyncInfoField = value;
                this.RaisePropertyChanged("ProductClassSyncInfo");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiProductClassAttributeOperation : object, System.ComponentModel.INotifyPropertyChanged {
        
        private scSoapApiOperationType operationField;
        
        private scSoapApiProductClassAttribute productClassAttributeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public scSoapApiOperationType Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
                this.RaisePropertyChanged("Operation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public scSoapApiProductClassAttribute ProductClassAttribute {
            get {
                return this.productClassAttributeField;
            }
            set {
                this.productClassAttributeField = value;
                this.RaisePropertyChanged("ProductClassAttribute");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiProductClassAttribute : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int productClassAttributeIdField;
        
        private bool productClassAttributeIdFieldSpecified;
        
        private scSoapApiProductClassKey productClassKeyField;
        
        private scSoapApiMultilanguageText[] productClassAttributeNameField;
        
        private scSoapApiProductClassAttributeType productClassAttributeTypeField;
        
        private bool productClassAttributeTypeFieldSpecified;
        
        private scSoapApiProductClassAttributeValidator productClassAttributeValidatorField;
        
        private bool productClassAttributeValidatorFieldSpecified;
        
        private int productClassAttributeSortField;
        
        private bool productClassAttributeSortFieldSpecified;
        
        private scSoapApiProductClassAttributeSyncInfo productClassAttributeSyncInfoField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int ProductClassAttributeId {
            get {
                return this.productClassAttributeIdField;
            }
            set {
                this.productClassAttributeIdField = value;
                this.RaisePropertyChanged("ProductClassAttributeId");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProductClassAttributeIdSpecified {
            get {
                return this.productClassAttributeIdFieldSpecified;
            }
            set {
                this.productClassAttributeIdFieldSpecified = value;
                this.RaisePropertyChanged("ProductClassAttributeIdSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public scSoapApiProductClassKey ProductClassKey {
            get {
                return this.productClassKeyField;
            }
            set {
                this.productClassKeyField = value;
                this.RaisePropertyChanged("ProductClassKey");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductClassAttributeName", Order=2)]
        public scSoapApiMultilanguageText[] ProductClassAttributeName {
            get {
                return this.productClassAttributeNameField;
            }
            set {
                this.productClassAttributeNameField = value;
                this.RaisePropertyChanged("ProductClassAttributeName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public scSoapApiProductClassAttributeType ProductClassAttributeType {
            get {
                return this.productClassAttributeTypeField;
            }
            set {
                this.productClassAttributeTypeField = value;
                this.RaisePropertyChanged("ProductClassAttributeType");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProductClassAttributeTypeSpecified {
            get {
                return this.productClassAttributeTypeFieldSpecified;
            }
            set {
                this.productClassAttributeTypeFieldSpecified = value;
                this.RaisePropertyChanged("ProductClassAttributeTypeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public scSoapApiProductClassAttributeValidator ProductClassAttributeValidator {
            get {
                return this.productClassAttributeValidatorField;
            }
            set {
                this.productClassAttributeValidatorField = value;
                this.RaisePropertyChanged("ProductClassAttributeValidator");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProductClassAttributeValidatorSpecified {
            get {
                return this.productClassAttributeValidatorFieldSpecified;
            }
            set {
                this.productClassAttributeValidatorFieldSpecified = value;
                this.RaisePropertyChanged("ProductClassAttributeValidatorSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public int ProductClassAttributeSort {
            get {
                return this.productClassAttributeSortField;
            }
            set {
                this.productClassAttributeSortField = value;
                this.RaisePropertyChanged("ProductClassAttributeSort");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProductClassAttributeSortSpecified {
            get {
                return this.productClassAttributeSortFieldSpecified;
            }
            set {
                this.productClassAttributeSortFieldSpecified = value;
                this.RaisePropertyChanged("ProductClassAttributeSortSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public scSoapApiProductClassAttributeSyncInfo ProductClassAttributeSyncInfo {
            get {
                return this.productClassAttributeSyncInfoField;
            }
            set {
                this.productClassAttributeSyncInfoField = value;
                this.RaisePropertyChanged("ProductClassAttributeSyncInfo");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiProductClassAttributeValueOperation : object, System.ComponentModel.INotifyPropertyChanged {
        
        private scSoapApiOperationType operationField;
        
        private scSoapApiProductClassAttributeValue productClassAttributeValueField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public scSoapApiOperationType Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
                this.RaisePropertyChanged("Operation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public scSoapApiProductClassAttributeValue ProductClassAttributeValue {
            get {
                return this.productClassAttributeValueField;
            }
            set {
                this.productClassAttributeValueField = value;
                this.RaisePropertyChanged("ProductClassAttributeValue");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiProductClassAttributeValue : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int productClassAttributeValueIdField;
        
        private bool productClassAttributeValueIdFieldSpecified;
        
        private scSoapApiProductClassAttributeKey productClassAttributeKeyField;
        
        private scSoapApiMultilanguageText[] productClassAttributeValueMLField;
        
        private int productClassAttributeValueSortField;
        
        private bool productClassAttributeValueSortFieldSpecified;
        
        private scSoapApiProductClassAttributeValueSyncInfo productClassAttributeValueSyncInfoField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int ProductClassAttributeValueId {
            get {
                return this.productClassAttributeValueIdField;
            }
            set {
                this.productClassAttributeValueIdField = value;
                this.RaisePropertyChanged("ProductClassAttributeValueId");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProductClassAttributeValueIdSpecified {
            get {
                return this.productClassAttributeValueIdFieldSpecified;
            }
            set {
                this.productClassAttributeValueIdFieldSpecified = value;
                this.RaisePropertyChanged("ProductClassAttributeValueIdSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public scSoapApiProductClassAttributeKey ProductClassAttributeKey {
            get {
                return this.productClassAttributeKeyField;
            }
            set {
                this.productClassAttributeKeyField = value;
                this.RaisePropertyChanged("ProductClassAttributeKey");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ProductClassAttributeValueML", Order=2)]
        public scSoapApiMultilanguageText[] ProductClassAttributeValueML {
            get {
                return this.productClassAttributeValueMLField;
            }
            set {
                this.productClassAttributeValueMLField = value;
                this.RaisePropertyChanged("ProductClassAttributeValueML");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int ProductClassAttributeValueSort {
            get {
                return this.productClassAttributeValueSortField;
            }
            set {
                this.productClassAttributeValueSortField = value;
                this.RaisePropertyChanged("ProductClassAttributeValueSort");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProductClassAttributeValueSortSpecified {
            get {
                return this.productClassAttributeValueSortFieldSpecified;
            }
            set {
                this.productClassAttributeValueSortFieldSpecified = value;
                this.RaisePropertyChanged("ProductClassAttributeValueSortSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public scSoapApiProductClassAttributeValueSyncInfo ProductClassAttributeValueSyncInfo {
            get {
                return this.productClassAttributeValueSyncInfoField;
            }
            set {
                this.productClassAttributeValueSyncInfoField = value;
                this.RaisePropertyChanged("ProductClassAttributeValueSyncInfo");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiCategorySyncInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string categorySyncIdField;
        
        private string hashCodeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string CategorySyncId {
            get {
                return this.categorySyncIdField;
            }
            set {
                this.categorySyncIdField = value;
                this.RaisePropertyChanged("CategorySyncId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string HashCode {
            get {
                return this.hashCodeField;
            }
            set {
                this.hashCodeField = value;
                this.RaisePropertyChanged("HashCode");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiCategorySyncInfoResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string categorySyncIdField;
        
        private int categoryIdField;
        
        private scSoapApiOperationType operationField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string CategorySyncId {
            get {
                return this.categorySyncIdField;
            }
            set {
                this.categorySyncIdField = value;
                this.RaisePropertyChanged("CategorySyncId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int CategoryId {
            get {
                return this.categoryIdField;
            }
            set {
                this.categoryIdField = value;
                this.RaisePropertyChanged("CategoryId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public scSoapApiOperationType Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
                this.RaisePropertyChanged("Operation");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiCategoryOperationResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string categorySyncIdField;
        
        private int categoryIdField;
        
        private scSoapApiOperationType operationField;
        
        private scSoapApiOperationStatusCode operationStatusCodeField;
        
        private string operationStatusMessageField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string CategorySyncId {
            get {
                return this.categorySyncIdField;
            }
            set {
                this.categorySyncIdField = value;
                this.RaisePropertyChanged("CategorySyncId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int CategoryId {
            get {
                return this.categoryIdField;
            }
            set {
                this.categoryIdField = value;
                this.RaisePropertyChanged("CategoryId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public scSoapApiOperationType Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
                this.RaisePropertyChanged("Operation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public scSoapApiOperationStatusCode OperationStatusCode {
            get {
                return this.operationStatusCodeField;
            }
            set {
                this.operationStatusCodeField = value;
                this.RaisePropertyChanged("OperationStatusCode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string OperationStatusMessage {
            get {
                return this.operationStatusMessageField;
            }
            set {
                this.operationStatusMessageField = value;
                this.RaisePropertyChanged("OperationStatusMessage");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiManufacturerSyncInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string manufacturerSyncIdField;
        
        private string hashCodeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ManufacturerSyncId {
            get {
                return this.manufacturerSyncIdField;
            }
            set {
                this.manufacturerSyncIdField = value;
                this.RaisePropertyChanged("ManufacturerSyncId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string HashCode {
            get {
                return this.hashCodeField;
            }
            set {
                this.hashCodeField = value;
                this.RaisePropertyChanged("HashCode");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiManufacturerSyncInfoResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string manufacturerSyncIdField;
        
        private int manufacturerIdField;
        
        private scSoapApiOperationType operationField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ManufacturerSyncId {
            get {
                return this.manufacturerSyncIdField;
            }
            set {
                this.manufacturerSyncIdField = value;
                this.RaisePropertyChanged("ManufacturerSyncId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int ManufacturerId {
            get {
                return this.manufacturerIdField;
            }
            set {
                this.manufacturerIdField = value;
                this.RaisePropertyChanged("ManufacturerId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public scSoapApiOperationType Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
                this.RaisePropertyChanged("Operation");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiManufacturerOperationResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string manufacturerSyncIdField;
        
        private int manufacturerIdField;
        
        private scSoapApiOperationType operationField;
        
        private scSoapApiOperationStatusCode operationStatusCodeField;
        
        private string operationStatusMessageField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ManufacturerSyncId {
            get {
                return this.manufacturerSyncIdField;
            }
            set {
                this.manufacturerSyncIdField = value;
                this.RaisePropertyChanged("ManufacturerSyncId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int ManufacturerId {
            get {
                return this.manufacturerIdField;
            }
            set {
                this.manufacturerIdField = value;
                this.RaisePropertyChanged("ManufacturerId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public scSoapApiOperationType Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
                this.RaisePropertyChanged("Operation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public scSoapApiOperationStatusCode OperationStatusCode {
            get {
                return this.operationStatusCodeField;
            }
            set {
                this.operationStatusCodeField = value;
                this.RaisePropertyChanged("OperationStatusCode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string OperationStatusMessage {
            get {
                return this.operationStatusMessageField;
            }
            set {
                this.operationStatusMessageField = value;
                this.RaisePropertyChanged("OperationStatusMessage");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiProductClassSyncInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string productClassSyncIdField;
        
        private string hashCodeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ProductClassSyncId {
            get {
                return this.productClassSyncIdField;
            }
            set {
                this.productClassSyncIdField = value;
                this.RaisePropertyChanged("ProductClassSyncId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string HashCode {
            get {
                return this.hashCodeField;
            }
            set {
                this.hashCodeField = value;
                this.RaisePropertyChanged("HashCode");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiProductClassSyncInfoResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string productClassSyncIdField;
        
        private int productClassIdField;
        
        private scSoapApiOperationType operationField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ProductClassSyncId {
            get {
                return this.productClassSyncIdField;
            }
            set {
                this.productClassSyncIdField = value;
                this.RaisePropertyChanged("ProductClassSyncId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int ProductClassId {
            get {
                return this.productClassIdField;
            }
            set {
                this.productClassIdField = value;
                this.RaisePropertyChanged("ProductClassId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public scSoapApiOperationType Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
                this.RaisePropertyChanged("Operation");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiProductClassOperationResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string productClassSyncIdField;
        
        private int productClassIdField;
        
        private scSoapApiOperationType operationField;
        
        private scSoapApiOperationStatusCode operationStatusCodeField;
        
        private string operationStatusMessageField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ProductClassSyncId {
            get {
                return this.productClassSyncIdField;
            }
            set {
                this.productClassSyncIdField = value;
                this.RaisePropertyChanged("ProductClassSyncId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int ProductClassId {
            get {
                return this.productClassIdField;
            }
            set {
                this.productClassIdField = value;
                this.RaisePropertyChanged("ProductClassId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public scSoapApiOperationType Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
                this.RaisePropertyChanged("Operation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public scSoapApiOperationStatusCode OperationStatusCode {
            get {
                return this.operationStatusCodeField;
            }
            set {
                this.operationStatusCodeField = value;
                this.RaisePropertyChanged("OperationStatusCode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string OperationStatusMessage {
            get {
                return this.operationStatusMessageField;
            }
            set {
                this.operationStatusMessageField = value;
                this.RaisePropertyChanged("OperationStatusMessage");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiProductClassAttributeSyncInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string productClassAttributeSyncIdField;
        
        private string hashCodeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ProductClassAttributeSyncId {
            get {
                return this.productClassAttributeSyncIdField;
            }
            set {
                this.productClassAttributeSyncIdField = value;
                this.RaisePropertyChanged("ProductClassAttributeSyncId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string HashCode {
            get {
                return this.hashCodeField;
            }
            set {
                this.hashCodeField = value;
                this.RaisePropertyChanged("HashCode");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiProductClassAttributeSyncInfoResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string productClassAttributeSyncIdField;
        
        private int productClassAttributeIdField;
        
        private scSoapApiOperationType operationField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ProductClassAttributeSyncId {
            get {
                return this.productClassAttributeSyncIdField;
            }
            set {
                this.productClassAttributeSyncIdField = value;
                this.RaisePropertyChanged("ProductClassAttributeSyncId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int ProductClassAttributeId {
            get {
                return this.productClassAttributeIdField;
            }
            set {
                this.productClassAttributeIdField = value;
                this.RaisePropertyChanged("ProductClassAttributeId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public scSoapApiOperationType Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
                this.RaisePropertyChanged("Operation");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiProductClassAttributeOperationResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string productClassAttributeSyncIdField;
        
        private int productClassAttributeIdField;
        
        private scSoapApiOperationType operationField;
        
        private scSoapApiOperationStatusCode operationStatusCodeField;
        
        private string operationStatusMessageField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ProductClassAttributeSyncId {
            get {
                return this.productClassAttributeSyncIdField;
            }
            set {
                this.productClassAttributeSyncIdField = value;
                this.RaisePropertyChanged("ProductClassAttributeSyncId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int ProductClassAttributeId {
            get {
                return this.productClassAttributeIdField;
            }
            set {
                this.productClassAttributeIdField = value;
                this.RaisePropertyChanged("ProductClassAttributeId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public scSoapApiOperationType Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
                this.RaisePropertyChanged("Operation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public scSoapApiOperationStatusCode OperationStatusCode {
            get {
                return this.operationStatusCodeField;
            }
            set {
                this.operationStatusCodeField = value;
                this.RaisePropertyChanged("OperationStatusCode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string OperationStatusMessage {
            get {
                return this.operationStatusMessageField;
            }
            set {
                this.operationStatusMessageField = value;
                this.RaisePropertyChanged("OperationStatusMessage");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiProductClassAttributeValueSyncInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string productClassAttributeValueSyncIdField;
        
        private string hashCodeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ProductClassAttributeValueSyncId {
            get {
                return this.productClassAttributeValueSyncIdField;
            }
            set {
                this.productClassAttributeValueSyncIdField = value;
                this.RaisePropertyChanged("ProductClassAttributeValueSyncId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string HashCode {
            get {
                return this.hashCodeField;
            }
            set {
                this.hashCodeField = value;
                this.RaisePropertyChanged("HashCode");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiProductClassAttributeValueSyncInfoResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string productClassAttributeValueSyncIdField;
        
        private int productClassAttributeValueIdField;
        
        private scSoapApiOperationType operationField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ProductClassAttributeValueSyncId {
            get {
                return this.productClassAttributeValueSyncIdField;
            }
            set {
                this.productClassAttributeValueSyncIdField = value;
                this.RaisePropertyChanged("ProductClassAttributeValueSyncId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int ProductClassAttributeValueId {
            get {
                return this.productClassAttributeValueIdField;
            }
            set {
                this.productClassAttributeValueIdField = value;
                this.RaisePropertyChanged("ProductClassAttributeValueId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public scSoapApiOperationType Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
                this.RaisePropertyChanged("Operation");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiProductClassAttributeValueOperationResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string productClassAttributeValueSyncIdField;
        
        private int productClassAttributeValueIdField;
        
        private scSoapApiOperationType operationField;
        
        private scSoapApiOperationStatusCode operationStatusCodeField;
        
        private string operationStatusMessageField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ProductClassAttributeValueSyncId {
            get {
                return this.productClassAttributeValueSyncIdField;
            }
            set {
                this.productClassAttributeValueSyncIdField = value;
                this.RaisePropertyChanged("ProductClassAttributeValueSyncId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int ProductClassAttributeValueId {
            get {
                return this.productClassAttributeValueIdField;
            }
            set {
                this.productClassAttributeValueIdField = value;
                this.RaisePropertyChanged("ProductClassAttributeValueId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public scSoapApiOperationType Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
                this.RaisePropertyChanged("Operation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public scSoapApiOperationStatusCode OperationStatusCode {
            get {
                return this.operationStatusCodeField;
            }
            set {
                this.operationStatusCodeField = value;
                this.RaisePropertyChanged("OperationStatusCode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string OperationStatusMessage {
            get {
                return this.operationStatusMessageField;
            }
            set {
                this.operationStatusMessageField = value;
                this.RaisePropertyChanged("OperationStatusMessage");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiProductAttributeValueSyncInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string productAttributeValueSyncIdField;
        
        private string hashCodeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ProductAttributeValueSyncId {
            get {
                return this.productAttributeValueSyncIdField;
            }
            set {
                this.productAttributeValueSyncIdField = value;
                this.RaisePropertyChanged("ProductAttributeValueSyncId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string HashCode {
            get {
                return this.hashCodeField;
            }
            set {
                this.hashCodeField = value;
                this.RaisePropertyChanged("HashCode");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiProductAttributeValueSyncInfoResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string productAttributeValueSyncIdField;
        
        private int productAttributeValueIdField;
        
        private scSoapApiOperationType operationField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ProductAttributeValueSyncId {
            get {
                return this.productAttributeValueSyncIdField;
            }
            set {
                this.productAttributeValueSyncIdField = value;
                this.RaisePropertyChanged("ProductAttributeValueSyncId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int ProductAttributeValueId {
            get {
                return this.productAttributeValueIdField;
            }
            set {
                this.productAttributeValueIdField = value;
                this.RaisePropertyChanged("ProductAttributeValueId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public scSoapApiOperationType Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
                this.RaisePropertyChanged("Operation");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiProductAttributeValueOperationResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string productAttributeValueSyncIdField;
        
        private int productAttributeValueIdField;
        
        private scSoapApiOperationType operationField;
        
        private scSoapApiOperationStatusCode operationStatusCodeField;
        
        private string operationStatusMessageField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ProductAttributeValueSyncId {
            get {
                return this.productAttributeValueSyncIdField;
            }
            set {
                this.productAttributeValueSyncIdField = value;
                this.RaisePropertyChanged("ProductAttributeValueSyncId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int ProductAttributeValueId {
            get {
                return this.productAttributeValueIdField;
            }
            set {
                this.productAttributeValueIdField = value;
                this.RaisePropertyChanged("ProductAttributeValueId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public scSoapApiOperationType Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
                this.RaisePropertyChanged("Operation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public scSoapApiOperationStatusCode OperationStatusCode {
            get {
                return this.operationStatusCodeField;
            }
            set {
                this.operationStatusCodeField = value;
                this.RaisePropertyChanged("OperationStatusCode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string OperationStatusMessage {
            get {
                return this.operationStatusMessageField;
            }
            set {
                this.operationStatusMessageField = value;
                this.RaisePropertyChanged("OperationStatusMessage");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiProductSyncInfoResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string productSyncIdField;
        
        private int productIdField;
        
        private scSoapApiOperationType operationField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ProductSyncId {
            get {
                return this.productSyncIdField;
            }
            set {
                this.productSyncIdField = value;
                this.RaisePropertyChanged("ProductSyncId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int ProductId {
            get {
                return this.productIdField;
            }
            set {
                this.productIdField = value;
                this.RaisePropertyChanged("ProductId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public scSoapApiOperationType Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
                this.RaisePropertyChanged("Operation");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiProductOperationResult : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string productSyncIdField;
        
        private int productIdField;
        
        private scSoapApiOperationType operationField;
        
        private scSoapApiOperationStatusCode operationStatusCodeField;
        
        private string operationStatusMessageField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ProductSyncId {
            get {
                return this.productSyncIdField;
            }
            set {
                this.productSyncIdField = value;
                this.RaisePropertyChanged("ProductSyncId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int ProductId {
            get {
                return this.productIdField;
            }
            set {
                this.productIdField = value;
                this.RaisePropertyChanged("ProductId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public scSoapApiOperationType Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
                this.RaisePropertyChanged("Operation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public scSoapApiOperationStatusCode OperationStatusCode {
            get {
                return this.operationStatusCodeField;
            }
            set {
                this.operationStatusCodeField = value;
                this.RaisePropertyChanged("OperationStatusCode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string OperationStatusMessage {
            get {
                return this.operationStatusMessageField;
            }
            set {
                this.operationStatusMessageField = value;
                this.RaisePropertyChanged("OperationStatusMessage");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiProductKey : object, System.ComponentModel.INotifyPropertyChanged {
        
        private object itemField;
        
        [System.Xml.Serialization.XmlElementAttribute("ProductId", typeof(int), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProductSyncId", typeof(string), Order=0)]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
                this.RaisePropertyChanged("Item");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiProductClassAttributeKey : object, System.ComponentModel.INotifyPropertyChanged {
        
        private object itemField;
        
        [System.Xml.Serialization.XmlElementAttribute("ProductClassAttributeId", typeof(int), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProductClassAttributeSyncId", typeof(string), Order=0)]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
                this.RaisePropertyChanged("Item");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiProductClassAttributeValueKey : object, System.ComponentModel.INotifyPropertyChanged {
        
        private object itemField;
        
        [System.Xml.Serialization.XmlElementAttribute("ProductClassAttributeValueId", typeof(int), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProductClassAttributeValueSyncId", typeof(string), Order=0)]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
                this.RaisePropertyChanged("Item");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
    public partial class scSoapApiProductAttributeValueChoice : object, System.ComponentModel.INotifyPropertyChanged {
        
        private object[] itemsField;
        
        private ItemsChoiceType[] itemsElementNameField;
        
        [System.Xml.Serialization.XmlElementAttribute("ProductAttributeValueML", typeof(scSoapApiMultilanguageText), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProductAttributeValueText", typeof(string), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProductClassAttributeMultiValueKey", typeof(scSoapApiProductClassAttributeValueKey), Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("ProductClassAttributeValueKey", typeof(scSoapApiProductClassAttributeValueKey), Order=0)]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
                this.RaisePropertyChanged("Items");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName", Order=1)]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
                this.RaisePropertyChanged("ItemsElementName");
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
