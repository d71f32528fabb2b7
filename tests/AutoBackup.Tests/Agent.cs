/*
 * Runs one agent's main form per test on its own STA thread with a message loop, and gives tests
 * ways to drive it and look inside it. The constructor builds a temp tree (home, service registry,
 * shutdown log, network adapter folder), writes or deletes the config beside the program, installs
 * and optionally starts the service, then starts the UI thread and waits for the form. Tests then
 * send UDP frames to the agent's loopback port, or hand frames straight to its parser, and read
 * private state through R, marshalled by Ui. Dispose stops the receiver, timers, dialogs and
 * folder watcher, closes the form, stops the service, deletes the temp tree and fails the test if
 * the UI thread recorded any exception. Tests run one at a time, since the config file, the
 * environment variables and the ports are shared by the whole process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AutoBackup.Tests
{
    /// <summary>
    /// One running agent: ABFormMain on its own STA thread with a message loop, as Program.Main
    /// runs it, in the program's folder, with a temp service registry, shutdown log and home
    /// (My Pictures), and optionally the WiselinkPro stand-in already running as the service.
    /// The UI thread sees a network-adapter folder of the test's own in place of /sys/class/net
    /// (a private mount namespace of that thread), so the WMI stand-in's answer can be changed.
    /// </summary>
    public sealed class Agent : IDisposable
    {
        /// <summary>
        /// Default config text: an upload-folder section with no folder set, written as
        /// configInfo.ini unless the test passes other text.
        /// </summary>
        public const string NotSpecified = "[Upload Folder]\r\nNot Specified\r\n";
        /// <summary>
        /// The folder of the running executable; the constructor requires AutoBackup.exe there, and
        /// the config, the service executable and its info file are all read from it.
        /// </summary>
        public static readonly string Dir = Application.StartupPath;
        /// <summary>
        /// Unique per Agent through a GUID, so a folder left by an earlier failed run never
        /// collides; Dispose deletes it.
        /// </summary>
        public readonly string Tmp = Path.Combine(Path.GetTempPath(), "abtest-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Static and beside the program, so every Agent overwrites or deletes the same file.
        /// </summary>
        public static readonly string Config = Path.Combine(Dir, "configInfo.ini");
        public readonly string Home, Services, ShutdownLog, Adapter;
        public string ServiceFile { get { return Path.Combine(Services, "WiselinkPro.service"); } }
        /// <summary>
        /// True only when Isolate succeeded on the UI thread; otherwise NetworkUp changes the temp
        /// file but not what the agent's thread sees at /sys/class/net.
        /// </summary>
        public readonly bool NetControlled;
        /// <summary>
        /// Set on the UI thread (or found among the open forms when viaMain), and read by the test
        /// thread only after the constructor's wait.
        /// </summary>
        public ABFormMain Main;
        readonly Thread ui;
        /// <summary>
        /// Filled on the UI thread and read by Dispose on the test thread, so every access takes
        /// the lock.
        /// </summary>
        readonly List<Exception> errors = new List<Exception>();

        /// <summary>
        /// config null deletes the config file, and "{tmp}" in it becomes Tmp; service "none"
        /// installs nothing, "running" installs and starts, any other value only installs; culture
        /// applies to the UI thread; viaMain runs the program's entry point instead of building the
        /// form here.
        /// </summary>
        public Agent(string config = NotSpecified, string service = "running", string culture = "nl-NL", bool viaMain = false)
        {
            Assert.True(File.Exists(Path.Combine(Dir, "AutoBackup.exe")), "Application.StartupPath must be the program's folder: run the xunit console copied beside AutoBackup.exe (README), not " + Dir);
            Home = Path.Combine(Tmp, "home");
            Services = Path.Combine(Tmp, "services");
            ShutdownLog = Path.Combine(Tmp, "shutdown.log");
            // These files are named as in a sysfs adapter entry; Isolate later mounts their parent
            // folder at /sys/class/net.
            Adapter = Path.Combine(Tmp, "net", "eth0");
            Directory.CreateDirectory(Home);
            Directory.CreateDirectory(Adapter);
            File.WriteAllText(Path.Combine(Adapter, "type"), "1\n");
            File.WriteAllText(Path.Combine(Adapter, "flags"), "0x1003\n");
            File.WriteAllText(Path.Combine(Adapter, "address"), "02:ab:cd:00:00:01\n");
            // Writes operstate, so the adapter starts out up.
            NetworkUp(true);
            // Process-wide, and inherited by processes started after this point, such as the
            // service executable run by Wiselink.
            Environment.SetEnvironmentVariable("XDG_PICTURES_DIR", Path.Combine(Home, "Pictures"));
            Environment.SetEnvironmentVariable("STUB_SERVICES_DIR", Services);
            Environment.SetEnvironmentVariable("STUB_SHUTDOWN_LOG", ShutdownLog);
            // Relative paths in the agent then resolve against the program's folder.
            Environment.CurrentDirectory = Dir;
            if (config == null)
            {
                File.Delete(Config);
            }
            else
            {
                File.WriteAllText(Config, config.Replace("{tmp}", Tmp));
            }
            // Removed so ServiceInfo only reads a file written during this Agent's life.
            File.Delete(Path.Combine(Dir, "WiselinkPro.info"));
            if (service != "none")
            {
                // Installed long ago: a new install shows in the file's time.
                Wiselink("-i");
                File.SetLastWriteTimeUtc(ServiceFile, new DateTime(2000, 1, 1));
            }
            if (service == "running")
            {
                Service().Start();
                // The listener here binds the agent's own port 6175, so this wait must finish, and
                // free the port, before the UI thread starts.
                WaitForServiceAnswer();
            }

            // Both are written on the UI thread and read here only after created is signalled.
            Exception failure = null;
            bool isolated = false;
            var created = new ManualResetEvent(false);
            ui = new Thread(() =>
            {
                // Runs first on the UI thread, so the form and any thread it starts already see
                // the test's folder at /sys/class/net.
                isolated = Isolate(Path.Combine(Tmp, "net"));
                Application.ThreadException += OnThreadException;
                try
                {
                    if (viaMain)
                    {
                        // The entry point builds its own form and does not return while the loop
                        // runs, so created is set first and the form is found afterwards by
                        // polling.
                        created.Set();
                        typeof(ABFormMain).Assembly.EntryPoint.Invoke(null, new object[0]);
                    }
                    else
                    {
                        Main = new ABFormMain();
                        created.Set();
                        Application.Run(Main);
                    }
                }
                catch (Exception ex)
                {
                    // A failure during construction is recorded both as failure and in errors, and
                    // created is set so the constructor does not wait the full 30 seconds.
                    failure = ex;
                    OnThreadException(null, new ThreadExceptionEventArgs(ex));
                    created.Set();
                }
                Application.ThreadException -= OnThreadException;
            });
            ui.CurrentCulture = new CultureInfo(culture);
            ui.SetApartmentState(ApartmentState.STA);
            // A hung message loop then cannot keep the test process alive.
            ui.IsBackground = true;
            ui.Start();
            // The result is ignored; a timeout shows up below as Main still null.
            created.WaitOne(30000);
            if (viaMain)
            {
                // onUi is false because Main is still null and Ui cannot marshal through it.
                Until(() => (Main = Find<ABFormMain>()) != null, 30000, false);
            }
            Assert.True(failure == null && Main != null, "agent did not start: " + failure);
            NetControlled = isolated;
        }

        void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            lock (errors) errors.Add(e.Exception);
        }

        public bool Exited { get { return !ui.IsAlive; } }

        // ---- the service stand-in ----

        public static ServiceController Service()
        {
            // Null when the service is not installed.
            return ServiceController.GetServices().FirstOrDefault(s => s.ServiceName == "WiselinkPro");
        }

        public string ServicePid()
        {
            // Null while no pid file exists; tests compare pids taken before and after to see a
            // restart.
            string pid = Path.Combine(Services, "WiselinkPro.pid");
            return File.Exists(pid) ? File.ReadAllText(pid) : null;
        }

        public bool ServiceRunning()
        {
            var s = Service();
            return s != null && s.Status == ServiceControllerStatus.Running;
        }

        /// <summary>WiselinkPro.exe with the given arguments (camera, notices, -i/-r), to its end.</summary>
        public static void Wiselink(params string[] args)
        {
            // Arguments are joined with single spaces and not quoted, so one containing a space
            // reaches the program as several.
            var start = new ProcessStartInfo(Path.Combine(Dir, "WiselinkPro.exe"), string.Join(" ", args));
            start.UseShellExecute = false;
            using (var p = Process.Start(start))
            {
                Assert.True(p.WaitForExit(30000), "WiselinkPro.exe " + args[0] + " did not end");
            }
        }

        /// <summary>The service's UDN and name, as it keeps them beside the exe.</summary>
        public static string[] ServiceInfo()
        {
            // Throws when the file has not been written yet.
            return File.ReadAllLines(Path.Combine(Dir, "WiselinkPro.info"));
        }

        static void WaitForServiceAnswer()
        {
            using (var listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, 6175)))
            {
                // 80 tries of 250 ms each give the service about 20 seconds to answer.
                listener.Client.ReceiveTimeout = 250;
                byte[] request = new byte[64];
                // The request is 64 zero bytes but for byte 4; any reply at all counts as an
                // answer, and its content is not read.
                request[4] = 0x11;
                for (int i = 0; i < 80; i++)
                {
                    listener.Send(request, 64, new IPEndPoint(IPAddress.Loopback, 6155));
                    try
                    {
                        IPEndPoint from = null;
                        listener.Receive(ref from);
                        return;
                    }
                    catch (SocketException)
                    {
                    }
                }
            }
            throw new TimeoutException("the WiselinkPro service did not answer");
        }

        // ---- frames to the agent ----

        public static byte[] Frame(int cmd, string payload)
        {
            // Layout: command in bytes 0-3, bytes 4-7 zero, payload length in both 8-11 and 12-15,
            // then the ASCII payload, in the machine's byte order. Example: Frame(0x1A, "3") on a
            // little-endian machine is 17 bytes: 1A 00 00 00, four zeros, 01 00 00 00 twice, then
            // '3'.
            byte[] data = Encoding.ASCII.GetBytes(payload);
            byte[] frame = new byte[16 + data.Length];
            Buffer.BlockCopy(BitConverter.GetBytes(cmd), 0, frame, 0, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(data.Length), 0, frame, 8, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(data.Length), 0, frame, 12, 4);
            Buffer.BlockCopy(data, 0, frame, 16, data.Length);
            return frame;
        }

        /// <summary>A frame to 127.0.0.1:6175, as the service sends it.</summary>
        public static void Send(int cmd, string payload)
        {
            // A fresh client each time sends from an ephemeral port, so nothing stays bound to
            // 6175.
            using (var sender = new UdpClient())
            {
                byte[] frame = Frame(cmd, payload);
                sender.Send(frame, frame.Length, new IPEndPoint(IPAddress.Loopback, 6175));
            }
        }

        /// <summary>A frame handed to the parser on the UI thread, as the receive thread does.</summary>
        public void Feed(int cmd, string payload)
        {
            Feed(Frame(cmd, payload));
        }

        public void Feed(byte[] frame)
        {
            // Skips the socket and calls the parser directly on the UI thread; an exception it
            // throws reaches the test through EndInvoke.
            Ui(() => Main.ABUDPSocket_Received(frame));
        }

        // ---- the UI thread ----

        public T Ui<T>(Func<T> f)
        {
            // Already on the UI thread, f runs inline: waiting on a BeginInvoke from that same
            // thread would never finish.
            if (!Main.InvokeRequired)
            {
                return f();
            }
            // A UI thread busy for more than 20 seconds fails the assertion; EndInvoke rethrows
            // any exception f threw.
            IAsyncResult r = Main.BeginInvoke(f);
            Assert.True(r.AsyncWaitHandle.WaitOne(20000), "the UI thread is blocked");
            return (T)Main.EndInvoke(r);
        }

        public void Ui(Action a)
        {
            Ui<object>(() => { a(); return null; });
        }

        /// <summary>For what opens a modal dialog: the call does not wait.</summary>
        public void Later(Action a)
        {
            // Nothing waits for the action, so its exceptions go to errors and fail the test in
            // Dispose.
            Main.BeginInvoke((Action)(() =>
            {
                try
                {
                    a();
                }
                catch (Exception ex)
                {
                    OnThreadException(null, new ThreadExceptionEventArgs(ex));
                }
            }));
        }

        /// <summary>
        /// Polls every 50 ms until the condition holds or ms runs out, so the default 20000 gives
        /// about 400 checks; it returns false rather than throwing, and callers assert.
        /// </summary>
        public bool Until(Func<bool> condition, int ms = 20000, bool onUi = true)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < ms)
            {
                if (onUi ? Ui(condition) : condition())
                {
                    return true;
                }
                Thread.Sleep(50);
            }
            return false;
        }

        public T Field<T>(string name)
        {
            // Read on the UI thread; a wrong T throws InvalidCastException there, rethrown here.
            return Ui(() => (T)R.Get(Main, name));
        }

        public ToolStripMenuItem Menu(string name)
        {
            // Reads the field on the calling thread with no marshalling.
            return (ToolStripMenuItem)R.Get(Main, name);
        }

        public bool MenusEnabled(bool server, bool folder, bool exit)
        {
            return Menu("ABPopMenu_ServerSetting").Enabled == server && Menu("ABPopMenu_SaveFolderSetting").Enabled == folder && Menu("ABPopMenu_Exit").Enabled == exit;
        }

        /// <summary>
        /// The enum field's name, such as "NONE".
        /// </summary>
        public string State { get { return Field<object>("ABCurDownloadState").ToString(); } }

        /// <summary>Restart cycle done, tray menus enabled, service running.</summary>
        public bool Idle()
        {
            // The state and menu check runs on the UI thread; the service check runs on the test
            // thread, since it does not touch the form.
            return Ui(() => R.Get(Main, "ABCurrentServiceState").ToString() == "INIT" && Menu("ABPopMenu_Exit").Enabled) && ServiceRunning();
        }

        public bool Ready()
        {
            return Until(Idle);
        }

        public void NetworkUp(bool up)
        {
            // The agent sees this only when NetControlled is true.
            File.WriteAllText(Path.Combine(Adapter, "operstate"), up ? "up\n" : "down\n");
        }

        public static T Find<T>() where T : Form
        {
            // Enumerating OpenForms throws InvalidOperationException when another thread opens or
            // closes a form meanwhile, so it retries up to five times and then gives null;
            // LastOrDefault takes the newest form that is not disposed.
            for (int i = 0; i < 5; i++)
            {
                try
                {
                    return Application.OpenForms.Cast<Form>().OfType<T>().LastOrDefault(f => !f.IsDisposed);
                }
                catch (InvalidOperationException)
                {
                }
            }
            return null;
        }

        /// <summary>
        /// Waits for a modal popup of type T (AutoBackup's or ABSetConfiguration's ABFormPopup) to be
        /// on screen, reads its message and presses its OK label, on the popup's own thread.
        /// </summary>
        public static string Answer<T>(int ms = 20000) where T : Form
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < ms)
            {
                T popup = Find<T>();
                if (popup != null)
                {
                    try
                    {
                        // Runs on the popup's own thread, which may differ from the agent's UI
                        // thread; a popup not yet visible and modal gives null, and polling goes
                        // on.
                        string text = (string)popup.Invoke((Func<string>)(() =>
                        {
                            if (!popup.Visible || !popup.Modal)
                            {
                                return null;
                            }
                            string message = ((Label)R.Get(popup, "ABLabel_Message")).Text;
                            R.Press(popup, "ABLabel_OK");
                            return message;
                        }));
                        if (text != null)
                        {
                            return text;
                        }
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
                Thread.Sleep(50);
            }
            throw new TimeoutException(typeof(T).FullName + " did not open");
        }

        // ---- shutting down ----

        public void Dispose()
        {
            // Only a loop that is still running is asked to close.
            if (ui.IsAlive)
            {
                try
                {
                    Ui(() =>
                    {
                        // The receiver is stopped and its socket closed first, so no frame opens a
                        // new dialog while the others close.
                        Main.ABReceiveStop = true;
                        ((UDPClass)R.Get(Main, "ABUDPClient")).UDPClient_Close();
                        // A snapshot, because closing forms changes OpenForms during the loop.
                        foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                        {
                            // Timers on every form, Main included, are stopped so none fires while
                            // shutting down.
                            StopTimers(f);
                            if (f != Main)
                            {
                                if (f.Modal)
                                {
                                    // Setting DialogResult ends a ShowDialog loop.
                                    f.DialogResult = DialogResult.Cancel;
                                }
                                f.Close();
                            }
                        }
                        var watcher = (FileSystemWatcher)R.Get(Main, "ABWatchFolder");
                        if (watcher != null)
                        {
                            watcher.EnableRaisingEvents = false;
                            watcher.Dispose();
                        }
                    });
                    Thread.Sleep(100);
                    // ExitThread ends this thread's message loop, which lets the Join below
                    // return.
                    Ui(() => { Main.Close(); Application.ExitThread(); });
                }
                catch (Exception)
                {
                }
            }
            // The service is stopped and the temp tree deleted before the asserts, so a failing
            // test still cleans up.
            bool ended = ui.Join(10000);
            var service = Service();
            if (service != null && service.Status == ServiceControllerStatus.Running)
            {
                service.Stop();
            }
            try
            {
                Directory.Delete(Tmp, true);
            }
            catch (IOException)
            {
            }
            Assert.True(ended, "the agent's message loop did not end");
            lock (errors)
            {
                Assert.True(errors.Count == 0, "exception on the UI thread: " + string.Join("\n", errors));
            }
        }

        /// <summary>
        /// GetFields with DeclaredOnly is asked at each level of the type chain, since private
        /// fields of a base class are not returned for the derived type.
        /// </summary>
        static void StopTimers(object owner)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    var timer = f.GetValue(owner) as System.Windows.Forms.Timer;
                    if (timer != null)
                    {
                        timer.Stop();
                    }
                }
            }
        }

        // ---- this thread's own /sys/class/net ----

        [DllImport("libc", SetLastError = true)]
        static extern int unshare(int flags);

        [DllImport("libc", SetLastError = true)]
        static extern int mount(string source, string target, string type, ulong flags, IntPtr data);

        /// <summary>
        /// Gives the calling thread (and the threads it starts) a private mount namespace in which
        /// the given folder stands at /sys/class/net. Needs CAP_SYS_ADMIN; false without it.
        /// </summary>
        static bool Isolate(string net)
        {
            // The Linux values of these flags.
            const int CLONE_FS = 0x200, CLONE_NEWNS = 0x20000;
            const ulong MS_BIND = 4096, MS_REC = 16384, MS_PRIVATE = 1 << 18;
            try
            {
                // unshare gives the thread its own mount namespace; remounting "/" recursively
                // private keeps the bind that follows from spreading to other namespaces; the bind
                // puts the test's folder over /sys/class/net. The chain stops at the first call
                // that fails.
                return unshare(CLONE_NEWNS | CLONE_FS) == 0
                    && mount("none", "/", null, MS_REC | MS_PRIVATE, IntPtr.Zero) == 0
                    && mount(net, "/sys/class/net", null, MS_BIND, IntPtr.Zero) == 0;
            }
            catch (Exception)
            {
                // E.g. libc or the entry point is not found, as on Windows.
                return false;
            }
        }
    }

    /// <summary>Private members, where a click, a timer or the OS reaches them.</summary>
    static class R
    {
        /// <summary>
        /// Instance and static members, public and not.
        /// </summary>
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Walks the base types, because GetField does not see private fields declared in a base
        /// class; a name found nowhere throws MissingFieldException.
        /// </summary>
        static FieldInfo FieldOf(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All);
                if (f != null)
                {
                    return f;
                }
            }
            throw new MissingFieldException(name);
        }

        public static object Get(object o, string name)
        {
            return FieldOf(o.GetType(), name).GetValue(o);
        }

        public static void Set(object o, string name, object value)
        {
            FieldInfo f = FieldOf(o.GetType(), name);
            // A string given for an enum field is parsed to that enum, so "NONE" can be set by
            // name.
            f.SetValue(o, f.FieldType.IsEnum && value is string ? Enum.Parse(f.FieldType, (string)value) : value);
        }

        public static object Call(object o, string name, params object[] args)
        {
            // Takes the first method with that name and parameter count; overloads with equal
            // counts are not told apart, and no match throws InvalidOperationException.
            MethodInfo m = o.GetType().GetMethods(All).First(x => x.Name == name && x.GetParameters().Length == args.Length);
            try
            {
                return m.Invoke(o, args);
            }
            catch (TargetInvocationException ex)
            {
                // Unwraps the reflection wrapper so the test sees the method's own exception,
                // though the rethrow starts a new stack trace.
                throw ex.InnerException;
            }
        }

        /// <summary>A mouse press on a label-button: its MouseDown event, as a click raises it.</summary>
        public static void Press(object form, string label)
        {
            try
            {
                // OnMouseDown is protected on Control, so it is called by reflection on the label:
                // left button, one click, at (1,1), no wheel delta. Only MouseDown handlers run,
                // not Click handlers.
                typeof(Control).GetMethod("OnMouseDown", All).Invoke(Get(form, label), new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }
    }
}
