/*
 * Lets the user save an executable from a fixed web address to a path they choose, shows progress
 * while it downloads, and, when the second combo option is picked, runs the saved file afterwards.
 * A click on button1 disables the button and calls DownloadFile, which asks for the target path,
 * stores it in location, starts the stopwatch and begins an asynchronous WebClient download.
 * ProgressChanged then refreshes the bar and three labels on each progress event. Completed resets
 * the stopwatch and either reports the result or launches the file and exits the application. The
 * button is enabled again on every path that ends without a successful download.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace JalreTia
{
    /// <summary>
    /// Class for Download Form
    /// </summary>
    public class DownloadForm : Form
    {
        /// <summary>
        /// Measures the time since the download started; ProgressChanged divides the bytes received
        /// by its elapsed seconds to get the speed.
        /// </summary>
        private Stopwatch sw = new Stopwatch();
        private WebClient webClient;
        /// <summary>
        /// Holds the path picked in the save dialog; Completed reads it to launch the downloaded
        /// file.
        /// </summary>
        private string location;
        private ProgressBar progressBar;
        private Button button1;
        private ComboBox comboBox1;
        private Label labelPerc;
        private Label labelSpeed;
        private Label labelDownloaded;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Constructor method
        /// </summary>
        public DownloadForm()
        {
            InitializeComponent();
            // Items must stay in this order, because Completed treats SelectedIndex 1 as the
            // download-and-install choice.
            comboBox1.Items.Add(GlobalData.TranslateManager.Localize("Download"));
            comboBox1.Items.Add(GlobalData.TranslateManager.Localize("Download&Install"));
            button1.Text = GlobalData.TranslateManager.Localize("Execute");
            Text = GlobalData.TranslateManager.Localize("DownloadForm");
            // Set only after the items exist; index 0 on an empty list would throw
            // ArgumentOutOfRangeException.
            comboBox1.SelectedIndex = 0;
        }
        /// <summary>
        /// Method for File Download
        /// </summary>
        public void DownloadFile()
        {
            SaveFileDialog sd = new SaveFileDialog();
            sd.FileName = "UtilityCenter.exe";
            sd.Filter = "EXE (*.exe)|*.exe";
            sd.DefaultExt = "*.exe";
            sd.Title = "Select File";
            // If the user cancels the dialog nothing is downloaded, so the button disabled by
            // button1_Click is enabled again.
            if (sd.ShowDialog() == DialogResult.OK)
            {
                // Stored before the download starts because Completed runs later and needs the
                // path.
                location = sd.FileName;
                using (webClient = new WebClient())
                {
                    // Both handlers are attached before DownloadFileAsync so that no progress or
                    // completion event is missed.
                    webClient.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(Completed);
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(ProgressChanged);
                    try
                    {
                        Uri u = new Uri("https://updates.example/pub/utilitycenter.exe");
                        // Started just before the transfer so the elapsed time used for the speed
                        // covers only the download.
                        sw.Start();
                        webClient.DownloadFileAsync(u, location);
                    }
                    catch (Exception error)
                    {
                        // Only errors raised while starting the download land here; failures
                        // during the transfer arrive later through Completed as e.Error.
                        MessageBox.Show(error.Message);
                        button1.Enabled = true;
                    }
                }
            }
            else
                button1.Enabled = true;
        }
        /// <summary>
        /// Event for ProgressChanged
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            try
            {
                // Speed in KB/s is bytes / 1024 / elapsed seconds, for example 512000 bytes after
                // 2 s gives 250.00 KB/s. The text is compared first so the label is only
                // reassigned when the shown value changes.
                if (labelSpeed.Text != (Convert.ToDouble(e.BytesReceived) / 1024 / sw.Elapsed.TotalSeconds).ToString("0.00") + " KB/s")
                {
                    labelSpeed.Text = (Convert.ToDouble(e.BytesReceived) / 1024 / sw.Elapsed.TotalSeconds).ToString("0.00") + " KB/s";
                }

                // Assigned only when the percentage differs, which saves redundant repaints of the
                // bar.
                if (progressBar.Value != e.ProgressPercentage)
                {
                    progressBar.Value = e.ProgressPercentage;
                }
                if (labelPerc.Text != e.ProgressPercentage.ToString() + "%")
                {
                    labelPerc.Text = e.ProgressPercentage.ToString() + "%";
                }
                // Shows received and total sizes in MB, for example 1572864 of 3145728 bytes gives
                // "1.50 MB's  /  3.00 MB's".
                labelDownloaded.Text = (Convert.ToDouble(e.BytesReceived) / 1024 / 1024).ToString("0.00") + " MB's" + "  /  " + (Convert.ToDouble(e.TotalBytesToReceive) / 1024 / 1024).ToString("0.00") + " MB's";
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message);
            }
        }
        /// <summary>
        /// Event for Completed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void Completed(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {

            // Stops the stopwatch and sets it back to zero so that a later download measures its
            // speed from a fresh start.
            sw.Reset();
            // A cancelled or failed transfer shows the error message when there is one and enables
            // the button so the user can try again.
            if (e.Cancelled || e.Error != null)
            {
                if (e.Error != null)
                    MessageBox.Show(this, e.Error.Message);
                button1.Enabled = true;
                return;
            }
            // Index 1 is the download-and-install choice added second in the constructor.
            if (comboBox1.SelectedIndex == 1)
            {
                Process process = new Process();
                ProcessStartInfo start = new ProcessStartInfo();
                start.FileName = "cmd.exe";
                // The path is quoted so that cmd treats a path containing spaces as a single
                // program name.
                start.Arguments = "/c \"" + location + "\"";
                start.CreateNoWindow = true;
                start.WindowStyle = ProcessWindowStyle.Hidden;

                process.StartInfo = start;
                process.Start();
                // Waits at most one second for cmd to return; if it is still running after that,
                // it is killed before the application exits.
                if (!process.WaitForExit(1000))
                    process.Kill();
                process.Dispose();
                Application.Exit();

            }
            else
            {
                MessageBox.Show(this, GlobalData.TranslateManager.Localize("DownloadComplete"), "Utility Center Setup Download");
            }
        }
        /// <summary>
        /// Event for button1 Click
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void button1_Click(object sender, EventArgs e)
        {
            // Disabled first so a second click cannot start an overlapping download while this one
            // runs.
            button1.Enabled = false;
            DownloadFile();
        }
        /// <summary>
        /// Event for form Load
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        void DownloadForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the managed disposal path releases the designer components; the base class
            // handles the form itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.button1 = new System.Windows.Forms.Button();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.labelPerc = new System.Windows.Forms.Label();
            this.labelSpeed = new System.Windows.Forms.Label();
            this.labelDownloaded = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 26);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(318, 23);
            this.progressBar.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(111, 111);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(119, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "Execute";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(12, 84);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(318, 21);
            this.comboBox1.TabIndex = 4;
            // 
            // labelPerc
            // 
            this.labelPerc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelPerc.Location = new System.Drawing.Point(13, 56);
            this.labelPerc.Name = "labelPerc";
            this.labelPerc.Size = new System.Drawing.Size(317, 13);
            this.labelPerc.TabIndex = 5;
            this.labelPerc.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelSpeed
            // 
            this.labelSpeed.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSpeed.Location = new System.Drawing.Point(13, 69);
            this.labelSpeed.Name = "labelSpeed";
            this.labelSpeed.Size = new System.Drawing.Size(317, 13);
            this.labelSpeed.TabIndex = 6;
            this.labelSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelDownloaded
            // 
            this.labelDownloaded.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelDownloaded.Location = new System.Drawing.Point(13, 10);
            this.labelDownloaded.Name = "labelDownloaded";
            this.labelDownloaded.Size = new System.Drawing.Size(317, 13);
            this.labelDownloaded.TabIndex = 7;
            this.labelDownloaded.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // DownloadForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(342, 146);
            this.Controls.Add(this.labelDownloaded);
            this.Controls.Add(this.labelSpeed);
            this.Controls.Add(this.labelPerc);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DownloadForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DownloadForm";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.DownloadForm_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
