using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace JalreTia.PropertyGridExt
{
	/// <summary>
	/// Offers a list of texts; only they can be chosen while the list comes from a connected
	/// warehouse.
	/// </summary>
	internal abstract class ListTypeConverter : StringConverter
	{
		protected abstract ICollection Values();

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return Values().Count > 0;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(Values());
		}

		protected static ICollection Warehouse(List<string> list)
		{
			return GlobalData.WHPro != null && list != null ? (ICollection)list : new string[0];
		}
	}

	/// <summary>
	/// The warehouse's partners.
	/// </summary>
	internal class PartnerTypeConverter : ListTypeConverter
	{
		protected override ICollection Values() { return Warehouse(GlobalData.WHPartners); }
	}

	/// <summary>
	/// The warehouse's objects (points of sale).
	/// </summary>
	internal class ObjectTypeConverter : ListTypeConverter
	{
		protected override ICollection Values() { return Warehouse(GlobalData.WHObjects); }
	}

	/// <summary>
	/// The warehouse's goods groups.
	/// </summary>
	internal class GroupTypeConverter : ListTypeConverter
	{
		protected override ICollection Values() { return Warehouse(GlobalData.WHGroups); }
	}

	/// <summary>
	/// The serial ports found free at launch (numbers, "3" for COM3); another number may be typed.
	/// </summary>
	internal class PortNumberConverter : ListTypeConverter
	{
		protected override ICollection Values() { return GlobalData.SerialList ?? new List<string>(); }

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return false;
		}
	}

	/// <summary>
	/// The encodings of GlobalData.EncodingDictionary.
	/// </summary>
	internal class EncodingTypeConverter : ListTypeConverter
	{
		protected override ICollection Values() { return GlobalData.EncodingDictionary.Keys; }
	}

	/// <summary>
	/// The driver number of a Driver interface server.
	/// </summary>
	internal class DMDriverTypeConverter : Int32Converter { }

	internal class SymbolFilterTypesConverter : EnumTypeConverter
	{
		public SymbolFilterTypesConverter(Type type) : base(type) { }
	}

	internal class FileTypesConverter : EnumTypeConverter
	{
		public FileTypesConverter(Type type) : base(type) { }
	}

	internal class DocumentTypeConverter : EnumTypeConverter
	{
		public DocumentTypeConverter(Type type) : base(type) { }
	}

	internal class StartTypesConverter : EnumTypeConverter
	{
		public StartTypesConverter(Type type) : base(type) { }
	}

	/// <summary>
	/// Used for the price (MIPrices) and the goods usability (Usability) choices.
	/// </summary>
	internal class PriceTypeConverter : EnumTypeConverter
	{
		public PriceTypeConverter(Type type) : base(type) { }
	}
}
