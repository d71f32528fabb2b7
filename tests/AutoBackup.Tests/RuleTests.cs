/*
 * Feeds the agent raw frames as its receive thread would, to check which frames the parser drops
 * and how the download bars move. Agent.Frame builds a frame with its command field and payload,
 * Feed hands it over, and BackupTests.Bars reads the dialog's index, total and rate text back. The
 * language tests look up Korean source texts in LanguageSet and in the configuration tool's own
 * set, and show that tool's popup on a separate STA thread to read its German text.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace AutoBackup.Tests
{
    /// <summary>The parser's and the download dialog's rules, fed to the agent as its receive thread does.</summary>
    public class FrameRuleTests
    {
        /// <summary>
        /// Command codes placed in a frame's command field for the total, index, status and rate
        /// messages.
        /// </summary>
        const int TOTAL = 0x1A, INDEX = 0x1B, STATUS = 0x1C, RATE = 0x20;

        [Fact]
        public void ShortFramesAndBadPayloadLengthsAreDroppedAndUnknownCommandsIgnored()
        {
            using (var a = new Agent())
            {
                byte[] frame = Agent.Frame(TOTAL, "7");
                // Fifteen bytes end inside the four-byte payload length read at offset 12, so the
                // header is incomplete.
                a.Feed(frame.Take(15).ToArray());
                foreach (int length in new[] { 2, -1 })
                {
                    byte[] bad = (byte[])frame.Clone();
                    // Overwrites the payload length at offset 12 with one value that does not fit
                    // the payload and with a negative one.
                    BitConverter.GetBytes(length).CopyTo(bad, 12);
                    a.Feed(bad);
                }
                // An unknown command with a well-formed payload must change neither the state nor
                // the total.
                a.Feed(0x7777, "STATUS:0 POWER:1");
                Assert.Equal("NONE", a.State);
                Assert.Equal(0, a.Main.ABTotalDownloadCount);

                // The untouched frame is then accepted, which shows the earlier ones were dropped
                // and did not leave the parser stuck.
                a.Feed(frame);
                Assert.Equal("PREPARE", a.State);
                Assert.Equal(7, a.Main.ABTotalDownloadCount);
            }
        }

        [Fact]
        public void AnIndexNotAboveTheLastOneChangesNothing()
        {
            using (var a = new Agent())
            {
                a.Feed(STATUS, "STATUS:0 POWER:0");
                a.Feed(INDEX, "INDEX:2 TOTAL:3 POWER:0");
                a.Feed(RATE, "40");
                // Bars reads as "(index/total) index rate", so index 2 of 3 at 40 gives "(2/3) 2
                // 40".
                Assert.Equal("(2/3) 2 40", BackupTests.Bars(a));
                // An equal index and a lower one are both ignored, so the total stays 3 although
                // these frames carry 9.
                a.Feed(INDEX, "INDEX:2 TOTAL:9 POWER:1");
                a.Feed(INDEX, "INDEX:1 TOTAL:9 POWER:1");
                Assert.Equal("(2/3) 2 40", BackupTests.Bars(a));
                Assert.Equal(3, a.Main.ABTotalDownloadCount);
                Assert.Equal(ABFormMain.ABPOWERSTATUS.ON, a.Main.ABPCPowerStatus);
            }
        }

        [Fact]
        public void TheFileBarHoldsBackAJumpOfMoreThanHalfAgainTheLastStep()
        {
            using (var a = new Agent())
            {
                a.Feed(STATUS, "STATUS:0 POWER:0");
                a.Feed(INDEX, "INDEX:1 TOTAL:2 POWER:0");
                // Each entry is the rate fed, then the bar expected: 37 after 20 is held at 20, 30
                // after 36 keeps 36, and 100 and then 0 are shown as given.
                var steps = new[] { "10:10", "20:20", "37:20", "36:36", "30:36", "100:100", "0:0" };
                foreach (string step in steps)
                {
                    a.Feed(RATE, step.Split(':')[0]);
                    Assert.Equal("(1/2) 1 " + step.Split(':')[1], BackupTests.Bars(a));
                }
            }
        }
    }

    public class LanguageTests
    {
        [Fact]
        public void KoreanTextGivesEachLanguagesTextAndUnknownTextGivesEmpty()
        {
            var set = new LanguageSet();
            set.Init();
            // The expected texts follow the order of strLanguageName, and the Korean key itself is
            // the first language's text.
            Assert.Equal(new[] { "백업이 완료되었습니다.", "Backup complete", "Sauvegarde effectuée", "Backup komplett", "Copia de seguridad completada", "Backup completo", "完成备份。", "備份已完成", "バックアップ完了", "Копирование завершено" },
                set.strLanguageName.Select(name => set.SearchLabel("백업이 완료되었습니다.", name)));
            // The last text has its own place in every language.
            Assert.Equal(new[] { "Insert the memory card directly to the PC.", "Вставьте карту памяти в ПК." },
                new[] { "en", "ru" }.Select(name => set.SearchLabel("해당 기기의 메모리 카드를 PC에 직접 삽입하세요.", name)));
            // An unknown key gives an empty string, not the key.
            Assert.Equal("", set.SearchLabel("no such text", "en"));
            // The second UAC step asks to set notifications back to always.
            Assert.Contains("Toujours me prévenir", set.SearchLabel("2. 프로그램을 사용하지 않을때는 보안을 위해 사용자 계정 컨트롤을 항상알림으로 재변경 바랍니다.", "fr"));
        }

        [Fact]
        public void CultureNamesFallBackToTheShortCodeAndThenToEnglish()
        {
            var set = new LanguageSet();
            set.Init();
            // SearchName matches only whole names: "fr-FR" is not one, GetName cuts it to "fr",
            // keeps "zh_CHT" whole, and gives Dutch a name the set does not hold.
            Assert.False(set.SearchName("fr-FR"));
            Assert.Equal("fr", set.GetName("fr-FR"));
            Assert.True(set.SearchName("fr"));
            Assert.Equal("zh_CHT", set.GetName("zh_CHT"));
            Assert.False(set.SearchName(set.GetName("nl-NL")));
        }

        /// <summary>ABSetConfiguration's popup, shown modally in German and answered.</summary>
        static string Show(Func<Form> popup)
        {
            // The popup is built and shown modally on its own STA thread, so the test thread stays
            // free to answer it; Join then proves the dialog closed.
            var thread = new Thread(() => popup().ShowDialog());
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            string text = Agent.Answer<ABSetConfiguration.ABFormPopup>();
            Assert.True(thread.Join(10000));
            return text;
        }

        [Fact]
        public void SetConfigurationPopupShowsEachVariantTranslated()
        {
            var set = new ABSetConfiguration.LanguageSet();
            set.Init();
            // LabelSet[0] is the Korean list, and entries 32, 33 and 36 are picked by position, so
            // reordering that list changes what these checks read.
            var korean = set.LabelSet[0].strLabelList;
            Assert.Contains("Toujours me prévenir", set.SearchLabel(korean[36], "fr"));
            Assert.Equal("Netzw.-Verb. getrennt", Show(() => new ABSetConfiguration.ABFormPopup(set, "de", "네트워크 연결이 해제되었습니다.")));
            // The extra path argument comes after the translated text, a blank line and "Pfad:".
            Assert.EndsWith("Zugriff.\n\nPfad: /opt/AutoBackup", Show(() => new ABSetConfiguration.ABFormPopup(set, "de", korean[32], "/opt/AutoBackup")));
            // An array of keys gives their translations joined by "\n".
            Assert.Equal("Sie müssen über Administratorrechte verfügen, um den Auto-Backup-Ordner ändern zu können.\nServernamen eingeben.",
                Show(() => new ABSetConfiguration.ABFormPopup(set, "de", new[] { korean[33], "서버 이름을 입력하세요." })));
        }
    }
}
