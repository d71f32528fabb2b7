using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using System.Management;
using System.Drawing;
using System.Xml;
using System.Security;
using System.ServiceProcess;
using System.Net.Sockets;
using Microsoft.Win32;
using Timer = System.Windows.Forms.Timer;

namespace AutoBackup
{
    public class ABFormMain : Form
    {
        #region Member Variables

        /// <summary>
        /// Tracks which backup dialog stage is active: NONE until a backup begins, PREPARE while
        /// the prepare dialog shows, DOWNLOADING with the progress dialog, DONE with the power-off
        /// or power-on dialog, and CANCEL with the cancel dialog. Each change first copies the old
        /// value into ABPrevDownloadState, which ABDialogEvent_Process compares so that it logs
        /// only once per stage.
        /// </summary>
        public enum ABDOWNLOADSTATE { NONE, PREPARE, DOWNLOADING, DONE, CANCEL };
        /// <summary>
        /// ON is 0 and OFF is 1. Payload digits are cast straight to this type, so a "1" from the
        /// stack means OFF and the member order must not change.
        /// </summary>
        public enum ABPOWERSTATUS { ON, OFF };
        /// <summary>
        /// START, DOING, END and CANCEL are 0 to 3 and are cast straight from the digit in
        /// GET_AUTOBACKUP_STATUS payloads. NONE (4) is the local value meaning no backup message
        /// has arrived since the last reset, and several handlers test for it to spot the first
        /// message of a backup.
        /// </summary>
        public enum ABBACKUPSTATUS { START, DOING, END, CANCEL, NONE };
        /// <summary>
        /// Steps of the timer-driven service restart in ABServiceRestartTimer_Proc. INIT means
        /// idle: the timer is not restarted. The REQ_ steps act on the service and the CHK_ steps
        /// poll until the service reaches the wanted state.
        /// </summary>
        private enum ABSERVICESTATE { INIT, REQ_STOP, CHK_STOPPED, REQ_REMOVE, CHK_REMOVED, REQ_INSTALL, REQ_START }
        /// <summary>
        /// Both ports are passed with the loopback address to UDPClass in the constructor, so both
        /// message directions stay on this machine.
        /// </summary>
        private const int AB_PORT_SEND		                        = 6155;		// IP Server Port
        private const int AB_PORT_RECEIVE                           = 6175;		// IP Client Port
	    private const string AB_IP_ADDRESS		                    = "127.0.0.1";
        /// <summary>
        /// These IDs only appear in the attach log message here. Detection itself goes by the
        /// contents of the new drives, not by these IDs.
        /// </summary>
        private const string AB_CAMERA_VID		                    = "04E8";
        private const string AB_CAMERA_PID		                    = "131C";
        /// <summary>
        /// Full value of the per-file progress bar. EndSubProgress sets it when the file index has
        /// moved on.
        /// </summary>
        public const int MAX_DOWNLOAD_SIZE	                        = 100;	// Maxim Download Size
        private const string NETWORK_802_3                          = "802.3";
        private const string NETWORK_WIRELESS                       = "Wireless";
        /// <summary>
        /// Adapters whose name contains either of these substrings are skipped by IsNetwork and
        /// IsNetworkConnected, whatever their type or status.
        /// </summary>
        private const string NETWORK_1394                           = "1394";
        private const string NETWORK_VMWARE                         = "VMware";
        /// <summary>
        /// Reference DPI and point size for GetScaleFactor. The point size is also the size
        /// InitContextMenu gives every tray menu item.
        /// </summary>
        private const float  AB_DEFAULT_DPI                         = 96;
        private const float  AB_DEFAULT_FONTSIZE                    = 9;
        /// <summary>
        /// SaveConfiguration looks for this header text to find the line to replace;
        /// LoadABConfiguration matches the same section by its name without the brackets.
        /// </summary>
        private const string CONFIG_SECTION_SAVE_FOLDER             = "[Upload Folder]";
        private const string CONFIG_SECTION_RUNNING_STATUS          = "[Program Running Status]";
        /// <summary>
        /// Both values begin with a backslash because they are appended straight to
        /// Application.StartupPath, which has no trailing separator.
        /// </summary>
        private const string CONFIG_FILE                            = @"\configInfo.ini";
        private const string SERVICE_FILE                           = @"\WiselinkPro.exe";

        private System.ComponentModel.IContainer components;
        private NotifyIcon ABNotifyIcon;
        private ContextMenuStrip ABContextMenu;
        private ToolStripMenuItem ABPopMenu_SaveFolderSetting;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem ABPopMenu_Exit;
        private ToolStripMenuItem ABPopMenu_ServerSetting;
        private ToolStripMenuItem ABPopMenu_OpenBackupDir;
        /// <summary>
        /// WinForms timers, so every Tick runs on the UI thread. Their Init methods set drive
        /// detection to 2 s, the packet watchdog to 120 s, the network check to 1 s, UDN and
        /// server-name retries to 5 s, intro close to 2 s (then 0.5 s), configuration reload to 1
        /// s, service restart to 0.5 s or 2 s before a start check, and the MAC-save wait to 0.5 s.
        /// </summary>
        private Timer ABDetectUSBDriveTimer;
        private Timer PacketReceiveTimer;
        private Timer NetworkStateCheckTimer;
        private Timer UDNRequestTimer;
        private Timer SNRequestTimer;
        private Timer IntroCloseTimer;
        private Timer LoadConfigurationTimer;
        private Timer ABServiceRestartTimer;
        private Timer ABSaveMacWaitTimer;
        /// <summary>
        /// Watches the parent of the save folder so that a rename or delete of the folder itself is
        /// seen; StartWatcher creates a new one each time.
        /// </summary>
        private FileSystemWatcher ABWatchFolder;
        /// <summary>
        /// Each dialog field is null while its dialog is closed, and every path that closes one
        /// also sets it to null. The null checks decide which dialog is open and therefore how a
        /// dialog result is read.
        /// </summary>
        private ABFormDownload ABDownloadDlg;									        // Download Dialog
        private ABFormDownloadPCOff ABDownloadPCOffDlg;					            // Download Dialog for PC is PowerOff
        private ABFormDownloadPCOn ABDownloadPCOnDlg;						        // Download Dialog for PC is PowerOn 
        private ABFormPrepareDownload ABPrepareDownloadDlg;				            // Download Prepare Dialog
        private ABFormDownloadCancel ABDownloadCancelDlg;					        // Download Cancel Dialog
        private ABFormSavePosition ABSaveFolderDlg;							        // Save Folder Dialog
        private ABFormIntro ABIntrodutionForm;								        // Intro Form
        private ABFormServerSetting ABServerSettingDlg;                             // Server name setting Dialog
        private ABFormPopup ABPopupDlg;                                             // Error Popup Dialog

        /// <summary>
        /// Stays NONE until a backup message arrives. The first of GET_TOTAL_FILE_NUM,
        /// GET_CUR_FILE_NUM, GET_TRANSFER_RATE or GET_SYSTEMOFF seen while NONE sets START and asks
        /// for the prepare dialog.
        /// </summary>
        private ABBACKUPSTATUS ABBackupStatus;										// Current Backup Status(START, DOING, END, CANCEL)
        /// <summary>
        /// Chooses between the power-off and power-on dialog when the backup ends. Messages no
        /// longer change it once ABPCPowerOffClicked is set.
        /// </summary>
        public ABPOWERSTATUS ABPCPowerStatus;										// Current PC Power Status(OFF, ON)
        /// <summary>
        /// Current step of the service restart sequence. It is INIT when no restart is running, and
        /// GET_SERVER_NAME enables the server-name menu only in that state.
        /// </summary>
        private ABSERVICESTATE ABCurrentServiceState;
        private ABDOWNLOADSTATE ABCurDownloadState;									// Current Download Status
        private ABDOWNLOADSTATE ABPrevDownloadState;								// Previous Download Status
        private USBClassLibrary.USBClass ABUSBPort;                                 // USB management class
        private USBClassLibrary.USBClass.DeviceProperties ABUSBDeviceProperties;    // USB Device Property
        /// <summary>
        /// Each message buffer is 64 bytes with the command code in byte 4. The server-name buffers
        /// also get a 4-byte length at offset 12 and the ASCII name from offset 16.
        /// </summary>
        private byte[] ABCancelData;                                                // Send message for cancel backup
        private byte[] ABGetUDNData;                                                // Send message for getting upd
        private byte[] ABGetFriendlyNameData;                                       // Send message for getting Friendly Name
        /// <summary>
        /// Scratch copy of the set-name template. ABDlgEvent_ProcessSaveServerName fills this copy,
        /// so that path does not write into the template.
        /// </summary>
        private byte[] ABInitialData;
        private byte[] ABSetServerNameData;                                         // Send message to set server name for responsing to CP
        private UDPClass ABUDPClient;												// For receiving message from Autobackup Server
        public bool ABReceiveStop;													// Stop status for Thread receiving UDP

        public int ABTotalDownloadCount;											// Total Download Count(Get from autobackup stack)
        /// <summary>
        /// -1 means no file index has been seen since the last reset. Any real index compares
        /// greater, so the first GET_CUR_FILE_NUM always passes the duplicate check.
        /// </summary>
        public int ABCurrentDownloadIndex;											// Current Download Index(Get from autobackup stack)
        public int ABCurrentTransferRate;											// Current Download Size(Get from autobackup stack)
        /// <summary>
        /// This class only ever resets it to 0, on each cancel and end path.
        /// </summary>
        public int diffDownloadSize;                                                // different download size between values retrieved sometimes

        public float ABFontScaleFactor;												// Font Scale Size for various DPI

        /// <summary>
        /// The full save path, its parent and its last segment are kept in step:
        /// "D:\Media\AutoBackup" gives ABWatcherFolderName "D:\Media" and ABDownloadFolderName
        /// "AutoBackup". The watcher watches the parent and matches its events against the last
        /// segment.
        /// </summary>
        public string ABFolderName;													// Download Folder Name (get information from localfilepath registry)
        private string ABWatcherFolderName;
        private string ABDownloadFolderName;
        private string ABUDNInformation;                                            // UDN
        private string ABServerName;                                                // Server Name for from CP
        /// <summary>
        /// Root paths such as "E:\" of the cards found to carry the device file; SaveMACAddress
        /// writes to each one.
        /// </summary>
        private List<string> ABUSBDriveName;                                        // USB Device driver name
        private string ABConfigFilePath;                                            // Configuration File Path for CP side
        private string ABServiceFilePath;

        /// <summary>
        /// A culture name that LanguageSet knows, or "en". It is passed to every popup and label
        /// lookup.
        /// </summary>
        public string ABCurrentLanguage;											// Current Language Name
        public LanguageSet ABLanguageSet;

        /// <summary>
        /// Removable drive roots recorded since the USB attach. New drives are those in
        /// ABCurrentDrives that are not listed here.
        /// </summary>
        private List<string> ABPreviousDrives;
        private List<string> ABCurrentDrives;
        /// <summary>
        /// True when the packet watchdog has already shown the cancel dialog, so that a later
        /// CANCEL status from the stack does not open a second one. It is cleared when a dialog
        /// result is processed and when the prepare or progress dialog opens.
        /// </summary>
        private bool ABCancelDialogDisplayed;
        /// <summary>
        /// While true, power status values in messages are ignored and the user's choice stands;
        /// InitABStatVariables clears it.
        /// </summary>
        public bool ABPCPowerOffClicked;											// Check PcPowerOff Clicked In ABFormDownload Dialog

        /// <summary>
        /// Runs ABUDPClient.UDPClient_Receive. It is set to null on exit, after ABReceiveStop is
        /// set and the client is closed.
        /// </summary>
        public Thread UDPClientReceiveThread;										// Thread for receiving data from Stack
        /// <summary>
        /// A new thread is created for every network-check tick.
        /// </summary>
        private Thread NetworkStateCheckThread;                                     // Thread for network checking

        /// <summary>
        /// Set by ShowBalloonTooltip. The next BalloonTipClosed only clears it, instead of
        /// restoring the progress dialog.
        /// </summary>
        public bool BalloonInvalidated;
        /// <summary>
        /// Taken from a CONFIG_CHANGED payload. InstallService deletes the service's database
        /// folder when it is set, then clears it.
        /// </summary>
        private bool ABRemoveDatabaseDir;
        /// <summary>
        /// Latches the first USB attach until a removal, so later attach events do not restart
        /// drive detection.
        /// </summary>
        private bool ABUSBDriveDetected;
        /// <summary>
        /// True while configuration is disabled by CONFIG_ENABLE with a zero byte.
        /// LoadABConfiguration then returns at once, and the server-name menu is not enabled.
        /// </summary>
        private bool bSettingConfiguration;

        /// <summary>
        /// Service status seen on the last StartService pass, used to notice a start that fell back
        /// from StartPending to Stopped. pendingCount counts such falls, and at three the service
        /// is reinstalled.
        /// </summary>
        private ServiceControllerStatus prevStatus;
        private int pendingCount;
        #endregion

        /// <summary>
        /// Signature for marshalling the network check result from its worker thread to the UI
        /// thread with Invoke.
        /// </summary>
        private delegate void ProcessNetworkState(bool NetworkConnected);
        public delegate void ProcessReceiveData(byte[] ReceiveData);

        /// <summary>
        /// IsNetworkConnected casts the WMI NetConnectionStatus integer directly to this type, so
        /// the members and their order must match those integers: 2 is CONNECTED.
        /// </summary>
        public enum ABNETWORKSTATUS
        {
            DISCONNECTED = 0,
            CONNECTING,
            CONNECTED,
            DISCONNECTING,
            HARDWARE_NOT_PRESENT,
            HARDWARE_DISABLED,
            HARDWARE_MALFUNCTION,
            MEDIA_DISCONNECTED,
            AUTHENTICATING,
            AUTHENTICATION_SUCCEEDED,
            AUTHENTICATION_FAILED,
            INVALID_ADDRESS,
            CREDENTIALS_REQUIRED
        }

        /// <summary>
        /// IsNetwork and IsNetworkConnected cast the WMI AdapterTypeID integer directly to this
        /// type, so order matters: 0 is ETHERNET_802_3 and 10 is INFRARED_WIRELESS.
        /// </summary>
        public enum ABNETWORKTYPE
        {
            ETHERNET_802_3 = 0,
            TOKENRING_802_5,
            FIBER_DISTRIBUTED_DATA_INTERFACE,
            WIDE_AREA_NETWORK,
            LOCALTALK,
            ETHERNET_USING_DIX_HEADER,
            ARCNET,
            ARCNET_878_2,
            ATM,
            WIRELESS,
            INFRARED_WIRELESS,
            BPC,
            COWAN,
            COMM_1394
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer container, which owns the tray icon and context menu, before the
        /// base form releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup. The main form is borderless, fully transparent, minimized, disabled and
        /// absent from the taskbar, so the tray icon and its menu are the only interface. The
        /// server-name and open-folder items start disabled, and the menu texts are lookup keys
        /// that InitContextMenu later translates.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ABFormMain));
            this.ABNotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.ABContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ABPopMenu_ServerSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.ABPopMenu_SaveFolderSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.ABPopMenu_OpenBackupDir = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ABPopMenu_Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.ABContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // ABNotifyIcon
            // 
            this.ABNotifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.ABNotifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("ABNotifyIcon.Icon")));
            this.ABNotifyIcon.Text = "QUAVILOR Auto Backup";
            this.ABNotifyIcon.Visible = true;
            this.ABNotifyIcon.BalloonTipClosed += new System.EventHandler(this.ABNotifyIcon_BalloonTipClosed);
            this.ABNotifyIcon.BalloonTipClicked += new System.EventHandler(this.ABNotifyIcon_BalloonTipClicked);
            this.ABNotifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ABNotifyIcon_MouseDoubleClick);
            // 
            // ABContextMenu
            // 
            this.ABContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ABPopMenu_ServerSetting,
            this.ABPopMenu_SaveFolderSetting,
            this.ABPopMenu_OpenBackupDir,
            this.toolStripSeparator1,
            this.ABPopMenu_Exit});
            this.ABContextMenu.Name = "ABContextMenu";
            this.ABContextMenu.Size = new System.Drawing.Size(153, 98);
            // 
            // ABPopMenu_ServerSetting
            // 
            this.ABPopMenu_ServerSetting.Enabled = false;
            this.ABPopMenu_ServerSetting.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ABPopMenu_ServerSetting.Name = "ABPopMenu_ServerSetting";
            this.ABPopMenu_ServerSetting.Size = new System.Drawing.Size(152, 22);
            this.ABPopMenu_ServerSetting.Text = "서버 이름 설정";
            this.ABPopMenu_ServerSetting.Click += new System.EventHandler(this.ABPopMenu_ServerSetting_Click);
            // 
            // ABPopMenu_SaveFolderSetting
            // 
            this.ABPopMenu_SaveFolderSetting.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ABPopMenu_SaveFolderSetting.Name = "ABPopMenu_SaveFolderSetting";
            this.ABPopMenu_SaveFolderSetting.Size = new System.Drawing.Size(152, 22);
            this.ABPopMenu_SaveFolderSetting.Text = "저장 위치 변경";
            this.ABPopMenu_SaveFolderSetting.Click += new System.EventHandler(this.ABPopMenu_Setting_Click);
            // 
            // ABPopMenu_OpenBackupDir
            // 
            this.ABPopMenu_OpenBackupDir.Enabled = false;
            this.ABPopMenu_OpenBackupDir.Font = new System.Drawing.Font("Arial", 9F);
            this.ABPopMenu_OpenBackupDir.Name = "ABPopMenu_OpenBackupDir";
            this.ABPopMenu_OpenBackupDir.Size = new System.Drawing.Size(152, 22);
            this.ABPopMenu_OpenBackupDir.Text = "저장 폴더 열기";
            this.ABPopMenu_OpenBackupDir.Click += new System.EventHandler(this.ABPopMenu_OpenBackupDir_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(149, 6);
            // 
            // ABPopMenu_Exit
            // 
            this.ABPopMenu_Exit.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ABPopMenu_Exit.Name = "ABPopMenu_Exit";
            this.ABPopMenu_Exit.Size = new System.Drawing.Size(152, 22);
            this.ABPopMenu_Exit.Text = "종료";
            this.ABPopMenu_Exit.Click += new System.EventHandler(this.ABPopMenu_Exit_Click);
            // 
            // ABFormMain
            // 
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(108, 19);
            this.ControlBox = false;
            this.Enabled = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ABFormMain";
            this.Opacity = 0D;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ABMainForm_Closing);
            this.ABContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region AUTOBACKUP Form and Variables

        // AUTOBACKUP Composite Initialize
        public ABFormMain()
        {
            // Builds the fixed request packets: each is a zeroed 64-byte buffer with the command
            // code in byte 4. Only the SET_SERVER_NAME buffer later gains a length and a name.
            ABCancelData = new byte[64];
            ABCancelData[4] = (byte)UDPClass.DMS_MSG_CMD.CANCEL_AUTOBACKUP;
            ABGetUDNData = new byte[64];
            ABGetUDNData[4] = (byte)UDPClass.DMS_MSG_CMD.GET_UDN;
            ABGetFriendlyNameData = new byte[64];
            ABGetFriendlyNameData[4] = (byte)UDPClass.DMS_MSG_CMD.GET_SERVER_NAME;
            ABInitialData = new byte[64];
            ABSetServerNameData = new byte[64];
            ABSetServerNameData[4] = (byte)UDPClass.DMS_MSG_CMD.SET_SERVER_NAME;
            // These starting values match what InitABStatVariables sets, except that the total,
            // rate and power status keep their defaults of 0, 0 and ON (the first enum member).
            ABBackupStatus = ABBACKUPSTATUS.NONE;
            ABCurrentDownloadIndex = -1;
            ABFolderName = "";
            ABWatcherFolderName = "";
            ABDownloadFolderName = "";
            ABUDNInformation = "";
            ABServerName = "";
            ABUSBDriveName = new List<string>();
            ABConfigFilePath = "";
            ABServiceFilePath = "";

            ABCurrentLanguage = "";
            ABLanguageSet = new LanguageSet();
            ABPreviousDrives = new List<string>();
            ABCurrentDrives = new List<string>();
            // The timers are only created here. Each gets its interval and Tick handler later, in
            // its own Init method.
            ABDetectUSBDriveTimer = new Timer();
            PacketReceiveTimer = new Timer();
            NetworkStateCheckTimer = new Timer();
            UDNRequestTimer = new Timer();
            SNRequestTimer = new Timer();
            IntroCloseTimer = new Timer();
            LoadConfigurationTimer = new Timer();
            ABServiceRestartTimer = new Timer();
            ABSaveMacWaitTimer = new Timer();

            ABUSBPort = new USBClassLibrary.USBClass();
            ABUSBDeviceProperties = new USBClassLibrary.USBClass.DeviceProperties();
            
            // Seeds the StartPending comparison in StartService with a neutral value.
            prevStatus = ServiceControllerStatus.Stopped;

            ABConfigFilePath = Application.StartupPath + CONFIG_FILE;
            ABServiceFilePath = Application.StartupPath + SERVICE_FILE;

            Hide();
            WindowState = FormWindowState.Minimized;
            // The UDP client is given this form and the loopback endpoint. Its receive loop runs
            // only once UDPClientReceiveThread starts below.
            ABUDPClient = new UDPClass(this, AB_IP_ADDRESS, AB_PORT_SEND, AB_PORT_RECEIVE);
            ABUDPClient.InitUDPClient();
            // Registers for session end, so a logoff or shutdown answers the current dialog
            // through ABDialogEvent_Process.
            InitSessionEventHandler();

            // Language choice: the exact culture name if LanguageSet has it, otherwise whatever
            // GetName maps it to, and "en" if that name is unknown too.
            ABLanguageSet.Init();
            if (ABLanguageSet.SearchName(CultureInfo.CurrentCulture.Name))
            {
                ABCurrentLanguage = CultureInfo.CurrentCulture.Name;
            }
            else
            {
                ABCurrentLanguage = ABLanguageSet.GetName(CultureInfo.CurrentCulture.Name);
                if (!ABLanguageSet.SearchName(ABCurrentLanguage))
                {
                    ABCurrentLanguage = "en";
                }
            }

            // Must run before LoadABConfiguration and InitContextMenu, which change the menu items
            // it creates, and before GetScaleFactor, which creates graphics for this form.
            InitializeComponent();

            ABFontScaleFactor = GetScaleFactor();
            
            // The configuration is read, and the save folder created, before the restart timer's
            // first tick. InitABServiceRestartTimer starts at REQ_START.
            InitABLoadConfigurationTimer();
            LoadABConfiguration();
            InitABServiceRestartTimer();
            InitContextMenu();         
      
            // Starts the intro timer. Its handler closes the intro form only once the service is
            // running, then writes to cards already inserted and sets up drive detection.
            InitABIntroCloseTimer();
            
            ABIntrodutionForm = new ABFormIntro(this);
            ABIntrodutionForm.Show();


            // USB Event
            ABUSBPort.USBDeviceAttached += new USBClassLibrary.USBClass.USBDeviceEventHandler(ABUSBDevice_Attached);
            // Attach and removal events come from the USB helper. RegisterForDeviceChange ties
            // device notifications to this window, and WndProc passes them on.
            ABUSBPort.USBDeviceRemoved += new USBClassLibrary.USBClass.USBDeviceEventHandler(ABUSBDevice_Removed);
            ABUSBPort.RegisterForDeviceChange(true, this);

            // These Init calls only set intervals and handlers. The timers stay stopped until a
            // backup, a request or a save starts them.
            InitABPacketReceiveTimer();
            InitABNetworkStateCheckTimer();
            InitABUDNRequestTimer();
            InitABSNRequestTimer();
            InitABSaveMacWaitTimer();

            // The UDP receive loop runs on its own thread for the life of the program.
            UDPClientReceiveThread = new Thread(new ThreadStart(ABUDPClient.UDPClient_Receive));
            UDPClientReceiveThread.Start();

            // A short pause so the receive thread is running before the first request goes out.
            Thread.Sleep(50);

            // Starts watching the parent of the save folder loaded above. It then asks for the UDN
            // now, and for the server name on the first 5-second tick.
            StartWatcher();
            RequestABUDPSocketUDN();
            RequestABUDPSocketSN();
        }

        /// <summary>
        /// Returns true only when the drive root (such as "E:\") has SYSTEM\DEVICE.XML whose
        /// /SDP/Device/ModelName value is one of two fixed model names and whose
        /// /SDP/Device/Autobackup value is "TRUE". A missing folder or file returns false before
        /// any parsing.
        /// </summary>
        private bool ExistQuavilorAutobackupDeviceXML(string drive)
        {
            if (!Directory.Exists(drive + "SYSTEM"))
            {
                return false;
            }
            else
            {
                if (!File.Exists(drive + "SYSTEM\\DEVICE.XML"))
                {
                    return false;
                }
            }
            bool retFindDevice = false;
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, the parser fetches no external entities or DTDs that the file
            // refers to.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(drive + "SYSTEM\\DEVICE.XML");
                XmlNode node = xmlDoc.SelectSingleNode("/SDP/Device/ModelName");
                XmlNode valNode = node.Attributes.GetNamedItem("value");
                XmlNode autoNode = xmlDoc.SelectSingleNode("/SDP/Device/Autobackup");
                XmlNode supportNode = autoNode.Attributes.GetNamedItem("value");
                // The comparisons are exact and case-sensitive, so "true" or any other model
                // string gives false.
                if ((valNode.Value == "QUAVILOR CAMERA") || (valNode.Value == "QUAVILOR CAMCORDER"))
                {

                    if (supportNode.Value == "TRUE")
                    {
                        retFindDevice = true;
                    }
                }
            }
            catch (Exception)
            {
                // A malformed or unreadable file, or a missing node or attribute (a
                // NullReferenceException), lands here as "not a backup card".
                retFindDevice = false;
            }
            return retFindDevice;
        }

        /// <summary>
        /// Runs once, after the service is found running at startup. Every removable drive carrying
        /// the device file is collected and the PC information is written to it, with no attach
        /// event needed.
        /// </summary>
        private void SaveMacAddressOnInit()
        {
            ABUSBDriveName.Clear();

            string[] drives = Directory.GetLogicalDrives();
            DriveInfo driveInfo;
            foreach (string drive in drives)
            {
                driveInfo = new DriveInfo(drive);

                if (driveInfo.DriveType == DriveType.Removable)
                {
                    if (ExistQuavilorAutobackupDeviceXML(drive))
                    {
                        ABUSBDriveName.Add(drive);
                    }
                }
            }

            // Save MAC Address
            if (ABUSBDriveName.Count > 0)
            {
                // Serialises this write with the one made from the drive-detect tick.
                lock (this)
                {
                    SaveMACAddress();
                }
            }
        }

        private void InitSessionEventHandler()
        {
            SystemEvents.SessionEnding += new Microsoft.Win32.SessionEndingEventHandler(SystemEvents_SessionEnding);
        }

        /// <summary>
        /// On logoff or shutdown the current dialog is answered with Cancel. A prepare or download
        /// stage is cancelled and the service restart queued, a power-off dialog resets the state
        /// without shutting down, and ABCancelDialogDisplayed is cleared.
        /// </summary>
        void SystemEvents_SessionEnding(object sender, SessionEndingEventArgs e)
        {
            WriteLogFile("SystemEvents_SessionEnding : reason [" + e.Reason.ToString() + "].");

            ABDialogEvent_Process(null, DialogResult.Cancel);
        }

        /// <summary>
        /// Get DPI scale size
        /// </summary>
        /// <returns>DPI ratio based on 96</returns>
        private float GetScaleFactor()
        {
            // The result reduces to 96 / DpiX. At 96 DPI the scaled size is 96 × 9 / 96 = 9 and
            // the factor is 1; at 120 DPI the scaled size is 11.25 and the factor is 9 / 11.25 =
            // 0.8. A factor below 1 means the screen is above 96 DPI.
            Graphics graphic = this.CreateGraphics();
            float dpiX = graphic.DpiX;
            float scaledFontSize = ((dpiX * AB_DEFAULT_FONTSIZE) / AB_DEFAULT_DPI);
            float scaleFactor = AB_DEFAULT_FONTSIZE / scaledFontSize;
            graphic.Dispose();

            return scaleFactor;
        }

        /// <summary>
        /// Start Watching Folder for preventing Rename or Delete
        /// </summary>
        private void StartWatcher()
        {
            // Ignore missing path (Folder to save)
            if (ABFolderName.Length < 3)
            {
                // A name shorter than a drive root such as "C:\" (three characters) counts as
                // unset. No watcher is created and ABWatchFolder keeps its earlier value.
                return;
            }
            // The watcher watches ABWatcherFolderName, the parent, not the save folder itself.
            // Subdirectories are not included, so only entries directly inside the parent raise
            // events. An empty or invalid parent path makes the Path setter throw
            // ArgumentException, which is swallowed, and no events are raised.
            try
            {
                ABWatchFolder = new FileSystemWatcher();
                ABWatchFolder.Path = ABWatcherFolderName;
                // Only names, directory names and attributes are watched, so content writes inside
                // the parent do not raise Changed.
                ABWatchFolder.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.Attributes;
                // Changed and Created both reach ABWatcher_EventRaised, but only Deleted is acted
                // on there.
                ABWatchFolder.Changed += new FileSystemEventHandler(ABWatcher_EventRaised);
                ABWatchFolder.Created += new FileSystemEventHandler(ABWatcher_EventRaised);
                ABWatchFolder.Deleted += new FileSystemEventHandler(ABWatcher_EventRaised);
                ABWatchFolder.Renamed += new RenamedEventHandler(ABWatcher_EventRenameRaised);
                // The rename handler drives the menus and the restart timer, so the events are
                // raised on this form's thread.
                ABWatchFolder.SynchronizingObject = this;
                ABWatchFolder.EnableRaisingEvents = true;

                WriteLogFile("Watcher Started[" + ABWatcherFolderName + "]");
            }
            catch (ArgumentException)
            {
            }
        }

        /// <summary>
        /// Stop Watching Folder
        /// </summary>
        private void StopWatcher()
        {
            // Expects a watcher created by an earlier StartWatcher. It is disposed and cleared so
            // that StartWatcher can build a fresh one for a new parent.
            WriteLogFile("Watcher stopped...");
            ABWatchFolder.EnableRaisingEvents = false;
            ABWatchFolder.Dispose();
            ABWatchFolder = null;
        }

        /// <summary>
        /// Initialize for Context Menu which is placed in tray
        /// </summary>
        private void InitContextMenu()
        {
            // Each item's font is rebuilt with the system default font family at 9 points, keeping
            // the designer's style, unit and character set.
            Font menuFont = null;
            Font sFont = SystemFonts.DefaultFont;
            string fontName = sFont.Name;

            menuFont = ABPopMenu_ServerSetting.Font;
            ABPopMenu_ServerSetting.Font = new Font(fontName, AB_DEFAULT_FONTSIZE, menuFont.Style, menuFont.Unit, menuFont.GdiCharSet, menuFont.GdiVerticalFont);
            menuFont = ABPopMenu_SaveFolderSetting.Font;
            ABPopMenu_SaveFolderSetting.Font = new Font(fontName, AB_DEFAULT_FONTSIZE, menuFont.Style, menuFont.Unit, menuFont.GdiCharSet, menuFont.GdiVerticalFont);
            menuFont = ABPopMenu_Exit.Font;
            ABPopMenu_Exit.Font = new Font(fontName, AB_DEFAULT_FONTSIZE, menuFont.Style, menuFont.Unit, menuFont.GdiCharSet, menuFont.GdiVerticalFont);
            menuFont = ABPopMenu_OpenBackupDir.Font;
            ABPopMenu_OpenBackupDir.Font = new Font(fontName, AB_DEFAULT_FONTSIZE, menuFont.Style, menuFont.Unit, menuFont.GdiCharSet, menuFont.GdiVerticalFont);

            // The designer text of each item is the key that SearchLabel looks up for the current
            // language, and the result replaces that text. A second call would therefore look up
            // the translated text instead of the original key.
            ABPopMenu_ServerSetting.Text = ABLanguageSet.SearchLabel(ABPopMenu_ServerSetting.Text, ABCurrentLanguage);
            ABPopMenu_SaveFolderSetting.Text = ABLanguageSet.SearchLabel(ABPopMenu_SaveFolderSetting.Text, ABCurrentLanguage);
            ABPopMenu_OpenBackupDir.Text = ABLanguageSet.SearchLabel(ABPopMenu_OpenBackupDir.Text, ABCurrentLanguage);
            ABPopMenu_Exit.Text = ABLanguageSet.SearchLabel(ABPopMenu_Exit.Text, ABCurrentLanguage);

            // The menu opens from the tray icon, because the hidden form itself is never shown.
            ABNotifyIcon.ContextMenuStrip = ABContextMenu;
        }

        /// <summary>
        /// Click Event for sever name setting(only PC sharring mode)
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event parameter</param>
        private void ABPopMenu_ServerSetting_Click(object sender, EventArgs e)
        {
            // Only one dialog at a time. If the field is set, the existing dialog is restored and
            // shown. If the user closed it, the dialog is already disposed, Show throws
            // ObjectDisposedException, and a fresh dialog is created. The dialog reports back
            // through ABDlgEvent_ProcessSaveServerName, which disposes it and clears the field.
            if (ABServerSettingDlg == null)
            {
                ABServerSettingDlg = new ABFormServerSetting(this, ABServerName);
                ABServerSettingDlg.Show();
            }
            else
            {
                try
                {
                    ABServerSettingDlg.WindowState = FormWindowState.Normal;
                    ABServerSettingDlg.Show();
                }
                catch
                {
                    ABServerSettingDlg = new ABFormServerSetting(this, ABServerName);
                    ABServerSettingDlg.Show();
                }
            }
        }

        /// <summary>
        /// Click Event for Save Folder Setting
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event parameter</param>
        private void ABPopMenu_Setting_Click(object sender, EventArgs e)
        {
            // ABFolderName is cleared before the reload, so the dialog starts from the file's
            // value (or the My Pictures default if the file has none) rather than from the value
            // held in memory.
            if (ABSaveFolderDlg == null)
            {
                ABFolderName = "";
                LoadABConfiguration();
                ABSaveFolderDlg = new ABFormSavePosition(this, ABFolderName);
                ABSaveFolderDlg.Show();
            }
            else
            {
                
                // Same recovery as for the server-name dialog: a disposed dialog throws on Show
                // and is replaced.
                try
                {
                    ABSaveFolderDlg.WindowState = FormWindowState.Normal;
                    ABSaveFolderDlg.Show();
                }
                catch
                {
                    ABFolderName = "";
                    LoadABConfiguration();
                    ABSaveFolderDlg = new ABFormSavePosition(this, ABFolderName);
                    ABSaveFolderDlg.Show();
                }
            }
        }

        /// <summary>
        /// Opens the save folder in Explorer. Nothing happens while the path is empty or still
        /// holds the placeholder.
        /// </summary>
        private void ABPopMenu_OpenBackupDir_Click(object sender, EventArgs e)
        {
            // Ignore missing path (Folder to save)
            if (string.IsNullOrEmpty(ABFolderName) || ABFolderName.Contains("Not Specified"))
            {
                return;
            }

            // The path is quoted so that a folder name with spaces reaches Explorer as one
            // argument. A failure to start Explorer is ignored.
            Process explorer = new Process();
            explorer.StartInfo.FileName = "explorer.exe";
            explorer.StartInfo.Arguments = "\"" + ABFolderName + "\"";
            explorer.StartInfo.CreateNoWindow = false;
            explorer.StartInfo.WindowStyle = ProcessWindowStyle.Normal;

            try
            {
                explorer.Start();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Usb device message processing event
        /// </summary>
        /// <param name="m">Event message</param>
        protected override void WndProc(ref Message m)
        {
            // Every message goes to the USB helper before default handling, so device-change
            // messages can raise the attach and removal events.
            ABUSBPort.ProcessWindowsMessage(ref m);

            base.WndProc(ref m);
        }

        /// <summary>
        /// Watcher event for delete or rename Folder
        /// </summary>
        /// <param name="sender">Object for calling watcher</param>
        /// <param name="e">Event parameter</param>
        private void ABWatcher_EventRaised(object sender, System.IO.FileSystemEventArgs e)
        {
            // Only deletions are handled. e.Name is relative to the watched parent, so it equals
            // ABDownloadFolderName when the save folder itself is deleted, and the folder is then
            // created again at once. Other deleted entries are only logged, and a failed recreate
            // is ignored.
            switch (e.ChangeType)
            {
                case WatcherChangeTypes.Deleted:	/* delete folder */
                    WriteLogFile("Path[" + e.FullPath + "] has deleted");
                    if (e.Name == ABDownloadFolderName)
                    {
                        try
                        {
                            Directory.CreateDirectory(ABFolderName);
                            WriteLogFile("Watch folder[" + ABFolderName + "] has created");
                        }
                        catch (Exception)
                        {
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Watcher Event for processing rename folder
        /// </summary>
        /// <param name="sender">Object for calling Watcher</param>
        /// <param name="e">Event parameter</param>
        public void ABWatcher_EventRenameRaised(object sender, RenamedEventArgs e)
        {
            // A rename of the save folder itself, for example "Backup" to "Photos ", makes the new
            // name the save folder: ABFolderName becomes the parent plus "Photos" after trimming.
            // Nothing is renamed on disk.
            if (e.OldName == ABDownloadFolderName)
            {
                ABFolderName = ABWatcherFolderName + @"\" + e.Name.Trim();
                ABDownloadFolderName = e.Name.Trim();
                // If the new path cannot be written to the configuration file, the in-memory names
                // stay changed but the service is not restarted.
                bool bSaveConfiguration = SaveConfiguration();
                
                if(!bSaveConfiguration)
                {
                    return;
                }

                // The server-name and save-folder items stay off until StartService finds the
                // service running again; Exit stays on.
                EnablePopupMenu(false, false, true);

                WriteLogFile("Watch folder name is renamed from " + e.OldName + " to " + e.Name);
                RestartService();
            }
        }

        /// <summary>
        /// Cancel Button Click Event From Dialog
        /// </summary>
        /// <param name="sender">Handler to call this method</param>
        /// <param name="Result">Return Value For Dialog Box</param>
        public void ABDialogEvent_Process(object sender, DialogResult Result)
        {
            // Called by the backup dialogs with their result, and by session ending with Cancel.
            // What Result means depends on ABCurDownloadState, and only the dialog that matches
            // the stage is acted on.
            bool bSendCancelInfo = false;

            switch (ABCurDownloadState)
            {
                case ABDOWNLOADSTATE.PREPARE:
                    if (ABPrepareDownloadDlg != null)
                    {
                        if (Result == DialogResult.Cancel)
                        {
                            // The log line is written only when the stage has just changed.
                            if (ABPrevDownloadState != ABCurDownloadState)
                            {
                                WriteLogFile("Backup Cancel State : PrepareDownload Dialog State");
                            }
                            bSendCancelInfo = true;                            
                        }
                    }                    
                    break;
                case ABDOWNLOADSTATE.DOWNLOADING:
                    if (ABDownloadDlg != null)
                    {
                        if (Result == DialogResult.Cancel)
                        {
                            if (ABPrevDownloadState != ABCurDownloadState)
                            {
                                WriteLogFile("Backup Cancel State : Download State");
                            }
                            bSendCancelInfo = true;
                        }
                    }                    
                    break;
                // A finished backup. OK on the power-off dialog shuts the PC down, and any other
                // result resets the counters; OK on the power-on dialog resets them. Either dialog
                // is closed whatever the result, and all menu items come back.
                case ABDOWNLOADSTATE.DONE:
                    if (ABDownloadPCOffDlg != null)
                    {
                        ABDownloadPCOffDlg.Close();
                        ABDownloadPCOffDlg = null;

                        if (Result == DialogResult.OK)
                        {
                            ShutDownComputer();
                        }
                        else
                        {
                            InitABStatVariables(true);
                        }
                    }
                    if (ABDownloadPCOnDlg != null)
                    {
                        ABDownloadPCOnDlg.Close();
                        ABDownloadPCOnDlg = null;

                        if (Result == DialogResult.OK)
                        {
                            InitABStatVariables(true);
                        }
                    }
                    EnablePopupMenu(true, true, true);
                    break;
                // The cancel dialog is closed and the state reset only on OK. The menus are
                // re-enabled either way.
                case ABDOWNLOADSTATE.CANCEL:
                    if (ABDownloadCancelDlg != null)
                    {
                        if (Result == DialogResult.OK)
                        {
                            ABDownloadCancelDlg.Close();
                            ABDownloadCancelDlg = null;

                            InitABStatVariables(true);
                        }
                    }
                    EnablePopupMenu(true, true, true);
                    break;
            }

            // A prepare or download dialog answered with Cancel ends the backup through
            // CancelABProcess, which closes the dialogs and queues the service restart.
            if (bSendCancelInfo)
            {
                CancelABProcess(true);                
            }

            // Cleared on every call, so the next CANCEL status from the stack may open the cancel
            // dialog again.
            ABCancelDialogDisplayed = false;
        }
        /// <summary>
        /// Complete save folder selection
        /// </summary>
        /// <param name="sender">Object that call this method</param>
        /// <param name="Result">Dialog Result</param>
        public void ABDlgEvent_ProcessSaveFolderName(object sender, DialogResult Result)
        {
            // Acts only on OK with a path that differs when case is ignored, so "d:\backup" over
            // "D:\Backup" changes nothing. The dialog is disposed in every case.
            int index = 0;
           
            if ( (Result == DialogResult.OK) && (string.Compare(ABFolderName, ABSaveFolderDlg.strCurrentSaveFolderName, true) != 0))
            {
                ABFolderName = ABSaveFolderDlg.strCurrentSaveFolderName;
                
                char token;
                // Finds the last backslash or slash; see the worked example in LoadABConfiguration.
                index = ABFolderName.Length - 1;
                for (; index >= 0; index--)
                {
                    token = ABFolderName[index];
                    if(token == '\\' || token == '/')
                    {
                        break;
                    }
                }
                
                // Splits at the separator found above: everything before it becomes the watched
                // parent, and everything after it becomes the folder name.
                ABWatcherFolderName = ABFolderName.Remove(index);
                ABDownloadFolderName = ABFolderName.Substring(index + 1);

                // The watcher is rebuilt so that it watches the new parent.
                StopWatcher();
                StartWatcher();

                // The service restart follows only a successful write. Every menu item, Exit
                // included, stays off until StartService finds the service running.
                bool bSaveConfiguration = SaveConfiguration();
                if (bSaveConfiguration)
                {
                    EnablePopupMenu(false, false, false);
                    RestartService();
                }                
            }

            ABSaveFolderDlg.Dispose();
            ABSaveFolderDlg = null;
        }

        /// <summary>
        /// The open-folder item is not touched here; LoadABConfiguration enables it.
        /// </summary>
        private void EnablePopupMenu(bool bEnableServerSetting, bool bEnableSaveFolderSetting, bool bEnableExit)
        {
            ABPopMenu_ServerSetting.Enabled = bEnableServerSetting;
            ABPopMenu_SaveFolderSetting.Enabled = bEnableSaveFolderSetting;
            ABPopMenu_Exit.Enabled = bEnableExit;
        }

        /// <summary>
        /// Complete Save ServerName(only PC sharing mode)
        /// </summary>
        /// <param name="sender">Object that call this method</param>
        /// <param name="Result">Dialog Result</param>
        public void ABDlgEvent_ProcessSaveServerName(object sender, DialogResult Result)
        {
            // On OK the new name is sent to the stack in a SET_SERVER_NAME packet. ABServerName
            // changes at once, and again when a SET_SERVER_NAME reply carries a name.
            if (Result == DialogResult.OK)
            {
                ABServerName = ABServerSettingDlg.strServerName;

                // The template is copied into ABInitialData. The name's byte count goes in as a
                // 4-byte integer at offset 12 and the ASCII bytes from offset 16; a 10-character
                // name gives 10 in bytes 12–15 and the name in bytes 16–25. Characters outside
                // ASCII become '?', and a name over 48 bytes does not fit the 64-byte buffer, so
                // BlockCopy throws.
                Buffer.BlockCopy(ABSetServerNameData, 0, ABInitialData, 0, ABInitialData.Length);
                byte[] tempArr = Encoding.ASCII.GetBytes(ABServerName);
                byte[] nameLen = BitConverter.GetBytes(tempArr.Length);
                Buffer.BlockCopy(nameLen, 0, ABInitialData, 3 * 4, 4);
                Buffer.BlockCopy(tempArr, 0, ABInitialData, 4 * 4, tempArr.Length);
                ABUDPClient.SendUDPClient(ABInitialData);
            }

            // The dialog is disposed whatever the result, so the next menu click creates a new
            // one.
            ABServerSettingDlg.Dispose();
            ABServerSettingDlg = null;
        }

        /// <summary>
        /// Cancel backup operation
        /// </summary>
        /// <param name="bSend">Send Status or Not</param>
        private void CancelABProcess(bool bSend)
        {         
            // The watchdog stops first so that it cannot fire during the cancel.
            PacketReceiveTimer.Stop();

            // The restart is only queued here; its steps run on later timer ticks.
            RestartService();

            // If Dialog Exist, close dialog
            if (ABPrepareDownloadDlg != null)
            {
                ABPrepareDownloadDlg.Close();
                ABPrepareDownloadDlg = null;
                WriteLogFile("Backup Cancel State : PrepareDownload Dialog Close");
            }
            if (ABDownloadDlg != null)
            {
                ABDownloadDlg.Close();
                ABDownloadDlg = null;
                WriteLogFile("Backup Cancel State : Download Dialog Close");
            }
            if (ABDownloadCancelDlg != null)
            {
                ABDownloadCancelDlg.Close();
                ABDownloadCancelDlg = null;
            }
            diffDownloadSize = 0;
        }

        /// <summary>
        /// Camera Connected
        /// </summary>
        private void ABCamera_Connected()
        {
            // Acts only from NONE. It moves to PREPARE, closes any dialog left from an earlier
            // backup, opens the prepare dialog and starts the once-a-second network check. In any
            // other stage the call does nothing, so repeated first messages open only one prepare
            // dialog.
            switch (ABCurDownloadState)
            {
                case ABDOWNLOADSTATE.NONE:
                    ABPrevDownloadState = ABCurDownloadState;
                    ABCurDownloadState = ABDOWNLOADSTATE.PREPARE;

                    if (ABPrepareDownloadDlg != null)
                    {
                        ABPrepareDownloadDlg.Close();
                        ABPrepareDownloadDlg = null;
                    }
                    if (ABDownloadDlg != null)
                    {
                        ABDownloadDlg.Close();
                        ABDownloadDlg = null; 
                    }
                    if (ABDownloadPCOffDlg != null)
                    {
                        ABDownloadPCOffDlg.Close();
                        ABDownloadPCOffDlg = null; 
                    }
                    if (ABDownloadPCOnDlg != null)
                    {
                        ABDownloadPCOnDlg.Close();
                        ABDownloadPCOnDlg = null;
                    }
                    if (ABDownloadCancelDlg != null)
                    {
                        ABDownloadCancelDlg.Close();
                        ABDownloadCancelDlg = null;
                    }
                    
                    ABPrepareDownloadDlg = new ABFormPrepareDownload(this);
                    ABPrepareDownloadDlg.Show();
                    ABCancelDialogDisplayed = false;
                
                    if (!NetworkStateCheckTimer.Enabled)
                    {
                        NetworkStateCheckTimer.Start();
                    }
                    break;

                // Ignore message
                default:
                    break;
            } // switch (ABCurDownloadState)

        }

        /// <summary>
        /// Change to main progress dialog
        /// </summary>
        private void StartMainProgress()
        {
            // Switches from the prepare dialog to the progress dialog. All other backup dialogs
            // are closed, the stage becomes DOWNLOADING, and the new dialog is built with the
            // current total count.
            if (ABPrepareDownloadDlg != null)
            {
                ABPrepareDownloadDlg.Close();
                ABPrepareDownloadDlg = null;
            }
            if (ABDownloadPCOffDlg != null)
            {
                ABDownloadPCOffDlg.Close();
                ABDownloadPCOffDlg = null;
            }
            if (ABDownloadPCOnDlg != null)
            {
                ABDownloadPCOnDlg.Close();
                ABDownloadPCOnDlg = null;
            }
            if (ABDownloadCancelDlg != null)
            {
                ABDownloadCancelDlg.Close();
                ABDownloadCancelDlg = null;
            }
            
            ABPrevDownloadState = ABCurDownloadState;
            ABCurDownloadState = ABDOWNLOADSTATE.DOWNLOADING;

            ABDownloadDlg = new ABFormDownload(this, ABTotalDownloadCount);
            ABDownloadDlg.Show();
            ABCancelDialogDisplayed = false;

            // The network check keeps running if the prepare stage already started it.
            if(!NetworkStateCheckTimer.Enabled)
            {
                NetworkStateCheckTimer.Start();
            }
        }

        /// <summary>
        /// Update main download progress
        /// </summary>
        /// <param name="CurrentDownloadCount">Current File Count</param>
        private void ProcessMainProgress(int CurrentDownloadCount)
        {
            // Requires ABDownloadDlg to be open.
            ABDownloadDlg.UpdateMainProgressBar(CurrentDownloadCount, false);
        }

        /// <summary>
        /// Finish main progress
        /// </summary>
        private void EndMainProgress()
        {
            // Fills the main bar to the total before closing the progress dialog. It then stops
            // the network check, sets DONE, and shows the power-off or power-on dialog according
            // to ABPCPowerStatus; the user's answer comes back through ABDialogEvent_Process.
            if (ABDownloadDlg != null)
            {
                WriteLogFile("Total File Count : " + ABTotalDownloadCount.ToString() + ", Current File Count : " + ABCurrentDownloadIndex.ToString() + ", Current Download File Size : " + ABCurrentTransferRate.ToString());
                ABDownloadDlg.UpdateMainProgressBar(ABTotalDownloadCount, true);
                ABDownloadDlg.Close();
                ABDownloadDlg = null;
            }
            if (ABDownloadPCOffDlg != null)
            {
                ABDownloadPCOffDlg.Close();
                ABDownloadPCOffDlg = null;
            }
            if (ABDownloadPCOnDlg != null)
            {
                ABDownloadPCOnDlg.Close();
                ABDownloadPCOnDlg = null;
            }
            if (ABDownloadCancelDlg != null)
            {
                ABDownloadCancelDlg.Close();
                ABDownloadCancelDlg = null;
            }
            
            NetworkStateCheckTimer.Stop();
            
            ABPrevDownloadState = ABCurDownloadState;
            ABCurDownloadState = ABDOWNLOADSTATE.DONE;

            if (ABPCPowerStatus == ABPOWERSTATUS.OFF)
            {
                ABDownloadPCOffDlg = new ABFormDownloadPCOff(this);
                ABDownloadPCOffDlg.Show();
            }
            else
            {
                ABDownloadPCOnDlg = new ABFormDownloadPCOn(this);
                ABDownloadPCOnDlg.Show();
            }
        }

        /// <summary>
        /// Start Sub progress
        /// </summary>
        /// <param name="PreviousFileCount">Previous File Count</param>
        private void StartSubProgress(int PreviousFileCount)
        {
            // Sets the per-file bar for the file now starting. With previous index 2 and current
            // 3, a new file, the bar shows 0. With both at 0 it also shows 0. With both at 3, a
            // repeated index, it keeps the last transfer value.
            if (PreviousFileCount < ABCurrentDownloadIndex)
            {
                ABDownloadDlg.UpdateSubProgressBar(0);
            }
            else
            {
                if (PreviousFileCount == 0 && ABCurrentDownloadIndex == 0)
                {
                    ABDownloadDlg.UpdateSubProgressBar(0);
                }
                else
                {
                    ABDownloadDlg.UpdateSubProgressBar(ABCurrentTransferRate);
                }
            }
        }

        /// <summary>
        /// Update current downloaded file size
        /// </summary>
        /// <param name="CurrentDownloadSize">Current File Size</param>
        private void ProcessSubProgress(int CurrentDownloadSize)
        {
            // Any transfer update forces DOWNLOADING, then moves the per-file bar.
            ABPrevDownloadState = ABCurDownloadState;
            ABCurDownloadState = ABDOWNLOADSTATE.DOWNLOADING;

            ABDownloadDlg.UpdateSubProgressBar(CurrentDownloadSize);
        }

        /// <summary>
        /// Finish current file size progress
        /// </summary>
        /// <param name="PreviousFileCount">Previous File Count</param>
        private void EndSubProgress(int PreviousFileCount)
        {
            // Closes out the previous file's bar. When the index has moved, say from 4 to 5, the
            // bar is filled to 100; when it has not, the bar shows the latest transfer value.
            if (PreviousFileCount != ABCurrentDownloadIndex)
            {
                ABDownloadDlg.UpdateSubProgressBar(MAX_DOWNLOAD_SIZE);
            }
            else
            {
                ABDownloadDlg.UpdateSubProgressBar(ABCurrentTransferRate);
            }
        }

        #endregion "AUTOBACKUP Form And Variables"

        #region USB Message Methods

        /// <summary>
        /// Call when USB device is attached
        /// </summary>
        /// <param name="sender">Object that call this method</param>
        /// <param name="e">Event parameter</param>
        private void ABUSBDevice_Attached(object sender, USBClassLibrary.USBClass.USBDeviceEventArgs e)
        {
            // Only the first attach since the last removal acts. The removable drives present now
            // are recorded as the previous set, and the 2-second detect timer then looks for
            // drives outside that set. The event arguments are not checked, so any USB device
            // starts detection.
            if (!ABUSBDriveDetected)
            {
                string[] drives = Directory.GetLogicalDrives();
                DriveInfo driveInfo;
                foreach (string drive in drives)
                {
                    driveInfo = new DriveInfo(drive);

                    if (driveInfo.DriveType == DriveType.Removable)
                    {
                        ABPreviousDrives.Add(driveInfo.Name);
                    }
                }
                WriteLogFile("USB Device Attached : VID(" + AB_CAMERA_VID.ToString() + "), PID(" + AB_CAMERA_PID.ToString() + ")");

                ABDetectUSBDriveTimer.Start();
                ABUSBDriveDetected = true;

            }
        }

        /// <summary>
        /// Call when UBS device is removed
        /// </summary>
        /// <param name="sender">Object that call this method</param>
        /// <param name="e">Event parameter</param>
        private void ABUSBDevice_Removed(object sender, USBClassLibrary.USBClass.USBDeviceEventArgs e)
        {
            // Any removal stops detection and forgets the recorded drives and found cards, so the
            // next attach starts a fresh scan.
            ABDetectUSBDriveTimer.Stop();
            ABPreviousDrives.Clear();
            ABUSBDriveName.Clear();
            ABUSBDriveDetected = false;
        }
        #endregion "USB Devcie Control"

        #region Communication Function

        
        /// <summary>
        /// The header is four 4-byte integers read in machine byte order: command at 0, error at 4,
        /// length at 8 and payload length at 12, with the payload from 16. A 20-byte packet with
        /// payload length 4 is passed on; the same packet claiming 5 is dropped.
        /// </summary>
        public void ABUDPSocket_Received(byte[] ReceiveData)
        {
            int HEADER_LENGTH = 4;

            // The time excess of receiving Timer
            if (ABPrepareDownloadDlg != null || ABDownloadDlg != null)
            {
                // Any packet, even one dropped below, restarts the 120-second watchdog while a
                // prepare or progress dialog is open.
                PacketReceiveTimer.Stop();
                PacketReceiveTimer.Start();
            }

            // Packets shorter than the 16-byte header are ignored.
            if (ReceiveData == null || ReceiveData.Length < 4 * HEADER_LENGTH)
            {
                return;
            }

            byte[] _Cmd = new byte[HEADER_LENGTH];
            byte[] _Err = new byte[HEADER_LENGTH];
            byte[] _Length = new byte[HEADER_LENGTH];
            byte[] _PayloadLength = new byte[HEADER_LENGTH];
            Buffer.BlockCopy(ReceiveData, 0, _Cmd, 0, HEADER_LENGTH);
            Buffer.BlockCopy(ReceiveData, HEADER_LENGTH, _Err, 0, HEADER_LENGTH);
            Buffer.BlockCopy(ReceiveData, 2 * HEADER_LENGTH, _Length, 0, HEADER_LENGTH);
            Buffer.BlockCopy(ReceiveData, 3 * HEADER_LENGTH, _PayloadLength, 0, HEADER_LENGTH);

            int cmd = BitConverter.ToInt32(_Cmd, 0);
            int err = BitConverter.ToInt32(_Err, 0);
            int length = BitConverter.ToInt32(_Length, 0);
            int payloadLength = BitConverter.ToInt32(_PayloadLength, 0);

            // A negative payload length, or one that runs past the end of the packet, is dropped.
            if (payloadLength < 0 || payloadLength > ReceiveData.Length - 4 * HEADER_LENGTH)
            {
                return;
            }

            byte[] receivedPayload = new byte[payloadLength];
            Buffer.BlockCopy(ReceiveData, 4 * HEADER_LENGTH, receivedPayload, 0, payloadLength);

            ProcessABUDPSocketData(cmd, err, length, receivedPayload);

        }

        ///<summary> 
        /// UDN request to Autobackup Server(Stack)
        /// </summary>
        private void RequestABUDPSocketUDN()
        {
            // Sends one request now, plus a retry every 5 seconds until a GET_UDN reply stops the
            // timer.
            ABUDPClient.SendUDPClient(ABGetUDNData);
            UDNRequestTimer.Start();
        }

        private void RequestABUDPSocketSN()
        {
            // Sends nothing itself. The first server-name request goes out on the first 5-second
            // tick of ABSN_RequestProc, and the ticks repeat until a GET_SERVER_NAME reply stops
            // the timer.
            SNRequestTimer.Start();
        }


        /// <summary> 
        /// Process an answer that received from Stack
        /// </summary>
        /// <param name="Cmd">Command Type(4 byte)</param>
        /// <param name="ErrCode">Error Code(4 byte, have no message yet)</param>
        /// <param name="Length">Size(4 byte, have no message yet)</param>
        /// <param name="PayloadArr">Packets detail for the command type</param>
		private void ProcessABUDPSocketData(int Cmd, int ErrCode, int Length, byte[] PayloadArr)
        {
            // Dispatches one packet by command. Backup progress messages drive ABCurDownloadState
            // and the dialogs; name and UDN replies fill the fields that SaveMACAddress needs;
            // configuration messages reload the file and restart the service. Payloads are ASCII
            // text and numbers are parsed with Int32.Parse, so a malformed payload throws out of
            // this method.
            int TotalDownloadCount = 0;
            int CurrentDownloadIndex = 0;
            int prevDownloadIndex = 0;
            string pPayloadStr = "";
            string strFileDetail = "";
            string strCmdDetail = "";
            string cmdDetail = "";
            ABBACKUPSTATUS BackupStatusNumeric = ABBACKUPSTATUS.NONE;
            ABPOWERSTATUS PowerStatusNumeric = ABPOWERSTATUS.OFF;

            UDPClass.DMS_MSG_CMD _cmd = (UDPClass.DMS_MSG_CMD)Cmd;

            switch (_cmd)
            {
                case UDPClass.DMS_MSG_CMD.GET_SERVER_NAME:
                    // The server-name item is enabled only while configuration is allowed and no
                    // restart is running. The timer stops on any reply, but an empty name leaves
                    // ABServerName unchanged.
                    if (!bSettingConfiguration && ABCurrentServiceState == ABSERVICESTATE.INIT)
                    {
                        ABPopMenu_ServerSetting.Enabled = true;
                    }

                    SNRequestTimer.Stop();
                    // Trailing zero bytes of the fixed-size reply are removed before the name is
                    // used.
                    cmdDetail = Encoding.ASCII.GetString(PayloadArr);
                    cmdDetail = cmdDetail.TrimEnd('\0');
                    if (string.IsNullOrEmpty(cmdDetail))
                    {
                        break;
                    }
                    ABServerName = cmdDetail;
                    WriteLogFile("PC Stack Event : DMS_MSG_CMD_GET_SERVER_NAME - " + ABServerName);
                    break;

                case UDPClass.DMS_MSG_CMD.SET_SERVER_NAME:
                    cmdDetail = Encoding.ASCII.GetString(PayloadArr);
                    cmdDetail = cmdDetail.TrimEnd('\0');
                    if (string.IsNullOrEmpty(cmdDetail))
                    {
                        break;
                    }
                    ABServerName = cmdDetail;
                    WriteLogFile("PC Stack Event : DMS_MSG_CMD_SET_SERVER_NAME - " + ABServerName);
                    break;

                // Stopping the timer on any reply, even an empty one, ends the UDN retries. An
                // empty UDN then keeps SaveMACAddress waiting.
                case UDPClass.DMS_MSG_CMD.GET_UDN:
                    UDNRequestTimer.Stop();
                    cmdDetail = Encoding.ASCII.GetString(PayloadArr);
                    cmdDetail = cmdDetail.TrimEnd('\0');
                    if (string.IsNullOrEmpty(cmdDetail))
                    {
                        break;
                    }
                    ABUDNInformation = cmdDetail;
                    WriteLogFile("PC Stack Event : DMS_MSG_CMD_GET_UDN - " + ABUDNInformation);
                    break;

                case UDPClass.DMS_MSG_CMD.GET_TOTAL_FILE_NUM:	//The Total File Count that being Downloaded Now
                    // The payload is the count as digits, such as "25". The first backup message
                    // marks START and asks ABCamera_Connected for the prepare dialog, and
                    // processing then goes on so the total is stored.
                    TotalDownloadCount = Int32.Parse(Encoding.ASCII.GetString(PayloadArr));
                    if (ABBackupStatus == ABBACKUPSTATUS.NONE)
                    {
                        ABBackupStatus = ABBACKUPSTATUS.START;
                        WriteLogFile("PC Stack Event : FIRST MSG - " + _cmd.ToString() + "[" + TotalDownloadCount.ToString() + "!");

                        EnablePopupMenu(false, false, false);
                        ABCamera_Connected();

                    }
                    if (ABTotalDownloadCount != TotalDownloadCount)
                    {
                        WriteLogFile("PC Stack Event : DMS_MSG_CMD_GET_TOTAL_FILE_NUM[" + TotalDownloadCount.ToString() + "]");
                        ABTotalDownloadCount = TotalDownloadCount;
                    }
                    break;

                case UDPClass.DMS_MSG_CMD.GET_CUR_FILE_NUM:	//The Total File Count that being Downloaded Now, Index of smart file which being downloaded now, ABBACKUPSTATUS, ABPOWERSTATUS
                    // The payload is three space-separated key:value tokens: current file index,
                    // total count and power status. "a:3 b:10 c:1" means file 3 of 10 with power
                    // OFF. Only the part after each colon is used.
                    char[] delimiters = new char[] { ' ' };
                    pPayloadStr = Encoding.ASCII.GetString(PayloadArr);
                    string[] PayloadMessages = pPayloadStr.Split(delimiters);
                    strFileDetail = PayloadMessages[0];
                    strCmdDetail = PayloadMessages[1];
                    cmdDetail = PayloadMessages[2];
                    

                    string[] fileDetails = strFileDetail.Split(':');
                    CurrentDownloadIndex = Int32.Parse(fileDetails[1]);
                    
                    // An index not above the last one seen is a duplicate or arrived late, and is
                    // dropped. With last index 3, a 3 is ignored and a 4 goes on.
                    if (ABCurrentDownloadIndex >= CurrentDownloadIndex)
                    {
                        break;
                    }

                    WriteLogFile("PC Stack Event : DMS_MSG_CMD_GET_CUR_FILE_NUM[" + CurrentDownloadIndex.ToString() + "]");

                    // The previous index is kept so that EndSubProgress and StartSubProgress can
                    // tell whether the file changed.
                    int preDownloadCount = ABCurrentDownloadIndex;
                    ABCurrentDownloadIndex = CurrentDownloadIndex;

                    string[] cmdDetails = strCmdDetail.Split(':');
                    ABTotalDownloadCount = Int32.Parse(cmdDetails[1]);
                    if (!ABPCPowerOffClicked)
                    {
                        string[] powerStatus = cmdDetail.Split(':');
                        ABPCPowerStatus = (ABPOWERSTATUS)Int32.Parse(powerStatus[1]);
                    }

                    // The first backup message only asks for the prepare dialog and returns. The
                    // index and total have already been stored above.
                    if (ABBackupStatus == ABBACKUPSTATUS.NONE)
                    {
                        ABBackupStatus = ABBACKUPSTATUS.START;
                        WriteLogFile("PC Stack Event : FIRST MSG - " + _cmd.ToString() + "[" + CurrentDownloadIndex.ToString() + "!");
                        EnablePopupMenu(false, false, false);
                        ABCamera_Connected();
                        return;
                    }

                    // No progress dialog yet: open it, show the current index, and start the
                    // per-file bar at 0.
                    if (ABDownloadDlg == null)
                    {
                        StartMainProgress();
                        ProcessMainProgress(CurrentDownloadIndex);
                        StartSubProgress(0);
                        break;
                    }

                    /* Update progress dialog properties */
                    ABDownloadDlg.UpdateControl(ABTotalDownloadCount, ABPCPowerStatus);
                    // Closes out the previous file's bar, moves the main bar, and starts a new
                    // per-file bar unless this was the last file; index 10 of 10 starts none.
                    EndSubProgress(preDownloadCount);
                    ProcessMainProgress(CurrentDownloadIndex);
                    if (CurrentDownloadIndex < ABTotalDownloadCount)
                    {
                        StartSubProgress(preDownloadCount);
                    }

                    break;

                case UDPClass.DMS_MSG_CMD.GET_TRANSFER_RATE:
                    // The payload is the transfer value as digits, held in the local
                    // TotalDownloadCount. It is ignored unless the stage is DOWNLOADING.
                    TotalDownloadCount = Int32.Parse(Encoding.ASCII.GetString(PayloadArr));
                    if (ABBackupStatus == ABBACKUPSTATUS.NONE)
                    {
                        ABBackupStatus = ABBACKUPSTATUS.START;
                        WriteLogFile("PC Stack Event : FIRST MSG - " + _cmd.ToString() + "[" + TotalDownloadCount.ToString() + "!");

                        EnablePopupMenu(false, false, false);
                        ABCamera_Connected();		// In input total means CP that start download
                        return;
                    }

                    if (ABCurDownloadState != ABDOWNLOADSTATE.DOWNLOADING)
                    {
                        return;
                    }
                    // The index of smart file which being downloaded now
                    ABCurrentTransferRate = TotalDownloadCount;


                    // Progress start
                    if (ABCurrentDownloadIndex == -1)
                    {
                        // No file index has been received yet, so index 0 is assumed. At this
                        // point the local index and prevDownloadIndex are both 0, so the main bar
                        // shows 0, and EndSubProgress, seeing no index change, shows the stored
                        // transfer value.
                        ABCurrentDownloadIndex = 0;

                        if (ABDownloadDlg == null && ABPrepareDownloadDlg == null)
                        {
                            StartMainProgress();
                            ProcessMainProgress(CurrentDownloadIndex);
                            StartSubProgress(0);
                            break;
                        }

                        EndSubProgress(prevDownloadIndex);
                        ProcessMainProgress(CurrentDownloadIndex);
                        if (CurrentDownloadIndex < ABTotalDownloadCount)
                        {
                            StartSubProgress(prevDownloadIndex);
                        }
                    }
                    // Every accepted value ends here, which forces DOWNLOADING and moves the
                    // per-file bar.
                    ProcessSubProgress(TotalDownloadCount);

                    break;

                case UDPClass.DMS_MSG_CMD.GET_AUTOBACKUP_STATUS:	//The Total File Count that being Downloaded Now, Index of smart file which being downloaded now, ABPOWERSTATUS, ABBACKUPSTATUS
                    // The payload is two space-separated key:value tokens, backup status then
                    // power status. "a:2 b:0" means END with power ON.
                    pPayloadStr = Encoding.ASCII.GetString(PayloadArr);
                    delimiters = new char[] { ' ' };
                    PayloadMessages = pPayloadStr.Split(delimiters);
                    strFileDetail = PayloadMessages[0];
                    strCmdDetail = PayloadMessages[1];

                    string[] fileDetail = strFileDetail.Split(':');
                    BackupStatusNumeric = (ABBACKUPSTATUS)Int32.Parse(fileDetail[1]);
                    if (!ABPCPowerOffClicked)
                    {
                        string[] powerStatus = strCmdDetail.Split(':');
                        ABPCPowerStatus = (ABPOWERSTATUS)Int32.Parse(powerStatus[1]);
                    }

                    // START, DOING and END act only on a change from the stored status, so repeats
                    // are ignored. CANCEL acts on every message.
                    switch (BackupStatusNumeric)
                    {
                        case ABBACKUPSTATUS.START:
                            if (ABBackupStatus != BackupStatusNumeric)
                            {
                                WriteLogFile("PC Stack Event : GET_AUTOBACKUP_STATUS - DOWNLOAD_START!");
                                EnablePopupMenu(false, false, false);
                                ABCamera_Connected();		// In input total means CP that start download
                            }
                            break;

                        case ABBACKUPSTATUS.DOING:
                            if (ABBackupStatus != BackupStatusNumeric)
                            {
                                WriteLogFile("PC Stack Event : GET_AUTOBACKUP_STATUS - DOWNLOAD_DOING!");
                                EnablePopupMenu(false, false, false);

                                // An open error popup is closed once the stack reports DOING.
                                if (ABPopupDlg != null)
                                {
                                    ABPopupDlg.Close();
                                    ABPopupDlg = null;
                                }
                            }
                            break;

                        case ABBACKUPSTATUS.END:
                            if (ABBackupStatus != BackupStatusNumeric)
                            {
                                WriteLogFile("PC Stack Event : GET_AUTOBACKUP_STATUS - DOWNLOAD_END!");
                                // END sets DONE, and EndMainProgress shows the power dialog. The
                                // watchdog then stops and the menus come back.
                                ABPrevDownloadState = ABCurDownloadState;
                                ABCurDownloadState = ABDOWNLOADSTATE.DONE;
                                EndMainProgress();
                                PacketReceiveTimer.Stop();
                                EnablePopupMenu(true, true, true);
                                diffDownloadSize = 0;
                            }
                            break;

                        case ABBACKUPSTATUS.CANCEL:
                            WriteLogFile("PC Stack Event : GET_AUTOBACKUP_STATUS - DOWNLOAD_CANCEL!");
                            PacketReceiveTimer.Stop();
                            NetworkStateCheckTimer.Stop();
                            diffDownloadSize = 0;
                            // CANCEL closes the prepare and progress dialogs and opens the cancel
                            // dialog, unless the watchdog has already shown one. The menus come
                            // back either way.
                            if (ABPrepareDownloadDlg != null)
                            {
                                ABPrepareDownloadDlg.Close();
                                ABPrepareDownloadDlg = null;
                            }
                            if (ABDownloadDlg != null)
                            {
                                ABDownloadDlg.Close();
                                ABDownloadDlg = null;
                            }
                            if (!ABCancelDialogDisplayed)
                            {
                                if (ABDownloadCancelDlg != null)
                                {
                                    ABDownloadCancelDlg.Close();
                                    ABDownloadCancelDlg = null;
                                }
                                ABPrevDownloadState = ABCurDownloadState;
                                ABCurDownloadState = ABDOWNLOADSTATE.CANCEL;

                                ABDownloadCancelDlg = new ABFormDownloadCancel(this);
                                ABDownloadCancelDlg.Show();
                            }
                            EnablePopupMenu(true, true, true);
                            break;
                    }

                    // The new status is stored after the switch, so the comparisons above see the
                    // previous one.
                    ABBackupStatus = BackupStatusNumeric;				// Save Current Status
                    break;

                case UDPClass.DMS_MSG_CMD.GET_SYSTEMOFF:	//The Total File Count that being Downloaded Now, ABPOWERSTATUS
                    // The payload is a single digit: "0" for ON and "1" for OFF. A change is
                    // stored and logged unless the user has already chosen in the dialog.
                    PowerStatusNumeric = (ABPOWERSTATUS)Int32.Parse(Encoding.ASCII.GetString(PayloadArr));
                    if (ABBackupStatus == ABBACKUPSTATUS.NONE)
                    {
                        ABBackupStatus = ABBACKUPSTATUS.START;
                        WriteLogFile("PC Stack Event : FIRST MSG - " + _cmd.ToString() + "[" + PowerStatusNumeric.ToString() + "!");

                        EnablePopupMenu(false, false, false);
                        ABCamera_Connected();		// In input total means CP that start download
                    }
                    if (ABPCPowerOffClicked || ABPCPowerStatus == PowerStatusNumeric)
                    {
                        break;
                    }
                    ABPCPowerStatus = PowerStatusNumeric;
                    if (ABPCPowerStatus == ABPOWERSTATUS.OFF)
                    {
                        WriteLogFile("PC Stack Event : DMS_MSG_CMD_GET_SYSTEMOFF, Current Power State : AUTOBACKUP_PCPOWER_OFF");
                    }
                    else
                    {
                        WriteLogFile("PC Stack Event : DMS_MSG_CMD_GET_SYSTEMOFF, Current Power State : AUTOBACKUP_PCPOWER_ON");
                    }
                    break;

                

                case UDPClass.DMS_MSG_CMD.CONFIG_CHANGED:
                    // A nonzero first byte asks for the database folder to be deleted at
                    // reinstall; an empty payload throws here. The file is then reread and the
                    // service restart queued with all menus off.
                    ABRemoveDatabaseDir = (PayloadArr[0] == 0x00) ? false : true; 
                    LoadABConfiguration();
                    WriteLogFile("PC Stack Event : DMS_MSG_CMD_CONFIG_CHANGED, remove db dir : " + ABRemoveDatabaseDir.ToString());
                    EnablePopupMenu(false, false, false);
                    RestartService();
                    break;
                case UDPClass.DMS_MSG_CMD.CONFIG_ENABLE:
                    // A nonzero first byte re-enables configuration and resumes server-name
                    // polling. Zero marks configuration as busy and turns every menu item off.
                    // When configuration is re-enabled during a restart, the file is reread and
                    // the menus enabled, the server-name item only if a name is known.
                    bool enable = (PayloadArr[0] == 0x00) ? false : true;
                    bSettingConfiguration = !enable;

                    if (enable)
                    {
                        SNRequestTimer.Start();
                        if (ABCurrentServiceState != ABSERVICESTATE.INIT)
                        {
                            LoadABConfiguration();
                            EnablePopupMenu(enable && !string.IsNullOrEmpty(ABServerName), true, true);
                        }
                        WriteLogFile("PC Stack Event : DMS_MSG_CMD_CONFIG_ENABLE, enable : " + enable.ToString() + ", Server name : " + ABServerName);
                    }
                    else
                    {
                        WriteLogFile("PC Stack Event : DMS_MSG_CMD_CONFIG_ENABLE, enable : " + enable.ToString());
                        EnablePopupMenu(!bSettingConfiguration, !bSettingConfiguration, !bSettingConfiguration);
                    }
                    break;
                case UDPClass.DMS_MSG_CMD.GET_EXIT_APP:
                    // Same shutdown as the Exit menu: the receive loop is told to stop and its
                    // socket is closed before the application exits.
                    if (UDPClientReceiveThread != null)
                    {
                        ABReceiveStop = true;
                        ABUDPClient.UDPClient_Close();
                        UDPClientReceiveThread = null;
                    }
                    WriteLogFile("PC Agent Exit");
                    Application.Exit();
                    break;
                // These commands, and any unknown value, are accepted and ignored.
                case UDPClass.DMS_MSG_CMD.GET_CURR_DIR_LIST:
                case UDPClass.DMS_MSG_CMD.ADD_DIR:
                case UDPClass.DMS_MSG_CMD.CANCEL_DIR:
                case UDPClass.DMS_MSG_CMD.BUILD_DB:
                case UDPClass.DMS_MSG_CMD.GET_ACL_MODE:
                case UDPClass.DMS_MSG_CMD.SET_ACL_MODE:
                case UDPClass.DMS_MSG_CMD.GET_DEVICE_LIST:
                case UDPClass.DMS_MSG_CMD.GET_ACCEPT_STATUS:
                case UDPClass.DMS_MSG_CMD.GET_DENY_STATUS:
                case UDPClass.DMS_MSG_CMD.GET_NEW_REQUEST_STATUS:
                case UDPClass.DMS_MSG_CMD.ACCP_DEV:
                case UDPClass.DMS_MSG_CMD.DENY_DEV:
                case UDPClass.DMS_MSG_CMD.REMV_DEV:
                case UDPClass.DMS_MSG_CMD.GET_UPLOAD_DIR:
                case UDPClass.DMS_MSG_CMD.SET_UPLOAD_DIR:
                case UDPClass.DMS_MSG_CMD.OBJ_DOWNLOAD:
                case UDPClass.DMS_MSG_CMD.CHECK_SHARED_DIR:
                case UDPClass.DMS_MSG_CMD.GET_LIB_NAME_AND_VER:         // C->S(Request) N->C(Response): type(4byte), length(4byte), Libname(100byte) \0 Libversion(100byte) \0
                case UDPClass.DMS_MSG_CMD.BIND_APP_NOTIF_PORT:
                case UDPClass.DMS_MSG_CMD.UNBIND_APP_NOTIF_PORT:
                case UDPClass.DMS_MSG_CMD.GET_NUMOF_SHARED_FILES:
                case UDPClass.DMS_MSG_CMD.GET_BUILD_STATUS:
                case UDPClass.DMS_MSG_CMD.SET_FORCE_SYNC_STOP:
                case UDPClass.DMS_MSG_CMD.SET_SYSTEMOFF:                // in input total means SERVER that system would off send AUTOBACKUP_PCPOWER_OFF
                case UDPClass.DMS_MSG_CMD.CANCEL_AUTOBACKUP:
                default:
                    break;

            } // switch (_cmd)
        }

        #endregion // of Communication Function

        /// <summary>
        /// Initialize ABStatVariables
        /// </summary>
        /// <param name="bPopupMenuEanble">Enable state passed to EnablePopupMenu</param>
        public void InitABStatVariables(bool bPopupMenuEanble)
        {
            // Returns every backup field to its idle value, so the next backup message counts as a
            // first message: index -1, total and rate 0, power ON, the user's power choice
            // cleared, status NONE and stage NONE. The caller chooses whether the menus come back.
            ABTotalDownloadCount = 0;
            ABCurrentDownloadIndex = -1;
			ABCurrentTransferRate = 0;
			ABPCPowerStatus = ABPOWERSTATUS.ON;
			ABPCPowerOffClicked = false;
            ABBackupStatus = ABBACKUPSTATUS.NONE;
			ABPrevDownloadState = ABCurDownloadState;
			ABCurDownloadState = ABDOWNLOADSTATE.NONE;

            EnablePopupMenu(bPopupMenuEanble, bPopupMenuEanble, bPopupMenuEanble);
        }

        /// <summary>
        /// Shutdown Computer
        /// </summary>
        public void ShutDownComputer()
        {
            // Uses WMI. Privileges are enabled on the scope so the shutdown call is allowed, then
            // Win32Shutdown is invoked on each operating-system instance with flag value 1.
            ManagementClass os_class = new ManagementClass("Win32_OperatingSystem");
            WriteLogFile("ShutDown Computer");

            os_class.Get();
            os_class.Scope.Options.EnablePrivileges = true;
            ManagementBaseObject param = os_class.GetMethodParameters("Win32Shutdown");

            param["Flags"] = "1";
            param["Reserved"] = "0";

            foreach (ManagementObject obj in os_class.GetInstances())
            {
                obj.InvokeMethod("Win32Shutdown", param, null);
            }
        }

        /// <summary>
        /// Click Exit Menu
        /// </summary>
        /// <param name="sender">Sender of this event</param>
        /// <param name="e">Event parameter</param>
        private void ABPopMenu_Exit_Click(object sender, EventArgs e)
        {
            // The receive loop is told to stop before its socket is closed, and the thread field
            // is cleared so this shutdown runs once.
            if (UDPClientReceiveThread != null)
            {
                ABReceiveStop = true;
                ABUDPClient.UDPClient_Close();
                UDPClientReceiveThread = null;
            }
            WriteLogFile("PC Agent Exit");
            Application.Exit();
        }

        /// <summary>
        /// Check USB drive(autobackup) is added or not
        /// </summary>
        /// <param name="obj">Argument for timer event</param>
        /// <param name="e">Argument for timer event</param>
        protected void ABTimer_DetectUSBDrive_Old(object obj, EventArgs e)
        {
            // This variant compares only the removable-drive count with the recorded set, never
            // adds to that set, and stops the timer on the first card found.
            WriteLogFile("ABTimer_DetectUSBDrive : ABDetectUSBDriveTimer");

            bool bFound = false;
            string[] drives = Directory.GetLogicalDrives();
            DriveInfo driveInfo;
            
            ABCurrentDrives.Clear();
            foreach (string drive in drives)
            {
                driveInfo = new DriveInfo(drive);

                if (driveInfo.DriveType == DriveType.Removable)
                {
                    ABCurrentDrives.Add(driveInfo.Name);
                }
            }

            if (ABPreviousDrives.Count < ABCurrentDrives.Count)
            {
                foreach (string drive in ABCurrentDrives)
                {
                    // Drive letters A and B are never checked for the device file.
                    if (!drive.Contains("A:") && !drive.Contains("B:") && !ABPreviousDrives.Contains(drive))
                    {
                        if (ExistQuavilorAutobackupDeviceXML(drive))
                        {
                            ABUSBDriveName.Add(drive);
                            bFound = true;
                            WriteLogFile("USB Device Attached : Driver Name - " + ABUSBDriveName.ToString());
                            ABDetectUSBDriveTimer.Stop();
                        }
                    }
                }
            }

            if (bFound)
            {
                lock (this)
                {
                    SaveMACAddress();
                }
            }
        }

        /// <summary>
        /// Runs every 2 seconds from the first USB attach until a removal. Each new removable drive
        /// other than A or B is checked once for the device file, and it is added to
        /// ABPreviousDrives whether it matches or not, so later ticks skip it. Any match writes the
        /// PC information to the cards found on this tick.
        /// </summary>
        protected void ABTimer_DetectUSBDrive(object obj, EventArgs e)
        {
            WriteLogFile("ABTimer_DetectUSBDrive : ABDetectUSBDriveTimer");

            bool bFound = false;
            string[] drives = Directory.GetLogicalDrives();
            DriveInfo driveInfo;

            ABCurrentDrives.Clear();
            // Cleared on every tick, so only cards found on this tick are written, unless a save
            // still waits for the UDN and server name with the cards found before.
            if (!ABSaveMacWaitTimer.Enabled)
            {
                ABUSBDriveName.Clear();
            }
            // No removable drives were recorded at attach, so every removable drive present now is
            // a candidate.
            if (ABPreviousDrives.Count == 0)
            {
                foreach (string drive in drives)
                {
                    driveInfo = new DriveInfo(drive);

                    if (driveInfo.DriveType == DriveType.Removable)
                    {
                        ABCurrentDrives.Add(driveInfo.Name);

                        if (!drive.Contains("A:") && !drive.Contains("B:"))
                        {
                            if (ExistQuavilorAutobackupDeviceXML(drive))
                            {
                                ABUSBDriveName.Add(drive);
                                bFound = true;
                            }

                            ABPreviousDrives.Add(driveInfo.Name);
                        }
                    }
                }
            }
            else
            {
                foreach (string drive in drives)
                {
                    driveInfo = new DriveInfo(drive);

                    if (driveInfo.DriveType == DriveType.Removable)
                    {
                        ABCurrentDrives.Add(driveInfo.Name);
                    }
                }

                // Otherwise candidates are looked for only when there are more removable drives
                // than recorded. If E:\ was recorded at attach and E:\ and F:\ are present now,
                // F:\ is checked and recorded.
                if (ABPreviousDrives.Count < ABCurrentDrives.Count)
                {
                    foreach (string drive in ABCurrentDrives)
                    {
                        if (!drive.Contains("A:") && !drive.Contains("B:") && !ABPreviousDrives.Contains(drive))
                        {
                            if (ExistQuavilorAutobackupDeviceXML(drive))
                            {
                                ABUSBDriveName.Add(drive);
                                bFound = true;
                            }

                            ABPreviousDrives.Add(drive);
                        }
                    }
                }
            }

            if (bFound)
            {
                lock (this)
                {
                    SaveMACAddress();
                }
            }
        }

        /// <summary>
        /// Try to connect camera
        /// </summary>
        /// <param name="VID">USBClass's VID</param>
        /// <param name="PID">USBClass's PID</param>
        /// <returns>
        /// True : USB connected
        /// False : USB unconnected
        /// </returns>
        private bool TryUSBDeviceConnection(uint VID, uint PID)
        {
            // Returns the helper's lookup result for the given IDs. ABUSBDeviceProperties is
            // passed by reference for the helper to fill.
            if ((USBClassLibrary.USBClass.GetUSBDevice(VID, PID, ref ABUSBDeviceProperties, false)))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Timer process for reflection of setting changing
        /// </summary>
        /// <param name="obj">object</param>
        /// <param name="e">argument</param>
        protected void ABLoadConfigurationTimer_Proc(object obj, EventArgs e)
        {
            // Each tick rereads the configuration file into the folder fields. Nothing is cleared
            // first, so a file without the section keeps the current folder.
            WriteLogFile("ABLoadConfigurationTimer_Proc : LoadConfigurationTimer");
            LoadABConfiguration();
        }

        protected void ABPacketReceiveTimer_Proc(object obj, EventArgs e)
        {
            // Fires after 120 seconds with no packet during a prepare or download stage. Both
            // timers stop, the backup is cancelled (dialogs closed, restart queued), and a modal
            // error popup is shown. On OK the stage becomes CANCEL and the cancel dialog opens,
            // with ABCancelDialogDisplayed set so the stack's own CANCEL status will not open a
            // second one.
            WriteLogFile("ABPacketReceiveTimer_Proc : PacketReceiveTimer");

            PacketReceiveTimer.Stop();

            NetworkStateCheckTimer.Stop();

            if (ABPopupDlg != null)
            {
                ABPopupDlg.Close();
                ABPopupDlg = null;
            }

            CancelABProcess(true);

            ABPopupDlg = new ABFormPopup(ABLanguageSet, ABCurrentLanguage, "비정상 종료되었습니다.");
            if (ABPopupDlg.ShowDialog() == DialogResult.OK)
            {
                ABPrevDownloadState = ABCurDownloadState;
                ABCurDownloadState = ABDOWNLOADSTATE.CANCEL;

                ABDownloadCancelDlg = new ABFormDownloadCancel(this);
                ABDownloadCancelDlg.Show();
                ABCancelDialogDisplayed = true;
            }
        }

        private bool CheckServiceStatusRunning()
        {
            // Looks at the first installed service whose name contains the fixed service name and
            // returns true only if it is Running. No such service gives false.
            ServiceController[] scServices = ServiceController.GetServices();
            foreach (ServiceController scTemp in scServices)
            {
                if (scTemp.ServiceName.Contains("WiselinkPro"))
                {
                    switch (scTemp.Status)
                    {
                        case ServiceControllerStatus.Running:
                            return true;
                        default:
                            return false;
                    }
                }
            }
            return false;
        }
        protected void ABIntroCloseTimer_Proc(object obj, EventArgs e)
        {
            WriteLogFile("ABTimer_CloseIntroProc : IntroCloseTimer");

            // The intro stays up until the service is running: the first check comes after 2
            // seconds, and later checks every 0.5 seconds. Once the service runs, the intro
            // closes, cards already inserted are written, and drive detection is set up for later
            // attaches.
            IntroCloseTimer.Stop();
            bool bStatusRunning = CheckServiceStatusRunning();
            if (bStatusRunning)
            {
                ABIntrodutionForm.Close();
                SaveMacAddressOnInit();
                InitABDetectUSBDriveTimer();
            }
            else
            {
                IntroCloseTimer.Interval = 500;
                IntroCloseTimer.Start();
            }
        }

        protected void ABSaveMacWaitTimer_Proc(object obj, EventArgs e)
        {
            WriteLogFile("ABSaveMacWaitTimer_Proc");
            // Retries SaveMACAddress, which restarts this timer each time it still lacks the UDN
            // or the server name.
            ABSaveMacWaitTimer.Stop();
            SaveMACAddress();
        }

        private void RestartService()
        {
            // Queues the restart sequence. The next tick stops the service, and later ticks walk
            // through removal, reinstall and start.
            ABCurrentServiceState = ABSERVICESTATE.REQ_STOP;
            ABServiceRestartTimer.Start();
        }

        private void ABServiceRestartTimer_Proc(object obj, EventArgs e)
        {
            // The timer runs one step per tick. It is stopped on entry, the step returns the next
            // state, and the timer restarts unless that state is INIT. Waits are 0.5 seconds, or 2
            // seconds before checking a start.
            ABServiceRestartTimer.Stop();
            ABServiceRestartTimer.Interval = 500;

            // The usual path from a running service is REQ_STOP, CHK_STOPPED (repeated until
            // stopped), REQ_REMOVE, CHK_REMOVED (repeated until gone), REQ_INSTALL, REQ_START
            // (repeated until running), then INIT.
            switch (ABCurrentServiceState)
            {
                case ABSERVICESTATE.REQ_STOP:
                    ABCurrentServiceState = StopService();
                    break;
                case ABSERVICESTATE.CHK_STOPPED:
                    ABCurrentServiceState = CheckServiceStatusStopped();
                    break;
                case ABSERVICESTATE.REQ_REMOVE:
                    ABCurrentServiceState = RemoveService();
                    break;
                case ABSERVICESTATE.CHK_REMOVED:
                    ABCurrentServiceState = CheckServiceUninstalled();
                    break;
                case ABSERVICESTATE.REQ_INSTALL:
                    ABCurrentServiceState = InstallService();
                    break;
                case ABSERVICESTATE.REQ_START:
                    ABCurrentServiceState = StartService();
                    break;
            }

            if (ABCurrentServiceState != ABSERVICESTATE.INIT)
            {
                if (ABCurrentServiceState == ABSERVICESTATE.REQ_START)
                {
                    ABServiceRestartTimer.Interval = 2000;
                }
                ABServiceRestartTimer.Start();
            }
        }

        private ABSERVICESTATE StopService()
        {
            // No matching service skips straight to REQ_INSTALL. A match goes on to CHK_STOPPED,
            // after a stop request if it was running; a failing stop request retries REQ_STOP on
            // the next tick. Only the first matching service is looked at.
            ABSERVICESTATE nextStatus = ABSERVICESTATE.REQ_INSTALL;

            ServiceController[] scServices = ServiceController.GetServices();
            foreach (ServiceController scTemp in scServices)
            {
                if (scTemp.ServiceName.Contains("WiselinkPro"))
                {
                    nextStatus = ABSERVICESTATE.CHK_STOPPED;
                    switch (scTemp.Status)
                    {
                        case ServiceControllerStatus.Running:
                            try
                            {
                                scTemp.Stop();
                            }
                            catch (Exception ex)
                            {
                                nextStatus = ABSERVICESTATE.REQ_STOP;
                                WriteLogFile("ABStopService : WiselinkPro Service Stop : Error - " + ex.ToString());
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                }
            }
            WriteLogFile("ABStopService : Next status : " + nextStatus.ToString());
            return nextStatus;
        }

        private ABSERVICESTATE CheckServiceStatusStopped()
        {
            // Stopped or Paused moves on to removal. Any other status, such as StopPending, polls
            // again, and a service that has disappeared goes straight to install.
            ABSERVICESTATE nextStatus = ABSERVICESTATE.REQ_INSTALL;

            ServiceController[] scServices = ServiceController.GetServices();
            foreach (ServiceController scTemp in scServices)
            {
                if (scTemp.ServiceName.Contains("WiselinkPro"))
                {
                    switch (scTemp.Status)
                    {
                        case ServiceControllerStatus.Stopped:
                        case ServiceControllerStatus.Paused:
                            nextStatus = ABSERVICESTATE.REQ_REMOVE;
                            break;
                        default:
                            nextStatus = ABSERVICESTATE.CHK_STOPPED;
                            break;
                    }
                    break;
                }
            }
            WriteLogFile("ABCheckServiceStatusStopped : Next status : " + nextStatus.ToString());
            return nextStatus;
        }

        private ABSERVICESTATE RemoveService()
        {
            // Runs the service program with "-r" without waiting for it, and CHK_REMOVED then
            // polls until the service is gone. If the program cannot be started, a still-installed
            // service retries the removal and a missing one goes on to install.
            ABSERVICESTATE nextStatus = ABSERVICESTATE.CHK_REMOVED;
            Process serviceProgram = new Process();
            serviceProgram.StartInfo.FileName = ABServiceFilePath;
            serviceProgram.StartInfo.Arguments = "-r";
            serviceProgram.StartInfo.CreateNoWindow = true;
            serviceProgram.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            WriteLogFile("ABRemoveService : request WiselinkPro Service remove!");

            try
            {
                serviceProgram.Start();
                WriteLogFile("ABRemoveService : WiselinkPro Service Remove Success");
            }
            catch (Exception ex)
            {
                ABSERVICESTATE chkStatus = CheckServiceUninstalled();
                if (chkStatus == ABSERVICESTATE.CHK_REMOVED)
                {
                    nextStatus = ABSERVICESTATE.REQ_REMOVE;
                }
                else
                {
                    nextStatus = ABSERVICESTATE.REQ_INSTALL;
                }

                WriteLogFile("ABRemoveService : WiselinkPro Service Remove : Error - " + ex.ToString());
            }

            WriteLogFile("ABRemoveService : Next status : " + nextStatus.ToString());
            return nextStatus;
        }

        private ABSERVICESTATE CheckServiceUninstalled()
        {
            // Stays at CHK_REMOVED while any service name contains the fixed name, and moves to
            // REQ_INSTALL once none does.
            ABSERVICESTATE nextStatus = ABSERVICESTATE.REQ_INSTALL;

            ServiceController[] scServices = ServiceController.GetServices();
            foreach (ServiceController scTemp in scServices)
            {
                if (scTemp.ServiceName.Contains("WiselinkPro"))
                {
                    nextStatus = ABSERVICESTATE.CHK_REMOVED;
                    break;
                }
            }
            WriteLogFile("ABCheckServiceUninstalled : Next status : " + nextStatus.ToString());
            return nextStatus;
        }

        private ABSERVICESTATE InstallService()
        {
            // A service that is still present is not installed again: stopped or paused goes back
            // to removal, and any other status goes back to stop.
            ServiceController[] scServices = ServiceController.GetServices();
            foreach (ServiceController scTemp in scServices)
            {
                if (scTemp.ServiceName.Contains("WiselinkPro"))
                {
                    return (scTemp.Status == ServiceControllerStatus.Stopped || scTemp.Status == ServiceControllerStatus.Paused) ? ABSERVICESTATE.REQ_REMOVE : ABSERVICESTATE.REQ_STOP;
                }
            }

            // The delete happens once per request: the flag is cleared after it. The folder is
            // the service's, beside the program, and may not be there.
            if (ABRemoveDatabaseDir)
            {
                string strDatabaseDir = Application.StartupPath + "\\MediaRoot\\Database";
                if (Directory.Exists(strDatabaseDir))
                {
                    Directory.Delete(strDatabaseDir, true);
                }
                ABRemoveDatabaseDir = false;
            }

            // Runs the service program with "-i" without waiting, and REQ_START then waits 2
            // seconds before polling. A failed launch retries the install.
            Process serviceProgram = new Process();
            serviceProgram.StartInfo.FileName = ABServiceFilePath;
            serviceProgram.StartInfo.Arguments = "-i";
            serviceProgram.StartInfo.CreateNoWindow = true;
            serviceProgram.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            serviceProgram.StartInfo.UseShellExecute = false;

            WriteLogFile("ABInstallService : request WiselinkPro Service install");

            ABSERVICESTATE nextStatus = ABSERVICESTATE.REQ_START;
            try
            {
                serviceProgram.Start();
                WriteLogFile("ABInstallService : WiselinkPro Service install Success");
            }
            catch (Exception ex)
            {
                WriteLogFile("ABInstallService : WiselinkPro Service install : Error - " + ex.ToString());
                nextStatus = ABSERVICESTATE.REQ_INSTALL;
            }
            WriteLogFile("ABInstallService : Next status : " + nextStatus.ToString());
            return nextStatus;
        }

        private void SendFriendlyNameToStack()
        {
            // An empty name sends nothing.
            if (string.IsNullOrEmpty(ABServerName))
            {
                return;
            }

            // The length and name are written into the template buffer itself, so later copies of
            // the template carry this name until it is overwritten.
            byte[] tempArr = Encoding.ASCII.GetBytes(ABServerName);
            byte[] nameLen = BitConverter.GetBytes(tempArr.Length);
            Buffer.BlockCopy(nameLen, 0, ABSetServerNameData, 3 * 4, 4);
            Buffer.BlockCopy(tempArr, 0, ABSetServerNameData, 4 * 4, tempArr.Length);
            ABUDPClient.SendUDPClient(ABSetServerNameData);
        }

        private ABSERVICESTATE StartService()
        {
            // No matching service goes back to install. Stopped: start it and check again in 2
            // seconds, unless it has fallen back from StartPending three times, in which case it
            // is removed and reinstalled. Paused: continue it. Running: enable the menus, send the
            // server name and finish at INIT. Pending states: check again.
            ABSERVICESTATE nextStatus = ABSERVICESTATE.REQ_INSTALL;
            ServiceController[] scServices = ServiceController.GetServices();
            foreach (ServiceController scTemp in scServices)
            {
                if (scTemp.ServiceName.Contains("WiselinkPro"))
                {
                    switch (scTemp.Status)
                    {
                        case ServiceControllerStatus.Stopped:
                            WriteLogFile("ABStartService : current status : " + scTemp.Status.ToString() + ". request service start");

                            // A Stopped status seen right after StartPending counts as a failed
                            // start. Three of these, counted across restarts, reset the count and
                            // send the sequence to REQ_REMOVE.
                            if (prevStatus == ServiceControllerStatus.StartPending)
                            {
                                pendingCount++;
                            }

                            if(pendingCount>=3)
                            {
                                nextStatus = ABSERVICESTATE.REQ_REMOVE;
                                pendingCount = 0;
                            }
                            else
                            {
                                try
                                {
                                    scTemp.Start();
                                }
                                catch (Exception ex)
                                {
                                    WriteLogFile("ABStartService : WiselinkPro Service Start error : " + ex.ToString());
                                }
                                nextStatus = ABSERVICESTATE.REQ_START;
                            }
                            break;
                        case ServiceControllerStatus.Paused:
                            WriteLogFile("ABStartService : current status : " + scTemp.Status.ToString() + ". request service continue");
                            
                            try
                            {
                                scTemp.Continue();
                            }
                            catch (Exception ex)
                            {
                                WriteLogFile("ABStartService : WiselinkPro Service Continue error : " + ex.ToString());
                            }
                            nextStatus = ABSERVICESTATE.REQ_START;
                            break;
                        case ServiceControllerStatus.Running:
                            // Only here do the menus come back after a restart, and the
                            // server-name item needs a known name.
                            WriteLogFile("ABStartService : Service status[Running] enable pop up menu");
                            EnablePopupMenu(!string.IsNullOrEmpty(ABServerName), true, true);
                            SendFriendlyNameToStack();
                            nextStatus = ABSERVICESTATE.INIT;
                            break;
                        default:
                            WriteLogFile("ABStartService : current status : " + scTemp.Status.ToString() + ".");
                            nextStatus = ABSERVICESTATE.REQ_START;
                            break;
                    }

                    // The status is recorded on every pass, and the loop does not stop at the
                    // first match, so with several matching services the last one decides the
                    // result.
                    prevStatus = scTemp.Status;
                }
            }
            WriteLogFile("ABStartService : Next status : " + nextStatus.ToString());
            return nextStatus;
        }

        private void InitABServiceRestartTimer()
        {
            // Starts at REQ_START rather than REQ_STOP, so at launch a stopped service is started
            // rather than reinstalled, and a missing one is installed.
            ABCurrentServiceState = ABSERVICESTATE.REQ_START;

            ABServiceRestartTimer.Interval = 500;
            ABServiceRestartTimer.Tick += new EventHandler(ABServiceRestartTimer_Proc);
            ABServiceRestartTimer.Enabled = false;
            ABServiceRestartTimer.Start();
        }

        protected void ABUDN_RequestProc(object obj, EventArgs e)
        {
            // Resends the UDN request every 5 seconds until a reply stops the timer.
            WriteLogFile("ABUDN_RequestProc : UDNRequestTimer");
            ABUDPClient.SendUDPClient(ABGetUDNData);
        }

        protected void ABSN_RequestProc(object obj, EventArgs e)
        {
            // No request is sent while a process whose name contains the configuration tool's name
            // is running. The timer keeps ticking and tries again.
            WriteLogFile("ABSN_RequestProc : SNRequestTimer");

            Process[] process = Process.GetProcesses();
            foreach (Process p in process)
            {
                if (p.ProcessName.Contains("ABSetConfiguration"))
                {
                    return;
                }
            }

            ABUDPClient.SendUDPClient(ABGetFriendlyNameData);
            WriteLogFile("Request Server Name");
        }

        #region Network status
        /// <summary> 
        /// Get Network State Using ManagementObject
        /// </summary>
        private void GetNetworkState()
        {
            // Runs on a worker thread started by each network-check tick. It reports connected if
            // any WMI adapter passes IsNetworkConnected, meaning connected and of type 0 or 10,
            // with the names excluded by NETWORK_1394 and NETWORK_VMWARE skipped.
            // SystemInformation.Network being false, or a WMI error, reports disconnected.
            string connectionStatus = "";
            string adapterType = "";
            string name = "";
            bool connectedNetworkExist = false;
            
            try
            {
                if(SystemInformation.Network)
                {
                    ManagementObjectSearcher query = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapter");
                    foreach (ManagementObject obj in query.Get())
                    {
                        if (obj["NetConnectionStatus"] != null && obj["AdapterTypeID"] != null)
                        {
                            /* 0 : disconnect, 1 : connecting, 2 : connected */
                            connectionStatus = obj["NetConnectionStatus"].ToString();
                            adapterType = obj["AdapterTypeID"].ToString();
                            name = obj["Name"].ToString();
                            if (IsNetworkConnected(connectionStatus, adapterType, name))
                            {
                                connectedNetworkExist = true;
                                break;
                            }
                        }                        
                    } // foreach
                    query.Dispose();
                }
            }
            catch (ManagementException)
            {
            }
            
            ProcessNetworkState pns = new ProcessNetworkState(ABNetworkState_Received);
            // Invoke runs ABNetworkState_Received on the UI thread and blocks this thread until it
            // returns, including any modal popup it shows.
            this.Invoke(pns, connectedNetworkExist);
        }
        #endregion "Network"

        #region Received From Query Message about Network state
        /// <summary>
        /// Process for receiving query message about network
        /// </summary>
        /// <param name="NetworkConnected">After finding connected network, send network connected state</param>
        private void ABNetworkState_Received(bool NetworkConnected)
        {
            // Only a disconnection acts. The check timer stops, the user is told, the backup is
            // cancelled, the stage becomes CANCEL, the counters reset with the menus off, and the
            // service restart is queued.
            if (!NetworkConnected)
            {
                NetworkStateCheckTimer.Stop();
                WriteLogFile("ABNetwork_ReceiveState : disconnected!");
                ABFormPopup abNwPopup = new ABFormPopup(ABLanguageSet, ABCurrentLanguage, "네트워크 연결이 해제되었습니다.");
                abNwPopup.ShowDialog();
                CancelABProcess(true);
                ABPrevDownloadState = ABCurDownloadState;
                ABCurDownloadState = ABDOWNLOADSTATE.CANCEL;
                InitABStatVariables(false);
                RestartService();
            }
        }
        #endregion "Message Rece

        /// <summary>
        /// request connected network state
        /// </summary>
        /// <param name="obj">parameter of timer callback function</param>
        /// <param name="e">parameter of timer callback function</param>
        protected void ABNetwork_CheckConnectStateProc(object obj, EventArgs e)
        {
            // Keeps the WMI query off the UI thread; a new thread is started on every 1-second
            // tick.
            NetworkStateCheckThread = new Thread(new ThreadStart(GetNetworkState));
            NetworkStateCheckThread.Start();
        }

        private bool IsNetwork(string strConnectionStatus, string strAdapterType, string strName)
        {
            // The looser test that SaveMACAddress falls back to: any Ethernet adapter (type 0)
            // counts, connected or not, apart from the excluded names. Non-numeric status or type
            // strings make Int32.Parse throw.
            bool bConnectedNetworkExist = false;

            int connectionStatus = Int32.Parse(strConnectionStatus);
            ABNETWORKTYPE adapterType = (ABNETWORKTYPE)Int32.Parse(strAdapterType);

            if (strName.Contains(NETWORK_1394) || strName.Contains(NETWORK_VMWARE))
            {
                return false;
            }

            switch (adapterType)
            {
                case ABNETWORKTYPE.ETHERNET_802_3:
                    bConnectedNetworkExist = true;
                    break;
                default:
                    bConnectedNetworkExist = false;
                    break;
            }

            return bConnectedNetworkExist;
        }

        private bool IsNetworkConnected(string strConnectionStatus, string strAdapterType, string strName)
        {
            // True only for status 2 (CONNECTED) with adapter type 0 or 10, after the name
            // exclusions. Status "2" with type "0" gives true; status "7" with type "0" gives
            // false.
            bool bConnectedNetworkExist = false;

            ABNETWORKSTATUS connectionStatus = (ABNETWORKSTATUS)Int32.Parse(strConnectionStatus);
            ABNETWORKTYPE adapterType = (ABNETWORKTYPE)Int32.Parse(strAdapterType);

            if (strName.Contains(NETWORK_1394) || strName.Contains(NETWORK_VMWARE))
            {
                return false;
            }

            switch (connectionStatus)
            {
                case ABNETWORKSTATUS.CONNECTED:
                    switch (adapterType)
                    {
                        case ABNETWORKTYPE.ETHERNET_802_3:
                        case ABNETWORKTYPE.INFRARED_WIRELESS:
                            bConnectedNetworkExist = true;
                            break;
                        default:
                            bConnectedNetworkExist = false;
                            break;
                    }
                    break;
                default:
                    bConnectedNetworkExist = false;
                    break;
            }

            return bConnectedNetworkExist;
        }

        private void SaveMACAddress()
        {
            // Writes this PC's identity to every card in ABUSBDriveName. It needs both the UDN and
            // the server name; if either is missing it starts the 0.5-second wait timer and
            // returns, and the timer calls it again.
            TextWriter tw = null;
            string strWiselinkIniData = "";
            string MacAddr = "";
            string connectionStatus = "";
            string adapterType = "";
            string name = "";
            bool warningMssageCreated = false;

            if (string.IsNullOrEmpty(ABUDNInformation) || string.IsNullOrEmpty(ABServerName))
            {
                WriteLogFile("SaveMACAddress : UDN[" + ABUDNInformation + "], SN[" + ABServerName + "]");
                ABSaveMacWaitTimer.Start();
                return;
            }
            // The loop does not stop at a match, so the last connected adapter of type 0 or 10
            // supplies the MAC. If none is connected, the second pass takes the last Ethernet
            // adapter of any status.
            ManagementObjectSearcher query = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapter");
            foreach (ManagementObject obj in query.Get())
            {
                if (obj["NetConnectionStatus"] != null && obj["AdapterTypeID"] != null)
                {
                    connectionStatus = obj["NetConnectionStatus"].ToString();
                    adapterType = obj["AdapterTypeID"].ToString();
                    name = obj["Name"].ToString();
                    // 0 : disconnect, 1 : connecting, 2 : connected
                    if (IsNetworkConnected(connectionStatus, adapterType, name))
                    {
                        MacAddr = obj["MacAddress"].ToString();
                    }
                }
            }

            if (MacAddr.Length == 0)
            {
                foreach (ManagementObject obj in query.Get())
                {
                    if (obj["NetConnectionStatus"] != null && obj["AdapterTypeID"] != null)
                    {
                        connectionStatus = obj["NetConnectionStatus"].ToString();
                        adapterType = obj["AdapterTypeID"].ToString();
                        name = obj["Name"].ToString();
                        // 0 : disconnect, 1 : connecting, 2 : connected
                        if (IsNetwork(connectionStatus, adapterType, name))
                        {
                            MacAddr = obj["MacAddress"].ToString();
                        }
                    }
                }
            }
            query.Dispose();
            try
            {
                // The file holds five key=value lines separated by CRLF, and WOLSupport and
                // ServerFlag are always 1.
                strWiselinkIniData =    "MacAddr=" + MacAddr +
                                        "\r\nUDN=" + ABUDNInformation +
                                        "\r\nfriendlyName=" + ABServerName +
                                        "\r\nWOLSupport=1" +
                                        "\r\nServerFlag=1";

                // Each card gets the fixed ini file under <root>dlna_web_root\; the folder is
                // created if needed and an existing file is overwritten. The first failure leaves
                // the loop, so later cards are not written.
                foreach (string drive in ABUSBDriveName)
                {
                    string dlnaWebRootFolder = drive + "dlna_web_root";
                    string dbDescPath = dlnaWebRootFolder + @"\QUAVILORAutoBackupDESC.ini";
                    
                    // save UDN
                    if (!Directory.Exists(dlnaWebRootFolder))
                    {
                        Directory.CreateDirectory(dlnaWebRootFolder);
                    }

                    tw = new StreamWriter(dbDescPath);
                    tw.Write(strWiselinkIniData);
                    tw.Close();
                    tw = null;
                }
            }
            catch (Exception ex)
            {
                // A write failure shows a two-line warning popup in place of the success popup.
                WriteLogFile("SaveMACAddress : " + ex.ToString());

                string[] strArrMessage = new string[2] { "자동 저장 기능을 사용하기 위해서는 PC 정보를 메모리 카드에 저장해야 합니다.", "해당 기기의 메모리 카드를 PC에 직접 삽입하세요."};
                ABFormPopup abMessagePopup = new ABFormPopup(ABLanguageSet, ABCurrentLanguage, strArrMessage, true);
                abMessagePopup.ShowDialog();
                warningMssageCreated = true;
            }
            finally
            {
                if (tw != null)
                {
                    tw.Close();
                    tw = null;
                }
                // Shown whenever the writes raised no exception.
                if (!warningMssageCreated)
                {
                    ABFormPopup abMessagePopup = new ABFormPopup(ABLanguageSet, ABCurrentLanguage, "서버 정보를 저장하였습니다.");
                    abMessagePopup.ShowDialog();
                }
            }
            // Only ABCurrentDrives is cleared here. ABUSBDriveName is kept until the next detect
            // tick or a removal clears it.
            ABCurrentDrives.Clear();
        }
        /// <summary>
        /// Load configuration from file
        /// </summary>
        /// <returns>
        /// true :  exist configurateion file
        /// false : fail to find configuration file. so create and set configuration default
        /// </returns>
        private bool LoadABConfiguration()
        {
            // Returns false without reading while CONFIG_ENABLE has disabled configuration.
            if (bSettingConfiguration)
            {
                return false;
            }
            // Reads the file line by line; the line after an "[Upload Folder]" header is the save
            // path. ABFolderName is not cleared first, so callers that want only the file's value
            // clear it before calling.
            TextReader tr = null;
            string strLine = "";
            string strValue = "";
            int index = 0;
            char token;
            bool bIsSuccess = true;

            try
            {
                if(File.Exists(ABConfigFilePath))
                {
                    tr = new StreamReader(ABConfigFilePath);
                    strLine = tr.ReadLine();
                    while (strLine != null)
                    {
                        strLine = strLine.Trim();
                        if (strLine.StartsWith("[") && strLine.EndsWith("]"))
                        {
                            strValue = strLine.Substring(1, strLine.Length - 2);
                            if (strValue == "Upload Folder")
                            {
                                strLine = tr.ReadLine();
                                ABFolderName = strLine.Trim();

                                // The path splits at its last backslash (or slash). Example:
                                // "D:\Photos\Backup" gives the watched parent "D:\Photos" and the
                                // folder name "Backup"; "/home/u/Backup" gives "/home/u" and "Backup".
                                index = ABFolderName.Length - 1;
                                for (; index >= 0; index--)
                                {
                                    token = ABFolderName[index];
                                    if (token == '\\' || token == '/')
                                    {
                                        break;
                                    }
                                }

                                // The placeholder path leaves the parent and folder-name fields
                                // unchanged, and the default below replaces them.
                                if (!ABFolderName.Contains("Not Specified"))
                                {
                                    // A path with no separator leaves index at -1. Remove(-1) then
                                    // throws, and the general catch turns that into the
                                    // access-error popup.
                                    ABWatcherFolderName = ABFolderName.Remove(index);
                                    ABDownloadFolderName = ABFolderName.Substring(index + 1);
                                }
                            }
                        }
                        strLine = tr.ReadLine();
                    }
                }
            }
            catch (SecurityException)
            {
                // SecurityException gets the four-line administrator-rights popup; any other error
                // is logged and gets the short access-error popup. Either way false is returned,
                // but the fallback below still runs.
                bIsSuccess = false;

                string[] strArrMessage = new string[4] { "자동 저장 폴더 변경을 위한 관리자 권한이 필요합니다.", "아래 지침을 따라 실행하시기 바랍니다.", "1. 제어판 ▶ 사용자 계정 ▶ 사용자 계정 컨트롤 설정 에서 컴퓨터 변경 내용에 대한 알림 조건을 '알리지 않음' 으로 변경 후 재부팅합니다.", "2. 프로그램을 사용하지 않을때는 보안을 위해 사용자 계정 컨트롤을 항상알림으로 재변경 바랍니다."};
                ABFormPopup abPopupDlg = new ABFormPopup(ABLanguageSet, ABCurrentLanguage, strArrMessage);
                abPopupDlg.ShowDialog();
            }
            catch (Exception ex)
            {
                bIsSuccess = false;

                WriteLogFile("Load Configuration 1: " + ex.ToString());

                ABFormPopup abPopupDlg = new ABFormPopup(ABLanguageSet, ABCurrentLanguage, "대상 파일 접근 오류 발생");
                abPopupDlg.ShowDialog();
            }
            finally
            {
                if (tr != null)
                {
                    tr.Close();
                    tr = null;
                }
            }

            // The placeholder, or no folder at all (no file, or no section in it), becomes
            // <My Pictures>\AutoBackup, and the result is written back to the file.
            if (ABFolderName == "" || ABFolderName.Contains("Not Specified"))
            {
                string picturesFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                ABFolderName = picturesFolder + @"\AutoBackup";
                ABWatcherFolderName = picturesFolder;
                ABDownloadFolderName = "AutoBackup";
                bIsSuccess = SaveConfiguration();
            }
            // Runs even after a read error, using whatever ABFolderName then holds.
            if (!Directory.Exists(ABFolderName))
            {
                Directory.CreateDirectory(ABFolderName);
            }

            // Enabled after every load that gets this far, since a save folder now exists.
            ABPopMenu_OpenBackupDir.Enabled = true;
            return bIsSuccess;
        }		// LoadConfiguration
       

        private bool SaveConfiguration()
        {
            // Rewrites the configuration file with the current ABFolderName and keeps every other
            // line. "[Other]\n1\n[Upload Folder]\nD:\Old\n" becomes "[Other]\n1\n[Upload
            // Folder]\r\nD:\New\r\n", followed by whatever came after the old path.
            bool bSaveError = false;
            TextReader tr = null;
            TextWriter tw = null;
            string strData = "";
            string writeData = "";

            // A missing file gives empty data, so the output is just the new section. A read error
            // shows a popup and returns false before anything is written.
            if(File.Exists(ABConfigFilePath))
            {
                try
                {
                    tr = new StreamReader(ABConfigFilePath);
                    strData = tr.ReadToEnd();
                }
                catch (UnauthorizedAccessException)
                {
                    bSaveError = true;
                    string[] strArrMessage = new string[4] { "자동 저장 폴더 변경을 위한 관리자 권한이 필요합니다.", "아래 지침을 따라 실행하시기 바랍니다.", "1. 제어판 ▶ 사용자 계정 ▶ 사용자 계정 컨트롤 설정 에서 컴퓨터 변경 내용에 대한 알림 조건을 '알리지 않음' 으로 변경 후 재부팅합니다.", "2. 프로그램을 사용하지 않을때는 보안을 위해 사용자 계정 컨트롤을 항상알림으로 재변경 바랍니다." };
                    ABFormPopup abPopupDlg = new ABFormPopup(ABLanguageSet, ABCurrentLanguage, strArrMessage);
                    abPopupDlg.ShowDialog();
                }
                catch (Exception ex)
                {
                    bSaveError = true;

                    WriteLogFile("Save Configuration Error 1 : " + ex.ToString());

                    ABFormPopup abPopupDlg = new ABFormPopup(ABLanguageSet, ABCurrentLanguage, "대상 파일 접근 오류 발생");
                    abPopupDlg.ShowDialog();
                }
                finally
                {
                    if (tr != null)
                    {
                        tr.Close();
                        tr = null;
                    }
                }
            }
            if (bSaveError)
            {
                return false;
            }
            string[] strArr = strData.Split('\n');
            for (int i = 0; i < strArr.Length; ++i)
            {
                strArr[i].TrimEnd('\r');
                if (strArr[i].Contains(CONFIG_SECTION_SAVE_FOLDER))
                {
                    writeData += "[Upload Folder]\r\n";
                    writeData += ABFolderName;
                    writeData += "\r\n";
                    // Skips the old path line that followed the header, since the new path has
                    // just been written in its place.
                    ++i;
                }
                else
                {
                    // Other lines go back with '\n' appended. A line read from a CRLF file still
                    // ends in '\r', so its ending is kept.
                    writeData += strArr[i];
                    writeData += "\n";
                }
            }
            // A file without the section, or no file, gets the section added.
            if (!strData.Contains(CONFIG_SECTION_SAVE_FOLDER))
            {
                writeData += "[Upload Folder]\r\n" + ABFolderName + "\r\n";
            }
            
            try
            {
                // StreamWriter replaces the whole file, and the full new contents also go to the
                // log. A write error shows a popup and makes the result false.
                tw = new StreamWriter(ABConfigFilePath);
                WriteLogFile("Log file has changed.");
                WriteLogFile(writeData);
                tw.Write(writeData);
            }
            catch (UnauthorizedAccessException)
            {
                bSaveError = true;
                string[] strArrMessage = new string[4] { "자동 저장 폴더 변경을 위한 관리자 권한이 필요합니다.", "아래 지침을 따라 실행하시기 바랍니다.", "1. 제어판 ▶ 사용자 계정 ▶ 사용자 계정 컨트롤 설정 에서 컴퓨터 변경 내용에 대한 알림 조건을 '알리지 않음' 으로 변경 후 재부팅합니다.", "2. 프로그램을 사용하지 않을때는 보안을 위해 사용자 계정 컨트롤을 항상알림으로 재변경 바랍니다." };
                ABFormPopup abPopupDlg = new ABFormPopup(ABLanguageSet, ABCurrentLanguage, strArrMessage);
                abPopupDlg.ShowDialog();
            }
            catch (Exception ex)
            {
                bSaveError = true;

                WriteLogFile("Save Configuration Error 2 : " + ex.ToString());

                ABFormPopup abPopupDlg = new ABFormPopup(ABLanguageSet, ABCurrentLanguage, "대상 파일 접근 오류 발생");
                abPopupDlg.ShowDialog();
            }
            finally
            {
                if (tw != null)
                {
                    tw.Close();
                    tw = null;
                }
            }

            // True means the file now holds the new folder. Callers restart the service only on
            // true.
            return !bSaveError;
        }

        private void InitABLoadConfigurationTimer()
        {
            // Sets up the 1-second reload timer and leaves it stopped.
            LoadConfigurationTimer.Interval = 1000;
            LoadConfigurationTimer.Tick += new EventHandler(ABLoadConfigurationTimer_Proc);
            LoadConfigurationTimer.Enabled = false;
        }

        private void InitABPacketReceiveTimer()
        {
            // Every received packet restarts this watchdog while a prepare or progress dialog is
            // open, so it fires only after 120 seconds of silence.
            PacketReceiveTimer.Interval = 120000;		// MAX_RECEIVE_PACKET_TIME (120 SECOND)
            PacketReceiveTimer.Tick += new EventHandler(ABPacketReceiveTimer_Proc);
            PacketReceiveTimer.Enabled = false;
        }

        private void InitABNetworkStateCheckTimer()
        {
            // Started when the prepare or progress dialog opens. It is stopped at the end, on a
            // cancel status, by the watchdog and on disconnection.
            NetworkStateCheckTimer.Interval = 1000;
            NetworkStateCheckTimer.Tick += new EventHandler(ABNetwork_CheckConnectStateProc);
            NetworkStateCheckTimer.Enabled = false;
        }

        private void InitABUDNRequestTimer()
        {
            // Retries every 5 seconds; RequestABUDPSocketUDN starts it.
            UDNRequestTimer.Interval = 5000;
            UDNRequestTimer.Tick += new EventHandler(ABUDN_RequestProc);
            UDNRequestTimer.Enabled = false;
        }

        private void InitABSNRequestTimer()
        {
            // Retries every 5 seconds. It is started at startup and again when configuration is
            // re-enabled.
            SNRequestTimer.Interval = 5000;
            SNRequestTimer.Tick += new EventHandler(ABSN_RequestProc);
            SNRequestTimer.Enabled = false;
        }

        private void InitABDetectUSBDriveTimer()
        {
            // The handler is attached here, but the timer starts only on a USB attach. Setting
            // Enabled to false also stops a timer that an attach started before this ran.
            ABDetectUSBDriveTimer.Interval = 2000;
            ABDetectUSBDriveTimer.Tick += new EventHandler(ABTimer_DetectUSBDrive);
            ABDetectUSBDriveTimer.Enabled = false;
        }

        private void InitABIntroCloseTimer()
        {
            // Started at once. The first check comes after 2 seconds, and ABIntroCloseTimer_Proc
            // shortens later checks to 0.5 seconds.
            IntroCloseTimer.Interval = 2000;
            IntroCloseTimer.Tick += new EventHandler(ABIntroCloseTimer_Proc);
            IntroCloseTimer.Enabled = false;
            IntroCloseTimer.Start();
        }

        private void InitABSaveMacWaitTimer()
        {
            // SaveMACAddress starts this timer when the UDN or the server name is missing.
            ABSaveMacWaitTimer.Interval = 500;
            ABSaveMacWaitTimer.Tick += new EventHandler(ABSaveMacWaitTimer_Proc);
            ABSaveMacWaitTimer.Enabled = false;
        }

        /// <summary>
        /// The body is empty, so every log call in this class writes nothing.
        /// </summary>
        public void WriteLogFile(string logMessage)
        {
        }

        public void ShowBalloonTooltip(int DownloadPercentage)
        {
            // Shows the percentage for up to 30 seconds and sets BalloonInvalidated, so the next
            // BalloonTipClosed is only absorbed.
            ABNotifyIcon.BalloonTipTitle = "Download progress";
            ABNotifyIcon.BalloonTipText = DownloadPercentage.ToString() + "% Backup...";
            BalloonInvalidated = true;
            ABNotifyIcon.ShowBalloonTip(30000);
        }

        /// <summary>
        /// The body is empty, so calling it has no effect.
        /// </summary>
        public void HideBalloonTooltip()
        {
        }

        private void ABNotifyIcon_BalloonTipClicked(object sender, EventArgs e)
        {
            // Clicking the balloon clears ABFormMinimized on an open progress dialog.
            if (ABDownloadDlg != null)
            {
                ABDownloadDlg.ABFormMinimized = false;
            }
        }

        private void ABNotifyIcon_BalloonTipClosed(object sender, EventArgs e)
        {
            // A close right after ShowBalloonTooltip only clears the flag. A close seen with the
            // flag already clear also clears ABFormMinimized on an open progress dialog.
            if (!BalloonInvalidated)
            {
                if (ABDownloadDlg != null)
                {
                    ABDownloadDlg.ABFormMinimized = false;
                }
            }
            else
            {
                BalloonInvalidated = false;
            }
        }

        private void ABNotifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // The save folder dialog opens only when no backup dialog is open, the configuration
            // tool is not running, and its tray menu item is enabled.
            if (ABDownloadDlg != null || ABPrepareDownloadDlg != null || ABDownloadPCOffDlg != null || ABDownloadPCOnDlg != null || ABDownloadCancelDlg != null)
            {
                return;
            }

            Process[] process = Process.GetProcesses();
            foreach (Process p in process)
            {
                if (p.ProcessName.Contains("ABSetConfiguration"))
                {
                    return;
                }
            }

            if (!ABPopMenu_SaveFolderSetting.Enabled)
            {
                return;
            }

            // Same open-or-recover logic as ABPopMenu_Setting_Click, with the folder reread from
            // the file first.
            if (ABSaveFolderDlg == null)
            {
                ABFolderName = "";
                LoadABConfiguration();
                ABSaveFolderDlg = new ABFormSavePosition(this, ABFolderName);
                ABSaveFolderDlg.Show();
            }
            else
            {
                try
                {
                    ABSaveFolderDlg.WindowState = FormWindowState.Normal;
                    ABSaveFolderDlg.Show();
                }
                catch
                {
                    ABFolderName = "";
                    LoadABConfiguration();
                    ABSaveFolderDlg = new ABFormSavePosition(this, ABFolderName);
                    ABSaveFolderDlg.Show();
                }
            }
        }

        private void ABMainForm_Closing(object sender, FormClosingEventArgs e)
        {
            WriteLogFile("Form Closing");
            // Left visible, the icon is hidden by its finalizer, which under Mono can spin forever.
            ABNotifyIcon.Visible = false;
        }

        private void ChangeServiceStartType()
        {
            // Runs sc.exe to set the service to manual start; sc.exe needs the space after
            // "start=". The command is not waited for, and a launch failure is only logged.
            WriteLogFile("ChangeStartType : request WiselinkPro Service StartType : demand");
            
            try
            {
                Process sc = new Process();
                sc.StartInfo.FileName = "sc.exe";
                sc.StartInfo.Arguments = "config WiselinkPro start= demand";
                sc.StartInfo.CreateNoWindow = true;
                sc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                sc.Start();
            }
            catch (Exception ex)
            {
                WriteLogFile("ChangeStartType fail : " + ex.ToString());
            }
        }

    }
}
