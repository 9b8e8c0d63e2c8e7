/*
 * Dialog that asks for the server name and protocol, lets the user test the connection, opens the
 * proxy settings and changes the interface language. The constructor fills the controls and
 * selects the saved language and the first protocol. Only then does it set bIsLaunched, so
 * language-change events take effect afterward. OK is enabled only after a successful test, and OK
 * or Cancel write the result into sNameServer and sProtocol before closing. Changing the language
 * saves it, switches the thread's UI culture and reruns Translation, which reloads every text,
 * tooltip and the language list from the resources.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using Quaberel.DataCollectionIntelligence.Functions;
using QUABEREL.Config;
using QUABEREL.Communication;

namespace QUABEREL.Agent.Wizard
{
    using ElmeFen = QUABEREL.Communication.ElmeFen;
    public partial class WizardServerName : System.Windows.Forms.Form
    {
        /// <summary>
        /// Result of the dialog: set to the text box content by OK, emptied by Cancel.
        /// </summary>
        public string sNameServer { get; set; }
        /// <summary>
        /// Protocol DataValue chosen when OK is pressed; Cancel leaves it untouched.
        /// </summary>
        public string sProtocol { get; set; }

        /// <summary>
        /// Trace object handed on to the settings reader, the connection check and the proxy
        /// dialog.
        /// </summary>
        private AppTrace appTrace = null;
        /// <summary>
        /// Only passed through to WizardProxy; this form does not read it itself.
        /// </summary>
        private String fileForLogo = string.Empty;
        /// <summary>
        /// Stays false during construction, so setting the initial language index neither saves the
        /// setting nor retranslates.
        /// </summary>
        private bool bIsLaunched = false;
        /// <summary>
        /// Reentrancy guard for Translation: while true, nested calls return at once, e.g. when
        /// refilling the language list raises ValueChanged.
        /// </summary>
        private bool bStartTranslation = false;

        public WizardServerName(AppTrace _appTrace, String _fileForLogo, String _serverName)
        {
            appTrace = _appTrace;
            fileForLogo = _fileForLogo;
            bIsLaunched = false;

            InitializeComponent();

            // Prefills the name passed by the caller; OK stays disabled until a test succeeds,
            // even for this preset name.
            TextServerName.Text = _serverName;
            LabelInformation.Text = "";
            ButtonOK.Enabled = false;
            Translation();

            // Language
            QUABERELConfSettings appSettings = new QUABERELConfSettings(appTrace);
            string sLanguage = appSettings.GetLanguage();
            int index = 0;

            // Maps the saved language key to its position in the list Translation builds, so the
            // order here must match that list; e.g. lngPT gives 2, the Português entry, and
            // unknown keys fall back to 0.
            switch (sLanguage)
            {
                case "lngUS":
                    index = 0;
                    break;
                case "lngFR":
                    index = 1;
                    break;
                case "lngPT":
                    index = 2;
                    break;
                case "lngCH":
                    index = 3;
                    break;
                case "lngES":
                    index = 4;
                    break;
                default:
                    index = 0;
                    break;
            }

            // If setting the index throws, the first entry is used instead.
            try
            {
                comboBoxLanguage.SelectedIndex = index;
            }
            catch
            {
                comboBoxLanguage.SelectedIndex = 0;
            }

            // Protocol
            ComboProtocol.Items.Add(AppProtocol.GetHttp(), Properties.Resources.protocolHTTP);
            // Each item keeps the AppProtocol value as DataValue and a resource text for display;
            // the first one is preselected.
            ComboProtocol.Items.Add(AppProtocol.GetHttps(), Properties.Resources.protocolHTTPS);
            ComboProtocol.SelectedIndex = 0;

            // From here on, language changes are handled by comboBoxLanguage_ValueChanged.
            bIsLaunched = true;
        }

        /// <summary>
        /// Reads all visible texts and tooltips from Properties.Resources, so calling it after a UI
        /// culture change relabels the open form.
        /// </summary>
        private void Translation()
        {
            // Don't call this function, is already started
            if (bStartTranslation) return;
            bStartTranslation = true;

            // Translation of label
            LabelMessage.Text = Properties.Resources.LblServerName;
            Text = Properties.Resources.LblServerTitle;

            // Translation for text
            TextServerName.NullText = Properties.Resources.LblServerEmptyName;

            // Translation of tooltips
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo_Info = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo(Properties.Resources.TipWizardServerNameMsg, Infragistics.Win.ToolTipImage.Default, Properties.Resources.TipWizardServerNameTitle, Infragistics.Win.DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(TextServerName, ultraToolTipInfo_Info);

            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo_ButtonTest = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo(Properties.Resources.TipWizardServerTestMsg, Infragistics.Win.ToolTipImage.Default, Properties.Resources.TipWizardServerTestTitle, Infragistics.Win.DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ButtonTest, ultraToolTipInfo_ButtonTest);

            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo_ButtonProxy = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo(Properties.Resources.TipWizardServerProxyMsg, Infragistics.Win.ToolTipImage.Default, Properties.Resources.TipWizardServerProxyTitle, Infragistics.Win.DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ButtonProxy, ultraToolTipInfo_ButtonProxy);

            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo_ButtonCanacal = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo(Properties.Resources.TipWizardServerCancelMsg, Infragistics.Win.ToolTipImage.Default, Properties.Resources.TipWizardServerCancelTitle, Infragistics.Win.DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ButtonCancel, ultraToolTipInfo_ButtonCanacal);

            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo_ButtonOk = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo(Properties.Resources.TipWizardServerSaveMsg, Infragistics.Win.ToolTipImage.Default, Properties.Resources.TipWizardServerSaveTitle, Infragistics.Win.DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ButtonOK, ultraToolTipInfo_ButtonOk);

            // Add language into combobox
            // It seems it's necessary to erase the model and add the differents languages. If we doesn't, English language is disappear ??!?
            int index = comboBoxLanguage.SelectedIndex;
            comboBoxLanguage.Items.Clear();
            comboBoxLanguage.Items.Add("lngUS", "English");
            comboBoxLanguage.Items.Add("lngFR", "Français");
            comboBoxLanguage.Items.Add("lngPT", "Português");
            comboBoxLanguage.Items.Add("lngCH", "中文");
            comboBoxLanguage.Items.Add("lngES", "Español");
            if (index > -1) comboBoxLanguage.SelectedIndex = index;

            // Tootip for combobox text format
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo_Language = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo(Properties.Resources.TipLanguageMsg, Infragistics.Win.ToolTipImage.Default, Properties.Resources.TipLanguageTitle, Infragistics.Win.DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(comboBoxLanguage, ultraToolTipInfo_Language);

            // Don't call more this function
            bStartTranslation = false;
        }

        /// <summary>
        /// Builds an ActiveServer from the text box and the lowercased display text of the chosen
        /// protocol, then checks it synchronously while a wait cursor is shown.
        /// </summary>
        private void ClickButton_Test(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            ActiveServer activeServer = new ActiveServer();
            activeServer.ServerName = TextServerName.Text;
            activeServer.ServerProtocol = ComboProtocol.SelectedItem.DisplayText.ToLower();

            var sendDataToServer = new ElmeFen(appTrace);

            bool resultat = sendDataToServer.CheckServerName(activeServer);

            Cursor = Cursors.Default;

            // The result both sets the status message and decides whether OK can be pressed.
            if (resultat)
            {
                LabelInformation.Text = Properties.Resources.ConnectServerOK;
                ButtonOK.Enabled = true;
            }
            else
            {
                LabelInformation.Text = Properties.Resources.ConnectServerKO;
                ButtonOK.Enabled = false;
            }
        }

        private void ClickButton_Cancel(object sender, EventArgs e)
        {
            sNameServer = string.Empty;
            Close();
        }

        /// <summary>
        /// Unlike the test, the protocol saved here is the item's DataValue, not its display text.
        /// </summary>
        private void ClickButton_OK(object sender, EventArgs e)
        {
            sNameServer = TextServerName.Text;
            sProtocol = ComboProtocol.SelectedItem.DataValue.ToString();
            Close();
        }

        /// <summary>
        /// Opens the proxy dialog modally and disposes of it once closed; nothing is read back from
        /// it.
        /// </summary>
        private void ClickButton_Proxy(object sender, EventArgs e)
        {
            WizardProxy wizard = new WizardProxy(appTrace, fileForLogo);
            wizard.ShowDialog();
            wizard.Dispose();
        }

        private void comboBoxLanguage_ValueChanged(object sender, EventArgs e)
        {
            // Ignores the changes made while the constructor sets the initial language.
            if (!bIsLaunched) return;

            // Any exception is caught and dropped, so a failed step silently skips the steps after
            // it.
            try
            {
                Infragistics.Win.UltraWinEditors.UltraComboEditor editor = (Infragistics.Win.UltraWinEditors.UltraComboEditor)sender;
                string language = editor.SelectedItem.DataValue.ToString();

                QUABERELConfSettings appSettings = new QUABERELConfSettings(appTrace);
                // The key is saved before the culture changes, so the choice persists even if a
                // later step throws.
                appSettings.SetLanguage(language);

                // Change language
                CultureInfo NewCulture = new CultureInfo(1033);

                // Each key is turned into a culture by LCID; unknown keys get the same culture as
                // lngUS.
                switch (language)
                {
                    case "lngUS":
                        NewCulture = new CultureInfo(1033);
                        break;
                    case "lngFR":
                        NewCulture = new CultureInfo(1036);
                        break;
                    case "lngPT":
                        NewCulture = new CultureInfo(2070);
                        break;
                    case "lngCH":
                        NewCulture = new CultureInfo(2052);
                        break;
                    case "lngES":
                        NewCulture = new CultureInfo(1034);
                        break;
                    default:
                        NewCulture = new CultureInfo(1033);
                        break;
                }

                // Only the current thread's UI culture changes; the resource texts that
                // Translation reads next follow it.
                Thread.CurrentThread.CurrentUICulture = NewCulture;

                // Translation
                Translation();
            }
            catch { }
        }

        /// <summary>
        /// Puts the cursor in the server name box each time the form is activated, including when
        /// the proxy dialog closes.
        /// </summary>
        private void WizardServerName_Activated(object sender, EventArgs e)
        {
            TextServerName.Focus();
        }
    }
}
