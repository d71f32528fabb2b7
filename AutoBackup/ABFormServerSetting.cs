/*
 * Lets the user set a server name in a small topmost dialog, prefilled with the current name.
 * Pressing OK with a non-empty box copies the text into strServerName, sets DialogResult.OK and
 * reports this dialog to the main form's ABDlgEvent_ProcessSaveServerName. Cancel sets
 * DialogResult.Cancel and reports the same way, leaving strServerName at the name passed in. The
 * text box accepts at most 48 typed characters, and LoadABLanguage rescales and translates every
 * label and caption once, right after the controls are built.
 */
namespace AutoBackup
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using AutoBackup.Properties;

    [DesignerCategory("form")]
    public class ABFormServerSetting : LonghornForm
    {
        /// <summary>
        /// The set-name frame carries the name from byte 16 of 64, so at most 48 characters fit.
        /// </summary>
        private const int AB_SERVER_NAME_MAX_LENGTH = 48;
        /// <summary>
        /// Supplies the scale factor, language set and current language, and receives both button
        /// events.
        /// </summary>
        public ABFormMain ABFormMainInstance;
        private LanguageSet ABLanguageSet;
        private IContainer components;
        private Label ABLabel_ServerSetting;
        private Label ABLabel_InputServerName;
        private Label ABLabel_Input;
        private Label ABLabel_ServerName;
        private TextBox ABTextBox_ServerName;
        private Label label6;
        private PictureBox pictureBox1;
        private Label ABButton_OK;
        private Label ABButton_Cancel;
        /// <summary>
        /// Starts as the name passed to the constructor and changes only when OK is pressed with
        /// non-empty text; the main form can read it from the dialog it is handed.
        /// </summary>
        public string strServerName = "";

        public ABFormServerSetting(ABFormMain MainForm, string strCurrentServerName)
        {
            // As in the save folder dialog, the scale factor reaches the base form before the
            // controls are created, and the language step needs the main form stored first.
            base.FontScaleFactor = MainForm.ABFontScaleFactor;
            this.InitializeComponent();
            this.ABFormMainInstance = MainForm;
            this.LoadABLanguage();
            ToolStripManager.Renderer = new ToolStripSystemRenderer();
            base.NonClientAreaDoubleBuffering = false;
            base.EnableNonClientAreaPaint = true;
            base.UseFormStyleManager = false;
            base.ControlBox = true;
            base.MaximizeBox = false;
            base.MinimizeBox = true;
            base.HelpButton = false;
            base.Opacity = 1.0;
            this.strServerName = strCurrentServerName;
            // TextBox.MaxLength limits typing only, so a current name longer than 48 characters
            // set here is shown whole and is copied unchanged if OK is pressed.
            this.ABTextBox_ServerName.Text = strCurrentServerName;
        }

        private void ABButton_Cancel_MouseDown(object sender, MouseEventArgs e)
        {
            this.ABButton_Cancel.Image = Resources._35_btn_cancel_pus;
            // Setting DialogResult ends the dialog when it was opened with ShowDialog; the main
            // form is told of the cancel either way.
            base.DialogResult = DialogResult.Cancel;
            this.ABFormMainInstance.ABDlgEvent_ProcessSaveServerName(this, DialogResult.Cancel);
        }

        private void ABButton_Cancel_MouseEnter(object sender, EventArgs e)
        {
            this.ABButton_Cancel.Image = Resources._35_btn_cancel_mou;
        }

        private void ABButton_Cancel_MouseLeave(object sender, EventArgs e)
        {
            this.ABButton_Cancel.Image = Resources._35_btn_cancel_nor;
        }

        private void ABButton_OK_MouseDown(object sender, MouseEventArgs e)
        {
            // The pressed image is set before the check, so it stays shown while the empty-name
            // message is open.
            this.ABButton_OK.Image = Resources._35_btn_ok_pus;
            // An empty name is not sent: a translated message is shown and the dialog stays open.
            if (this.ABTextBox_ServerName.Text == "")
            {
                // The message is passed in the designer language together with the language set
                // and current language, and ShowDialog blocks until the popup closes. Only exactly
                // empty text is refused: a name of three spaces passes.
                new ABFormPopup(this.ABLanguageSet, this.ABFormMainInstance.ABCurrentLanguage, "서버 이름을 입력하세요.").ShowDialog();
            }
            else
            {
                // Stored before the event call so the main form reads the new name from
                // strServerName.
                this.strServerName = this.ABTextBox_ServerName.Text;
                base.DialogResult = DialogResult.OK;
                this.ABFormMainInstance.ABDlgEvent_ProcessSaveServerName(this, DialogResult.OK);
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

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout at fixed pixel positions with AutoScaleMode None, so only the font
        /// factor applied later adapts the text to the display. The designer texts set here are the
        /// keys LoadABLanguage looks up.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ABFormServerSetting));
            this.ABLabel_ServerSetting = new Label();
            this.ABLabel_InputServerName = new Label();
            this.ABLabel_Input = new Label();
            this.ABLabel_ServerName = new Label();
            this.ABTextBox_ServerName = new TextBox();
            this.label6 = new Label();
            this.pictureBox1 = new PictureBox();
            this.ABButton_OK = new Label();
            this.ABButton_Cancel = new Label();
            ((ISupportInitialize) this.pictureBox1).BeginInit();
            base.SuspendLayout();
            this.ABLabel_ServerSetting.AutoSize = true;
            this.ABLabel_ServerSetting.Font = new Font("Arial", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.ABLabel_ServerSetting.Location = new Point(0x9c, 14);
            this.ABLabel_ServerSetting.Name = "ABLabel_ServerSetting";
            this.ABLabel_ServerSetting.Size = new Size(0x5b, 15);
            this.ABLabel_ServerSetting.TabIndex = 0;
            this.ABLabel_ServerSetting.Text = "서버 이름 설정";
            this.ABLabel_InputServerName.AutoSize = true;
            this.ABLabel_InputServerName.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ABLabel_InputServerName.Location = new Point(0x9d, 0x22);
            this.ABLabel_InputServerName.Name = "ABLabel_InputServerName";
            this.ABLabel_InputServerName.Size = new Size(0xc0, 15);
            this.ABLabel_InputServerName.TabIndex = 1;
            this.ABLabel_InputServerName.Text = "PC Auto Backup을 수행할 서버 이름을";
            this.ABLabel_Input.AutoSize = true;
            this.ABLabel_Input.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ABLabel_Input.Location = new Point(0x9d, 0x35);
            this.ABLabel_Input.Name = "ABLabel_Input";
            this.ABLabel_Input.Size = new Size(0x55, 15);
            this.ABLabel_Input.TabIndex = 2;
            this.ABLabel_Input.Text = "입력하세요.";
            this.ABLabel_ServerName.AutoSize = true;
            this.ABLabel_ServerName.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ABLabel_ServerName.Location = new Point(0x9d, 0x4f);
            this.ABLabel_ServerName.Name = "ABLabel_ServerName";
            this.ABLabel_ServerName.Size = new Size(0x3a, 15);
            this.ABLabel_ServerName.TabIndex = 4;
            this.ABLabel_ServerName.Text = "서버 이름";
            this.ABTextBox_ServerName.Location = new Point(160, 100);
            this.ABTextBox_ServerName.MaxLength = AB_SERVER_NAME_MAX_LENGTH;
            this.ABTextBox_ServerName.Name = "ABTextBox_ServerName";
            this.ABTextBox_ServerName.Size = new Size(0xdc, 0x15);
            this.ABTextBox_ServerName.TabIndex = 3;
            this.label6.BorderStyle = BorderStyle.Fixed3D;
            this.label6.Location = new Point(0x8e, 0x8f);
            this.label6.Name = "label6";
            this.label6.Size = new Size(0x101, 2);
            this.label6.TabIndex = 30;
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
            base.AutoScaleMode = AutoScaleMode.None;
            base.ClientSize = new Size(400, 0xbd);
            base.Controls.Add(this.ABButton_Cancel);
            base.Controls.Add(this.ABButton_OK);
            base.Controls.Add(this.pictureBox1);
            base.Controls.Add(this.label6);
            base.Controls.Add(this.ABTextBox_ServerName);
            base.Controls.Add(this.ABLabel_ServerName);
            base.Controls.Add(this.ABLabel_Input);
            base.Controls.Add(this.ABLabel_InputServerName);
            base.Controls.Add(this.ABLabel_ServerSetting);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.Icon = (Icon) resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.Name = "ABFormServerSetting";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "QUAVILOR Auto Backup";
            base.TopMost = true;
            ((ISupportInitialize) this.pictureBox1).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void LoadABLanguage()
        {
            Font currentFont = null;
            string name = SystemFonts.DefaultFont.Name;
            // Each control keeps its designer style, unit and charset, in the system face at 9
            // points times the main form's scale factor.
            currentFont = this.ABLabel_ServerSetting.Font;
            this.ABLabel_ServerSetting.Font = new Font(name, 9f * this.ABFormMainInstance.ABFontScaleFactor, currentFont.Style, currentFont.Unit, currentFont.GdiCharSet, currentFont.GdiVerticalFont);
            currentFont = this.ABLabel_InputServerName.Font;
            this.ABLabel_InputServerName.Font = new Font(name, 9f * this.ABFormMainInstance.ABFontScaleFactor, currentFont.Style, currentFont.Unit, currentFont.GdiCharSet, currentFont.GdiVerticalFont);
            currentFont = this.ABLabel_Input.Font;
            this.ABLabel_Input.Font = new Font(name, 9f * this.ABFormMainInstance.ABFontScaleFactor, currentFont.Style, currentFont.Unit, currentFont.GdiCharSet, currentFont.GdiVerticalFont);
            currentFont = this.ABLabel_ServerName.Font;
            this.ABLabel_ServerName.Font = new Font(name, 9f * this.ABFormMainInstance.ABFontScaleFactor, currentFont.Style, currentFont.Unit, currentFont.GdiCharSet, currentFont.GdiVerticalFont);
            currentFont = this.ABButton_OK.Font;
            this.ABButton_OK.Font = new Font(name, 9f * this.ABFormMainInstance.ABFontScaleFactor, currentFont.Style, currentFont.Unit, currentFont.GdiCharSet, currentFont.GdiVerticalFont);
            currentFont = this.ABButton_Cancel.Font;
            this.ABButton_Cancel.Font = new Font(name, 9f * this.ABFormMainInstance.ABFontScaleFactor, currentFont.Style, currentFont.Unit, currentFont.GdiCharSet, currentFont.GdiVerticalFont);
            currentFont = this.ABTextBox_ServerName.Font;
            this.ABTextBox_ServerName.Font = new Font(name, 9f * this.ABFormMainInstance.ABFontScaleFactor, currentFont.Style, currentFont.Unit, currentFont.GdiCharSet, currentFont.GdiVerticalFont);
            // The main form's language set is kept for the empty-name popup in
            // ABButton_OK_MouseDown.
            this.ABLanguageSet = this.ABFormMainInstance.ABLanguageSet;
            // The OK and Cancel captions are smaller for Japanese and German, as in the save
            // folder dialog.
            currentFont = this.ABButton_Cancel.Font;
            // This is an exact comparison, so a code such as ja-JP would keep the 9-point
            // captions. At a factor of 1.25 the captions drop from 11.25 to 9.375 points.
            if ((this.ABFormMainInstance.ABCurrentLanguage == "ja") || (this.ABFormMainInstance.ABCurrentLanguage == "de"))
            {
                // Both captions copy the Cancel font's face and style; both are Regular from the
                // designer, so OK looks as before apart from its size.
                this.ABButton_Cancel.Font = new Font(currentFont.Name, 7.5f * this.ABFormMainInstance.ABFontScaleFactor, currentFont.Style, currentFont.Unit, currentFont.GdiCharSet, currentFont.GdiVerticalFont);
                this.ABButton_OK.Font = new Font(currentFont.Name, 7.5f * this.ABFormMainInstance.ABFontScaleFactor, currentFont.Style, currentFont.Unit, currentFont.GdiCharSet, currentFont.GdiVerticalFont);
            }
            // The designer texts are the lookup keys, so this runs once per dialog.
            this.ABLabel_ServerSetting.Text = this.ABLanguageSet.SearchLabel(this.ABLabel_ServerSetting.Text, this.ABFormMainInstance.ABCurrentLanguage);
            this.ABLabel_InputServerName.Text = this.ABLanguageSet.SearchLabel(this.ABLabel_InputServerName.Text, this.ABFormMainInstance.ABCurrentLanguage);
            this.ABLabel_Input.Text = this.ABLanguageSet.SearchLabel(this.ABLabel_Input.Text, this.ABFormMainInstance.ABCurrentLanguage);
            this.ABLabel_ServerName.Text = this.ABLanguageSet.SearchLabel(this.ABLabel_ServerName.Text, this.ABFormMainInstance.ABCurrentLanguage);
            this.ABButton_OK.Text = this.ABLanguageSet.SearchLabel(this.ABButton_OK.Text, this.ABFormMainInstance.ABCurrentLanguage);
            this.ABButton_Cancel.Text = this.ABLanguageSet.SearchLabel(this.ABButton_Cancel.Text, this.ABFormMainInstance.ABCurrentLanguage);
        }
    }
}
