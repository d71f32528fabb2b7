/*
 * Builds fake memory cards as temp folders holding SYSTEM/DEVICE.XML and drives the agent's card
 * handling by reflection, to check which cards get the server description file. The test first
 * waits until the agent knows its UDN and server name. It then offers four folders to the agent's
 * own device check and adds only the accepted ones to its drive list before calling
 * SaveMACAddress. The written ini must hold the MAC, UDN and friendly name, in that order, with
 * CRLF line ends. A second pass blanks the server name to show that a card found too early stays
 * listed until the name returns.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace AutoBackup.Tests
{
    public class CardTests
    {
        /// <summary>
        /// Returns the folder with a trailing '/' so it reads as a drive root. The device text is
        /// pasted unescaped into the Device element, which lets a test pass cut-off XML such as
        /// "&lt;ModelName".
        /// </summary>
        static string Card(Agent a, string name, string device)
        {
            string root = Path.Combine(a.Tmp, name);
            Directory.CreateDirectory(Path.Combine(root, "SYSTEM"));
            File.WriteAllText(Path.Combine(root, "SYSTEM", "DEVICE.XML"), "<?xml version=\"1.0\"?><SDP><Device>" + device + "</Device></SDP>");
            return root + "/";
        }

        [Fact]
        public void SaveMacAddressWritesTheServerFileOnAnAutobackupCardOnly()
        {
            using (var a = new Agent())
            {
                Assert.True(a.Ready());
                // The UDN comes at once, the server name on the first 5-second request.
                Assert.True(a.Until(() => a.Field<string>("ABUDNInformation") != "" && a.Field<string>("ABServerName") != ""));
                string card = Card(a, "card", "<ModelName value=\"QUAVILOR CAMERA\"/><Autobackup value=\"TRUE\"/>");
                // The rejected cards cover an Autobackup flag of FALSE, a model with no flag at
                // all, and XML that cannot be parsed; none of them may get a dlna_web_root folder.
                string[] others = { Card(a, "other", "<ModelName value=\"QUAVILOR CAMERA\"/><Autobackup value=\"FALSE\"/>"), Card(a, "phone", "<ModelName value=\"PHONE\"/>"), Card(a, "broken", "<ModelName") };

                // The removable drives Windows would list: the folders the program accepts.
                a.Later(() =>
                {
                    var drives = (List<string>)R.Get(a.Main, "ABUSBDriveName");
                    foreach (string drive in new[] { card, others[0], others[1], others[2] })
                    {
                        // Only folders that pass the agent's own check go into ABUSBDriveName, so
                        // the list holds just what a drive scan would accept.
                        if ((bool)R.Call(a.Main, "ExistQuavilorAutobackupDeviceXML", drive))
                        {
                            drives.Add(drive);
                        }
                    }
                    R.Call(a.Main, "SaveMACAddress");
                });
                Assert.Equal("Server information saved.", Agent.Answer<ABFormPopup>());
                string[] info = Agent.ServiceInfo();
                // With a test-controlled network the MAC is a fixed value; otherwise any uppercase
                // hex with colons matches. The UDN and friendly name come from the service and are
                // escaped, since they may contain regex characters.
                Assert.Matches("^MacAddr=" + (a.NetControlled ? "02:AB:CD:00:00:01" : "[0-9A-F:]*") + "\r\nUDN=" + Regex.Escape(info[0]) + "\r\nfriendlyName=" + Regex.Escape(info[1]) + "\r\nWOLSupport=1\r\nServerFlag=1$",
                    File.ReadAllText(Path.Combine(card, "dlna_web_root", "QUAVILORAutoBackupDESC.ini")));
                foreach (string other in others)
                {
                    Assert.False(Directory.Exists(Path.Combine(other, "dlna_web_root")), other);
                }

                // A card found before the server name is known waits for it; the drive timer's
                // ticks meanwhile keep it.
                string name = a.Field<string>("ABServerName"), late = Card(a, "late", "<ModelName value=\"QUAVILOR CAMCORDER\"/><Autobackup value=\"TRUE\"/>");
                // All steps run in one UI-thread block: the empty name stops SaveMACAddress from
                // writing, the timer tick must not drop the late card, and the name is back before
                // the block returns, so the card is written on a later pass.
                a.Ui(() =>
                {
                    R.Set(a.Main, "ABServerName", "");
                    ((List<string>)R.Get(a.Main, "ABUSBDriveName")).Add(late);
                    R.Call(a.Main, "SaveMACAddress");
                    R.Call(a.Main, "ABTimer_DetectUSBDrive", null, System.EventArgs.Empty);
                    R.Set(a.Main, "ABServerName", name);
                });
                Assert.Equal("Server information saved.", Agent.Answer<ABFormPopup>());
                Assert.True(File.Exists(Path.Combine(late, "dlna_web_root", "QUAVILORAutoBackupDESC.ini")));
            }
        }
    }
}
