/*
 * Builds a fixed-size, topmost dialog with an image-drawn border taken from LonghornForm. The
 * constructor lays out the controls, rescales and translates their text using the main form's font
 * scale factor and language set, and shows the main form's current power-off setting in an
 * image-based checkbox. The dialog does not own that state: clicking the checkbox flips
 * ABPCPowerStatus and sets ABPCPowerOffClicked on the main form. Pressing Cancel sets DialogResult
 * and reports the result through ABDialogEvent_Process. Plain Labels act as the button and the
 * checkbox, and their images are swapped on mouse enter, leave and down.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AutoBackup.Properties;

namespace AutoBackup
{
    /// <summary>
    /// Base form that applies an image-drawn border: its constructor assigns the FormStyle built
    /// below, so every form derived from it gets the same title bar, caption buttons and client
    /// padding.
    /// </summary>
    public class LonghornForm : CustomBorderForm
    {
        public LonghornForm()
        {
            FormStyle = CreateFormStyle();
        }
        
        /// <summary>
        /// Only forwards to the base class; no layout work is done on resize.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
        }

        /// <summary>
        /// Assembles the style: a stretched border image, four caption buttons each with normal,
        /// disabled, pressed and hover images, and the title and padding settings. It runs from the
        /// base constructor, before a derived constructor's body.
        /// </summary>
        private FormStyle CreateFormStyle()
        {
            FormStyle fs = new FormStyle();
            
            fs.NormalState.Image = Resources.PopupBorder;
            fs.NormalState.SizeMode = ImageSizeMode.Stretched;
            // ClientAreaPadding below uses the same 2, 32, 2, 3 values, so change both together to
            // keep client controls aligned with the border.
            fs.NormalState.StretchMargins = new Padding(2, 32, 2, 3);

            // Each button's Size comes from its normal image, so replacing the images with ones of
            // another size also resizes the button.
            fs.CloseButton.Size = Resources._35_Close_nor.Size;
            fs.CloseButton.Margin = new Padding(1, 8, 10, 0);
            fs.CloseButton.NormalState.Image = Resources._35_Close_nor;
            fs.CloseButton.DisabledState.Image = Resources._35_Close_dis;
            fs.CloseButton.ActiveState.Image = Resources._35_Close_pus;
            fs.CloseButton.HoverState.Image = Resources._35_Close_mou;

            fs.MaximizeButton.Size = Resources.Maximize.Size;
            fs.MaximizeButton.Margin = new Padding(1, 8, 1, 0);
            fs.MaximizeButton.NormalState.Image = Resources.Maximize;
            fs.MaximizeButton.DisabledState.Image = Resources.MaximizeDisabled;
            fs.MaximizeButton.ActiveState.Image = Resources.MaximizePressed;
            fs.MaximizeButton.HoverState.Image = Resources.MaximizeHot;

            fs.MinimizeButton.Size = Resources._35_mini_nor.Size;
            fs.MinimizeButton.Margin = new Padding(1, 8, 1, 0);
            fs.MinimizeButton.NormalState.Image = Resources._35_mini_nor;
            fs.MinimizeButton.DisabledState.Image = Resources._35_mini_dis;
            fs.MinimizeButton.ActiveState.Image = Resources._35_mini_pus;
            fs.MinimizeButton.HoverState.Image = Resources._35_mini_mou;

            fs.RestoreButton.Size = Resources.Restore.Size;
            fs.RestoreButton.Margin = new Padding(1, 8, 1, 0);
            fs.RestoreButton.NormalState.Image = Resources.Restore;
            fs.RestoreButton.DisabledState.Image = Resources.RestoreDisabled;
            fs.RestoreButton.ActiveState.Image = Resources.RestorePressed;
            fs.RestoreButton.HoverState.Image = Resources.RestoreHot;

            fs.TitleColor = Color.White;
            fs.TitleFont = new Font("Tahoma", 9F, FontStyle.Bold);

            fs.ClientAreaPadding = new Padding(2, 32, 2, 3);
            fs.IconPadding = new Padding(5, 8, 0, 0);


            // Set here while the style is being built; ABFormPrepareDownload's constructor sets it
            // again.
            NonClientAreaDoubleBuffering = false;

            return fs;
        }
    }

    [System.ComponentModel.DesignerCategory("form")]
    public class ABFormPrepareDownload : LonghornForm
    {
        public delegate void ABDialogEventDelivery(object sender, EventArgs e);
        public ABFormMain.ABPOWERSTATUS ABPCPowerStatus;

        public ABFormMain ABMainFormInstance;

        LanguageSet ABLanguageSet;

        private System.ComponentModel.IContainer components;
        private PictureBox pictureBox4;
        private Label ABLabel_CameraConnected;
        private Label ABLabel_ReceiveFile;
        private Label label2;
        private Label ABButton_Cancel;
        private Label ABLabel_PCOnOff;
        private Label ABCheckBox_PowerOff;

        /// <summary>
        /// FontScaleFactor is copied from the parameter before InitializeComponent.
        /// ABMainFormInstance must be assigned before LoadABLanguage, which reads the main form's
        /// scale factor, language set and current language through that field.
        /// </summary>
        public ABFormPrepareDownload(ABFormMain MainForm)
        {
            FontScaleFactor = MainForm.ABFontScaleFactor;

            InitializeComponent();

            ABMainFormInstance = MainForm;
            LoadABLanguage();

            // ToolStripManager.Renderer is static, so this changes the renderer for every tool
            // strip in the application, not just this form's.
            ToolStripManager.Renderer = new ToolStripSystemRenderer();

            NonClientAreaDoubleBuffering = false;
            EnableNonClientAreaPaint = true;

            UseFormStyleManager = false;

            ControlBox = true;

            MaximizeBox = false;
            MinimizeBox = true;
            HelpButton = false;

            Opacity = 1.0;

            // Overrides the unselected image set in InitializeComponent, so the dialog opens
            // showing the main form's current choice.
            if (ABMainFormInstance.ABPCPowerStatus == ABFormMain.ABPOWERSTATUS.OFF)
                ABCheckBox_PowerOff.Image = Resources._35_checkbox_selected_nor;
            else
                ABCheckBox_PowerOff.Image = Resources._35_checkbox_unselected_nor;
        }

        /// <summary>
        /// Rebuilds the fonts of the four text controls in the system default family at 9 times the
        /// main form's scale factor, keeping each control's style, unit and charset; a factor of
        /// 1.25 gives 11.25. Each text is then looked up with its designer text as the key, so a
        /// second call would look up text that is already translated.
        /// </summary>
        void LoadABLanguage()
        {
            Font ABTempFont = null;
            Font ABOrgFont = SystemFonts.DefaultFont;
            string ABOrgFontName = ABOrgFont.Name;            

            ABTempFont = ABLabel_CameraConnected.Font;
            ABLabel_CameraConnected.Font = new Font(ABOrgFontName, 9 * ABMainFormInstance.ABFontScaleFactor, ABTempFont.Style,
                ABTempFont.Unit, ABTempFont.GdiCharSet, ABTempFont.GdiVerticalFont);

            ABTempFont = ABLabel_PCOnOff.Font;
            ABLabel_PCOnOff.Font = new Font(ABOrgFontName, 9 * ABMainFormInstance.ABFontScaleFactor, ABTempFont.Style,
                ABTempFont.Unit, ABTempFont.GdiCharSet, ABTempFont.GdiVerticalFont);

            ABTempFont = ABLabel_ReceiveFile.Font;
            ABLabel_ReceiveFile.Font = new Font(ABOrgFontName, 9 * ABMainFormInstance.ABFontScaleFactor, ABTempFont.Style,
                ABTempFont.Unit, ABTempFont.GdiCharSet, ABTempFont.GdiVerticalFont);

            ABTempFont = ABButton_Cancel.Font;
            ABButton_Cancel.Font = new Font(ABOrgFontName, 9 * ABMainFormInstance.ABFontScaleFactor, ABTempFont.Style,
                ABTempFont.Unit, ABTempFont.GdiCharSet, ABTempFont.GdiVerticalFont);          

            ABLanguageSet = ABMainFormInstance.ABLanguageSet;

            ABTempFont = ABButton_Cancel.Font;
            // For "ja" and "de" the Cancel caption is set to a fixed 7.5, replacing the scaled
            // size computed above; the scale factor is not applied to it.
            if (ABMainFormInstance.ABCurrentLanguage == "ja" || ABMainFormInstance.ABCurrentLanguage == "de")
            {
                ABButton_Cancel.Font = new Font(ABTempFont.Name, 7.5F, ABTempFont.Style, ABTempFont.Unit, ABTempFont.GdiCharSet, ABTempFont.GdiVerticalFont);
            }

            ABLabel_CameraConnected.Text = ABLanguageSet.SearchLabel(ABLabel_CameraConnected.Text, ABMainFormInstance.ABCurrentLanguage);
            ABLabel_PCOnOff.Text = ABLanguageSet.SearchLabel(ABLabel_PCOnOff.Text, ABMainFormInstance.ABCurrentLanguage);
            ABLabel_ReceiveFile.Text = ABLanguageSet.SearchLabel(ABLabel_ReceiveFile.Text, ABMainFormInstance.ABCurrentLanguage);
            ABButton_Cancel.Text = ABLanguageSet.SearchLabel(ABButton_Cancel.Text, ABMainFormInstance.ABCurrentLanguage);

        }

        /// <summary>
        /// Acts on mouse down rather than on click. Setting DialogResult closes the form if it was
        /// shown with ShowDialog; the main form is then given the same Cancel result.
        /// </summary>
        private void ABButton_Cancel_MouseDown(object sender, MouseEventArgs e)
        {
            ABButton_Cancel.Image = Resources._35_btn_cancel_pus;            
            DialogResult            = DialogResult.Cancel;

            ABMainFormInstance.ABDialogEvent_Process(this, DialogResult.Cancel);            
        }

        /// <summary>
        /// Invalidate asks for a repaint of the whole form, not just the label.
        /// </summary>
        private void ABButton_Cancel_MouseEnter(object sender, EventArgs e)
        {
            ABButton_Cancel.Image = Resources._35_btn_cancel_mou;
            this.Invalidate();
        }

        private void ABButton_Cancel_MouseLeave(object sender, EventArgs e)
        {
            ABButton_Cancel.Image = Resources._35_btn_cancel_nor;
        }

        /// <summary>
        /// Toggles the main form's shared status between OFF and ON and shows the matching image.
        /// ABPCPowerOffClicked is set on every click, even when two clicks return to the starting
        /// value, so it records that the option was touched rather than what it was set to.
        /// </summary>
        private void ABCheckBox_PowerOff_MouseDown(object sender, MouseEventArgs e)
        {
            ABMainFormInstance.ABPCPowerOffClicked = true;

            if (ABMainFormInstance.ABPCPowerStatus == ABFormMain.ABPOWERSTATUS.OFF)
            {
                ABCheckBox_PowerOff.Image = Resources._35_checkbox_unselected_nor;
                ABMainFormInstance.ABPCPowerStatus = ABFormMain.ABPOWERSTATUS.ON;
            }
            else
            {
                ABCheckBox_PowerOff.Image = Resources._35_checkbox_selected_nor;
                ABMainFormInstance.ABPCPowerStatus = ABFormMain.ABPOWERSTATUS.OFF;
            }
        }

        /// <summary>
        /// The image is chosen from the current status, so only the hover look changes while the
        /// selected or unselected state stays visible.
        /// </summary>
        private void ABCheckBox_PowerOff_MouseEnter(object sender, EventArgs e)
        {
            if (ABMainFormInstance.ABPCPowerStatus == ABFormMain.ABPOWERSTATUS.OFF)
                ABCheckBox_PowerOff.Image = Resources._35_checkbox_selected_mou;
            else
                ABCheckBox_PowerOff.Image = Resources._35_checkbox_unselected_mou;
        }

        private void ABCheckBox_PowerOff_MouseLeave(object sender, EventArgs e)
        {
            if (ABMainFormInstance.ABPCPowerStatus == ABFormMain.ABPOWERSTATUS.OFF)
                ABCheckBox_PowerOff.Image = Resources._35_checkbox_selected_nor;
            else
                ABCheckBox_PowerOff.Image = Resources._35_checkbox_unselected_nor;
        }       

        /// <summary>
        /// Designer components are released only on an explicit Dispose, not during finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 142-wide picture on the left and the text, divider, checkbox and Cancel label
        /// to its right in a 400 by 189 client area, with a fixed border, centred and topmost. The
        /// Text values set here are the keys that LoadABLanguage later translates.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ABFormPrepareDownload));
            this.ABLabel_CameraConnected = new Label();
            this.ABLabel_ReceiveFile = new Label();
            this.label2 = new Label();
            this.pictureBox4 = new PictureBox();
            this.ABButton_Cancel = new Label();
            this.ABLabel_PCOnOff = new Label();
            this.ABCheckBox_PowerOff = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.SuspendLayout();
            // 
            // ABLabel_CameraConnected
            // 
            this.ABLabel_CameraConnected.AutoSize = true;
            this.ABLabel_CameraConnected.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.ABLabel_CameraConnected.Location = new Point(160, 27);
            this.ABLabel_CameraConnected.Name = "ABLabel_CameraConnected";
            this.ABLabel_CameraConnected.Size = new Size(156, 15);
            this.ABLabel_CameraConnected.TabIndex = 31;
            this.ABLabel_CameraConnected.Text = "카메라와 연결되었습니다.";
            // 
            // ABLabel_ReceiveFile
            // 
            this.ABLabel_ReceiveFile.AutoSize = true;
            this.ABLabel_ReceiveFile.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.ABLabel_ReceiveFile.Location = new Point(160, 50);
            this.ABLabel_ReceiveFile.Name = "ABLabel_ReceiveFile";
            this.ABLabel_ReceiveFile.Size = new Size(162, 15);
            this.ABLabel_ReceiveFile.TabIndex = 34;
            this.ABLabel_ReceiveFile.Text = "파일 수신을 준비 중입니다.";
            // 
            // label2
            // 
            this.label2.BorderStyle = BorderStyle.Fixed3D;
            this.label2.Location = new Point(142, 145);
            this.label2.Name = "label2";
            this.label2.Size = new Size(257, 2);
            this.label2.TabIndex = 30;
            // 
            // pictureBox4
            // 
            this.pictureBox4.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox4.Image = Resources._35_image;
            this.pictureBox4.Location = new Point(0, 0);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new Size(142, 190);
            this.pictureBox4.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox4.TabIndex = 32;
            this.pictureBox4.TabStop = false;
            // 
            // ABButton_Cancel
            // 
            this.ABButton_Cancel.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ABButton_Cancel.Image = Resources._35_btn_cancel_nor;
            this.ABButton_Cancel.Location = new Point(225, 155);
            this.ABButton_Cancel.Name = "ABButton_Cancel";
            this.ABButton_Cancel.Size = new Size(86, 27);
            this.ABButton_Cancel.TabIndex = 36;
            this.ABButton_Cancel.Text = "   Cancel";
            this.ABButton_Cancel.TextAlign = ContentAlignment.MiddleCenter;
            this.ABButton_Cancel.MouseLeave += new EventHandler(this.ABButton_Cancel_MouseLeave);
            this.ABButton_Cancel.MouseDown += new MouseEventHandler(this.ABButton_Cancel_MouseDown);
            this.ABButton_Cancel.MouseEnter += new EventHandler(this.ABButton_Cancel_MouseEnter);
            // 
            // ABLabel_PCOnOff
            // 
            this.ABLabel_PCOnOff.AutoSize = true;
            this.ABLabel_PCOnOff.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ABLabel_PCOnOff.Location = new Point(182, 104);
            this.ABLabel_PCOnOff.Name = "ABLabel_PCOnOff";
            this.ABLabel_PCOnOff.Size = new Size(93, 15);
            this.ABLabel_PCOnOff.TabIndex = 41;
            this.ABLabel_PCOnOff.Text = "백업 후 PC 종료";
            // 
            // ABCheckBox_PowerOff
            // 
            this.ABCheckBox_PowerOff.Image = Resources._35_checkbox_unselected_nor;
            this.ABCheckBox_PowerOff.Location = new Point(163, 105);
            this.ABCheckBox_PowerOff.Name = "ABCheckBox_PowerOff";
            this.ABCheckBox_PowerOff.Size = new Size(13, 13);
            this.ABCheckBox_PowerOff.TabIndex = 40;
            this.ABCheckBox_PowerOff.MouseLeave += new EventHandler(this.ABCheckBox_PowerOff_MouseLeave);
            this.ABCheckBox_PowerOff.MouseDown += new MouseEventHandler(this.ABCheckBox_PowerOff_MouseDown);
            this.ABCheckBox_PowerOff.MouseEnter += new EventHandler(this.ABCheckBox_PowerOff_MouseEnter);
            // 
            // ABFormPrepareDownload
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(400, 189);
            this.Controls.Add(this.ABLabel_PCOnOff);
            this.Controls.Add(this.ABCheckBox_PowerOff);
            this.Controls.Add(this.ABButton_Cancel);
            this.Controls.Add(this.ABLabel_ReceiveFile);
            this.Controls.Add(this.pictureBox4);
            this.Controls.Add(this.ABLabel_CameraConnected);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ABFormPrepareDownload";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "QUAVILOR Auto Backup";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
