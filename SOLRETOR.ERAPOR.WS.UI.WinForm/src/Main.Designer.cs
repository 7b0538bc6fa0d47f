namespace SOLRETOR.ERAPOR.WS.UI.WinForm
{
    using System.Resources;
    using System.Windows.Forms;
    partial class Main
    {
        private System.Windows.Forms.GroupBox gbMicrosoftSQLServer;
        private System.Windows.Forms.Button btnSqlTest;
        private System.Windows.Forms.TextBox tbSqlInitialCatalog;
        private System.Windows.Forms.TextBox tbSqlPassword;
        private System.Windows.Forms.TextBox tbSqlUserId;
        private System.Windows.Forms.TextBox tbSqlDataSource;
        private System.Windows.Forms.Label lblSqlInitialCatalog;
        private System.Windows.Forms.Label lblSqlPassword;
        private System.Windows.Forms.Label lblSqlUserId;
        private System.Windows.Forms.Label lblSqlDataSource;
        private System.Windows.Forms.GroupBox gbSocketConnectionSettings;
        private System.Windows.Forms.Label lblSocketIdentity;
        private System.Windows.Forms.Label lblSocketServerPort;
        private System.Windows.Forms.Label lblSocketServerIP;
        private System.Windows.Forms.TextBox tbSocketIdentity;
        private System.Windows.Forms.NumericUpDown nudSocketPort;
        private System.Windows.Forms.TextBox tbSocketServerIP;
        private System.Windows.Forms.GroupBox gbOtherSettings;
        private System.Windows.Forms.Label lblTryConnectionDelay;
        private System.Windows.Forms.TabControl tcStuffs;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label lblSendDataTimeout;
        private System.Windows.Forms.NumericUpDown nudSendDataTimeout;
        private System.Windows.Forms.NumericUpDown nudTryConnectionDelay;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem miMenu;
        private System.Windows.Forms.ToolStripMenuItem miStartService;
        private System.Windows.Forms.ToolStripMenuItem miStopService;
        private System.Windows.Forms.ToolStripMenuItem miRestartService;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem miSaveSettings;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem miExit;
        private System.Windows.Forms.ToolStripMenuItem miAbout;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel lblServiceInfo;
        private System.Windows.Forms.ToolStripStatusLabel lblProcessInfo;
        private System.Windows.Forms.RichTextBox rtbLog;
        private System.Windows.Forms.ToolStripMenuItem miClearLogFile;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.Button btnSelectLogFolder;
        private System.Windows.Forms.TextBox tbLogFolderPath;
        private System.Windows.Forms.Label lblLogFolderPath;
        private System.Windows.Forms.Button btnCalculateSendDataTimeout;
        private System.Windows.Forms.Button btnCalculateTryConnectionDelay;
        private System.Windows.Forms.ToolStripMenuItem miLicence;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem miAboutERAPOR;
        private Button btnCalculateSqlCommandTimeout;
        private NumericUpDown nudSqlCommandTimeout;
        private Label lblSqlCommandTimeout;
        private ToolStripMenuItem miDigerIslemler;
        private ToolStripMenuItem btnCopySerialNo;

        private System.ComponentModel.IContainer components = null;
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.gbMicrosoftSQLServer = new System.Windows.Forms.GroupBox();
            this.btnSqlTest = new System.Windows.Forms.Button();
            this.tbSqlInitialCatalog = new System.Windows.Forms.TextBox();
            this.tbSqlPassword = new System.Windows.Forms.TextBox();
            this.tbSqlUserId = new System.Windows.Forms.TextBox();
            this.tbSqlDataSource = new System.Windows.Forms.TextBox();
            this.lblSqlInitialCatalog = new System.Windows.Forms.Label();
            this.lblSqlPassword = new System.Windows.Forms.Label();
            this.lblSqlUserId = new System.Windows.Forms.Label();
            this.lblSqlDataSource = new System.Windows.Forms.Label();
            this.gbSocketConnectionSettings = new System.Windows.Forms.GroupBox();
            this.tbSocketIdentity = new System.Windows.Forms.TextBox();
            this.nudSocketPort = new System.Windows.Forms.NumericUpDown();
            this.tbSocketServerIP = new System.Windows.Forms.TextBox();
            this.lblSocketIdentity = new System.Windows.Forms.Label();
            this.lblSocketServerPort = new System.Windows.Forms.Label();
            this.lblSocketServerIP = new System.Windows.Forms.Label();
            this.gbOtherSettings = new System.Windows.Forms.GroupBox();
            this.btnCalculateSqlCommandTimeout = new System.Windows.Forms.Button();
            this.nudSqlCommandTimeout = new System.Windows.Forms.NumericUpDown();
            this.lblSqlCommandTimeout = new System.Windows.Forms.Label();
            this.btnCalculateSendDataTimeout = new System.Windows.Forms.Button();
            this.btnCalculateTryConnectionDelay = new System.Windows.Forms.Button();
            this.btnSelectLogFolder = new System.Windows.Forms.Button();
            this.tbLogFolderPath = new System.Windows.Forms.TextBox();
            this.lblLogFolderPath = new System.Windows.Forms.Label();
            this.nudSendDataTimeout = new System.Windows.Forms.NumericUpDown();
            this.nudTryConnectionDelay = new System.Windows.Forms.NumericUpDown();
            this.lblSendDataTimeout = new System.Windows.Forms.Label();
            this.lblTryConnectionDelay = new System.Windows.Forms.Label();
            this.tcStuffs = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.rtbLog = new System.Windows.Forms.RichTextBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.miMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.miStartService = new System.Windows.Forms.ToolStripMenuItem();
            this.miStopService = new System.Windows.Forms.ToolStripMenuItem();
            this.miRestartService = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.miSaveSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.miClearLogFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.miExit = new System.Windows.Forms.ToolStripMenuItem();
            this.miAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.miLicence = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.miAboutERAPOR = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblServiceInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblProcessInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.miDigerIslemler = new System.Windows.Forms.ToolStripMenuItem();
            this.btnCopySerialNo = new System.Windows.Forms.ToolStripMenuItem();
            this.gbMicrosoftSQLServer.SuspendLayout();
            this.gbSocketConnectionSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSocketPort)).BeginInit();
            this.gbOtherSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSqlCommandTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSendDataTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTryConnectionDelay)).BeginInit();
            this.tcStuffs.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbMicrosoftSQLServer
            // 
            this.gbMicrosoftSQLServer.Controls.Add(this.btnSqlTest);
            this.gbMicrosoftSQLServer.Controls.Add(this.tbSqlInitialCatalog);
            this.gbMicrosoftSQLServer.Controls.Add(this.tbSqlPassword);
            this.gbMicrosoftSQLServer.Controls.Add(this.tbSqlUserId);
            this.gbMicrosoftSQLServer.Controls.Add(this.tbSqlDataSource);
            this.gbMicrosoftSQLServer.Controls.Add(this.lblSqlInitialCatalog);
            this.gbMicrosoftSQLServer.Controls.Add(this.lblSqlPassword);
            this.gbMicrosoftSQLServer.Controls.Add(this.lblSqlUserId);
            this.gbMicrosoftSQLServer.Controls.Add(this.lblSqlDataSource);
            this.gbMicrosoftSQLServer.Location = new System.Drawing.Point(17, 15);
            this.gbMicrosoftSQLServer.Name = "gbMicrosoftSQLServer";
            this.gbMicrosoftSQLServer.Size = new System.Drawing.Size(313, 185);
            this.gbMicrosoftSQLServer.TabIndex = 0;
            this.gbMicrosoftSQLServer.TabStop = false;
            this.gbMicrosoftSQLServer.Text = "Microsoft SQL Server";
            // 
            // btnSqlTest
            // 
            this.btnSqlTest.Location = new System.Drawing.Point(218, 145);
            this.btnSqlTest.Name = "btnSqlTest";
            this.btnSqlTest.Size = new System.Drawing.Size(75, 23);
            this.btnSqlTest.TabIndex = 8;
            this.btnSqlTest.Text = "Test";
            this.btnSqlTest.UseVisualStyleBackColor = true;
            this.btnSqlTest.Click += new System.EventHandler(this.btnSqlTest_Click);
            // 
            // tbSqlInitialCatalog
            // 
            this.tbSqlInitialCatalog.Location = new System.Drawing.Point(119, 108);
            this.tbSqlInitialCatalog.Name = "tbSqlInitialCatalog";
            this.tbSqlInitialCatalog.Size = new System.Drawing.Size(174, 22);
            this.tbSqlInitialCatalog.TabIndex = 7;
            // 
            // tbSqlPassword
            // 
            this.tbSqlPassword.Location = new System.Drawing.Point(119, 80);
            this.tbSqlPassword.Name = "tbSqlPassword";
            this.tbSqlPassword.PasswordChar = '*';
            this.tbSqlPassword.Size = new System.Drawing.Size(174, 22);
            this.tbSqlPassword.TabIndex = 5;
            // 
            // tbSqlUserId
            // 
            this.tbSqlUserId.Location = new System.Drawing.Point(119, 52);
            this.tbSqlUserId.Name = "tbSqlUserId";
            this.tbSqlUserId.Size = new System.Drawing.Size(174, 22);
            this.tbSqlUserId.TabIndex = 3;
            // 
            // tbSqlDataSource
            // 
            this.tbSqlDataSource.Location = new System.Drawing.Point(119, 24);
            this.tbSqlDataSource.Name = "tbSqlDataSource";
            this.tbSqlDataSource.Size = new System.Drawing.Size(174, 22);
            this.tbSqlDataSource.TabIndex = 1;
            // 
            // lblSqlInitialCatalog
            // 
            this.lblSqlInitialCatalog.AutoSize = true;
            this.lblSqlInitialCatalog.Location = new System.Drawing.Point(10, 111);
            this.lblSqlInitialCatalog.Name = "lblSqlInitialCatalog";
            this.lblSqlInitialCatalog.Size = new System.Drawing.Size(100, 17);
            this.lblSqlInitialCatalog.TabIndex = 6;
            this.lblSqlInitialCatalog.Text = "Veritabanı Adı:";
            // 
            // lblSqlPassword
            // 
            this.lblSqlPassword.AutoSize = true;
            this.lblSqlPassword.Location = new System.Drawing.Point(10, 83);
            this.lblSqlPassword.Name = "lblSqlPassword";
            this.lblSqlPassword.Size = new System.Drawing.Size(41, 17);
            this.lblSqlPassword.TabIndex = 4;
            this.lblSqlPassword.Text = "Şifre:";
            // 
            // lblSqlUserId
            // 
            this.lblSqlUserId.AutoSize = true;
            this.lblSqlUserId.Location = new System.Drawing.Point(10, 55);
            this.lblSqlUserId.Name = "lblSqlUserId";
            this.lblSqlUserId.Size = new System.Drawing.Size(88, 17);
            this.lblSqlUserId.TabIndex = 2;
            this.lblSqlUserId.Text = "Kullanıcı Adı:";
            // 
            // lblSqlDataSource
            // 
            this.lblSqlDataSource.AutoSize = true;
            this.lblSqlDataSource.Location = new System.Drawing.Point(10, 27);
            this.lblSqlDataSource.Name = "lblSqlDataSource";
            this.lblSqlDataSource.Size = new System.Drawing.Size(60, 17);
            this.lblSqlDataSource.TabIndex = 0;
            this.lblSqlDataSource.Text = "Sunucu:";
            // 
            // gbSocketConnectionSettings
            // 
            this.gbSocketConnectionSettings.Controls.Add(this.tbSocketIdentity);
            this.gbSocketConnectionSettings.Controls.Add(this.nudSocketPort);
            this.gbSocketConnectionSettings.Controls.Add(this.tbSocketServerIP);
            this.gbSocketConnectionSettings.Controls.Add(this.lblSocketIdentity);
            this.gbSocketConnectionSettings.Controls.Add(this.lblSocketServerPort);
            this.gbSocketConnectionSettings.Controls.Add(this.lblSocketServerIP);
            this.gbSocketConnectionSettings.Location = new System.Drawing.Point(336, 15);
            this.gbSocketConnectionSettings.Name = "gbSocketConnectionSettings";
            this.gbSocketConnectionSettings.Size = new System.Drawing.Size(329, 185);
            this.gbSocketConnectionSettings.TabIndex = 1;
            this.gbSocketConnectionSettings.TabStop = false;
            this.gbSocketConnectionSettings.Text = "Bağlantı Ayarları";
            // 
            // tbSocketIdentity
            // 
            this.tbSocketIdentity.Location = new System.Drawing.Point(21, 106);
            this.tbSocketIdentity.Multiline = true;
            this.tbSocketIdentity.Name = "tbSocketIdentity";
            this.tbSocketIdentity.Size = new System.Drawing.Size(290, 62);
            this.tbSocketIdentity.TabIndex = 5;
            this.tbSocketIdentity.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // nudSocketPort
            // 
            this.nudSocketPort.Location = new System.Drawing.Point(244, 55);
            this.nudSocketPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudSocketPort.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudSocketPort.Name = "nudSocketPort";
            this.nudSocketPort.Size = new System.Drawing.Size(67, 22);
            this.nudSocketPort.TabIndex = 3;
            this.nudSocketPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudSocketPort.Value = new decimal(new int[] {
            37037,
            0,
            0,
            0});
            // 
            // tbSocketServerIP
            // 
            this.tbSocketServerIP.Location = new System.Drawing.Point(164, 27);
            this.tbSocketServerIP.Name = "tbSocketServerIP";
            this.tbSocketServerIP.Size = new System.Drawing.Size(147, 22);
            this.tbSocketServerIP.TabIndex = 1;
            this.tbSocketServerIP.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblSocketIdentity
            // 
            this.lblSocketIdentity.AutoSize = true;
            this.lblSocketIdentity.Location = new System.Drawing.Point(18, 86);
            this.lblSocketIdentity.Name = "lblSocketIdentity";
            this.lblSocketIdentity.Size = new System.Drawing.Size(48, 17);
            this.lblSocketIdentity.TabIndex = 4;
            this.lblSocketIdentity.Text = "Kimlik:";
            // 
            // lblSocketServerPort
            // 
            this.lblSocketServerPort.AutoSize = true;
            this.lblSocketServerPort.Location = new System.Drawing.Point(18, 57);
            this.lblSocketServerPort.Name = "lblSocketServerPort";
            this.lblSocketServerPort.Size = new System.Drawing.Size(137, 17);
            this.lblSocketServerPort.TabIndex = 2;
            this.lblSocketServerPort.Text = "Socket Sunucu Port:";
            // 
            // lblSocketServerIP
            // 
            this.lblSocketServerIP.AutoSize = true;
            this.lblSocketServerIP.Location = new System.Drawing.Point(18, 27);
            this.lblSocketServerIP.Name = "lblSocketServerIP";
            this.lblSocketServerIP.Size = new System.Drawing.Size(123, 17);
            this.lblSocketServerIP.TabIndex = 0;
            this.lblSocketServerIP.Text = "Socket Sunucu IP:";
            // 
            // gbOtherSettings
            // 
            this.gbOtherSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbOtherSettings.Controls.Add(this.btnCalculateSqlCommandTimeout);
            this.gbOtherSettings.Controls.Add(this.nudSqlCommandTimeout);
            this.gbOtherSettings.Controls.Add(this.lblSqlCommandTimeout);
            this.gbOtherSettings.Controls.Add(this.btnCalculateSendDataTimeout);
            this.gbOtherSettings.Controls.Add(this.btnCalculateTryConnectionDelay);
            this.gbOtherSettings.Controls.Add(this.btnSelectLogFolder);
            this.gbOtherSettings.Controls.Add(this.tbLogFolderPath);
            this.gbOtherSettings.Controls.Add(this.lblLogFolderPath);
            this.gbOtherSettings.Controls.Add(this.nudSendDataTimeout);
            this.gbOtherSettings.Controls.Add(this.nudTryConnectionDelay);
            this.gbOtherSettings.Controls.Add(this.lblSendDataTimeout);
            this.gbOtherSettings.Controls.Add(this.lblTryConnectionDelay);
            this.gbOtherSettings.Location = new System.Drawing.Point(17, 207);
            this.gbOtherSettings.Name = "gbOtherSettings";
            this.gbOtherSettings.Size = new System.Drawing.Size(648, 179);
            this.gbOtherSettings.TabIndex = 2;
            this.gbOtherSettings.TabStop = false;
            this.gbOtherSettings.Text = "Diğer Ayarlar";
            // 
            // btnCalculateSqlCommandTimeout
            // 
            this.btnCalculateSqlCommandTimeout.Location = new System.Drawing.Point(592, 82);
            this.btnCalculateSqlCommandTimeout.Name = "btnCalculateSqlCommandTimeout";
            this.btnCalculateSqlCommandTimeout.Size = new System.Drawing.Size(38, 23);
            this.btnCalculateSqlCommandTimeout.TabIndex = 8;
            this.btnCalculateSqlCommandTimeout.Text = "...";
            this.btnCalculateSqlCommandTimeout.UseVisualStyleBackColor = true;
            this.btnCalculateSqlCommandTimeout.Click += new System.EventHandler(this.btnCalculateSqlCommandTimeout_Click);
            // 
            // nudSqlCommandTimeout
            // 
            this.nudSqlCommandTimeout.Location = new System.Drawing.Point(431, 82);
            this.nudSqlCommandTimeout.Maximum = new decimal(new int[] {
            600000,
            0,
            0,
            0});
            this.nudSqlCommandTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudSqlCommandTimeout.Name = "nudSqlCommandTimeout";
            this.nudSqlCommandTimeout.Size = new System.Drawing.Size(150, 22);
            this.nudSqlCommandTimeout.TabIndex = 7;
            this.nudSqlCommandTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudSqlCommandTimeout.Value = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            // 
            // lblSqlCommandTimeout
            // 
            this.lblSqlCommandTimeout.AutoSize = true;
            this.lblSqlCommandTimeout.Location = new System.Drawing.Point(10, 84);
            this.lblSqlCommandTimeout.Name = "lblSqlCommandTimeout";
            this.lblSqlCommandTimeout.Size = new System.Drawing.Size(238, 17);
            this.lblSqlCommandTimeout.TabIndex = 6;
            this.lblSqlCommandTimeout.Text = "Sql Veri Bekleme Süresi (milisaniye):";
            // 
            // btnCalculateSendDataTimeout
            // 
            this.btnCalculateSendDataTimeout.Location = new System.Drawing.Point(592, 53);
            this.btnCalculateSendDataTimeout.Name = "btnCalculateSendDataTimeout";
            this.btnCalculateSendDataTimeout.Size = new System.Drawing.Size(38, 23);
            this.btnCalculateSendDataTimeout.TabIndex = 5;
            this.btnCalculateSendDataTimeout.Text = "...";
            this.btnCalculateSendDataTimeout.UseVisualStyleBackColor = true;
            this.btnCalculateSendDataTimeout.Click += new System.EventHandler(this.btnCalculateSendDataTimeout_Click);
            // 
            // btnCalculateTryConnectionDelay
            // 
            this.btnCalculateTryConnectionDelay.Location = new System.Drawing.Point(592, 23);
            this.btnCalculateTryConnectionDelay.Name = "btnCalculateTryConnectionDelay";
            this.btnCalculateTryConnectionDelay.Size = new System.Drawing.Size(38, 23);
            this.btnCalculateTryConnectionDelay.TabIndex = 2;
            this.btnCalculateTryConnectionDelay.Text = "...";
            this.btnCalculateTryConnectionDelay.UseVisualStyleBackColor = true;
            this.btnCalculateTryConnectionDelay.Click += new System.EventHandler(this.btnCalculateTryConnectionDelay_Click);
            // 
            // btnSelectLogFolder
            // 
            this.btnSelectLogFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSelectLogFolder.Location = new System.Drawing.Point(592, 141);
            this.btnSelectLogFolder.Name = "btnSelectLogFolder";
            this.btnSelectLogFolder.Size = new System.Drawing.Size(38, 23);
            this.btnSelectLogFolder.TabIndex = 11;
            this.btnSelectLogFolder.Text = "...";
            this.btnSelectLogFolder.UseVisualStyleBackColor = true;
            this.btnSelectLogFolder.Click += new System.EventHandler(this.btnSelectLogFile_Click);
            // 
            // tbLogFolderPath
            // 
            this.tbLogFolderPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tbLogFolderPath.Location = new System.Drawing.Point(13, 142);
            this.tbLogFolderPath.Name = "tbLogFolderPath";
            this.tbLogFolderPath.ReadOnly = true;
            this.tbLogFolderPath.Size = new System.Drawing.Size(568, 22);
            this.tbLogFolderPath.TabIndex = 10;
            this.tbLogFolderPath.TextChanged += new System.EventHandler(this.tbLogFolderPath_TextChanged);
            // 
            // lblLogFolderPath
            // 
            this.lblLogFolderPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblLogFolderPath.AutoSize = true;
            this.lblLogFolderPath.Location = new System.Drawing.Point(10, 122);
            this.lblLogFolderPath.Name = "lblLogFolderPath";
            this.lblLogFolderPath.Size = new System.Drawing.Size(88, 17);
            this.lblLogFolderPath.TabIndex = 9;
            this.lblLogFolderPath.Text = "Log Klasörü:";
            // 
            // nudSendDataTimeout
            // 
            this.nudSendDataTimeout.Increment = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudSendDataTimeout.Location = new System.Drawing.Point(431, 53);
            this.nudSendDataTimeout.Maximum = new decimal(new int[] {
            600000,
            0,
            0,
            0});
            this.nudSendDataTimeout.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudSendDataTimeout.Name = "nudSendDataTimeout";
            this.nudSendDataTimeout.Size = new System.Drawing.Size(150, 22);
            this.nudSendDataTimeout.TabIndex = 4;
            this.nudSendDataTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudSendDataTimeout.Value = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            // 
            // nudTryConnectionDelay
            // 
            this.nudTryConnectionDelay.Increment = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudTryConnectionDelay.Location = new System.Drawing.Point(431, 24);
            this.nudTryConnectionDelay.Maximum = new decimal(new int[] {
            600000,
            0,
            0,
            0});
            this.nudTryConnectionDelay.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudTryConnectionDelay.Name = "nudTryConnectionDelay";
            this.nudTryConnectionDelay.Size = new System.Drawing.Size(150, 22);
            this.nudTryConnectionDelay.TabIndex = 1;
            this.nudTryConnectionDelay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudTryConnectionDelay.Value = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            // 
            // lblSendDataTimeout
            // 
            this.lblSendDataTimeout.AutoSize = true;
            this.lblSendDataTimeout.Location = new System.Drawing.Point(10, 55);
            this.lblSendDataTimeout.Name = "lblSendDataTimeout";
            this.lblSendDataTimeout.Size = new System.Drawing.Size(307, 17);
            this.lblSendDataTimeout.TabIndex = 3;
            this.lblSendDataTimeout.Text = "Veri Gönderim Zaman Aşımı Süresi (milisaniye):";
            // 
            // lblTryConnectionDelay
            // 
            this.lblTryConnectionDelay.AutoSize = true;
            this.lblTryConnectionDelay.Location = new System.Drawing.Point(10, 26);
            this.lblTryConnectionDelay.Name = "lblTryConnectionDelay";
            this.lblTryConnectionDelay.Size = new System.Drawing.Size(239, 17);
            this.lblTryConnectionDelay.TabIndex = 0;
            this.lblTryConnectionDelay.Text = "Bağlantı Deneme Süresi (milisaniye):";
            // 
            // tcStuffs
            // 
            this.tcStuffs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tcStuffs.Controls.Add(this.tabPage1);
            this.tcStuffs.Controls.Add(this.tabPage2);
            this.tcStuffs.Location = new System.Drawing.Point(12, 36);
            this.tcStuffs.Name = "tcStuffs";
            this.tcStuffs.SelectedIndex = 0;
            this.tcStuffs.Size = new System.Drawing.Size(693, 431);
            this.tcStuffs.TabIndex = 1;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.gbMicrosoftSQLServer);
            this.tabPage1.Controls.Add(this.gbOtherSettings);
            this.tabPage1.Controls.Add(this.gbSocketConnectionSettings);
            this.tabPage1.Location = new System.Drawing.Point(4, 25);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(685, 402);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Ayarlar";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.rtbLog);
            this.tabPage2.Location = new System.Drawing.Point(4, 25);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(685, 402);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Log";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // rtbLog
            // 
            this.rtbLog.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbLog.Location = new System.Drawing.Point(3, 3);
            this.rtbLog.Name = "rtbLog";
            this.rtbLog.Size = new System.Drawing.Size(679, 396);
            this.rtbLog.TabIndex = 0;
            this.rtbLog.Text = "";
            // 
            // menuStrip1
            // 
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miMenu,
            this.miDigerIslemler,
            this.miAbout});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(714, 28);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // miMenu
            // 
            this.miMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miStartService,
            this.miStopService,
            this.miRestartService,
            this.toolStripMenuItem1,
            this.miSaveSettings,
            this.toolStripMenuItem2,
            this.miClearLogFile,
            this.toolStripMenuItem3,
            this.miExit});
            this.miMenu.Name = "miMenu";
            this.miMenu.Size = new System.Drawing.Size(58, 24);
            this.miMenu.Text = "Menü";
            // 
            // miStartService
            // 
            this.miStartService.Enabled = false;
            this.miStartService.Name = "miStartService";
            this.miStartService.Size = new System.Drawing.Size(231, 26);
            this.miStartService.Text = "Servisi Başlat";
            this.miStartService.Click += new System.EventHandler(this.miStartService_Click);
            // 
            // miStopService
            // 
            this.miStopService.Enabled = false;
            this.miStopService.Name = "miStopService";
            this.miStopService.Size = new System.Drawing.Size(231, 26);
            this.miStopService.Text = "Servisi Durdur";
            this.miStopService.Click += new System.EventHandler(this.miStopService_Click);
            // 
            // miRestartService
            // 
            this.miRestartService.Enabled = false;
            this.miRestartService.Name = "miRestartService";
            this.miRestartService.Size = new System.Drawing.Size(231, 26);
            this.miRestartService.Text = "Servisi Yeniden Başlat";
            this.miRestartService.Click += new System.EventHandler(this.miRestartService_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(228, 6);
            // 
            // miSaveSettings
            // 
            this.miSaveSettings.Name = "miSaveSettings";
            this.miSaveSettings.Size = new System.Drawing.Size(231, 26);
            this.miSaveSettings.Text = "Ayarları Kaydet";
            this.miSaveSettings.Click += new System.EventHandler(this.miSaveSettings_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(228, 6);
            // 
            // miClearLogFile
            // 
            this.miClearLogFile.Enabled = false;
            this.miClearLogFile.Name = "miClearLogFile";
            this.miClearLogFile.Size = new System.Drawing.Size(231, 26);
            this.miClearLogFile.Text = "Log Dosyasını Temizle";
            this.miClearLogFile.Click += new System.EventHandler(this.miClearLogFile_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(228, 6);
            // 
            // miExit
            // 
            this.miExit.Name = "miExit";
            this.miExit.Size = new System.Drawing.Size(231, 26);
            this.miExit.Text = "Çıkış";
            this.miExit.Click += new System.EventHandler(this.miExit_Click);
            // 
            // miAbout
            // 
            this.miAbout.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miLicence,
            this.toolStripMenuItem4,
            this.miAboutERAPOR});
            this.miAbout.Name = "miAbout";
            this.miAbout.Size = new System.Drawing.Size(83, 24);
            this.miAbout.Text = "Hakkında";
            // 
            // miLicence
            // 
            this.miLicence.Name = "miLicence";
            this.miLicence.Size = new System.Drawing.Size(181, 26);
            this.miLicence.Text = "Lisans";
            this.miLicence.Click += new System.EventHandler(this.miLicence_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(178, 6);
            // 
            // miAboutERAPOR
            // 
            this.miAboutERAPOR.Name = "miAboutERAPOR";
            this.miAboutERAPOR.Size = new System.Drawing.Size(181, 26);
            this.miAboutERAPOR.Text = "E-RAPOR";
            this.miAboutERAPOR.Click += new System.EventHandler(this.miAboutERAPOR_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblServiceInfo,
            this.lblProcessInfo});
            this.statusStrip1.Location = new System.Drawing.Point(0, 475);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(714, 29);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lblServiceInfo
            // 
            this.lblServiceInfo.Name = "lblServiceInfo";
            this.lblServiceInfo.Size = new System.Drawing.Size(63, 24);
            this.lblServiceInfo.Text = "Servis: ...";
            // 
            // lblProcessInfo
            // 
            this.lblProcessInfo.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.lblProcessInfo.Name = "lblProcessInfo";
            this.lblProcessInfo.Size = new System.Drawing.Size(41, 24);
            this.lblProcessInfo.Text = "SOLRETOR.";
            // 
            // miDigerIslemler
            // 
            this.miDigerIslemler.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnCopySerialNo});
            this.miDigerIslemler.Name = "miDigerIslemler";
            this.miDigerIslemler.Size = new System.Drawing.Size(114, 24);
            this.miDigerIslemler.Text = "Diğer İşlemler";
            // 
            // btnCopySerialNo
            // 
            this.btnCopySerialNo.Name = "btnCopySerialNo";
            this.btnCopySerialNo.Size = new System.Drawing.Size(340, 26);
            this.btnCopySerialNo.Text = "Lisans Seri Numarasını Panoya Kopyala";
            this.btnCopySerialNo.Click += new System.EventHandler(this.btnCopySerialNo_Click);
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(714, 504);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.tcStuffs);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "Main";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "E-RAPOR - Örnek Yazılım LTD ŞTİ";
            this.gbMicrosoftSQLServer.ResumeLayout(false);
            this.gbMicrosoftSQLServer.PerformLayout();
            this.gbSocketConnectionSettings.ResumeLayout(false);
            this.gbSocketConnectionSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSocketPort)).EndInit();
            this.gbOtherSettings.ResumeLayout(false);
            this.gbOtherSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSqlCommandTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSendDataTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTryConnectionDelay)).EndInit();
            this.tcStuffs.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
