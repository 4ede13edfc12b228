/*
 * Shows an unset string property as "<Default>" in a property grid, leaving other strings
 * unchanged.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace JalreTia.PropertyGridExt
{
    internal class DefaultStringConverter : StringConverter
    {

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            if (destType == typeof( string))
                return true;
            return false;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // Null or empty text gives "<Default>"; any other string is returned as it is.
            if ((string)value == "" || value == null || ((string)value).Length == 0)
                return "<Default>";
            else
                return value;
        }


    }

}
