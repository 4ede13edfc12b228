/*
 * Holds one device client's settings for editing in a property grid and for storage as
 * configuration keys. Client keeps the values in plain fields. It asks
 * DynamicPropertyAttributesProvider, per property, to localize labels and to hide or lock fields
 * based on the current device server. ClientConf maps the same settings onto a
 * ConfigurationSection, reading and writing them through the base indexer by key.
 * CollectionTypeConverter gives a fixed, localized text for showing a collection value in the
 * grid.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data.OleDb;
using System.Windows.Forms;

using Telbebex.Common.CommonModule;
using Telbebex.CommonControls.SearchControl;
using Telbebex.DBManager;
using System.ComponentModel.Design;
using JalreTia.PropertyGridExt;
using System.Drawing.Design;

namespace JalreTia
{
    /// <summary>
    /// Converts any value to the same localized placeholder text, regardless of the value's
    /// contents, and offers only string as a target type.
    /// </summary>
    class CollectionTypeConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            return destType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            return "< " + GlobalData.TranslateManager.Localize("Collection") + "... >";
        }
    }

    /// <summary>
    /// Editable record for one device client; the PropertyAttributesProvider and PropertyOrder
    /// attributes on its properties are read by the grid extension named on the class.
    /// </summary>
    [TypeConverter(typeof(PropertiesDeluxeTypeConverter))]
    public sealed class Client
    {

        #region private variables

        /// <summary>
        /// Server looked up on the first attribute request and then reused for every later call on
        /// this instance.
        /// </summary>
        private DeviceServer _currentDeviceServer;
        private string _ecrSerialNumber = "";
        private string _liter = "";
        private string _partner = "";
        private string _object = "";
        private string _serverId = "";
        private string _recordId = "";
        private string _exchangeFolderInbox = "";
        private string _exchangeFolderOutbox = "";

        #endregion

        #region constructors

        public Client(string ecrSerialNumber, string liter, string serverId, string recordId, string exchangeFolderInbox, string exchangeFolderOutBox)
        {
            _ecrSerialNumber = ecrSerialNumber;
            _liter = liter;
            
            _serverId = serverId;
            _exchangeFolderInbox = exchangeFolderInbox;
            _exchangeFolderOutbox = exchangeFolderOutBox;

            
            // An empty record ID gets a new unique one: "x" followed by a freshly generated GUID.
            // A null ID is not equal to "", so it is stored as null.
            if (recordId == "")
            {
                _recordId = "x" + System.Guid.NewGuid();
            }
            else
            {
                _recordId = recordId;
            }
        }

        /// <summary>
        /// Passes empty strings for every argument, so a new client gets a generated record ID, and
        /// Partner and Object stay empty.
        /// </summary>
        public Client() : this("", "", "", "", "", "")
        {
        }
        #endregion

        #region PropertyAttributesProvider

        /// <summary>
        /// Called for each property that carries the provider attribute, once per property being
        /// shown. It localizes the category and display name, then may lock or hide the property
        /// using flags on the current server.
        /// </summary>
        public void DynamicPropertyAttributesProvider(PropertyAttributes attributes)
        {

            
            if (_currentDeviceServer == null)
                _currentDeviceServer = GlobalData.ServerManager.GetCurrentServer();


            // Localization happens before the null-server return, so labels are translated even
            // when no server is available.
            attributes.Category = GlobalData.TranslateManager.Localize(attributes.Category);
            attributes.DisplayName = GlobalData.TranslateManager.Localize(attributes.DisplayName); 

            if (_currentDeviceServer == null)
                return;

            // For a Driver-interface server, the exchange folders and serial number are shown but
            // cannot be edited.
            if (_currentDeviceServer.Interface == Interfaces.Driver && (attributes.Name == "ExchangeFolderOutbox" || attributes.Name == "ExchangeFolderInbox" || attributes.Name == "ECRSerialNumber"))
            {
                attributes.IsReadOnly = true;
            }

            // Reflection reads a bool property named "_" plus this property's name from the
            // server; for ExchangeFolderInbox that is "_ExchangeFolderInbox". The server type must
            // expose such a property for every property using this provider, or GetProperty
            // returns null and the call throws. A false value hides the property, and a property
            // already hidden stays hidden.
            attributes.IsBrowsable = attributes.IsBrowsable && (bool)_currentDeviceServer.GetType().GetProperty("_" + attributes.Name).GetValue(_currentDeviceServer, null);

        }

        #endregion

        #region public properties

        
        [ConfigurationProperty("ecrSerialNumber")]
        [DisplayName("DeviceSerialNumber")]
        [PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [Category("DeviceInfo")]
        [PropertyOrder(10)]
        public string ECRSerialNumber
        {
            get { return _ecrSerialNumber; }
            set
            {
                _ecrSerialNumber = value;
            }
        }

        [ConfigurationProperty("liter")]
        [Category("DeviceInfo")]
        [DisplayName("ProductorSign")]
        [PropertyOrder(20)]
        [PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        public string Liter
        {
            get { return _liter; }
            set
            {
                _liter = value;
            }
        }

        [Category("DeviceInfo")]
        [DisplayName("Partner")]
        [ConfigurationProperty("partner")]
        [TypeConverter(typeof(PartnerTypeConverter))]
        [PropertyOrder(21)]
        [PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        public string Partner
        {
            get { return _partner; }
            set
            {
                _partner = value;
            }
        }

        [Category("DeviceInfo")]
        [ConfigurationProperty("object")]
        [DisplayName("Object")]
        [TypeConverter(typeof(ObjectTypeConverter))]
        [PropertyOrder(22)]
        [PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        public string Object
        {
            get { return _object; }
            set
            {
                _object = value;
            }
        }

        [ConfigurationProperty("serverId")]
        [DisplayName("Сервер")]
        [PropertyOrder(30)]
        [Browsable(false)]
        public string ServerId
        {
            get
            {
                // When no server ID was set, the current section is taken and stored, so later
                // reads keep that value even if the section changes.
                if (String.IsNullOrEmpty(_serverId))
                {
                    _serverId = GlobalData.CurrentSection;
                }
                return _serverId;
            }
            set
            {
                _serverId = value;
            }
        }

        [DisplayName("Номер записи")]
        [PropertyOrder(40)]
        [Browsable(false)]
        [ConfigurationProperty("recordId")]
        public string RecordId
        {
            get { return _recordId; }
            set
            {
                _recordId = value;
            }
        }

        [ConfigurationProperty("exchangeFolderInbox")]
        [DisplayName("ExchangeFolderInbox")]
        [Category("DeviceInfo")]
        [PropertyOrder(50)]
        [Editor(typeof(DirectoryNameEditor), typeof(UITypeEditor))]
        [PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        public string ExchangeFolderInbox
        {
            get { return _exchangeFolderInbox; }
            set
            {
                _exchangeFolderInbox = value;
            }
        }

        [ConfigurationProperty("exchangeFolderOutbox")]
        [DisplayName("ExchangeFolderOutbox")]
        [Category("DeviceInfo")]
        [PropertyOrder(60)]
        [Editor(typeof(DirectoryNameEditor), typeof(UITypeEditor))]
        [PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        public string ExchangeFolderOutbox
        {
            get { return _exchangeFolderOutbox; }
            set
            {
                _exchangeFolderOutbox = value;
            }
        }
        #endregion

        #region overrides
        /// <summary>
        /// The serial number is the text shown for a client wherever it is rendered as a string.
        /// </summary>
        public override string ToString()
        {
            return _ecrSerialNumber;
        }
        #endregion
    }


    #region Information about Clients

    /// <summary>
    /// Configuration-section form of a client; each property reads and writes the section's
    /// attribute of the key named in its attribute.
    /// </summary>
    public class ClientConf : ConfigurationSection
    {
        public ClientConf()
        {
        }

        [ConfigurationProperty("ecrSerialNumber")]
        public string ECRSerialNumber
        {
            get { return ((string)(base["ecrSerialNumber"])); }
            set { base["ecrSerialNumber"] = value; }
        }

        [ConfigurationProperty("liter")]
        public string Liter
        {
            get { return ((string)(base["liter"])); }
            set { base["liter"] = value; }
        }


        [ConfigurationProperty("partner")]
        public string Partner
        {
            get { return ((string)(base["partner"])); }
            set { base["partner"] = value; }
        }

        [ConfigurationProperty("object")]
        public string Object
        {
            get { return ((string)(base["object"])); }
            set { base["object"] = value; }
        }

        [ConfigurationProperty("serverId")]
        public string ServerId
        {
            get { return ((string)(base["serverId"])); }
            set { base["serverId"] = value; }
        }

        [ConfigurationProperty("recordId")]
        public string RecordId
        {
            get { return ((string)(base["recordId"])); }
            set { base["recordId"] = value; }
        }

        [ConfigurationProperty("exchangeFolderInbox")]
        public string ExchangeFolderInbox
        {
            get { return ((string)(base["exchangeFolderInbox"])); }
            set { base["exchangeFolderInbox"] = value; }
        }

        [ConfigurationProperty("exchangeFolderOutBox")]
        public string ExchangeFolderOutBox
        {
            get { return ((string)(base["exchangeFolderOutBox"])); }
            set { base["exchangeFolderOutBox"] = value; }
        }

        public override string ToString()
        {
            // Reads the serial number straight from the section, like the ECRSerialNumber getter,
            // so the displayed text matches the stored key.
            return ((string)(base["ecrSerialNumber"]));
        }
    }
    #endregion
}
