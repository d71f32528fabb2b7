/*
 * Shows a topmost dialog after a backup that counts down and then asks the main form to shut the
 * computer down, unless the user presses one of two label buttons first. The constructor takes the
 * font scale, language and translations from the main form, translates the designer texts, and
 * then starts two Windows Forms timers. One timer ticks every second to redraw the remaining
 * seconds. The other fires at thirty seconds and calls the main form's ShutDownComputer. The
 * button handlers and Dispose stop both timers before reporting OK or Cancel through
 * ABDialogEvent_Process, and the Enabled check in Dispose relies on that order, so a press
 * followed by closing does not report a second time.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using AutoBackup.Properties;
using Microsoft.Win32;


namespace AutoBackup
{
    [DesignerCategory("form")]
    public class ABFormDownloadPCOff : LonghornForm
    {
        /// <summary>
        /// Start value, in seconds, of the on-screen countdown. It only matches the real delay
        /// because the shutdown interval is 30000 ms, so changing one means changing the other.
        /// </summary>
        private const int PCOFF_MAX_COUNT = 30;

        /// <summary>
        /// These are System.Windows.Forms timers, so Tick runs on the UI thread and may touch the
        /// labels directly.
        /// </summary>
        private Timer ABShutDownTimer = new Timer();
        private Timer ABPCOffCountTimer = new Timer();
        /// <summary>
        /// Supplies the font scale, the language code and the translation set, and receives the
        /// dialog result and the shutdown request.
        /// </summary>
        private ABFormMain ABMainFormInstance;
        /// <summary>
        /// Seconds still shown to the user. It is decremented once per count tick and never reset
        /// after the constructor.
        /// </summary>
        private int ABPCOffCount;

        private LanguageSet ABLanguageSet;
            
        /// <summary>
        /// The countdown begins here, at construction, not when the form is shown, so any delay
        /// before Show shortens the time the user actually sees.
        /// </summary>
        public ABFormDownloadPCOff(ABFormMain MainForm)
            : base()
        {
            // Set before InitializeComponent, so the scale is already in place while the designer
            // builds the controls.
            this.FontScaleFactor = MainForm.ABFontScaleFactor;

            InitializeComponent();
            this.ABMainFormInstance = MainForm;
            // Must run after InitializeComponent, because it reads the controls' designer fonts
            // and texts.
            this.LoadABLanguage();
            // ToolStripManager.Renderer is static, so this changes the renderer for every
            // ToolStrip in the application, not just this dialog.
            ToolStripManager.Renderer = new ToolStripSystemRenderer();
            this.NonClientAreaDoubleBuffering = false;
            this.EnableNonClientAreaPaint = true;
            this.UseFormStyleManager = false;
            this.ControlBox = true;
            this.MaximizeBox = false;
            this.MinimizeBox = true;
            this.HelpButton = false;
            this.Opacity = 1;

            // The count is set before either timer starts, so the first tick shows 29. With 30 the
            // sequence runs 29, 28 … 0, and the 0 lands at about the same time as the shutdown
            // tick.
            this.ABPCOffCount = PCOFF_MAX_COUNT;
            this.InitShutDownTimer();
            this.InitPCOffCountTimer();
            // The Init methods leave Enabled false, and Start turns each timer on.
            this.ABShutDownTimer.Start();
            this.ABPCOffCountTimer.Start();
        }
                
        private void InitShutDownTimer()
        {
            // A Windows Forms timer repeats, so this keeps ticking every 30 seconds until Stop or
            // Dispose.
            ABShutDownTimer.Interval = 30000;
            ABShutDownTimer.Tick += new System.EventHandler(ABTimer_ShutDown);
            ABShutDownTimer.Enabled = false;
        }

        private void InitPCOffCountTimer()
        {
            ABPCOffCountTimer.Interval = 1000;
            ABPCOffCountTimer.Tick += new System.EventHandler(ABTimer_PCOffCount);
            ABPCOffCountTimer.Enabled = false;
        }
                        
        /// <summary>
        /// Rebuilds each control's font in the system default family at 9 pt times the main form's
        /// scale, while keeping the designer's style, unit and charset. For example, a scale of
        /// 1.25 gives 11.25 pt.
        /// </summary>
        private void LoadABLanguage()
        {
            Font ABBaseFont = null;
            Font ABSystemFont = SystemFonts.DefaultFont;
            string ABFontFamily = ABSystemFont.Name;

            ABBaseFont = this.ABButton_PowerOff.Font;
            this.ABButton_PowerOff.Font = new Font(ABFontFamily, 9f * ABMainFormInstance.ABFontScaleFactor, ABBaseFont.Style, ABBaseFont.Unit, ABBaseFont.GdiCharSet, ABBaseFont.GdiVerticalFont);
            ABBaseFont = this.ABButton_PowerOn.Font;
            this.ABButton_PowerOn.Font = new Font(ABFontFamily, 9f * ABMainFormInstance.ABFontScaleFactor, ABBaseFont.Style, ABBaseFont.Unit, ABBaseFont.GdiCharSet, ABBaseFont.GdiVerticalFont);
            
            ABBaseFont = this.ABLabel_BackupFinished.Font;
            this.ABLabel_BackupFinished.Font = new Font(ABFontFamily, 9f * ABMainFormInstance.ABFontScaleFactor, ABBaseFont.Style, ABBaseFont.Unit, ABBaseFont.GdiCharSet, ABBaseFont.GdiVerticalFont);
            ABBaseFont = this.ABLabel_PCOffCount.Font;
            this.ABLabel_PCOffCount.Font = new Font(ABFontFamily, 9f * ABMainFormInstance.ABFontScaleFactor, ABBaseFont.Style, ABBaseFont.Unit, ABBaseFont.GdiCharSet, ABBaseFont.GdiVerticalFont);

            // Each label is translated by passing its current text, which is still the designer
            // text, as the lookup key. Calling this a second time would look up already-translated
            // text.
            this.ABLanguageSet = this.ABMainFormInstance.ABLanguageSet;

            // Read after the rescaling above, so the name here is already the system font family.
            ABBaseFont = this.ABButton_PowerOff.Font;
            if(this.ABMainFormInstance.ABCurrentLanguage == "ru")
            {
                // Russian button texts get 6.7 pt times the scale instead of 9, so they fit the
                // fixed 116 by 27 labels. Both buttons take PowerOff's style.
                this.ABButton_PowerOff.Font = new Font(ABBaseFont.Name, 6.7f * ABMainFormInstance.ABFontScaleFactor, ABBaseFont.Style, ABBaseFont.Unit, ABBaseFont.GdiCharSet, ABBaseFont.GdiVerticalFont);
                this.ABButton_PowerOn.Font = new Font(ABBaseFont.Name, 6.7f * ABMainFormInstance.ABFontScaleFactor, ABBaseFont.Style, ABBaseFont.Unit, ABBaseFont.GdiCharSet, ABBaseFont.GdiVerticalFont);
            }

            this.ABLabel_BackupFinished.Text = this.ABLanguageSet.SearchLabel(this.ABLabel_BackupFinished.Text, ABMainFormInstance.ABCurrentLanguage);
            this.ABLabel_PCOffCount.Text = this.ABLanguageSet.SearchLabel(this.ABLabel_PCOffCount.Text, ABMainFormInstance.ABCurrentLanguage);
            this.ABButton_PowerOff.Text = this.ABLanguageSet.SearchLabel(this.ABButton_PowerOff.Text, ABMainFormInstance.ABCurrentLanguage);
            this.ABButton_PowerOn.Text = this.ABLanguageSet.SearchLabel(this.ABButton_PowerOn.Text, ABMainFormInstance.ABCurrentLanguage);
        }


        /// <summary>
        /// Runs on the UI thread, because this is a Windows Forms timer. It fires thirty seconds
        /// after the constructor starts it unless a button, or closing the dialog, stops it first.
        /// </summary>
        protected void ABTimer_ShutDown(object obj, EventArgs e)
        {
            this.ABMainFormInstance.ShutDownComputer();
        }

        protected void ABTimer_PCOffCount(object obj, EventArgs e)
        {
            // The decrement happens before the check, so the label never shows the starting 30
            // again after the first tick.
            this.ABPCOffCount--;
            
            // This timer is never stopped here, so after 0 it keeps ticking into negative counts,
            // and those ticks change nothing.
            if (this.ABPCOffCount >= 0) 
            {
                switch(this.ABMainFormInstance.ABCurrentLanguage)
                {
                case "ko":
                    this.ABLabel_PCOffCount.Text = this.ABPCOffCount.ToString() + "초 후에 PC를 종료합니다.";
                    break;
                case "en":
                    this.ABLabel_PCOffCount.Text = "PC will shut down in " + this.ABPCOffCount.ToString() + " seconds";
                    break;
                case "bg":
                    this.ABLabel_PCOffCount.Text = "Комп. ще се изключи след " + this.ABPCOffCount.ToString() + " секунди";
                    break;
                case "zh_CHS":
                    this.ABLabel_PCOffCount.Text = "PC将在" + this.ABPCOffCount.ToString() + "秒后关闭。";
                    break;
                case "zh_CHT":
                    this.ABLabel_PCOffCount.Text = "電腦將在 " + this.ABPCOffCount.ToString() + " 秒後關機";
                    break;
                case "cs":
                    this.ABLabel_PCOffCount.Text = "PC se vypne za " + this.ABPCOffCount.ToString() + " sekund";
                    break;
                case "da":
                    this.ABLabel_PCOffCount.Text = "Pc lukkes ned om " + this.ABPCOffCount.ToString() + " sekunder";
                    break;
                case "de":
                    this.ABLabel_PCOffCount.Text = "PC schaltet sich in " + this.ABPCOffCount.ToString() + " s ab";
                    break;
                case "el":
                    // The Greek and Hungarian texts embed a line break, so the longer sentence
                    // takes two lines in the auto-sized label.
                    this.ABLabel_PCOffCount.Text = "Ο Υπολογιστής θα απενεργοποιηθεί σε\r\n" + this.ABPCOffCount.ToString() + " δευτερόλεπτα";
                    break;
                case "es":
                    this.ABLabel_PCOffCount.Text = "El PC se apagará en " + this.ABPCOffCount.ToString() + " segundos";
                    break;
                case "fi":
                    this.ABLabel_PCOffCount.Text = "Tietokone sammuu " + this.ABPCOffCount.ToString() + " sekunnin kuluttua";
                    break;
                case "fr":
                    this.ABLabel_PCOffCount.Text = "Mise hors tension du PC dans " + this.ABPCOffCount.ToString() + " s";
                    break;
                case "hu":
                    this.ABLabel_PCOffCount.Text = "A számítógép " + this.ABPCOffCount.ToString() + " másodperc múlva\r\nkikapcsol";
                    break;
                case "it":
                    this.ABLabel_PCOffCount.Text = "Spegnimento PC in " + this.ABPCOffCount.ToString() + " sec";
                    break;
                case "ja":
                    this.ABLabel_PCOffCount.Text = "後" + this.ABPCOffCount.ToString() + "秒でPCがシャットダウンします";
                    break;
                case "nl":
                    this.ABLabel_PCOffCount.Text = "Pc wordt over " + this.ABPCOffCount.ToString() + " seconden afgesloten";
                    break;
                case "no":
                    this.ABLabel_PCOffCount.Text = "PC slås av om " + this.ABPCOffCount.ToString() + " sekunder";
                    break;
                case "pl":
                    this.ABLabel_PCOffCount.Text = "Komp. zostanie zamknięty za " + this.ABPCOffCount.ToString() + " s";
                    break;
                case "pt":
                    this.ABLabel_PCOffCount.Text = "O PC será encerrado em " + this.ABPCOffCount.ToString() + " segundos";
                    break;
                case "ro":
                    this.ABLabel_PCOffCount.Text = "Computerul se va opri în " + this.ABPCOffCount.ToString() + " secunde";
                    break;
                case "ru":
                    this.ABLabel_PCOffCount.Text = "ПК выключится через " + this.ABPCOffCount.ToString() + " секунд";
                    break;
                case "hr":
                    this.ABLabel_PCOffCount.Text = "PC će se zatvoriti u " + this.ABPCOffCount.ToString() + " sek.";
                    break;
                case "sv":
                    this.ABLabel_PCOffCount.Text = "PC:n stängs av om " + this.ABPCOffCount.ToString() + " sekunder";
                    break;
                case "th":
                    this.ABLabel_PCOffCount.Text = "พีซีจะปิดเครื่องในอีก " + this.ABPCOffCount.ToString() + " วินาที";
                    break;
                case "tr":
                    this.ABLabel_PCOffCount.Text = "PC " + this.ABPCOffCount.ToString() + " saniye içinde kapanacaktır";
                    break;
                case "id":
                    this.ABLabel_PCOffCount.Text = "PC akan mati dalam " + this.ABPCOffCount.ToString() + " detik";
                    break;
                case "uk":
                    this.ABLabel_PCOffCount.Text = "ПК вимкнеться за " + this.ABPCOffCount.ToString() + " сек";
                    break;
                case "et":
                    this.ABLabel_PCOffCount.Text = "Arvuti lülitub " + this.ABPCOffCount.ToString() + " sekundi pärast välja";
                    break;
                case "lv":
                    this.ABLabel_PCOffCount.Text = "Dators izslēgsies pēc " + this.ABPCOffCount.ToString() + " sekundēm";
                    break;
                case "lt":
                    this.ABLabel_PCOffCount.Text = "AK išsijungs po " + this.ABPCOffCount.ToString() + " sek.";
                    break;
                case "vi":
                    this.ABLabel_PCOffCount.Text = "PC sẽ tắt trong " + this.ABPCOffCount.ToString() + " giây";
                    break;
                case "hi":
                    this.ABLabel_PCOffCount.Text = "PC " + this.ABPCOffCount.ToString() + " सेकंड में बंद हो जाएगा";
                    break;
                case "kk":
                    this.ABLabel_PCOffCount.Text = "ДК " + this.ABPCOffCount.ToString() + " секундтан кейін өшіріледі";
                    break;
                case "pa":
                    this.ABLabel_PCOffCount.Text = "PC " + this.ABPCOffCount.ToString() + " ਸੈਕੰਡ ਦੇ ਵਿਚ ਬੰਦ ਹੋ ਜਾਵੇਗਾ";
                    break;
                case "ta":
                    this.ABLabel_PCOffCount.Text = this.ABPCOffCount.ToString() + " நொடிகளில் பிசி அணைக்கப்பட்டுவிடும்";
                    break;
                case "te":
                    this.ABLabel_PCOffCount.Text = this.ABPCOffCount.ToString() + " సెకన్లలో పీసీ షట్ డౌన్ అవుతుంది.";
                    break;
                case "sr":
                    this.ABLabel_PCOffCount.Text = "Rač. će se isklj. za " + this.ABPCOffCount.ToString() + " sekundi";
                    break;
                case "bn":
                    this.ABLabel_PCOffCount.Text = "PC এখন " + this.ABPCOffCount.ToString() + " সেকেন্ডে বন্ধ হয়ে যাবে  ";
                    break;
                // A language code with no case leaves the label at its translated start text, so
                // no count is shown while the shutdown timer still runs.
                default:
                    break;
                    }
            }
        }

        /// <summary>
        /// Acts on mouse press rather than click. Both timers stop before the result is sent, so a
        /// later Dispose finds the shutdown timer disabled and does not also send Cancel.
        /// </summary>
        private void ABButton_PowerOff_MouseDown(object sender, MouseEventArgs e)
        {
            // The pressed image stays set, because nothing after the press restores it unless the
            // mouse leaves.
            this.ABButton_PowerOff.Image = global::AutoBackup.Properties.Resources._35_btn_ok_01_pus;
            this.ABShutDownTimer.Stop();
            this.ABPCOffCountTimer.Stop();
            this.ABMainFormInstance.ABDialogEvent_Process(this, DialogResult.OK);
        }

        private void ABButton_PowerOff_MouseEnter(object sender, EventArgs e)
        {
            // Hover image. MouseLeave restores the normal one.
            this.ABButton_PowerOff.Image = global::AutoBackup.Properties.Resources._35_btn_ok_01_mou;
        }

        private void ABButton_PowerOff_MouseLeave(object sender, EventArgs e)
        {
            this.ABButton_PowerOff.Image = global::AutoBackup.Properties.Resources._35_btn_ok_01_nor;
        }

        /// <summary>
        /// Same sequence as the power-off press, but it reports Cancel, so the two buttons differ
        /// only in images and the result they pass on.
        /// </summary>
        private void ABButton_PowerOn_MouseDonw(object sender, MouseEventArgs e)
        {
            this.ABButton_PowerOn.Image = global::AutoBackup.Properties.Resources._35_btn_no_pus;
            this.ABShutDownTimer.Stop();
            this.ABPCOffCountTimer.Stop();
            this.ABMainFormInstance.ABDialogEvent_Process(this, DialogResult.Cancel);
        }

        private void ABButton_PowerOn_MouseEnter(object sender, EventArgs e)
        {
            // Hover image for the cancel button, undone by MouseLeave below.
            this.ABButton_PowerOn.Image = global::AutoBackup.Properties.Resources._35_btn_no_mou;
        }

        private void ABButton_PowerOn_MouseLeave(object sender, EventArgs e)
        {
            this.ABButton_PowerOn.Image = global::AutoBackup.Properties.Resources._35_btn_no_nor;
        }

        protected override void Dispose(bool disposing)
        {
            // components is only disposed when it is non-null.
            if ((disposing && (this.components != null)))
            {
                this.components.Dispose();
            }
            if (disposing)
            {
                // Closed with no button pressed (the close box, or the main form closing it), the
                // timers still run. They stop here, or the computer would still shut down, and the
                // main form hears it as Cancel.
                if (this.ABShutDownTimer.Enabled)
                {
                    this.ABShutDownTimer.Stop();
                    this.ABPCOffCountTimer.Stop();
                    this.ABMainFormInstance.ABDialogEvent_Process(this, DialogResult.Cancel);
                }
                // The timers were created with new, not added to components, so they have to be
                // disposed explicitly here whether or not they were running.
                this.ABShutDownTimer.Dispose();
                this.ABPCOffCountTimer.Dispose();
            }
            // The base form is disposed last, after the timers and the report above have used the
            // main form.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout. The Korean texts set here are the keys that LoadABLanguage
        /// passes to SearchLabel, so editing them changes which translation is found. The Arial
        /// fonts are replaced by LoadABLanguage. AutoScaleMode is None, so sizing comes only from
        /// the font scale applied in code.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ABFormDownloadPCOff));
            this.label2 = new Label();
            this.ABLabel_BackupFinished = new Label();
            this.ABLabel_PCOffCount = new Label();
            this.pictureBox4 = new PictureBox();
            this.ABButton_PowerOff = new Label();
            this.ABButton_PowerOn = new Label();
            ((ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.SuspendLayout();
            this.label2.BorderStyle = BorderStyle.Fixed3D;
            this.label2.Location = new Point(0x8f, 0x90);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x101, 2);
            this.label2.TabIndex = 0x2a;
            this.ABLabel_BackupFinished.AutoSize = true;
            this.ABLabel_BackupFinished.Font = new Font("Arial", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.ABLabel_BackupFinished.Location = new Point(160, 0x38);
            this.ABLabel_BackupFinished.Name = "ABLabel_BackupFinished";
            this.ABLabel_BackupFinished.Size = new Size(0x8f, 15);
            this.ABLabel_BackupFinished.TabIndex = 0x23;
            this.ABLabel_BackupFinished.Text = "백업이 완료되었습니다.";
            this.ABLabel_PCOffCount.AutoSize = true;
            this.ABLabel_PCOffCount.BackColor = Color.Transparent;
            this.ABLabel_PCOffCount.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ABLabel_PCOffCount.Location = new Point(160, 0x4b);
            this.ABLabel_PCOffCount.Name = "ABLabel_PCOffCount";
            this.ABLabel_PCOffCount.Size = new Size(0x9e, 15);
            this.ABLabel_PCOffCount.TabIndex = 0x2e;
            this.ABLabel_PCOffCount.Text = "30초 후에 PC를 종료합니다.";
            this.pictureBox4.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox4.Image = Resources._35_image;
            this.pictureBox4.Location = new Point(0, 0);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new Size(0x8e, 190);
            this.pictureBox4.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox4.TabIndex = 0x29;
            this.pictureBox4.TabStop = false;
            this.ABButton_PowerOff.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ABButton_PowerOff.Image = Resources._35_btn_ok_01_pus;
            this.ABButton_PowerOff.Location = new Point(0x97, 0x9a);
            this.ABButton_PowerOff.Name = "ABButton_PowerOff";
            this.ABButton_PowerOff.Size = new Size(0x74, 0x1b);
            this.ABButton_PowerOff.TabIndex = 0x2f;
            this.ABButton_PowerOff.Text = "   지금 종료";
            this.ABButton_PowerOff.TextAlign = ContentAlignment.MiddleCenter;
            this.ABButton_PowerOff.MouseLeave += new EventHandler(this.ABButton_PowerOff_MouseLeave);
            this.ABButton_PowerOff.MouseDown += new MouseEventHandler(this.ABButton_PowerOff_MouseDown);
            this.ABButton_PowerOff.MouseEnter += new EventHandler(this.ABButton_PowerOff_MouseEnter);
            this.ABButton_PowerOn.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ABButton_PowerOn.Image = Resources._35_btn_no_nor;
            this.ABButton_PowerOn.Location = new Point(0x113, 0x9a);
            this.ABButton_PowerOn.Name = "ABButton_PowerOn";
            this.ABButton_PowerOn.Size = new Size(0x74, 0x1b);
            this.ABButton_PowerOn.TabIndex = 0x30;
            this.ABButton_PowerOn.Text = "    종료하지 않음";
            this.ABButton_PowerOn.TextAlign = ContentAlignment.MiddleCenter;
            this.ABButton_PowerOn.MouseLeave += new EventHandler(this.ABButton_PowerOn_MouseLeave);
            this.ABButton_PowerOn.MouseDown += new MouseEventHandler(this.ABButton_PowerOn_MouseDonw);
            this.ABButton_PowerOn.MouseEnter += new EventHandler(this.ABButton_PowerOn_MouseEnter);
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(400, 0xbd);
            this.Controls.Add(this.ABLabel_PCOffCount);
            this.Controls.Add(this.ABButton_PowerOn);
            this.Controls.Add(this.ABButton_PowerOff);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pictureBox4);
            this.Controls.Add(this.ABLabel_BackupFinished);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ABFormDownloadPCOff";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "QUAVILOR Auto Backup";
            this.TopMost = true;
            ((ISupportInitialize)(this.pictureBox4)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IContainer components;
        private Label label2;
        private PictureBox pictureBox4;
        private Label ABLabel_BackupFinished;
        /// <summary>
        /// Its text is overwritten on every count tick with the remaining seconds in the current
        /// language.
        /// </summary>
        private Label ABLabel_PCOffCount;
        /// <summary>
        /// A Label used as a button. It reacts only to the mouse events wired in
        /// InitializeComponent, and its image swaps between normal, hover and pressed states.
        /// </summary>
        private Label ABButton_PowerOff;
        private Label ABButton_PowerOn;
    }
}
