/*
 * Starts the application after a single-instance check and a license check, and supplies the
 * server names that a property grid offers as a closed dropdown.
 */
namespace JalreTia
{
    using System;
    using System.Data.Odbc;
    using System.Data.OleDb;
    using System.Windows.Forms;
	using System.Threading;
    using System.ComponentModel;

	using Telbebex.Common.CommonModule;
	using Telbebex.Data;

	using JalreTia;
    using JalreTia.PropertyGridExt;

    internal class ServerTypeConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) //var for combobox list
        {
            return true;
        }
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) //var for restricted combobox list
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Choices are the keys of GlobalData.ServerDictionary, read each time the list is
            // requested.
            return new StandardValuesCollection(GlobalData.ServerDictionary.Keys);
        }
    }

	class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
        static void Main()
		{
			Thread.Sleep(500);
			// Exits silently when another instance is running, before any styles or global data
			// are set up.
			if (CheckOneInstance.IsInstanceExist(false))
				return;

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			// GlobalData is set up before the license check; a failed check ends the program
			// without showing MainForm.
			GlobalData.Instance();
			if (!GlobalData.CheckLicense())
				return;
			System.Windows.Forms.Application.Run(new MainForm());
		}
	}
}
