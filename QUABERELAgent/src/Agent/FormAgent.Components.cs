/*
 * Builds the FormAgent window in code. The static constructor derives the shared folder paths from
 * the executable's location. InitializeComponent creates every control, places it at fixed pixel
 * positions with Put and the local helpers Row and Schedule, and wires its events to the form's
 * handlers. FormMainComponents, LoadCommunication and LoadProxy only set texts, selections and
 * visibility on those controls, so they must run after InitializeComponent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolTip;
using QUABEREL.Agent.Classes;
using QUABEREL.Config;
using Quaberel.DataCollectionIntelligence.Functions;

namespace QUABEREL.Agent
{
    /// <summary>
    /// The window's controls, laid out plainly: the navigation bar on the left, one page per tab on the
    /// right (Information, Communication, Settings, Schedulers, Service, MIB walk, configuration file).
    /// </summary>
    public partial class FormAgent
    {
        /// <summary>
        /// These static paths are set once by the static constructor and shared by every FormAgent
        /// instance.
        /// </summary>
        public static string pathLogFiles;
        public static string pathArchivesFiles;
        public static string pathConfig;
        public static string mibCommunityName;
        public static int mibTimeOut;
        public static int mibRetries;

        private readonly DateTime emptyDate = new DateTime(1900, 1, 1, 0, 0, 0);
        private ParamProxy myProxyParam = new ParamProxy();
        private ValueList vl;

        /// <summary>
        /// Runs once, before the type is first used. Every path starts from the executable's folder
        /// with any trailing backslash trimmed, so a folder such as C:\App gives C:\App\Traces,
        /// C:\App\Archives and C:\App\Config.
        /// </summary>
        static FormAgent()
        {
            pathAbsolute = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location).TrimEnd('\\');
            pathLogFiles = pathAbsolute + @"\Traces";
            pathArchivesFiles = pathAbsolute + @"\Archives";
            pathConfig = pathAbsolute + @"\Config";
            // The Manager writes the result of a communication test from the service to this file.
            serviceResult = pathAbsolute + @"\belverix.proxy.test";
            defaultInitialDirectoryForFileDialogs = pathAbsolute;
            mySchedulers = new QUABERELSchedulers();
        }

        private UltraExplorerBar ultraExplorerBar1;
        private UltraTabControl TabControlApp;
        private UltraPictureBox PictureboxAgent;
        private OpenFileDialog openFileDialog1;
        private TextBox txtConfigFile;
        private IpAddressInput.IpAddressControl TextMibIpAddress2;
        private UltraGrid DatagridCollection;
        private UltraDataSource DatasourceCollection;
        private UltraOptionSet ultraOptionNetwork;
        private UltraComboEditor ComboProtocol, comboBoxLanguage;
        private UltraTextEditor TextProxyServerName, TextProxyServerPort, TextProxyDomain, TextProxyLogin, TextProxyPassword, TextSnmpCommunity,
            TextServerName, TextAgentId, TextPukCode, TextCustomerName, TextVersionUI, TextVersionScan,
            TextLastCommunication, TextLastDiscovery, TextLastMeters, TextLastSupply, TextLastParts, TextLastAlert, TextLastUpdate;
        private UltraNumericEditor TextSnmpTimeout, TextSnmpRetries, TextRangeConnection;
        private UltraCheckEditor CheckProxyUserAgent, CheckProxyHttp1, CheckScheduleDiscovery;
        private UltraPanel ultraPanelScheduleMeters, ultraPanelScheduleSupply, ultraPanelScheduleParts, ultraPanelScheduleAlert, ultraPanelScheduleUpdate,
            PanelSnmpV1, PanelSnmpV3;
        private UltraGroupBox groupboxSNMP;
        private UltraButton ButtonRestoreOldUrl, ButtonSaveSettings, ButtonIPAdd, ButtonIPClear, ButtonIPLoad, ButtonIPSave, ButtonSchedulersSave,
            ButtonScanNow, ButtonProxySave, ButtonDetectProxy, ButtonTestProxy;
        private UltraLabel LabelScheduleDiscovery, LabelScheduleMeters, LabelScheduleSupply, LabelScheduleParts, LabelScheduleAlert, LabelScheduleUpdate,
            LabelNumberIPs, LblRangeConnection, LblBroadcastCard, lblSnmpCommunity, lblSnmpTimeout, lblSnmpRetries,
            ultraLabel1, ultraLabel2, ultraLabel3, ultraLabel5, ultraLabel6, ultraLabel8, ultraLabel9, ultraLabel11, ultraLabel12, ultraLabel14,
            ultraLabel15, ultraLabel17, ultraLabel18,
            LabelCustomerName, LabelServerName, LabelPukCode, LabelAgentId, LabelVersion, LabelLanguage,
            LabelLastCommunication, LabelLastDiscovery, LabelLastMeters, LabelLastSupply, LabelLastParts, LabelLastAlert, LabelLastUpdate,
            LabelHelpMibwalk, LabelMibIpAddress, LabelMibCommunity, LabelMibTimeout, LabelMibRetries, LabelMibVersion, LabelMibUserName,
            LabelMibAuthenticationAlgorithm, LabelMibAuthenticationPassword, LabelMibPrivacyAlgorithm, LabelMibPrivacyPassword, LabelMibContextName,
            LabelServiceStatus, LabelProxyServerName, LabelProxyServerPort, LabelProxyDomain, LabelProxyLogin, LabelProxyPassword;

        /// <summary>Places a control on its parent at x, y (width w, height h when given).</summary>
        private static T Put<T>(Control parent, T control, int x, int y, int w = 0, int h = 0) where T : Control
        {
            control.Location = new Point(x, y);
            // A width or height of 0, the default, leaves the control's own size.
            if (w > 0) control.Width = w;
            if (h > 0) control.Height = h;
            // Labels size to their text only when no width was given. LabelNumberIPs, placed with
            // width 640, keeps that width.
            if (control is Label label) label.AutoSize = w == 0;
            parent.Controls.Add(control);
            return control;
        }

        /// <summary>
        /// Row and Schedule share the local y. Each Row call places a label at y + 3 and a
        /// read-only editor at y, then moves down 30, so the first Information rows sit at 15, 45
        /// and 75. TextVersionScan uses y - 30 to share the version row. Schedule moves down 64 per
        /// task. The IP grid box and the broadcast box occupy the same spot, and the broadcast box
        /// starts hidden. Data source columns whose key starts with KeySnmp, KeySnmpVersion
        /// included, are typed int; all others are string.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ultraToolTipManager1 = new UltraToolTipManager(components) { ContainingControl = this };
            openFileDialog1 = new OpenFileDialog();
            saveFileDialog1 = new SaveFileDialog();
            SaveDialogQUABERELTools = new SaveFileDialog { Filter = "Zip (*.zip)|*.zip", FileName = "QUABEREL Tools.zip" };
            bwMibWalk = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            bwMibWalk.DoWork += StartMibwalk;
            bwMibWalk.ProgressChanged += ProgressMibwalk;
            bwMibWalk.RunWorkerCompleted += CompletedMibwalk;
            SuspendLayout();

            // Navigation bar: the pages are groups, the tools are items of the last group.
            ultraExplorerBar1 = new UltraExplorerBar { Dock = DockStyle.Left, Width = 200, BackColor = Color.FromArgb(235, 241, 250) };
            foreach (string key in new[] { "KeyInformation", "KeyCommunication", "KeySettings", "KeySchedulers", "KeyService", "KeyTools" })
                ultraExplorerBar1.Groups.Add(new UltraExplorerBarGroup(key) { Text = key.Substring(3) });
            foreach (string key in new[] { "KeyMibwalk", "KeyUpdate", "KeyConfigFile", "KeyEula", "KeyQUABERELTools" })
                ultraExplorerBar1.Groups["KeyTools"].Items.Add(new UltraExplorerBarItem(key) { Text = key.Substring(3) });
            ultraExplorerBar1.EndInit();

            PictureboxAgent = new UltraPictureBox { Dock = DockStyle.Top, Height = 80, BackColor = Color.White };
            Panel header = new Panel { Dock = DockStyle.Top, Height = 80 };
            header.Controls.Add(PictureboxAgent);

            TabControlApp = new UltraTabControl { Dock = DockStyle.Fill };
            Control info = TabControlApp.Tabs.Add("TabInformation", "Information").TabPage;
            Control comm = TabControlApp.Tabs.Add("TabCommunication", "Communication").TabPage;
            Control settings = TabControlApp.Tabs.Add("TabSettings", "Settings").TabPage;
            Control sched = TabControlApp.Tabs.Add("TabSchedulers", "Schedulers").TabPage;
            Control service = TabControlApp.Tabs.Add("TabService", "Service").TabPage;
            Control mib = TabControlApp.Tabs.Add("TabMibwalk", "MIB walk").TabPage;
            Control config = TabControlApp.Tabs.Add("TabConfigFile", "Configuration file").TabPage;
            TabControlApp.Tabs["TabInformation"].Visible = true;

            // Information
            int y = 15;
            UltraLabel Row(Control page, out UltraTextEditor text, int width = 300)
            {
                UltraLabel label = Put(page, new UltraLabel(), 15, y + 3);
                text = Put(page, new UltraTextEditor { ReadOnly = true }, 200, y, width);
                y += 30;
                return label;
            }
            LabelCustomerName = Row(info, out TextCustomerName);
            LabelServerName = Row(info, out TextServerName);
            LabelAgentId = Row(info, out TextAgentId);
            LabelPukCode = Row(info, out TextPukCode);
            LabelVersion = Row(info, out TextVersionUI, 145);
            TextVersionScan = Put(info, new UltraTextEditor { ReadOnly = true }, 355, y - 30, 145);
            LabelLanguage = Put(info, new UltraLabel(), 15, y + 3);
            comboBoxLanguage = Put(info, new UltraComboEditor(), 200, y, 300);
            comboBoxLanguage.ValueChanged += ValueChanged_ComboLanguage;
            y += 40;
            LabelLastCommunication = Row(info, out TextLastCommunication, 200);
            LabelLastDiscovery = Row(info, out TextLastDiscovery, 200);
            LabelLastMeters = Row(info, out TextLastMeters, 200);
            LabelLastSupply = Row(info, out TextLastSupply, 200);
            LabelLastParts = Row(info, out TextLastParts, 200);
            LabelLastAlert = Row(info, out TextLastAlert, 200);
            LabelLastUpdate = Row(info, out TextLastUpdate, 200);
            ButtonRestoreOldUrl = Put(info, new UltraButton(), 200, y + 10, 200, 28);
            ButtonRestoreOldUrl.Click += ButtonRestoreOldUrl_Click;

            // Communication
            ultraLabel1 = Put(comm, new UltraLabel(), 15, 18);
            ComboProtocol = Put(comm, new UltraComboEditor(), 200, 15, 150);
            ComboProtocol.ValueChanged += ComboProtocol_ValueChanged;
            CheckProxyHttp1 = Put(comm, new UltraCheckEditor(), 15, 50, 300);
            CheckProxyUsed = Put(comm, new UltraCheckEditor(), 15, 80, 300);
            CheckProxyUsed.CheckedChanged += CheckChanged_ProxyServer;
            GroupBoxProxy = Put(comm, new UltraGroupBox(), 15, 110, 520, 270);
            LabelProxyServerName = Put(GroupBoxProxy, new UltraLabel(), 15, 28);
            TextProxyServerName = Put(GroupBoxProxy, new UltraTextEditor(), 185, 25, 300);
            LabelProxyServerPort = Put(GroupBoxProxy, new UltraLabel(), 15, 58);
            TextProxyServerPort = Put(GroupBoxProxy, new UltraTextEditor(), 185, 55, 80);
            CheckProxyUserAgent = Put(GroupBoxProxy, new UltraCheckEditor(), 15, 85, 300);
            CheckProxyAuthentication = Put(GroupBoxProxy, new UltraCheckEditor(), 15, 112, 300);
            CheckProxyAuthentication.CheckedChanged += CheckedChanged_ProxyAuthentication;
            GroupBoxProxyAuth = Put(GroupBoxProxy, new UltraGroupBox(), 15, 140, 490, 120);
            LabelProxyDomain = Put(GroupBoxProxyAuth, new UltraLabel(), 15, 28);
            TextProxyDomain = Put(GroupBoxProxyAuth, new UltraTextEditor(), 170, 25, 300);
            LabelProxyLogin = Put(GroupBoxProxyAuth, new UltraLabel(), 15, 58);
            TextProxyLogin = Put(GroupBoxProxyAuth, new UltraTextEditor(), 170, 55, 300);
            LabelProxyPassword = Put(GroupBoxProxyAuth, new UltraLabel(), 15, 88);
            TextProxyPassword = Put(GroupBoxProxyAuth, new UltraTextEditor { PasswordChar = '*' }, 170, 85, 300);
            ButtonProxySave = Put(comm, new UltraButton(), 15, 395, 150, 30);
            ButtonProxySave.Click += ClickButton_SaveProxy;
            ButtonDetectProxy = Put(comm, new UltraButton(), 175, 395, 150, 30);
            ButtonDetectProxy.Click += ClickButton_DetectProxy;
            ButtonTestProxy = Put(comm, new UltraButton(), 335, 395, 150, 30);
            ButtonTestProxy.Click += ClickButton_TestProxy;

            // Settings: the addresses to scan (grid of ranges, IPs and host names, or a network card for broadcast), SNMP defaults
            ultraOptionNetwork = Put(settings, new UltraOptionSet(), 15, 10, 400, 50);
            ultraOptionNetwork.ValueChanged += ultraOptionNetwork_ValueChanged;
            DatasourceCollection = new UltraDataSource(components);
            foreach (string key in new[] { "KeyType", "KeyFrom", "KeyTo", "KeySnmpTimeout", "KeySnmpRetries", "KeySnmpVersion", "KeyCommunity", "KeyUserName",
                "KeyContext", "KeyAuthenticationAlgorithm", "KeyAuthenticationPassword", "KeyEncryptionAlgorithm", "KeyEncryptionPassword", "KeyInfo",
                "KeyDelete", "KeySettings", "KeyWithError" })
                DatasourceCollection.Band.Columns.Add(new UltraDataColumn(key) { DataType = key.StartsWith("KeySnmp") ? typeof(int) : typeof(string) });
            groupboxIPRange = Put(settings, new UltraGroupBox(), 15, 65, 680, 290);
            DatagridCollection = Put(groupboxIPRange, new UltraGrid(), 10, 22, 660, 190);
            DatagridCollection.InitializeLayout += DatagridCollection_InitializeLayout;
            DatagridCollection.AfterCellListCloseUp += DatagridCollection_AfterCellListCloseUp;
            DatagridCollection.AfterCellUpdate += DatagridCollection_AfterCellUpdate;
            DatagridCollection.BeforeCellListDropDown += DatagridCollection_BeforeCellListDropDown;
            DatagridCollection.BeforeCellUpdate += DatagridCollection_BeforeCellUpdate;
            DatagridCollection.CellChange += DatagridCollection_CellChange;
            DatagridCollection.ClickCell += DatagridCollection_ClickCell;
            DatagridCollection.ClickCellButton += DatagridCollection_ClickCellButton;
            DatagridCollection.MouseMove += DatagridCollection_MouseMove;
            DatagridCollection.KeyPress += DatagridCollection_KeyPress;
            DatagridCollection.KeyUp += DatagridCollection_KeyUp;
            DatagridCollection.DataSource = DatasourceCollection;
            ButtonIPAdd = Put(groupboxIPRange, new UltraButton(), 10, 220, 120, 28);
            ButtonIPAdd.Click += ButtonIPAdd_Click;
            ButtonIPClear = Put(groupboxIPRange, new UltraButton(), 140, 220, 120, 28);
            ButtonIPClear.Click += ButtonIPClear_Click;
            ButtonIPLoad = Put(groupboxIPRange, new UltraButton(), 270, 220, 120, 28);
            ButtonIPLoad.Click += ButtonIPLoad_Click;
            ButtonIPSave = Put(groupboxIPRange, new UltraButton(), 400, 220, 120, 28);
            ButtonIPSave.Click += ButtonIPSave_Click;
            LabelNumberIPs = Put(groupboxIPRange, new UltraLabel(), 10, 258, 640, 20);
            groupboxBroadcast = Put(settings, new UltraGroupBox { Visible = false }, 15, 65, 680, 290);
            LblBroadcastCard = Put(groupboxBroadcast, new UltraLabel(), 15, 33);
            comboNetworkCard = Put(groupboxBroadcast, new UltraComboEditor(), 170, 30, 480);
            groupboxSNMP = Put(settings, new UltraGroupBox(), 15, 360, 680, 90);
            lblSnmpCommunity = Put(groupboxSNMP, new UltraLabel(), 15, 28);
            TextSnmpCommunity = Put(groupboxSNMP, new UltraTextEditor(), 130, 25, 150);
            TextSnmpCommunity.ValueChanged += TextSnmpCommunity_ValueChanged;
            LblRangeConnection = Put(groupboxSNMP, new UltraLabel(), 300, 28);
            TextRangeConnection = Put(groupboxSNMP, new UltraNumericEditor(), 500, 25, 60);
            TextRangeConnection.ValueChanged += TextRangeConnection_ValueChanged;
            lblSnmpTimeout = Put(groupboxSNMP, new UltraLabel(), 15, 58);
            TextSnmpTimeout = Put(groupboxSNMP, new UltraNumericEditor(), 130, 55, 80);
            TextSnmpTimeout.ValueChanged += TextSnmpTimeout_ValueChanged;
            lblSnmpRetries = Put(groupboxSNMP, new UltraLabel(), 300, 58);
            TextSnmpRetries = Put(groupboxSNMP, new UltraNumericEditor(), 500, 55, 60);
            TextSnmpRetries.ValueChanged += TextSnmpRetries_ValueChanged;
            ButtonSaveSettings = Put(settings, new UltraButton(), 15, 460, 150, 30);
            ButtonSaveSettings.Click += ClickButton_SaveSettings;
            ButtonScanNow = Put(settings, new UltraButton(), 175, 460, 150, 30);
            ButtonScanNow.Click += ClickButton_ScanNow;

            // Schedulers: one row per task; the row's settings sit on a panel shown while its box is checked
            y = 10;
            void Schedule(out UltraCheckEditor check, out UltraPanel panel, out UltraLabel intervalLabel, out UltraComboEditor interval,
                out UltraLabel valueLabel, out UltraMaskedEdit value, out UltraComboEditor weekly, out UltraLabel timeLabel, out UltraMaskedEdit time)
            {
                check = Put(sched, new UltraCheckEditor(), 15, y, 300);
                check.CheckedChanged += CheckChanged_CheckboxSchedule;
                panel = Put(sched, new UltraPanel { Visible = false }, 30, y + 24, 660, 32);
                intervalLabel = Put(panel, new UltraLabel(), 0, 7);
                interval = Put(panel, new UltraComboEditor(), 80, 4, 120);
                interval.ValueChanged += ValueChange_ComboSchedule;
                valueLabel = Put(panel, new UltraLabel(), 215, 7);
                value = Put(panel, new UltraMaskedEdit(), 320, 4, 60);
                weekly = Put(panel, new UltraComboEditor { Visible = false }, 320, 4, 120);
                timeLabel = Put(panel, new UltraLabel(), 460, 7);
                time = Put(panel, new UltraMaskedEdit { InputMask = "hh:mm" }, 580, 4, 60);
                y += 64;
            }
            Schedule(out CheckScheduleDiscovery, out UltraPanel panelDiscovery, out ultraLabel2, out ComboScheduleIntervalDiscovery, out LabelScheduleDiscovery,
                out TextScheduleValueDiscovery, out ComboScheduleWeeklyDiscovery, out ultraLabel3, out TextScheduleTimeDiscovery);
            // Discovery always runs: its box stays checked.
            CheckScheduleDiscovery.Checked = true;
            CheckScheduleDiscovery.Enabled = false;
            panelDiscovery.Visible = true;
            Schedule(out CheckScheduleMeters, out ultraPanelScheduleMeters, out ultraLabel6, out ComboScheduleIntervalMeters, out LabelScheduleMeters,
                out TextScheduleValueMeters, out ComboScheduleWeeklyMeters, out ultraLabel5, out TextScheduleTimeMeters);
            Schedule(out CheckScheduleSupply, out ultraPanelScheduleSupply, out ultraLabel9, out ComboScheduleIntervalSupply, out LabelScheduleSupply,
                out TextScheduleValueSupply, out ComboScheduleWeeklySupply, out ultraLabel8, out TextScheduleTimeSupply);
            Schedule(out CheckScheduleParts, out ultraPanelScheduleParts, out ultraLabel12, out ComboScheduleIntervalParts, out LabelScheduleParts,
                out TextScheduleValueParts, out ComboScheduleWeeklyParts, out ultraLabel11, out TextScheduleTimeParts);
            Schedule(out CheckScheduleAlert, out ultraPanelScheduleAlert, out ultraLabel15, out ComboScheduleIntervalAlert, out LabelScheduleAlert,
                out TextScheduleValueAlert, out ComboScheduleWeeklyAlert, out ultraLabel14, out TextScheduleTimeAlert);
            Schedule(out CheckScheduleUpdate, out ultraPanelScheduleUpdate, out ultraLabel18, out ComboScheduleIntervalUpdate, out LabelScheduleUpdate,
                out TextScheduleValueUpdate, out ComboScheduleWeeklyUpdate, out ultraLabel17, out TextScheduleTimeUpdate);
            ButtonSchedulersSave = Put(sched, new UltraButton(), 15, y + 5, 150, 30);
            ButtonSchedulersSave.Click += ClickButton_SaveSchedulers;

            // Service
            LabelServiceStatus = Put(service, new UltraLabel(), 15, 18);
            TextServiceStatus = Put(service, new UltraTextEditor { ReadOnly = true }, 200, 15, 250);
            ButtonServiceInstall = Put(service, new UltraButton(), 15, 55, 140, 30);
            ButtonServiceInstall.Click += ClickButton_ServiceInstall;
            ButtonServiceStart = Put(service, new UltraButton(), 165, 55, 140, 30);
            ButtonServiceStart.Click += ClickButton_ServiceStart;
            ButtonServiceRefresh = Put(service, new UltraButton(), 315, 55, 140, 30);
            ButtonServiceRefresh.Click += ClickButton_ServiceRefresh;

            // MIB walk
            LabelHelpMibwalk = Put(mib, new UltraLabel(), 15, 10, 600, 22);
            LabelMibIpAddress = Put(mib, new UltraLabel(), 15, 43);
            TextMibIpAddress2 = Put(mib, new IpAddressInput.IpAddressControl(), 200, 40);
            LabelMibVersion = Put(mib, new UltraLabel(), 15, 73);
            ComboSnmpVersion = Put(mib, new UltraComboEditor(), 200, 70, 150);
            ComboSnmpVersion.ValueChanged += ComboSnmpVersion_ValueChanged;
            PanelSnmpV1 = Put(mib, new UltraPanel(), 15, 100, 600, 30);
            LabelMibCommunity = Put(PanelSnmpV1, new UltraLabel(), 0, 6);
            TextMibCommunity = Put(PanelSnmpV1, new UltraTextEditor(), 185, 3, 200);
            PanelSnmpV3 = Put(mib, new UltraPanel { Visible = false }, 15, 100, 600, 185);
            LabelMibUserName = Put(PanelSnmpV3, new UltraLabel(), 0, 6);
            TextUserName = Put(PanelSnmpV3, new UltraTextEditor(), 185, 3, 200);
            LabelMibContextName = Put(PanelSnmpV3, new UltraLabel(), 0, 36);
            TextContextName = Put(PanelSnmpV3, new UltraTextEditor(), 185, 33, 200);
            LabelMibAuthenticationAlgorithm = Put(PanelSnmpV3, new UltraLabel(), 0, 66);
            ComboboxAuthentication = Put(PanelSnmpV3, new UltraComboEditor(), 185, 63, 200);
            ComboboxAuthentication.ValueChanged += ComboboxAuthentication_ValueChanged;
            LabelMibAuthenticationPassword = Put(PanelSnmpV3, new UltraLabel(), 0, 96);
            TextAuthenticationPassword = Put(PanelSnmpV3, new UltraTextEditor { PasswordChar = '*' }, 185, 93, 200);
            TextAuthenticationPassword.ButtonsRight.Add(new EditorButton("Show"));
            TextAuthenticationPassword.EditorButtonClick += TextAuthenticationPassword_EditorButtonClick;
            LabelMibPrivacyAlgorithm = Put(PanelSnmpV3, new UltraLabel(), 0, 126);
            ComboboxPrivacy = Put(PanelSnmpV3, new UltraComboEditor(), 185, 123, 200);
            ComboboxPrivacy.ValueChanged += ComboboxPrivacy_ValueChanged;
            LabelMibPrivacyPassword = Put(PanelSnmpV3, new UltraLabel(), 0, 156);
            TextPrivacyPassword = Put(PanelSnmpV3, new UltraTextEditor { PasswordChar = '*' }, 185, 153, 200);
            TextPrivacyPassword.ButtonsRight.Add(new EditorButton("Show"));
            TextPrivacyPassword.EditorButtonClick += TextPrivacyPassword_EditorButtonClick;
            LabelMibTimeout = Put(mib, new UltraLabel(), 15, 293);
            TextMibTimeout = Put(mib, new UltraNumericEditor(), 200, 290, 80);
            LabelMibRetries = Put(mib, new UltraLabel(), 15, 323);
            TextMibRetries = Put(mib, new UltraNumericEditor(), 200, 320, 80);
            ButtonRunMibwalk = Put(mib, new UltraButton(), 15, 360, 150, 30);
            ButtonRunMibwalk.Click += ClickButton_RunMibwalk;
            ButtonCancelMibwalk = Put(mib, new UltraButton { Visible = false }, 15, 360, 150, 30);
            ButtonCancelMibwalk.Click += ClickButton_CancelMibwalk;
            tsDevices = Put(mib, new UltraLabel { Visible = false }, 180, 367, 400, 20);

            // Configuration file
            txtConfigFile = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 9) };
            config.Controls.Add(txtConfigFile);

            Controls.Add(TabControlApp);
            Controls.Add(ultraExplorerBar1);
            ultraExplorerBar1.Controls.Add(header);
            ClientSize = new Size(920, 620);
            MinimumSize = new Size(700, 500);
            StartPosition = FormStartPosition.CenterScreen;
            Name = "FormAgent";
            Load += FormAgent_Load;
            FormClosing += FormAgent_FormClosing;
            ResumeLayout(false);
        }

        /// <summary>
        /// Window title and start state of the controls that the language and the settings do not set.
        /// </summary>
        private void FormMainComponents()
        {
            // Titles and button texts come from the resource strings, except the two CSV buttons,
            // whose texts are fixed.
            Text = Properties.Resources.AppTitle;
            ButtonRunMibwalk.Text = Properties.Resources.StrMibwalk;
            ButtonCancelMibwalk.Text = Properties.Resources.ButtonStop;
            ButtonDetectProxy.Text = Properties.Resources.TipProxyDetectTitle;
            ButtonIPAdd.Text = Properties.Resources.TipSetButtonRangeAddMsg;
            ButtonIPClear.Text = Properties.Resources.TipSetButtonRangeClearMsg;
            ButtonIPLoad.Text = "CSV...";
            ButtonIPSave.Text = "CSV";
            // Both proxy boxes start hidden; LoadProxy shows them again according to the stored
            // check states.
            GroupBoxProxy.Visible = false;
            GroupBoxProxyAuth.Visible = false;
        }

        /// <summary>
        /// Selects the stored protocol in the protocol list.
        /// </summary>
        private void LoadCommunication()
        {
            QUABERELConfSettings configSettings = new QUABERELConfSettings(appTrace);
            sProtocolCommunication = configSettings.GetProtocol();
            int index = SearchComboByDataValue(ComboProtocol, sProtocolCommunication);
            // If no entry's data value matches the stored protocol (index below 0), the first
            // entry is selected instead.
            ComboProtocol.SelectedIndex = index < 0 ? 0 : index;
        }

        /// <summary>
        /// Shows the proxy settings read at start-up.
        /// </summary>
        private void LoadProxy()
        {
            CheckProxyUsed.Checked = myProxyParam.bProxyUsed;
            TextProxyServerName.Text = myProxyParam.sProxyServer;
            // A port of 0 is shown as an empty box rather than "0".
            TextProxyServerPort.Text = myProxyParam.iProxyPort == 0 ? "" : myProxyParam.iProxyPort.ToString();
            CheckProxyUserAgent.Checked = myProxyParam.bProxyUserAgent;
            CheckProxyAuthentication.Checked = myProxyParam.bProxyAuth;
            TextProxyDomain.Text = myProxyParam.sProxyDomain;
            TextProxyLogin.Text = myProxyParam.sProxyLogin;
            TextProxyPassword.Text = myProxyParam.sProxyPassword;
            CheckProxyHttp1.Checked = myProxyParam.bProxyHttp1;
            // Visibility is set directly from the check states, so the boxes match the stored
            // flags after loading.
            GroupBoxProxy.Visible = CheckProxyUsed.Checked;
            GroupBoxProxyAuth.Visible = CheckProxyAuthentication.Checked;
        }
    }
}
