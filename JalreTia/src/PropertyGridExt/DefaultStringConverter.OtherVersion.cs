/*
 * Shows "<Default>" in a property grid for a string value that is null or empty, and returns any
 * other value unchanged; only string is offered as a target type.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace JalreTia.PropertyGridExt
{
    #region DefaultStringConverter
    internal class DefaultStringConverter : StringConverter
    {

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            return destType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            if ((string)value == "" || (value == null) || (value.ToString().Length == 0))
                return "<Default>";
            else
                return value;
        }
    }
    #endregion
}
