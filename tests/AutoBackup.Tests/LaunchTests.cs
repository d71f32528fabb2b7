/*
 * Starts the agent once through Program.Main, in French and with no service installed, and shares
 * it between both tests as a class fixture. The fixture records at construction whether the intro
 * form was showing while the service was still down. One test waits for the intro to close and
 * reads the tray menu texts. The other runs the entry point again on a Dutch STA thread and
 * expects only the running popup, with the first main form still the open one.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace AutoBackup.Tests
{
    /// <summary>The agent as Program.Main starts it, with no service installed yet, in French.</summary>
    public sealed class LaunchedAgent : IDisposable
    {
        public readonly Agent A = new Agent(service: "none", culture: "fr-FR", viaMain: true);
        public readonly bool IntroWhileServiceDown;

        public LaunchedAgent()
        {
            // Sampled in the constructor, right after launch, because the intro closes once the
            // service runs; a check made later in a test would miss it.
            IntroWhileServiceDown = A.Field<Form>("ABIntrodutionForm").Visible && !A.ServiceRunning();
        }

        public void Dispose()
        {
            A.Dispose();
        }
    }

    public class LaunchTests : IClassFixture<LaunchedAgent>
    {
        readonly LaunchedAgent launched;

        public LaunchTests(LaunchedAgent launched)
        {
            this.launched = launched;
        }

        [Fact]
        public void StartTranslatesTheTrayMenuAndClosesTheIntroOnceTheServiceRuns()
        {
            Agent a = launched.A;
            Assert.True(launched.IntroWhileServiceDown, "the intro is not up while the service is being installed");
            Assert.True(a.Until(() => a.Field<Form>("ABIntrodutionForm").IsDisposed), "the intro did not close");
            Assert.True(a.ServiceRunning());
            Assert.True(a.Ready());
            // The backup-location item has no French text here, so it stays in English among the
            // translated ones.
            Assert.Equal(new[] { "Attribution nom serveur", "Changer l'emplacement de sauvegarde", "Open backup location", "Fin" },
                a.Ui(() => new[] { a.Menu("ABPopMenu_ServerSetting").Text, a.Menu("ABPopMenu_SaveFolderSetting").Text, a.Menu("ABPopMenu_OpenBackupDir").Text, a.Menu("ABPopMenu_Exit").Text }));
        }

        [Fact]
        public void SecondLaunchShowsTheRunningPopupAndStartsNoSecondAgent()
        {
            Exception error = null;
            var second = new Thread(() =>
            {
                try
                {
                    // Runs the program's entry point again in the same process, as a second launch
                    // would.
                    typeof(ABFormMain).Assembly.EntryPoint.Invoke(null, new object[0]);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            // Dutch is not among the languages, so the popup is expected in English.
            second.CurrentCulture = new CultureInfo("nl-NL");
            // WinForms needs an STA thread to show the popup.
            second.SetApartmentState(ApartmentState.STA);
            second.Start();
            Assert.Equal("PC auto backup is running...", Agent.Answer<ABFormPopup>());
            // Main must return within ten seconds after the popup is answered, so the second
            // launch ends instead of running its own message loop.
            Assert.True(second.Join(10000));
            Assert.Null(error);
            // Find must still return the fixture's form, so no second main form was created.
            Assert.Same(launched.A.Main, Agent.Find<ABFormMain>());
        }
    }
}
