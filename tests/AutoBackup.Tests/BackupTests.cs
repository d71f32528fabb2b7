/*
 * Takes a camera backup through the agent and checks its dialogs, progress bars, tray menus and
 * download state along the way. One test sends frames straight to the agent's UDP port with
 * Agent.Send; the others run the service executable through Agent.Wiselink with camera arguments
 * and wait for the dialogs that follow. Each test starts its own Agent, waits until it is idle,
 * and presses dialog buttons through R on the UI thread.
 */
using System.IO;
using System.Windows.Forms;
using Autobackup.Progressbar;
using Xunit;

namespace AutoBackup.Tests
{
    /// <summary>A camera's backup as the agent shows it: frames from the service, and the dialogs.</summary>
    public class BackupTests
    {
        /// <summary>
        /// Command codes put in the frame's first field by Agent.Send.
        /// </summary>
        const int TOTAL = 0x1A, INDEX = 0x1B, STATUS = 0x1C, RATE = 0x20;

        /// <summary>The download dialog's count label, batch bar and file bar, as "(n/N) batch file".</summary>
        internal static string Bars(Agent a)
        {
            // For example "(1/3) 1 0": count label, batch bar value, file bar value; "none" while
            // the download dialog field is null.
            return a.Ui(() =>
            {
                var d = (Form)R.Get(a.Main, "ABDownloadDlg");
                return d == null ? "none" : ((Label)R.Get(d, "ABLabel_DownloadCount")).Text + " " + ((ColorProgressBar)R.Get(d, "PrgsTotalTransfer")).Value + " " + ((ColorProgressBar)R.Get(d, "PrgsFileTransfer")).Value;
            });
        }

        internal static bool Shown(Agent a, string dialog)
        {
            // Reads fields directly, so it is called inside Until, which runs it on the UI thread.
            var d = (Form)R.Get(a.Main, dialog);
            return d != null && d.Visible;
        }

        static string Camera(Agent a, int files)
        {
            // Under Tmp, so Dispose removes it; calling again reuses the folder and rewrites
            // IMG_0.JPG, IMG_1.JPG and so on.
            string folder = Path.Combine(a.Tmp, "camera");
            Directory.CreateDirectory(folder);
            for (int i = 0; i < files; i++)
            {
                File.WriteAllText(Path.Combine(folder, "IMG_" + i + ".JPG"), "photo " + i);
            }
            return folder;
        }

        [Fact]
        public void ProgressLeadsThroughPrepareDownloadAndCompletionWithBarsAndCountFollowing()
        {
            using (var a = new Agent())
            {
                Assert.True(a.Ready());
                Agent.Send(STATUS, "STATUS:0 POWER:0");
                // STATUS:0 opens the prepare dialog and disables all three tray menus.
                Assert.True(a.Until(() => Shown(a, "ABPrepareDownloadDlg") && a.MenusEnabled(false, false, false)));
                Agent.Send(TOTAL, "3");
                Agent.Send(INDEX, "INDEX:0 TOTAL:3 POWER:0");
                // TOTAL and INDEX:0 replace the prepare dialog with the download dialog and clear
                // the prepare dialog field.
                Assert.True(a.Until(() => Shown(a, "ABDownloadDlg") && R.Get(a.Main, "ABPrepareDownloadDlg") == null));
                Assert.Equal("(0/3) 0 0", Bars(a));
                Agent.Send(RATE, "10");
                Agent.Send(RATE, "20");
                // After RATE 10 then 20 the file bar is 20, the last value, not 30, their sum.
                Assert.True(a.Until(() => Bars(a) == "(0/3) 0 20"), Bars(a));
                Agent.Send(INDEX, "INDEX:1 TOTAL:3 POWER:0");
                // INDEX:1 moves the count to (1/3) and the batch bar to 1, and resets the file bar
                // to 0.
                Assert.True(a.Until(() => Bars(a) == "(1/3) 1 0"), Bars(a));
                Agent.Send(RATE, "10");
                Assert.True(a.Until(() => Bars(a) == "(1/3) 1 10"), Bars(a));
                Agent.Send(INDEX, "INDEX:2 TOTAL:3 POWER:0");
                Assert.True(a.Until(() => Bars(a) == "(2/3) 2 0"), Bars(a));

                Agent.Send(STATUS, "STATUS:2 POWER:0");
                // STATUS:2 closes the download dialog, opens the PC-on dialog and enables all
                // three menus again.
                Assert.True(a.Until(() => Shown(a, "ABDownloadPCOnDlg") && Bars(a) == "none" && a.MenusEnabled(true, true, true)));
                a.Ui(() => R.Press(R.Get(a.Main, "ABDownloadPCOnDlg"), "ABButton_OK"));
                Assert.Null(a.Field<Form>("ABDownloadPCOnDlg"));
                Assert.Equal("NONE", a.State);
            }
        }

        [Fact]
        public void EndWithPowerOffOpensThePCOffDialogWhoseEndNowReachesWin32Shutdown()
        {
            using (var a = new Agent())
            {
                Assert.True(a.Ready());
                // Closed with its close box, the dialog stops its countdown and the agent keeps the PC on.
                Agent.Wiselink("camera", Camera(a, 2), "-off", "-delay", "200");
                Assert.True(a.Until(() => Shown(a, "ABDownloadPCOffDlg")), "no PC-off dialog");
                var closed = a.Field<Form>("ABDownloadPCOffDlg");
                a.Ui(() => closed.Close());
                // The countdown timer is stopped once the dialog closes.
                Assert.False(((Timer)R.Get(closed, "ABShutDownTimer")).Enabled);
                Assert.Null(a.Field<Form>("ABDownloadPCOffDlg"));
                Assert.Equal("NONE", a.State);

                Agent.Wiselink("camera", Camera(a, 2), "-off", "-delay", "200");
                Assert.True(a.Until(() => Shown(a, "ABDownloadPCOffDlg")), "no PC-off dialog");
                // The log must not exist before the press, so what is read afterwards was written
                // by this press.
                Assert.False(File.Exists(a.ShutdownLog));
                a.Ui(() => R.Press(R.Get(a.Main, "ABDownloadPCOffDlg"), "ABButton_PowerOff"));
                // The whole file is compared, so exactly one shutdown request is expected.
                Assert.Equal("Win32Shutdown Flags=1 Reserved=0\n", File.ReadAllText(a.ShutdownLog));
                Assert.Null(a.Field<Form>("ABDownloadPCOffDlg"));
            }
        }

        [Fact]
        public void CameraCancelOpensTheCancelDialogAndOkReturnsToIdleWhileTheUsersCancelRestartsTheService()
        {
            using (var a = new Agent())
            {
                Assert.True(a.Ready());
                string camera = Camera(a, 5);
                Agent.Wiselink("camera", camera, "-delay", "400");
                Assert.True(a.Until(() => Shown(a, "ABDownloadDlg")));
                Agent.Wiselink("camera-cancel");
                Assert.True(a.Until(() => Shown(a, "ABDownloadCancelDlg") && R.Get(a.Main, "ABDownloadDlg") == null), "no cancel dialog");
                a.Ui(() => R.Press(R.Get(a.Main, "ABDownloadCancelDlg"), "ABButton_OK"));
                Assert.Null(a.Field<Form>("ABDownloadCancelDlg"));
                Assert.Equal("NONE", a.State);
                Assert.True(a.Ui(() => a.MenusEnabled(true, true, true)));

                // A different pid together with Idle afterwards shows the service was restarted
                // and the agent settled.
                string pid = a.ServicePid();
                Agent.Wiselink("camera", camera, "-delay", "60000");
                Assert.True(a.Until(() => Shown(a, "ABPrepareDownloadDlg")));
                a.Ui(() => R.Press(R.Get(a.Main, "ABPrepareDownloadDlg"), "ABButton_Cancel"));
                Assert.Null(a.Field<Form>("ABPrepareDownloadDlg"));
                Assert.True(a.Until(() => a.ServicePid() != pid && a.Idle()), "the service was not restarted");
            }
        }

        [Fact]
        public void NetworkLostDuringABackupShowsThePopupThenIdlesAndRestartsTheService()
        {
            using (var a = new Agent())
            {
                // Without the private mount, NetworkUp below would not reach the agent's thread.
                Assert.True(a.NetControlled, "the test needs CAP_SYS_ADMIN to give the agent's thread its own /sys/class/net");
                Assert.True(a.Ready());
                string pid = a.ServicePid();
                Agent.Wiselink("camera", Camera(a, 1), "-delay", "60000");
                Assert.True(a.Until(() => Shown(a, "ABPrepareDownloadDlg")));
                // Only the agent's thread sees operstate go down.
                a.NetworkUp(false);
                // Answer reads the popup's message and presses its OK label.
                Assert.Equal("Network disconnected", Agent.Answer<ABFormPopup>());
                Assert.True(a.Until(() => a.State == "NONE" && R.Get(a.Main, "ABPrepareDownloadDlg") == null));
                Assert.True(a.Until(() => a.ServicePid() != pid && a.Idle()), "the service was not restarted");
            }
        }
    }
}
