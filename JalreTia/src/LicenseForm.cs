/*
 * Shows a serial derived from a stored user ID, accepts a 25-digit license typed in five boxes and
 * checks it with Licensing.CheckNumber. On success it writes encrypted values under HKCR\MSWM,
 * several split into halves across two registry values, plus flags under an HKLM settings key. The
 * static GetLicenseStatus reads those values back and reports a registered, trial, expired or
 * broken state; on first run it writes trial defaults, and on each trial call it raises a stored
 * launch counter. The static fields ln and key carry the decrypted license and the reordered user
 * ID between the status check, the timer, the form title and license removal. CheckHK repeats the
 * license check on hkTimer and reopens this form when the check fails.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using Telbebex.Common;
using System.Text;
using System.Globalization;

namespace JalreTia
{
	public class LicenseForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Passed as the third argument to CheckNumber; when true, btnOK_Click skips writing the
		/// license value itself.
		/// </summary>
		private bool update = false;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Panel contentPanel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lblLicenseNumber;
		private System.Windows.Forms.Label lblSerialNumber;
		private System.Windows.Forms.TextBox txtLN5;
		private System.Windows.Forms.TextBox txtLN4;
		private System.Windows.Forms.TextBox txtLN3;
		private System.Windows.Forms.TextBox txtLN2;
		private System.Windows.Forms.TextBox txtLN1;
		private System.Windows.Forms.TextBox txtSN5;
		private System.Windows.Forms.TextBox txtSN4;
		private System.Windows.Forms.TextBox txtSN3;
		private System.Windows.Forms.TextBox txtSN2;
		private System.Windows.Forms.TextBox txtSN1;
		private System.Windows.Forms.Label lblHyphen4;
		private System.Windows.Forms.Label lblHyphen3;
		private System.Windows.Forms.Label lblHyphen2;
		private System.Windows.Forms.Label lblHyphen1;
		private System.Windows.Forms.Label lblHyphen8;
		private System.Windows.Forms.Label lblHyphen7;
		private System.Windows.Forms.Label lblHyphen6;
		private System.Windows.Forms.Label lblHyphen5;
		private System.Windows.Forms.Label lblPrompt;
		private System.Windows.Forms.Label lblHeader;
        private Button RemoveLicense;

		/// <summary>
		/// Replaces designer texts with localized strings, so it must run after InitializeComponent
		/// has created the controls; btnOK keeps its designer text.
		/// </summary>
		void Translate()
		{
			btnCancel.Text = GlobalData.TranslateManager.Localize("licCancel");
			lblHeader.Text = GlobalData.TranslateManager.Localize("licHeader");
			lblLicenseNumber.Text = GlobalData.TranslateManager.Localize("licNumber");
			lblPrompt.Text = GlobalData.TranslateManager.Localize("licPrompt");
			lblSerialNumber.Text = GlobalData.TranslateManager.Localize("licSNumber");
            RemoveLicense.Text = GlobalData.TranslateManager.Localize("RemoveLicense");
		}
		
		/// <summary>
		/// Chains to the parameterless constructor, so the controls and translations exist before
		/// the flag is stored.
		/// </summary>
		public LicenseForm(bool update) : this()
		{
			this.update = update;
		}

		public LicenseForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			Translate();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Only the five license boxes are editable; the serial boxes are read-only. All ten boxes
		/// share the txt_KeyDown digit filter, and the other text and focus handlers are attached
		/// later in LicenseForm_Load.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseForm));
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblPrompt = new System.Windows.Forms.Label();
			this.lblHeader = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.contentPanel = new System.Windows.Forms.Panel();
			this.lblHyphen4 = new System.Windows.Forms.Label();
			this.lblHyphen3 = new System.Windows.Forms.Label();
			this.lblHyphen2 = new System.Windows.Forms.Label();
			this.lblHyphen1 = new System.Windows.Forms.Label();
			this.lblHyphen8 = new System.Windows.Forms.Label();
			this.lblHyphen7 = new System.Windows.Forms.Label();
			this.lblHyphen6 = new System.Windows.Forms.Label();
			this.lblHyphen5 = new System.Windows.Forms.Label();
			this.lblLicenseNumber = new System.Windows.Forms.Label();
			this.lblSerialNumber = new System.Windows.Forms.Label();
			this.txtLN5 = new System.Windows.Forms.TextBox();
			this.txtLN4 = new System.Windows.Forms.TextBox();
			this.txtLN3 = new System.Windows.Forms.TextBox();
			this.txtLN2 = new System.Windows.Forms.TextBox();
			this.txtLN1 = new System.Windows.Forms.TextBox();
			this.txtSN5 = new System.Windows.Forms.TextBox();
			this.txtSN4 = new System.Windows.Forms.TextBox();
			this.txtSN3 = new System.Windows.Forms.TextBox();
			this.txtSN2 = new System.Windows.Forms.TextBox();
			this.txtSN1 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.RemoveLicense = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.contentPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.lblPrompt);
			this.panel1.Controls.Add(this.lblHeader);
			this.panel1.Name = "panel1";
			// 
			// lblPrompt
			// 
			resources.ApplyResources(this.lblPrompt, "lblPrompt");
			this.lblPrompt.BackColor = System.Drawing.Color.Transparent;
			this.lblPrompt.Name = "lblPrompt";
			// 
			// lblHeader
			// 
			resources.ApplyResources(this.lblHeader, "lblHeader");
			this.lblHeader.BackColor = System.Drawing.Color.Transparent;
			this.lblHeader.Name = "lblHeader";
			// 
			// panel2
			// 
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Controls.Add(this.RemoveLicense);
			this.panel2.Controls.Add(this.btnOK);
			this.panel2.Controls.Add(this.btnCancel);
			this.panel2.Name = "panel2";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// contentPanel
			// 
			this.contentPanel.BackColor = System.Drawing.SystemColors.Control;
			this.contentPanel.BackgroundImage = global::JalreTia.Properties.Resources.registr_form;
			resources.ApplyResources(this.contentPanel, "contentPanel");
			this.contentPanel.Controls.Add(this.lblHyphen4);
			this.contentPanel.Controls.Add(this.lblHyphen3);
			this.contentPanel.Controls.Add(this.lblHyphen2);
			this.contentPanel.Controls.Add(this.lblHyphen1);
			this.contentPanel.Controls.Add(this.lblHyphen8);
			this.contentPanel.Controls.Add(this.lblHyphen7);
			this.contentPanel.Controls.Add(this.lblHyphen6);
			this.contentPanel.Controls.Add(this.lblHyphen5);
			this.contentPanel.Controls.Add(this.lblLicenseNumber);
			this.contentPanel.Controls.Add(this.lblSerialNumber);
			this.contentPanel.Controls.Add(this.txtLN5);
			this.contentPanel.Controls.Add(this.txtLN4);
			this.contentPanel.Controls.Add(this.txtLN3);
			this.contentPanel.Controls.Add(this.txtLN2);
			this.contentPanel.Controls.Add(this.txtLN1);
			this.contentPanel.Controls.Add(this.txtSN5);
			this.contentPanel.Controls.Add(this.txtSN4);
			this.contentPanel.Controls.Add(this.txtSN3);
			this.contentPanel.Controls.Add(this.txtSN2);
			this.contentPanel.Controls.Add(this.txtSN1);
			this.contentPanel.Controls.Add(this.label1);
			this.contentPanel.Controls.Add(this.label2);
			this.contentPanel.Name = "contentPanel";
			// 
			// lblHyphen4
			// 
			resources.ApplyResources(this.lblHyphen4, "lblHyphen4");
			this.lblHyphen4.BackColor = System.Drawing.Color.Transparent;
			this.lblHyphen4.ForeColor = System.Drawing.Color.Black;
			this.lblHyphen4.Name = "lblHyphen4";
			// 
			// lblHyphen3
			// 
			resources.ApplyResources(this.lblHyphen3, "lblHyphen3");
			this.lblHyphen3.BackColor = System.Drawing.Color.Transparent;
			this.lblHyphen3.ForeColor = System.Drawing.Color.Black;
			this.lblHyphen3.Name = "lblHyphen3";
			// 
			// lblHyphen2
			// 
			resources.ApplyResources(this.lblHyphen2, "lblHyphen2");
			this.lblHyphen2.BackColor = System.Drawing.Color.Transparent;
			this.lblHyphen2.ForeColor = System.Drawing.Color.Black;
			this.lblHyphen2.Name = "lblHyphen2";
			// 
			// lblHyphen1
			// 
			resources.ApplyResources(this.lblHyphen1, "lblHyphen1");
			this.lblHyphen1.BackColor = System.Drawing.Color.Transparent;
			this.lblHyphen1.ForeColor = System.Drawing.Color.Black;
			this.lblHyphen1.Name = "lblHyphen1";
			// 
			// lblHyphen8
			// 
			resources.ApplyResources(this.lblHyphen8, "lblHyphen8");
			this.lblHyphen8.BackColor = System.Drawing.Color.Transparent;
			this.lblHyphen8.ForeColor = System.Drawing.Color.Black;
			this.lblHyphen8.Name = "lblHyphen8";
			// 
			// lblHyphen7
			// 
			resources.ApplyResources(this.lblHyphen7, "lblHyphen7");
			this.lblHyphen7.BackColor = System.Drawing.Color.Transparent;
			this.lblHyphen7.ForeColor = System.Drawing.Color.Black;
			this.lblHyphen7.Name = "lblHyphen7";
			// 
			// lblHyphen6
			// 
			resources.ApplyResources(this.lblHyphen6, "lblHyphen6");
			this.lblHyphen6.BackColor = System.Drawing.Color.Transparent;
			this.lblHyphen6.ForeColor = System.Drawing.Color.Black;
			this.lblHyphen6.Name = "lblHyphen6";
			// 
			// lblHyphen5
			// 
			resources.ApplyResources(this.lblHyphen5, "lblHyphen5");
			this.lblHyphen5.BackColor = System.Drawing.Color.Transparent;
			this.lblHyphen5.ForeColor = System.Drawing.Color.Black;
			this.lblHyphen5.Name = "lblHyphen5";
			// 
			// lblLicenseNumber
			// 
			resources.ApplyResources(this.lblLicenseNumber, "lblLicenseNumber");
			this.lblLicenseNumber.BackColor = System.Drawing.Color.Transparent;
			this.lblLicenseNumber.ForeColor = System.Drawing.Color.Black;
			this.lblLicenseNumber.Name = "lblLicenseNumber";
			// 
			// lblSerialNumber
			// 
			resources.ApplyResources(this.lblSerialNumber, "lblSerialNumber");
			this.lblSerialNumber.BackColor = System.Drawing.Color.Transparent;
			this.lblSerialNumber.ForeColor = System.Drawing.Color.Black;
			this.lblSerialNumber.Name = "lblSerialNumber";
			// 
			// txtLN5
			// 
			resources.ApplyResources(this.txtLN5, "txtLN5");
			this.txtLN5.Name = "txtLN5";
			this.txtLN5.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
			// 
			// txtLN4
			// 
			resources.ApplyResources(this.txtLN4, "txtLN4");
			this.txtLN4.Name = "txtLN4";
			this.txtLN4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
			// 
			// txtLN3
			// 
			resources.ApplyResources(this.txtLN3, "txtLN3");
			this.txtLN3.Name = "txtLN3";
			this.txtLN3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
			// 
			// txtLN2
			// 
			resources.ApplyResources(this.txtLN2, "txtLN2");
			this.txtLN2.Name = "txtLN2";
			this.txtLN2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
			// 
			// txtLN1
			// 
			resources.ApplyResources(this.txtLN1, "txtLN1");
			this.txtLN1.Name = "txtLN1";
			this.txtLN1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
			// 
			// txtSN5
			// 
			resources.ApplyResources(this.txtSN5, "txtSN5");
			this.txtSN5.Name = "txtSN5";
			this.txtSN5.ReadOnly = true;
			this.txtSN5.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
			// 
			// txtSN4
			// 
			resources.ApplyResources(this.txtSN4, "txtSN4");
			this.txtSN4.Name = "txtSN4";
			this.txtSN4.ReadOnly = true;
			this.txtSN4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
			// 
			// txtSN3
			// 
			resources.ApplyResources(this.txtSN3, "txtSN3");
			this.txtSN3.Name = "txtSN3";
			this.txtSN3.ReadOnly = true;
			this.txtSN3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
			// 
			// txtSN2
			// 
			resources.ApplyResources(this.txtSN2, "txtSN2");
			this.txtSN2.Name = "txtSN2";
			this.txtSN2.ReadOnly = true;
			this.txtSN2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
			// 
			// txtSN1
			// 
			resources.ApplyResources(this.txtSN1, "txtSN1");
			this.txtSN1.Name = "txtSN1";
			this.txtSN1.ReadOnly = true;
			this.txtSN1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
			// 
			// label1
			// 
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label3
			// 
			this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// RemoveLicense
			// 
			resources.ApplyResources(this.RemoveLicense, "RemoveLicense");
			this.RemoveLicense.Name = "RemoveLicense";
			this.RemoveLicense.UseVisualStyleBackColor = true;
			this.RemoveLicense.Click += new System.EventHandler(this.RemoveLicense_Click);
			// 
			// LicenseForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.label3);
			this.Controls.Add(this.contentPanel);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.MinimizeBox = false;
			this.Name = "LicenseForm";
			this.Load += new System.EventHandler(this.LicenseForm_Load);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.contentPanel.ResumeLayout(false);
			this.contentPanel.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Rebuilds the user ID from two registry halves, turns it into a 25-character serial with
		/// GenTN and shows it in five groups of five, then wires up focus and auto-advance
		/// behaviour.
		/// </summary>
		private void LicenseForm_Load(object sender, System.EventArgs e)
		{
			Licensing lic = new Licensing();
			string userid = null;
			// CreateSubKey creates a key when it is missing, so these calls return a key even on a
			// clean machine; an absent record shows up as a null value instead.
			RegistryKey meta1Key = Registry.ClassesRoot.CreateSubKey("MSWM\\Common\\{3F7E31AD-F649-4EAC-9928-7F4DBB1F57D7}");
			RegistryKey meta2Key = Registry.ClassesRoot.CreateSubKey("MSWM\\Common\\{CF09A789-A168-400B-87B7-269FA26A0620}");
			// Both halves must exist, because the record was encrypted as one string and split in
			// two when it was written.
			if ((meta1Key.GetValue("Callback") != null)&&(meta2Key.GetValue("Callback") != null))
			{
				try
				{
					string data = meta1Key.GetValue("Callback").ToString() + meta2Key.GetValue("Callback").ToString();
					data = Telbebex.Common.Crypto.DecryptText(data);
					if (data != "Bad Data")
					{
						// The parse only validates that the text after the 9-character prefix
						// "LNumber: " is numeric; a failure lands in the empty catch and leaves
						// userid null.
						long.Parse(data.Substring(9));
						userid = data.Substring(9);
					}
				}
				catch {}
			}
			else
			{
				// Application.Exit does not return from this method, so the Close calls and the
				// serial generation below still run.
				MessageBox.Show("Invalid user ID", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				Application.Exit();
			}
			meta1Key.Close();
			meta2Key.Close();

			try 
			{
				// Each Substring throws if the serial is shorter than 25 characters, and that
				// sends control to the same error-and-exit path.
				string serial = lic.GenTN(userid);
				txtSN1.Text = serial.Substring(0,5);
				txtSN2.Text = serial.Substring(5,5);
				txtSN3.Text = serial.Substring(10,5);
				txtSN4.Text = serial.Substring(15,5);
				txtSN5.Text = serial.Substring(20,5);
			}
			catch
			{
				MessageBox.Show("Invalid user ID", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				Application.Exit();
			}

			// The serial boxes are display-only; moving focus to OK keeps the caret out of them.
			txtSN1.GotFocus += new EventHandler(txtLN_GotFocus);
			txtSN2.GotFocus += new EventHandler(txtLN_GotFocus);
			txtSN3.GotFocus += new EventHandler(txtLN_GotFocus);
			txtSN4.GotFocus += new EventHandler(txtLN_GotFocus);
			txtSN5.GotFocus += new EventHandler(txtLN_GotFocus);

			// Filling a box to 5 characters moves focus to the next one; txtLN5 is last, so it has
			// no handler.
			txtLN1.TextChanged += new EventHandler(txtLN1_TextChanged);
			txtLN2.TextChanged += new EventHandler(txtLN2_TextChanged);
			txtLN3.TextChanged += new EventHandler(txtLN3_TextChanged);
			txtLN4.TextChanged += new EventHandler(txtLN4_TextChanged);

			// A Backspace in an already empty box moves back to the previous one.
			txtLN2.KeyDown += new KeyEventHandler(txtLN2_KeyDown);
			txtLN3.KeyDown += new KeyEventHandler(txtLN3_KeyDown);
			txtLN4.KeyDown += new KeyEventHandler(txtLN4_KeyDown);
			txtLN5.KeyDown += new KeyEventHandler(txtLN5_KeyDown);

			// key is filled by GetLicenseStatus, so the title shows only "№" when no status check
			// has set it.
			this.Text = "JalreTia №" + key;
		}

		private void txtLN_GotFocus(object sender, EventArgs e)
		{
			btnOK.Focus();
		}

		private void txtLN1_TextChanged(object sender, EventArgs e)
		{
			if (txtLN1.Text.Length == 5)
				txtLN2.Focus();
		}
		private void txtLN2_TextChanged(object sender, EventArgs e)
		{
			if (txtLN2.Text.Length == 5)
				txtLN3.Focus();
		}
		private void txtLN3_TextChanged(object sender, EventArgs e)
		{
			if (txtLN3.Text.Length == 5)
				txtLN4.Focus();
		}
		private void txtLN4_TextChanged(object sender, EventArgs e)
		{
			if (txtLN4.Text.Length == 5)
				txtLN5.Focus();
		}

		private void txtLN2_KeyDown(object sender, KeyEventArgs e)
		{
			if ((txtLN2.Text.Length == 0) && (e.KeyCode == Keys.Back))
				txtLN1.Focus();
		}
		private void txtLN3_KeyDown(object sender, KeyEventArgs e)
		{
			if ((txtLN3.Text.Length == 0) && (e.KeyCode == Keys.Back))
				txtLN2.Focus();
		}
		private void txtLN4_KeyDown(object sender, KeyEventArgs e)
		{
			if ((txtLN4.Text.Length == 0) && (e.KeyCode == Keys.Back))
				txtLN3.Focus();
		}
		/// <summary>
		/// Enter in the last box submits; Handled stops the TextBox from processing the key itself.
		/// </summary>
		private void txtLN5_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				e.Handled = true;
				btnOK.Focus();
				btnOK_Click(sender, new EventArgs());
			}
			else if ((txtLN5.Text.Length == 0) && (e.KeyCode == Keys.Back))
				txtLN4.Focus();
		}

		/// <summary>
		/// Lets editing and navigation keys and any Ctrl combination through, and suppresses every
		/// other key that is not a top-row or numpad digit. KeyData includes modifiers, so Shift+5
		/// gives D5|Shift, which is above D9, and it is blocked.
		/// </summary>
		private void txt_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyData != Keys.Enter && 
				e.KeyData != Keys.Escape &&
				e.KeyData != Keys.Back &&
				e.KeyData != Keys.Delete &&
				e.KeyData != Keys.Up &&
				e.KeyData != Keys.Down &&
				e.KeyData != Keys.Left &&
				e.KeyData != Keys.Right &&
				e.KeyData != Keys.Home &&
				e.KeyData != Keys.End &&
				e.KeyData != Keys.Insert &&
				e.Control != true)
			{ 
				if ((e.KeyData < Keys.D0 || e.KeyData > Keys.D9) && 
					(e.KeyData < Keys.NumPad0 || e.KeyData > Keys.NumPad9))
				{
					e.Handled = true;
					e.SuppressKeyPress = true;
				}
			}
		}

		/// <summary>
		/// Validates the typed license against the displayed serial; on success it stores the
		/// registration and closes with DialogResult.OK.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			string license = "";
			license += txtLN1.Text;
			license += txtLN2.Text;
			license += txtLN3.Text;
			license += txtLN4.Text;
			license += txtLN5.Text;

			// Only the total length is checked, so uneven boxes such as 4+5+5+5+6 characters still
			// pass this test.
			if (license.Length != 25)
			{
				MessageBox.Show(GlobalData.TranslateManager.Localize("MB_INVALID_REG_NUMBER"), GlobalData.TranslateManager.Localize("MBC_ATTENTION"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			Cursor.Current = Cursors.WaitCursor;
			Cursor.Show();

			Licensing lic = new Licensing();
			string serial = txtSN1.Text + txtSN2.Text + txtSN3.Text + txtSN4.Text + txtSN5.Text;
			bool isValid = false;
			try
			{
				System.Threading.Thread.Sleep(100);
				// CheckNumber returns a string, and the license counts as valid only when that
				// string equals the serial; any exception counts as invalid.
				isValid = lic.CheckNumber(license, serial, update) == serial;
			}
			catch
			{
				isValid = false;
			}

			if (isValid)
			{
				// write info to registry
				RegistryKey meta1Key = Registry.ClassesRoot.CreateSubKey("MSWM");
				RegistryKey meta2Key;

				meta2Key = meta1Key.CreateSubKey(@"MP3\CLSID");
				meta2Key.SetValue("Ref", @"{3D477F32-B4E9-406D-B441-027ABBD0E59F}");
				meta2Key.Close();

				// The version text drops its second dot: IndexOf('.', 3) finds the dot at index 4
				// in "3.07.033", giving "3.07033". GetLicenseStatus builds the same marker and
				// compares it exactly.
				string crypt = "{02D917E3-C6E1-4878-8ECF-6D2947E82F7E} Registered v." + "3.07.033".Remove("3.07.033".IndexOf('.', 3), 1);
				crypt = Crypto.EncryptText(crypt);
				string registered = crypt;

				meta2Key = meta1Key.CreateSubKey(@"AVI\CLSID");
				meta2Key.SetValue("Ref", @"{3D477F32-B4E9-406D-B441-027ABBD0E59F}");
				// The second half of the encrypted marker goes here and the first half goes to the
				// {08519776…} key below; GetLicenseStatus joins them as first half + second half,
				// so the two must stay in step.
				meta2Key.SetValue("Manipulator", crypt.Substring(crypt.Length/2));
				meta2Key.Close();

				crypt = Crypto.EncryptText(@"{8CFA0A46-ECBB-43FE-947B-BFD3F667D7BF}");
				meta2Key = meta1Key.CreateSubKey(@"Common\{A630AF48-50FA-4297-B9AC-94C224529A69}");
				meta2Key.SetValue("Callback", crypt);
				meta2Key.Close();

				// GetLicenseStatus decrypts this value into ln.
				crypt = Crypto.EncryptText(license);
				meta2Key = meta1Key.CreateSubKey(@"Common\{D2B338EC-1B82-45C7-9659-4EC14032CED4}");
				//for update files we don't need a license key
				if (!update)
					meta2Key.SetValue("Callback", crypt);
				meta2Key.Close();

				crypt = Crypto.EncryptText(@"{56CE3633-C66B-4614-B2BB-D566C00EDE9F}");
				meta2Key = meta1Key.CreateSubKey(@"Common\{294936C7-955F-4026-A723-B9820AB929CC}");
				// GetLicenseStatus only tests values such as this one for presence, so their
				// content is not read back.
				meta2Key.SetValue("Callback", crypt.Substring(crypt.Length/2));
				meta2Key.Close();

				crypt = Crypto.EncryptText(@"{C8BEECF9-A21A-41D0-9342-7BD5D2AD9120}");
				meta2Key = meta1Key.CreateSubKey(@"Common\{44004A91-B552-423F-8EAB-758878B65DDB}");
				meta2Key.SetValue("Callback", crypt);
				meta2Key.Close();

				crypt = Crypto.EncryptText(@"{BE2B7460-C3B0-4413-B708-59DF1CC23AF1}");
				meta2Key = meta1Key.CreateSubKey(@"Common\{9D3E03C3-5094-4D5C-A57D-CFB53CA14672}");
				meta2Key.SetValue("Callback", crypt.Substring(crypt.Length/2));
				meta2Key.Close();

				crypt = registered.Substring(0, registered.Length/2);
				meta2Key = meta1Key.CreateSubKey(@"Common\{08519776-CAE3-4FA2-9AFD-AD3DC2D7F63B}");
				meta2Key.SetValue("Callback", crypt);
				meta2Key.Close();

				crypt = Crypto.EncryptText(@"{F748CBC1-F046-4342-A2DA-2AE00F057C68}");
				meta2Key = meta1Key.CreateSubKey(@"Common\{16FDB2A1-3C6C-4130-990C-771AB1B1E1DA}");
				meta2Key.SetValue("Callback", crypt.Substring(crypt.Length/2));
				meta2Key.Close();

				// The user ID record is split across the two keys that LicenseForm_Load and
				// GetLicenseStatus join and decrypt, and they skip the 9-character "LNumber: "
				// prefix.
				crypt = Crypto.EncryptText("LNumber: " + lic.ExtractUserID(license, serial));
				meta2Key = meta1Key.CreateSubKey(@"Common\{3F7E31AD-F649-4EAC-9928-7F4DBB1F57D7}");
				meta2Key.SetValue("Callback", crypt.Substring(0, crypt.Length/2));
				meta2Key.Close();

				meta2Key = meta1Key.CreateSubKey(@"Common\{CF09A789-A168-400B-87B7-269FA26A0620}");
				meta2Key.SetValue("Callback", crypt.Substring(crypt.Length/2));
				meta2Key.Close();

				meta1Key.Close();
				
				// autorun
				string ustr = Crypto.EncryptText(registered.Substring(registered.Length/2));
				meta1Key = Registry.LocalMachine.CreateSubKey(@"Software\Telbebex\Utility Center");
				meta1Key.SetValue("ServerState", true, RegistryValueKind.DWord);
				meta1Key.SetValue("AutoStartServer", true, RegistryValueKind.DWord);
				meta1Key.SetValue("HiddenState", 3, RegistryValueKind.DWord);
				meta1Key.SetValue("Meta1", "ASH" + ustr.Substring(0, 2));
				meta1Key.SetValue("Meta2", "BSH" + ustr.Substring(5, 2));
				meta1Key.SetValue("Meta3", "FFH" + ustr.Substring(7, 2));
				meta1Key.SetValue("Meta4", "GVC" + ustr.Substring(3, 2));
				meta1Key.SetValue("Meta5", "EQS" + ustr.Substring(2, 2));
				meta1Key.SetValue("Meta6", "AFRd+");
				meta1Key.Close();

				// Hidden check-out
				string cs = Math.PI.ToString();
				lic.bLogSqr(license, ref cs);
				if (cs == (Math.PI*2).ToString())
				{
					ln = license;

					// The Enabled guard stops the Tick handler from being attached a second time
					// while the timer is already running.
					if (!hkTimer.Enabled)
					{
						hkTimer.Interval = 900000;
						hkTimer.Enabled = true;
						hkTimer.Tick += new EventHandler(hkTimer_Tick);
					}
				}

				MessageBox.Show(GlobalData.TranslateManager.Localize("MB_REG_SUCCESSFUL"), GlobalData.TranslateManager.Localize("MBC_INFORMATION"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				// CheckHK relies on this result: a dialog that ends with Cancel makes it exit the
				// application.
				DialogResult = DialogResult.OK;
				Close();
			}
			else
			{
				MessageBox.Show(GlobalData.TranslateManager.Localize("MB_INVALID_REG_NUMBER"), GlobalData.TranslateManager.Localize("MBC_ATTENTION"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			// The early return above leaves before the wait cursor is set, so the cursor is reset
			// only on this path.
			Cursor.Current = Cursors.Default;
			Cursor.Hide();
		}

		/// <summary>
		/// A WinForms Timer shared by all instances; it ticks on the UI thread, so CheckHK can show
		/// dialogs from it.
		/// </summary>
		public static Timer hkTimer = new Timer();
		/// <summary>
		/// The decrypted license; RemoveLicense_Click acts only when it is longer than 20
		/// characters.
		/// </summary>
		public static string ln = "";
		/// <summary>
		/// The reordered user ID, shown in the form title and used by RemoveLicense_Click.
		/// </summary>
		public static string key = "";

		static void hkTimer_Tick(object sender, EventArgs e)
		{
			CheckHK();
		}

		/// <returns>1 - successfull, 0 - license registration began, -1 - trial period expired, -2 - unable to check</returns>
		public static int GetLicenseStatus()
		{
			// Callers that do not need the user ID get it discarded.
			string userID = "";
			return GetLicenseStatus(ref userID);
		}

		/// <returns>1 - successfull, 0 - license registration began, -1 - trial period expired, -2 - unable to check</returns>
		public static int GetLicenseStatus(ref string userID)
		{
			// read autorun flags
			RegistryKey ukey = Registry.LocalMachine.CreateSubKey(@"Software\Telbebex\Utility Center");
			// Reads every piece of the record first and classifies it afterwards. Besides the
			// documented codes, this method also returns 2 when the license cannot be decrypted or
			// the hidden check fails. The three DWORD casts require the stored values to be
			// integers.
			if (ukey.GetValue("ServerState") != null)
			{
				int ss = (int) ukey.GetValue("ServerState");
			}
			if (ukey.GetValue("AutoStartServer") != null)
			{
				int ass = (int) ukey.GetValue("AutoStartServer");
			}
			if (ukey.GetValue("HiddenState") != null)
			{
				int hs = (int) ukey.GetValue("HiddenState");
			}
			string am1 = (string) ukey.GetValue("Meta1");
			string am2 = (string) ukey.GetValue("Meta2");
			string am3 = (string) ukey.GetValue("Meta3");
			string am4 = (string) ukey.GetValue("Meta4");
			string am5 = (string) ukey.GetValue("Meta5");
			string am6 = (string) ukey.GetValue("Meta6");
			ukey.Close();
			
			// read values from registry
			RegistryKey meta1Key = Registry.ClassesRoot.CreateSubKey("MSWM");
			RegistryKey meta2Key;
			meta2Key = meta1Key.CreateSubKey(@"MP3\CLSID");
			string str00 = (string) meta2Key.GetValue("Ref");
			meta2Key.Close();
			meta2Key = meta1Key.CreateSubKey(@"AVI\CLSID");
			string str0 = (string) meta2Key.GetValue("Ref");
			string str1 = (string) meta2Key.GetValue("Manipulator");
			meta2Key.Close();
			meta2Key = meta1Key.CreateSubKey(@"Common\{A630AF48-50FA-4297-B9AC-94C224529A69}");
			string str2 = (string) meta2Key.GetValue("Callback");
			meta2Key.Close();
			meta2Key = meta1Key.CreateSubKey(@"Common\{D2B338EC-1B82-45C7-9659-4EC14032CED4}");
			string str3 = (string) meta2Key.GetValue("Callback");
			meta2Key.Close();
			meta2Key = meta1Key.CreateSubKey(@"Common\{294936C7-955F-4026-A723-B9820AB929CC}");
			string str4 = (string) meta2Key.GetValue("Callback");
			meta2Key.Close();
			meta2Key = meta1Key.CreateSubKey(@"Common\{44004A91-B552-423F-8EAB-758878B65DDB}");
			string str5 = (string) meta2Key.GetValue("Callback");
			meta2Key.Close();
			meta2Key = meta1Key.CreateSubKey(@"Common\{9D3E03C3-5094-4D5C-A57D-CFB53CA14672}");
			string str6 = (string) meta2Key.GetValue("Callback");
			meta2Key.Close();
			meta2Key = meta1Key.CreateSubKey(@"Common\{08519776-CAE3-4FA2-9AFD-AD3DC2D7F63B}");
			string str7 = (string) meta2Key.GetValue("Callback");
			meta2Key.Close();
			meta2Key = meta1Key.CreateSubKey(@"Common\{16FDB2A1-3C6C-4130-990C-771AB1B1E1DA}");
			string str8 = (string) meta2Key.GetValue("Callback");
			meta2Key.Close();
			meta1Key.Close();

			// check for exist registry
			if ((am1 == null)||(am2 == null)||(am3 == null)||(am4 == null)||(am5 == null)||(am6 == null)||
				(str00 == null)||(str1 == null)||(str2 == null)||(str3 == null)||(str4 == null)||(str5 == null)||
				(str6 == null)||(str7 == null)||(str8 == null)) 
			{
				// The check is all or nothing: a partial set returns -2, and a completely empty
				// set is treated as first run, which writes trial defaults and returns 0. str0
				// takes part in neither test.
				if ((am1 != null)||(am2 != null)||(am3 != null)||(am4 != null)||(am5 != null)||(am6 != null)||
					(str00 != null)||(str1 != null)||(str2 != null)||(str3 != null)||(str4 != null)||(str5 != null)||
					(str6 != null)||(str7 != null)||(str8 != null)) 
				{
					return -2;
				}
				else
				{
					WriteDefaults();
					return 0;
				}
			}
			else
			{
				// Joins the marker halves in the same order they were written, and the code treats
				// the text "Bad Data" as a failed decryption.
				string data = Crypto.DecryptText(str7 + str1);
				ln = Crypto.DecryptText(str3);
				string ckey = "{02D917E3-C6E1-4878-8ECF-6D2947E82F7E} Registered v." + "3.07.033".Remove("3.07.033".IndexOf('.', 3), 1);
				
				if (data == "Bad Data")
				{
					return -2;
				}
				else if (data == ckey)
				{
					// read UserID
					Licensing lic = new Licensing();
					// Same user ID reconstruction as LicenseForm_Load, followed by a fixed
					// reordering of six digits.
					RegistryKey meta5Key = Registry.ClassesRoot.CreateSubKey(@"MSWM\Common\{3F7E31AD-F649-4EAC-9928-7F4DBB1F57D7}");
					RegistryKey meta6Key = Registry.ClassesRoot.CreateSubKey(@"MSWM\Common\{CF09A789-A168-400B-87B7-269FA26A0620}");
					
					if ((meta5Key.GetValue("Callback") != null)&&(meta6Key.GetValue("Callback") != null))
					{
						try
						{
							string crldata = meta5Key.GetValue("Callback").ToString() + meta6Key.GetValue("Callback").ToString();
							crldata = Telbebex.Common.Crypto.DecryptText(crldata);
							if (crldata != "Bad Data")
							{
								long.Parse(crldata.Substring(9));
								userID = crldata.Substring(9);
							}
							// The digits are taken in index order 5,2,3,0,4,1, so "123456" becomes
							// "634152". Fewer than 6 characters, or a null userID, throws into the
							// empty catch and leaves key unchanged.
							userID = userID.Substring(5, 1) + userID.Substring(2, 1) + userID.Substring(3, 1) 
								+ userID.Substring(0, 1) + userID.Substring(4, 1) + userID.Substring(1, 1);
						    key = userID;
						}
						catch {}
					}
					meta5Key.Close();
					meta6Key.Close();
					
					if (ln == "Bad Data")
						return 2;

					// Hidden check-out
					string cs = Math.PI.ToString();
					lic.bLogSqr(ln, ref cs);
					bool res = false;
					// On a pass, CheckHK runs at once, and its Extended result decides between 1
					// and 2.
					if (cs == (Math.PI*2).ToString())
					{
						if (!hkTimer.Enabled)
						{
							hkTimer.Interval = 900000;
							hkTimer.Enabled = true;
							hkTimer.Tick += new EventHandler(hkTimer_Tick);
						}
						res = CheckHK();
					}
					if (res)
						return 1;
					else 
						return 2;
				}
				else if (data.IndexOf(@"{02D917E3-C6E1-4878-8ECF-6D2947E82F7E} Registered v.") != -1)
				{
					// remove version
					string tmpdata = data.Substring(@"{02D917E3-C6E1-4878-8ECF-6D2947E82F7E} Registered v.".Length);
					// Handles a marker from another version: the text after the prefix is parsed
					// as a number, such as "3.07020", which becomes 3.0702.
					double dtmpdata = 0;
					try
					{
						dtmpdata = double.Parse(tmpdata, NumberFormatInfo.InvariantInfo);
					}
					catch 
					{
					}
					// A parse failure leaves 0, so unparsable text and a literal zero both return
					// -2.
					if (dtmpdata == 0)
						return -2;

					// The threshold goes through the same dot removal as the marker and becomes
					// 3.07001; lower versions return -2, while equal or higher ones continue.
					if (dtmpdata < double.Parse("3.07.001".Remove("3.07.001".IndexOf('.', 3), 1), NumberFormatInfo.InvariantInfo))
						return -2;

					// read UserID
					RegistryKey meta5Key = Registry.ClassesRoot.CreateSubKey(@"MSWM\Common\{3F7E31AD-F649-4EAC-9928-7F4DBB1F57D7}");
					RegistryKey meta6Key = Registry.ClassesRoot.CreateSubKey(@"MSWM\Common\{CF09A789-A168-400B-87B7-269FA26A0620}");
					if ((meta5Key.GetValue("Callback") != null)&&(meta6Key.GetValue("Callback") != null))
					{
						try
						{
							string crldata = meta5Key.GetValue("Callback").ToString() + meta6Key.GetValue("Callback").ToString();
							crldata = Telbebex.Common.Crypto.DecryptText(crldata);
							if (crldata != "Bad Data")
							{
								long.Parse(crldata.Substring(9));
								userID = crldata.Substring(9);
							}
							userID = userID.Substring(5, 1) + userID.Substring(2, 1) + userID.Substring(3, 1) 
								+ userID.Substring(0, 1) + userID.Substring(4, 1) + userID.Substring(1, 1);
							key = userID;
						}
						catch {}
					}
					meta5Key.Close();
					meta6Key.Close();
					
					if (ln == "Bad Data")
						return 2;

					// Hidden check-out
					Licensing lic = new Licensing();
					string cs = Math.PI.ToString();
					lic.bLogSqr(ln, ref cs);
					bool res = false;
					if (cs == (Math.PI*2).ToString())
					{
						if (!hkTimer.Enabled)
						{
							hkTimer.Interval = 900000;
							hkTimer.Enabled = true;
							hkTimer.Tick += new EventHandler(hkTimer_Tick);
						}
						res = CheckHK();
					}
					if (res)
						return 1;
					else 
						return 2;
				}
				else if (data.IndexOf("Nolicense") != -1)
				{
					// Check Expiry Date
					string ds = data.Substring(3, 1) + data.Substring(12, 1) + "/" 
						+ data.Substring(15, 1) + data.Substring(29, 1) + "/"
						+ data.Substring(6, 1) + data.Substring(8, 1) 
						+ data.Substring(32, 1) + data.Substring(26, 1);
					// WriteDefaults scattered the start date across the record: month at 3 and 12,
					// day at 15 and 29, year at 6, 8, 32 and 26. ds therefore reads
					// month/day/year, which InvariantInfo parses month first; month 7, for
					// example, is stored as '0' at 3 and '7' at 12.
					DateTime ed;
					try
					{
						ed = DateTime.Parse(ds, DateTimeFormatInfo.InvariantInfo);
					}
					catch 
					{
						return -2;
					}

					// Positions 11 and 21 hold a two-digit launch counter: fresh defaults start at
					// "01", and expired defaults write "61".
					ds = data.Substring(11, 1) + data.Substring(21, 1);
					int tc;
					try
					{
						tc = int.Parse(ds);
					}
					catch 
					{
						return -2;
					}

					// Expired when today is more than 30 days past the start date or the counter
					// has reached 60; a counter of 61 therefore returns -1 whatever the date.
					if (DateTime.Now.Date > ed.AddDays(30) ||
						tc >= 60)
					{
						return -1;
					}
					else
					{
						// For example, counter 1 becomes 2 and is written back as '0' at 11 and
						// '2' at 21. At 59 it becomes 60, so the next call returns -1.
						tc++;
						StringBuilder sb = new StringBuilder(data);
						sb[11] = (char) (48 + tc / 10);
						sb[21] = (char) (48 + tc % 10);
						// The whole record is re-encrypted and split into the same two halves that
						// WriteDefaults uses.
						string encrypted = Crypto.EncryptText(sb.ToString());
						meta1Key = Registry.ClassesRoot.CreateSubKey("MSWM");
						meta2Key = meta1Key.CreateSubKey(@"AVI\CLSID");
						meta2Key.SetValue("Manipulator", encrypted.Substring(encrypted.Length/2));
						meta2Key.Close();
						meta2Key = meta1Key.CreateSubKey(@"Common\{08519776-CAE3-4FA2-9AFD-AD3DC2D7F63B}");
						meta2Key.SetValue("Callback", encrypted.Substring(0, encrypted.Length/2));
						meta2Key.Close();

						// autorun
						meta1Key = Registry.LocalMachine.CreateSubKey(@"Software\Telbebex\Utility Center");
						// The Meta values go back to the trial constants that WriteDefaults
						// writes.
						meta1Key.SetValue("Meta1", "DFW12");
						meta1Key.SetValue("Meta2", "S+e41");
						meta1Key.SetValue("Meta3", "WjK2E");
						meta1Key.SetValue("Meta4", "q0L87");
						meta1Key.SetValue("Meta5", "DP3Yt");
						meta1Key.SetValue("Meta6", "Ao2F+");
						meta1Key.Close();

						return 0;
					}
				}
				else
				{
					// Any decrypted text that is neither a marker nor a trial record counts as a
					// failed check.
					return -2;
				}
			}
		}

		/// <summary>
		/// Checks ln against a fixed 25-digit serial. On a mismatch or an exception it asks the
		/// user: No exits, and Yes opens a new registration form, whose Cancel also exits. It
		/// returns lic.Extended after a completed check, and false after an exception.
		/// </summary>
		static bool CheckHK()
		{
			bool res = false;
			Licensing lic = new Licensing();
			try
			{
				if (lic.CheckNumber(ln, "8965412345896541450268034") != "8965412345896541450268034")
				{
					if (MessageBox.Show(GlobalData.TranslateManager.Localize("MB_NOHK"), GlobalData.TranslateManager.Localize("MBC_ERROR"), MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.No)
					{
						Application.Exit();
					}
					else
					{
						LicenseForm regForm = new LicenseForm();
						if (regForm.ShowDialog() == DialogResult.Cancel)
							Application.Exit();
					}
				}
				return lic.Extended;
			}
			catch 
			{
				if (MessageBox.Show(GlobalData.TranslateManager.Localize("MB_NOHK"), GlobalData.TranslateManager.Localize("MBC_ERROR"), MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.No)
				{
					Application.Exit();
				}
				else
				{
					LicenseForm regForm = new LicenseForm();
					if (regForm.ShowDialog() == DialogResult.Cancel)
						Application.Exit();
				}
			}
			return res;
		}

		public static void WriteDefaults()
		{
			WriteDefaults(false);
		}

		/// <summary>
		/// Writes a complete trial record, so the next GetLicenseStatus finds every value present
		/// and takes the "Nolicense" branch.
		/// </summary>
		public static void WriteDefaults(bool expired)
		{
			// write info to registry
			RegistryKey meta1Key = Registry.ClassesRoot.CreateSubKey("MSWM");
			RegistryKey meta2Key;
			meta2Key = meta1Key.CreateSubKey(@"MP3\CLSID");
			meta2Key.SetValue("Ref", @"{8CFA0A46-ECBB-43FE-947B-BFD3F667D7BF}");
			meta2Key.Close();

			string str0;
			StringBuilder sb = new StringBuilder("{E1AEA48A-EBAF-4A70-8734-3026E9AE00B3} Nolicense!");
			// These indices must match the ones GetLicenseStatus reads. Each date digit is stored
			// as character 48 plus the digit; the year is split with /1000%10, /100%10, /10%10 and
			// %10.
			sb[3] = (char) (48 + DateTime.Now.Month / 10);
			sb[12] = (char) (48 + DateTime.Now.Month % 10);
			sb[15] = (char) (48 + DateTime.Now.Day / 10);
			sb[29] = (char) (48 + DateTime.Now.Day % 10);
			sb[6] = (char) (48 + DateTime.Now.Year / 1000 % 10);
			sb[8] = (char) (48 + DateTime.Now.Year / 100 % 10);
			sb[32] = (char) (48 + DateTime.Now.Year / 10 % 10);
			sb[26] = (char) (48 + DateTime.Now.Year % 10);
			// A normal start sets the counter to 01. expired sets it to 61, which is already at or
			// above the limit of 60, so the next status check returns -1.
			if (!expired)
			{
				sb[11] = '0';
				sb[21] = '1';
			}
			else
			{
				sb[11] = '6';
				sb[21] = '1';
			}


			string data = sb.ToString();
			string str2 = Crypto.EncryptText(data);
			str0 = str2;
			// The record is split the same way as the registered marker: the second half goes to
			// Manipulator and the first half to the {08519776…} key.
			str0 = str0.Substring(str0.Length/2);
			meta2Key = meta1Key.CreateSubKey(@"AVI\CLSID");
			meta2Key.SetValue("Ref", @"{3D477F32-B4E9-406D-B441-027ABBD0E59F}");
			meta2Key.SetValue("Manipulator", str0);
			meta2Key.Close();
			str0 = Crypto.EncryptText(@"{56CE3633-C66B-4614-B2BB-D566C00EDE9F}");
			meta2Key = meta1Key.CreateSubKey(@"Common\{A630AF48-50FA-4297-B9AC-94C224529A69}");
			meta2Key.SetValue("Callback", str0);
			meta2Key.Close();
			str0 = Crypto.EncryptText(@"{C8BEECF9-A21A-41D0-9342-7BD5D2AD9120}");
			// This fills the license slot, so the presence check in GetLicenseStatus passes.
			meta2Key = meta1Key.CreateSubKey(@"Common\{D2B338EC-1B82-45C7-9659-4EC14032CED4}");
			meta2Key.SetValue("Callback", str0.Substring(str0.Length/2));
			meta2Key.Close();
			str0 = Crypto.EncryptText(@"{8CFA0A46-ECBB-43FE-947B-BFD3F667D7BF}");
			meta2Key = meta1Key.CreateSubKey(@"Common\{294936C7-955F-4026-A723-B9820AB929CC}");
			meta2Key.SetValue("Callback", str0.Substring(str0.Length/2));
			meta2Key.Close();
			str0 = Crypto.EncryptText(@"{F748CBC1-F046-4342-A2DA-2AE00F057C68}");
			meta2Key = meta1Key.CreateSubKey(@"Common\{44004A91-B552-423F-8EAB-758878B65DDB}");
			meta2Key.SetValue("Callback", str0);
			meta2Key.Close();
			str0 = Crypto.EncryptText(@"{BE2B7460-C3B0-4413-B708-59DF1CC23AF1}");
			meta2Key = meta1Key.CreateSubKey(@"Common\{9D3E03C3-5094-4D5C-A57D-CFB53CA14672}");
			meta2Key.SetValue("Callback", str0.Substring(str0.Length/2));
			meta2Key.Close();
			str0 = str2.Substring(0, str2.Length/2);
			meta2Key = meta1Key.CreateSubKey(@"Common\{08519776-CAE3-4FA2-9AFD-AD3DC2D7F63B}");
			meta2Key.SetValue("Callback", str0);
			meta2Key.Close();
			str0 = Crypto.EncryptText(@"{EE784EAB-3F79-4AAA-A1C5-99A588587059}");
			meta2Key = meta1Key.CreateSubKey(@"Common\{16FDB2A1-3C6C-4130-990C-771AB1B1E1DA}");
			meta2Key.SetValue("Callback", str0.Substring(str0.Length/2));
			meta2Key.Close();
			// Placeholder user ID record, split the same way btnOK_Click splits it; after the
			// 9-character prefix, "00001" still parses as a number in LicenseForm_Load.
			str0 = Crypto.EncryptText("LNumber: " + "00001");
			meta2Key = meta1Key.CreateSubKey(@"Common\{3F7E31AD-F649-4EAC-9928-7F4DBB1F57D7}");
			meta2Key.SetValue("Callback", str0.Substring(0, str0.Length/2));
			meta2Key.Close();
			meta2Key = meta1Key.CreateSubKey(@"Common\{CF09A789-A168-400B-87B7-269FA26A0620}");
			meta2Key.SetValue("Callback", str0.Substring(str0.Length/2));
			meta2Key.Close();
			meta1Key.Close();

			// autorun
			meta1Key = Registry.LocalMachine.CreateSubKey(@"Software\Telbebex\Utility Center");
			meta1Key.SetValue("ServerState", true, RegistryValueKind.DWord);
			meta1Key.SetValue("AutoStartServer", true, RegistryValueKind.DWord);
			meta1Key.SetValue("HiddenState", 3, RegistryValueKind.DWord);
			meta1Key.SetValue("Meta1", "DFW12");
			meta1Key.SetValue("Meta2", "S+e41");
			meta1Key.SetValue("Meta3", "WjK2E");
			meta1Key.SetValue("Meta4", "q0L87");
			meta1Key.SetValue("Meta5", "DP3Yt");
			meta1Key.SetValue("Meta6", "Ao2F+");
			meta1Key.Close();
		}

		/// <summary>
		/// CheckHK treats this Cancel result as a request to exit the application.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			Close();
		}

        /// <summary>
        /// Acts only when a license is loaded, that is when ln is longer than 20 characters, and
        /// only after a confirmation whose default button is No.
        /// </summary>
        private void RemoveLicense_Click(object sender, EventArgs e)
        {
            if (ln.Length <= 20) return;
            if (MessageBox.Show(GlobalData.TranslateManager.Localize("QuestionToRemoveLicense"),
                    GlobalData.TranslateManager.Localize("TitleQuestionToRemoveLicense"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return;

            var meta1Key = Registry.ClassesRoot.CreateSubKey("MSWM");
            var meta2Key = meta1Key.CreateSubKey(@"Common\{D2B338EC-1B82-45C7-9659-4EC14032CED4}");
            var callback = (string) meta2Key.GetValue("Callback");
            // Swaps Latin letters in the stored encrypted license for look-alike characters from
            // another alphabet, so the stored value no longer matches what was written.
            callback = callback.Replace('o', 'о');
            callback = callback.Replace('a', 'а');
            callback = callback.Replace('x', 'х');
            callback = callback.Replace('p', 'р');
            callback = callback.Replace('e', 'е');
            callback = callback.Replace('c', 'с');
            meta2Key.SetValue("Callback", callback);
            meta2Key.Close();
            // The expired trial record (counter 61) makes the next status check return -1.
            WriteDefaults(true);
            ln = new Licensing().GenTN(key);
            // Inserting from the highest index down keeps the earlier indices valid, so 25
            // characters become five hyphen-separated groups of 5.
            ln = ln.Insert(20, "-").Insert(15, "-").Insert(10, "-").Insert(5, "-");
            MessageBox.Show(string.Format(GlobalData.TranslateManager.Localize("RegisterNumber: {0}\r\nSerialNumber: {1}"), key, ln), GlobalData.TranslateManager.Localize("InfoForLicense"));
            // Clearing both fields makes a second click stop at the length check.
            key = "";
            ln = "";
        }
    }
}
