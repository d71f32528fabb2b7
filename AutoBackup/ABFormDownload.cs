/*
 * Shows a progress window for a multi-file download, driven by calls from the main form: a
 * per-file bar on a 0 to MAX_DOWNLOAD_SIZE scale and a total bar that counts finished files. The
 * main form supplies the font scale, the language strings and the power-off setting. It also holds
 * diffDownloadSize, which UpdateSubProgressBar reads and writes to hold back sudden jumps in
 * reported file progress. UpdateMainProgressBar advances the file count and, while the window is
 * minimized, sends a percentage to the main form's balloon tooltip; the Resize handler keeps that
 * minimized flag current.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;

namespace AutoBackup
{
	[System.ComponentModel.DesignerCategory("form")]
	public class ABFormDownload : LonghornForm
	{
		#region ABFormDownload
		#region DECLARATION
		#region VARIABLE DECLARATION HERE

		/// <summary>
		/// Full scale of the per-file bar.
		/// </summary>
		public const int MAX_DOWNLOAD_SIZE = 100;

		/// <summary>
		/// File count given to the constructor; the count label and the tooltip percentage always
		/// divide by this value, even after UpdateControl changes the total bar's maximum.
		/// </summary>
		private int ABTotalDownloadCount;
		private ABFormMain ABFormMainInstance;
		private LanguageSet ABLanguageSet;

		/// <summary>
		/// Set by the Resize handler; while true, UpdateMainProgressBar also pushes a percentage to
		/// the main form's balloon tooltip.
		/// </summary>
		public bool ABFormMinimized;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label ABLabel_ReceiveFile;
		private System.Windows.Forms.PictureBox pictureBox4;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label ABLabel_DownloadCount;
		private Autobackup.Progressbar.ColorProgressBar PrgsFileTransfer;
		private Autobackup.Progressbar.ColorProgressBar PrgsTotalTransfer;
		private System.Windows.Forms.Label ABButton_Cancel;
		private System.Windows.Forms.Label ABCheckBox_PowerOff;
		private System.Windows.Forms.Label ABLabel_PCOnOff;
		#endregion

		#region STRUCTURE DECLARATION HERE

		#endregion

		#region ENUMERATION DECLARATION HERE

		#endregion
		#endregion

		#region INITIALIZATION
		public ABFormDownload(ABFormMain MainForm, int TotalDownloadCount)
		{
			// The scale factor is assigned before InitializeComponent so it is in place when the
			// controls are built.
			FontScaleFactor = MainForm.ABFontScaleFactor;
			InitializeComponent();
			ABFormMainInstance = MainForm;
			// Must run after ABFormMainInstance is assigned, because LoadABLanguage reads the font
			// scale, language and strings from it.
			LoadABLanguage();
			ToolStripManager.Renderer = new ToolStripSystemRenderer();
			NonClientAreaDoubleBuffering = false;
			EnableNonClientAreaPaint = true;
			UseFormStyleManager = false;
			ControlBox = true;
			MaximizeBox = false;
			MinimizeBox = true;
			HelpButton = false;
			Opacity = 1;
			PrgsFileTransfer.Value = 0;
			PrgsTotalTransfer.Value = 0;
			ABTotalDownloadCount = TotalDownloadCount;
			// Replaces the designer's maximum of MAX_DOWNLOAD_SIZE, so the total bar counts files
			// instead of percent.
			PrgsTotalTransfer.Maximum = TotalDownloadCount;
			
			// A selected checkbox image means the power status is OFF; the mouse handlers below
			// keep that mapping.
			if(ABFormMainInstance.ABPCPowerStatus == ABFormMain.ABPOWERSTATUS.OFF)
				ABCheckBox_PowerOff.Image = Properties.Resources._35_checkbox_selected_nor;
			else
				ABCheckBox_PowerOff.Image = Properties.Resources._35_checkbox_unselected_nor;
			ABFormMinimized = false;
		}
		#endregion

		#region PUBLIC METHODS
		/// <summary>
		/// Rebuilds each text control's font with the system default font name at 9 points times
		/// the scale, keeping the other font properties. For "ja" and "de" the cancel text shrinks
		/// to 7.5 points times the scale. Each label's current designer text is the key passed to
		/// SearchLabel.
		/// </summary>
		private void LoadABLanguage()
		{
			Font currentFont;
			string currentFontName = System.Drawing.SystemFonts.DefaultFont.Name;
			currentFont = ABButton_Cancel.Font;
			ABButton_Cancel.Font = new Font(currentFontName, 9 * ABFormMainInstance.ABFontScaleFactor, currentFont.Style, currentFont.Unit, currentFont.GdiCharSet, currentFont.GdiVerticalFont);
			currentFont = ABLabel_PCOnOff.Font;
			ABLabel_PCOnOff.Font = new Font(currentFontName, 9 * ABFormMainInstance.ABFontScaleFactor, currentFont.Style, currentFont.Unit, currentFont.GdiCharSet, currentFont.GdiVerticalFont);
			currentFont = ABLabel_ReceiveFile.Font;
			ABLabel_ReceiveFile.Font = new Font(currentFontName, 9 * ABFormMainInstance.ABFontScaleFactor, currentFont.Style, currentFont.Unit, currentFont.GdiCharSet, currentFont.GdiVerticalFont);
			currentFont = ABLabel_DownloadCount.Font;
			ABLabel_DownloadCount.Font = new Font(currentFontName, 9 * ABFormMainInstance.ABFontScaleFactor, currentFont.Style, currentFont.Unit, currentFont.GdiCharSet, currentFont.GdiVerticalFont);

			ABLanguageSet = ABFormMainInstance.ABLanguageSet;
			currentFont = ABButton_Cancel.Font;
			if (ABFormMainInstance.ABCurrentLanguage == "ja" || ABFormMainInstance.ABCurrentLanguage == "de")
				ABButton_Cancel.Font = new Font(currentFont.Name, 7.5f * ABFormMainInstance.ABFontScaleFactor, currentFont.Style, currentFont.Unit, currentFont.GdiCharSet, currentFont.GdiVerticalFont);
			ABLabel_PCOnOff.Text = ABLanguageSet.SearchLabel(ABLabel_PCOnOff.Text, ABFormMainInstance.ABCurrentLanguage);
			ABLabel_ReceiveFile.Text = ABLanguageSet.SearchLabel(ABLabel_ReceiveFile.Text, ABFormMainInstance.ABCurrentLanguage);
			ABButton_Cancel.Text = ABLanguageSet.SearchLabel(ABButton_Cancel.Text, ABFormMainInstance.ABCurrentLanguage);
		}

		/// <summary>
		/// Only the total bar's maximum changes here; ABTotalDownloadCount keeps the constructor's
		/// value.
		/// </summary>
		public void UpdateControl(int TotalFileCount, ABFormMain.ABPOWERSTATUS PowerState)
		{
			PrgsTotalTransfer.Maximum = TotalFileCount;
			if(PowerState == ABFormMain.ABPOWERSTATUS.OFF)
				ABCheckBox_PowerOff.Image = Properties.Resources._35_checkbox_selected_nor;
			else
				ABCheckBox_PowerOff.Image = Properties.Resources._35_checkbox_unselected_nor;
		}

		/// <summary>
		/// Shows the count as "(n/total)". When DownloadDone is set, the file bar is filled, both
		/// bars are repainted immediately, and the thread pauses 500 ms so the full bars stay
		/// visible. While minimized, the percentage is truncated: 3 of 8 gives 37.5, sent as 37.
		/// </summary>
		public void UpdateMainProgressBar(int DownloadCount, bool DownloadDone)
		{
			int percent = 0;
			PrgsTotalTransfer.Value = DownloadCount;
			if (DownloadCount < ABTotalDownloadCount)
				ABLabel_DownloadCount.Text = "(" + DownloadCount.ToString() + "/" + ABTotalDownloadCount.ToString() + ")";
			else
				ABLabel_DownloadCount.Text = "(" + DownloadCount.ToString() + "/" + ABTotalDownloadCount.ToString() + ")";
			if (DownloadDone)
			{
				PrgsFileTransfer.Value = MAX_DOWNLOAD_SIZE;
				PrgsFileTransfer.Refresh();
				PrgsTotalTransfer.Refresh();
				System.Threading.Thread.Sleep(500);
			}
			
			if(ABFormMinimized)
			{
				percent = (int)(((float)PrgsTotalTransfer.Value / ABTotalDownloadCount)*100);
				ABFormMainInstance.ShowBalloonTooltip(percent);
			}
		}

		/// <summary>
		/// Moves the per-file bar forward only. A value of 0 resets the bar and the shared jump
		/// size for the next file, and 100 fills it; each is applied and logged only once. Values
		/// at or below the current position are ignored.
		/// </summary>
		public void UpdateSubProgressBar(int DownloadSize)
		{
			if(DownloadSize == 0)
			{
				if(PrgsFileTransfer.Value != 0)
				{
					ABFormMainInstance.WriteLogFile("PC Stack Event : DMS_MSG_CMD_GET_TRANSFER_RATE[" + DownloadSize.ToString() + "]");
					PrgsFileTransfer.Maximum = MAX_DOWNLOAD_SIZE;
					PrgsFileTransfer.Value = DownloadSize;
					ABFormMainInstance.diffDownloadSize = 0;
					PrgsFileTransfer.Refresh();
				}
				return;
			}
			else if (DownloadSize == MAX_DOWNLOAD_SIZE)
			{
				if (PrgsFileTransfer.Value != MAX_DOWNLOAD_SIZE)
				{
					ABFormMainInstance.WriteLogFile("PC Stack Event : DMS_MSG_CMD_GET_TRANSFER_RATE[" + DownloadSize.ToString() + "]");
					PrgsFileTransfer.Value = DownloadSize;
					PrgsFileTransfer.Refresh();
					System.Threading.Thread.Sleep(100);
				}
				return;
			}
			else if (PrgsFileTransfer.Value < DownloadSize)
			{
				
				// diffDownloadSize is the last accepted step plus one. Example: at 20 with no step
				// yet, a report of 30 stores 11 and moves to 30. A later report of 50 is a jump of
				// 20, more than 11*3/2 = 16, so the bar stays at 30 and 30 is logged. A report of
				// 40 is a jump of 10, so it is accepted and stores 11 again.
				if(ABFormMainInstance.diffDownloadSize > 0)
				{
					if((DownloadSize - PrgsFileTransfer.Value)  > (ABFormMainInstance.diffDownloadSize * 3 / 2))
					{
						DownloadSize = PrgsFileTransfer.Value;
					}
					else
					{
						ABFormMainInstance.diffDownloadSize = DownloadSize - PrgsFileTransfer.Value + 1;
					}
				}
				else
				{
					ABFormMainInstance.diffDownloadSize = DownloadSize - PrgsFileTransfer.Value + 1;
				}
				
				
				ABFormMainInstance.WriteLogFile("PC Stack Event : DMS_MSG_CMD_GET_TRANSFER_RATE[" + DownloadSize.ToString() + "]");
				PrgsFileTransfer.Value = DownloadSize;
			}
			else
			{
				return;
			}
		}
        #endregion

        #region EVENTS
        /// <summary>
        /// When every file is already counted, the method returns without touching ABFormMinimized.
        /// Minimizing shows the tooltip with the current percentage. Returning to Normal hides the
        /// tooltip.
        /// </summary>
        private void ABFormDownload_Resize(object sender, EventArgs e)
        {
        	int percent = 0;
        	if(ABTotalDownloadCount == PrgsTotalTransfer.Value)
        		return;
        	if(WindowState == FormWindowState.Minimized)
        	{
        		percent = (int)(((float)PrgsTotalTransfer.Value / ABTotalDownloadCount)*100);
        		ABFormMainInstance.ShowBalloonTooltip(percent);
				ABFormMinimized = true;
        	}
        	else
        	{
        		ABFormMinimized = false;
        	}
        		
        	if (WindowState == FormWindowState.Normal)
			{
				ABFormMainInstance.HideBalloonTooltip();
			}
		}

		/// <summary>
		/// Shows the pressed image, then reports Cancel to the main form. Setting DialogResult also
		/// closes the form if it was shown with ShowDialog.
		/// </summary>
		private void ABButton_Cancel_Down(object sender, MouseEventArgs e)
		{
			ABButton_Cancel.Image = Properties.Resources._35_btn_cancel_pus;
			DialogResult = DialogResult.Cancel;
			ABFormMainInstance.ABDialogEvent_Process(this, DialogResult.Cancel);
		}

		private void ABButton_Cancel_Leave(object sender, EventArgs e)
		{
			ABButton_Cancel.Image = Properties.Resources._35_btn_cancel_nor;
		}

		private void ABButton_Cancel_Enter(object sender, EventArgs e)
		{
			ABButton_Cancel.Image = Properties.Resources._35_btn_cancel_mou;
		}

		#region PowerOff
		/// <summary>
		/// Flips the main form's power status, not a local copy, and records that the user clicked
		/// it.
		/// </summary>
		private void ABCheckBox_PowerOff_MouseDown(object sender, MouseEventArgs e)
		{
			ABFormMainInstance.ABPCPowerOffClicked = true;
			if(ABFormMainInstance.ABPCPowerStatus == ABFormMain.ABPOWERSTATUS.OFF)
			{
				ABCheckBox_PowerOff.Image = Properties.Resources._35_checkbox_unselected_nor;
				ABFormMainInstance.ABPCPowerStatus = ABFormMain.ABPOWERSTATUS.ON;
			}
			else
			{
				ABCheckBox_PowerOff.Image = Properties.Resources._35_checkbox_selected_nor;
				ABFormMainInstance.ABPCPowerStatus = ABFormMain.ABPOWERSTATUS.OFF;
			}
		}

		/// <summary>
		/// Chooses the hover image that matches the current power status.
		/// </summary>
		private void ABCheckBox_PowerOff_MouseEnter(object sender, EventArgs e)
		{
			if(ABFormMainInstance.ABPCPowerStatus == ABFormMain.ABPOWERSTATUS.OFF)
			{
				ABCheckBox_PowerOff.Image = Properties.Resources._35_checkbox_selected_mou;
			}
			else
			{
				ABCheckBox_PowerOff.Image = Properties.Resources._35_checkbox_unselected_mou;
			}
		}

		private void ABCheckBox_PowerOff_Leave(object sender, EventArgs e)
		{
			if(ABFormMainInstance.ABPCPowerStatus == ABFormMain.ABPOWERSTATUS.OFF)
			{
				ABCheckBox_PowerOff.Image = Properties.Resources._35_checkbox_selected_nor;
			}
			else
			{
				ABCheckBox_PowerOff.Image = Properties.Resources._35_checkbox_unselected_nor;
			}
		}
		#endregion
        #endregion

        #region DESIGNER
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Both bars are created with a 0 to MAX_DOWNLOAD_SIZE range; the cancel label starts
		/// disabled and hidden, and the form is fixed-size and top-most.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ABFormDownload));
			this.ABLabel_ReceiveFile = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.ABLabel_DownloadCount = new System.Windows.Forms.Label();
			this.PrgsFileTransfer = new Autobackup.Progressbar.ColorProgressBar();
			this.PrgsTotalTransfer = new Autobackup.Progressbar.ColorProgressBar();
			this.pictureBox4 = new System.Windows.Forms.PictureBox();
			this.ABButton_Cancel = new System.Windows.Forms.Label();
			this.ABCheckBox_PowerOff = new System.Windows.Forms.Label();
			this.ABLabel_PCOnOff = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
			this.SuspendLayout();
			this.ABLabel_ReceiveFile.AutoSize = true;
			this.ABLabel_ReceiveFile.Font = new Font("Arial", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.ABLabel_ReceiveFile.Location = new System.Drawing.Point(160, 11);
			this.ABLabel_ReceiveFile.Name = "ABLabel_ReceiveFile";
			this.ABLabel_ReceiveFile.Size = new System.Drawing.Size(120, 15);
			this.ABLabel_ReceiveFile.TabIndex = 14;
			this.ABLabel_ReceiveFile.Text = "파일 수신 중입니다.";
			this.label2.BorderStyle = BorderStyle.Fixed3D;
			this.label2.Location = new System.Drawing.Point(0x8e, 0x93);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(0x101, 2);
			this.label2.TabIndex = 0x1c;
			this.ABLabel_DownloadCount.AutoSize = true;
			this.ABLabel_DownloadCount.Location = new System.Drawing.Point(0x101, 40);
			this.ABLabel_DownloadCount.Name = "ABLabel_DownloadCount";
			this.ABLabel_DownloadCount.Size = new System.Drawing.Size(0, 12);
			this.ABLabel_DownloadCount.TabIndex = 0x21;
			this.PrgsFileTransfer.BarColor = SystemColors.Highlight;
			this.PrgsFileTransfer.BorderColor = Color.Black;
			this.PrgsFileTransfer.FillStyle = Autobackup.Progressbar.ColorProgressBar.FillStyles.Solid;
			this.PrgsFileTransfer.ForeColor = SystemColors.Control;
			this.PrgsFileTransfer.Location = new System.Drawing.Point(0xa1, 0x3b);
			this.PrgsFileTransfer.Maximum = MAX_DOWNLOAD_SIZE;
			this.PrgsFileTransfer.Minimum = 0;
			this.PrgsFileTransfer.Name = "PrgsFileTransfer";
			this.PrgsFileTransfer.Size = new System.Drawing.Size(0xe3, 15);
			this.PrgsFileTransfer.Step = 10;
			this.PrgsFileTransfer.TabIndex = 0x23;
			this.PrgsFileTransfer.Value = 0;
			this.PrgsTotalTransfer.BarColor = SystemColors.Highlight;
			this.PrgsTotalTransfer.BorderColor = Color.Black;
			this.PrgsTotalTransfer.FillStyle = Autobackup.Progressbar.ColorProgressBar.FillStyles.Solid;
			this.PrgsTotalTransfer.ForeColor = SystemColors.Control;
			this.PrgsTotalTransfer.Location = new System.Drawing.Point(0xa1, 0x54);
			this.PrgsTotalTransfer.Maximum = MAX_DOWNLOAD_SIZE;
			this.PrgsTotalTransfer.Minimum = 0;
			this.PrgsTotalTransfer.Name = "PrgsTotalTransfer";
			this.PrgsTotalTransfer.Size = new System.Drawing.Size(0xe3, 15);
			this.PrgsTotalTransfer.Step = 10;
			this.PrgsTotalTransfer.TabIndex = 0x24;
			this.PrgsTotalTransfer.Value = 0;
			this.pictureBox4.BackgroundImageLayout = ImageLayout.None;
			this.pictureBox4.Image = Properties.Resources._35_image;
			this.pictureBox4.InitialImage = Properties.Resources._35_image;
			this.pictureBox4.Location = new System.Drawing.Point(0, 0);
			this.pictureBox4.Name = "pictureBox4";
			this.pictureBox4.Size = new System.Drawing.Size(0x8e, 190);
			this.pictureBox4.SizeMode = PictureBoxSizeMode.StretchImage;
			this.pictureBox4.TabIndex = 0x1b;
			this.pictureBox4.TabStop = false;
			this.ABButton_Cancel.BackColor = Color.Transparent;
			this.ABButton_Cancel.Enabled = false;
			this.ABButton_Cancel.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.ABButton_Cancel.Image = Properties.Resources._35_btn_cancel_nor;
			this.ABButton_Cancel.Location = new System.Drawing.Point(0xe5, 0x9b);
			this.ABButton_Cancel.Name = "ABButton_Cancel";
			this.ABButton_Cancel.Size = new System.Drawing.Size(0x56, 0x1b);
			this.ABButton_Cancel.TabIndex = 0x25;
			this.ABButton_Cancel.Text = "   Cancel";
			this.ABButton_Cancel.TextAlign = ContentAlignment.MiddleCenter;
			this.ABButton_Cancel.Visible = false;
			this.ABButton_Cancel.MouseLeave += new EventHandler(this.ABButton_Cancel_Leave);
			this.ABButton_Cancel.MouseDown += new MouseEventHandler(this.ABButton_Cancel_Down);
			this.ABButton_Cancel.MouseEnter += new EventHandler(this.ABButton_Cancel_Enter);
			this.ABCheckBox_PowerOff.Image = Properties.Resources._35_checkbox_unselected_nor;
			this.ABCheckBox_PowerOff.Location = new System.Drawing.Point(0xa1, 0x73);
			this.ABCheckBox_PowerOff.Name = "ABCheckBox_PowerOff";
			this.ABCheckBox_PowerOff.Size = new System.Drawing.Size(13, 13);
			this.ABCheckBox_PowerOff.TabIndex = 0x26;
			this.ABCheckBox_PowerOff.MouseLeave += new EventHandler(this.ABCheckBox_PowerOff_Leave);
			this.ABCheckBox_PowerOff.MouseDown += new MouseEventHandler(this.ABCheckBox_PowerOff_MouseDown);
			this.ABCheckBox_PowerOff.MouseEnter += new EventHandler(this.ABCheckBox_PowerOff_MouseEnter);
			this.ABLabel_PCOnOff.AutoSize = true;
			this.ABLabel_PCOnOff.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.ABLabel_PCOnOff.Location = new System.Drawing.Point(180, 0x72);
			this.ABLabel_PCOnOff.Name = "ABLabel_PCOnOff";
			this.ABLabel_PCOnOff.Size = new System.Drawing.Size(0x5d, 15);
			this.ABLabel_PCOnOff.TabIndex = 0x27;
			this.ABLabel_PCOnOff.Text = "백업 후 PC 종료";
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(400, 0xbd);
			this.Controls.Add(this.ABLabel_PCOnOff);
			this.Controls.Add(this.ABCheckBox_PowerOff);
			this.Controls.Add(this.ABButton_Cancel);
			this.Controls.Add(this.PrgsTotalTransfer);
			this.Controls.Add(this.PrgsFileTransfer);
			this.Controls.Add(this.ABLabel_DownloadCount);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.pictureBox4);
			this.Controls.Add(this.ABLabel_ReceiveFile);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			this.MaximizeBox = false;
			this.Name = "ABFormDownload";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "QUAVILOR Auto Backup";
			this.TopMost = true;
			this.Resize += new EventHandler(this.ABFormDownload_Resize);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
        #endregion

        #region HELPER FUNCTION
		public delegate void ABDialogEventDelivery(object sender, EventArgs e);
        #endregion
		#endregion
	}
}
