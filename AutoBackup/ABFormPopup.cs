/*
 * Builds a small fixed-layout message dialog on top of MessageForm. Each constructor first sets
 * the frame width and computes a DPI scale factor, then builds the designer controls. It then
 * fills the OK and message labels through LoadABLanguage before adjusting layout and window
 * options. The string constructor keeps the designer layout with the exclamation picture. The
 * array constructors join several lines, widen the white frame and stretch the message label
 * across it; the four-argument one keeps room for the picture when fIcon is true. Pressing the
 * mouse on the OK label sets DialogResult to OK, and the first constructor starts it at Cancel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace AutoBackup
{
    [System.ComponentModel.DesignerCategory("form")]
    public partial class ABFormPopup : AutoBackup.MessageForm
    {
        LanguageSet ABLanguageSet;
        /// <summary>
        /// Reference width the designer layout is built for; the array constructors derive label1's
        /// width from how far FormWidth exceeds it.
        /// </summary>
        const int AUTOBACKUP_FORM_WIDTH = 311;
        const int AUTOBACKUP_FORM_HEIGHT = 192;

        /// <summary>
        /// Points are 1/72 inch, so at this DPI a 9-point font is 12 pixels tall; GetScaleFactor
        /// uses this pair to cancel out growth at higher DPI.
        /// </summary>
        const float AUTOBACKUP_DEFAULT_DPI = 96.0F;
        const float AUTOBACKUP_DEFAULT_FONTSIZE = 9.0F;
        string ABCurrentLanguage = "";
        float ABFontScaleFactor = 1;

        #region Methods of AutoBackup Popup
        /// <summary>
        /// Order matters here. ABFontScaleFactor must be computed before LoadABLanguage builds
        /// fonts from it. InitializeComponent must create the labels, and ABLanguageSet and
        /// ABCurrentLanguage must be assigned, before LoadABLanguage reads them.
        /// </summary>
        public ABFormPopup(LanguageSet CurrentLanguageSet, String CurrentLanguage, String strMessage)
        {
            // Initializing Form Item
            this.DialogResult = DialogResult.Cancel;

            this.FormWidth = AUTOBACKUP_FORM_WIDTH;
            this.FormHeight = AUTOBACKUP_FORM_HEIGHT;

            ABFontScaleFactor = GetScaleFactor();
            this.FontScaleFactor = ABFontScaleFactor;
            
            InitializeComponent();

            ABLanguageSet = CurrentLanguageSet;
            ABCurrentLanguage = CurrentLanguage;
            LoadABLanguage(strMessage); // ABLabel Initializaion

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

        public ABFormPopup(LanguageSet CurrentLanguageSet, String CurrentLanguage, String[] strMessage)
        {
            // Wider than the 311-pixel reference, so label1 below becomes 365 - 22 = 343 wide.
            this.FormWidth = 365;
            this.FormHeight = AUTOBACKUP_FORM_HEIGHT;

            ABFontScaleFactor = GetScaleFactor();
            this.FontScaleFactor = ABFontScaleFactor;

            InitializeComponent();
            
            ABLanguageSet = CurrentLanguageSet;
            ABCurrentLanguage = CurrentLanguage;
            LoadABLanguage(strMessage); // ABLabel Initializaion

            // The picture is hidden and the message label is made fixed-size, so its text wraps
            // inside the bounds set below instead of the label growing to fit it.
            this.pictureBox1.Visible = false;
            this.ABLabel_Message.AutoSize = false;

            // Centers OK horizontally: with its width of 86 and FormWidth 365, X = (365 - 86) / 2
            // = 139, while Y stays as designed.
            this.ABLabel_OK.Location = new Point((this.FormWidth - this.ABLabel_OK.Size.Width) / 2, this.ABLabel_OK.Location.Y);
            // Keeps the designer's 22-pixel gap between label1 and the reference width (311 -
            // 289), so label1 grows by exactly the form's extra width: 365 - 22 = 343.
            this.label1.Size = new Size((this.FormWidth - (AUTOBACKUP_FORM_WIDTH - this.label1.Size.Width)), this.label1.Size.Height);
            this.ABLabel_Message.TextAlign = ContentAlignment.MiddleLeft;
            // The message then covers the whole white frame, and MiddleLeft centers the joined
            // lines vertically within it.
            this.ABLabel_Message.Location = label1.Location;
            this.ABLabel_Message.Size = label1.Size;

            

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

        public ABFormPopup(LanguageSet CurrentLanguageSet, String CurrentLanguage, String[] strMessage, bool fIcon)
        {
            this.FormWidth = 400;
            this.FormHeight = AUTOBACKUP_FORM_HEIGHT;

            ABFontScaleFactor = GetScaleFactor();
            this.FontScaleFactor = ABFontScaleFactor;

            InitializeComponent();

            ABLanguageSet = CurrentLanguageSet;
            ABCurrentLanguage = CurrentLanguage;
            LoadABLanguage(strMessage, fIcon); // ABLabel Initializaion

            // fIcon both shows or hides the picture and picks between the two message placements
            // below.
            this.pictureBox1.Visible = fIcon;
            this.ABLabel_Message.AutoSize = false;

            this.ABLabel_OK.Location = new Point((this.FormWidth - this.ABLabel_OK.Size.Width) / 2, this.ABLabel_OK.Location.Y);
            this.label1.Size = new Size((this.FormWidth - (AUTOBACKUP_FORM_WIDTH - this.label1.Size.Width)), this.label1.Size.Height);
            this.ABLabel_Message.TextAlign = ContentAlignment.MiddleLeft;
            // Places the message 10 pixels right of the picture and 1 pixel below label1's top: X
            // = 33 + 53 + 10 = 96, Y = 14 + 1 = 15. With FormWidth 400, label1 is 378 wide, so the
            // message is 378 - 90 = 288 by 96 - 2 = 94.
            this.ABLabel_Message.Location = new Point(this.pictureBox1.Location.X + this.pictureBox1.Size.Width + 10, this.label1.Location.Y + 1);
            this.ABLabel_Message.Size = new Size(label1.Size.Width - 90, label1.Size.Height - 2);
            if (!fIcon)
            {
                // Without the icon, the message fills the white frame.
                this.ABLabel_Message.Location = label1.Location;
                this.ABLabel_Message.Size = label1.Size;
            }

            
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

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Works out to 96 / dpiX by way of the scaled size. At 120 DPI, ScaledFont = 120 * 9 / 96
        /// = 11.25 and the factor is 9 / 11.25 = 0.8, so a 9-point font becomes 7.2 points, still
        /// 12 pixels at 120 DPI. At 96 DPI the factor is 1.
        /// </summary>
        private float GetScaleFactor()
        {
            Graphics g = this.CreateGraphics();

            float dpiX = g.DpiX;
            float ScaledFont = dpiX * AUTOBACKUP_DEFAULT_FONTSIZE / AUTOBACKUP_DEFAULT_DPI;

            g.Dispose();
            return AUTOBACKUP_DEFAULT_FONTSIZE / ScaledFont;
        }

        /// <summary>
        /// Replaces the designer's Arial with the system default font family at the scaled size,
        /// keeping style, unit and character set from the old font. It then sets both texts to
        /// SearchLabel's result for the current language; the OK label's designer text serves as
        /// its own lookup key.
        /// </summary>
        private void LoadABLanguage(String strMessage)
        {
            Font oldFont = null;
            Font systemFont = SystemFonts.DefaultFont;
            string fontName = systemFont.Name;

            oldFont = this.ABLabel_OK.Font;
            this.ABLabel_OK.Font = new Font(fontName, AUTOBACKUP_DEFAULT_FONTSIZE * ABFontScaleFactor, oldFont.Style, oldFont.Unit, oldFont.GdiCharSet, oldFont.GdiVerticalFont);
            
            oldFont = this.ABLabel_Message.Font;
            this.ABLabel_Message.Font = new Font(fontName, AUTOBACKUP_DEFAULT_FONTSIZE * ABFontScaleFactor, oldFont.Style, oldFont.Unit, oldFont.GdiCharSet, oldFont.GdiVerticalFont);
            
            this.ABLabel_OK.Text = ABLanguageSet.SearchLabel(this.ABLabel_OK.Text, ABCurrentLanguage);
            this.ABLabel_Message.Text = ABLanguageSet.SearchLabel(strMessage, ABCurrentLanguage);
        }

        /// <summary>
        /// Same font handling as the single-string overload. Each array element goes through
        /// SearchLabel and the results are joined with "\n", so {a, b} gives SearchLabel(a) + "\n"
        /// + SearchLabel(b). The array needs at least one element, since an empty one throws
        /// IndexOutOfRangeException at strMessage[0].
        /// </summary>
        private void LoadABLanguage(String[] strMessage)
        {
            Font oldFont = null;
            Font systemFont = SystemFonts.DefaultFont;
            string fontName = systemFont.Name;

            oldFont = this.ABLabel_OK.Font;
            this.ABLabel_OK.Font = new Font(fontName, AUTOBACKUP_DEFAULT_FONTSIZE * ABFontScaleFactor, oldFont.Style, oldFont.Unit, oldFont.GdiCharSet, oldFont.GdiVerticalFont);

            oldFont = this.ABLabel_Message.Font;
            this.ABLabel_Message.Font = new Font(fontName, AUTOBACKUP_DEFAULT_FONTSIZE * ABFontScaleFactor, oldFont.Style, oldFont.Unit, oldFont.GdiCharSet, oldFont.GdiVerticalFont);

            this.ABLabel_OK.Text = ABLanguageSet.SearchLabel(this.ABLabel_OK.Text, ABCurrentLanguage);

            int Totalcount = strMessage.Length;
            String strTemp = ABLanguageSet.SearchLabel(strMessage[0], ABCurrentLanguage);
            for (int i=1; i < Totalcount; i++)
            {
                strTemp = strTemp + "\n" + ABLanguageSet.SearchLabel(strMessage[i], ABCurrentLanguage);
            }
            this.ABLabel_Message.Text = strTemp;
        }

        /// <summary>
        /// Produces the same text as the array overload; fIcon is not read here, because the
        /// calling constructor applies it to the layout.
        /// </summary>
        private void LoadABLanguage(String[] strMessage, bool fIcon)
        {
            Font oldFont = null;
            Font systemFont = SystemFonts.DefaultFont;
            string fontName = systemFont.Name;

            oldFont = this.ABLabel_OK.Font;
            this.ABLabel_OK.Font = new Font(fontName, AUTOBACKUP_DEFAULT_FONTSIZE * ABFontScaleFactor, oldFont.Style, oldFont.Unit, oldFont.GdiCharSet, oldFont.GdiVerticalFont);

            oldFont = this.ABLabel_Message.Font;
            this.ABLabel_Message.Font = new Font(fontName, AUTOBACKUP_DEFAULT_FONTSIZE * ABFontScaleFactor, oldFont.Style, oldFont.Unit, oldFont.GdiCharSet, oldFont.GdiVerticalFont);

            this.ABLabel_OK.Text = ABLanguageSet.SearchLabel(this.ABLabel_OK.Text, ABCurrentLanguage);

            int Totalcount = strMessage.Length;
            String strTemp = ABLanguageSet.SearchLabel(strMessage[0], ABCurrentLanguage);
            for (int i = 1; i < Totalcount; i++)
            {
                strTemp = strTemp + "\n" + ABLanguageSet.SearchLabel(strMessage[i], ABCurrentLanguage);
            }
            this.ABLabel_Message.Text = strTemp;
        }
        #endregion

        #region AutoBackup Event Procedure
        /// <summary>
        /// Shows the pressed image and sets DialogResult to OK. On a form shown with ShowDialog,
        /// setting DialogResult closes it, so the press alone confirms without waiting for
        /// mouse-up.
        /// </summary>
        private void ABLabel_OK_MouseDown(object sender, MouseEventArgs e)
        {
            ABLabel_OK.Image = global::AutoBackup.Properties.Resources._35_btn_ok_pus;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Enter and Leave swap between the hover and normal images; Leave also restores the normal
        /// image after a press.
        /// </summary>
        private void ABLabel_OK_MouseEnter(object sender, EventArgs e)
        {
            ABLabel_OK.Image = global::AutoBackup.Properties.Resources._35_btn_ok_mou;
        }

        private void ABLabel_OK_MouseLeave(object sender, EventArgs e)
        {
            ABLabel_OK.Image = global::AutoBackup.Properties.Resources._35_btn_ok_nor;
        }
        #endregion
    }
}
