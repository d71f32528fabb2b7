/*
 * Checks the upload folder stored in configInfo.ini, the tray's save-location and server-name
 * dialogs, and the folder watcher, each against a running agent. "Not Specified" and a missing
 * file both become Pictures\AutoBackup under the test home; it is written back under [Upload
 * Folder] with other sections kept, and the folder is made. Dialogs are driven by setting their
 * text boxes and pressing OK by reflection, and popups are read and closed with Agent.Answer. A
 * saved or followed folder restarts the service, seen as a new service pid.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace AutoBackup.Tests
{
    /// <summary>The upload folder in configInfo.ini, the tray's setting dialogs and the folder watcher.</summary>
    public class SettingsTests
    {
        [Fact]
        public void NotSpecifiedBecomesMyPicturesAutoBackupWrittenBackWithTheOtherLinesKept()
        {
            using (var a = new Agent("[Program Running Status]\r\n1\r\n[Upload Folder]\r\nNot Specified\r\n[Other]\r\nkeep\r\n"))
            {
                // The folder is joined with a literal "\\", so the stored path can mix separators;
                // the test compares against the same string.
                string folder = Path.Combine(a.Home, "Pictures") + "\\AutoBackup";
                Assert.Equal(folder, a.Main.ABFolderName);
                Assert.StartsWith("[Program Running Status]\r\n1\r\n[Upload Folder]\r\n" + folder + "\r\n[Other]\r\nkeep\r\n", File.ReadAllText(Agent.Config));
                Assert.True(Directory.Exists(Path.Combine(a.Home, "Pictures", "AutoBackup")));
            }
            // No configInfo.ini at all: the same default, in a new file.
            using (var a = new Agent(null))
            {
                string folder = Path.Combine(a.Home, "Pictures") + "\\AutoBackup";
                Assert.Equal(folder, a.Main.ABFolderName);
                Assert.Contains("[Upload Folder]\r\n" + folder + "\r\n", File.ReadAllText(Agent.Config));
                Assert.True(Directory.Exists(Path.Combine(a.Home, "Pictures", "AutoBackup")));
            }
        }

        [Fact]
        public void ChangeSaveLocationRefusesAMissingFolderAndSavesAnExistingOneThenRestartsTheService()
        {
            using (var a = new Agent())
            {
                Assert.True(a.Ready());
                string before = File.ReadAllText(Agent.Config), pid = a.ServicePid();
                a.Ui(() => a.Menu("ABPopMenu_SaveFolderSetting").PerformClick());
                var dialog = a.Field<ABFormSavePosition>("ABSaveFolderDlg");
                var box = (TextBox)R.Get(dialog, "ABTextBox_FolderName");
                // The dialog opens holding the current save folder.
                Assert.Equal(a.Main.ABFolderName, a.Ui(() => box.Text));

                a.Later(() => { box.Text = a.Tmp + "/photos\\Missing"; R.Press(dialog, "ABButton_OK"); });
                Assert.Equal("Select the correct folder.", Agent.Answer<ABFormPopup>());
                // A refused folder leaves configInfo.ini byte for byte as it was.
                Assert.Equal(before, File.ReadAllText(Agent.Config));

                string folder = a.Tmp + "/photos\\Backup";
                Directory.CreateDirectory(Path.Combine(a.Tmp, "photos", "Backup"));
                a.Ui(() => { box.Text = folder; R.Press(dialog, "ABButton_OK"); });
                Assert.StartsWith("[Upload Folder]\r\n" + folder + "\r\n", File.ReadAllText(Agent.Config));
                // After a successful OK the dialog field is cleared.
                Assert.Null(a.Field<Form>("ABSaveFolderDlg"));
                Assert.True(a.Until(() => a.ServicePid() != pid && a.Idle()), "the service was not restarted");

                // A path with '/' only, as the folder browser gives it here.
                string browsed = a.Tmp + "/photos/Browsed";
                Directory.CreateDirectory(browsed);
                a.Ui(() => a.Menu("ABPopMenu_SaveFolderSetting").PerformClick());
                dialog = a.Field<ABFormSavePosition>("ABSaveFolderDlg");
                a.Ui(() => { ((TextBox)R.Get(dialog, "ABTextBox_FolderName")).Text = browsed; R.Press(dialog, "ABButton_OK"); });
                Assert.StartsWith("[Upload Folder]\r\n" + browsed + "\r\n", File.ReadAllText(Agent.Config));
                // The watcher watches the parent folder and keeps the last segment as the name, so
                // deleting or renaming the save folder itself is seen: ".../photos/Browsed" gives
                // path ".../photos" and name "Browsed".
                Assert.Equal(a.Tmp + "/photos", a.Field<FileSystemWatcher>("ABWatchFolder").Path);
                Assert.Equal("Browsed", a.Field<string>("ABDownloadFolderName"));
                Assert.Null(a.Field<Form>("ABSaveFolderDlg"));
            }
        }

        [Fact]
        public void ServerNameRefusesAnEmptyNameAndSendsTheNameWhoseReplySetsIt()
        {
            using (var a = new Agent())
            {
                Assert.True(a.Ready());
                Agent.Send(0x0D, "Old-Name");
                Assert.True(a.Until(() => a.Menu("ABPopMenu_ServerSetting").Enabled));
                // From here the test answers in the service's place, to see the frame itself.
                Agent.Service().Stop();
                // With the service stopped, the test binds loopback port 6155 itself and receives
                // the frames the agent sends to the service.
                using (var service = new UdpClient(new IPEndPoint(IPAddress.Loopback, 6155)))
                {
                    service.Client.ReceiveTimeout = 10000;
                    a.Ui(() => a.Menu("ABPopMenu_ServerSetting").PerformClick());
                    var dialog = a.Field<ABFormServerSetting>("ABServerSettingDlg");
                    var box = (TextBox)R.Get(dialog, "ABTextBox_ServerName");
                    Assert.Equal("Old-Name", a.Ui(() => box.Text));

                    a.Later(() => { box.Text = ""; R.Press(dialog, "ABButton_OK"); });
                    Assert.Equal("Enter the server name.", Agent.Answer<ABFormPopup>());

                    a.Ui(() => { box.Text = "Studio"; R.Press(dialog, "ABButton_OK"); });
                    IPEndPoint from = null;
                    byte[] frame;
                    // Frames other than command 0x0E, read from offset 4, are skipped.
                    do
                    {
                        frame = service.Receive(ref from);
                    }
                    while (BitConverter.ToInt32(frame, 4) != 0x0E);
                    // The frame is 64 bytes; the length at offset 12 is 6, the six letters of
                    // "Studio", and the name starts at offset 16 followed by a zero byte.
                    Assert.Equal(64, frame.Length);
                    Assert.Equal(6, BitConverter.ToInt32(frame, 12));
                    Assert.Equal("Studio\0", Encoding.ASCII.GetString(frame, 16, 7));
                }
                // Pressing OK only sends the name; the field changes when a 0x0E reply arrives,
                // and it takes the reply's name.
                Agent.Send(0x0E, "Studio-2");
                Assert.True(a.Until(() => a.Field<string>("ABServerName") == "Studio-2"));
            }
        }

        [Fact]
        public void WatcherMakesADeletedSaveFolderAgainAndFollowsARenamedOneIntoConfigInfo()
        {
            using (var a = new Agent("[Upload Folder]\r\n{tmp}/saves\\Backup\r\n"))
            {
                Assert.True(a.Ready());
                string folder = Path.Combine(a.Tmp, "saves", "Backup"), pid = a.ServicePid();
                Directory.Delete(folder);
                // The watcher makes the deleted folder again, with no restart checked here.
                Assert.True(a.Until(() => Directory.Exists(folder), 10000, false), "the deleted folder was not made again");

                Directory.Move(folder, Path.Combine(a.Tmp, "saves", "Renamed"));
                // The renamed path keeps the written form "/saves\\Renamed", and configInfo.ini
                // and ABFolderName follow it.
                string renamed = a.Tmp + "/saves\\Renamed";
                Assert.True(a.Until(() => File.ReadAllText(Agent.Config).StartsWith("[Upload Folder]\r\n" + renamed + "\r\n"), 10000, false));
                Assert.Equal(renamed, a.Main.ABFolderName);
                Assert.True(a.Until(() => a.ServicePid() != pid && a.Idle()), "the service was not restarted");
            }
        }
    }
}
