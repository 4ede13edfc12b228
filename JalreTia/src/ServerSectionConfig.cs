/*
 * Holds the settings of one device server as a .NET configuration section and shows them in an
 * extended property grid. Each public property reads and writes a named attribute through the
 * ConfigurationSection indexer. Where a setting needs its own editor or converter, a private or
 * hidden member carries the ConfigurationProperty attribute that declares the key, and a visible
 * member with the display attributes reads and writes that same key. For nearly every visible
 * property the grid calls DynamicPropertyAttributesProvider, which sets visibility, read-only
 * state, category order and localized names from the current values and from boolean flags on the
 * device server that GlobalData.ServerManager reports. Setting ServerType replaces that server and
 * resets the interface, baud rate and request interval to its defaults, so set it before those
 * values. Clients is rebuilt on every read from the other sections that carry this ServerId.
 */
using System.Configuration;
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Telbebex.DeviceManager;
using System.IO.Ports;

namespace JalreTia
{
    #region section classes
    /// <summary>
    /// Configuration section of a device server
    /// </summary>
    [TypeConverter(typeof(PropertyGridExt.PropertiesDeluxeTypeConverter))]
    public class ServerSectionConfig : ConfigurationSection
    {
        /// <summary>
        /// Stores the name and id straight into the serverName and serverId attributes. The field
        /// initializers below, including the capture of the section manager, have already run when
        /// this body executes.
        /// </summary>
        public ServerSectionConfig(string newServerName, string newServerId)
        {
            ServerName = newServerName;
            ServerId = newServerId;
        }

        /// <summary>
        /// Constructor of the class ServerSectionConfig
        /// </summary>
        public ServerSectionConfig() : this("", "")
        {
        }
        /// <summary>
        /// Captured once, when the instance is built. If GlobalData.SectionManager is replaced
        /// later, Clients still enumerates the sections of the manager held here.
        /// </summary>
        SectionManager sectionManager = GlobalData.SectionManager;

        /// <summary>
        /// Cached device server used by the attribute provider. It is filled lazily on the first
        /// provider call and replaced each time ServerType is set. While it is null, most
        /// properties other than the identity ones stay hidden.
        /// </summary>
        DeviceServer _currentDeviceServer;

        /// <summary>
        /// Backing list for Clients. The getter clears and refills this same instance on every read
        /// instead of creating a new list.
        /// </summary>
        List<Client> _clients = new List<Client>();

        /// <summary>
        /// Dynamic visibility of the attributes
        /// </summary>

        public void DynamicPropertyAttributesProvider(PropertyGridExt.PropertyAttributes attributes)
        {
            // The grid calls this once per property whose PropertyAttributesProvider names this
            // method, and the attributes object is changed in place. The server is looked up only
            // while none is cached, so a null result is tried again on the next call, and a server
            // found once stays cached until ServerType replaces it.
            if (_currentDeviceServer == null)
                _currentDeviceServer = GlobalData.ServerManager.GetCurrentServer();
            
            // A running server makes every property read-only. A property already marked
            // read-only, such as ServerName, stays read-only when the server is stopped, because
            // the old flag is ORed in.
            attributes.IsReadOnly = Started || attributes.IsReadOnly;

            // Each branch sets visibility and rewrites Category to a numbered, localized name.
            // When categories are sorted by name, the prefix puts General first, the interface
            // category and in some cases the exchange rules second, ExtraSymbols and otherwise the
            // exchange rules third, Security fourth and the last category fifth.
            switch(attributes.Category)
            {
                case "General":
                    // The case labels match the raw category text from the Category attributes,
                    // because Category is rewritten only after the switch has chosen the branch.
                    attributes.Category = "1." + GlobalData.TranslateManager.Localize(attributes.Category);
                    // The three identity properties keep the visibility their own attributes give
                    // them. ServerId is declared Browsable(false), so it stays hidden.
                    if (attributes.Name != "ServerId" && attributes.Name != "ServerName" && attributes.Name != "ServerType")
                    {
                        // The client list is shown only for a server that accepts several devices
                        // and only while the attributes are not read-only. A running server
                        // therefore hides it.
                        if (attributes.Name == "Clients")
                        {
                            if (_currentDeviceServer != null)
                                attributes.IsBrowsable = (_currentDeviceServer.MultiDevice && !attributes.IsReadOnly);
                            else attributes.IsBrowsable = false;
                        }
                        else
                        {
                            // Every other general property, such as AutoStart, LastUpdateTime or
                            // DriverID, is hidden until a device server is known.
                            attributes.IsBrowsable = (_currentDeviceServer != null);
                        }
                    }
                    break;
                case "ExtraSymbols":
                    // The whole ExtraSymbols group follows UseExtraSymbols. That switch itself
                    // sits in the Serial category, so it can be seen only while the interface is
                    // Serial.
                    attributes.IsBrowsable = (_currentDeviceServer == null) ? false : UseExtraSymbols;
                    attributes.Category = "3." + GlobalData.TranslateManager.Localize(attributes.Category);
                    // The named cases replace the value set just above instead of combining with
                    // it. For example, Suffix is shown whenever UseSuffixes is true. Properties
                    // not named here, such as SymbolFilterType, UseEnter or ReplacementString,
                    // keep the group-level value.
                    switch (attributes.Name)
                        {
                            case "Suffix":
                               attributes.IsBrowsable = UseSuffixes;
                               break;

                            case "Prefix":
                               attributes.IsBrowsable = UsePrefixes;
                               break;
                            // The key and its count follow the same flag, so they appear and
                            // disappear as a pair. The predictor pair below works the same way.
                            case "TerminatorKey":
                               attributes.IsBrowsable = UseTerminatorKey;
                               break;

                            case "TerminatorKeyCount":
                               attributes.IsBrowsable = UseTerminatorKey;
                               break;
                                
                            case "PredictorKey":
                               attributes.IsBrowsable = UsePredictorKey;
                               break;

                            case "PredictorKeyCount":
                               attributes.IsBrowsable = UsePredictorKey;
                               break;
                        }
                    break;
                case "InfoExchangeRules":
                    // Exchange rules need a known server. The inner cases then narrow this for the
                    // scheduling, folder, field and option properties.
                    attributes.IsBrowsable = (_currentDeviceServer != null);
                    // No property in this class has a Driver or File category, so for those
                    // interfaces the exchange rules take position 2. For the other interfaces they
                    // share position 3 with ExtraSymbols.
                    if (Interface == Interfaces.Driver || Interface == Interfaces.File)
                    {
                        attributes.Category = "2." + GlobalData.TranslateManager.Localize(attributes.Category); 
                    }
                    else
                    {
                        attributes.Category = "3." + GlobalData.TranslateManager.Localize(attributes.Category); 
                    }
                    // Each scheduling property appears only for its start type: an exact date and
                    // time for ExactDateTime, a time of day for EveryDayAtExactTime, and an
                    // interval for Cycle. For example, with a send start type of Cycle, only
                    // SendDataInterval of the three send settings is shown. Like the ExtraSymbols
                    // cases, these assignments replace the server check above.
                    switch (attributes.Name)
                    {
                        case "TimeToSendData":
                            attributes.IsBrowsable = (StartTypeSendData == StartTypes.ExactDateTime);
                            break;

                        case "OnlyTimeToSendData":
                               attributes.IsBrowsable = StartTypeSendData == StartTypes.EveryDayAtExactTime;
                               break;
                        case "TimeToGetData":
                               attributes.IsBrowsable = StartTypeGetData == StartTypes.ExactDateTime;
                               break;

                        case "OnlyTimeToGetData":
                               attributes.IsBrowsable = StartTypeGetData == StartTypes.EveryDayAtExactTime;
                               break;
                        case "SendDataInterval":
                               attributes.IsBrowsable = StartTypeSendData == StartTypes.Cycle;
                               break;

                        case "GetDataInterval":
                               attributes.IsBrowsable = StartTypeGetData == StartTypes.Cycle;
                               break;

                        // The shared exchange folder is offered only when the file interface is
                        // selected.
                        case "GlobalExchangeFolder":
                               attributes.IsBrowsable = Interface == Interfaces.File;
                               break;
                        
                        // The field choice for KID is offered only when goods are measured in
                        // consumer units.
                        case "KIDField":
                               attributes.IsBrowsable = MeasureUnit == GoodsUnits.Consumer;
                               break;

                        // Unlike the scheduling cases, the options keep the server check from
                        // above and add a second condition. They are shown only for a known server
                        // whose document type is Sale.
                        case "Option1":
                               attributes.IsBrowsable = attributes.IsBrowsable && DocumentType == MIOperation.Sale;
                               break;
                        case "Option2":
                               attributes.IsBrowsable = attributes.IsBrowsable && DocumentType == MIOperation.Sale;
                               break;
                        case "Option3":
                               attributes.IsBrowsable = attributes.IsBrowsable && DocumentType == MIOperation.Sale;
                               break;
                    }
                    break;
                    
                case "Security":
                    // Login and password appear only after a server type has been chosen, and only
                    // for the HTTP and SFTP interfaces.
                    attributes.IsBrowsable = (_currentDeviceServer != null && ServerType!="") && (Interface == Interfaces.HTTP || Interface == Interfaces.SFTP);
                    attributes.Category = "4." + GlobalData.TranslateManager.Localize(attributes.Category);
                    break;
                case "Mago.Net":
                    // This category is numbered 5. It appears once a server is known and a server
                    // type has been chosen, whatever the interface.
                    attributes.Category = "5." + GlobalData.TranslateManager.Localize(attributes.Category); 
                    attributes.IsBrowsable = _currentDeviceServer != null && ServerType!="";
                    break;
                default:
                    // Interface categories are matched against the enum value's name. With
                    // Interface equal to Serial, PortNumber (category "Serial") is shown under
                    // "2." followed by the localized words for Interface and Serial, while the
                    // Network, HTTP and SFTP properties are hidden.
                    attributes.IsBrowsable = (attributes.Category == Interface.ToString() && ServerType!="");
                    // A hidden property keeps its raw category name. Only shown ones are renamed.
                    if (attributes.IsBrowsable)
                    {
                        attributes.Category = "2." + GlobalData.TranslateManager.Localize("Interface") + " " + GlobalData.TranslateManager.Localize(attributes.Category); 
                    }
                    break;
                
            }

            // Display names are localized for every property, whether or not it ends up visible.
            attributes.DisplayName = GlobalData.TranslateManager.Localize(attributes.DisplayName);

            // Without a server there are no per-server flags to consult, so the visibility worked
            // out above is final.
            if (_currentDeviceServer == null)
                return;

            // Final filter by reflection. The server object must expose a boolean property named
            // "_" plus the grid property's name, for example _PortNumber for PortNumber, and a
            // property shows only if both the rules above and that flag allow it. A missing
            // property makes GetProperty return null and the call throws. A value that is not a
            // bool makes the cast throw.
            attributes.IsBrowsable = (attributes.IsBrowsable && (bool)_currentDeviceServer.GetType().GetProperty("_" + attributes.Name).GetValue(_currentDeviceServer, null));
        }
            
        /// <summary>
        /// It must be set and hidden to be  serialized , but at the check of the properites readed by the  ConfigurationSection
        /// </summary>
        [Browsable(false)]
        public new System.Configuration.ElementInformation ElementInformation
        {
            get
            {
                // Redeclared with new and Browsable(false) so the grid does not list this
                // ConfigurationElement metadata among the settings. The getter only forwards to
                // the base member.
                return base.ElementInformation;
            }
        }

        /// <summary>
        /// the appropriate of configuration element to  change none of its peoperites which hasn't  changed.
        /// </summary>
        [Browsable(false)]
        public new System.Configuration.ConfigurationLockCollection LockAllAttributesExcept
        {
            get
            {
                // Hidden from the grid in the same way. The forwarded collection is still the one
                // the configuration system uses for locking.
                return base.LockAllAttributesExcept;
            }
        }

        /// <summary>
        /// Description of the general configuration section
        /// </summary>
        [Browsable(false)]
        public new System.Configuration.SectionInformation SectionInformation
        {
            get
            {
                // Forwards the section's own information, which the configuration system needs
                // when the section is saved, while keeping it out of the grid.
                return base.SectionInformation;
            }
        }

        /// <summary>
        /// Gets a collection of element and attribute names that should be locked in any lower-level configuration file.
        /// </summary>
        [Browsable(false)]
        public new System.Configuration.ConfigurationLockCollection LockAttributes
        {
            get
            {
                // Same hiding pattern, for the attribute lock collection.
                return base.LockAttributes;
                
            }
        }

        /// <summary>
        /// Gets a collection of element names that should be locked in any lower-level configuration file.
        /// </summary>
        [Browsable(false)]
        public new System.Configuration.ConfigurationLockCollection LockElements
        {
            get
            {
                // Same hiding pattern, for the element lock collection.
                return base.LockElements;
            }
        }

        /// <summary>
        /// Gets or sets a Boolean value indicating whether to prevent overrides of this configuration section at any lower level.
        /// </summary>
        [Browsable(false)]
        public new bool LockItem
        {
            get
            {
                // Unlike the collections, this one has a setter. It writes straight through to the
                // base lock flag, so locking still works on the configuration object even though
                // the grid does not show it.
                return base.LockItem;
            }
            set
            {
                base.LockItem = value;
                
            }
        }

        [Browsable(false)]
        public new System.Configuration.ConfigurationLockCollection LockAllElementsExcept
        {
            get
            {
                // Hidden for the same reason as the other lock collections above.
                return base.LockAllElementsExcept;
            }
        }


        [DisplayName("LastUpdateTime")]
        [PropertyGridExt.PropertyOrder(110)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("lastUpdateTime", IsRequired = false)]
        [Category("General")]
        /// <summary>
        /// Last date and time of the section update 
        /// </summary>
        public DateTime LastUpdateTime
        {
            // Listed under General, so through the provider it appears only once a server is
            // known, and it is read-only while the server runs.
            get { return (DateTime)base["lastUpdateTime"]; }
            set { base["lastUpdateTime"] = value; }
        }

        [DisplayName("ServerId")]
        [PropertyGridExt.PropertyOrder(5)]
        [ConfigurationProperty("serverId", IsRequired = false, DefaultValue = "")]
        [Category("General")]
        [Browsable(false)]
        [ReadOnly(true)]
        /// <summary>
        /// Id of the server 
        /// </summary>
        public string ServerId
        {
            // This id links the section to its client sections in Clients and to the running state
            // in Started. Changing it detaches both from this section.
            get { return (string)base["serverId"]; }
            set { base["serverId"] = value; }
        }

        [DisplayName("ServerName")]
        [PropertyGridExt.PropertyOrder(10)]
        [ConfigurationProperty("serverName", IsRequired = false, DefaultValue = "")]
        [Category("General")]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ReadOnly(true)]
        /// <summary>
        /// Name of the server 
        /// </summary>
        public string ServerName
        {
            // Marked ReadOnly, so the grid only displays the value given to the constructor or set
            // in code.
            get { return (string)base["serverName"]; }
            set { base["serverName"] = value; }
        }

        [DisplayName("ServerType")]
        [PropertyGridExt.PropertyOrder(20)]
        [TypeConverter(typeof(JalreTia.ServerTypeConverter))]
        [ConfigurationProperty("serverType", IsRequired = false)]
        [Category("General")]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        /// <summary>
        /// Type of the server program
        /// </summary>
        public string ServerType
        {
            // While this is the empty string, the provider hides the Security category, the
            // interface categories and the category numbered 5.
            get { return (string)base["serverType"]; }
            set 
            { 
                // The new type is stored first. The server objects are then swapped and the
                // dependent settings reset from the new server.
                base["serverType"] = value;

                // The cache is refreshed before removal, so the id removed belongs to the server
                // the manager reports now rather than to an older cached one. A null result makes
                // the next line throw.
                _currentDeviceServer = GlobalData.ServerManager.GetCurrentServer();

                // RemoveServer receives the device server's own ServerId, not the ServerId
                // attribute of this section.
                GlobalData.ServerManager.RemoveServer(_currentDeviceServer.ServerId);
                
                // Asked again after the removal. The defaults below come from whatever server the
                // manager returns at this point, and the attribute provider uses this object from
                // now on.
                _currentDeviceServer = GlobalData.ServerManager.GetCurrentServer();
                
                // The first supported interface becomes the selection, so the list must hold at
                // least one entry. Assigning it also changes which interface category the provider
                // shows.
                Interface = _currentDeviceServer.SupportedInterfaces[0];
                // BaudRate and RequestInterval are overwritten with this server's defaults, so
                // values set before ServerType are lost.
                BaudRate = _currentDeviceServer.DefaultBaudRate;
                RequestInterval = _currentDeviceServer.DefaultRequestInterval;
            }
        }
        /// <summary>
        /// Field behind the hidden InterfaceData member. The persisted interface is what Interface
        /// writes through base["interfaceData"], not this field.
        /// </summary>
        Interfaces interfaceData;
        [Browsable(false)]
        [ConfigurationProperty("interfaceData", IsRequired = false)]
        [PropertyGridExt.PropertyOrder(30)]
        /// <summary>
        /// property is used by the ConfigurationSection, but "Interface" is linked 
        /// </summary>
        public Interfaces InterfaceData
        {
            // The ConfigurationProperty attribute on this member is what declares the
            // interfaceData key. The body only touches the field.
            get { return interfaceData; }
            set { interfaceData = value; }
        }
        
        [DisplayName("Interface")]
        [PropertyGridExt.PropertyOrder(30)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(InterfaceTypeConverter))]
        [DefaultValue(Interfaces.Serial)]
        [Category("General")]
        public Interfaces Interface
        {
            // Reads and writes the key declared on InterfaceData. The System.ComponentModel
            // DefaultValue on this property affects only how the grid treats the value, not what
            // the configuration system stores.
            get { return (Interfaces)base["interfaceData"]; }
            set { base["interfaceData"] = value; }
        }

        [DisplayName("Enabled")]
        [ConfigurationProperty("enabled", IsRequired = false, DefaultValue = false)]
        [Category("General")]
        [Browsable(false)]
        /// <summary>
        /// Enabled/disabled data for the
        /// </summary>
        public bool Enabled 
        {
            // Hidden from the grid and not consulted by the attribute provider.
            get { return (bool)base["enabled"]; }
            set { base["enabled"] = value; }
        }

        
        [DisplayName("Started")]
        [PropertyGridExt.PropertyOrder(90)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [ConfigurationProperty("started", IsRequired = false)]
        [Category("General")]
        [ReadOnly(true), DefaultValue(false)]
        /// <summary>
        /// The flag is read from the section only when there is no server manager. Otherwise the flag kept in the memory is used. The second flag is read in the window "Devices"
        /// </summary>
        public bool Started
        {
            get {
                // While a server manager exists, the running state comes from it by ServerId and
                // the stored started attribute is ignored. There is no setter, so this property
                // never writes that attribute.
                if (GlobalData.ServerManager != null)
                {
                    return (GlobalData.ServerManager.IsServerStarted(ServerId));
                }
                else return (bool)base["started"];
                }
        }

        [DisplayName("AutoStart")]
        [PropertyGridExt.PropertyOrder(50)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [ConfigurationProperty("autoStart", IsRequired = false), DefaultValue(false)]
        [Category("General")]
        public bool AutoStart
        {
            get { return (bool)base["autoStart"]; }
            set { base["autoStart"] = value; }
        }

        [DisplayName("Devices")]
        [PropertyGridExt.PropertyOrder(80)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(CollectionTypeConverter))]
        [Editor(typeof(ExtendedPropertiesCollectionEditor), typeof(UITypeEditor))]
        [Category("General")]
        public List<Client> Clients
        {
            get 
            {
                // Rebuilt on every read. The list is cleared and refilled, so a list handed in
                // through the setter is emptied by the next read, and entries added to it in the
                // meantime are dropped.
                _clients.Clear();
                // Every section the manager holds is scanned. Only those that declare an
                // ecrSerialNumber attribute are treated as client sections.
                foreach (ConfigurationSection section in sectionManager.Sections())
                {
                    if (section.ElementInformation.Properties["ecrSerialNumber"] != null)
                    {
                        // A client belongs to this server when its serverId attribute, as text,
                        // equals ServerId. The string comparison is ordinal and case-sensitive.
                        if (section.ElementInformation.Properties["serverId"].Value.ToString() == ServerId)
                        { 
                            // Each listed attribute is copied as text. The names must match the
                            // ones the client section declares exactly, including
                            // exchangeFolderOutBox with its capital B. A null value makes ToString
                            // throw.
                            Client client = new Client()
                           {
                               ECRSerialNumber = section.ElementInformation.Properties["ecrSerialNumber"].Value.ToString(),
                               Liter = section.ElementInformation.Properties["liter"].Value.ToString(),
                               ServerId = section.ElementInformation.Properties["serverId"].Value.ToString(),
                               RecordId = section.ElementInformation.Properties["recordId"].Value.ToString(),
                               Partner = section.ElementInformation.Properties["partner"].Value.ToString(),
                               Object = section.ElementInformation.Properties["object"].Value.ToString(),
                               ExchangeFolderInbox = section.ElementInformation.Properties["exchangeFolderInbox"].Value.ToString(),
                               ExchangeFolderOutbox = section.ElementInformation.Properties["exchangeFolderOutBox"].Value.ToString(),
                           };
                            _clients.Add(client);
                        }
                    }
                }
                // The same list instance is stored globally and returned. The next read of Clients
                // therefore also clears and refills what GlobalData.CurrentClientCollection holds.
                GlobalData.CurrentClientCollection = _clients;
                return _clients;
            }
            set 
            {
                // Only the list reference is swapped. No section is written, and the next read
                // rebuilds the list from the sections anyway.
                _clients = value;
            }
        }

        /// <summary>
        /// Field behind the private DriverHidden member. The stored driver number is what DriverID
        /// writes through base["driverHidden"].
        /// </summary>
        int driverHidden;
        [ConfigurationProperty("driverHidden", IsRequired = false), DefaultValue(0)]
        /// <summary>
        /// The property is saved by the ConfigurationSection, but it's needed only the DriverId to be saved
        /// </summary>
        private int DriverHidden
        {
            // The attribute on this private member declares the driverHidden key. The body only
            // touches the field.
            get { return driverHidden; }
            set { driverHidden = value; }
        }
        
        /// <summary>
        /// driver id
        /// </summary>
        [DisplayName("Driver")]
        [PropertyGridExt.PropertyOrder(90)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(PropertyGridExt.DMDriverTypeConverter))]
        [DefaultValue(0)]
        [Category("General")]
        public int DriverID
        {
            // Read from the driverHidden key as an int, and shown in the grid through the driver
            // converter.
            get { return (int)base["driverHidden"]; }
            set { base["driverHidden"] = value; }
        }

        [DisplayName("UseExtraSymbols")]
        [PropertyGridExt.PropertyOrder(70)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [ConfigurationProperty("useExtraSymbols", IsRequired = false), DefaultValue(true)]
        [Category("Serial")]
        public bool UseExtraSymbols
        {
            // Stored here, but read by the provider to decide whether the ExtraSymbols category is
            // visible.
            get { return (bool)base["useExtraSymbols"]; }
            set { base["useExtraSymbols"] = value; }
        }

        [DisplayName("PortNumber")]
        [PropertyGridExt.PropertyOrder(10)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(PropertyGridExt.PortNumberConverter))]
        [ConfigurationProperty("portNumber", IsRequired = false), DefaultValue("1")]
        [Category("Serial")]
        public string PortNumber
        {
            // Kept as text. The port converter decides what the grid offers.
            get { return (string)base["portNumber"]; }
            set { base["portNumber"] = value; }
        }

        /// <summary>
        /// Field behind the private BaudRateData member, which only declares the baudRateData key.
        /// </summary>
        BaudRates baudRateData;
        [ConfigurationProperty("baudRateData", IsRequired = false)]
        /// <summary>
        /// property is used by the ConfigurationSection , but "BaudRate" is linked 
        /// </summary>
        private BaudRates BaudRateData
        {
            // The body only touches the field. The value that is saved is the one BaudRate writes
            // through the indexer.
            get { return baudRateData; }
            set { baudRateData = value; }
        }

        [DisplayName("BaudRate")]
        [PropertyGridExt.PropertyOrder(20)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(EnumTypeConverter))]
        [DefaultValue(BaudRates.bps9600)]
        [Category("Serial")]
        public BaudRates BaudRate
        {
            // Setting ServerType also writes this property, using the server's default baud rate.
            get { return (BaudRates)base["baudRateData"]; }
            set { base["baudRateData"] = value; }
        }

        [DisplayName("DataBits")]
        [PropertyGridExt.PropertyOrder(30)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("dataBits", IsRequired = false), DefaultValue(8)]
        [Category("Serial")]
        public int DataBits
        {
            // Listed under Serial, so it appears only while the interface is Serial and the
            // server's _DataBits flag allows it.
            get { return (int)base["dataBits"]; }
            set { base["dataBits"] = value; }
        }

        [DisplayName("Parity")]
        [PropertyGridExt.PropertyOrder(40)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("parity", IsRequired = false), DefaultValue(Parity.None)]
        [Category("Serial")]
        public Parity Parity
        {
            get { return (Parity)base["parity"]; }
            set { base["parity"] = value; }
        }

        [DisplayName("StopBit")]
        [PropertyGridExt.PropertyOrder(50)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("stopBit", IsRequired = false), DefaultValue(StopBits.One)]
        [Category("Serial")]
        public StopBits StopBit
        {
            get { return (StopBits)base["stopBit"]; }
            set { base["stopBit"] = value; }
        }

        [DisplayName("IPAddress")]
        [PropertyGridExt.PropertyOrder(10)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(IPValidator))]
        [ConfigurationProperty("ipAddress", IsRequired = false), DefaultValue("localhost")]
        [Category("Network")]
        public string IPAddress
        {
            // Listed under Network, so it appears only while Interface is Network.
            get { return (string)base["ipAddress"]; }
            set { base["ipAddress"] = value; }
        }

        [DisplayName("IPPort")]
        [PropertyGridExt.PropertyOrder(20)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("ipPort", IsRequired = false, DefaultValue = "")]
        [Category("Network")]
        public string IPPort
        {
            get { return (string)base["ipPort"]; }
            set { base["ipPort"] = value; }
        }

        [DisplayName("MACAddress")]
        [PropertyGridExt.PropertyOrder(30)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("macAddress", IsRequired = false, DefaultValue = "")]
        [Category("Network")]
        public string MACAddress
        {
            get { return (string)base["macAddress"]; }
            set { base["macAddress"] = value; }
        }

        [DisplayName("HTTPAddress")]
        [PropertyGridExt.PropertyOrder(133)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("httpAddress", IsRequired = false)]
        [Category("HTTP")]
        /// <summary>
        /// Property for the HTTP address
        /// </summary>
        public string HTTPAddress
        {
            get { return (string)base["httpAddress"]; }
            // Listed under HTTP, so it appears only while Interface is HTTP.
            set { base["httpAddress"] = value; }
        }

        [DisplayName("HTTPPort")]
        [PropertyGridExt.PropertyOrder(134)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("httpPort", IsRequired = false, DefaultValue = 80), DefaultValue(80)]
        [Category("HTTP")]
        /// <summary>
        /// Property for HTTP port
        /// </summary> 
        public int HTTPPort
        {
            // The configuration default and the grid default are both 80. An absent attribute
            // therefore reads 80, and the grid treats 80 as unchanged.
            get { return (int)base["httpPort"]; }
            set { base["httpPort"] = value; }
        }

        /// <summary>
        /// Field behind the private SymbolFilterTypeHidden member, which only declares the
        /// symbolFilterTypeHidden key.
        /// </summary>
        SymbolFilterTypes symbolFilterTypeHidden;

        [ConfigurationProperty("symbolFilterTypeHidden", IsRequired = false)]
        /// <summary>
        /// Property is saved in the ConfigurationSection, but the working one is "SymbolFilterType"
        /// </summary>
        private SymbolFilterTypes SymbolFilterTypeHidden
        {
            get { return symbolFilterTypeHidden; }
            set { symbolFilterTypeHidden = value; }
        }

        [DisplayName("SymbolFilterType")]
        [PropertyGridExt.PropertyOrder(101)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(PropertyGridExt.SymbolFilterTypesConverter))]
        [DefaultValue(SymbolFilterTypes.Numeric)]
        [Category("ExtraSymbols")]
        public SymbolFilterTypes SymbolFilterType
        {
            // Uses the key declared on SymbolFilterTypeHidden. It takes the group-level
            // ExtraSymbols visibility, because the provider has no case for it.
            get { return (SymbolFilterTypes)base["symbolFilterTypeHidden"]; }
            set { base["symbolFilterTypeHidden"] = value; }
        }

        [DisplayName("UsePrefixes")]
        [PropertyGridExt.PropertyOrder(110)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [ConfigurationProperty("usePrefixes", IsRequired = false), DefaultValue(false)]
        [Category("ExtraSymbols")]
        public bool UsePrefixes
        {
            get { return (bool)base["usePrefixes"]; }
            // Decides whether the provider shows Prefix.
            set { base["usePrefixes"] = value; }
        }

        [DisplayName("Prefix")]
        [Description("@,<CHR1>,...,<CHR255>,<KeyEnter>,<KeyTab>,<KeyA>...,<User>,<Client>,<SleepK>(K*10ms)")]
        [PropertyGridExt.PropertyOrder(120)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(PropertyGridExt.DefaultStringConverter))]
        [ConfigurationProperty("prefix", IsRequired = false), DefaultValue("<Default>")]
        [Category("ExtraSymbols")]
        public string Prefix
        {
            get { return (string)base["prefix"]; }
            // Shown only while UsePrefixes is true. The Description attribute gives the grid's
            // help text for the allowed tokens.
            set { base["prefix"] = value; }
        }

        [DisplayName("ReplacementString")]
        [Description("@"), DefaultValue("<Default>")]
        [PropertyGridExt.PropertyOrder(300)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(PropertyGridExt.DefaultStringConverter))]
        [ConfigurationProperty("replacementString", IsRequired = false)]
        [Category("ExtraSymbols")]
        public string ReplacementString
        {
            get { return (string)base["replacementString"]; }
            // ReplacementString and ReplacingString share PropertyOrder 300 and follow only the
            // group-level ExtraSymbols visibility.
            set { base["replacementString"] = value; }
        }

        [DisplayName("ReplacingString")]
        [Description("@"), DefaultValue("<Default>")]
        [PropertyGridExt.PropertyOrder(300)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(PropertyGridExt.DefaultStringConverter))]
        [ConfigurationProperty("replacingString", IsRequired = false)]
        [Category("ExtraSymbols")]
        public string ReplacingString
        {
            get { return (string)base["replacingString"]; }
            set { base["replacingString"] = value; }
        }

        [DisplayName("UseSuffixes")]
        [PropertyGridExt.PropertyOrder(130)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [ConfigurationProperty("useSuffixes", IsRequired = false), DefaultValue(false)]
        [Category("ExtraSymbols")]
        public bool UseSuffixes
        {
            get { return (bool)base["useSuffixes"]; }
            // Decides whether the provider shows Suffix.
            set { base["useSuffixes"] = value; }
        }

        [DisplayName("Suffix")]
        [Description("@,<CHR1>,...,<CHR255>,<KeyEnter>,<KeyTab>,<KeyA>...,<SleepK>(K*10ms)")]
        [PropertyGridExt.PropertyOrder(140)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(PropertyGridExt.DefaultStringConverter))]
        [ConfigurationProperty("suffix", IsRequired = false), DefaultValue("<Default>")]
        [Category("ExtraSymbols")]
        public string Suffix
        {
            get { return (string)base["suffix"]; }
            set { base["suffix"] = value; }
        }

        [DisplayName("UseTerminatorKey")]
        [PropertyGridExt.PropertyOrder(150)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [ConfigurationProperty("useTerminatorKey", IsRequired = false), DefaultValue(false)]
        [Category("ExtraSymbols")]
        public bool UseTerminatorKey
        {
            get { return (bool)base["useTerminatorKey"]; }
            // Decides whether the provider shows both TerminatorKey and TerminatorKeyCount.
            set { base["useTerminatorKey"] = value; }
        }

        [DisplayName("UsePredictorKey")]
        [PropertyGridExt.PropertyOrder(105)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [ConfigurationProperty("usePredictorKey", IsRequired = false), DefaultValue(false)]
        [Category("ExtraSymbols")]
        public bool UsePredictorKey
        {
            get { return (bool)base["usePredictorKey"]; }
            // Decides whether the provider shows both PredictorKey and PredictorKeyCount.
            set { base["usePredictorKey"] = value; }
        }

        [DisplayName("TerminatorKey")]
        [PropertyGridExt.PropertyOrder(160)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("terminatorKey", IsRequired = false), DefaultValue(Keys.None)]
        [Category("ExtraSymbols")]
        public Keys TerminatorKey
        {
            get { return (Keys)base["terminatorKey"]; }
            // Stored as a Windows Forms Keys value. The grid default is Keys.None.
            set { base["terminatorKey"] = value; }
        }

        [DisplayName("TerminatorKeyCount")]
        [PropertyGridExt.PropertyOrder(161)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("terminatorKeyCount", IsRequired = false), DefaultValue(1)]
        [Category("ExtraSymbols")]
        public int TerminatorKeyCount
        {
            get { return (int)base["terminatorKeyCount"]; }
            set { base["terminatorKeyCount"] = value; }
        }

        [DisplayName("PredictorKey")]
        [PropertyGridExt.PropertyOrder(106)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("predictorKey", IsRequired = false), DefaultValue(Keys.None)]
        [Category("ExtraSymbols")]
        public Keys PredictorKey
        {
            get { return (Keys)base["predictorKey"]; }
            // Stored as a Keys value, and shown together with its count.
            set { base["predictorKey"] = value; }
        }

        [DisplayName("PredictorKeyCount")]
        [PropertyGridExt.PropertyOrder(107)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("predictorKeyCount", IsRequired = false), DefaultValue(1)]
        [Category("ExtraSymbols")]
        public int PredictorKeyCount
        {
            get { return (int)base["predictorKeyCount"]; }
            set { base["predictorKeyCount"] = value; }
        }

        [DisplayName("UseEnter")]
        [PropertyGridExt.PropertyOrder(170)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [ConfigurationProperty("useEnter", IsRequired = false), DefaultValue(true)]
        [Category("ExtraSymbols")]
        public bool UseEnter
        {
            get { return (bool)base["useEnter"]; }
            set { base["useEnter"] = value; }
        }

        [DisplayName("StringStartIndex")]
        [PropertyGridExt.PropertyOrder(171)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("stringStartIndex", IsRequired = false), DefaultValue("1")]
        [Category("ExtraSymbols")]
        public string StringStartIndex
        {
            get { return (string)base["stringStartIndex"]; }
            // Kept as text, with a grid default of "1", alongside StringLengthOut, which defaults
            // to "0".
            set { base["stringStartIndex"] = value; }
        }

        [DisplayName("StringLengthOut")]
        [PropertyGridExt.PropertyOrder(172)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("stringLengthOut", IsRequired = false), DefaultValue("0")]
        [Category("ExtraSymbols")]
        public string StringLengthOut
        {
            get { return (string)base["stringLengthOut"]; }
            set { base["stringLengthOut"] = value; }
        }

        [DisplayName("RequestInterval")]
        [PropertyGridExt.PropertyOrder(60)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("requestInterval", IsRequired = false), DefaultValue(30)]
        [Category("InfoExchangeRules")]
        public int RequestInterval
        {
            get { return (int)base["requestInterval"]; }
            // Setting ServerType overwrites this with the server's default request interval.
            set { base["requestInterval"] = value; }
        }

        [DisplayName("Option3")]
        [PropertyGridExt.PropertyOrder(1230)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("option3", IsRequired = false)]
        [Category("InfoExchangeRules")]
        public string Option3
        {
            get { return (string)base["option3"]; }
            // Option1 to Option3 appear only for a known server and the Sale document type, and
            // their orders of 1210 to 1230 place them last in their category.
            set { base["option3"] = value; }
        }

        [DisplayName("Option2")]
        [PropertyGridExt.PropertyOrder(1220)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("option2", IsRequired = false)]
        [Category("InfoExchangeRules")]
        public string Option2
        {
            get { return (string)base["option2"]; }
            set { base["option2"] = value; }
        }

        [DisplayName("Option1")]
        [PropertyGridExt.PropertyOrder(1210)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("option1", IsRequired = false)]
        [Category("InfoExchangeRules")]
        public string Option1
        {
            get { return (string)base["option1"]; }
            set { base["option1"] = value; }
        }

        /// <summary>
        /// Field behind the private fileType member, which only declares the fileType key.
        /// </summary>
        FileTypes fileTypeValue;

        [Browsable(false)]
        [ConfigurationProperty("fileType", IsRequired = false), DefaultValue(FileTypes.XML)]
        /// <summary>
        /// Property is saved in the ConfigurationSection, but the working one is "FileType"
        /// </summary>
        private FileTypes fileType
        {
            // The body only touches the field. FileType reads and writes the stored value.
            get { return fileTypeValue; }
            set { fileTypeValue = value; }
        }

        [DisplayName("FileType")]
        [PropertyGridExt.PropertyOrder(200)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(PropertyGridExt.FileTypesConverter))]
        [DefaultValue(FileTypes.XML)]
        [Category("InfoExchangeRules")]
        public FileTypes FileType
        {
            get { return (FileTypes)base["fileType"]; }
            set { base["fileType"] = value; }
        }

        /// <summary>
        /// Field behind the private documentType member, which only declares the documentType key.
        /// </summary>
        MIOperation documentTypeValue;
        [ConfigurationProperty("documentType", IsRequired = false), DefaultValue(MIOperation.Sale)]
        [Browsable(false)]
        /// <summary>
        /// property is saved by the ConfigurationSection , but "DocumentType" is the one used, which is connected
        /// </summary>
        private MIOperation documentType
        {
            get { return documentTypeValue; }
            set { documentTypeValue = value; }
        }

        [DisplayName("DocumentTypes")]
        [PropertyGridExt.PropertyOrder(906)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(PropertyGridExt.DocumentTypeConverter))]
        [DefaultValue(MIOperation.Sale)]
        [Category("InfoExchangeRules")]
        public MIOperation DocumentType
        {
            // The value stored here decides in the provider whether Option1 to Option3 are shown.
            get { return (MIOperation)base["documentType"]; }
            set { base["documentType"] = value; }
        }

        /// <summary>
        /// Field behind StartTypeSendDataHidden, which only declares the startTypeSendDataHidden
        /// key.
        /// </summary>
        StartTypes startTypeSendDataHidden;
        [ConfigurationProperty("startTypeSendDataHidden", IsRequired = false)]
        /// <summary>
        /// Property is saved in the ConfigurationSection, but the working one is "StartTypeSendData".
        /// </summary>
        private StartTypes StartTypeSendDataHidden
        {
            get { return startTypeSendDataHidden; }
            set { startTypeSendDataHidden = value; }
        }

        [DisplayName("StartTypeSendData")]
        [PropertyGridExt.PropertyOrder(100)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(PropertyGridExt.StartTypesConverter))]
        [DefaultValue(StartTypes.WithServerStart)]
        [Category("InfoExchangeRules")]
        public StartTypes StartTypeSendData
        {
            // Chooses which one of TimeToSendData, OnlyTimeToSendData and SendDataInterval the
            // provider shows.
            get { return (StartTypes)base["startTypeSendDataHidden"]; }
            set { base["startTypeSendDataHidden"] = value; }
        }

        [DisplayName("TimeToSendData")]
        [PropertyGridExt.PropertyOrder(110)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("timeToSendData", IsRequired = false)]
        [Category("InfoExchangeRules")]
        public DateTime TimeToSendData
        {
            get 
            {
                // A stored value before 1 January 2000 is reported as the current time. Nothing is
                // written back, so each read of such a value returns a new moment.
                if ((DateTime)base["timeToSendData"] < DateTime.Parse("2000-01-01 00:00:00")) return DateTime.Now;
                else return (DateTime)base["timeToSendData"]; 
            }
            set { base["timeToSendData"] = value; }
        }
        [DisplayName("OnlyTimeToSendData")]
        [PropertyGridExt.PropertyOrder(110)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("onlyTimeToSendData", IsRequired = false), DefaultValue(typeof(TimeSpan), "12:00:00")]
        [Description("HH:MM:SS")]
        [Category("InfoExchangeRules")]
        /// <summary>
        /// property is used by the ConfigurationSection only to save TimeToSendData, but it is connected with the work one
        /// </summary>
        public TimeSpan OnlyTimeToSendData
        {
            get 
            {
                // Reads through TimeToSendData, so a value before 2000 yields the current time of
                // day. The onlyTimeToSendData key declared on this property is neither read nor
                // written.
                DateTime timeToSend = TimeToSendData;
                // Formatting to hours and minutes and parsing back drops seconds and fractions, so
                // 14:37:52 becomes 14:37:00.
                timeToSend = DateTime.Parse(timeToSend.ToString("yyyy-MM-dd HH:mm"));
                return timeToSend.TimeOfDay;
            }
                
            set 
            {
                // The TimeSpan text, for example 08:15:00, is placed into the format string after
                // the date pattern, where its digits pass through unchanged. TimeToSendData
                // becomes today at 08:15, and the date it held before is replaced.
                TimeToSendData = DateTime.Parse(DateTime.Today.ToString("yyyy-MM-dd " + value));
            }
        }

        [DisplayName("SendDataInterval")]
        [PropertyGridExt.PropertyOrder(111)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("sendDataInterval", IsRequired = false, DefaultValue = "30")]
        [Category("InfoExchangeRules")]
        public string SendDataInterval
        {
            // Kept as text, with a configuration default of "30". The provider shows it only for
            // the Cycle start type.
            get { return (string)base["sendDataInterval"]; }
            set { base["sendDataInterval"] = value; }
        }

        /// <summary>
        /// Field behind the private startTypeGetData member, which only declares the
        /// startTypeGetData key.
        /// </summary>
        StartTypes startTypeGetDataValue;
        [ConfigurationProperty("startTypeGetData", IsRequired = false)]
        /// <summary>
        /// Property is saved in the ConfigurationSection, but the working one is "StartTypeGetData"
        /// </summary>
        private StartTypes startTypeGetData
        {
            get { return startTypeGetDataValue; }
            set { startTypeGetDataValue = value; }
        }

        [DisplayName("StartTypeGetData")]
        [PropertyGridExt.PropertyOrder(120)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(PropertyGridExt.StartTypesConverter))]
        [DefaultValue(StartTypes.WithServerStart)]
        [Category("InfoExchangeRules")]
        public StartTypes StartTypeGetData
        {
            // Chooses which one of TimeToGetData, OnlyTimeToGetData and GetDataInterval the
            // provider shows.
            get { return (StartTypes)base["startTypeGetData"]; }
            set { base["startTypeGetData"] = value; }
        }

        [DisplayName("TimeToGetData")]
        [PropertyGridExt.PropertyOrder(130)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("timeToGetData", IsRequired = false)]
        [Category("InfoExchangeRules")]
        public DateTime TimeToGetData
        {
            get 
            { 
                // Same rule as TimeToSendData, with the same cutoff written as a date alone:
                // earlier values read as the current time and are not stored.
                if ((DateTime)base["timeToGetData"] < DateTime.Parse("2000-01-01")) return DateTime.Now;
                else return (DateTime)base["timeToGetData"]; 
            }
            set { base["timeToGetData"] = value; }
        }

        [DisplayName("OnlyTimeToGetData")]
        [PropertyGridExt.PropertyOrder(130)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("onlyTimeToGetData", IsRequired = false), DefaultValue(typeof(TimeSpan), "12:00:00")]
        [Description("HH:MM:SS")]
        [Category("InfoExchangeRules")]
        /// <summary>
        /// The property is used by the ConfigurationSection only to save TimeToGetData
        /// </summary>
        public TimeSpan OnlyTimeToGetData
        {
            get
            {
                DateTime timeToGet = TimeToGetData;
                // Same rounding as for sending, so a stored 09:05:59 is reported as 09:05:00.
                timeToGet = DateTime.Parse(timeToGet.ToString("yyyy-MM-dd HH:mm"));
                return timeToGet.TimeOfDay;
            }

            set
            {
                // Replaces TimeToGetData with today's date at the given time of day. The
                // onlyTimeToGetData key itself is left untouched.
                TimeToGetData = DateTime.Parse(DateTime.Today.ToString("yyyy-MM-dd " + value));
            }
        }

        [DisplayName("GetDataInterval")]
        [PropertyGridExt.PropertyOrder(131)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("getDataInterval", IsRequired = false, DefaultValue = "30")]
        [Category("InfoExchangeRules")]
        public string GetDataInterval
        {
            get { return (string)base["getDataInterval"]; }
            // Kept as text, with a configuration default of "30". It is shown only when the get
            // start type is Cycle.
            set { base["getDataInterval"] = value; }
        }

        [DisplayName("GlobalExchangeFolder")]
        [PropertyGridExt.PropertyOrder(132)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("globalExchangeFolder", IsRequired = false)]
        [Editor(typeof(PropertyGridExt.DirectoryNameEditor), typeof(UITypeEditor))]
        [Category("InfoExchangeRules")]
        /// <summary>
        /// Directory is selected by the user from the FolderBrowserDialog
        /// </summary>
        public string GlobalExchangeFolder
        {
            get { return (string)base["globalExchangeFolder"]; }
            // Shown only for the file interface. The directory editor fills it with the chosen
            // path.
            set { base["globalExchangeFolder"] = value; }
        }

        [DisplayName("GoodsIDField")]
        [PropertyGridExt.PropertyOrder(133)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("goodsIDField", IsRequired = false)]
        [Category("InfoExchangeRules")]
        public GoodIDFields GoodsIDField
        {
            get { return (GoodIDFields)base["goodsIDField"]; }
            set { base["goodsIDField"] = value; }
        }

        [DisplayName("PartnerIDField")]
        [PropertyGridExt.PropertyOrder(133)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("partnerIDField", IsRequired = false)]
        [Category("InfoExchangeRules")]
        public PartnerIDFields PartnerIDField
        {
            get { return (PartnerIDFields)base["partnerIDField"]; }
            set { base["partnerIDField"] = value; }
        }

        [DisplayName("KIDField")]
        [PropertyGridExt.PropertyOrder(134)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("kIDField", IsRequired = false)]
        [Category("InfoExchangeRules")]
        public KIDFields KIDField
        {
            get { return (KIDFields)base["kIDField"]; }
            // Shown only while MeasureUnit is Consumer.
            set { base["kIDField"] = value; }
        }

        [DisplayName("MeasureUnit")]
        [PropertyGridExt.PropertyOrder(133)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("measureUnit", IsRequired = false)]
        [Category("InfoExchangeRules")]
        public GoodsUnits MeasureUnit
        {
            get { return (GoodsUnits)base["measureUnit"]; }
            // Its value decides whether KIDField is visible.
            set { base["measureUnit"] = value; }
        }

        [DisplayName("GoodsGroup")]
        [PropertyGridExt.PropertyOrder(135)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("goodsGroup", IsRequired = false)]
        [TypeConverter(typeof(PropertyGridExt.GroupTypeConverter))]
        [Category("InfoExchangeRules")]
        public string GoodsGroup
        {
            get { return (string)base["goodsGroup"]; }
            // The value is edited through the group converter and stored as text.
            set { base["goodsGroup"] = value; }
        }

        [DisplayName("StartDate")]
        [PropertyGridExt.PropertyOrder(136)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("startDate", IsRequired = false), DefaultValue(typeof(DateTime), "2000-01-01")]
        [Category("InfoExchangeRules")]
        public DateTime StartDate
        {
            get { return (DateTime)base["startDate"]; }
            // StartDate and EndDate both have a grid default of 2000-01-01. No check ties the two
            // together here.
            set { base["startDate"] = value; }
        }

        [DisplayName("EndDate")]
        [PropertyGridExt.PropertyOrder(137)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("endDate", IsRequired = false), DefaultValue(typeof(DateTime), "2000-01-01")]
        [Category("InfoExchangeRules")]
        public DateTime EndDate
        {
            get { return (DateTime)base["endDate"]; }
            set { base["endDate"] = value; }
        }

        [DisplayName("GoodsGroupList")]
        [PropertyGridExt.PropertyOrder(138)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("goodsGroupList", IsRequired = false), DefaultValue("")]
        [Editor(typeof(PropertyGridExt.GroupsEditor), typeof(UITypeEditor))]
        [Category("InfoExchangeRules")]
        public string GoodsGroupList
        {
            get { return (string)base["goodsGroupList"]; }
            // Filled by the groups editor and stored as one string. The format of that string is
            // up to the editor.
            set { base["goodsGroupList"] = value; }
        }

        [DisplayName("PartnersGroupsList")]
        [PropertyGridExt.PropertyOrder(138)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("partnersGroupsList", IsRequired = false), DefaultValue("")]
        [Editor(typeof(PropertyGridExt.PartnersGroupsEditor), typeof(UITypeEditor))]
        [Category("InfoExchangeRules")]
        public string PartnersGroupsList
        {
            get { return (string)base["partnersGroupsList"]; }
            set { base["partnersGroupsList"] = value; }
        }

        [DisplayName("DocumentTypesList")]
        [PropertyGridExt.PropertyOrder(139)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("documentTypesList", IsRequired = false)]
        [Editor(typeof(PropertyGridExt.DocumentTypesEditor), typeof(UITypeEditor))]
        [Category("InfoExchangeRules")]
        public string DocumentTypesList
        {
            get { return (string)base["documentTypesList"]; }
            set { base["documentTypesList"] = value; }
        }

        //Integer

        [DisplayName("DecimalPlaces")]
        [PropertyGridExt.PropertyOrder(140)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("decimalPlaces", IsRequired = false), DefaultValue(2)]
        [Category("InfoExchangeRules")]
        public int DecimalPlaces
        {
            get { return (int)base["decimalPlaces"]; }
            // The grid default is 2 places.
            set { base["decimalPlaces"] = value; }
        }

        [DisplayName("ServerEncoding")]
        [PropertyGridExt.PropertyOrder(145)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(PropertyGridExt.EncodingTypeConverter))]
        [ConfigurationProperty("serverEncoding", IsRequired = false)]
        [Category("InfoExchangeRules")]
        /// <summary>
        /// Encoding values
        /// </summary>
        public string ServerEncoding
        {
            // The encoding is kept as its text name, chosen through the encoding converter.
            get { return (string)base["serverEncoding"]; }
            set { base["serverEncoding"] = value; }
        }

        [DisplayName("UseInternalID")]
        [PropertyGridExt.PropertyOrder(110)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [ConfigurationProperty("useInternalID", IsRequired = false), DefaultValue(false)]
        [Category("InfoExchangeRules")]
        /// <summary>
        /// Using an internal identificator
        /// </summary>
        public bool UseInternalID
        {
            get { return (bool)base["useInternalID"]; }
            set { base["useInternalID"] = value; }
        }

        [DisplayName("Object")]
        [PropertyGridExt.PropertyOrder(900)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(PropertyGridExt.ObjectTypeConverter))]
        [ConfigurationProperty("serverObject", IsRequired = false)]
        [Category("InfoExchangeRules")]
        public string ServerObject
        {
            get { return (string)base["serverObject"]; }
            // Shown under the display name Object but stored under the serverObject key.
            set { base["serverObject"] = value; }
        }

        [DisplayName("ServerPartner")]
        [PropertyGridExt.PropertyOrder(901)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(PropertyGridExt.PartnerTypeConverter))]
        [ConfigurationProperty("serverPartner", IsRequired = false)]
        [Category("InfoExchangeRules")]
        public string ServerPartner
        {
            get { return (string)base["serverPartner"]; }
            set { base["serverPartner"] = value; }
        }

        [DisplayName("ImageFolder")]
        [PropertyGridExt.PropertyOrder(901)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [Editor(typeof(PropertyGridExt.DirectoryNameEditor), typeof(UITypeEditor))]
        [ConfigurationProperty("imageFolder", IsRequired = false)]
        [Category("InfoExchangeRules")]
        public string ImageFolder
        {
            get { return (string)base["imageFolder"]; }
            set { base["imageFolder"] = value; }
        }

        /// <summary>
        /// Field behind the private MIPriceHidden member, which only declares the miPriceHidden
        /// key.
        /// </summary>
        MIPrices miPriceHidden;
        [ConfigurationProperty("miPriceHidden", IsRequired = false), DefaultValue(MIPrices.PriceOut2)]
        private MIPrices MIPriceHidden
        {
            get { return miPriceHidden; }
            set { miPriceHidden = value; }
        }

        [DisplayName("MIPrice")]
        [PropertyGridExt.PropertyOrder(902)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(PropertyGridExt.PriceTypeConverter))]
        [DefaultValue(MIPrices.PriceOut2)]
        [Category("InfoExchangeRules")]
        public MIPrices MIPrice
        {
            // Uses the key declared on MIPriceHidden. The grid default is PriceOut2.
            get { return (MIPrices)base["miPriceHidden"]; }
            set { base["miPriceHidden"] = value; }
        }

        [DisplayName("UsePricesWithVAT")]
        [PropertyGridExt.PropertyOrder(903)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [ConfigurationProperty("usePricesWithVAT", IsRequired = false), DefaultValue(true)]
        [Category("InfoExchangeRules")]
        public bool UsePricesWithVAT
        {
            get { return (bool)base["usePricesWithVAT"]; }
            set { base["usePricesWithVAT"] = value; }
        }

        //Bool
        [DisplayName("AlternativeUnload")]
        [PropertyGridExt.PropertyOrder(904)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [ConfigurationProperty("alternativeUnload", IsRequired = false), DefaultValue(false)]
        [Category("InfoExchangeRules")]
        public bool AlternativeUnload
        {
            get { return (bool)base["alternativeUnload"]; }
            set { base["alternativeUnload"] = value; }
        }

        /// <summary>
        /// Field behind the private UsabilityHidden member, which only declares the usabilityHidden
        /// key.
        /// </summary>
        Usability usabilityHidden;
        [ConfigurationProperty("usabilityHidden", IsRequired = false), DefaultValue(Usability.AllProducts)]
        private Usability UsabilityHidden
        {
            get { return usabilityHidden; }
            set { usabilityHidden = value; }
        }

        [DisplayName("Usability")]
        [PropertyGridExt.PropertyOrder(905)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [TypeConverter(typeof(PropertyGridExt.PriceTypeConverter))]
        [DefaultValue(Usability.AllProducts)]
        [Category("InfoExchangeRules")]
        public Usability Usability
        {
            // Uses the key declared on UsabilityHidden. The grid default is AllProducts.
            get { return (Usability)base["usabilityHidden"]; }
            set { base["usabilityHidden"] = value; }
        }
        
        [DisplayName("FTPServerAddress")]
        [PropertyGridExt.PropertyOrder(133)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("ftpServerAddress", IsRequired = false)]
        [Category("SFTP")]
        public string FTPServerAddress
        {
            // Listed under SFTP, so the address and port appear only while Interface is SFTP.
            get { return (string)base["ftpServerAddress"]; }
            set { base["ftpServerAddress"] = value; }
        }

        [DisplayName("FTPServerPort")]
        [PropertyGridExt.PropertyOrder(134)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("ftpServerPort", IsRequired = false), DefaultValue("22")]
        [Category("SFTP")]
        public string FTPServerPort
        {
            // Kept as text, with a grid default of "22".
            get { return (string)base["ftpServerPort"]; }
            set { base["ftpServerPort"] = value; }
        }

        [DisplayName("UserLogin")]
        [PropertyGridExt.PropertyOrder(135)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("UserLogin", IsRequired = false)]
        [Category("Security")]
        public string UserLogin
        {
            // Unlike most keys here, UserLogin and UserPassword start with a capital letter. The
            // attribute names in the file must match them exactly.
            get { return (string)base["UserLogin"]; }
            set { base["UserLogin"] = value; }
        }

        [DisplayName("UserPassword")]
        [PropertyGridExt.PropertyOrder(136)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("UserPassword", IsRequired = false)]
        [Category("Security")]
        [PasswordPropertyText(true)]
        public string UserPassword
        {
            // PasswordPropertyText masks the value in the grid display. The getter returns the
            // stored string as it is.
            get { return (string)base["UserPassword"]; }
            set { base["UserPassword"] = value; }
        }


        [DisplayName("Installation Path")]
        [PropertyGridExt.PropertyOrder(135)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("installationPath", IsRequired = false)]
        [Category("Mago.Net")]
        public string InstallationPath
        {
            // This property and the three after it form the category numbered 5, shown once a
            // server and a server type are set.
            get { return (string)base["installationPath"]; }
            set { base["installationPath"] = value; }
        }

        [DisplayName("Company")]
        [PropertyGridExt.PropertyOrder(135)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("company", IsRequired = false)]
        [Category("Mago.Net")]
        public string Company
        {
            get { return (string)base["company"]; }
            set { base["company"] = value; }
        }

        [DisplayName("Producer Key")]
        [PropertyGridExt.PropertyOrder(135)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("producerKey", IsRequired = false)]
        [Category("Mago.Net")]
        public string ProducerKey
        {
            get { return (string)base["producerKey"]; }
            set { base["producerKey"] = value; }
        }

        [DisplayName("Application")]
        [PropertyGridExt.PropertyOrder(135)]
        [PropertyGridExt.PropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [ConfigurationProperty("magoApplication", IsRequired = false)]
        [Category("Mago.Net")]
        public string MagoApplication
        {
            get { return (string)base["magoApplication"]; }
            set { base["magoApplication"] = value; }
        }
    }
    #endregion
}
