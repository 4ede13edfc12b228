using System.Drawing;
using System.Windows.Forms;

namespace JalreTia
{
	/// <summary>
	/// The window shown while GlobalData loads; SetStatus shows the current step.
	/// </summary>
	public class SplashScreen : Form
	{
		private readonly Label status = new Label { Dock = DockStyle.Bottom, Height = 24, TextAlign = ContentAlignment.MiddleLeft };

		public SplashScreen()
		{
			FormBorderStyle = FormBorderStyle.FixedSingle;
			// Without a control box the user cannot close the splash.
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Size = new Size(360, 120);
			Text = Application.ProductName;
			Controls.Add(new Label { Text = Application.ProductName, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(Font.FontFamily, 16) });
			Controls.Add(status);
		}

		public void SetStatus(string text)
		{
			status.Text = text;
			// Pumps messages so the new text paints while the caller keeps the UI thread busy.
			Application.DoEvents();
		}
	}
}
