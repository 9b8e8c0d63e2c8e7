using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.AppStyling;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using QUABEREL.Agent;
using QUABEREL.Agent.Classes;
using QUABEREL.Agent.Functions;
using QUABEREL.Agent.Messages;
using QUABEREL.Agent.Services;
using QUABEREL.Agent.Wizard;
using QUABEREL.Config;
using QUABEREL.Communication;
using Quaberel.DataCollectionIntelligence.Functions;
using Quaberel.DataCollectionIntelligence.Snmp;
using FileHelper = QUABEREL.Agent.Functions.FileHelper;

namespace QUABEREL.Agent
{
    using ElmeFen = QUABEREL.Communication.ElmeFen;
    public partial class FormAgent : Form
    {
        /// <summary>
        /// Check that all necessary steps have been done
        /// </summary>
        private bool isLaunched = false;
        private bool isRegister = false;
        private bool isStartTranslation = false;

        private string sServerName = string.Empty;
        private string sCustomerName = string.Empty;
        private string sAgentId = string.Empty;
        private string sPukCode = string.Empty;
        private string sLanguage = string.Empty;
        private string sProtocolCommunication = string.Empty;
        private string sSelectedNetworkCardName = string.Empty;

        private readonly string sBelveRixName = string.Empty;
        private readonly string sBelveRixExe = "BelveRix.exe";

        /// <summary>
        /// Agent session trace
        /// </summary>
        AppTrace appTrace = new AppTrace();

        private string fileForEula = string.Empty;
        private string fileForLogo = string.Empty;

        private bool isAddingCollection = false;
        private bool isSettingsModified = false;

        private string maskInformation = "Number of IP's : {0} / Number of hostname : {1}";

        private readonly string StringError = "!";

        private UInt32 NumberIp = 0;
        private UInt32 NumberHost = 0;

        private UInt32 NumberDeleteRange = 0;
        private UInt32 NumberDeleteIP = 0;
        private UInt32 NumberDeleteHost = 0;

        private UltraGridCell currentCell = null;

        private ActiveServer activeServer = new ActiveServer();

        private int ActivateTab = 0;

        private IApi api = null;

        private System.ComponentModel.IContainer components = null;

        public FormAgent(int activeTab, string quaberelUrl, string quaberelPuk, AppTrace _appTrace, IApi api)
        {
            // Save API
            this.api = api;

            #region Init agent =============================================================

            //Message if FIPS is set to enable
            if (!DetectFIPS())
            {
                MessageBox.Show(Properties.Resources.FIPSMessage,
                    Properties.Resources.FIPSTitle, 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Warning);
            }

            appTrace = _appTrace;
            ActivateTab = activeTab;

            bool UpdateServer = false;
            fileForEula = pathAbsolute + "\\QUABERELEula.Content";
            fileForLogo = pathAbsolute + "\\QUABERELLogo.Content";

            SQLLiteDatabase sqliteDB = new SQLLiteDatabase();
            //Convert the INI file into a SQLite Database only if the database does not exist
            bool convert = sqliteDB.ConvertConfigToDatabase();

            appTrace.Write(TypeTrace.INF, "Trace started FormAgent ==================================");

            //Write QUABEREL Url and PUK
            if (!string.IsNullOrEmpty(quaberelUrl))
            {
                appTrace.Write(TypeTrace.INF, "QuaberelUrl value " + quaberelUrl);
            }
            if (!string.IsNullOrEmpty(quaberelPuk))
            {
                appTrace.Write(TypeTrace.INF, "QuaberelPuk value provided");
            }

            FileHelper.CreateFolder(pathLogFiles);
            FileHelper.CreateFolder(pathArchivesFiles);
            FileHelper.CreateFolder(pathConfig);
            FileHelper.CreateFolder(pathArchivesFiles + "\\" + Task.Meters.ToString());
            FileHelper.CreateFolder(pathArchivesFiles + "\\" + Task.Supply.ToString());
            FileHelper.CreateFolder(pathArchivesFiles + "\\" + Task.Parts.ToString());
            FileHelper.CreateFolder(pathArchivesFiles + "\\" + Task.Alert.ToString());
            FileHelper.CreateFolder(pathArchivesFiles + "\\" + Task.Full.ToString());
            FileHelper.CreateFolder(pathArchivesFiles + "\\" + Task.Trace.ToString());
            FileHelper.CreateFolder(pathArchivesFiles + "\\" + Task.Meters.ToString());

            isLaunched = false;

            Control.CheckForIllegalCrossThreadCalls = false;


            #endregion =====================================================================

            #region Delete old backup files =========================================================
            try { DeleteBakFiles(pathAbsolute); }
            catch { }
            try { DeleteBakFiles(pathAbsolute + "\\Skins"); }
            catch { }
            try { DeleteBakFiles(pathAbsolute + "\\fr"); }
            catch { }
            try { DeleteBakFiles(pathAbsolute + "\\pt"); }
            catch { }
            try { DeleteBakFiles(pathAbsolute + "\\zh-Hans"); }
            catch { }
            try { DeleteBakFiles(pathAbsolute + "\\es"); }
            catch { }

            #endregion

            #region Check skin ===============================================================
            string fileLayout = "LansaVoUI.isl";
            if (System.IO.File.Exists(pathAbsolute + @"\Skins\" + fileLayout))
            {
                System.IO.FileInfo fileToCheck = new System.IO.FileInfo(pathAbsolute + @"\Skins\" + fileLayout);
                if (fileToCheck.Length > 0)
                {
                    try
                    {
                        StyleManager.Load(pathAbsolute + @"\Skins\" + fileLayout);
                    }
                    catch
                    {
                    }
                }
            }
            #endregion

            #region Get language first ================================================

            //Find Language
            var quaberelConf = new QUABERELConfSettings(appTrace);
            sLanguage = quaberelConf.GetLanguage();

            //Define culture info: 1033 for US or 1036 for FR or 2070 for PT
            System.Globalization.CultureInfo cultureinfo = new System.Globalization.CultureInfo(1033);
            switch (sLanguage)
            {
                case "lngUS":
                    cultureinfo = new System.Globalization.CultureInfo(1033);
                    break;
                case "lngFR":
                    cultureinfo = new System.Globalization.CultureInfo(1036);
                    break;
                case "lngPT":
                    cultureinfo = new System.Globalization.CultureInfo(2070);
                    break;
                case "lngCH":
                    cultureinfo = new System.Globalization.CultureInfo(2052); //CH traditional = 3076
                    break;
                case "lngES":
                    cultureinfo = new System.Globalization.CultureInfo(1034);
                    break;
                default:
                    cultureinfo = new System.Globalization.CultureInfo(1033);
                    break;
            }
            System.Threading.Thread.CurrentThread.CurrentUICulture = cultureinfo;

            #endregion

            var quaberelConfAgent = new QUABERELConfAgent(appTrace);

            sBelveRixName = quaberelConfAgent.GetBelveRixName();

            #region Ready to check server with GetConfiguration ===============================================
            quaberelConfAgent.GetServer();

            //Server?
            sServerName = quaberelConfAgent.AgentServer;

            //START COMMUNICATION PART. URI and PROTOCOL are used ================
            activeServer.ServerName = sServerName;
            activeServer.ServerProtocol = quaberelConf.GetProtocol();
            activeServer.ServerProtocol = AppProtocol.GetProtocolName(activeServer.ServerProtocol);
            //END COMMUNICATION PART ================

            if (string.IsNullOrEmpty(sServerName))
            {
                WizardServerName wizardServer = new WizardServerName(appTrace, string.Empty, quaberelUrl);
                wizardServer.ShowDialog();
                if (string.IsNullOrEmpty(wizardServer.sNameServer))
                {
                    wizardServer.Dispose();
                    Application.Exit();
                    Environment.Exit(-1);
                }
                sServerName = wizardServer.sNameServer;
                //Update default protocol used - Protocol is used from the wizard
                sProtocolCommunication = wizardServer.sProtocol;

                activeServer.ServerName = wizardServer.sNameServer;
                activeServer.ServerProtocol = AppProtocol.GetProtocolName(sProtocolCommunication);
                wizardServer.Dispose();

                quaberelConfAgent.AgentServer = sServerName;
                quaberelConfAgent.SetServerName();
                quaberelConf.SetProtocol(sProtocolCommunication);

                UpdateServer = true;
            }

            var elmeFen = new ElmeFen(appTrace);
            var quaberelLastDate = new QUABERELConfLastDate(appTrace);

            #region Logo Management ===================================================
            appTrace.Write(TypeTrace.INF, "Start Logo management");

            try
            {
                elmeFen.GetLogo(activeServer, sAgentId, sPukCode);
                if (elmeFen.AgentLogo != null)
                {
                    File.WriteAllBytes(fileForLogo, elmeFen.AgentLogo);
                }
                else
                {
                    FileHelper.DeleteFile(fileForLogo);
                }
            }
            catch (Exception ex)
            {
                appTrace.Write(TypeTrace.ERR, "Logo management error: " + ex.Message);
            }

            appTrace.Write(TypeTrace.INF, "End Logo management");
            #endregion

            #region Eula Management ===================================================
            appTrace.Write(TypeTrace.INF, "Start EULA management");

            var remoteDate = new DateTime();
            var localDate = new DateTime();
            var alreadyChecked = false;
            var receiveNewFile = false;

            isRegister = quaberelConfAgent.AgentIsRegistered;
            if (!isRegister)
            {
                receiveNewFile = true;
                alreadyChecked = true;
            }
            else
            {
                try
                {
                    elmeFen.GetEula(activeServer, true);
                    remoteDate = elmeFen.ModifiedOn;

                    //If a date is selected on the server
                    if (remoteDate != new DateTime(1900, 1, 1, 0, 0, 0))
                    {
                        var sLocalDate = quaberelLastDate.GetLastDate((int)Task.Eula);
                        if (!string.IsNullOrEmpty(sLocalDate))
                        {
                            try
                            {
                                localDate = Convert.ToDateTime(sLocalDate);
                                if (localDate.CompareTo(remoteDate) < 0)
                                {
                                    receiveNewFile = true;
                                }

                                if (!File.Exists(fileForEula))
                                {
                                    receiveNewFile = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                receiveNewFile = true;
                                appTrace.Write(TypeTrace.ERR, "EULA management exception while reading local date: " + ex.Message);
                            }
                        }
                        else
                        {
                            receiveNewFile = true;
                        }
                    }
                    else
                    {
                        FileHelper.DeleteFile(fileForEula);
                    }
                }
                catch (Exception ex)
                {
                    FileHelper.DeleteFile(fileForEula);
                    appTrace.Write(TypeTrace.ERR, "EULA management exception: " + ex.Message);
                }
            }

            if (receiveNewFile)
            {
                try
                {
                    elmeFen.GetEula(activeServer, false);

                    if (elmeFen.EULAContent != null)
                    {
                        if (elmeFen.EULAContent.Length > 10)
                        {
                            remoteDate = elmeFen.ModifiedOn;

                            //If a date is selected on the server
                            if (remoteDate != new DateTime(1900, 1, 1, 0, 0, 0))
                            {
                                quaberelLastDate.SetLastDate((int)Task.Eula, remoteDate.ToString());
                                //Sometimes window access error occurred while writing
                                try
                                {
                                    FileHelper.DeleteFile(fileForEula);
                                    File.WriteAllBytes(fileForEula, elmeFen.EULAContent);
                                }
                                catch (Exception ex)
                                {
                                    appTrace.Write(TypeTrace.ERR, "EULA management write file eula error: " + ex.Message);
                                    alreadyChecked = false;
                                }
                            }
                            else
                            {
                                FileHelper.DeleteFile(fileForEula);
                                alreadyChecked = false;
                            }
                        }
                        else //Delete important if file exists but empty
                        {
                            FileHelper.DeleteFile(fileForEula);
                            alreadyChecked = false;
                        }
                    }
                    else
                    {
                        FileHelper.DeleteFile(fileForEula);
                        alreadyChecked = false;
                    }
                }
                catch (Exception ex)
                {
                    appTrace.Write(TypeTrace.ERR, "EULA management exception: " + ex.Message);
                    alreadyChecked = false;
                }
            }

            if (alreadyChecked)
            {
                MessageEula MessageEula = new MessageEula(true, fileForLogo);
                MessageEula.DisplayInformation(fileForEula);
                DialogResult ret = MessageEula.ShowDialog();

                if (ret == DialogResult.Cancel)
                {
                    MessageEula.Dispose();
                    MessageEula = null;

                    Application.Exit();
                    Environment.Exit(-1);
                }
                MessageEula.Dispose();
                MessageEula = null;
            }
            appTrace.Write(TypeTrace.INF, "End EULA management");
            #endregion

            isRegister = quaberelConfAgent.AgentIsRegistered;
            if (!isRegister)
            {
                WizardRegister wizardRegister = new WizardRegister(appTrace, activeServer, fileForLogo, quaberelPuk);
                wizardRegister.ShowDialog();
                if (!wizardRegister.bIsRegister)
                {
                    wizardRegister.Dispose();
                    Application.Exit();
                    Environment.Exit(-1);
                }
                sAgentId = wizardRegister.sAgentId;
                isRegister = wizardRegister.bIsRegister;
                sCustomerName = wizardRegister.sCustomerName;
                sPukCode = wizardRegister.sPukCode;
                wizardRegister.Dispose();

                quaberelConfAgent.AgentIsRegistered = isRegister;
                quaberelConfAgent.AgentId = sAgentId;
                quaberelConfAgent.AgentName = sCustomerName;
                quaberelConfAgent.AgentPukCode = sPukCode;
                quaberelConfAgent.SetServer();

                //Update in Pax
                UpdateServer = true;
            }
            sCustomerName = quaberelConfAgent.AgentName;
            sPukCode = quaberelConfAgent.AgentPukCode;
            sAgentId = quaberelConfAgent.AgentId;

            #region Logo Management ===================================================
            appTrace.Write(TypeTrace.INF, "Start Logo management");

            try
            {
                elmeFen.GetLogo(activeServer, sAgentId, sPukCode);
                if (elmeFen.AgentLogo != null)
                {
                    File.WriteAllBytes(fileForLogo, elmeFen.AgentLogo);
                }
                else
                {
                    FileHelper.DeleteFile(fileForLogo);
                }
            }
            catch (Exception ex)
            {
                appTrace.Write(TypeTrace.ERR, "Logo management error: " + ex.Message);
            }

            appTrace.Write(TypeTrace.INF, "End Logo management");
            #endregion

            #region Getting list of the operations that the agent can execute (Agent is elevated) (AgentUI always run as admin)
            if (ElevatedRightsChecker.isElevated()) {
                appTrace.Write(TypeTrace.INF, "Start operation management");
                try {
                    //Enable rights
                    elmeFen.GetOperations(activeServer, sAgentId, sPukCode);
                } catch (Exception ex) {
                    appTrace.Write(TypeTrace.ERR, "Operation management error: " + ex.Message);
                }
                appTrace.Write(TypeTrace.INF, "End operation management");
            } else {
                appTrace.Write(TypeTrace.INF, "Agent UI is not running with elevated rights so operation management is skipped");
            }
            #endregion

            var form2 = new MessageWait(Properties.Resources.TestingCommunication, FormStartPosition.CenterScreen);
            form2.StartPosition = FormStartPosition.CenterScreen;
            form2.Show();
            form2.Refresh();
            Application.DoEvents();

            string SavedConfigDate = quaberelLastDate.GetLastDateSaved();
            DateTime dtLocalDate = DateTime.Now;
            DateTime dtRemoteDate = dtLocalDate;
            bool bLocalDateReadSuccess = false, bRemoteConfigurationRead = false;
            if (SavedConfigDate != "")
            {
                //Note this function test localDate only
                try
                {
                    dtLocalDate = Convert.ToDateTime(SavedConfigDate);
                    bLocalDateReadSuccess = true;
                }
                catch
                {
                    bLocalDateReadSuccess = false;
                }
            }

            try
            {
                string networkCardInfo = SeltaVo.GetNetworkCardInfo();
                if (networkCardInfo != "")
                {
                    networkCardInfo = networkCardInfo.TrimEnd('|');
                    string[] cards = networkCardInfo.Split('|');

                    foreach (string card in cards)
                    {
                        string cardname = card;
                        int indexIpreturned = cardname.IndexOf('(');
                        if (indexIpreturned > 0) cardname = cardname.Substring(0, indexIpreturned - 1);
                        elmeFen.arrayCard.Add(cardname);
                    }
                }

                elmeFen.GetConfiguration(activeServer, sAgentId, sPukCode);
                dtRemoteDate = elmeFen.dateLastSave;
                if (elmeFen.dateLastSave != emptyDate)
                {
                    bRemoteConfigurationRead = true;
                }
            }
            catch (Exception ex)
            {
                appTrace.Write(TypeTrace.ERR, "GetConfiguration from remote server failed : " + ex.ToString());
                //Communication problem on load of FormAgent (MainWindow)
                form2.Dispose();

                MessageOK form3 = new MessageOK(Properties.Resources.ErrorTitle, Properties.Resources.TestComm07, 3, fileForLogo);
                form3.StartPosition = FormStartPosition.CenterScreen;
                form3.ShowDialog();
                form3.Dispose();
            }

            if (bRemoteConfigurationRead)
            {
                try
                {
                    if (bLocalDateReadSuccess)
                    {
                        if (dtLocalDate.CompareTo(elmeFen.dateLastSave) > 0)
                        {
                            SendFullConfiguration(elmeFen);
                        }
                        if (dtLocalDate.CompareTo(elmeFen.dateLastSave) < 0)
                        {
                            WriteFullConfiguration(elmeFen);
                            if (!string.IsNullOrEmpty(elmeFen.customerName))
                            {
                                sCustomerName = elmeFen.customerName;
                            }
                        }
                    }
                    else
                    {
                        WriteFullConfiguration(elmeFen);
                        if (!string.IsNullOrEmpty(elmeFen.customerName))
                        {
                            sCustomerName = elmeFen.customerName;
                        }
                    }
                }
                catch (Exception)
                {
                    //Error saving configuration file
                    MessageOK form3 = new MessageOK(Properties.Resources.ErrorTitle, Properties.Resources.ErrorSaveCommunication, 3, fileForLogo);
                    form3.StartPosition = FormStartPosition.CenterScreen;
                    form3.ShowDialog();
                    form3.Dispose();
                }
            }
            else
            {
                try
                {
                    SendFullConfiguration(elmeFen);
                }
                catch (Exception)
                {
                    //Communication problem on load of FormAgent (MainWindow)
                    MessageOK form3 = new MessageOK(Properties.Resources.ErrorTitle, Properties.Resources.TestComm07, 3, fileForLogo);
                    form3.StartPosition = FormStartPosition.CenterScreen;
                    form3.ShowDialog();
                    form3.Dispose();
                }
            }


            //Load Proxy values
            var quaberelConfProxy = new QUABERELConfProxy(appTrace);
            quaberelConfProxy.GetProxy();
            myProxyParam.bProxyUsed = quaberelConfProxy.ProxyUsed;
            myProxyParam.sProxyServer = quaberelConfProxy.ProxyName;
            myProxyParam.iProxyPort = quaberelConfProxy.ProxyPort;
            myProxyParam.bProxyAuth = quaberelConfProxy.ProxyAuthentication;
            myProxyParam.sProxyDomain = quaberelConfProxy.ProxyDomain;
            myProxyParam.sProxyLogin = quaberelConfProxy.ProxyLogin;
            myProxyParam.sProxyPassword = quaberelConfProxy.ProxyPassword;
            myProxyParam.bProxyHttp1 = quaberelConfProxy.ProxyHttp10;
            myProxyParam.bProxyUserAgent = quaberelConfProxy.ProxyUserAgent;
            
            #endregion

            InitializeComponent();

            #region Initalize ===============================================================

            FormMainComponents();

            ComboScheduleIntervalMeters.Tag = Task.Meters.ToString();
            ComboScheduleIntervalSupply.Tag = Task.Supply.ToString();
            ComboScheduleIntervalParts.Tag = Task.Parts.ToString();
            ComboScheduleIntervalAlert.Tag = Task.Alert.ToString();
            ComboScheduleIntervalDiscovery.Tag = Task.Discovery.ToString();
            ComboScheduleIntervalUpdate.Tag = Task.Update.ToString();


            //Initialize the interface color scheme
            InitializeUI();

            txtConfigFile.ReadOnly = true;
            Translation();
            form2.Dispose();
            if (UpdateServer) {
                //Update remotely if server changed on wizard
                appTrace.Write(TypeTrace.INF, "Force default protocol after registration");
                var updateRemotely = false;
                var communicationValue = 0;
                if (elmeFen.communication == 0 && sProtocolCommunication == AppProtocol.GetHttps()) {
                    updateRemotely = true;
                    communicationValue = 1; //https
                    activeServer.ServerProtocol = "https";
                    appTrace.Write(TypeTrace.INF, "Apply new default procotol: HTTPS");
                }

                if (elmeFen.communication == 1 && sProtocolCommunication == AppProtocol.GetHttp()) {
                    updateRemotely = true;
                    communicationValue = 0; //http
                    activeServer.ServerProtocol = "http";
                    appTrace.Write(TypeTrace.INF, "Apply new default procotol: HTTP");
                }

                if (updateRemotely) {
                    appTrace.Write(TypeTrace.INF, "Apply new default procotol: " + sProtocolCommunication);
                    quaberelConf.SetProtocol(sProtocolCommunication);

                    DateTime dtNow = DateTime.Now;
                    DateTime dtNowSeconds = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, dtNow.Hour, dtNow.Minute, dtNow.Second, 0);
                    string sNow = dtNow.ToString("yyyy-MM-dd HH:mm:ss");

                    var quaberelDate = new QUABERELConfLastDate(appTrace);
                    quaberelDate.SetLastDate((int)Task.Update, sNow);

                    try {
                        var quaberelComm = new ElmeFen(appTrace);
                        quaberelComm.communication = communicationValue;
                        quaberelComm.dateLastSave = dtNowSeconds;
                        quaberelComm.SetCommunication(activeServer, sAgentId, sPukCode);
                    } catch(Exception e) {
                        appTrace.Write(TypeTrace.ERR, "Failed to apply default protocol: " + e.Message);
                    }
                }
            }

            //Logo
            PictureboxAgent.Image = FunctionLogo.byteArrayToImage(fileForLogo, Properties.Resources.DefaultLogo);

            //Show/Hide EULA in Menu
            if (File.Exists(fileForEula))
            {
                long fileSize = 0;
                try
                {
                    fileSize = new FileInfo(fileForEula).Length;
                }
                catch
                {
                    fileSize = 0;
                }
                //Eula is only seen if >10 (corrupted file?)
                if (fileSize > 10)
                {
                    ultraExplorerBar1.Groups["KeyTools"].Items["KeyEula"].Visible = true;
                }
                else
                {
                    ultraExplorerBar1.Groups["KeyTools"].Items["KeyEula"].Visible = false;
                }
            }
            else
            {
                ultraExplorerBar1.Groups["KeyTools"].Items["KeyEula"].Visible = false;
            }
            #endregion


            isLaunched = true;
        }
        private void FormAgent_Load(object sender, EventArgs e)
        {
            maskInformation = Properties.Resources.MaskInformation;
            LabelNumberIPs.Text = string.Format(maskInformation, NumberIp, NumberHost);

            isLaunched = false;

            #region Initialize Cards =======================================================
            MessageWait messageWait = new MessageWait(Properties.Resources.LoadingFile, FormStartPosition.CenterScreen);
            messageWait.Show();
            messageWait.Refresh();
            Application.DoEvents();

            string networkCardInfo = "";
            networkCardInfo = SeltaVo.GetNetworkCardInfo();

            if (networkCardInfo!="")
            {
                networkCardInfo = networkCardInfo.TrimEnd('|');
                string[] cards = networkCardInfo.Split('|');

                foreach (string card in cards)
                {
                    comboNetworkCard.Items.Add(card);
                }
            }
            #endregion

            LoadCommunication();
            LoadProxy();
            LoadSchedulers();
            LoadService();
            LoadSettings();
            LoadMainInformation();

            Translation();

            //Show selection
            if (sSelectedNetworkCardName.Length > 0)
            {
                for (int i = 0; i < comboNetworkCard.Items.Count; i++)
                {
                    if (comboNetworkCard.Items[i].DisplayText.ToString().StartsWith(sSelectedNetworkCardName))
                    {
                        comboNetworkCard.SelectedIndex = i;
                        break;
                    }
                }
            }

            messageWait.Dispose();

            //OK all is launched!
            DatagridCollection.InitializeRow += this.DatagridCollection_InitializeRow;

            isLaunched = true;
            isSettingsModified = false;
            
            if (ActivateTab > 0)
            {
                HideAllPanels();
                switch (ActivateTab)
                {
                    case 1:
                        
                        TabControlApp.Tabs["TabCommunication"].Visible = true;
                        break;
                    case 2:
                        TabControlApp.Tabs["TabSettings"].Visible = true;
                        break;
                    case 3:
                        TabControlApp.Tabs["TabSchedulers"].Visible = true;
                        break;
                    case 4:
                        TabControlApp.Tabs["TabService"].Visible = true;
                        break;
                }
            }
        }
    }

}
