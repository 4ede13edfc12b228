using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO.Ports;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using JalreTia.Managers;

namespace JalreTia
{
	/// <summary>
	/// The base of every server in DeviceDrivers. A server holds the settings of its section
	/// (ConfigServer copies them from the ServerSectionConfig with the same ServerId) and, for every
	/// property the settings grid tags, a flag "_" + name telling the grid whether to show it.
	/// </summary>
	public class DeviceServer
	{
		#region What the server is
		public List<Interfaces> SupportedInterfaces { get; set; } = new List<Interfaces>();
		public string AssemblyVersion { get; set; } = "";
		public bool WarehouseRequired { get; set; } = true;
		public bool MultiDevice { get; set; }
		public BaudRates DefaultBaudRate { get; set; } = BaudRates.bps9600;
		public int DefaultRequestInterval { get; set; } = 30;
		public ServerActiveState ServerActiveState { get; set; }
		public bool Started { get; set; }
		#endregion

		#region Settings of the section
		public string ServerId { get; set; } = "";
		public Interfaces Interface { get; set; }
		public string PortNumber { get; set; } = "1";
		public int BaudRate { get; set; } = 9600;
		public Parity Parity { get; set; }
		public int DataBits { get; set; } = 8;
		public StopBits StopBit { get; set; } = StopBits.One;
		public int RequestInterval { get; set; } = 30;
		public string IPAddress { get; set; } = "";
		public string IPPort { get; set; } = "";
		public string ServerEncoding { get; set; } = "";
		public int DecimalPlaces { get; set; } = 2;
		public string ServerObject { get; set; } = "";
		public string ServerPartner { get; set; } = "";
		public List<Client> Clients { get; set; } = new List<Client>();
		public string GoodsGroupList { get; set; } = "";
		public StartTypes StartTypeSendData { get; set; }
		public StartTypes StartTypeGetData { get; set; }
		public int SendDataInterval { get; set; } = 30;
		public int GetDataInterval { get; set; } = 30;
		public DateTime TimeToSendData { get; set; }
		public DateTime TimeToGetData { get; set; }
		public SymbolFilterTypes SymbolFilterType { get; set; }
		public bool UseExtraSymbols { get; set; }
		public bool UsePrefixes { get; set; }
		public bool UseSuffixes { get; set; }
		public bool UseTerminatorKey { get; set; }
		public bool UsePredictorKey { get; set; }
		public bool UseEnter { get; set; }
		public string Prefix { get; set; } = "";
		public string Suffix { get; set; } = "";
		public string ReplacementString { get; set; } = "";
		public string ReplacingString { get; set; } = "";
		public Keys TerminatorKey { get; set; }
		public Keys PredictorKey { get; set; }
		public int TerminatorKeyCount { get; set; } = 1;
		public int PredictorKeyCount { get; set; } = 1;
		public int StringStartIndex { get; set; }
		public int StringLengthOut { get; set; }

		/// <summary>
		/// The warehouse ids of the goods groups named in GoodsGroupList, as ",id,id,".
		/// </summary>
		public string GoodsGroupsIDList
		{
			get
			{
				// Both the list and the result are wrapped in commas so that only whole names
				// match. For example, GoodsGroupList "Milk,Bread" matches the group "Milk" but not
				// "Mil", and it yields ",3,7," when those are the group ids. With no match, the
				// result is ",".
				string ids = ",";
				// Without a warehouse connection the result is always ",". With one, every read
				// runs a query.
				if (GlobalData.WHPro != null)
					foreach (DataRow row in GlobalData.WHPro.dbApp.ExecuteDataset("SELECT ID, Name FROM goodsgroups", "goodsgroups").Tables[0].Rows)
						if (("," + GoodsGroupList + ",").Contains("," + row["Name"] + ","))
							ids += row["ID"] + ",";
				return ids;
			}
		}
		#endregion

		#region Visibility flags of the settings grid
		/// <summary>
		/// Every flag starts false, so a property stays hidden in the grid until the server sets
		/// its flag.
		/// </summary>
		public bool _AlternativeUnload { get; set; }
		public bool _AutoStart { get; set; }
		public bool _BaudRate { get; set; }
		public bool _Clients { get; set; }
		public bool _Company { get; set; }
		public bool _DatabasePath { get; set; }
		public bool _DataBits { get; set; }
		public bool _DecimalPlaces { get; set; }
		public bool _DocumentType { get; set; }
		public bool _DocumentTypesList { get; set; }
		public bool _DriverID { get; set; }
		public bool _ECRSerialNumber { get; set; }
		public bool _Enabled { get; set; }
		public bool _EndDate { get; set; }
		public bool _ExchangeFileIn { get; set; }
		public bool _ExchangeFileOut { get; set; }
		public bool _ExchangeFolderInbox { get; set; }
		public bool _ExchangeFolderOutbox { get; set; }
		public bool _FileType { get; set; }
		public bool _FTPServerAddress { get; set; }
		public bool _FTPServerPort { get; set; }
		public bool _GetDataInterval { get; set; }
		public bool _GlobalExchangeFolder { get; set; }
		public bool _GoodsGroup { get; set; }
		public bool _GoodsGroupList { get; set; }
		public bool _GoodsIDField { get; set; }
		public bool _HTTPAddress { get; set; }
		public bool _HTTPPort { get; set; }
		public bool _ImageFolder { get; set; }
		public bool _InstallationPath { get; set; }
		public bool _Interface { get; set; }
		public bool _IPAddress { get; set; }
		public bool _IPPort { get; set; }
		public bool _KIDField { get; set; }
		public bool _LastUpdateTime { get; set; }
		public bool _Liter { get; set; }
		public bool _MACAddress { get; set; }
		public bool _MagoApplication { get; set; }
		public bool _MeasureUnit { get; set; }
		public bool _MIPrice { get; set; }
		public bool _MultiDevice { get; set; }
		public bool _Object { get; set; }
		public bool _OnlyTimeToGetData { get; set; }
		public bool _OnlyTimeToSendData { get; set; }
		public bool _Option1 { get; set; }
		public bool _Option2 { get; set; }
		public bool _Option3 { get; set; }
		public bool _Parity { get; set; }
		public bool _Partner { get; set; }
		public bool _PartnerIDField { get; set; }
		public bool _PartnersGroupsList { get; set; }
		public bool _Permission { get; set; }
		public bool _PortNumber { get; set; }
		public bool _PredictorKey { get; set; }
		public bool _PredictorKeyCount { get; set; }
		public bool _Prefix { get; set; }
		public bool _ProducerKey { get; set; }
		public bool _RecordId { get; set; }
		public bool _ReplacementString { get; set; }
		public bool _ReplacingString { get; set; }
		public bool _RequestInterval { get; set; }
		public bool _SendDataInterval { get; set; }
		public bool _ServerEncoding { get; set; }
		public bool _ServerId { get; set; }
		public bool _ServerName { get; set; }
		public bool _ServerObject { get; set; }
		public bool _ServerPartner { get; set; }
		public bool _ServerType { get; set; }
		public bool _StartDate { get; set; }
		public bool _Started { get; set; }
		public bool _StartTime { get; set; }
		public bool _StartTypeGetData { get; set; }
		public bool _StartTypeSendData { get; set; }
		public bool _StopBit { get; set; }
		public bool _StringLengthOut { get; set; }
		public bool _StringStartIndex { get; set; }
		public bool _Suffix { get; set; }
		public bool _SupportedInterfaces { get; set; }
		public bool _SymbolFilterType { get; set; }
		public bool _TerminatorKey { get; set; }
		public bool _TerminatorKeyCount { get; set; }
		public bool _TimeToGetData { get; set; }
		public bool _TimeToSendData { get; set; }
		public bool _Usability { get; set; }
		public bool _UseEnter { get; set; }
		public bool _UseExtraSymbols { get; set; }
		public bool _UseInternalID { get; set; }
		public bool _UsePredictorKey { get; set; }
		public bool _UsePrefixes { get; set; }
		public bool _UsePricesWithVAT { get; set; }
		public bool _UserLogin { get; set; }
		public bool _UserPassword { get; set; }
		public bool _UseSuffixes { get; set; }
		public bool _UseTerminatorKey { get; set; }
		#endregion

		public virtual void StartWorking()
		{
			// Derived servers override this method. An override that skips base leaves
			// ServerActiveState where it was.
			ServerActiveState = ServerActiveState.Init;
		}

		public virtual void StopWorking()
		{
			ServerActiveState = ServerActiveState.Stop;
		}

		public virtual string ReportLog()
		{
			// The report has three lines separated by CRLF: the ToString text, the version, and
			// the state.
			return ToString() + "\r\n" + AssemblyVersion + "\r\n" + ServerActiveState;
		}

		/// <summary>
		/// Copies the settings of the server's section into the server's properties of the same
		/// name (BaudRates become numbers, texts become numbers where the server keeps numbers).
		/// </summary>
		public void ConfigServer()
		{
			ServerSectionConfig section = GlobalData.SectionManager.GetSection(ServerId);
			// With no section for this ServerId, every property keeps its default or its previous
			// value.
			if (section == null)
				return;
			foreach (PropertyInfo from in typeof(ServerSectionConfig).GetProperties())
			{
				// The lookup runs on the runtime type, so properties declared only in a derived
				// server are filled as well when the names match.
				PropertyInfo to = GetType().GetProperty(from.Name);
				// Started is never copied, so loading settings cannot change the server's own
				// running flag. The DeclaringType check skips properties that ServerSectionConfig
				// inherits.
				if (to == null || !to.CanWrite || from.Name == "Started" || from.DeclaringType != typeof(ServerSectionConfig))
					continue;
				object value = from.GetValue(section, null);
				try
				{
					// Values that already have the target type are copied as they are; the rest go
					// through Convert.ChangeType, so the text "9600" becomes the int 9600 and a
					// BaudRates value becomes its number. Only FormatException is swallowed: an
					// InvalidCastException or OverflowException (such as "99999999999" into an
					// int) leaves the loop, and the properties after it keep their old values.
					to.SetValue(this, to.PropertyType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, to.PropertyType), null);
				}
				catch (FormatException)
				{
				}
			}
		}

		/// <summary>
		/// Numbers the server parses from its device are written with a point as the decimal
		/// separator, whatever the user's culture.
		/// </summary>
		public void SetCulture()
		{
			// The current culture may be read-only, so the separator is set on a clone. Only the
			// calling thread is affected, and the group separator is left unchanged.
			CultureInfo culture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
			culture.NumberFormat.NumberDecimalSeparator = ".";
			Thread.CurrentThread.CurrentCulture = culture;
		}
	}
}
