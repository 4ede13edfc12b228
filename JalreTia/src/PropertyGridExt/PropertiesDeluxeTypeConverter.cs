using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace JalreTia.PropertyGridExt
{
	/// <summary>
	/// What the grid shows of one property; a PropertyAttributesProvider method may change it.
	/// </summary>
	public class PropertyAttributes
	{
		public string Name;
		public string Category;
		public string DisplayName;
		public bool IsReadOnly;
		public bool IsBrowsable;
	}

	/// <summary>
	/// Names the instance method (taking PropertyAttributes) that sets the property's attributes
	/// each time the grid reads the properties.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class PropertyAttributesProviderAttribute : Attribute
	{
		public readonly string MethodName;

		public PropertyAttributesProviderAttribute(string methodName)
		{
			MethodName = methodName;
		}
	}

	/// <summary>
	/// The place of a property in the grid, smallest first.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class PropertyOrderAttribute : Attribute
	{
		public readonly int Order;

		public PropertyOrderAttribute(int order)
		{
			Order = order;
		}
	}

	/// <summary>
	/// Gives the grid the object's properties in PropertyOrder, each with the category, display
	/// name, read-only state and visibility its PropertyAttributesProvider sets.
	/// </summary>
	public class PropertiesDeluxeTypeConverter : ExpandableObjectConverter
	{
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			List<PropertyDescriptor> shown = new List<PropertyDescriptor>();
			foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(value, attributes, true))
			{
				PropertyAttributes pa = new PropertyAttributes { Name = property.Name, Category = property.Category, DisplayName = property.DisplayName, IsReadOnly = property.IsReadOnly, IsBrowsable = property.IsBrowsable };
				PropertyAttributesProviderAttribute provider = (PropertyAttributesProviderAttribute)property.Attributes[typeof(PropertyAttributesProviderAttribute)];
				if (provider != null)
					value.GetType().GetMethod(provider.MethodName).Invoke(value, new object[] { pa });
				if (pa.IsBrowsable)
					shown.Add(new DeluxePropertyDescriptor(property, pa));
			}
			shown.Sort((a, b) => Order(a).CompareTo(Order(b)));
			return new PropertyDescriptorCollection(shown.ToArray());
		}

		private static int Order(PropertyDescriptor property)
		{
			PropertyOrderAttribute order = (PropertyOrderAttribute)property.Attributes[typeof(PropertyOrderAttribute)];
			return order == null ? int.MaxValue : order.Order;
		}

		private class DeluxePropertyDescriptor : PropertyDescriptor
		{
			private readonly PropertyDescriptor property;
			private readonly PropertyAttributes pa;

			public DeluxePropertyDescriptor(PropertyDescriptor property, PropertyAttributes pa) : base(property)
			{
				this.property = property;
				this.pa = pa;
			}

			public override string Category { get { return pa.Category; } }
			public override string DisplayName { get { return pa.DisplayName; } }
			public override bool IsReadOnly { get { return pa.IsReadOnly; } }
			public override Type ComponentType { get { return property.ComponentType; } }
			public override Type PropertyType { get { return property.PropertyType; } }
			public override TypeConverter Converter { get { return property.Converter; } }
			public override object GetEditor(Type editorBaseType) { return property.GetEditor(editorBaseType); }
			public override bool CanResetValue(object component) { return property.CanResetValue(component); }
			public override object GetValue(object component) { return property.GetValue(component); }
			public override void ResetValue(object component) { property.ResetValue(component); }

			/// <summary>
			/// Text typed for a text property goes through the property's converter first, as in
			/// .NET's grid (IPValidator refuses a malformed address there). Mono's grid would set the
			/// text directly and drops a refused value without a word, so the reason is shown here.
			/// </summary>
			public override void SetValue(object component, object value)
			{
				if (value is string && PropertyType == typeof(string))
				{
					try
					{
						value = Converter.ConvertFrom(new GridContext(component, this), CultureInfo.CurrentCulture, value);
					}
					catch (FormatException ex)
					{
						MessageBox.Show(ex.Message, GlobalData.TranslateManager.Localize("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
				}
				property.SetValue(component, value);
			}

			public override bool ShouldSerializeValue(object component) { return property.ShouldSerializeValue(component); }
		}

		private class GridContext : ITypeDescriptorContext
		{
			private readonly object instance;
			private readonly PropertyDescriptor property;

			public GridContext(object instance, PropertyDescriptor property)
			{
				this.instance = instance;
				this.property = property;
			}

			public IContainer Container { get { return null; } }
			public object Instance { get { return instance; } }
			public PropertyDescriptor PropertyDescriptor { get { return property; } }
			public object GetService(Type serviceType) { return null; }
			public bool OnComponentChanging() { return true; }
			public void OnComponentChanged() { }
		}
	}
}
