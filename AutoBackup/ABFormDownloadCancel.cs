/*
 * Shows a fixed-size, topmost dialog saying a backup was cancelled, with one image-styled label
 * acting as the OK button. The constructor takes the main form's font scale factor, builds the
 * controls, then rescales and translates the two text controls through the main form's language
 * set and current language. Pressing OK only swaps the button image and hands this dialog and
 * DialogResult.OK to the main form's ABDialogEvent_Process.
 */
#pragma warning disable 1591

namespace AutoBackup {
    [global::System.ComponentModel.DesignerCategoryAttribute("form")]
    public class ABFormDownloadCancel : LonghornForm {
        
        private global::System.ComponentModel.IContainer components;
        
        private global::System.Windows.Forms.Label label2;
        
        private global::System.Windows.Forms.PictureBox pictureBox4;
        
        private global::System.Windows.Forms.Label ABLabel_Cancelled;
        
        private global::System.Windows.Forms.Label ABButton_OK;
        
        private ABFormMain ABMainFormInstance;
        
        private LanguageSet ABLanguageSet;
        
        public ABFormDownloadCancel(ABFormMain MainForm) {
            // Set before InitializeComponent, and the main form is stored before LoadABLanguage,
            // which reads ABMainFormInstance for the factor and the language.
            this.FontScaleFactor = MainForm.ABFontScaleFactor;
            this.InitializeComponent();
            this.ABMainFormInstance = MainForm;
            this.LoadABLanguage();
            // ToolStripManager.Renderer is static, so this sets the renderer for every tool strip
            // in the application, not just for this dialog.
            global::System.Windows.Forms.ToolStripManager.Renderer = new global::System.Windows.Forms.ToolStripSystemRenderer();
            this.NonClientAreaDoubleBuffering = false;
            this.EnableNonClientAreaPaint = true;
            this.UseFormStyleManager = false;
            this.ControlBox = true;
            this.MaximizeBox = false;
            this.MinimizeBox = true;
            this.HelpButton = false;
            this.Opacity = 1d;
        }
        
        private void LoadABLanguage() {
            global::System.Drawing.Font cloned_font = null;
            global::System.Drawing.Font font_Default = global::System.Drawing.SystemFonts.DefaultFont;
            string font_Name = font_Default.Name;
            cloned_font = this.ABLabel_Cancelled.Font;
            // The designer's Arial is replaced by the system default face at 9 points times the
            // factor; at a factor of 1.5 the label gets 13.5 points and stays bold.
            this.ABLabel_Cancelled.Font = new global::System.Drawing.Font(font_Name, (9F * this.ABMainFormInstance.ABFontScaleFactor), cloned_font.Style, cloned_font.Unit, cloned_font.GdiCharSet, cloned_font.GdiVerticalFont);
            cloned_font = this.ABButton_OK.Font;
            this.ABButton_OK.Font = new global::System.Drawing.Font(font_Name, (9F * this.ABMainFormInstance.ABFontScaleFactor), cloned_font.Style, cloned_font.Unit, cloned_font.GdiCharSet, cloned_font.GdiVerticalFont);
            this.ABLanguageSet = this.ABMainFormInstance.ABLanguageSet;
            // The designer text serves as the lookup key, so a second pass would look up the
            // already translated text as a key.
            this.ABLabel_Cancelled.Text = this.ABLanguageSet.SearchLabel(this.ABLabel_Cancelled.Text, this.ABMainFormInstance.ABCurrentLanguage);
            this.ABButton_OK.Text = this.ABLanguageSet.SearchLabel(this.ABButton_OK.Text, this.ABMainFormInstance.ABCurrentLanguage);
        }
        
        private void ABButton_OK_MouseDown(object sender, global::System.Windows.Forms.MouseEventArgs e) {
            this.ABButton_OK.Image = global::AutoBackup.Properties.Resources._35_btn_ok_pus;
            // The dialog neither sets DialogResult nor closes itself; what happens next is left to
            // the main form.
            this.ABMainFormInstance.ABDialogEvent_Process(this, global::System.Windows.Forms.DialogResult.OK);
        }
        
        private void ABButton_OK_MouseEnter(object sender, global::System.EventArgs e) {
            this.ABButton_OK.Image = global::AutoBackup.Properties.Resources._35_btn_ok_mou;
        }
        
        private void ABButton_OK_MouseLeave(object sender, global::System.EventArgs e) {
            this.ABButton_OK.Image = global::AutoBackup.Properties.Resources._35_btn_ok_nor;
        }
        
        protected override void Dispose(bool disposing) {
            if ((disposing && (this.components != null))) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent() {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(ABFormDownloadCancel));
            this.label2 = new global::System.Windows.Forms.Label();
            this.ABLabel_Cancelled = new global::System.Windows.Forms.Label();
            this.pictureBox4 = new global::System.Windows.Forms.PictureBox();
            this.ABButton_OK = new global::System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.SuspendLayout();
            this.label2.BorderStyle = global::System.Windows.Forms.BorderStyle.Fixed3D;
            this.label2.Location = new global::System.Drawing.Point(141, 145);
            this.label2.Name = "label2";
            this.label2.Size = new global::System.Drawing.Size(257, 2);
            this.label2.TabIndex = 61;
            this.ABLabel_Cancelled.AutoSize = true;
            this.ABLabel_Cancelled.Font = new global::System.Drawing.Font("Arial", 9F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ABLabel_Cancelled.Location = new global::System.Drawing.Point(158, 65);
            this.ABLabel_Cancelled.Name = "ABLabel_Cancelled";
            this.ABLabel_Cancelled.Size = new global::System.Drawing.Size(143, 15);
            this.ABLabel_Cancelled.TabIndex = 58;
            this.ABLabel_Cancelled.Text = "백업이 취소되었습니다.";
            this.pictureBox4.BackgroundImageLayout = global::System.Windows.Forms.ImageLayout.None;
            this.pictureBox4.Image = global::AutoBackup.Properties.Resources._35_image;
            this.pictureBox4.Location = new global::System.Drawing.Point(-2, 0);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new global::System.Drawing.Size(142, 190);
            this.pictureBox4.TabIndex = 60;
            this.pictureBox4.TabStop = false;
            this.ABButton_OK.Font = new global::System.Drawing.Font("Arial", 9F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ABButton_OK.Image = global::AutoBackup.Properties.Resources._35_btn_ok_nor;
            this.ABButton_OK.Location = new global::System.Drawing.Point(225, 155);
            this.ABButton_OK.Name = "ABButton_OK";
            this.ABButton_OK.Size = new global::System.Drawing.Size(86, 27);
            this.ABButton_OK.TabIndex = 62;
            this.ABButton_OK.Text = "  Ok";
            this.ABButton_OK.TextAlign = global::System.Drawing.ContentAlignment.MiddleCenter;
            this.ABButton_OK.MouseLeave += new global::System.EventHandler(this.ABButton_OK_MouseLeave);
            this.ABButton_OK.MouseDown += new global::System.Windows.Forms.MouseEventHandler(this.ABButton_OK_MouseDown);
            this.ABButton_OK.MouseEnter += new global::System.EventHandler(this.ABButton_OK_MouseEnter);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new global::System.Drawing.Size(400, 189);
            this.Controls.Add(this.ABButton_OK);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pictureBox4);
            this.Controls.Add(this.ABLabel_Cancelled);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((global::System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ABFormDownloadCancel";
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "QUAVILOR Auto Backup";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
#pragma warning restore 1591
