/*
 * Shows a fixed-size, top-most, centered popup whose only content is a background image from the
 * resources, with the close, minimize and maximize buttons turned off.
 */
namespace AutoBackup
{
    using System.Drawing;
    using System.Windows.Forms;

    [System.ComponentModel.DesignerCategory("form")]
    public class ABFormIntro : MessageForm
    {
        private const int AUTOBACKUP_FORM_WIDTH = 310;
        private const int AUTOBACKUP_FORM_HEIGHT = 194;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Size, font scale and the CloseButton setting are assigned before InitializeComponent, so
        /// they are in place when the layout is built.
        /// </summary>
        public ABFormIntro(ABFormMain MainForm)
        {
            this.FormWidth = AUTOBACKUP_FORM_WIDTH;
            this.FormHeight = AUTOBACKUP_FORM_HEIGHT;
            this.FontScaleFactor = MainForm.ABFontScaleFactor;
            this.CloseButton = false;
            this.InitializeComponent();
            ToolStripManager.Renderer = new ToolStripSystemRenderer();
            this.NonClientAreaDoubleBuffering = false;
            this.EnableNonClientAreaPaint = true;
            this.UseFormStyleManager = false;
            this.ControlBox = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.HelpButton = false;
            base.Opacity = 1.0;
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && (this.components != null))
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds no child controls; the background image is the whole content.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ABFormIntro));
            this.SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackgroundImage = Properties.Resources._35_popup_info_img;
            this.ClientSize = new System.Drawing.Size(400, 0xbd);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ABFormIntro";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "QUAVILOR Auto Backup";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
