/*
 * Shows a collection-valued property as fixed, localized placeholder text, so a property grid
 * displays "< Collection... >" instead of the contents.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Microsoft.Win32;

namespace JalreTia
{
    internal class CollectionTypeConverter : TypeConverter
    {

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            if (destType == typeof(string))
                return true;
            return false;
        }

        public override Object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, Object value, Type destType)
        {
            // The value is ignored: every collection, empty or null, gets the same text.
            return "< " + GlobalData.TranslateManager.Localize("Collection") + "... >";
        }

    }
}
