/*
 * Shows a fixed-size, always-on-top notice after a backup finishes, with labels that act as image
 * buttons and a power-off checkbox. The constructor takes the main form and reads its font scale,
 * language set, current language, power status and backup folder from it. Right after the controls
 * are built, the fonts are rescaled and the texts translated. The checkbox writes the main form's
 * ABPCPowerStatus directly, so the choice lives in shared state rather than in this form. Both
 * buttons report OK through ABDialogEvent_Process instead of closing the form themselves, and the
 * hover and press handlers only swap images.
 */
#pragma warning disable 1591

namespace AutoBackup {
    [global::System.ComponentModel.DesignerCategoryAttribute("form")]
    public class ABFormDownloadPCOn : LonghornForm {
        private global::System.ComponentModel.IContainer components;
        
        private global::System.Windows.Forms.PictureBox pictureBox4;
        
        private global::System.Windows.Forms.Label ABLabel_BackupFinished;
        
        private global::System.Windows.Forms.Label label2;
        
        /// <summary>
        /// A Label used as a button: its look comes from swapping its Image between the nor, mou
        /// and pus resources in the mouse handlers.
        /// </summary>
        private global::System.Windows.Forms.Label ABButton_OK;
        
        private global::System.Windows.Forms.Label ABLabel_PCOnOff;
        
        /// <summary>
        /// The checked state is not kept here; it is read from the main form's ABPCPowerStatus,
        /// where OFF shows the selected image.
        /// </summary>
        private global::System.Windows.Forms.Label ABCheckBox_PowerOff;
        
        private global::System.Windows.Forms.Label ABButton_OpenBackupDir;
        
        private ABFormMain ABMainFormInstance;
        
        private LanguageSet ABLanguageSet;
        
        protected override void Dispose(bool disposing) {
            // Child components are released only on an explicit Dispose, not from the finalizer
            // path.
            if ((disposing && (this.components != null))) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent() {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(ABFormDownloadPCOn));
            this.ABLabel_BackupFinished = new global::System.Windows.Forms.Label();
            this.label2 = new global::System.Windows.Forms.Label();
            this.pictureBox4 = new global::System.Windows.Forms.PictureBox();
            this.ABButton_OK = new global::System.Windows.Forms.Label();
            this.ABLabel_PCOnOff = new global::System.Windows.Forms.Label();
            this.ABCheckBox_PowerOff = new global::System.Windows.Forms.Label();
            this.ABButton_OpenBackupDir = new global::System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.SuspendLayout();
            this.ABLabel_BackupFinished.AutoSize = true;
            this.ABLabel_BackupFinished.Font = new global::System.Drawing.Font("Arial", 9F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ABLabel_BackupFinished.Location = new global::System.Drawing.Point(160, 54);
            this.ABLabel_BackupFinished.Name = "ABLabel_BackupFinished";
            this.ABLabel_BackupFinished.Size = new global::System.Drawing.Size(143, 15);
            this.ABLabel_BackupFinished.TabIndex = 47;
            this.ABLabel_BackupFinished.Text = "백업이 완료되었습니다.";
            this.label2.BorderStyle = global::System.Windows.Forms.BorderStyle.Fixed3D;
            this.label2.Location = new global::System.Drawing.Point(143, 146);
            this.label2.Name = "label2";
            this.label2.Size = new global::System.Drawing.Size(257, 2);
            this.label2.TabIndex = 54;
            this.pictureBox4.BackgroundImageLayout = global::System.Windows.Forms.ImageLayout.None;
            this.pictureBox4.Image = global::AutoBackup.Properties.Resources._35_image;
            this.pictureBox4.Location = new global::System.Drawing.Point(0, 0);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new global::System.Drawing.Size(142, 190);
            this.pictureBox4.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox4.TabIndex = 53;
            this.pictureBox4.TabStop = false;
            this.ABButton_OK.Font = new global::System.Drawing.Font("Arial", 9F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ABButton_OK.Image = global::AutoBackup.Properties.Resources._35_btn_ok_01_nor;
            this.ABButton_OK.Location = new global::System.Drawing.Point(273, 155);
            this.ABButton_OK.Name = "ABButton_OK";
            this.ABButton_OK.Size = new global::System.Drawing.Size(116, 27);
            this.ABButton_OK.TabIndex = 58;
            this.ABButton_OK.Text = "  Ok";
            this.ABButton_OK.TextAlign = global::System.Drawing.ContentAlignment.MiddleCenter;
            this.ABButton_OK.MouseLeave += new global::System.EventHandler(this.ABButton_OK_MouseLeave);
            this.ABButton_OK.MouseDown += new global::System.Windows.Forms.MouseEventHandler(this.ABButton_OK_MouseDown);
            this.ABButton_OK.MouseEnter += new global::System.EventHandler(this.ABButton_OK_MouseEnter);
            this.ABLabel_PCOnOff.AutoSize = true;
            this.ABLabel_PCOnOff.Font = new global::System.Drawing.Font("Arial", 9F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ABLabel_PCOnOff.Location = new global::System.Drawing.Point(182, 113);
            this.ABLabel_PCOnOff.Name = "ABLabel_PCOnOff";
            this.ABLabel_PCOnOff.Size = new global::System.Drawing.Size(93, 15);
            this.ABLabel_PCOnOff.TabIndex = 60;
            this.ABLabel_PCOnOff.Text = "백업 후 PC 종료";
            this.ABCheckBox_PowerOff.Image = global::AutoBackup.Properties.Resources._35_checkbox_unselected_nor;
            this.ABCheckBox_PowerOff.Location = new global::System.Drawing.Point(163, 114);
            this.ABCheckBox_PowerOff.Name = "ABCheckBox_PowerOff";
            this.ABCheckBox_PowerOff.Size = new global::System.Drawing.Size(13, 13);
            this.ABCheckBox_PowerOff.TabIndex = 59;
            this.ABCheckBox_PowerOff.MouseLeave += new global::System.EventHandler(this.ABCheckBox_PowerOff_MouseLeave);
            this.ABCheckBox_PowerOff.MouseDown += new global::System.Windows.Forms.MouseEventHandler(this.ABCheckBox_PowerOff_MouseDown);
            this.ABCheckBox_PowerOff.MouseEnter += new global::System.EventHandler(this.ABCheckBox_PowerOff_MouseEnter);
            this.ABButton_OpenBackupDir.Font = new global::System.Drawing.Font("Arial", 9F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ABButton_OpenBackupDir.Image = global::AutoBackup.Properties.Resources._35_btn_open_nor;
            this.ABButton_OpenBackupDir.Location = new global::System.Drawing.Point(153, 155);
            this.ABButton_OpenBackupDir.Name = "ABButton_OpenBackupDir";
            this.ABButton_OpenBackupDir.Size = new global::System.Drawing.Size(116, 27);
            this.ABButton_OpenBackupDir.TabIndex = 61;
            this.ABButton_OpenBackupDir.Text = "  폴더 열기";
            this.ABButton_OpenBackupDir.TextAlign = global::System.Drawing.ContentAlignment.MiddleCenter;
            this.ABButton_OpenBackupDir.MouseLeave += new global::System.EventHandler(this.ABButton_OpenBackupDir_MouseLeave);
            this.ABButton_OpenBackupDir.MouseDown += new global::System.Windows.Forms.MouseEventHandler(this.ABButton_OpenBackupDir_MouseDown);
            this.ABButton_OpenBackupDir.MouseEnter += new global::System.EventHandler(this.ABButton_OpenBackupDir_MouseEnter);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new global::System.Drawing.Size(400, 189);
            this.Controls.Add(this.ABButton_OpenBackupDir);
            this.Controls.Add(this.ABLabel_PCOnOff);
            this.Controls.Add(this.ABCheckBox_PowerOff);
            this.Controls.Add(this.ABButton_OK);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pictureBox4);
            this.Controls.Add(this.ABLabel_BackupFinished);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((global::System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ABFormDownloadPCOn";
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "QUAVILOR Auto Backup";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        /// <summary>
        /// Both buttons set this to OK before notifying the main form; it starts as OK, so no path
        /// leaves it otherwise.
        /// </summary>
        public System.Windows.Forms.DialogResult ABDialogResult = global::System.Windows.Forms.DialogResult.OK;
        public ABFormDownloadPCOn(ABFormMain MainForm) {
            // A null MainForm throws here. The reference is stored before LoadABLanguage because
            // that method dereferences it.
            this.FontScaleFactor = MainForm.ABFontScaleFactor;
            this.InitializeComponent();
            this.ABMainFormInstance = MainForm;
            this.LoadABLanguage();
            // This assigns the process-wide ToolStripManager renderer, so it affects every tool
            // strip in the application, not only this form.
            global::System.Windows.Forms.ToolStripManager.Renderer = new global::System.Windows.Forms.ToolStripSystemRenderer();
            this.NonClientAreaDoubleBuffering = false;
            this.EnableNonClientAreaPaint = true;
            this.UseFormStyleManager = false;
            this.ControlBox = true;
            this.MaximizeBox = false;
            this.MinimizeBox = true;
            this.HelpButton = false;
            this.Opacity = 1d;
            // The designer always sets the unselected image, so the actual state is applied here
            // once the main form is known.
            if ((this.ABMainFormInstance.ABPCPowerStatus == ABFormMain.ABPOWERSTATUS.OFF)) {
                this.ABCheckBox_PowerOff.Image = global::AutoBackup.Properties.Resources._35_checkbox_selected_nor;
            }
            else {
                this.ABCheckBox_PowerOff.Image = global::AutoBackup.Properties.Resources._35_checkbox_unselected_nor;
            }
        }
        
        /// <summary>
        /// Rebuilds each text font with the system default family at 9 points times the main form's
        /// scale, keeping style, unit and charset (a scale of 1.25 gives 11.25 points). It then
        /// replaces each text by looking up the designer text in the language set, so editing
        /// designer strings changes the lookup keys. The divider and picture are not touched.
        /// </summary>
        private void LoadABLanguage() {
            global::System.Drawing.Font cloned_font = null;
            global::System.Drawing.Font font_Default = global::System.Drawing.SystemFonts.DefaultFont;
            string font_Name = font_Default.Name;
            cloned_font = this.ABLabel_BackupFinished.Font;
            this.ABLabel_BackupFinished.Font = new global::System.Drawing.Font(font_Name, (9F * this.ABMainFormInstance.ABFontScaleFactor), cloned_font.Style, cloned_font.Unit, cloned_font.GdiCharSet, cloned_font.GdiVerticalFont);
            cloned_font = this.ABLabel_PCOnOff.Font;
            this.ABLabel_PCOnOff.Font = new global::System.Drawing.Font(font_Name, (9F * this.ABMainFormInstance.ABFontScaleFactor), cloned_font.Style, cloned_font.Unit, cloned_font.GdiCharSet, cloned_font.GdiVerticalFont);
            cloned_font = this.ABButton_OK.Font;
            this.ABButton_OK.Font = new global::System.Drawing.Font(font_Name, (9F * this.ABMainFormInstance.ABFontScaleFactor), cloned_font.Style, cloned_font.Unit, cloned_font.GdiCharSet, cloned_font.GdiVerticalFont);
            cloned_font = this.ABButton_OpenBackupDir.Font;
            this.ABButton_OpenBackupDir.Font = new global::System.Drawing.Font(font_Name, (9F * this.ABMainFormInstance.ABFontScaleFactor), cloned_font.Style, cloned_font.Unit, cloned_font.GdiCharSet, cloned_font.GdiVerticalFont);
            this.ABLanguageSet = this.ABMainFormInstance.ABLanguageSet;
            // The current Text is the lookup key, so this must run once, before any other code
            // changes these texts.
            this.ABLabel_BackupFinished.Text = this.ABLanguageSet.SearchLabel(this.ABLabel_BackupFinished.Text, this.ABMainFormInstance.ABCurrentLanguage);
            this.ABLabel_PCOnOff.Text = this.ABLanguageSet.SearchLabel(this.ABLabel_PCOnOff.Text, this.ABMainFormInstance.ABCurrentLanguage);
            this.ABButton_OK.Text = this.ABLanguageSet.SearchLabel(this.ABButton_OK.Text, this.ABMainFormInstance.ABCurrentLanguage);
            this.ABButton_OpenBackupDir.Text = this.ABLanguageSet.SearchLabel(this.ABButton_OpenBackupDir.Text, this.ABMainFormInstance.ABCurrentLanguage);
        }
        
        /// <summary>
        /// Acts on mouse down, not click. It shows the pressed image and then lets the main form
        /// decide what OK means for this dialog.
        /// </summary>
        private void ABButton_OK_MouseDown(object sender, global::System.Windows.Forms.MouseEventArgs e) {
            this.ABButton_OK.Image = global::AutoBackup.Properties.Resources._35_btn_ok_01_pus;
            this.ABDialogResult = global::System.Windows.Forms.DialogResult.OK;
            this.ABMainFormInstance.ABDialogEvent_Process(this, global::System.Windows.Forms.DialogResult.OK);
        }
        
        private void ABButton_OK_MouseEnter(object sender, global::System.EventArgs e) {
            this.ABButton_OK.Image = global::AutoBackup.Properties.Resources._35_btn_ok_01_mou;
        }
        
        private void ABButton_OK_MouseLeave(object sender, global::System.EventArgs e) {
            this.ABButton_OK.Image = global::AutoBackup.Properties.Resources._35_btn_ok_01_nor;
        }
        
        private void ABButton_OpenBackupDir_MouseDown(object sender, global::System.Windows.Forms.MouseEventArgs e) {
            this.ABButton_OpenBackupDir.Image = global::AutoBackup.Properties.Resources._35_btn_open_pus;
            string DirectoryPath = this.ABMainFormInstance.ABFolderName;
            // An empty folder or the "Not Specified" placeholder returns without notifying the
            // main form, so the dialog stays open and the button keeps its pressed image until the
            // mouse leaves.
            if ((string.IsNullOrEmpty(DirectoryPath) 
                        || DirectoryPath.Contains("Not Specified"))) {
                return;
            }
            global::System.Diagnostics.Process process = new global::System.Diagnostics.Process();
            process.StartInfo.FileName = "explorer.exe";
            // The path is wrapped in quotes so a folder with spaces reaches explorer.exe as one
            // argument, for example C:\My Backups becomes "C:\My Backups".
            process.StartInfo.Arguments = (("\"" 
                        + (DirectoryPath + "\"")));
            process.StartInfo.CreateNoWindow = false;
            process.StartInfo.WindowStyle = global::System.Diagnostics.ProcessWindowStyle.Normal;
            // A failure to launch is ignored; the dialog still reports OK afterwards.
            try {
                process.Start();
            }
            catch (global::System.Exception) {
            }
            // This releases only the Process object; a started explorer window keeps running.
            process.Dispose();
            this.ABDialogResult = global::System.Windows.Forms.DialogResult.OK;
            this.ABMainFormInstance.ABDialogEvent_Process(this, global::System.Windows.Forms.DialogResult.OK);
        }
        
        private void ABButton_OpenBackupDir_MouseEnter(object sender, global::System.EventArgs e) {
            this.ABButton_OpenBackupDir.Image = global::AutoBackup.Properties.Resources._35_btn_open_mou;
        }
        
        private void ABButton_OpenBackupDir_MouseLeave(object sender, global::System.EventArgs e) {
            this.ABButton_OpenBackupDir.Image = global::AutoBackup.Properties.Resources._35_btn_open_nor;
        }
        
        /// <summary>
        /// Flips the shared status between ON and OFF and shows the normal image of the new state;
        /// the hover image returns only on the next enter.
        /// </summary>
        private void ABCheckBox_PowerOff_MouseDown(object sender, global::System.Windows.Forms.MouseEventArgs e) {
            if ((this.ABMainFormInstance.ABPCPowerStatus == ABFormMain.ABPOWERSTATUS.OFF)) {
                this.ABCheckBox_PowerOff.Image = global::AutoBackup.Properties.Resources._35_checkbox_unselected_nor;
                this.ABMainFormInstance.ABPCPowerStatus = ABFormMain.ABPOWERSTATUS.ON;
            }
            else {
                this.ABCheckBox_PowerOff.Image = global::AutoBackup.Properties.Resources._35_checkbox_selected_nor;
                this.ABMainFormInstance.ABPCPowerStatus = ABFormMain.ABPOWERSTATUS.OFF;
            }
        }
        
        /// <summary>
        /// Enter and leave choose the hover or normal variant of whichever state the main form
        /// currently holds.
        /// </summary>
        private void ABCheckBox_PowerOff_MouseEnter(object sender, global::System.EventArgs e) {
            if ((this.ABMainFormInstance.ABPCPowerStatus == ABFormMain.ABPOWERSTATUS.OFF)) {
                this.ABCheckBox_PowerOff.Image = global::AutoBackup.Properties.Resources._35_checkbox_selected_mou;
            }
            else {
                this.ABCheckBox_PowerOff.Image = global::AutoBackup.Properties.Resources._35_checkbox_unselected_mou;
            }
        }
        
        private void ABCheckBox_PowerOff_MouseLeave(object sender, global::System.EventArgs e) {
            if ((this.ABMainFormInstance.ABPCPowerStatus == ABFormMain.ABPOWERSTATUS.OFF)) {
                this.ABCheckBox_PowerOff.Image = global::AutoBackup.Properties.Resources._35_checkbox_selected_nor;
            }
            else {
                this.ABCheckBox_PowerOff.Image = global::AutoBackup.Properties.Resources._35_checkbox_unselected_nor;
            }
        }
    }
}

#pragma warning restore 1591
