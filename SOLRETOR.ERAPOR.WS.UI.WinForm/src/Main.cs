/*
 * Main form for a Windows service: it edits the service's settings file, starts and stops the
 * service, and follows the service's log file. The constructor builds the designer controls, keeps
 * the licence object and calls Initialize. Initialize creates the ServiceController, a one-second
 * timer that polls the service status, and the log FileSystemWatcher, then loads the settings into
 * the controls. Setting the log path points the watcher at that folder; each change to the file is
 * marshalled to the UI thread and rendered, using _logFileLastRowCount to know which lines are
 * new. Saving checks the fields and refuses while the service is active, and closing the form
 * stops the timer and disposes the resources.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SolretorSystem;
using System.ServiceProcess;

namespace SOLRETOR.ERAPOR.WS.UI.WinForm
{
    public partial class Main : Form
    {
        #region Variables
        /// <summary>
        /// File name passed to both Assets.LoadSettings and Assets.SaveSettings, so loading and
        /// saving use the same file.
        /// </summary>
        private const string CONFIG_NAME = "SOLRETOR.ERAPOR.WinService.exe.config";
        private LisansServisi _lisans;
        private ServiceController _serviceController;
        private Timer _timer;
        /// <summary>
        /// Status text shown last. Because it starts empty, the first tick always writes the status
        /// label and the menu states.
        /// </summary>
        private string _lastStatus;
        /// <summary>
        /// Created in Initialize without a Path, so it raises no events until
        /// tbLogFolderPath_TextChanged gives it an existing folder and enables events.
        /// </summary>
        private FileSystemWatcher _watcher;
        private Settings _settings;
        /// <summary>
        /// Number of log lines already rendered in rtbLog. UpdateLog appends only the lines past
        /// it, and it goes back to 0 whenever the log path changes or the file is cleared.
        /// </summary>
        private int _logFileLastRowCount;
        #endregion Variables

        #region Constructor
        public Main(LisansServisi lisans)
        {
            InitializeComponent();
            _lisans = lisans;
            _logFileLastRowCount = 0;
            // Runs after InitializeComponent because LoadSettings writes into the designer's
            // controls.
            Initialize();
        }
        #endregion Constructor

        #region Methods 
        private void Initialize()
        {
            _serviceController = new ServiceController("ERAPOR");
            _timer = new Timer();
            _lastStatus = string.Empty;
            // A WinForms Timer ticks on the UI thread, here every 1000 ms, so the tick handler can
            // change controls directly.
            _timer.Interval = 1000;
            _timer.Tick += _timer_OnTick;
            _timer.Start();
            // The filter lets through every .log file; _watcher_OnChange then narrows events to a
            // single file name.
            _watcher = new FileSystemWatcher { NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.CreationTime, Filter = "*.log" };
            _watcher.Changed += _watcher_OnChange;

            // Settings are loaded last because setting tbLogFolderPath.Text raises
            // tbLogFolderPath_TextChanged, which uses _watcher, so the watcher must already exist.
            LoadSettings();
        }
        private void LoadSettings()
        {
            _settings = Assets.LoadSettings(CONFIG_NAME);
            
            if (_settings != null)
            {
                tbSqlDataSource.Text = _settings.SqlDataSource;
                tbSqlUserId.Text = _settings.SqlUserId;
                tbSqlPassword.Text = _settings.SqlPassword;
                tbSqlInitialCatalog.Text = _settings.SqlInitialCatalog;
                tbSocketServerIP.Text = _settings.SocketServerIP;
                // NumericUpDown.Value throws ArgumentOutOfRangeException for values outside the
                // designer's range. For example, a stored port below 10000 would throw here.
                nudSocketPort.Value = _settings.SocketServerPort;
                tbSocketIdentity.Text = _settings.SocketIdentity;
                nudTryConnectionDelay.Value = _settings.TryConnectionDelay;
                nudSendDataTimeout.Value = _settings.SendDataTimeout;
                nudSqlCommandTimeout.Value = _settings.SqlCommandTimeout;
                // This assignment raises tbLogFolderPath_TextChanged, which points the watcher at
                // the file's folder.
                tbLogFolderPath.Text = _settings.LogFilePath;
            }
            else
            {
                MessageBox.Show("Ayar dosyası bulunamadı. Dosya adı '" + CONFIG_NAME + "'.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Closing is deferred to the Load event, so the form closes as soon as it is first
                // loaded, after the error box has been dismissed.
                Load += (s, e) => Close();
            }
        }
        void _timer_OnTick(object sender, EventArgs e)
        {
            _serviceController.Refresh();
            ServiceControllerStatus status = GetServiceStatus();
            // No ServiceControllerStatus member has the value 0 (they start at Stopped = 1), so 0
            // marks the not-installed case returned by GetServiceStatus.
            string statusText = status == 0 ? "Yüklü değil" : Assets.ServiceStatus(status);
            // Controls are rewritten only when the text differs from the last tick, so a steady
            // state costs just the Refresh and the Status read.
            if (statusText != _lastStatus)
            {
                _lastStatus = statusText;
                lblServiceInfo.Text = "Servis: " + statusText + ".";
                // Running, starting or resuming count as active, and then only stop and restart
                // are enabled. Every other state, including not installed, enables only start.
                if (status == ServiceControllerStatus.Running || status == ServiceControllerStatus.StartPending || status == ServiceControllerStatus.ContinuePending)
                {
                    miStartService.Enabled = false;
                    miStopService.Enabled = true;
                    miRestartService.Enabled = true;
                }
                else
                {
                    miStartService.Enabled = true;
                    miStopService.Enabled = false;
                    miRestartService.Enabled = false;
                }
            }
        }
        /// <summary>
        /// The service's state, or 0 when the service is not installed, where Status throws
        /// InvalidOperationException.
        /// </summary>
        private ServiceControllerStatus GetServiceStatus()
        {
            try
            {
                return _serviceController.Status;
            }
            catch (InvalidOperationException)
            {
                return 0;
            }
        }
        private void _watcher_OnChange(object sender, FileSystemEventArgs e)
        {
            // Only this file name is rendered; btnSelectLogFile_Click builds paths that end with
            // the same name.
            if (e.Name == "ERAPOR.log")
            {
                // FileSystemWatcher raises Changed on a thread-pool thread, so the update is
                // marshalled to rtbLog's UI thread with Invoke, which waits until UpdateLog
                // returns.
                rtbLog.Invoke(new MethodInvoker(() => UpdateLog(e.FullPath)));
            }
        }
        /// <summary>
        /// Reads the whole file and renders the new lines. Any exception, such as the service still
        /// holding the file open or the file being gone, ends the attempt; the next change of the
        /// file reads again from the same line count.
        /// </summary>
        private void UpdateLog(string path)
        {
            bool isOk = false;
            while (!isOk)
            {
                try
                {
                    var lines = File.ReadAllLines(path);
                    var count = lines.Length;
                    if (count - _logFileLastRowCount > 100)
                    {
                        rtbLog.Clear();
                        lines = lines.Skip(count - 100).ToArray();
                    }
                    else lines = lines.Skip(_logFileLastRowCount).ToArray();
                    foreach (var line in lines)
                    {
                        rtbLog.AppendText(line + "\n");
                    }
                    // Putting the selection start at TextLength moves the caret to the end, so
                    // ScrollToCaret brings the newest line into view.
                    rtbLog.Select(rtbLog.TextLength, rtbLog.TextLength);
                    rtbLog.ScrollToCaret();
                    // Stored only after a successful render, so a failed attempt leaves the
                    // previous baseline for the next change.
                    _logFileLastRowCount = count;
                    isOk = true;
                }
                catch
                {
                    break;
                }
            }
        }
        private void btnSelectLogFile_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            DialogResult result = fbd.ShowDialog();
            if (result == DialogResult.OK)
            {
                // The fixed file name is appended to the chosen folder, which is the name
                // _watcher_OnChange filters on.
                tbLogFolderPath.Text = fbd.SelectedPath + @"\ERAPOR.log";
            }
        }
        private void tbLogFolderPath_TextChanged(object sender, EventArgs e)
        {
            // Clearing the log needs a path, so the menu item is enabled only while the box has
            // non-blank text.
            miClearLogFile.Enabled = !string.IsNullOrWhiteSpace(tbLogFolderPath.Text);
            // Another file is followed from its first line.
            _logFileLastRowCount = 0;

            if (File.Exists(tbLogFolderPath.Text))
            {
                int lineCount = File.ReadAllLines(tbLogFolderPath.Text).Length;
                // Above 10000 lines, the method hides the Log tab page and turns the watcher off.
                // It returns before re-pointing the watcher, so a file that large is not followed.
                if (lineCount > 10000)
                {
                    tcStuffs.TabPages[1].Hide();
                    Application.DoEvents();
                    _watcher.EnableRaisingEvents = false;
                    return;
                }
            }
            tcStuffs.TabPages[1].Show();
            // The watcher watches the folder, not the file. For example, C:\logs\ERAPOR.log gives
            // the path C:\logs.
            if (Directory.Exists(Path.GetDirectoryName(tbLogFolderPath.Text)))
            {
                _watcher.Path = Path.GetDirectoryName(tbLogFolderPath.Text);
                _watcher.EnableRaisingEvents = true;
            }
        }
        private void btnSqlTest_Click(object sender, EventArgs e)
        {
            try
            {
                // The call is made only as a connection test; nothing it returns is kept.
                Assets.ConnectToMsSQL(tbSqlDataSource.Text, tbSqlInitialCatalog.Text, tbSqlUserId.Text, tbSqlPassword.Text);
                lblProcessInfo.Text = "Bağlantı başarılı.";
            }
            catch (ArgumentNullException)
            {
                // An ArgumentNullException from ConnectToMsSQL is reported as the empty-field
                // warning.
                MessageBox.Show("Lütfen boş alan bırakmayınız.", "Dikkat", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (System.Data.SqlClient.SqlException err)
            {
                lblProcessInfo.Text = "Bağlantı başarısız.";
                // DoEvents repaints the status label before the modal message box blocks the UI
                // thread.
                Application.DoEvents();
                MessageBox.Show("Bağlantı başarısız.\n\n" + err.Message, "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void miStartService_Click(object sender, EventArgs e)
        {
            try
            {
                // The string array is handed to the service as its start arguments.
                _serviceController.Start(new string[] { "SOLRETOR_E-RAPOR" });
                // A service that fails while starting never reaches Running, so the wait ends after
                // 30 seconds with a TimeoutException, shown below.
                _serviceController.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void miStopService_Click(object sender, EventArgs e)
        {
            try
            {
                _serviceController.Stop();
                // Waits up to 30 seconds; a TimeoutException ends in the catch like any other
                // failure.
                _serviceController.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void miRestartService_Click(object sender, EventArgs e)
        {
            // Stop runs to completion, or to its error box, before start. A failed stop still
            // leads to a start attempt, and the two waits can block the UI thread for up to 60
            // seconds.
            miStopService_Click(sender, e);
            miStartService_Click(sender, e);
        }
        private void miClearLogFile_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbLogFolderPath.Text))
                MessageBox.Show("Log dosyasının yolu seçilmelidir.", "Dikkat", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            else
            {
                DialogResult result = MessageBox.Show("Tüm log kayıtları silinecektir.\nDevam etmek istiyor musunuz?", "Onay", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    // File.CreateText creates the file or truncates an existing one, leaving it
                    // empty. The baseline reset below makes the next change render from the first
                    // line.
                    using (StreamWriter writer = File.CreateText(tbLogFolderPath.Text))
                        writer.Write("");
                    _logFileLastRowCount = 0;
                }
            }
        }
        private void miExit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }
        protected override void OnClosed(EventArgs e)
        {
            // The timer is stopped before the ServiceController is disposed so no later tick calls
            // Refresh on a disposed controller; the watcher so no later change calls Invoke on the
            // disposed log box.
            _timer.Stop();
            _timer.Dispose();
            _watcher.Dispose();
            _serviceController.Dispose();
            base.OnClosed(e);
        }
        private void miSaveSettings_Click(object sender, EventArgs e)
        {
            try
            {
                // SaveSettings reports a refusal by throwing: NoNullAllowedException for an empty
                // field and AccessViolationException for an active service, both turned into
                // warnings below.
                SaveSettings();
                lblProcessInfo.Text = "Ayarlar kaydedildi.";
            }
            catch (NoNullAllowedException)
            {
                MessageBox.Show("Lütfen boş alan bırakmayınız.", "Kayıt yapılamadı.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (AccessViolationException)
            {
                MessageBox.Show("Öncelikle servisi durdurmanız gerekiyor.", "Kayıt yapılamadı.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        private void SaveSettings()
        {
            #region Check Nulls

            // All checks run before any Settings object is built, so a refused save writes
            // nothing. The numeric fields need no check because a NumericUpDown always holds a
            // value within its range.
            if (string.IsNullOrWhiteSpace(tbSqlDataSource.Text)) throw new NoNullAllowedException();
            if (string.IsNullOrWhiteSpace(tbSqlUserId.Text)) throw new NoNullAllowedException();
            if (string.IsNullOrWhiteSpace(tbSqlPassword.Text)) throw new NoNullAllowedException();
            if (string.IsNullOrWhiteSpace(tbSqlInitialCatalog.Text)) throw new NoNullAllowedException();
            if (string.IsNullOrWhiteSpace(tbSocketServerIP.Text)) throw new NoNullAllowedException();
            if (string.IsNullOrWhiteSpace(tbSocketIdentity.Text)) throw new NoNullAllowedException();
            if (string.IsNullOrWhiteSpace(tbLogFolderPath.Text)) throw new NoNullAllowedException();

            #endregion

            #region Check Service State
            // Settings may be written only while the service is stopped, paused or not installed; any
            // running or starting state blocks the save.
            var status = GetServiceStatus();
            if (status == ServiceControllerStatus.Running || status == ServiceControllerStatus.StartPending || status == ServiceControllerStatus.ContinuePending)
            {
                throw new AccessViolationException();
            }
            #endregion

            // A new object is built from the controls; the _settings field filled by LoadSettings
            // is left as loaded. The int casts fit because the designer caps these values at 65535
            // and 600000.
            Settings settings = new Settings
            {
                SqlDataSource = tbSqlDataSource.Text,
                SqlUserId = tbSqlUserId.Text,
                SqlPassword = tbSqlPassword.Text,
                SqlInitialCatalog = tbSqlInitialCatalog.Text,
                SocketServerIP = tbSocketServerIP.Text,
                SocketServerPort = (int)nudSocketPort.Value,
                SocketIdentity = tbSocketIdentity.Text,
                TryConnectionDelay = (int)nudTryConnectionDelay.Value,
                SendDataTimeout = (int)nudSendDataTimeout.Value,
                SqlCommandTimeout = (int)nudSqlCommandTimeout.Value,
                LogFilePath = tbLogFolderPath.Text
            };
            Assets.SaveSettings(CONFIG_NAME, settings);
        }
        private void miLicence_Click(object sender, EventArgs e)
        {
            // Delegates to the licence object passed to the constructor.
            _lisans.Hakkinda();
        }
        private void miAboutERAPOR_Click(object sender, EventArgs e)
        {
            About about = new About();
            about.ShowDialog();
        }
        private void btnCalculateTryConnectionDelay_Click(object sender, EventArgs e)
        {
            Calculate(nudTryConnectionDelay);
        }
        private void btnCalculateSendDataTimeout_Click(object sender, EventArgs e)
        {
            Calculate(nudSendDataTimeout);
        }
        private void btnCalculateSqlCommandTimeout_Click(object sender, EventArgs e)
        {
            Calculate(nudSqlCommandTimeout);
        }
        private void Calculate(NumericUpDown nud)
        {
            // Calculator receives the NumericUpDown control itself rather than its value, and is
            // shown modally, so this form waits until it closes.
            Calculator calc = new Calculator(nud);
            calc.ShowDialog();
        }

        private void btnCopySerialNo_Click(object sender, EventArgs e)
        {
            // Puts the serial number of the constructor's licence object on the clipboard as plain
            // text.
            Clipboard.SetData(DataFormats.Text, _lisans.SolretorProgramLisans.SeriNo);
        }
        #endregion Methods
    }
}
