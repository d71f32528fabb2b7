/*
 * Provides a fixed-size, always-on-top dialog for picking the folder where automatic backups are
 * saved, starting from a folder passed in by the main form. The browse button hides the dialog,
 * runs a FolderBrowserDialog and copies any chosen path into the text box. OK accepts the text
 * only if it names an existing directory, then reports the result to
 * ABFormMain.ABDlgEvent_ProcessSaveFolderName; Cancel reports Cancel the same way. Labels act as
 * image buttons whose pictures change on enter, leave and press. Fonts are scaled by the main
 * form's factor, and texts are translated through its LanguageSet.
 */
namespace AutoBackup
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;
    using AutoBackup.Properties;

    [DesignerCategory("form")]
    public class ABFormSavePosition : LonghornForm
    {
        /// <summary>
        /// Main form that receives the OK/Cancel callback and supplies the font scale, LanguageSet
        /// and current language code.
        /// </summary>
        public ABFormMain ABFormMainInstance;
        private LanguageSet ABLanguageSet;
        private IContainer components;
        private Label ABLabel_SelectFolder;
        private Label ABLabel_PCFolder;
        private TextBox ABTextBox_FolderName;
        private Label ABLabel_SaveFolder;
        private Label label6;
        private PictureBox pictureBox1;
        private Label ABLabel_Select;
        private Label ABButton_OK;
        private Label ABButton_Cancel;
        private Label ABButton_SearchFolder;
        /// <summary>
        /// Chosen folder, kept public so the main form can read it from the form passed to its
        /// callback.
        /// </summary>
        public string strCurrentSaveFolderName = "";

        public ABFormSavePosition(ABFormMain MainForm, string strFolderName)
        {
            // Set before InitializeComponent so the base form has the scale while the controls are
            // built.
            base.FontScaleFactor = MainForm.ABFontScaleFactor;
            this.InitializeComponent();
            this.ABFormMainInstance = MainForm;
            // Must follow the assignment of ABFormMainInstance, because LoadABLanguage reads it
            // and would throw NullReferenceException on null.
            this.LoadABLanguage();
            // ToolStripManager.Renderer is static, so this changes the renderer for every
            // ToolStrip in the application, not only this form.
            ToolStripManager.Renderer = new ToolStripSystemRenderer();
            base.NonClientAreaDoubleBuffering = false;
            base.EnableNonClientAreaPaint = true;
            base.UseFormStyleManager = false;
            base.ControlBox = true;
            base.MaximizeBox = false;
            base.MinimizeBox = true;
            base.HelpButton = false;
            base.Opacity = 1.0;
            this.strCurrentSaveFolderName = strFolderName;
            // Seeds the text box; whatever the user types there is what OK validates later.
            this.ABTextBox_FolderName.Text = strFolderName;
        }

        private void ABButton_Cancel_MouseDown(object sender, MouseEventArgs e)
        {
            this.ABButton_Cancel.Image = Resources._35_btn_cancel_pus;
            // For a form shown with ShowDialog, assigning DialogResult also closes it.
            base.DialogResult = DialogResult.Cancel;
            this.ABFormMainInstance.ABDlgEvent_ProcessSaveFolderName(this, DialogResult.Cancel);
        }

        private void ABButton_Cancel_MouseEnter(object sender, EventArgs e)
        {
            this.ABButton_Cancel.Image = Resources._35_btn_cancel_mou;
        }

        private void ABButton_Cancel_MouseLeave(object sender, EventArgs e)
        {
            this.ABButton_Cancel.Image = Resources._35_btn_cancel_nor;
        }

        private void ABButton_Exit_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            this.ABFormMainInstance.ABDlgEvent_ProcessSaveFolderName(this, DialogResult.Cancel);
        }

        private void ABButton_Minimize_Click(object sender, EventArgs e)
        {
            base.WindowState = FormWindowState.Minimized;
        }

        private void ABButton_OK_MouseDown(object sender, MouseEventArgs e)
        {
            this.ABButton_OK.Image = Resources._35_btn_ok_pus;
            // Re-reads the text box so typed edits override a path picked earlier by browsing.
            this.strCurrentSaveFolderName = this.ABTextBox_FolderName.Text;
            // Directory.Exists is false for a file path or an invalid path, so those cases also
            // fall through to the popup.
            if ((this.strCurrentSaveFolderName != "") && System.IO.Directory.Exists(this.strCurrentSaveFolderName))
            {
                base.DialogResult = DialogResult.OK;
                this.ABFormMainInstance.ABDlgEvent_ProcessSaveFolderName(this, DialogResult.OK);
            }
            else
            {
                // The popup gets the LanguageSet and the current language along with the Korean
                // message text.
                ABFormPopup abPopupDlg = new ABFormPopup(this.ABLanguageSet, this.ABFormMainInstance.ABCurrentLanguage, "올바른 폴더를 선택하세요.");
                abPopupDlg.ShowDialog();
                abPopupDlg.Dispose();
            }
        }

        private void ABButton_OK_MouseEnter(object sender, EventArgs e)
        {
            this.ABButton_OK.Image = Resources._35_btn_ok_mou;
        }

        private void ABButton_OK_MouseLeave(object sender, EventArgs e)
        {
            this.ABButton_OK.Image = Resources._35_btn_ok_nor;
        }

        private void ABButton_SearchFolder_MouseDown(object sender, MouseEventArgs e)
        {
            this.ABButton_SearchFolder.Image = Resources._35_btn_folder_pus;
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.Description = this.ABLanguageSet.SearchLabel("자동 백업 파일을 다음 폴더에 저장합니다.", this.ABFormMainInstance.ABCurrentLanguage);
            dialog.ShowNewFolderButton = true;
            // Opens the browser at the current folder.
            dialog.SelectedPath = this.strCurrentSaveFolderName;
            // Hiding the form keeps this TopMost window from covering the folder browser.
            base.Hide();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Only an OK from the browser replaces the folder; cancelling it keeps the
                // previous value.
                this.strCurrentSaveFolderName = dialog.SelectedPath;
                this.ABTextBox_FolderName.Text = this.strCurrentSaveFolderName;
            }
            dialog.Dispose();
            base.Show();
            // Reasserts TopMost after the form is shown again.
            base.TopMost = true;
        }

        private void ABButton_SearchFolder_MouseEnter(object sender, EventArgs e)
        {
            this.ABButton_SearchFolder.Image = Resources._35_btn_folder_mou;
        }

        private void ABButton_SearchFolder_MouseLeave(object sender, EventArgs e)
        {
            this.ABButton_SearchFolder.Image = Resources._35_btn_folder_nor;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls at fixed pixel positions with AutoScaleMode.None, so the layout does
        /// not scale automatically and only fonts are resized later by LoadABLanguage. OK, Cancel
        /// and browse are Labels with images, wired to MouseDown instead of Click. The Korean texts
        /// set here are the keys that LoadABLanguage looks up.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ABFormSavePosition));
            this.ABLabel_SelectFolder = new Label();
            this.ABLabel_PCFolder = new Label();
            this.ABTextBox_FolderName = new TextBox();
            this.ABLabel_SaveFolder = new Label();
            this.label6 = new Label();
            this.ABLabel_Select = new Label();
            this.pictureBox1 = new PictureBox();
            this.ABButton_OK = new Label();
            this.ABButton_Cancel = new Label();
            this.ABButton_SearchFolder = new Label();
            ((ISupportInitialize) this.pictureBox1).BeginInit();
            base.SuspendLayout();
            this.ABLabel_SelectFolder.AutoSize = true;
            this.ABLabel_SelectFolder.Font = new Font("Arial", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.ABLabel_SelectFolder.Location = new Point(0x9c, 14);
            this.ABLabel_SelectFolder.Name = "ABLabel_SelectFolder";
            this.ABLabel_SelectFolder.Size = new Size(0x5b, 15);
            this.ABLabel_SelectFolder.TabIndex = 0;
            this.ABLabel_SelectFolder.Text = "저장 위치 선택";
            this.ABLabel_PCFolder.AutoSize = true;
            this.ABLabel_PCFolder.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ABLabel_PCFolder.Location = new Point(0x9d, 0x22);
            this.ABLabel_PCFolder.Name = "ABLabel_PCFolder";
            this.ABLabel_PCFolder.Size = new Size(0xc0, 15);
            this.ABLabel_PCFolder.TabIndex = 1;
            this.ABLabel_PCFolder.Text = "PC에 자동 저장되는 파일의 폴더를";
            this.ABTextBox_FolderName.Location = new Point(160, 100);
            this.ABTextBox_FolderName.Name = "ABTextBox_FolderName";
            this.ABTextBox_FolderName.Size = new Size(0xc2, 0x15);
            this.ABTextBox_FolderName.TabIndex = 3;
            this.ABLabel_SaveFolder.AutoSize = true;
            this.ABLabel_SaveFolder.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ABLabel_SaveFolder.Location = new Point(0x9d, 0x4f);
            this.ABLabel_SaveFolder.Name = "ABLabel_SaveFolder";
            this.ABLabel_SaveFolder.Size = new Size(0x3a, 15);
            this.ABLabel_SaveFolder.TabIndex = 5;
            this.ABLabel_SaveFolder.Text = "저장 폴더";
            this.label6.BorderStyle = BorderStyle.Fixed3D;
            this.label6.Location = new Point(0x8e, 0x8f);
            this.label6.Name = "label6";
            this.label6.Size = new Size(0x101, 2);
            this.label6.TabIndex = 30;
            this.ABLabel_Select.AutoSize = true;
            this.ABLabel_Select.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ABLabel_Select.Location = new Point(0x9d, 0x35);
            this.ABLabel_Select.Name = "ABLabel_Select";
            this.ABLabel_Select.Size = new Size(0x55, 15);
            this.ABLabel_Select.TabIndex = 0x20;
            this.ABLabel_Select.Text = "선택해 주세요.";
            this.pictureBox1.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox1.Image = Resources._35_image;
            this.pictureBox1.Location = new Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(0x8e, 190);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0x1f;
            this.pictureBox1.TabStop = false;
            this.ABButton_OK.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ABButton_OK.Image = Resources._35_btn_ok_nor;
            this.ABButton_OK.Location = new Point(0xb7, 0x9a);
            this.ABButton_OK.Name = "ABButton_OK";
            this.ABButton_OK.Size = new Size(0x56, 0x1b);
            this.ABButton_OK.TabIndex = 0x21;
            this.ABButton_OK.Text = "  Ok";
            this.ABButton_OK.TextAlign = ContentAlignment.MiddleCenter;
            this.ABButton_OK.MouseLeave += new EventHandler(this.ABButton_OK_MouseLeave);
            this.ABButton_OK.MouseDown += new MouseEventHandler(this.ABButton_OK_MouseDown);
            this.ABButton_OK.MouseEnter += new EventHandler(this.ABButton_OK_MouseEnter);
            this.ABButton_Cancel.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ABButton_Cancel.Image = Resources._35_btn_cancel_nor;
            this.ABButton_Cancel.Location = new Point(0x113, 0x9a);
            this.ABButton_Cancel.Name = "ABButton_Cancel";
            this.ABButton_Cancel.Size = new Size(0x56, 0x1b);
            this.ABButton_Cancel.TabIndex = 0x22;
            this.ABButton_Cancel.Text = "   Cancel";
            this.ABButton_Cancel.TextAlign = ContentAlignment.MiddleCenter;
            this.ABButton_Cancel.MouseLeave += new EventHandler(this.ABButton_Cancel_MouseLeave);
            this.ABButton_Cancel.MouseDown += new MouseEventHandler(this.ABButton_Cancel_MouseDown);
            this.ABButton_Cancel.MouseEnter += new EventHandler(this.ABButton_Cancel_MouseEnter);
            this.ABButton_SearchFolder.Image = Resources._35_btn_folder_nor;
            this.ABButton_SearchFolder.Location = new Point(0x169, 99);
            this.ABButton_SearchFolder.Name = "ABButton_SearchFolder";
            this.ABButton_SearchFolder.Size = new Size(0x18, 0x16);
            this.ABButton_SearchFolder.TabIndex = 0x23;
            this.ABButton_SearchFolder.MouseLeave += new EventHandler(this.ABButton_SearchFolder_MouseLeave);
            this.ABButton_SearchFolder.MouseDown += new MouseEventHandler(this.ABButton_SearchFolder_MouseDown);
            this.ABButton_SearchFolder.MouseEnter += new EventHandler(this.ABButton_SearchFolder_MouseEnter);
            base.AutoScaleMode = AutoScaleMode.None;
            base.ClientSize = new Size(400, 0xbd);
            base.Controls.Add(this.ABButton_SearchFolder);
            base.Controls.Add(this.ABButton_Cancel);
            base.Controls.Add(this.ABButton_OK);
            base.Controls.Add(this.ABLabel_Select);
            base.Controls.Add(this.pictureBox1);
            base.Controls.Add(this.label6);
            base.Controls.Add(this.ABLabel_SaveFolder);
            base.Controls.Add(this.ABTextBox_FolderName);
            base.Controls.Add(this.ABLabel_PCFolder);
            base.Controls.Add(this.ABLabel_SelectFolder);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.Icon = (Icon) resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.Name = "ABFormSavePosition";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "QUAVILOR Auto Backup";
            base.TopMost = true;
            ((ISupportInitialize) this.pictureBox1).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Replaces fonts, then translates texts, using the main form's settings.
        /// </summary>
        private void LoadABLanguage()
        {
            Font currentFont = null;
            // Every resized control switches to the system default font family while keeping its
            // own style.
            string name = SystemFonts.DefaultFont.Name;
            currentFont = this.ABLabel_PCFolder.Font;
            // Size is 9 pt times the scale, e.g. a factor of 1.25 gives 11.25 pt.
            this.ABLabel_PCFolder.Font = new Font(name, 9f * this.ABFormMainInstance.ABFontScaleFactor, currentFont.Style, currentFont.Unit, currentFont.GdiCharSet, currentFont.GdiVerticalFont);
            currentFont = this.ABLabel_SaveFolder.Font;
            this.ABLabel_SaveFolder.Font = new Font(name, 9f * this.ABFormMainInstance.ABFontScaleFactor, currentFont.Style, currentFont.Unit, currentFont.GdiCharSet, currentFont.GdiVerticalFont);
            currentFont = this.ABLabel_Select.Font;
            this.ABLabel_Select.Font = new Font(name, 9f * this.ABFormMainInstance.ABFontScaleFactor, currentFont.Style, currentFont.Unit, currentFont.GdiCharSet, currentFont.GdiVerticalFont);
            currentFont = this.ABLabel_SelectFolder.Font;
            this.ABLabel_SelectFolder.Font = new Font(name, 9f * this.ABFormMainInstance.ABFontScaleFactor, currentFont.Style, currentFont.Unit, currentFont.GdiCharSet, currentFont.GdiVerticalFont);
            currentFont = this.ABButton_OK.Font;
            this.ABButton_OK.Font = new Font(name, 9f * this.ABFormMainInstance.ABFontScaleFactor, currentFont.Style, currentFont.Unit, currentFont.GdiCharSet, currentFont.GdiVerticalFont);
            currentFont = this.ABButton_Cancel.Font;
            this.ABButton_Cancel.Font = new Font(name, 9f * this.ABFormMainInstance.ABFontScaleFactor, currentFont.Style, currentFont.Unit, currentFont.GdiCharSet, currentFont.GdiVerticalFont);
            currentFont = this.ABTextBox_FolderName.Font;
            this.ABTextBox_FolderName.Font = new Font(name, 9f * this.ABFormMainInstance.ABFontScaleFactor, currentFont.Style, currentFont.Unit, currentFont.GdiCharSet, currentFont.GdiVerticalFont);
            // Must be assigned before the SearchLabel calls below.
            this.ABLanguageSet = this.ABFormMainInstance.ABLanguageSet;
            currentFont = this.ABButton_Cancel.Font;
            // For Japanese or German, OK and Cancel shrink to 7.5 pt times the scale, e.g. 9.375
            // pt at 1.25. The font is built from Cancel's font, already switched to the system
            // family, so both buttons share it.
            if ((this.ABFormMainInstance.ABCurrentLanguage == "ja") || (this.ABFormMainInstance.ABCurrentLanguage == "de"))
            {
                this.ABButton_Cancel.Font = new Font(currentFont.Name, 7.5f * this.ABFormMainInstance.ABFontScaleFactor, currentFont.Style, currentFont.Unit, currentFont.GdiCharSet, currentFont.GdiVerticalFont);
                this.ABButton_OK.Font = new Font(currentFont.Name, 7.5f * this.ABFormMainInstance.ABFontScaleFactor, currentFont.Style, currentFont.Unit, currentFont.GdiCharSet, currentFont.GdiVerticalFont);
            }
            // The current text is the lookup key, so this works only once on the designer text; a
            // second call would look up the translated string.
            this.ABLabel_PCFolder.Text = this.ABLanguageSet.SearchLabel(this.ABLabel_PCFolder.Text, this.ABFormMainInstance.ABCurrentLanguage);
            this.ABLabel_SaveFolder.Text = this.ABLanguageSet.SearchLabel(this.ABLabel_SaveFolder.Text, this.ABFormMainInstance.ABCurrentLanguage);
            this.ABLabel_Select.Text = this.ABLanguageSet.SearchLabel(this.ABLabel_Select.Text, this.ABFormMainInstance.ABCurrentLanguage);
            this.ABLabel_SelectFolder.Text = this.ABLanguageSet.SearchLabel(this.ABLabel_SelectFolder.Text, this.ABFormMainInstance.ABCurrentLanguage);
            this.ABButton_OK.Text = this.ABLanguageSet.SearchLabel(this.ABButton_OK.Text, this.ABFormMainInstance.ABCurrentLanguage);
            this.ABButton_Cancel.Text = this.ABLanguageSet.SearchLabel(this.ABButton_Cancel.Text, this.ABFormMainInstance.ABCurrentLanguage);
        }
    }
}
