using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace JalreTia.PropertyGridExt
{
	/// <summary>
	/// Picks a folder.
	/// </summary>
	internal class DirectoryNameEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Starts from the current value. Cancel returns that value unchanged.
			using (FolderBrowserDialog dialog = new FolderBrowserDialog { Description = GlobalData.TranslateManager.Localize("SelectFolderLocation"), SelectedPath = (string)value })
				return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : value;
		}
	}

	/// <summary>
	/// Chooses some of a list of names; the value keeps them separated by commas.
	/// </summary>
	internal abstract class CheckedListEditor : UITypeEditor
	{
		protected abstract IEnumerable Items();

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			// A null value becomes a list holding one empty name. Matching is exact with no
			// trimming, so "a, b" does not tick "b".
			List<string> chosen = new List<string>(((string)value ?? "").Split(','));
			CheckedListBox list = new CheckedListBox { CheckOnClick = true };
			foreach (object item in Items())
				list.Items.Add(item, chosen.Contains(item.ToString()));
			// Blocks until the drop-down closes.
			service.DropDownControl(list);
			List<string> names = new List<string>();
			foreach (object item in list.CheckedItems)
				names.Add(item.ToString());
			// Names follow the order of Items(), not the old value. With nothing ticked the result
			// is "".
			return String.Join(",", names.ToArray());
		}
	}

	/// <summary>
	/// The warehouse's goods groups.
	/// </summary>
	internal class GroupsEditor : CheckedListEditor
	{
		/// <summary>
		/// Empty while either WHPro or WHGroups is null.
		/// </summary>
		protected override IEnumerable Items() { return GlobalData.WHPro != null && GlobalData.WHGroups != null ? GlobalData.WHGroups : new List<string>(); }
	}

	/// <summary>
	/// The warehouse's partner groups.
	/// </summary>
	internal class PartnersGroupsEditor : CheckedListEditor
	{
		protected override IEnumerable Items()
		{
			List<string> groups = new List<string>();
			// Queries the database each time the drop-down opens. There are no choices while WHPro
			// is null.
			if (GlobalData.WHPro != null)
				foreach (DataRow row in GlobalData.WHPro.dbApp.ExecuteDataset("SELECT Name FROM partnersgroups", "partnersgroups").Tables[0].Rows)
					groups.Add(row["Name"].ToString());
			return groups;
		}
	}

	/// <summary>
	/// The document types (MIOperation).
	/// </summary>
	internal class DocumentTypesEditor : CheckedListEditor
	{
		protected override IEnumerable Items() { return Enum.GetNames(typeof(MIOperation)); }
	}
}
