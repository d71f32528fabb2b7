// Stand-in for System.ServiceProcess's ServiceController, used where the Windows service control
// manager isn't available, e.g. under Mono on Linux (Mono's GetServices throws).
//
// The installed services are files in the folder named by STUB_SERVICES_DIR, or else
// $HOME/.stub-services: "<ServiceName>.service" holds one line, the full path of the program to
// run (WiselinkPro.exe -i writes it, -r deletes it). Start runs that program and writes its pid to
// "<ServiceName>.pid"; the service is Running while that process lives.
using System;
using System.Diagnostics;
using System.IO;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    public class ServiceController
    {
        private ServiceController(string serviceName)
        {
            ServiceName = serviceName;
        }

        public string ServiceName { get; private set; }

        public ServiceControllerStatus Status
        {
            get { return GetRunningProcessId() > 0 ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped; }
        }

        public static ServiceController[] GetServices()
        {
            string dir = ServicesDirectory();
            if (!Directory.Exists(dir))
            {
                return new ServiceController[0];
            }

            string[] files = Directory.GetFiles(dir, "*.service");
            Array.Sort(files, StringComparer.Ordinal);
            ServiceController[] services = new ServiceController[files.Length];
            for (int i = 0; i < files.Length; i++)
            {
                services[i] = new ServiceController(Path.GetFileNameWithoutExtension(files[i]));
            }
            return services;
        }

        public void Start()
        {
            string program = File.ReadAllText(FilePath(".service")).Trim();
            ProcessStartInfo startInfo = new ProcessStartInfo(program);
            startInfo.UseShellExecute = false;
            startInfo.WorkingDirectory = Path.GetDirectoryName(program);
            using (Process process = Process.Start(startInfo))
            {
                File.WriteAllText(FilePath(".pid"), process.Id.ToString());
            }
        }

        public void Stop()
        {
            int pid = GetRunningProcessId();
            if (pid > 0)
            {
                using (Process process = Process.GetProcessById(pid))
                {
                    process.Kill();
                    process.WaitForExit(5000);
                }
            }
            File.Delete(FilePath(".pid"));
        }

        // Only a paused service is continued, and this one never pauses: a stopped one is started.
        public void Continue()
        {
            if (Status == ServiceControllerStatus.Stopped)
            {
                Start();
            }
        }

        private static string ServicesDirectory()
        {
            string dir = Environment.GetEnvironmentVariable("STUB_SERVICES_DIR");
            if (string.IsNullOrEmpty(dir))
            {
                dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".stub-services");
            }
            return dir;
        }

        private string FilePath(string extension)
        {
            return Path.Combine(ServicesDirectory(), ServiceName + extension);
        }

        // The pid in "<ServiceName>.pid" while that process is alive and not a zombie, else 0.
        private int GetRunningProcessId()
        {
            int pid;
            string pidFile = FilePath(".pid");
            if (!File.Exists(pidFile) || !int.TryParse(File.ReadAllText(pidFile).Trim(), out pid))
            {
                return 0;
            }

            string stat;
            try
            {
                stat = File.ReadAllText("/proc/" + pid + "/stat");
            }
            catch (IOException)
            {
                return 0;
            }

            // "pid (comm) state ...": the state follows the last ')'.
            return stat.Substring(stat.LastIndexOf(')') + 2, 1) == "Z" ? 0 : pid;
        }
    }
}
