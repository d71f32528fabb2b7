/*
 * Shows a popup message box with a fixed-pixel layout: an OK label-button and a message, both
 * translated through a LanguageSet, with fonts shrunk by a DPI-based factor. Each constructor sets
 * the form size and font factor, runs InitializeComponent, stores the language set and language,
 * then calls the matching ABLanguage_Load overload. That overload rebuilds both label fonts and
 * fills in their text. The two-string and string-array constructors widen the form to 365, hide
 * the icon and stretch the message over the frame label. Pressing OK sets DialogResult to OK, and
 * the hover handlers swap the button image.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using AutoBackup;


namespace ABSetConfiguration
{
    /// <summary>
    /// Popup built on MessageForm whose controls sit at fixed pixel positions, because
    /// AutoScaleMode is None; text size is instead managed through the factor from GetScaleFactor.
    /// </summary>
    [DesignerCategory("form")]
    public class ABFormPopup : MessageForm
    {
        #region Const

        /// <summary>
        /// Default width, also the reference for the frame margin that the wider constructors keep:
        /// 311 - 289 = 22 pixels.
        /// </summary>
        private const Int32 AUTOBACKUP_FORM_WIDTH = 311;
        private const Int32 AUTOBACKUP_FORM_HEIGHT = 192;
        /// <summary>
        /// Reference DPI at which ABFontScaleFactor comes out as exactly 1.
        /// </summary>
        private const Single AUTOBACKUP_DEFAULT_DPI = 96F;
        private const Single AUTOBACKUP_DEFAULT_FONTSIZE = 9F;

        #endregion

        #region Variable

        //폼 리소스
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// Message label; it auto-sizes next to the icon in the one-string layout and is stretched
        /// over label1 in the others.
        /// </summary>
        private System.Windows.Forms.Label ABLabel_Message;
        private System.Windows.Forms.Label ABLabel_OK;
        /// <summary>
        /// White bordered frame drawn behind the icon and message; the wider layouts resize it and
        /// copy its bounds to the message label.
        /// </summary>
        private System.Windows.Forms.Label label1;
        //언어 셋
        private LanguageSet ABLanguageSet;

        #endregion



        #region RESOURCES

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ABFormPopup));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.ABLabel_Message = new System.Windows.Forms.Label();
            this.ABLabel_OK = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.White;
            this.pictureBox1.BackgroundImage = global::AutoBackup.Properties.Resources._35_Popup_exclamationmark;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox1.Location = new System.Drawing.Point(33, 34);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(53, 71);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // ABLabel_Message
            // 
            this.ABLabel_Message.AutoSize = true;
            this.ABLabel_Message.BackColor = System.Drawing.Color.White;
            this.ABLabel_Message.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ABLabel_Message.Location = new System.Drawing.Point(90, 54);
            this.ABLabel_Message.Name = "ABLabel_Message";
            this.ABLabel_Message.Size = new System.Drawing.Size(0, 15);
            this.ABLabel_Message.TabIndex = 1;
            // 
            // ABLabel_OK
            // 
            this.ABLabel_OK.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ABLabel_OK.Image = global::AutoBackup.Properties.Resources._35_btn_ok_nor;
            this.ABLabel_OK.Location = new System.Drawing.Point(113, 120);
            this.ABLabel_OK.Name = "ABLabel_OK";
            this.ABLabel_OK.Size = new System.Drawing.Size(86, 27);
            this.ABLabel_OK.TabIndex = 2;
            this.ABLabel_OK.Text = "  확인";
            this.ABLabel_OK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ABLabel_OK.MouseLeave += new System.EventHandler(this.ABLabel_OK_MouseLeave);
            this.ABLabel_OK.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ABLabel_OK_MouseDown);
            this.ABLabel_OK.MouseEnter += new System.EventHandler(this.ABLabel_OK_MouseEnter);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(8, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(289, 96);
            this.label1.TabIndex = 3;
            // 
            // ABFormPopup
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(400, 189);
            this.Controls.Add(this.ABLabel_OK);
            this.Controls.Add(this.ABLabel_Message);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ABFormPopup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "QUAVILOR Auto Backup";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion

        #region Method

        #region 폼 초기화 메소드

        /// <summary>
        /// Language key passed with every SearchLabel lookup; it must be set before ABLanguage_Load
        /// runs.
        /// </summary>
        private String ABCurrentLanguage = "";
        /// <summary>
        /// Stays 1 until the constructor replaces it with the DPI-based value.
        /// </summary>
        private Single ABFontScaleFactor = 1F;

        public ABFormPopup(LanguageSet CurrentLanguageSet, String CurrentLanguage, String strMessage)
        {
            {
                // 1
                this.FormWidth = AUTOBACKUP_FORM_WIDTH;
                this.FormHeight = AUTOBACKUP_FORM_HEIGHT;

                // 1
                this.ABFontScaleFactor = GetScaleFactor();
                this.FontScaleFactor = ABFontScaleFactor;
                // Runs after the scale factor is set and before ABLanguage_Load, which needs the
                // labels this call creates.
                InitializeComponent();


                // 2
                ABLanguageSet = CurrentLanguageSet;
                // Both fields must be set before ABLanguage_Load, which reads them for every
                // lookup.
                ABCurrentLanguage = CurrentLanguage;

                // 3
                ABLanguage_Load(strMessage);
            }


            {
                // ToolStripManager.Renderer is static, so this changes the renderer for every
                // ToolStrip in the application, not only this form.
                ToolStripManager.Renderer = new ToolStripSystemRenderer();
                this.NonClientAreaDoubleBuffering = false;
                this.EnableNonClientAreaPaint = true;
                this.UseFormStyleManager = false;
                this.ControlBox = true;
                this.MaximizeBox = false;
                // The form can be minimized but not maximized.
                this.MinimizeBox = true;
                this.HelpButton = false;
                this.Opacity = 1;
            }
        }

        public ABFormPopup(LanguageSet CurrentLanguageSet, String CurrentLanguage, String strMessage, String strMessage1)
        {
            {
                // 1
                this.FormWidth = 365;
                // Width is 365 instead of 311 so that the longer message and its appended text
                // have room.
                this.FormHeight = AUTOBACKUP_FORM_HEIGHT;

                // 1
                this.ABFontScaleFactor = GetScaleFactor();
                this.FontScaleFactor = ABFontScaleFactor;
                InitializeComponent();


                // 2
                ABLanguageSet = CurrentLanguageSet;
                ABCurrentLanguage = CurrentLanguage;

                // 3
                ABLanguage_Load(strMessage, strMessage1);

                // 2
                pictureBox1.Visible = false;
                // AutoSize is turned off so that the Size assigned below sticks instead of
                // shrinking to fit the text.
                ABLabel_Message.AutoSize = false;
                // Centers the OK label horizontally: (365 - 86) / 2 = 139.
                ABLabel_OK.Location = new Point((FormWidth - ABLabel_OK.Size.Width) / 2, ABLabel_OK.Location.Y);
                // Widens the frame while keeping the default 22-pixel margin: 365 - (311 - 289) =
                // 343.
                label1.Size = new Size(FormWidth - (AUTOBACKUP_FORM_WIDTH - label1.Size.Width), label1.Size.Height);
                ABLabel_Message.TextAlign = ContentAlignment.MiddleLeft;
                // The message takes the frame's bounds and is left-aligned and vertically centered
                // inside it, since the icon is hidden.
                ABLabel_Message.Location = label1.Location;
                ABLabel_Message.Size = label1.Size;
            }


            {
                ToolStripManager.Renderer = new ToolStripSystemRenderer();
                this.NonClientAreaDoubleBuffering = false;
                this.EnableNonClientAreaPaint = true;
                this.UseFormStyleManager = false;
                this.ControlBox = true;
                this.MaximizeBox = false;
                this.MinimizeBox = true;
                this.HelpButton = false;
                this.Opacity = 1;
            }
        }

        public ABFormPopup(LanguageSet CurrentLanguageSet, String CurrentLanguage, String[] strMessage)
        {
            {
                // 1
                this.FormWidth = 365;
                // Same widened layout as the two-string constructor; only the way the message text
                // is built differs.
                this.FormHeight = AUTOBACKUP_FORM_HEIGHT;

                // 1
                this.ABFontScaleFactor = GetScaleFactor();
                this.FontScaleFactor = ABFontScaleFactor;
                InitializeComponent();


                // 2
                ABLanguageSet = CurrentLanguageSet;
                ABCurrentLanguage = CurrentLanguage;

                // 3
                ABLanguage_Load(strMessage);

                // 2
                pictureBox1.Visible = false;
                ABLabel_Message.AutoSize = false;
                ABLabel_OK.Location = new Point((FormWidth - ABLabel_OK.Size.Width) / 2, ABLabel_OK.Location.Y);
                label1.Size = new Size(FormWidth - (AUTOBACKUP_FORM_WIDTH - label1.Size.Width), label1.Size.Height);
                ABLabel_Message.TextAlign = ContentAlignment.MiddleLeft;
                ABLabel_Message.Location = label1.Location;
                ABLabel_Message.Size = label1.Size;
            }



            {
                ToolStripManager.Renderer = new ToolStripSystemRenderer();
                this.NonClientAreaDoubleBuffering = false;
                this.EnableNonClientAreaPaint = true;
                this.UseFormStyleManager = false;
                this.ControlBox = true;
                this.MaximizeBox = false;
                this.MinimizeBox = true;
                this.HelpButton = false;
                this.Opacity = 1;
            }
        }


        private Single GetScaleFactor()
        {
	        // CreateGraphics on the form is used only to read the screen DPI and is disposed right
	        // after.
	        Graphics graphics = this.CreateGraphics();
	        Single dpiX = graphics.DpiX;
            // Returns 96 / DpiX. At 144 DPI, scaledFontSize = 144 × 9 / 96 = 13.5 and the result is
            // 9 / 13.5 ≈ 0.667, so fonts become 6 pt. Point fonts grow with DPI, so this keeps text
            // at its 96-DPI pixel size to fit the fixed-pixel layout, since AutoScaleMode is None.
            Single scaledFontSize = dpiX * AUTOBACKUP_DEFAULT_FONTSIZE / AUTOBACKUP_DEFAULT_DPI;
	        graphics.Dispose();

            // At 96 DPI this gives 9 / 9 = 1; at 120 DPI it gives 9 / 11.25 = 0.8.
            return AUTOBACKUP_DEFAULT_FONTSIZE / scaledFontSize;
        }

        private void ABLanguage_Load(String strMessage)
        {
            Font font_OK = null;
            Font font_Message = null;

            // Only the name of the system default font is used; size, style, unit and charset come
            // from the designer font of each label.
            Font defaultFont = System.Drawing.SystemFonts.DefaultFont;
            String FontName = defaultFont.Name;

            font_OK = ABLabel_OK.Font;
            // The new size is 9 × factor, for example 9 × 0.8 = 7.2 pt at 120 DPI.
            ABLabel_OK.Font = new Font(FontName, AUTOBACKUP_DEFAULT_FONTSIZE * ABFontScaleFactor, font_OK.Style, font_OK.Unit, font_OK.GdiCharSet, font_OK.GdiVerticalFont);
            font_Message = ABLabel_Message.Font;
            ABLabel_Message.Font = new Font(FontName, AUTOBACKUP_DEFAULT_FONTSIZE * ABFontScaleFactor, font_Message.Style, font_Message.Unit, font_Message.GdiCharSet, font_Message.GdiVerticalFont);

            // The designer caption is used as the lookup key for the OK text in the current
            // language.
            ABLabel_OK.Text = ABLanguageSet.SearchLabel(ABLabel_OK.Text, ABCurrentLanguage);
            ABLabel_Message.Text = ABLanguageSet.SearchLabel(strMessage, ABCurrentLanguage);
        }

        private void ABLanguage_Load(String strMessage, String strMessage1)
        {
            Font font_OK = null;
            Font font_Message = null;

            Font defaultFont = System.Drawing.SystemFonts.DefaultFont;
            String FontName = defaultFont.Name;

            font_OK = ABLabel_OK.Font;
            ABLabel_OK.Font = new Font(FontName, AUTOBACKUP_DEFAULT_FONTSIZE * ABFontScaleFactor, font_OK.Style, font_OK.Unit, font_OK.GdiCharSet, font_OK.GdiVerticalFont);
            font_Message = ABLabel_Message.Font;
            ABLabel_Message.Font = new Font(FontName, AUTOBACKUP_DEFAULT_FONTSIZE * ABFontScaleFactor, font_Message.Style, font_Message.Unit, font_Message.GdiCharSet, font_Message.GdiVerticalFont);

            ABLabel_OK.Text = ABLanguageSet.SearchLabel(ABLabel_OK.Text, ABCurrentLanguage);
            // Only the first string is looked up; the second is appended exactly as passed.
            ABLabel_Message.Text = ABLanguageSet.SearchLabel(strMessage, ABCurrentLanguage) + strMessage1;
        }

        private void ABLanguage_Load(String[] strMessage)
        {
            Font font_OK = null;
            Font font_Message = null;

            Font defaultFont = System.Drawing.SystemFonts.DefaultFont;
            String FontName = defaultFont.Name;

            font_OK = ABLabel_OK.Font;
            ABLabel_OK.Font = new Font(FontName, AUTOBACKUP_DEFAULT_FONTSIZE * ABFontScaleFactor, font_OK.Style, font_OK.Unit, font_OK.GdiCharSet, font_OK.GdiVerticalFont);
            font_Message = ABLabel_Message.Font;
            ABLabel_Message.Font = new Font(FontName, AUTOBACKUP_DEFAULT_FONTSIZE * ABFontScaleFactor, font_Message.Style, font_Message.Unit, font_Message.GdiCharSet, font_Message.GdiVerticalFont);

            ABLabel_OK.Text = ABLanguageSet.SearchLabel(ABLabel_OK.Text, ABCurrentLanguage);

            // strMessage[0] is read directly, so an empty array throws IndexOutOfRangeException
            // here.
            Int32 nLines = strMessage.Length;
            String Message = ABLanguageSet.SearchLabel(strMessage[0], ABCurrentLanguage);
            for (int i = 1; i < nLines; i++)
            {
                // Each line is looked up on its own and joined with "\n"; for example, { "A", "B"
                // } becomes lookup(A) + "\n" + lookup(B).
                Message = Message + "\n" + ABLanguageSet.SearchLabel(strMessage[i], ABCurrentLanguage);
            }
            ABLabel_Message.Text = Message;
        }

        #endregion

        private void ABLabel_OK_MouseDown(object sender, MouseEventArgs e)
        {
            // Shows the _35_btn_ok_pus image while the button is held down.
            this.ABLabel_OK.Image = global::AutoBackup.Properties.Resources._35_btn_ok_pus; ;
            // Setting DialogResult closes a form shown with ShowDialog, so the popup reacts on
            // mouse down rather than on click.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void ABLabel_OK_MouseEnter(object sender, EventArgs e)
        {
            // Hovering over the button swaps in the _35_btn_ok_mou image.
            this.ABLabel_OK.Image = global::AutoBackup.Properties.Resources._35_btn_ok_mou; ;
        }

        private void ABLabel_OK_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the button restores the _35_btn_ok_nor image set by the designer.
            this.ABLabel_OK.Image = global::AutoBackup.Properties.Resources._35_btn_ok_nor; ;
        }
        #endregion
    }
}
