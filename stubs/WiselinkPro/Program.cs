// A stand-in for the WiselinkPro backup service and for the camera that backs up to it, so the
// agent's jobs can run where the real service is not available. It is not the real service: it
// only sends and parses what ABFormMain and UDPClass expect.
//
//   WiselinkPro.exe -i                      register with the service-manager stand-in
//   WiselinkPro.exe -r                      unregister
//   WiselinkPro.exe                         run as the service (the service manager starts it so)
//   WiselinkPro.exe camera <folder> [-off] [-delay <ms>]
//                                           a camera backs up the files of <folder>; -off asks for
//                                           the PC to be shut down afterwards; -delay is the time
//                                           per file (1000 ms unless given)
//   WiselinkPro.exe camera-cancel           the camera cancels its backup
//   WiselinkPro.exe config-enable 0|1       the configuration tool's notices, passed on to the
//   WiselinkPro.exe config-changed 0|1      agent by the service
//   WiselinkPro.exe exit-app
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;

namespace WiselinkPro
{
    class Program
    {
        // Requests come to this port; replies and events go to the agent's port.
        private const int SERVICE_PORT = 6155;
        private const int AGENT_PORT = 6175;

        // Commands of the agent's UDPClass.DMS_MSG_CMD.
        private const int GET_SERVER_NAME = 0x0D;
        private const int SET_SERVER_NAME = 0x0E;
        private const int GET_UDN = 0x11;
        private const int GET_TOTAL_FILE_NUM = 0x1A;
        private const int GET_CUR_FILE_NUM = 0x1B;
        private const int GET_AUTOBACKUP_STATUS = 0x1C;
        private const int GET_TRANSFER_RATE = 0x20;
        private const int GET_EXIT_APP = 0xFFFF;
        private const int CONFIG_ENABLE = 0x10000;
        private const int CONFIG_CHANGED = 0xFFFFF;

        // The camera's commands, which the agent's enum does not use.
        private const int CAMERA_BACKUP = 0x100;
        private const int CAMERA_CANCEL = 0x101;

        // Backup status values of GET_AUTOBACKUP_STATUS.
        private const int STATUS_START = 0;
        private const int STATUS_END = 2;
        private const int STATUS_CANCEL = 3;

        private static string ExePath = Assembly.GetExecutingAssembly().Location;
        private static string ExeFolder = Path.GetDirectoryName(ExePath);
        private static string InfoFile = Path.Combine(ExeFolder, "WiselinkPro.info");
        private static string DatabaseFolder = Path.Combine(ExeFolder, "MediaRoot", "Database");

        private static UdpClient Sender = new UdpClient();
        private static string UDN;
        private static string ServerName;
        private static string UploadFolder;
        private static Thread BackupThread;
        private static volatile bool BackupCanceled;

        static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                RunService();
                return 0;
            }

            switch (args[0])
            {
                case "-i":
                    Directory.CreateDirectory(ServicesFolder());
                    File.WriteAllText(Path.Combine(ServicesFolder(), "WiselinkPro.service"), ExePath + "\n");
                    return 0;
                case "-r":
                    File.Delete(Path.Combine(ServicesFolder(), "WiselinkPro.service"));
                    return 0;
                case "camera":
                    if (args.Length < 2)
                    {
                        break;
                    }
                    int power = 0;
                    int delay = 1000;
                    for (int i = 2; i < args.Length; i++)
                    {
                        if (args[i] == "-off")
                        {
                            power = 1;
                        }
                        else if (args[i] == "-delay" && i + 1 < args.Length)
                        {
                            delay = Int32.Parse(args[++i]);
                        }
                    }
                    if (!Directory.Exists(args[1]))
                    {
                        Console.Error.WriteLine("camera: the folder " + args[1] + " does not exist");
                        return 1;
                    }
                    // The service runs in another folder, so it gets the full path.
                    string text = power + " " + delay + " " + Path.GetFullPath(args[1]);
                    SendToService(CAMERA_BACKUP, Encoding.UTF8.GetBytes(text));
                    return 0;
                case "camera-cancel":
                    SendToService(CAMERA_CANCEL, new byte[0]);
                    return 0;
                case "config-enable":
                    if (args.Length < 2)
                    {
                        break;
                    }
                    SendToService(CONFIG_ENABLE, new byte[] { Byte.Parse(args[1]) });
                    return 0;
                case "config-changed":
                    if (args.Length < 2)
                    {
                        break;
                    }
                    SendToService(CONFIG_CHANGED, new byte[] { Byte.Parse(args[1]) });
                    return 0;
                case "exit-app":
                    SendToService(GET_EXIT_APP, new byte[0]);
                    return 0;
            }

            Console.Error.WriteLine("usage: WiselinkPro.exe [-i | -r | camera <folder> [-off] [-delay <ms>] | camera-cancel | config-enable 0|1 | config-changed 0|1 | exit-app]");
            return 1;
        }

        /// <summary>
        /// The folder the service-manager stand-in reads the registered services from.
        /// </summary>
        private static string ServicesFolder()
        {
            string folder = Environment.GetEnvironmentVariable("STUB_SERVICES_DIR");
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".stub-services");
            }
            return folder;
        }

        /// <summary>
        /// A request frame as the agent builds it: command at offset 4, data length at 12, data
        /// from 16.
        /// </summary>
        private static void SendToService(int cmd, byte[] data)
        {
            byte[] frame = new byte[Math.Max(64, 16 + data.Length)];
            Buffer.BlockCopy(BitConverter.GetBytes(cmd), 0, frame, 4, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(data.Length), 0, frame, 12, 4);
            Buffer.BlockCopy(data, 0, frame, 16, data.Length);
            Sender.Send(frame, frame.Length, new IPEndPoint(IPAddress.Loopback, SERVICE_PORT));
        }

        /// <summary>
        /// A frame as ABUDPSocket_Received parses it: command, error, length, payload length,
        /// then the payload.
        /// </summary>
        private static void SendToAgent(int cmd, byte[] payload)
        {
            byte[] frame = new byte[16 + payload.Length];
            Buffer.BlockCopy(BitConverter.GetBytes(cmd), 0, frame, 0, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(payload.Length), 0, frame, 8, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(payload.Length), 0, frame, 12, 4);
            Buffer.BlockCopy(payload, 0, frame, 16, payload.Length);
            Sender.Send(frame, frame.Length, new IPEndPoint(IPAddress.Loopback, AGENT_PORT));
        }

        private static void SendToAgent(int cmd, string text)
        {
            SendToAgent(cmd, Encoding.ASCII.GetBytes(text));
        }

        private static void RunService()
        {
            LoadInfo();
            LoadUploadFolder();
            Directory.CreateDirectory(DatabaseFolder);

            UdpClient listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, SERVICE_PORT));
            IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
            while (true)
            {
                byte[] frame = listener.Receive(ref from);
                if (frame.Length < 16)
                {
                    continue;
                }
                int cmd = BitConverter.ToInt32(frame, 4);
                int length = Math.Min(Math.Max(BitConverter.ToInt32(frame, 12), 0), frame.Length - 16);
                byte[] data = new byte[length];
                Buffer.BlockCopy(frame, 16, data, 0, length);

                switch (cmd)
                {
                    case GET_UDN:
                        SendToAgent(GET_UDN, UDN);
                        break;
                    case GET_SERVER_NAME:
                        SendToAgent(GET_SERVER_NAME, ServerName);
                        break;
                    case SET_SERVER_NAME:
                        if (length > 0)
                        {
                            ServerName = Encoding.ASCII.GetString(data);
                            SaveInfo();
                        }
                        SendToAgent(SET_SERVER_NAME, ServerName);
                        break;
                    case CAMERA_BACKUP:
                        // One backup at a time.
                        if (BackupThread == null || !BackupThread.IsAlive)
                        {
                            string[] parts = Encoding.UTF8.GetString(data).Split(new char[] { ' ' }, 3);
                            int power = Int32.Parse(parts[0]);
                            int delay = Int32.Parse(parts[1]);
                            string folder = parts[2];
                            BackupCanceled = false;
                            BackupThread = new Thread(() => Backup(folder, power, delay));
                            BackupThread.IsBackground = true;
                            BackupThread.Start();
                        }
                        break;
                    case CAMERA_CANCEL:
                        BackupCanceled = true;
                        break;
                    case CONFIG_ENABLE:
                    case CONFIG_CHANGED:
                    case GET_EXIT_APP:
                        SendToAgent(cmd, data);
                        break;
                }
            }
        }

        /// <summary>
        /// Copies the camera's files into the upload folder and reports it the way the agent
        /// counts it: status START, the file count, then for file i of n the index i, transfer
        /// values 0, 10, .. 100 as it goes, and status END (or CANCEL when the camera cancels).
        /// </summary>
        private static void Backup(string folder, int power, int delay)
        {
            string[] files = Directory.GetFiles(folder);
            Array.Sort(files, StringComparer.Ordinal);
            Directory.CreateDirectory(UploadFolder);

            SendToAgent(GET_AUTOBACKUP_STATUS, "STATUS:" + STATUS_START + " POWER:" + power);
            SendToAgent(GET_TOTAL_FILE_NUM, files.Length.ToString());
            // Leaves the prepare dialog on screen for a while.
            Thread.Sleep(delay);

            for (int i = 0; i < files.Length; i++)
            {
                SendToAgent(GET_CUR_FILE_NUM, "INDEX:" + i + " TOTAL:" + files.Length + " POWER:" + power);
                // Even steps, since the download dialog holds back a jump bigger than 1.5 times
                // the step before it.
                for (int rate = 0; rate < 100; rate += 10)
                {
                    if (BackupCanceled)
                    {
                        SendToAgent(GET_AUTOBACKUP_STATUS, "STATUS:" + STATUS_CANCEL + " POWER:" + power);
                        return;
                    }
                    SendToAgent(GET_TRANSFER_RATE, rate.ToString());
                    Thread.Sleep(delay / 10);
                }
                string target = Path.Combine(UploadFolder, Path.GetFileName(files[i]));
                File.Copy(files[i], target, true);
                File.AppendAllText(Path.Combine(DatabaseFolder, "files.txt"), target + "\n");
                SendToAgent(GET_TRANSFER_RATE, "100");
            }

            SendToAgent(GET_AUTOBACKUP_STATUS, "STATUS:" + STATUS_END + " POWER:" + power);
        }

        /// <summary>
        /// UDN and server name survive restarts in a small file beside the exe: the UDN on the
        /// first line, the name on the second.
        /// </summary>
        private static void LoadInfo()
        {
            if (File.Exists(InfoFile))
            {
                string[] lines = File.ReadAllLines(InfoFile);
                UDN = lines[0];
                ServerName = lines[1];
            }
            else
            {
                UDN = "uuid:" + Guid.NewGuid().ToString();
                ServerName = Environment.MachineName;
                SaveInfo();
            }
        }

        private static void SaveInfo()
        {
            File.WriteAllText(InfoFile, UDN + "\n" + ServerName + "\n");
        }

        /// <summary>
        /// Reads the folder after the "[Upload Folder]" line of configInfo.ini beside the exe. The
        /// agent writes it with backslashes.
        /// </summary>
        private static void LoadUploadFolder()
        {
            UploadFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), "AutoBackup");
            string configFile = Path.Combine(ExeFolder, "configInfo.ini");
            if (!File.Exists(configFile))
            {
                return;
            }
            string[] lines = File.ReadAllLines(configFile);
            for (int i = 0; i + 1 < lines.Length; i++)
            {
                if (lines[i].Trim() == "[Upload Folder]" && !lines[i + 1].Contains("Not Specified"))
                {
                    UploadFolder = lines[i + 1].Trim().Replace('\\', Path.DirectorySeparatorChar);
                }
            }
        }
    }
}
