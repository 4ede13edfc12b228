using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;

namespace JalreTia
{
	/// <summary>
	/// Shows the values of an enum as the dictionary's texts of their names.
	/// </summary>
	internal class EnumTypeConverter : EnumConverter
	{
		public EnumTypeConverter(Type type) : base(type) { }

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value != null && Enum.IsDefined(EnumType, value))
				return GlobalData.TranslateManager.Localize(Enum.GetName(EnumType, value));
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			foreach (object item in Enum.GetValues(EnumType))
				if (Equals(ConvertTo(context, culture, item, typeof(string)), value))
					return item;
			return base.ConvertFrom(context, culture, value);
		}
	}

	/// <summary>
	/// Offers the interfaces the current server supports.
	/// </summary>
	internal class InterfaceTypeConverter : EnumTypeConverter
	{
		public InterfaceTypeConverter() : base(typeof(Interfaces)) { }

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			DeviceServer server = GlobalData.ServerManager.GetCurrentServer();
			return server == null ? base.GetStandardValues(context) : new StandardValuesCollection(server.SupportedInterfaces);
		}
	}

	/// <summary>
	/// Shows true and false as the dictionary's Yes and No.
	/// </summary>
	internal class BooleanTypeConverter : BooleanConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is bool)
				return GlobalData.TranslateManager.Localize((bool)value ? "Yes" : "No");
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (Equals(value, GlobalData.TranslateManager.Localize("Yes")))
				return true;
			if (Equals(value, GlobalData.TranslateManager.Localize("No")))
				return false;
			return base.ConvertFrom(context, culture, value);
		}
	}

	/// <summary>
	/// Takes from the grid only an IPv4 address written as four numbers, e.g. 192.168.0.10 (the
	/// configuration reads through it without a context, unchecked).
	/// </summary>
	internal class IPValidator : StringConverter
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			System.Net.IPAddress address;
			string text = value as string;
			if (context != null && text != null && (text.Split('.').Length != 4 || !System.Net.IPAddress.TryParse(text, out address)))
				throw new FormatException(GlobalData.TranslateManager.Localize("WrongIPFormat"));
			return base.ConvertFrom(context, culture, value);
		}
	}

	/// <summary>
	/// Edits the devices (Clients) of a multi-device server and keeps them in the configuration.
	/// </summary>
	internal class ExtendedPropertiesCollectionEditor : CollectionEditor
	{
		public ExtendedPropertiesCollectionEditor(Type type) : base(type) { }

		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm form = base.CreateCollectionForm();
			form.Text = GlobalData.TranslateManager.Localize("DevicePropertiesEditor");
			return form;
		}

		/// <summary>
		/// Called with the edited devices when the editor is closed; they are kept at once, because
		/// ServerSectionConfig.Clients reads the devices from the configuration again.
		/// </summary>
		protected override object SetItems(object editValue, object[] value)
		{
			List<Client> clients = new List<Client>();
			foreach (object client in value)
				clients.Add((Client)client);
			GlobalData.SectionManager.SaveClients(((ServerSectionConfig)Context.Instance).ServerId, clients);
			return base.SetItems(editValue, value);
		}
	}
}
