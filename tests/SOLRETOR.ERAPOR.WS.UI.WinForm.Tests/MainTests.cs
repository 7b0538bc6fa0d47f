/*
 * Builds the Main form over a freshly written config file and drives it as a user would, reading
 * its private controls and calling its private handlers through ConfigFile. The tests cover
 * filling the fields at start, saving and reloading, refusals to save, the service status shown
 * after each timer tick, and following the log file through the form's FileSystemWatcher. Tests
 * that change the service's running or installed state put it back in a finally block, so later
 * tests start from a stopped, installed service.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Windows.Forms;
using SolretorSystem;
using Xunit;

namespace SOLRETOR.ERAPOR.WS.UI.WinForm.Tests
{
    public class MainTests
    {
        /// <summary>
        /// Interval, SendTimeout and SqlCommandTimeout differ from the defaults 5000, 10000 and
        /// 30000, so the loaded values prove these keys were actually read.
        /// </summary>
        private const string Keys = "    <add key=\"Host\" value=\"127.0.0.1\" />\n    <add key=\"Port\" value=\"40000\" />\n"
            + "    <add key=\"Identity\" value=\"ERAPOR\" />\n    <add key=\"Interval\" value=\"7000\" />\n"
            + "    <add key=\"SendTimeout\" value=\"20000\" />\n    <add key=\"SqlCommandTimeout\" value=\"45000\" />\n";

        /// <summary>
        /// By default LogFilePath is empty, which leaves the log field blank, and saving rejects a
        /// blank field. Tests that save therefore fill that field first.
        /// </summary>
        private static ConfigFile Config(string logPath = "")
        {
            return new ConfigFile("Data Source=127.0.0.1,14330;Initial Catalog=ERAPOR;User ID=sa;Password=pw",
                Keys + "    <add key=\"LogFilePath\" value=\"" + logPath + "\" />\n");
        }

        private static string Text(Main main, string control)
        {
            return ConfigFile.Field<Control>(main, control).Text;
        }

        private static decimal Number(Main main, string control)
        {
            return ConfigFile.Field<NumericUpDown>(main, control).Value;
        }

        /// <summary>
        /// Calls the timer handler directly instead of waiting for the timer; the handler refreshes
        /// the service status and the menu.
        /// </summary>
        private static void Tick(Main main)
        {
            ConfigFile.Click(main, "_timer_OnTick");
        }

        /// <summary>
        /// Each log gets its own new temporary folder, so one test never sees another test's file,
        /// even though the file is always named ERAPOR.log.
        /// </summary>
        private static string NewLog(string text)
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            string log = Path.Combine(folder, "ERAPOR.log");
            File.WriteAllText(log, text);
            return log;
        }

        /// <summary>
        /// Calls the watcher's Changed handler by hand for ERAPOR.log in the log's folder, so the
        /// test need not wait for a file system event.
        /// </summary>
        private static void Changed(Main main, string log)
        {
            ConfigFile.Click(main, "_watcher_OnChange", new FileSystemEventArgs(WatcherChangeTypes.Changed, Path.GetDirectoryName(log), "ERAPOR.log"));
        }

        [Fact]
        public void StartFillsEveryFieldFromTheConfigFile()
        {
            // The test never creates the log's folder, so the field must be filled from the config
            // value alone.
            using (Config("/tmp/yok/ERAPOR.log"))
            using (var main = new Main(new LisansServisi()))
            {
                Assert.Equal("127.0.0.1,14330", Text(main, "tbSqlDataSource"));
                Assert.Equal("sa", Text(main, "tbSqlUserId"));
                Assert.Equal("pw", Text(main, "tbSqlPassword"));
                Assert.Equal("ERAPOR", Text(main, "tbSqlInitialCatalog"));
                Assert.Equal("127.0.0.1", Text(main, "tbSocketServerIP"));
                Assert.Equal(40000, Number(main, "nudSocketPort"));
                Assert.Equal("ERAPOR", Text(main, "tbSocketIdentity"));
                Assert.Equal(7000, Number(main, "nudTryConnectionDelay"));
                Assert.Equal(20000, Number(main, "nudSendDataTimeout"));
                Assert.Equal(45000, Number(main, "nudSqlCommandTimeout"));
                Assert.Equal("/tmp/yok/ERAPOR.log", Text(main, "tbLogFolderPath"));
            }
        }

        [Fact]
        public void SavedSettingsComeBackAfterARestart()
        {
            using (Config())
            {
                using (var main = new Main(new LisansServisi()))
                {
                    ConfigFile.Field<TextBox>(main, "tbSocketIdentity").Text = "YENİ";
                    ConfigFile.Field<TextBox>(main, "tbLogFolderPath").Text = "/tmp/ERAPOR.log";
                    ConfigFile.Field<NumericUpDown>(main, "nudSqlCommandTimeout").Value = 90000;
                    ConfigFile.Click(main, "miSaveSettings_Click");
                    Assert.Equal("Ayarlar kaydedildi.", ConfigFile.Field<ToolStripStatusLabel>(main, "lblProcessInfo").Text);
                }
                // A second form reads the saved file again, as a restart would.
                using (var main = new Main(new LisansServisi()))
                {
                    Assert.Equal("YENİ", Text(main, "tbSocketIdentity"));
                    Assert.Equal("/tmp/ERAPOR.log", Text(main, "tbLogFolderPath"));
                    Assert.Equal(90000, Number(main, "nudSqlCommandTimeout"));
                }
            }
        }

        [Fact]
        public void SaveIsRefusedForABlankFieldAndWhileTheServiceRuns()
        {
            using (Config())
            using (var main = new Main(new LisansServisi()))
            {
                string before = File.ReadAllText(ConfigFile.PathOf);
                // SaveSettings itself is called, not the menu handler, so its exception reaches
                // the test; the log field is still blank at this point.
                Assert.Throws<NoNullAllowedException>(() => ConfigFile.Click(main, "SaveSettings"));

                ConfigFile.Field<TextBox>(main, "tbLogFolderPath").Text = "/tmp/ERAPOR.log";
                ConfigFile.Click(main, "miStartService_Click");
                try
                {
                    Tick(main);
                    // Once a tick has shown the service running, saving must throw
                    // AccessViolationException.
                    Assert.Throws<AccessViolationException>(() => ConfigFile.Click(main, "SaveSettings"));
                }
                finally
                {
                    // Stopping the service here keeps it stopped for later tests, even when an
                    // assertion above fails.
                    ConfigFile.Click(main, "miStopService_Click");
                }
                // Neither refused save may have changed a byte of the file.
                Assert.Equal(before, File.ReadAllText(ConfigFile.PathOf));
            }
        }

        [Fact]
        public void ANotInstalledServiceShowsAsSuchAndSettingsStillSave()
        {
            using (Config())
            using (var main = new Main(new LisansServisi()))
            {
                // Marks the ERAPOR service as not installed; the finally block marks it installed
                // again so that other tests see it installed.
                ServiceController.SetInstalled("ERAPOR", false);
                try
                {
                    Tick(main);
                    Assert.Equal("Servis: Yüklü değil.", ConfigFile.Field<ToolStripStatusLabel>(main, "lblServiceInfo").Text);
                    // The start item must stay enabled even for a service that is not installed.
                    Assert.True(ConfigFile.Field<ToolStripMenuItem>(main, "miStartService").Enabled);

                    ConfigFile.Field<TextBox>(main, "tbLogFolderPath").Text = "/tmp/ERAPOR.log";
                    ConfigFile.Click(main, "miSaveSettings_Click");
                    Assert.Equal("Ayarlar kaydedildi.", ConfigFile.Field<ToolStripStatusLabel>(main, "lblProcessInfo").Text);
                }
                finally
                {
                    ServiceController.SetInstalled("ERAPOR", true);
                }
            }
        }

        [Fact]
        public void StartStopAndRestartShowInTheStatusBarAndMenu()
        {
            using (Config())
            using (var main = new Main(new LisansServisi()))
            {
                var status = ConfigFile.Field<ToolStripStatusLabel>(main, "lblServiceInfo");
                var start = ConfigFile.Field<ToolStripMenuItem>(main, "miStartService");
                var stop = ConfigFile.Field<ToolStripMenuItem>(main, "miStopService");
                // The status label and the menu change only on a tick, so each service action
                // below is followed by Tick before the checks.
                Tick(main);
                Assert.Equal("Servis: Durduruldu.", status.Text);
                Assert.True(start.Enabled);
                Assert.False(stop.Enabled);

                ConfigFile.Click(main, "miStartService_Click");
                Tick(main);
                Assert.Equal("Servis: Çalışıyor.", status.Text);
                Assert.False(start.Enabled);
                Assert.True(stop.Enabled);
                Assert.True(ConfigFile.Field<ToolStripMenuItem>(main, "miRestartService").Enabled);

                ConfigFile.Click(main, "miRestartService_Click");
                // No tick follows the restart, so its result is read straight from a new
                // ServiceController.
                Assert.Equal(ServiceControllerStatus.Running, new ServiceController("ERAPOR").Status);

                ConfigFile.Click(main, "miStopService_Click");
                Tick(main);
                Assert.Equal("Servis: Durduruldu.", status.Text);
                Assert.True(start.Enabled);
            }
        }

        [Fact]
        public void LinesAppendedToTheLogShowUpLive()
        {
            string log = NewLog("ilk satır\n");
            string folder = Path.GetDirectoryName(log);

            using (Config())
            using (var main = new Main(new LisansServisi()))
            {
                main.Show();
                // As the "..." folder chooser writes it: the folder, a backslash and ERAPOR.log.
                ConfigFile.Field<TextBox>(main, "tbLogFolderPath").Text = folder + @"\ERAPOR.log";
                var box = ConfigFile.Field<RichTextBox>(main, "rtbLog");
                // The second line is appended only after following has started, so it can reach
                // the box only through the watcher.
                File.AppendAllText(log, "ikinci satır\n");

                var clock = Stopwatch.StartNew();
                // Watcher events arrive outside the test's own calls, so Windows messages are
                // pumped for up to 15 seconds until the new line shows.
                while (!box.Text.Contains("ikinci satır") && clock.Elapsed < TimeSpan.FromSeconds(15))
                    Application.DoEvents();
                // The box must hold the whole file: the line that was there before following
                // started, and the appended one.
                Assert.Equal("ilk satır\nikinci satır\n", box.Text);
                Assert.True(ConfigFile.Field<ToolStripMenuItem>(main, "miClearLogFile").Enabled);
            }
        }

        [Fact]
        public void FollowingGoesOnAfterTheLogVanishesAndFromTheFirstLineOfAnotherLog()
        {
            string first = NewLog("1\n2\n3\n");
            string second = NewLog("yeni dosya\nikinci satır\n");

            using (Config())
            using (var main = new Main(new LisansServisi()))
            {
                main.Show();
                var box = ConfigFile.Field<RichTextBox>(main, "rtbLog");
                ConfigFile.Field<TextBox>(main, "tbLogFolderPath").Text = first;
                // Changed is called by hand, so the whole first log must be in the box at once.
                Changed(main, first);
                Assert.Equal("1\n2\n3\n", box.Text);

                File.Delete(first);
                var clock = Stopwatch.StartNew();
                // Should the read be retried on the UI thread, the file comes back after 5 seconds.
                using (new System.Threading.Timer(_ => File.WriteAllText(first, ""), null, 5000, System.Threading.Timeout.Infinite))
                    Changed(main, first);
                // Finishing in under 4 seconds, before the timer's write at 5, shows that the
                // handler gave up on the missing file instead of waiting for it to come back.
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(4));

                // The new log must be read from its first line and added after the old text, which
                // stays in the box.
                ConfigFile.Field<TextBox>(main, "tbLogFolderPath").Text = second;
                Changed(main, second);
                Assert.Equal("1\n2\n3\nyeni dosya\nikinci satır\n", box.Text);
            }
        }

        [Fact]
        public void ALogOfOverTenThousandLinesTurnsFollowingOff()
        {
            // 10001 lines joined by newlines give 10000 separators and no trailing newline, which
            // is one line over the limit.
            string log = NewLog(string.Join("\n", Enumerable.Repeat("satır", 10001)));
            string folder = Path.GetDirectoryName(log);

            using (Config())
            using (var main = new Main(new LisansServisi()))
            {
                var watcher = ConfigFile.Field<FileSystemWatcher>(main, "_watcher");
                // kucuk.log is never created in this folder, yet following must stay on for it.
                ConfigFile.Field<TextBox>(main, "tbLogFolderPath").Text = Path.Combine(folder, "kucuk.log");
                Assert.True(watcher.EnableRaisingEvents);
                ConfigFile.Field<TextBox>(main, "tbLogFolderPath").Text = log;
                Assert.False(watcher.EnableRaisingEvents);
            }
        }

        [Fact]
        public void TheSerialNumberIsCopiedToTheClipboard()
        {
            using (Config())
            using (var main = new Main(new LisansServisi()))
            {
                ConfigFile.Click(main, "btnCopySerialNo_Click");
                // A fresh LisansServisi is expected to give the same serial number the form
                // copied.
                Assert.Equal(new LisansServisi().SolretorProgramLisans.SeriNo, Clipboard.GetText());
            }
        }
    }
}
