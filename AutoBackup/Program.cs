/*
 * Starts the backup application as a single instance. Main builds a log path under the user's
 * Documents folder, takes a named mutex, and looks up which process launched it. The first
 * instance runs the main form and releases the mutex once Application.Run returns. A later
 * instance shows a localized popup instead, unless its parent's name contains a specific text.
 * GetParentProcess walks a Toolhelp process snapshot to find the parent ID, and
 * GetCurrentLanguageSet picks the popup's language from the current culture.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Threading;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace AutoBackup
{
    static class Program
    {
        /// <summary>
        /// Begins with a backslash because Main appends it directly to the Personal folder path,
        /// giving "&lt;Documents&gt;\AutoBackup.log".
        /// </summary>
        public const String LOG_FILE = "\\AutoBackup.log";
        public const Boolean  bLogging = false;
        public static string ABLogFilePath = "";
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr CreateToolhelp32Snapshot(uint dwFlags, uint th32ProcessID);

        [DllImport("kernel32.dll")]
        static extern bool Process32First(IntPtr hSnapshot, ref PROCESSENTRY32 lppe);

        [DllImport("kernel32.dll")]
        static extern bool Process32Next(IntPtr hSnapshot, ref PROCESSENTRY32 lppe);

        [DllImport("kernel32.dll")]
        static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// Makes CreateToolhelp32Snapshot list processes; for this flag the process ID argument (0
        /// below) is ignored.
        /// </summary>
        static uint TH32CS_SNAPPROCESS = 0x00000002;
        /// <summary>
        /// The layout must match the native PROCESSENTRY32 for Process32First/Next to fill it, and
        /// dwSize must hold its marshaled size before the first call. szExeFile is a fixed
        /// 260-character buffer.
        /// </summary>
        public struct PROCESSENTRY32
        {
            public uint dwSize;
            public uint cntUsage;
            public uint th32ProcessID;
            public IntPtr th32DefaultHeapID;
            public uint th32ModuleID;
            public uint cntThreads;
            public uint th32ParentProcessID;
            public Int32 pcPriClassBase;
            public uint dwFlags;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szExeFile;
        };

        [STAThread]
        static void Main()
        {
            string strPersonalFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            ABLogFilePath = strPersonalFolder + LOG_FILE;

            WriteLogFile("Application is started.");

            bool createdNew;
            // createdNew is true only if this call created the named mutex, so false means another
            // instance already exists. initiallyOwned true makes the first instance the owner,
            // which ReleaseMutex below requires.
            Mutex mutex = new Mutex(true, "Mu", out createdNew);
            int pid = 0;
            // If no parent is found, pid stays 0 and the returned name is empty, which the
            // Contains check below treats as not matching.
            string sProcName   = GetParentProcess(ref pid);
            WriteLogFile("Application is launched by " + sProcName + "[" + pid +"].");
            if (createdNew)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new ABFormMain()); 
                mutex.ReleaseMutex();
            }
            else
            {
                WriteLogFile("Application is already running!");
                // A second launch from a parent whose name contains this text ends silently; any
                // other second launch shows the popup.
                if (!sProcName.Contains("WiselinkPro"))
                {
                    string strCurrentLanguage = "";
                    LanguageSet languageSet = GetCurrentLanguageSet(ref strCurrentLanguage);
                    ABFormPopup m_ABFormPopup = new ABFormPopup(languageSet, strCurrentLanguage, "PC Auto Backup이 실행 중입니다.");
                    m_ABFormPopup.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Chooses the language code in three steps. First it tries the full culture name, such as
        /// "ko-KR", if the set knows it. Otherwise it tries the name GetName returns for that
        /// culture, if the set knows that. Failing both, it uses "en". The returned set has already
        /// been through Init.
        /// </summary>
        private static LanguageSet GetCurrentLanguageSet(ref string strCurrentLanguage)
        {
            LanguageSet languageSet = new LanguageSet();

            languageSet.Init();

            // 현재 지역설정을 확인하는 부분
            if (languageSet.SearchName(System.Globalization.CultureInfo.CurrentCulture.Name))
            {
                strCurrentLanguage = System.Globalization.CultureInfo.CurrentCulture.Name;
            }
            else
            {
                strCurrentLanguage = languageSet.GetName(System.Globalization.CultureInfo.CurrentCulture.Name);
                if (languageSet.SearchName(strCurrentLanguage))
                {
                    // nothing to do
                }
                else
                {
                    // 모두 찾지 못하면 영문
                    strCurrentLanguage = "en";
                }
            }

            return languageSet;
        }

        private static String GetParentProcess(ref int pid)
        {
            Process parentProc = null;           
            String sProcName = "";

            Int32 iParentProcId = 0;
            Int32 id = Process.GetCurrentProcess().Id;

            // Take a snapshot of all running processes
            IntPtr handle = CreateToolhelp32Snapshot(TH32CS_SNAPPROCESS, 0);
            if (handle == IntPtr.Zero)
            {
                return sProcName;
            }

            try
            {
                PROCESSENTRY32 procEntry = new PROCESSENTRY32();
                procEntry.dwSize = (UInt32)Marshal.SizeOf(typeof(PROCESSENTRY32));
                if (Process32First(handle, ref procEntry) == false)
                {
                    return sProcName;
                }

                // Search process list for current process ID
                do
                {
                    if (id == procEntry.th32ProcessID)
                    {
                        iParentProcId = (int)procEntry.th32ParentProcessID;
                    }              
                } while ((iParentProcId == 0) && (Process32Next(handle, ref procEntry)));

                // If the current process was never matched or its parent ID is 0, the name stays
                // empty and pid is left untouched.
                if(iParentProcId > 0)
                {
                    parentProc = Process.GetProcessById(iParentProcId);
                    sProcName = parentProc.ProcessName;
                    pid = iParentProcId;
                }    
            }
            catch (Exception)
            {
                sProcName = "";
            }
            finally
            {
                // Runs on every path after the snapshot opens, including the early return when
                // Process32First fails.
                CloseHandle(handle);
            }
                   
            return sProcName;
        }

        private static void WriteLogFile(String logMessage)
        {
        }
    }
}
