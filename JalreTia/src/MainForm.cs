using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace JalreTia
{
	/// <summary>
	/// The main window: the server sections with their state, the buttons that act on the chosen
	/// one, its settings in a grid, and the Actions, Settings and Help menus.
	/// </summary>
	public class MainForm : Form
	{
		private readonly ListView sectionsList = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false };
		private readonly PropertyGrid propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, PropertySort = PropertySort.Categorized, ToolbarVisible = false };
		private readonly GroupBox devicesBox = new GroupBox { Dock = DockStyle.Left, Width = 420 };
		private readonly GroupBox propertiesBox = new GroupBox { Dock = DockStyle.Fill };
		private readonly FlowLayoutPanel buttonsPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 64 };
		private readonly MenuStrip menu = new MenuStrip();
		/// <summary>
		/// Maps each control, menu item and column header to its translation key. ShowTexts casts
		/// every key to Control, ToolStripItem or ColumnHeader, so any other kind of key throws
		/// there.
		/// </summary>
		private readonly Dictionary<object, string> texts = new Dictionary<object, string>();
		/// <summary>
		/// Refreshes the Started column once a second, so it follows servers whose state changes
		/// without a button press here.
		/// </summary>
		private readonly System.Windows.Forms.Timer stateTimer = new System.Windows.Forms.Timer { Interval = 1000 };
		private readonly ToolStripMenuItem languageMenu;

		public MainForm()
		{
			Text = Application.ProductName;
			Size = new Size(1000, 600);
			StartPosition = FormStartPosition.CenterScreen;

			sectionsList.Columns.Add("", 170);
			sectionsList.Columns.Add("", 150);
			sectionsList.Columns.Add("", 90);
			texts[sectionsList.Columns[0]] = "ServerName";
			texts[sectionsList.Columns[1]] = "ServerType";
			texts[sectionsList.Columns[2]] = "Started";
			sectionsList.SelectedIndexChanged += delegate { SelectSection(); };

			AddButton("New", delegate { NewSection(); });
			AddButton("Edit", delegate { EditSection(); });
			AddButton("Delete", delegate { DeleteSection(); });
			AddButton("GetInfo", delegate { ShowInfo(); });
			// Start and Stop act on GlobalData.CurrentSection, which is "" when no row is
			// selected.
			AddButton("Start", delegate { GlobalData.ServerManager.StartServer(GlobalData.CurrentSection); ShowRun(); });
			AddButton("Stop", delegate { GlobalData.ServerManager.StopServer(GlobalData.CurrentSection); ShowRun(); });

			ToolStripMenuItem actions = AddMenu(menu.Items, "Actions", null);
			AddMenu(actions.DropDownItems, "StartAll", delegate { StartAll(); });
			AddMenu(actions.DropDownItems, "StopAll", delegate { StopAll(); });
			// Every server is stopped before any is started again.
			AddMenu(actions.DropDownItems, "RestartAll", delegate { StopAll(); StartAll(); });
			actions.DropDownItems.Add(new ToolStripSeparator());
			AddMenu(actions.DropDownItems, "Exit", delegate { Close(); });
			ToolStripMenuItem settings = AddMenu(menu.Items, "Settings", null);
			languageMenu = AddMenu(settings.DropDownItems, "Language", null);
			foreach (KeyValuePair<string, CultureInfo> culture in GlobalData.TranslateManager.supportedCultures)
			{
				CultureInfo ci = culture.Value;
				// ci is a new local on each pass, so each handler keeps its own culture. Tag lets
				// ShowTexts tick the active language.
				languageMenu.DropDownItems.Add(new ToolStripMenuItem(ci.NativeName, null, delegate { SetLanguage(ci); }) { Tag = ci });
			}
			ToolStripMenuItem help = AddMenu(menu.Items, "Help", null);
			AddMenu(help.DropDownItems, "Licensing", delegate { using (LicenseForm form = new LicenseForm()) form.ShowDialog(this); });

			propertyGrid.PropertyValueChanged += delegate { SectionChanged(); };
			devicesBox.Controls.Add(sectionsList);
			devicesBox.Controls.Add(buttonsPanel);
			propertiesBox.Controls.Add(propertyGrid);
			// Docked controls are laid out from the last one added. So the menu takes the top,
			// devicesBox the left, the splitter sits next to it, and propertiesBox fills the rest.
			// Changing the order of these adds moves them.
			Controls.Add(propertiesBox);
			Controls.Add(new Splitter { Dock = DockStyle.Left });
			Controls.Add(devicesBox);
			Controls.Add(menu);
			MainMenuStrip = menu;
			texts[devicesBox] = "DeviceCollection";
			texts[propertiesBox] = "DeviceProperties";

			stateTimer.Tick += delegate { ShowStates(); };
			stateTimer.Start();
			// Program.Main opens the window only once the licence check has passed.
			foreach (ServerSectionConfig section in GlobalData.SectionManager.ServerSections())
				if (section.AutoStart)
					GlobalData.ServerManager.StartServer(section.ServerId);
			// Runs after the auto-start, so the ShowRun inside ShowTexts already shows those
			// servers as started.
			ShowTexts();
			ShowSections();
		}

		private void AddButton(string key, EventHandler click)
		{
			Button button = new Button { Width = 128 };
			button.Click += click;
			texts[button] = key;
			buttonsPanel.Controls.Add(button);
		}

		private ToolStripMenuItem AddMenu(ToolStripItemCollection items, string key, EventHandler click)
		{
			ToolStripMenuItem item = new ToolStripMenuItem("", null, click);
			texts[item] = key;
			items.Add(item);
			return item;
		}

		/// <summary>
		/// Shows every text in the language of the thread's UI culture.
		/// </summary>
		private void ShowTexts()
		{
			foreach (KeyValuePair<object, string> text in texts)
			{
				string localized = GlobalData.TranslateManager.Localize(text.Value);
				// Anything that is neither a Control nor a ToolStripItem must be a ColumnHeader.
				if (text.Key is Control) ((Control)text.Key).Text = localized;
				else if (text.Key is ToolStripItem) ((ToolStripItem)text.Key).Text = localized;
				else ((ColumnHeader)text.Key).Text = localized;
			}
			// Language items are matched by culture name, so a neutral and a specific culture do
			// not tick each other.
			foreach (ToolStripMenuItem item in languageMenu.DropDownItems)
				item.Checked = ((CultureInfo)item.Tag).Name == Thread.CurrentThread.CurrentUICulture.Name;
			ShowRun();
		}

		private void SetLanguage(CultureInfo culture)
		{
			// Only this thread's UI culture changes. The name is stored as "Culture".
			Thread.CurrentThread.CurrentUICulture = culture;
			GlobalData.UpdateProperty("Culture", culture.Name);
			ShowTexts();
		}

		private void ShowSections()
		{
			sectionsList.Items.Clear();
			foreach (ServerSectionConfig section in GlobalData.SectionManager.ServerSections())
			{
				ListViewItem item = sectionsList.Items.Add(section.ServerName);
				item.Tag = section.ServerId;
				item.SubItems.Add(section.ServerType);
				item.SubItems.Add("");
				// Reselects the row of GlobalData.CurrentSection. SelectSection below then puts it
				// in the grid.
				item.Selected = section.ServerId == GlobalData.CurrentSection;
			}
			ShowStates();
			SelectSection();
		}

		private void ShowStates()
		{
			foreach (ListViewItem item in sectionsList.Items)
			{
				string state = GlobalData.TranslateManager.Localize(GlobalData.ServerManager.IsServerStarted((string)item.Tag) ? "Working" : "Stopped");
				// Writes and repaints only when the text differs, so a quiet tick costs no redraw.
				if (item.SubItems[2].Text != state)
				{
					item.SubItems[2].Text = state;
					sectionsList.Invalidate();
				}
			}
		}

		/// <summary>
		/// After servers start or stop: their states, and the grid (read-only while started).
		/// </summary>
		private void ShowRun()
		{
			ShowStates();
			propertyGrid.Refresh();
		}

		private void SelectSection()
		{
			// With no selection CurrentSection becomes "" and the grid gets whatever GetSection
			// returns for it.
			GlobalData.CurrentSection = sectionsList.SelectedItems.Count == 0 ? "" : (string)sectionsList.SelectedItems[0].Tag;
			propertyGrid.SelectedObject = GlobalData.SectionManager.GetSection(GlobalData.CurrentSection);
		}

		private void SectionChanged()
		{
			ServerSectionConfig section = (ServerSectionConfig)propertyGrid.SelectedObject;
			// Every single grid edit stamps the time and saves all sections. The list row then
			// follows the new name and type.
			section.LastUpdateTime = DateTime.Now;
			GlobalData.SectionManager.Save();
			foreach (ListViewItem item in sectionsList.SelectedItems)
			{
				item.Text = section.ServerName;
				item.SubItems[1].Text = section.ServerType;
			}
			propertyGrid.Refresh();
		}

		private void NewSection()
		{
			string name = AskName("New", "");
			if (name == null)
				return;
			// The new section becomes current before ShowSections, so its row comes up selected.
			GlobalData.CurrentSection = GlobalData.SectionManager.AddSection(name).ServerId;
			ShowSections();
		}

		private void EditSection()
		{
			ServerSectionConfig section = GlobalData.SectionManager.GetSection(GlobalData.CurrentSection);
			// With no section chosen, no dialog opens and nothing changes.
			string name = section == null ? null : AskName("Edit", section.ServerName);
			if (name == null)
				return;
			section.ServerName = name;
			GlobalData.SectionManager.Save();
			ShowSections();
		}

		private void DeleteSection()
		{
			if (GlobalData.SectionManager.GetSection(GlobalData.CurrentSection) == null)
				return;
			// The server goes before its section, and CurrentSection is cleared so no row stays
			// selected.
			GlobalData.ServerManager.RemoveServer(GlobalData.CurrentSection);
			GlobalData.SectionManager.RemoveSection(GlobalData.CurrentSection);
			GlobalData.CurrentSection = "";
			ShowSections();
		}

		private void ShowInfo()
		{
			DeviceServer server = GlobalData.ServerManager.GetCurrentServer();
			if (server != null)
				MessageBox.Show(server.ReportLog(), GlobalData.TranslateManager.Localize("Logs"));
		}

		private void StartAll()
		{
			foreach (ServerSectionConfig section in GlobalData.SectionManager.ServerSections())
				GlobalData.ServerManager.StartServer(section.ServerId);
			ShowRun();
		}

		private void StopAll()
		{
			foreach (ServerSectionConfig section in GlobalData.SectionManager.ServerSections())
				GlobalData.ServerManager.StopServer(section.ServerId);
			ShowRun();
		}

		/// <summary>
		/// Asks for a server's name; null when cancelled or left empty.
		/// </summary>
		private string AskName(string titleKey, string name)
		{
			using (Form dialog = new Form { Text = GlobalData.TranslateManager.Localize(titleKey), FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(320, 90), MinimizeBox = false, MaximizeBox = false })
			{
				Label label = new Label { Text = GlobalData.TranslateManager.Localize("Name"), Location = new Point(10, 14), AutoSize = true };
				TextBox box = new TextBox { Text = name, Location = new Point(100, 10), Width = 210 };
				Button ok = new Button { Text = GlobalData.TranslateManager.Localize("Ok"), DialogResult = DialogResult.OK, Location = new Point(150, 50) };
				Button cancel = new Button { Text = GlobalData.TranslateManager.Localize("Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(235, 50) };
				dialog.Controls.AddRange(new Control[] { label, box, ok, cancel });
				dialog.AcceptButton = ok;
				dialog.CancelButton = cancel;
				// The name is trimmed, so a name of only spaces counts as empty and gives null,
				// the same as Cancel.
				return dialog.ShowDialog(this) == DialogResult.OK && box.Text.Trim() != "" ? box.Text.Trim() : null;
			}
		}
	}
}
