namespace ObviZa.SynchronizationService.ObviZaService {

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3053")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.obviza.com/api/soap/v1/")]
	public partial class scSoapApiProductOperation : object, System.ComponentModel.INotifyPropertyChanged {
		
		private scSoapApiOperationType operationField;
		
		private scSoapApiProduct productField;

		private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
		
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
		public scSoapApiProduct Product {
			get {
				return this.productField;
			}
			set {
				this.productField = value;
				this.RaisePropertyChanged("Product");
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				this.propertyChanged = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(this.propertyChanged, value)));
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				this.propertyChanged = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(this.propertyChanged, value)));
			}
		}
		
		protected void RaisePropertyChanged(string propertyName) {
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChanged;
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
	public partial class scSoapApiProduct : object, System.ComponentModel.INotifyPropertyChanged {
		
		private int productIdField;

		private bool productIdFieldSpecified;
		
		private scSoapApiCategoryKey categoryKeyField;
		
		private scSoapApiManufacturerKey manufacturerKeyField;
		
		private scSoapApiProductClassKey productClassKeyField;
		
		private string productCodeField;
		
		private System.DateTime productCreatedTimestampField;

		private bool productCreatedTimestampFieldSpecified;
		
		private scSoapApiMultilanguageText[] productNameField;
		
		private scSoapApiMultilanguageText[] productDescriptionField;
		
		private scSoapApiMultilanguageText[] productDetailedDescriptionField;
		
		private decimal productPriceField;

		private bool productPriceFieldSpecified;
		
		private decimal productWeightField;

		private bool productWeightFieldSpecified;
		
		private int productQuantityField;

		private bool productQuantityFieldSpecified;
		
		private bool productIsActiveField;

		private bool productIsActiveFieldSpecified;
		
		private scSoapApiMultilanguageText[] productPageTitleField;
		
		private scSoapApiMultilanguageText[] productMetaKeywordsField;
		
		private scSoapApiMultilanguageText[] productMetaDescriptionField;
		
		private scSoapApiProductSyncInfo productSyncInfoField;

		private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
		
		[System.Xml.Serialization.XmlElementAttribute(Order=0)]
		public int ProductId {
			get {
				return this.productIdField;
			}
			set {
				this.productIdField = value;
				this.RaisePropertyChanged("ProductId");
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ProductIdSpecified {
			get {
				return this.productIdFieldSpecified;
			}
			set {
				this.productIdFieldSpecified = value;
				this.RaisePropertyChanged("ProductIdSpecified");
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order=1)]
		public scSoapApiCategoryKey CategoryKey {
			get {
				return this.categoryKeyField;
			}
			set {
				this.categoryKeyField = value;
				this.RaisePropertyChanged("CategoryKey");
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order=2)]
		public scSoapApiManufacturerKey ManufacturerKey {
			get {
				return this.manufacturerKeyField;
			}
			set {
				this.manufacturerKeyField = value;
				this.RaisePropertyChanged("ManufacturerKey");
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order=3)]
		public scSoapApiProductClassKey ProductClassKey {
			get {
				return this.productClassKeyField;
			}
			set {
				this.productClassKeyField = value;
				this.RaisePropertyChanged("ProductClassKey");
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order=4)]
		public string ProductCode {
			get {
				return this.productCodeField;
			}
			set {
				this.productCodeField = value;
				this.RaisePropertyChanged("ProductCode");
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order=5)]
		public System.DateTime ProductCreatedTimestamp {
			get {
				return this.productCreatedTimestampField;
			}
			set {
				this.productCreatedTimestampField = value;
				this.RaisePropertyChanged("ProductCreatedTimestamp");
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ProductCreatedTimestampSpecified {
			get {
				return this.productCreatedTimestampFieldSpecified;
			}
			set {
				this.productCreatedTimestampFieldSpecified = value;
				this.RaisePropertyChanged("ProductCreatedTimestampSpecified");
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("ProductName", Order=6)]
		public scSoapApiMultilanguageText[] ProductName {
			get {
				return this.productNameField;
			}
			set {
				this.productNameField = value;
				this.RaisePropertyChanged("ProductName");
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("ProductDescription", Order=7)]
		public scSoapApiMultilanguageText[] ProductDescription {
			get {
				return this.productDescriptionField;
			}
			set {
				this.productDescriptionField = value;
				this.RaisePropertyChanged("ProductDescription");
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("ProductDetailedDescription", Order=8)]
		public scSoapApiMultilanguageText[] ProductDetailedDescription {
			get {
				return this.productDetailedDescriptionField;
			}
			set {
				this.productDetailedDescriptionField = value;
				this.RaisePropertyChanged("ProductDetailedDescription");
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order=9)]
		public decimal ProductPrice {
			get {
				return this.productPriceField;
			}
			set {
				this.productPriceField = value;
				this.RaisePropertyChanged("ProductPrice");
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ProductPriceSpecified {
			get {
				return this.productPriceFieldSpecified;
			}
			set {
				this.productPriceFieldSpecified = value;
				this.RaisePropertyChanged("ProductPriceSpecified");
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order=10)]
		public decimal ProductWeight {
			get {
				return this.productWeightField;
			}
			set {
				this.productWeightField = value;
				this.RaisePropertyChanged("ProductWeight");
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ProductWeightSpecified {
			get {
				return this.productWeightFieldSpecified;
			}
			set {
				this.productWeightFieldSpecified = value;
				this.RaisePropertyChanged("ProductWeightSpecified");
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order=11)]
		public int ProductQuantity {
			get {
				return this.productQuantityField;
			}
			set {
				this.productQuantityField = value;
				this.RaisePropertyChanged("ProductQuantity");
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ProductQuantitySpecified {
			get {
				return this.productQuantityFieldSpecified;
			}
			set {
				this.productQuantityFieldSpecified = value;
				this.RaisePropertyChanged("ProductQuantitySpecified");
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order=12)]
		public bool ProductIsActive {
			get {
				return this.productIsActiveField;
			}
			set {
				this.productIsActiveField = value;
				this.RaisePropertyChanged("ProductIsActive");
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ProductIsActiveSpecified {
			get {
				return this.productIsActiveFieldSpecified;
			}
			set {
				this.productIsActiveFieldSpecified = value;
				this.RaisePropertyChanged("ProductIsActiveSpecified");
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("ProductPageTitle", Order=13)]
		public scSoapApiMultilanguageText[] ProductPageTitle {
			get {
				return this.productPageTitleField;
			}
			set {
				this.productPageTitleField = value;
				this.RaisePropertyChanged("ProductPageTitle");
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("ProductMetaKeywords", Order=14)]
		public scSoapApiMultilanguageText[] ProductMetaKeywords {
			get {
				return this.productMetaKeywordsField;
			}
			set {
				this.productMetaKeywordsField = value;
				this.RaisePropertyChanged("ProductMetaKeywords");
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("ProductMetaDescription", Order=15)]
		public scSoapApiMultilanguageText[] ProductMetaDescription {
			get {
				return this.productMetaDescriptionField;
			}
			set {
				this.productMetaDescriptionField = value;
				this.RaisePropertyChanged("ProductMetaDescription");
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order=16)]
		public scSoapApiProductSyncInfo ProductSyncInfo {
			get {
				return this.productSyncInfoField;
			}
			set {
				this.productSyncInfoField = value;
				this.RaisePropertyChanged("ProductSyncInfo");
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				this.propertyChanged = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(this.propertyChanged, value)));
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				this.propertyChanged = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(this.propertyChanged, value)));
			}
		}
		
		protected void RaisePropertyChanged(string propertyName) {
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChanged;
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
	public partial class scSoapApiCategoryKey : object, System.ComponentModel.INotifyPropertyChanged {
		
		private object itemField;

		private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
		
		[System.Xml.Serialization.XmlElementAttribute("CategorySyncId", typeof(string), Order=0)]
		[System.Xml.Serialization.XmlElementAttribute("CategoryId", typeof(int), Order=0)]
		public object Item {
			get {
				return this.itemField;
			}
			set {
				this.itemField = value;
				this.RaisePropertyChanged("Item");
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				this.propertyChanged = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(this.propertyChanged, value)));
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				this.propertyChanged = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(this.propertyChanged, value)));
			}
		}
		
		protected void RaisePropertyChanged(string propertyName) {
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChanged;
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
	public partial class scSoapApiManufacturerKey : object, System.ComponentModel.INotifyPropertyChanged {
		
		private object itemField;

		private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
		
		[System.Xml.Serialization.XmlElementAttribute("ManufacturerId", typeof(int), Order=0)]
		[System.Xml.Serialization.XmlElementAttribute("ManufacturerSyncId", typeof(string), Order=0)]
		public object Item {
			get {
				return this.itemField;
			}
			set {
				this.itemField = value;
				this.RaisePropertyChanged("Item");
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				this.propertyChanged = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(this.propertyChanged, value)));
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				this.propertyChanged = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(this.propertyChanged, value)));
			}
		}
		
		protected void RaisePropertyChanged(string propertyName) {
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChanged;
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
	public partial class scSoapApiProductClassKey : object, System.ComponentModel.INotifyPropertyChanged {
		
		private object itemField;

		private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
		
		[System.Xml.Serialization.XmlElementAttribute("ProductClassId", typeof(int), Order=0)]
		[System.Xml.Serialization.XmlElementAttribute("ProductClassSyncId", typeof(string), Order=0)]
		public object Item {
			get {
				return this.itemField;
			}
			set {
				this.itemField = value;
				this.RaisePropertyChanged("Item");
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				this.propertyChanged = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(this.propertyChanged, value)));
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				this.propertyChanged = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(this.propertyChanged, value)));
			}
		}
		
		protected void RaisePropertyChanged(string propertyName) {
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChanged;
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
	public partial class scSoapApiMultilanguageText : object, System.ComponentModel.INotifyPropertyChanged {
		
		private string langField;
		
		private string valueField;

		private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
		
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="language")]
		public string lang {
			get {
				return this.langField;
			}
			set {
				this.langField = value;
				this.RaisePropertyChanged("lang");
			}
		}
		
		[System.Xml.Serialization.XmlTextAttribute()]
		public string Value {
			get {
				return this.valueField;
			}
			set {
				this.valueField = value;
				this.RaisePropertyChanged("Value");
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				this.propertyChanged = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(this.propertyChanged, value)));
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				this.propertyChanged = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(this.propertyChanged, value)));
			}
		}
		
		protected void RaisePropertyChanged(string propertyName) {
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChanged;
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
	public partial class scSoapApiProductSyncInfo : object, System.ComponentModel.INotifyPropertyChanged {
		
		private string productSyncIdField;
		
		private string hashCodeField;

		private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
		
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
		public string HashCode {
			get {
				return this.hashCodeField;
			}
			set {
				this.hashCodeField = value;
				this.RaisePropertyChanged("HashCode");
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				this.propertyChanged = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(this.propertyChanged, value)));
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				this.propertyChanged = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(this.propertyChanged, value)));
			}
		}
		
		protected void RaisePropertyChanged(string propertyName) {
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChanged;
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
	public partial class scSoapApiProductAttributeValueOperation : object, System.ComponentModel.INotifyPropertyChanged {
		
		private scSoapApiOperationType operationField;
		
		private scSoapApiProductAttributeValue productAttributeValueField;

		private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
		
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
		public scSoapApiProductAttributeValue ProductAttributeValue {
			get {
				return this.productAttributeValueField;
			}
			set {
				this.productAttributeValueField = value;
				this.RaisePropertyChanged("ProductAttributeValue");
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				this.propertyChanged = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(this.propertyChanged, value)));
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				this.propertyChanged = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(this.propertyChanged, value)));
			}
		}
		
		protected void RaisePropertyChanged(string propertyName) {
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChanged;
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
	public partial class scSoapApiProductAttributeValue : object, System.ComponentModel.INotifyPropertyChanged {
		
		private int productAttributeValueIdField;

		private bool productAttributeValueIdFieldSpecified;
		
		private scSoapApiProductKey productKeyField;
		
		private scSoapApiProductClassAttributeKey productClassAttributeKeyField;
		
		private scSoapApiProductAttributeValueChoice productAttributeValueField;
		
		private scSoapApiProductAttributeValueSyncInfo productAttributeValueSyncInfoField;

		private System.ComponentModel.PropertyChangedEventHandler propertyChanged;
		
		[System.Xml.Serialization.XmlElementAttribute(Order=0)]
		public int ProductAttributeValueId {
			get {
				return this.productAttributeValueIdField;
			}
			set {
				this.productAttributeValueIdField = value;
				this.RaisePropertyChanged("ProductAttributeValueId");
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ProductAttributeValueIdSpecified {
			get {
				return this.productAttributeValueIdFieldSpecified;
			}
			set {
				this.productAttributeValueIdFieldSpecified = value;
				this.RaisePropertyChanged("ProductAttributeValueIdSpecified");
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order=1)]
		public scSoapApiProductKey ProductKey {
			get {
				return this.productKeyField;
			}
			set {
				this.productKeyField = value;
				this.RaisePropertyChanged("ProductKey");
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order=2)]
		public scSoapApiProductClassAttributeKey ProductClassAttributeKey {
			get {
				return this.productClassAttributeKeyField;
			}
			set {
				this.productClassAttributeKeyField = value;
				this.RaisePropertyChanged("ProductClassAttributeKey");
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order=3)]
		public scSoapApiProductAttributeValueChoice ProductAttributeValue {
			get {
				return this.productAttributeValueField;
			}
			set {
				this.productAttributeValueField = value;
				this.RaisePropertyChanged("ProductAttributeValue");
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order=4)]
		public scSoapApiProductAttributeValueSyncInfo ProductAttributeValueSyncInfo {
			get {
				return this.productAttributeValueSyncInfoField;
			}
			set {
				this.productAttributeValueSyncInfoField = value;
				this.RaisePropertyChanged("ProductAttributeValueSyncInfo");
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				this.propertyChanged = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(this.propertyChanged, value)));
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				this.propertyChanged = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(this.propertyChanged, value)));
			}
		}
		
		protected void RaisePropertyChanged(string propertyName) {
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChanged;
			if ((propertyChanged != null)) {
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
