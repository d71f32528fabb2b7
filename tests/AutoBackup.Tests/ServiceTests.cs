using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceProcess;
using Xunit;

namespace AutoBackup.Tests
{
    /// <summary>The service cycle's branches and the configuration tool's notices through the service.</summary>
    public class ServiceTests
    {
        [Fact]
        public void ConfigEnableOffOnConfigChangedAndExitAppComeThroughTheService()
        {
            using (var a = new Agent())
            {
                Assert.True(a.Ready());
                string pid = a.ServicePid(), marker = Path.Combine(Agent.Dir, "MediaRoot", "Database", "files.txt");
                File.WriteAllText(marker, "");

                Agent.Wiselink("config-enable", "0");
                Assert.True(a.Until(() => a.MenusEnabled(false, false, false)));
                // While the tool edits, neither the file is read nor a server name enables its menu.
                Agent.Send(0x0D, "Tool-Edit");
                Assert.True(a.Until(() => a.Field<string>("ABServerName") == "Tool-Edit" && a.MenusEnabled(false, false, false)));
                File.WriteAllText(Agent.Config, "[Upload Folder]\r\n" + a.Tmp + "/edited\\Backup\r\n");
                // The database is the service's, beside the program, whatever the current folder.
                Environment.CurrentDirectory = a.Tmp;
                Agent.Wiselink("config-changed", "1");
                Assert.True(a.Until(() => a.Field<object>("ABCurrentServiceState").ToString() != "INIT"));
                Assert.Equal(Path.Combine(a.Home, "Pictures") + "\\AutoBackup", a.Main.ABFolderName);

                Agent.Wiselink("config-enable", "1");
                Assert.True(a.Until(() => a.Main.ABFolderName == a.Tmp + "/edited\\Backup"));
                Assert.True(a.Until(() => a.ServicePid() != pid && a.Idle()), "the service was not restarted");
                Assert.False(File.Exists(marker), "the service's database was not removed");
                Assert.True(Directory.Exists(Path.Combine(a.Tmp, "edited", "Backup")));

                // A database folder that is not there is nothing to remove.
                pid = a.ServicePid();
                Directory.Delete(Path.GetDirectoryName(marker), true);
                Agent.Wiselink("config-changed", "1");
                Assert.True(a.Until(() => a.ServicePid() != pid && a.Idle()), "the service was not restarted");

                Agent.Wiselink("exit-app");
                Assert.True(a.Until(() => a.Exited, 10000, false), "the agent did not exit");
                new UdpClient(new IPEndPoint(IPAddress.Any, 6175)).Close();
            }
        }

        [Fact]
        public void AStoppedServiceIsStartedWithoutANewInstall()
        {
            using (var a = new Agent(service: "installed"))
            {
                Assert.True(a.Ready());
                Assert.Equal(2000, File.GetLastWriteTimeUtc(a.ServiceFile).Year);
            }
        }

        [Fact]
        public void ThreeFailedStartsRemoveAndInstallTheServiceAgain()
        {
            using (var a = new Agent(service: "installed"))
            {
                // The stand-in never reports StartPending: two failed starts so far, the last one pending.
                a.Ui(() => { R.Set(a.Main, "prevStatus", ServiceControllerStatus.StartPending); R.Set(a.Main, "pendingCount", 2); });
                Assert.True(a.Ready());
                Assert.NotEqual(2000, File.GetLastWriteTimeUtc(a.ServiceFile).Year);
                Assert.Equal(0, a.Field<int>("pendingCount"));
            }
        }
    }
}
