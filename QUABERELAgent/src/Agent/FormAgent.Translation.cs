/*
 * Writes the current resource strings into the agent window: navigation bar groups and items, tab
 * titles, labels, buttons, empty-value prompts, grid headers and the hover tooltips of each tab.
 * Translation is the only method, and a flag field makes any call that starts while a pass is
 * running return at once. The language, protocol, network method and schedule lists are filled on
 * the first pass; later passes keep their items, data values and selection and only rewrite
 * display text by index. The three SNMP lists are instead cleared and rebuilt on every call.
 * Tooltips for the schedule value boxes and the service buttons depend on form state at the time
 * of the call: the selected interval, and the button captions left by the service status check.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolTip;
using Timer = System.Windows.Forms.Timer;

namespace QUABEREL.Agent
{
    public partial class FormAgent : Form
    {
        /// <summary>
        /// Relabels the controls each section below names, using QUABEREL.Properties.Resources, and
        /// returns nothing. It also writes the guard flag and the maskInformation field. Each
        /// Resources property is looked up at the moment it is read. So calling this again after
        /// the UI culture changes relabels the window in the new language. The list-filling
        /// branches are written so that a repeated call never adds an item twice.
        /// </summary>
        private void Translation()
        {

            // Re-entry guard. Any call that starts while a pass is in progress returns without
            // changing anything, including a call made from somewhere inside this method's own
            // call chain. This stops a second pass from working on controls the first pass has
            // only half relabelled.
            if (isStartTranslation) return;
            // The flag is raised before the first control is touched and lowered only at the very
            // end, so everything between counts as one pass.
            isStartTranslation = true;

            //MenuColonne
            ultraExplorerBar1.Groups["KeyInformation"].Text = QUABEREL.Properties.Resources.MenuInformation;
            // Each group is looked up by its string key. The keys used here must match the keys
            // the groups were created with, or the caption is not written to the intended group.
            ultraExplorerBar1.Groups["KeyCommunication"].Text = QUABEREL.Properties.Resources.MenuCommunication;
            // Settings, Schedulers and Service follow the same pattern: one Menu-prefixed resource
            // per group caption. The same resources are reused below as the titles of the matching
            // tabs.
            ultraExplorerBar1.Groups["KeySettings"].Text = QUABEREL.Properties.Resources.MenuSettings;
            ultraExplorerBar1.Groups["KeySchedulers"].Text = QUABEREL.Properties.Resources.MenuSchedulers;
            ultraExplorerBar1.Groups["KeyService"].Text = QUABEREL.Properties.Resources.MenuService;
            ultraExplorerBar1.Groups["KeyTools"].Text = QUABEREL.Properties.Resources.MenuTools;
            // Tool entries are reached through their parent group. So KeyMibwalk, KeyUpdate,
            // KeyConfigFile, KeyEula and KeyQUABERELTools must stay inside the KeyTools group for
            // these lookups to resolve.
            ultraExplorerBar1.Groups["KeyTools"].Items["KeyMibwalk"].Text = QUABEREL.Properties.Resources.MenuMibwalk;
            ultraExplorerBar1.Groups["KeyTools"].Items["KeyUpdate"].Text = QUABEREL.Properties.Resources.MenuUpdate;
            ultraExplorerBar1.Groups["KeyTools"].Items["KeyConfigFile"].Text = QUABEREL.Properties.Resources.MenuConfigFile;
            ultraExplorerBar1.Groups["KeyTools"].Items["KeyEula"].Text = QUABEREL.Properties.Resources.MenuEula;
            // This caption is a fixed literal, not a resource, so it reads the same in every
            // language and does not change on a second pass.
            ultraExplorerBar1.Groups["KeyTools"].Items["KeyQUABERELTools"].Text = @"QUABEREL Tools";



            //   TooltipColonne
            ultraExplorerBar1.Groups["KeyInformation"].ToolTipText = QUABEREL.Properties.Resources.TipMenuInformation;
            // Hover texts use Tip-prefixed resources, which are separate keys from the captions
            // above. Changing a caption resource therefore leaves its tooltip alone, and the
            // reverse is also true.
            ultraExplorerBar1.Groups["KeyCommunication"].ToolTipText = QUABEREL.Properties.Resources.TipMenuCommunication;
            ultraExplorerBar1.Groups["KeySettings"].ToolTipText = QUABEREL.Properties.Resources.TipMenuSettings;
            ultraExplorerBar1.Groups["KeySchedulers"].ToolTipText = QUABEREL.Properties.Resources.TipMenuSchedulers;
            ultraExplorerBar1.Groups["KeyService"].ToolTipText = QUABEREL.Properties.Resources.TipMenuService;
            // For the Tools entries the tooltip is set on each item rather than on the group, one
            // Tip resource per item.
            ultraExplorerBar1.Groups["KeyTools"].Items["KeyMibwalk"].ToolTipText = QUABEREL.Properties.Resources.TipMenuMibwalk;
            ultraExplorerBar1.Groups["KeyTools"].Items["KeyUpdate"].ToolTipText = QUABEREL.Properties.Resources.TipMenuUpdate;
            ultraExplorerBar1.Groups["KeyTools"].Items["KeyConfigFile"].ToolTipText = QUABEREL.Properties.Resources.TipMenuConfigFile;
            // The tools entry's caption is the fixed literal set above, but its tooltip comes from
            // a resource, so only the hover text follows the language.
            ultraExplorerBar1.Groups["KeyTools"].Items["KeyQUABERELTools"].ToolTipText = QUABEREL.Properties.Resources.TipMenuQUABERELTools;




            //TAB Information
            TabControlApp.Tabs["TabInformation"].Text = QUABEREL.Properties.Resources.MenuInformation;
            // The restore button takes its caption from a Menu-prefixed key rather than an InfoLbl
            // key. Editing MenuRestoreUrl is what changes it.
            ButtonRestoreOldUrl.Text = QUABEREL.Properties.Resources.MenuRestoreUrl;
            // Only the caption labels on the Information tab get new text. The value boxes beside
            // them, such as TextCustomerName, receive tooltips further down, and their contents
            // are never touched here.
            LabelCustomerName.Text = QUABEREL.Properties.Resources.InfoLblCustomerName;
            LabelServerName.Text = QUABEREL.Properties.Resources.InfoLblServerName;
            LabelPukCode.Text = QUABEREL.Properties.Resources.InfoLblPukCode;
            LabelAgentId.Text = QUABEREL.Properties.Resources.InfoLblID;
            LabelVersion.Text = QUABEREL.Properties.Resources.InfoLblVersion;
            LabelLanguage.Text = QUABEREL.Properties.Resources.InfoLblLanguage;
            // The six LabelLast* captions use InfoLbl keys that serve again as the titles of the
            // TextLast* tooltips below. Renaming one of those resources changes both the label and
            // its tooltip title.
            LabelLastCommunication.Text = QUABEREL.Properties.Resources.InfoLblCommunication;
            LabelLastDiscovery.Text = QUABEREL.Properties.Resources.InfoLblDiscovery;
            LabelLastMeters.Text = QUABEREL.Properties.Resources.InfoLblMeters;
            LabelLastSupply.Text = QUABEREL.Properties.Resources.InfoLblSupply;
            LabelLastParts.Text = QUABEREL.Properties.Resources.InfoLblParts;
            LabelLastAlert.Text = QUABEREL.Properties.Resources.InfoLblAlert;
            LabelLastUpdate.Text = QUABEREL.Properties.Resources.InfoLblUpdate;

            //choix des langues dans la comboBox
            if (comboBoxLanguage.Items.Count == 0)
            {
                // First pass: the list is empty and gets five items. The first argument of each
                // Add is the stored data value, the key such as lngUS. The second is the visible
                // text, written as a literal rather than taken from resources, so it is the same
                // whatever language is active.
                comboBoxLanguage.Items.Add("lngUS", "English");
                comboBoxLanguage.Items.Add("lngFR", "Français");
                comboBoxLanguage.Items.Add("lngPT", "Português");
                comboBoxLanguage.Items.Add("lngCH", "中文");
                comboBoxLanguage.Items.Add("lngES", "Español");

            }
            else
            {
                // Later passes: the items already exist, so only the visible text is rewritten by
                // position, keeping data values and the current selection. Indexes 0 to 4 must
                // follow the same order as the Add calls above, and the list must still hold at
                // least five items.
                comboBoxLanguage.Items[0].DisplayText = "English";
                comboBoxLanguage.Items[1].DisplayText = "Français";
                comboBoxLanguage.Items[2].DisplayText = "Português";
                comboBoxLanguage.Items[3].DisplayText = "中文";
                comboBoxLanguage.Items[4].DisplayText = "Español";
            }

            //PopUp d'aide d' l'onglet Information
            UltraToolTipInfo tusls = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipCustomerMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipCustomerTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.TextCustomerName, tusls);
            // The server name and PUK code boxes each get their own message and title pair,
            // following the same pattern as the customer box.
            UltraToolTipInfo tusm = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipQuaberelServerMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipQuaberelServerTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.TextServerName, tusm);
            UltraToolTipInfo tusn = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipPukCodeMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipPukCodeTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.TextPukCode, tusn);
            // The agent id box has its own TipAgentId pair. None of these calls reads or changes
            // the text shown in the box.
            UltraToolTipInfo tuso = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipAgentIdMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipAgentIdTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.TextAgentId, tuso);
            // The UI version box and the scan version box get different messages but share the
            // TipVersionTitle title.
            UltraToolTipInfo tusp = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipVersionMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipVersionTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.TextVersionUI, tusp);
            UltraToolTipInfo tuspp = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipVersionScanMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipVersionTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.TextVersionScan, tuspp);
            // The language list's tooltip is set here with the Information tab's tips, because the
            // list sits on that tab.
            UltraToolTipInfo tuspq = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipLanguageMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipLanguageTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.comboBoxLanguage, tuspq);
            // From here on, each TextLast* tooltip pairs a TipLast* message with the InfoLbl
            // string already used for the matching label. The title a user sees when hovering
            // therefore equals the label next to the box.
            UltraToolTipInfo tuspr = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipLastCommunicationMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.InfoLblCommunication, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.TextLastCommunication, tuspr);
            UltraToolTipInfo tusps = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipLastDiscoveryMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.InfoLblDiscovery, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.TextLastDiscovery, tusps);
            UltraToolTipInfo tuspt = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipLastMetersMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.InfoLblMeters, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.TextLastMeters, tuspt);
            UltraToolTipInfo tuspu = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipLastSupplyMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.InfoLblSupply, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.TextLastSupply, tuspu);
            UltraToolTipInfo tuspv = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipLastPartsMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.InfoLblParts, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.TextLastParts, tuspv);
            UltraToolTipInfo tuspw = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipLastAlertMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.InfoLblAlert, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.TextLastAlert, tuspw);
            // The last of the Information tooltips. Every tooltip created in this block is
            // attached right away, so none of these locals is used after its SetUltraToolTip call.
            UltraToolTipInfo tuspx = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipLastUpdateMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.InfoLblUpdate, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.TextLastUpdate, tuspx);




            //TAB Communication
            TabControlApp.Tabs["TabCommunication"].Text = QUABEREL.Properties.Resources.MenuCommunication;
            // ultraLabel1 receives the CommMethod string. It is the only caption on this tab whose
            // control name does not show which field it belongs to.
            this.ultraLabel1.Text = QUABEREL.Properties.Resources.CommMethod;
            // The proxy checkbox and the proxy group box both show LblProxyServer, so that one
            // resource labels both controls.
            this.CheckProxyUsed.Text = QUABEREL.Properties.Resources.LblProxyServer;
            this.GroupBoxProxy.Text = QUABEREL.Properties.Resources.LblProxyServer;
            this.LabelProxyServerName.Text = QUABEREL.Properties.Resources.LblProxyName;
            this.LabelProxyServerPort.Text = QUABEREL.Properties.Resources.LblProxyPort;
            this.CheckProxyHttp1.Text = QUABEREL.Properties.Resources.LblProxyHttp1;
            // The HTTP/1 and user-agent checkboxes get their captions from LblProxyHttp1 and
            // LblProxyUserAgent. Their tooltips come from the matching TipProxy* pairs below.
            this.CheckProxyUserAgent.Text = QUABEREL.Properties.Resources.LblProxyUserAgent;
            this.CheckProxyAuthentication.Text = QUABEREL.Properties.Resources.LblProxyWithAuth;
            // The authentication group box uses LblProxyAuthentication, while the checkbox above
            // it uses LblProxyWithAuth, so the two can carry different wording.
            this.GroupBoxProxyAuth.Text = QUABEREL.Properties.Resources.LblProxyAuthentication;
            this.LabelProxyDomain.Text = QUABEREL.Properties.Resources.LblProxyDomain;
            this.LabelProxyLogin.Text = QUABEREL.Properties.Resources.LblProxyLogin;
            this.LabelProxyPassword.Text = QUABEREL.Properties.Resources.LblProxyPassword;
            // The three save buttons ButtonProxySave, ButtonSaveSettings and ButtonSchedulersSave
            // all take their caption from TipWizardPukOkTitle. Editing that one resource changes
            // all three captions together.
            this.ButtonProxySave.Text = QUABEREL.Properties.Resources.TipWizardPukOkTitle;
            this.ButtonTestProxy.Text = QUABEREL.Properties.Resources.ButtonTestLabel;
            this.ButtonSaveSettings.Text = QUABEREL.Properties.Resources.TipWizardPukOkTitle;
            this.ButtonSchedulersSave.Text = QUABEREL.Properties.Resources.TipWizardPukOkTitle;
            // ButtonScanNow is labelled in this block, while its tooltip is set with the
            // Schedulers tips further down.
            this.ButtonScanNow.Text = QUABEREL.Properties.Resources.ButtonScanNow;
            // NullText is the prompt the editor shows while its value is empty. Setting it changes
            // no value the user has typed, so a saved proxy name or port stays as it was.
            TextProxyServerName.NullText = QUABEREL.Properties.Resources.LblProxyNameEmpty;
            TextProxyServerPort.NullText = QUABEREL.Properties.Resources.LblProxyPortEmpty;
            // The domain, login and password boxes get their prompts from the LblProxyEmpty* keys,
            // one key per box.
            TextProxyDomain.NullText = QUABEREL.Properties.Resources.LblProxyEmptyDomain;
            TextProxyLogin.NullText = QUABEREL.Properties.Resources.LblProxyEmptyLogin;
            TextProxyPassword.NullText = QUABEREL.Properties.Resources.LblProxyEmptyPassword;
            if (ComboProtocol.Items.Count == 0)
            {
                // The data values come from AppProtocol, so the stored selection is whatever those
                // helpers return. Only the display text is localized. Items are added only when
                // the list is empty, so a second pass never duplicates them.
                ComboProtocol.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppProtocol.GetHttp(), QUABEREL.Properties.Resources.protocolHTTP);
                ComboProtocol.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppProtocol.GetHttps(), QUABEREL.Properties.Resources.protocolHTTPS);
            }
            else
            {
                // Later passes rewrite the text of items 0 and 1 in place, which keeps the stored
                // protocol value and the selection. The order, HTTP then HTTPS, must match the Add
                // calls above.
                ComboProtocol.Items[0].DisplayText = QUABEREL.Properties.Resources.protocolHTTP;
                ComboProtocol.Items[1].DisplayText = QUABEREL.Properties.Resources.protocolHTTPS;
            }

            //PopUp d'aide de l'onglet Communication
            UltraToolTipInfo tuub = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipCommunicationMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipCommunicationTitle, DefaultableBoolean.Default);
            // The protocol list's tooltip uses the TipCommunication pair. Attaching it to
            // ComboProtocol means it shows when hovering over the list itself.
            ultraToolTipManager1.SetUltraToolTip(this.ComboProtocol, tuub);
            UltraToolTipInfo tuubb = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipIsProxyMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipIsProxyTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.CheckProxyUsed, tuubb);
            // The proxy name and port boxes get tooltips in addition to the empty-value prompts
            // set above. The prompt shows inside the box, and the tooltip shows on hover.
            UltraToolTipInfo tuubc = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipProxyServerMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipProxyServerTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.TextProxyServerName, tuubc);
            UltraToolTipInfo tuubd = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipProxyPortMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipProxyPortTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.TextProxyServerPort, tuubd);
            // Each proxy checkbox gets its own message and title pair, including the
            // authentication checkbox that the TipProxyAuthen pair describes.
            UltraToolTipInfo tuubee = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipProxyHttp1Msg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipProxyHttp1Title, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.CheckProxyHttp1, tuubee);
            UltraToolTipInfo tuubb2 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipProxyUserAgentMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipProxyUserAgentTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.CheckProxyUserAgent, tuubb2);
            UltraToolTipInfo tuubba = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipProxyAuthenMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipProxyAuthenTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.CheckProxyAuthentication, tuubba);
            UltraToolTipInfo tuubd2 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipProxyDomainMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipProxyDomainTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.TextProxyDomain, tuubd2);
            UltraToolTipInfo tuubd3 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipProxyLoginMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipProxyLoginTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.TextProxyLogin, tuubd3);
            // The password box gets a tooltip like the other authentication fields. Only the hover
            // text is set here, never the box's value.
            UltraToolTipInfo tuubd4 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipProxyPasswordMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipProxyPasswordTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.TextProxyPassword, tuubd4);
            UltraToolTipInfo tuubd5 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipProxySaveMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipProxySaveTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.ButtonProxySave, tuubd5);
            // The detect button gets only a tooltip in this method; its caption is not set
            // anywhere in it.
            UltraToolTipInfo tuubd6 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipProxyDetectMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipProxyDetectTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.ButtonDetectProxy, tuubd6);
            UltraToolTipInfo tuubd7 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipProxyTestMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipProxyTestTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(this.ButtonTestProxy, tuubd7);




            //TAB Settings
            TabControlApp.Tabs["TabSettings"].Text = QUABEREL.Properties.Resources.MenuSettings;
            // Same fill-once, relabel-later pattern for the network method choice. Data values
            // come from AppMethod.GetRange and GetBroadcast, and display text comes from the
            // NetworkIpRange and NetworkBroadcast resources. Those resources are reused just below
            // as the titles of the two matching group boxes.
            if (ultraOptionNetwork.Items.Count == 0)
            {
                ultraOptionNetwork.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppMethod.GetRange(), QUABEREL.Properties.Resources.NetworkIpRange);
                ultraOptionNetwork.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppMethod.GetBroadcast(), QUABEREL.Properties.Resources.NetworkBroadcast);
            }
            else
            {
                // Relabelling by index assumes the range entry is still item 0 and the broadcast
                // entry item 1, as added above.
                ultraOptionNetwork.Items[0].DisplayText = QUABEREL.Properties.Resources.NetworkIpRange;
                ultraOptionNetwork.Items[1].DisplayText = QUABEREL.Properties.Resources.NetworkBroadcast;
            }

            groupboxIPRange.Text = QUABEREL.Properties.Resources.NetworkIpRange;
            groupboxBroadcast.Text = QUABEREL.Properties.Resources.NetworkBroadcast;
            // The connection and card captions belong to the range and broadcast group boxes, and
            // take their own LblRangeConnection and LblBroadcastCard keys.
            LblRangeConnection.Text = QUABEREL.Properties.Resources.LblRangeConnection;
            LblBroadcastCard.Text = QUABEREL.Properties.Resources.LblBroadcastCard;
            // The SNMP box caption and its three field labels come from LblSnmp* keys. The
            // community box also gets an empty-value prompt.
            groupboxSNMP.Text = QUABEREL.Properties.Resources.LblSnmpTitle;
            lblSnmpCommunity.Text = QUABEREL.Properties.Resources.LblSnmpCommunity;
            TextSnmpCommunity.NullText = QUABEREL.Properties.Resources.LblSnmpEmptyCommunity;
            lblSnmpTimeout.Text = QUABEREL.Properties.Resources.LblSnmpTimeout;
            lblSnmpRetries.Text = QUABEREL.Properties.Resources.LblSnmpRetries;
            // Headers are addressed by column key in band 0, the top level of DatagridCollection.
            // Only the header caption changes, so the cell data under KeyType, KeyFrom, KeyTo and
            // the other columns is untouched.
            DatagridCollection.DisplayLayout.Bands[0].Columns["KeyType"].Header.Caption = QUABEREL.Properties.Resources.TableKeyType;
            DatagridCollection.DisplayLayout.Bands[0].Columns["KeyFrom"].Header.Caption = QUABEREL.Properties.Resources.TableKeyFrom;
            DatagridCollection.DisplayLayout.Bands[0].Columns["KeyTo"].Header.Caption = QUABEREL.Properties.Resources.TableKeyTo;
            // The timeout and retries columns use the TableSnmp* keys, separate from the lblSnmp*
            // captions of the SNMP group box.
            DatagridCollection.DisplayLayout.Bands[0].Columns["KeySnmpTimeout"].Header.Caption = QUABEREL.Properties.Resources.TableSnmpTimeout;
            DatagridCollection.DisplayLayout.Bands[0].Columns["KeySnmpRetries"].Header.Caption = QUABEREL.Properties.Resources.TableSnmpRetries;
            DatagridCollection.DisplayLayout.Bands[0].Columns["KeyInfo"].Header.Caption = QUABEREL.Properties.Resources.TableKeyInfo;
            // The mask is stored in the maskInformation field as well as applied on the next line.
            // The field is assigned the same resource again at the end of the method.
            maskInformation = QUABEREL.Properties.Resources.MaskInformation;
            // String.Format puts NumberIp into placeholder {0} and NumberHost into {1}. For
            // example, with a mask of "{0} addresses, {1} hosts", NumberIp 254 and NumberHost 3,
            // the label reads "254 addresses, 3 hosts". A translated mask that names a placeholder
            // above {1} makes String.Format throw a FormatException.
            LabelNumberIPs.Text = String.Format(maskInformation, NumberIp, NumberHost);


            // The value list is rebuilt only when a list named TypeValueList already exists. On a
            // layout where it has not been created yet, this block is skipped and no list is added
            // here.
            if (DatagridCollection.DisplayLayout.ValueLists.Exists("TypeValueList"))
            {
                // Clear removes every value list on this layout, not only TypeValueList, before
                // the fresh one is added. Any other list placed on this layout would have to be
                // re-created here as well.
                DatagridCollection.DisplayLayout.ValueLists.Clear();
                vl = DatagridCollection.DisplayLayout.ValueLists.Add("TypeValueList");
                // The data values range, ip and host are what the KeyType cells store. Only the
                // visible names are localized, so existing rows keep their values and show the new
                // text once the column is bound to this list.
                vl.ValueListItems.Add("range", QUABEREL.Properties.Resources.TypeValueRange);
                vl.ValueListItems.Add("ip", QUABEREL.Properties.Resources.TypeValueIP);
                vl.ValueListItems.Add("host", QUABEREL.Properties.Resources.TypeValueHost);
                // Points the KeyType column at the list just built, since the list it used before
                // was removed by Clear.
                DatagridCollection.DisplayLayout.Bands[0].Columns["KeyType"].ValueList = DatagridCollection.DisplayLayout.ValueLists["TypeValueList"];
            }
            // Cell tooltips are set row by row for the rows present at this moment. Rows added
            // after this call get no tooltip from here.
            foreach (UltraGridRow row in DatagridCollection.Rows)
            {
                row.Cells["KeyDelete"].ToolTipText = QUABEREL.Properties.Resources.TooltipDeleteCollection;
                // Each row's delete and settings cells get their texts from the
                // TooltipDeleteCollection and TooltipDefineCollection resources.
                row.Cells["KeySettings"].ToolTipText = QUABEREL.Properties.Resources.TooltipDefineCollection;
            }

            //TIPS
            UltraToolTipInfo tuubd21 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipSetMethodMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipSetMethodTitle, DefaultableBoolean.Default);
            // The network method choice and the settings save button get their own TipSet* pairs.
            ultraToolTipManager1.SetUltraToolTip(ultraOptionNetwork, tuubd21);
            UltraToolTipInfo tuubd22 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipSetSaveMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipSetSaveTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ButtonSaveSettings, tuubd22);
            // The four IP list buttons (add, clear, load and save) have distinct messages but
            // share TipSetButtonRangeTitle as their title.
            UltraToolTipInfo tuubd23 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipSetButtonRangeAddMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipSetButtonRangeTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ButtonIPAdd, tuubd23);
            UltraToolTipInfo tuubd24 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipSetButtonRangeClearMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipSetButtonRangeTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ButtonIPClear, tuubd24);
            UltraToolTipInfo tuubd25 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipSetButtonRangeLoadMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipSetButtonRangeTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ButtonIPLoad, tuubd25);
            UltraToolTipInfo tuubd26 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipSetButtonRangeSaveMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipSetButtonRangeTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ButtonIPSave, tuubd26);
            // TextRangeConnection pairs a ConnectNumber message with a Connection title.
            UltraToolTipInfo tuubd27 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipSetConnectNumberMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipSetConnectionTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(TextRangeConnection, tuubd27);
            // The community, timeout and retries boxes here use the TipMib* resources that the
            // Mibwalk tab also uses for its own boxes below. Each of those texts therefore appears
            // on both tabs.
            UltraToolTipInfo tuubd28 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipMibCommunityMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipMibCommunityTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(TextSnmpCommunity, tuubd28);
            UltraToolTipInfo tuubd29 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipMibTimeoutMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipMibTimeoutTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(TextSnmpTimeout, tuubd29);
            UltraToolTipInfo tuubd30 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipMibRetriesMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipMibRetriesTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(TextSnmpRetries, tuubd30);
            // The network card list's tooltip comes from TipSetNetworkCard. It is the last
            // Settings tip set in this method.
            UltraToolTipInfo tuubd31 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipSetNetworkCardMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipSetNetworkCardTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(comboNetworkCard, tuubd31);




            //TAB Schedulers
            TabControlApp.Tabs["TabSchedulers"].Text = QUABEREL.Properties.Resources.MenuSchedulers;
            // Six jobs are laid out alike: Discovery, Meters, Supply, Parts, Alert and Update.
            // Each has a checkbox, an interval list, a weekday list, a start-time box and a value
            // box, and each is relabelled in the same order below.
            CheckScheduleDiscovery.Text = QUABEREL.Properties.Resources.ScheduleDiscovery;
            CheckScheduleMeters.Text = QUABEREL.Properties.Resources.ScheduleMeters;
            CheckScheduleSupply.Text = QUABEREL.Properties.Resources.ScheduleSupply;
            CheckScheduleParts.Text = QUABEREL.Properties.Resources.ScheduleParts;
            CheckScheduleAlert.Text = QUABEREL.Properties.Resources.ScheduleAlert;
            CheckScheduleUpdate.Text = QUABEREL.Properties.Resources.ScheduleUpdate;
            // ultraLabel2, 6, 9, 12, 15 and 18 all receive ScheduleInterval.
            ultraLabel2.Text = QUABEREL.Properties.Resources.ScheduleInterval;
            ultraLabel6.Text = QUABEREL.Properties.Resources.ScheduleInterval;
            ultraLabel9.Text = QUABEREL.Properties.Resources.ScheduleInterval;
            ultraLabel12.Text = QUABEREL.Properties.Resources.ScheduleInterval;
            ultraLabel15.Text = QUABEREL.Properties.Resources.ScheduleInterval;
            ultraLabel18.Text = QUABEREL.Properties.Resources.ScheduleInterval;
            // ultraLabel3, 5, 8, 11, 14 and 17 all receive ScheduleStartTime.
            ultraLabel3.Text = QUABEREL.Properties.Resources.ScheduleStartTime;
            ultraLabel5.Text = QUABEREL.Properties.Resources.ScheduleStartTime;
            ultraLabel8.Text = QUABEREL.Properties.Resources.ScheduleStartTime;
            ultraLabel11.Text = QUABEREL.Properties.Resources.ScheduleStartTime;
            ultraLabel14.Text = QUABEREL.Properties.Resources.ScheduleStartTime;
            ultraLabel17.Text = QUABEREL.Properties.Resources.ScheduleStartTime;
            // Each job's Every label is followed by its interval list and weekday list, both using
            // the fill-once, relabel-later pattern. The interval choices differ per job, and the
            // else branches index them to match.
            LabelScheduleDiscovery.Text = QUABEREL.Properties.Resources.ScheduleEvery;
            if (ComboScheduleIntervalDiscovery.Items.Count == 0)
            {
                // Discovery offers hour, day, week and month, in that order. The relabel branch
                // below uses indexes 0 to 3 accordingly.
                ComboScheduleIntervalDiscovery.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetHour(), QUABEREL.Properties.Resources.ScheduleHour);
                ComboScheduleIntervalDiscovery.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetDay(), QUABEREL.Properties.Resources.ScheduleDaily);
                ComboScheduleIntervalDiscovery.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetWeek(), QUABEREL.Properties.Resources.ScheduleWeekly);
                ComboScheduleIntervalDiscovery.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetMonth(), QUABEREL.Properties.Resources.ScheduleMonthly);
            }
            else
            {
                ComboScheduleIntervalDiscovery.Items[0].DisplayText = QUABEREL.Properties.Resources.ScheduleHour;
                ComboScheduleIntervalDiscovery.Items[1].DisplayText = QUABEREL.Properties.Resources.ScheduleDaily;
                ComboScheduleIntervalDiscovery.Items[2].DisplayText = QUABEREL.Properties.Resources.ScheduleWeekly;
                ComboScheduleIntervalDiscovery.Items[3].DisplayText = QUABEREL.Properties.Resources.ScheduleMonthly;
            }

            if (ComboScheduleWeeklyDiscovery.Items.Count == 0)
            {
                // Data values come from AppDays, so the stored day does not depend on the
                // language. The order Monday to Sunday, indexes 0 to 6, is the same for all six
                // weekday lists.
                ComboScheduleWeeklyDiscovery.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetMonday(), QUABEREL.Properties.Resources.ScheduleDayMonday);
                ComboScheduleWeeklyDiscovery.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetTuesday(), QUABEREL.Properties.Resources.ScheduleDayTuesday);
                ComboScheduleWeeklyDiscovery.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetWednesday(), QUABEREL.Properties.Resources.ScheduleDayWednesday);
                ComboScheduleWeeklyDiscovery.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetThursday(), QUABEREL.Properties.Resources.ScheduleDayThursday);
                ComboScheduleWeeklyDiscovery.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetFriday(), QUABEREL.Properties.Resources.ScheduleDayFriday);
                ComboScheduleWeeklyDiscovery.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetSaturday(), QUABEREL.Properties.Resources.ScheduleDaySaturday);
                ComboScheduleWeeklyDiscovery.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetSunday(), QUABEREL.Properties.Resources.ScheduleDaySunday);
            }
            else
            {
                // Relabelling by index assumes the seven days are still in Monday-first order,
                // exactly as added above.
                ComboScheduleWeeklyDiscovery.Items[0].DisplayText = QUABEREL.Properties.Resources.ScheduleDayMonday;
                ComboScheduleWeeklyDiscovery.Items[1].DisplayText = QUABEREL.Properties.Resources.ScheduleDayTuesday;
                ComboScheduleWeeklyDiscovery.Items[2].DisplayText = QUABEREL.Properties.Resources.ScheduleDayWednesday;
                ComboScheduleWeeklyDiscovery.Items[3].DisplayText = QUABEREL.Properties.Resources.ScheduleDayThursday;
                ComboScheduleWeeklyDiscovery.Items[4].DisplayText = QUABEREL.Properties.Resources.ScheduleDayFriday;
                ComboScheduleWeeklyDiscovery.Items[5].DisplayText = QUABEREL.Properties.Resources.ScheduleDaySaturday;
                ComboScheduleWeeklyDiscovery.Items[6].DisplayText = QUABEREL.Properties.Resources.ScheduleDaySunday;
            }
            LabelScheduleMeters.Text = QUABEREL.Properties.Resources.ScheduleEvery;
            if (ComboScheduleIntervalMeters.Items.Count == 0)
            {
                // Meters uses the same four intervals as Discovery, so indexes 0 to 3 again mean
                // hour, day, week and month.
                ComboScheduleIntervalMeters.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetHour(), QUABEREL.Properties.Resources.ScheduleHour);
                ComboScheduleIntervalMeters.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetDay(), QUABEREL.Properties.Resources.ScheduleDaily);
                ComboScheduleIntervalMeters.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetWeek(), QUABEREL.Properties.Resources.ScheduleWeekly);
                ComboScheduleIntervalMeters.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetMonth(), QUABEREL.Properties.Resources.ScheduleMonthly);
            }
            else
            {
                ComboScheduleIntervalMeters.Items[0].DisplayText = QUABEREL.Properties.Resources.ScheduleHour;
                ComboScheduleIntervalMeters.Items[1].DisplayText = QUABEREL.Properties.Resources.ScheduleDaily;
                ComboScheduleIntervalMeters.Items[2].DisplayText = QUABEREL.Properties.Resources.ScheduleWeekly;
                ComboScheduleIntervalMeters.Items[3].DisplayText = QUABEREL.Properties.Resources.ScheduleMonthly;
            }

            if (ComboScheduleWeeklyMeters.Items.Count == 0)
            {
                // The Meters weekday list repeats the Monday-to-Sunday pattern of Discovery, with
                // its own relabel branch below.
                ComboScheduleWeeklyMeters.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetMonday(), QUABEREL.Properties.Resources.ScheduleDayMonday);
                ComboScheduleWeeklyMeters.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetTuesday(), QUABEREL.Properties.Resources.ScheduleDayTuesday);
                ComboScheduleWeeklyMeters.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetWednesday(), QUABEREL.Properties.Resources.ScheduleDayWednesday);
                ComboScheduleWeeklyMeters.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetThursday(), QUABEREL.Properties.Resources.ScheduleDayThursday);
                ComboScheduleWeeklyMeters.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetFriday(), QUABEREL.Properties.Resources.ScheduleDayFriday);
                ComboScheduleWeeklyMeters.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetSaturday(), QUABEREL.Properties.Resources.ScheduleDaySaturday);
                ComboScheduleWeeklyMeters.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetSunday(), QUABEREL.Properties.Resources.ScheduleDaySunday);
            }
            else
            {
                ComboScheduleWeeklyMeters.Items[0].DisplayText = QUABEREL.Properties.Resources.ScheduleDayMonday;
                ComboScheduleWeeklyMeters.Items[1].DisplayText = QUABEREL.Properties.Resources.ScheduleDayTuesday;
                ComboScheduleWeeklyMeters.Items[2].DisplayText = QUABEREL.Properties.Resources.ScheduleDayWednesday;
                ComboScheduleWeeklyMeters.Items[3].DisplayText = QUABEREL.Properties.Resources.ScheduleDayThursday;
                ComboScheduleWeeklyMeters.Items[4].DisplayText = QUABEREL.Properties.Resources.ScheduleDayFriday;
                ComboScheduleWeeklyMeters.Items[5].DisplayText = QUABEREL.Properties.Resources.ScheduleDaySaturday;
                ComboScheduleWeeklyMeters.Items[6].DisplayText = QUABEREL.Properties.Resources.ScheduleDaySunday;
            }
            LabelScheduleSupply.Text = QUABEREL.Properties.Resources.ScheduleEvery;
            if (ComboScheduleIntervalSupply.Items.Count == 0)
            {
                // Supply adds a minute option in front, giving five intervals, and every later
                // entry shifts by one compared with Discovery. Hour is index 1 here but index 0
                // for Discovery.
                ComboScheduleIntervalSupply.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetMinute(), QUABEREL.Properties.Resources.ScheduleMinute);
                ComboScheduleIntervalSupply.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetHour(), QUABEREL.Properties.Resources.ScheduleHour);
                ComboScheduleIntervalSupply.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetDay(), QUABEREL.Properties.Resources.ScheduleDaily);
                ComboScheduleIntervalSupply.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetWeek(), QUABEREL.Properties.Resources.ScheduleWeekly);
                ComboScheduleIntervalSupply.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetMonth(), QUABEREL.Properties.Resources.ScheduleMonthly);
            }
            else
            {
                // Index 0 is the minute entry here. Copying the Discovery branch unchanged would
                // put the hour text on the minute item and leave the monthly item unlabelled.
                ComboScheduleIntervalSupply.Items[0].DisplayText = QUABEREL.Properties.Resources.ScheduleMinute;
                ComboScheduleIntervalSupply.Items[1].DisplayText = QUABEREL.Properties.Resources.ScheduleHour;
                ComboScheduleIntervalSupply.Items[2].DisplayText = QUABEREL.Properties.Resources.ScheduleDaily;
                ComboScheduleIntervalSupply.Items[3].DisplayText = QUABEREL.Properties.Resources.ScheduleWeekly;
                ComboScheduleIntervalSupply.Items[4].DisplayText = QUABEREL.Properties.Resources.ScheduleMonthly;
            }

            if (ComboScheduleWeeklySupply.Items.Count == 0)
            {
                // The Supply weekday list uses the same seven days and order as the other jobs.
                ComboScheduleWeeklySupply.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetMonday(), QUABEREL.Properties.Resources.ScheduleDayMonday);
                ComboScheduleWeeklySupply.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetTuesday(), QUABEREL.Properties.Resources.ScheduleDayTuesday);
                ComboScheduleWeeklySupply.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetWednesday(), QUABEREL.Properties.Resources.ScheduleDayWednesday);
                ComboScheduleWeeklySupply.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetThursday(), QUABEREL.Properties.Resources.ScheduleDayThursday);
                ComboScheduleWeeklySupply.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetFriday(), QUABEREL.Properties.Resources.ScheduleDayFriday);
                ComboScheduleWeeklySupply.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetSaturday(), QUABEREL.Properties.Resources.ScheduleDaySaturday);
                ComboScheduleWeeklySupply.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetSunday(), QUABEREL.Properties.Resources.ScheduleDaySunday);
            }
            else
            {
                ComboScheduleWeeklySupply.Items[0].DisplayText = QUABEREL.Properties.Resources.ScheduleDayMonday;
                ComboScheduleWeeklySupply.Items[1].DisplayText = QUABEREL.Properties.Resources.ScheduleDayTuesday;
                ComboScheduleWeeklySupply.Items[2].DisplayText = QUABEREL.Properties.Resources.ScheduleDayWednesday;
                ComboScheduleWeeklySupply.Items[3].DisplayText = QUABEREL.Properties.Resources.ScheduleDayThursday;
                ComboScheduleWeeklySupply.Items[4].DisplayText = QUABEREL.Properties.Resources.ScheduleDayFriday;
                ComboScheduleWeeklySupply.Items[5].DisplayText = QUABEREL.Properties.Resources.ScheduleDaySaturday;
                ComboScheduleWeeklySupply.Items[6].DisplayText = QUABEREL.Properties.Resources.ScheduleDaySunday;
            }
            LabelScheduleParts.Text = QUABEREL.Properties.Resources.ScheduleEvery;
            if (ComboScheduleIntervalParts.Items.Count == 0)
            {
                // Parts has the same four intervals as Discovery, with no minute entry, so hour is
                // index 0.
                ComboScheduleIntervalParts.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetHour(), QUABEREL.Properties.Resources.ScheduleHour);
                ComboScheduleIntervalParts.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetDay(), QUABEREL.Properties.Resources.ScheduleDaily);
                ComboScheduleIntervalParts.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetWeek(), QUABEREL.Properties.Resources.ScheduleWeekly);
                ComboScheduleIntervalParts.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetMonth(), QUABEREL.Properties.Resources.ScheduleMonthly);
            }
            else
            {
                ComboScheduleIntervalParts.Items[0].DisplayText = QUABEREL.Properties.Resources.ScheduleHour;
                ComboScheduleIntervalParts.Items[1].DisplayText = QUABEREL.Properties.Resources.ScheduleDaily;
                ComboScheduleIntervalParts.Items[2].DisplayText = QUABEREL.Properties.Resources.ScheduleWeekly;
                ComboScheduleIntervalParts.Items[3].DisplayText = QUABEREL.Properties.Resources.ScheduleMonthly;
            }

            if (ComboScheduleWeeklyParts.Items.Count == 0)
            {
                // The Parts weekday list follows the shared Monday-first order.
                ComboScheduleWeeklyParts.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetMonday(), QUABEREL.Properties.Resources.ScheduleDayMonday);
                ComboScheduleWeeklyParts.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetTuesday(), QUABEREL.Properties.Resources.ScheduleDayTuesday);
                ComboScheduleWeeklyParts.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetWednesday(), QUABEREL.Properties.Resources.ScheduleDayWednesday);
                ComboScheduleWeeklyParts.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetThursday(), QUABEREL.Properties.Resources.ScheduleDayThursday);
                ComboScheduleWeeklyParts.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetFriday(), QUABEREL.Properties.Resources.ScheduleDayFriday);
                ComboScheduleWeeklyParts.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetSaturday(), QUABEREL.Properties.Resources.ScheduleDaySaturday);
                ComboScheduleWeeklyParts.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetSunday(), QUABEREL.Properties.Resources.ScheduleDaySunday);
            }
            else
            {
                ComboScheduleWeeklyParts.Items[0].DisplayText = QUABEREL.Properties.Resources.ScheduleDayMonday;
                ComboScheduleWeeklyParts.Items[1].DisplayText = QUABEREL.Properties.Resources.ScheduleDayTuesday;
                ComboScheduleWeeklyParts.Items[2].DisplayText = QUABEREL.Properties.Resources.ScheduleDayWednesday;
                ComboScheduleWeeklyParts.Items[3].DisplayText = QUABEREL.Properties.Resources.ScheduleDayThursday;
                ComboScheduleWeeklyParts.Items[4].DisplayText = QUABEREL.Properties.Resources.ScheduleDayFriday;
                ComboScheduleWeeklyParts.Items[5].DisplayText = QUABEREL.Properties.Resources.ScheduleDaySaturday;
                ComboScheduleWeeklyParts.Items[6].DisplayText = QUABEREL.Properties.Resources.ScheduleDaySunday;
            }
            LabelScheduleAlert.Text = QUABEREL.Properties.Resources.ScheduleEvery;
            if (ComboScheduleIntervalAlert.Items.Count == 0)
            {
                // Alert, like Supply, starts with minute and has five intervals. Its relabel
                // branch below indexes 0 to 4 to match.
                ComboScheduleIntervalAlert.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetMinute(), QUABEREL.Properties.Resources.ScheduleMinute);
                ComboScheduleIntervalAlert.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetHour(), QUABEREL.Properties.Resources.ScheduleHour);
                ComboScheduleIntervalAlert.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetDay(), QUABEREL.Properties.Resources.ScheduleDaily);
                ComboScheduleIntervalAlert.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetWeek(), QUABEREL.Properties.Resources.ScheduleWeekly);
                ComboScheduleIntervalAlert.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetMonth(), QUABEREL.Properties.Resources.ScheduleMonthly);
            }
            else
            {
                ComboScheduleIntervalAlert.Items[0].DisplayText = QUABEREL.Properties.Resources.ScheduleMinute;
                ComboScheduleIntervalAlert.Items[1].DisplayText = QUABEREL.Properties.Resources.ScheduleHour;
                ComboScheduleIntervalAlert.Items[2].DisplayText = QUABEREL.Properties.Resources.ScheduleDaily;
                ComboScheduleIntervalAlert.Items[3].DisplayText = QUABEREL.Properties.Resources.ScheduleWeekly;
                ComboScheduleIntervalAlert.Items[4].DisplayText = QUABEREL.Properties.Resources.ScheduleMonthly;
            }

            if (ComboScheduleWeeklyAlert.Items.Count == 0)
            {
                // The Alert weekday list follows the shared Monday-first order.
                ComboScheduleWeeklyAlert.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetMonday(), QUABEREL.Properties.Resources.ScheduleDayMonday);
                ComboScheduleWeeklyAlert.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetTuesday(), QUABEREL.Properties.Resources.ScheduleDayTuesday);
                ComboScheduleWeeklyAlert.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetWednesday(), QUABEREL.Properties.Resources.ScheduleDayWednesday);
                ComboScheduleWeeklyAlert.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetThursday(), QUABEREL.Properties.Resources.ScheduleDayThursday);
                ComboScheduleWeeklyAlert.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetFriday(), QUABEREL.Properties.Resources.ScheduleDayFriday);
                ComboScheduleWeeklyAlert.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetSaturday(), QUABEREL.Properties.Resources.ScheduleDaySaturday);
                ComboScheduleWeeklyAlert.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetSunday(), QUABEREL.Properties.Resources.ScheduleDaySunday);
            }
            else
            {
                ComboScheduleWeeklyAlert.Items[0].DisplayText = QUABEREL.Properties.Resources.ScheduleDayMonday;
                ComboScheduleWeeklyAlert.Items[1].DisplayText = QUABEREL.Properties.Resources.ScheduleDayTuesday;
                ComboScheduleWeeklyAlert.Items[2].DisplayText = QUABEREL.Properties.Resources.ScheduleDayWednesday;
                ComboScheduleWeeklyAlert.Items[3].DisplayText = QUABEREL.Properties.Resources.ScheduleDayThursday;
                ComboScheduleWeeklyAlert.Items[4].DisplayText = QUABEREL.Properties.Resources.ScheduleDayFriday;
                ComboScheduleWeeklyAlert.Items[5].DisplayText = QUABEREL.Properties.Resources.ScheduleDaySaturday;
                ComboScheduleWeeklyAlert.Items[6].DisplayText = QUABEREL.Properties.Resources.ScheduleDaySunday;
            }
            LabelScheduleUpdate.Text = QUABEREL.Properties.Resources.ScheduleEvery;
            if (ComboScheduleIntervalUpdate.Items.Count == 0)
            {
                // Update offers only day, week and month. Day is index 0, and the relabel branch
                // stops at index 2.
                ComboScheduleIntervalUpdate.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetDay(), QUABEREL.Properties.Resources.ScheduleDaily);
                ComboScheduleIntervalUpdate.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetWeek(), QUABEREL.Properties.Resources.ScheduleWeekly);
                ComboScheduleIntervalUpdate.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetMonth(), QUABEREL.Properties.Resources.ScheduleMonthly);
            }
            else
            {
                // Here index 0 is daily, unlike the other jobs, where index 0 is minute or hour.
                ComboScheduleIntervalUpdate.Items[0].DisplayText = QUABEREL.Properties.Resources.ScheduleDaily;
                ComboScheduleIntervalUpdate.Items[1].DisplayText = QUABEREL.Properties.Resources.ScheduleWeekly;
                ComboScheduleIntervalUpdate.Items[2].DisplayText = QUABEREL.Properties.Resources.ScheduleMonthly;
            }

            if (ComboScheduleWeeklyUpdate.Items.Count == 0)
            {
                // The Update weekday list follows the shared Monday-first order.
                ComboScheduleWeeklyUpdate.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetMonday(), QUABEREL.Properties.Resources.ScheduleDayMonday);
                ComboScheduleWeeklyUpdate.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetTuesday(), QUABEREL.Properties.Resources.ScheduleDayTuesday);
                ComboScheduleWeeklyUpdate.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetWednesday(), QUABEREL.Properties.Resources.ScheduleDayWednesday);
                ComboScheduleWeeklyUpdate.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetThursday(), QUABEREL.Properties.Resources.ScheduleDayThursday);
                ComboScheduleWeeklyUpdate.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetFriday(), QUABEREL.Properties.Resources.ScheduleDayFriday);
                ComboScheduleWeeklyUpdate.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetSaturday(), QUABEREL.Properties.Resources.ScheduleDaySaturday);
                ComboScheduleWeeklyUpdate.Items.Add(Quaberel.DataCollectionIntelligence.Functions.AppDays.GetSunday(), QUABEREL.Properties.Resources.ScheduleDaySunday);
            }
            else
            {
                ComboScheduleWeeklyUpdate.Items[0].DisplayText = QUABEREL.Properties.Resources.ScheduleDayMonday;
                ComboScheduleWeeklyUpdate.Items[1].DisplayText = QUABEREL.Properties.Resources.ScheduleDayTuesday;
                ComboScheduleWeeklyUpdate.Items[2].DisplayText = QUABEREL.Properties.Resources.ScheduleDayWednesday;
                ComboScheduleWeeklyUpdate.Items[3].DisplayText = QUABEREL.Properties.Resources.ScheduleDayThursday;
                ComboScheduleWeeklyUpdate.Items[4].DisplayText = QUABEREL.Properties.Resources.ScheduleDayFriday;
                ComboScheduleWeeklyUpdate.Items[5].DisplayText = QUABEREL.Properties.Resources.ScheduleDaySaturday;
                ComboScheduleWeeklyUpdate.Items[6].DisplayText = QUABEREL.Properties.Resources.ScheduleDaySunday;
            }

            //Pop UP d'aide de l'onglet Schedulers
            UltraToolTipInfo tuubd32 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipScheduleIntervalDiscoveryMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipScheduleIntervalDiscoveryTitle, DefaultableBoolean.Default);
            // Each interval list gets its own message and title pair. After these, the tooltips go
            // to the checkboxes, the start-time boxes and the weekday lists.
            ultraToolTipManager1.SetUltraToolTip(ComboScheduleIntervalDiscovery, tuubd32);
            UltraToolTipInfo tuubd33 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipScheduleIntervalMetersMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipScheduleIntervalMetersTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ComboScheduleIntervalMeters, tuubd33);
            UltraToolTipInfo tuubd34 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipScheduleIntervalSupplyMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipScheduleIntervalSupplyTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ComboScheduleIntervalSupply, tuubd34);
            UltraToolTipInfo tuubd35 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipScheduleIntervalPartsMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipScheduleIntervalPartsTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ComboScheduleIntervalParts, tuubd35);
            UltraToolTipInfo tuubd36 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipScheduleIntervalAlertMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipScheduleIntervalAlertTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ComboScheduleIntervalAlert, tuubd36);
            UltraToolTipInfo tuubd37 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipScheduleIntervalUpdateMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipScheduleIntervalUpdateTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ComboScheduleIntervalUpdate, tuubd37);
            // Checkbox tooltips are set for Meters, Supply, Parts, Alert and Update, each with its
            // own message and title.
            UltraToolTipInfo tuubd38 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipScheduleMetersMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipScheduleMetersTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(CheckScheduleMeters, tuubd38);
            UltraToolTipInfo tuubd39 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipScheduleSupplyMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipScheduleSupplyTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(CheckScheduleSupply, tuubd39);
            UltraToolTipInfo tuubd40 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipSchedulePartsMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipSchedulePartsTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(CheckScheduleParts, tuubd40);
            UltraToolTipInfo tuubd41 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipScheduleAlertMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipScheduleAlertTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(CheckScheduleAlert, tuubd41);
            UltraToolTipInfo tuubd42 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipScheduleUpdateMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipScheduleUpdateTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(CheckScheduleUpdate, tuubd42);
            // All six start-time boxes share TipScheduleStartTitle and differ only in their
            // message.
            UltraToolTipInfo tuubd43 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipScheduleStartDiscoveryMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipScheduleStartTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(TextScheduleTimeDiscovery, tuubd43);
            UltraToolTipInfo tuubd44 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipScheduleStartMetersMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipScheduleStartTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(TextScheduleTimeMeters, tuubd44);
            UltraToolTipInfo tuubd45 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipScheduleStartSupplyMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipScheduleStartTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(TextScheduleTimeSupply, tuubd45);
            UltraToolTipInfo tuubd46 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipScheduleStartPartsMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipScheduleStartTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(TextScheduleTimeParts, tuubd46);
            UltraToolTipInfo tuubd47 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipScheduleStartAlertMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipScheduleStartTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(TextScheduleTimeAlert, tuubd47);
            UltraToolTipInfo tuubd48 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipScheduleStartUpdateMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipScheduleStartTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(TextScheduleTimeUpdate, tuubd48);
            // All six weekday lists share TipScheduleWeekTitle and differ only in their message.
            UltraToolTipInfo tuubd49 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipScheduleWeekDiscoveryMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipScheduleWeekTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ComboScheduleWeeklyDiscovery, tuubd49);
            UltraToolTipInfo tuubd50 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipScheduleWeekMetersMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipScheduleWeekTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ComboScheduleWeeklyMeters, tuubd50);
            UltraToolTipInfo tuubd51 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipScheduleWeekSupplyMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipScheduleWeekTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ComboScheduleWeeklySupply, tuubd51);
            UltraToolTipInfo tuubd52 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipScheduleWeekPartsMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipScheduleWeekTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ComboScheduleWeeklyParts, tuubd52);
            UltraToolTipInfo tuubd53 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipScheduleWeekAlertMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipScheduleWeekTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ComboScheduleWeeklyAlert, tuubd53);
            UltraToolTipInfo tuubd54 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipScheduleWeekUpdateMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipScheduleWeekTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ComboScheduleWeeklyUpdate, tuubd54);
            UltraToolTipInfo tuubd55 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipScheduleSaveMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipScheduleSaveTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ButtonSchedulersSave, tuubd55);
            // The scan button's tooltip is set here even though its caption was set in the
            // Communication block above.
            UltraToolTipInfo tuubd56 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipScanNowMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipScanNowTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ButtonScanNow, tuubd56);
            //Gestion des pop-up des dates de déclenchement des task manager via l' element Schedule
            if (ComboScheduleIntervalDiscovery.SelectedItem != null)
            {
                // The value box's tooltip depends on the interval chosen for the job, so it is
                // built from the selection as it stands at this call. With no interval selected,
                // the box keeps whatever tooltip it had. The info starts with empty text and title
                // and is filled only by a matching branch.
                UltraToolTipInfo tuubyygtt = new UltraToolTipInfo("", ToolTipImage.Default, "", DefaultableBoolean.Default);
                // DataValue is turned into text and compared with what AppInterval returns, so the
                // test uses the stored value, not the translated display text. For Discovery only
                // the hour and month choices produce a tooltip. A day or week selection leaves the
                // box's earlier tooltip in place.
                var info = ComboScheduleIntervalDiscovery.SelectedItem.DataValue.ToString();
                if (info == Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetHour())
                {
                    tuubyygtt.ToolTipText = QUABEREL.Properties.Resources.TipScheduleHourDiscoveryMsg;
                    tuubyygtt.ToolTipTitle = QUABEREL.Properties.Resources.TipScheduleEveryHourTitle;
                    // SetUltraToolTip is called only inside a matching branch, so the empty info
                    // object is never attached.
                    ultraToolTipManager1.SetUltraToolTip(TextScheduleValueDiscovery, tuubyygtt);
                }
                else if (info == Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetMonth())
                {
                    tuubyygtt.ToolTipText = QUABEREL.Properties.Resources.TipScheduleMonthDiscoveryMsg;
                    tuubyygtt.ToolTipTitle = QUABEREL.Properties.Resources.TipScheduleEveryMonthTitle;
                    ultraToolTipManager1.SetUltraToolTip(TextScheduleValueDiscovery, tuubyygtt);
                }
            }
            if (ComboScheduleIntervalMeters.SelectedItem != null)
            {
                // Meters follows the Discovery rule: only the hour and month choices produce a
                // tooltip, each with its own TipSchedule*MetersMsg text.
                UltraToolTipInfo tuubyygtt = new UltraToolTipInfo("", ToolTipImage.Default, "", DefaultableBoolean.Default);
                var info = ComboScheduleIntervalMeters.SelectedItem.DataValue.ToString();
                if (info == Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetHour())
                {
                    tuubyygtt.ToolTipText = QUABEREL.Properties.Resources.TipScheduleHourMetersMsg;
                    tuubyygtt.ToolTipTitle = QUABEREL.Properties.Resources.TipScheduleEveryHourTitle;
                    ultraToolTipManager1.SetUltraToolTip(TextScheduleValueMeters, tuubyygtt);
                }
                else if (info == Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetMonth())
                {
                    tuubyygtt.ToolTipText = QUABEREL.Properties.Resources.TipScheduleMonthMetersMsg;
                    tuubyygtt.ToolTipTitle = QUABEREL.Properties.Resources.TipScheduleEveryMonthTitle;
                    ultraToolTipManager1.SetUltraToolTip(TextScheduleValueMeters, tuubyygtt);
                }
            }
            if (ComboScheduleIntervalSupply.SelectedItem != null)
            {
                // Supply handles minute as well, matching its extra interval, giving three cases:
                // minute, hour and month. Day and week leave the value box's tooltip as it was.
                UltraToolTipInfo tuubyygtt = new UltraToolTipInfo("", ToolTipImage.Default, "", DefaultableBoolean.Default);
                var info = ComboScheduleIntervalSupply.SelectedItem.DataValue.ToString();
                if (info == Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetMinute())
                {
                    tuubyygtt.ToolTipText = QUABEREL.Properties.Resources.TipScheduleMinuteSupplyMsg;
                    tuubyygtt.ToolTipTitle = QUABEREL.Properties.Resources.TipScheduleEveryMinuteTitle;
                    ultraToolTipManager1.SetUltraToolTip(TextScheduleValueSupply, tuubyygtt);
                }
                else if (info == Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetHour())
                {
                    tuubyygtt.ToolTipText = QUABEREL.Properties.Resources.TipScheduleHourSupplyMsg;
                    tuubyygtt.ToolTipTitle = QUABEREL.Properties.Resources.TipScheduleEveryHourTitle;
                    ultraToolTipManager1.SetUltraToolTip(TextScheduleValueSupply, tuubyygtt);
                }
                else if (info == Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetMonth())
                {
                    tuubyygtt.ToolTipText = QUABEREL.Properties.Resources.TipScheduleMonthSupplyMsg;
                    tuubyygtt.ToolTipTitle = QUABEREL.Properties.Resources.TipScheduleEveryMonthTitle;
                    ultraToolTipManager1.SetUltraToolTip(TextScheduleValueSupply, tuubyygtt);
                }
            }
            if (ComboScheduleIntervalParts.SelectedItem != null)
            {
                // Parts tests minute, hour and month, each with its own TipSchedule*PartsMsg text
                // and the shared Every*Title title for that unit.
                UltraToolTipInfo tuubyygtt = new UltraToolTipInfo("", ToolTipImage.Default, "", DefaultableBoolean.Default);
                var info = ComboScheduleIntervalParts.SelectedItem.DataValue.ToString();
                if (info == Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetMinute())
                {
                    tuubyygtt.ToolTipText = QUABEREL.Properties.Resources.TipScheduleMinutePartsMsg;
                    tuubyygtt.ToolTipTitle = QUABEREL.Properties.Resources.TipScheduleEveryMinuteTitle;
                    ultraToolTipManager1.SetUltraToolTip(TextScheduleValueParts, tuubyygtt);
                }
                else if (info == Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetHour())
                {
                    tuubyygtt.ToolTipText = QUABEREL.Properties.Resources.TipScheduleHourPartsMsg;
                    tuubyygtt.ToolTipTitle = QUABEREL.Properties.Resources.TipScheduleEveryHourTitle;
                    ultraToolTipManager1.SetUltraToolTip(TextScheduleValueParts, tuubyygtt);
                }
                else if (info == Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetMonth())
                {
                    tuubyygtt.ToolTipText = QUABEREL.Properties.Resources.TipScheduleMonthPartsMsg;
                    tuubyygtt.ToolTipTitle = QUABEREL.Properties.Resources.TipScheduleEveryMonthTitle;
                    ultraToolTipManager1.SetUltraToolTip(TextScheduleValueParts, tuubyygtt);
                }
            }
            if (ComboScheduleIntervalAlert.SelectedItem != null)
            {
                // Alert, like Supply, handles minute, hour and month. Each match attaches the
                // Alert-specific message to TextScheduleValueAlert.
                UltraToolTipInfo tuubyygtt = new UltraToolTipInfo("", ToolTipImage.Default, "", DefaultableBoolean.Default);
                var info = ComboScheduleIntervalAlert.SelectedItem.DataValue.ToString();
                if (info == Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetMinute())
                {
                    tuubyygtt.ToolTipText = QUABEREL.Properties.Resources.TipScheduleMinuteAlertMsg;
                    tuubyygtt.ToolTipTitle = QUABEREL.Properties.Resources.TipScheduleEveryMinuteTitle;
                    ultraToolTipManager1.SetUltraToolTip(TextScheduleValueAlert, tuubyygtt);
                }
                else if (info == Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetHour())
                {
                    tuubyygtt.ToolTipText = QUABEREL.Properties.Resources.TipScheduleHourAlertMsg;
                    tuubyygtt.ToolTipTitle = QUABEREL.Properties.Resources.TipScheduleEveryHourTitle;
                    ultraToolTipManager1.SetUltraToolTip(TextScheduleValueAlert, tuubyygtt);
                }
                else if (info == Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetMonth())
                {
                    tuubyygtt.ToolTipText = QUABEREL.Properties.Resources.TipScheduleMonthAlertMsg;
                    tuubyygtt.ToolTipTitle = QUABEREL.Properties.Resources.TipScheduleEveryMonthTitle;
                    ultraToolTipManager1.SetUltraToolTip(TextScheduleValueAlert, tuubyygtt);
                }
            }
            if (ComboScheduleIntervalUpdate.SelectedItem != null)
            {
                // Update has a value box tooltip only for the monthly choice. Daily and weekly
                // leave the box as it was.
                UltraToolTipInfo tuubyygtt = new UltraToolTipInfo("", ToolTipImage.Default, "", DefaultableBoolean.Default);
                var info = ComboScheduleIntervalUpdate.SelectedItem.DataValue.ToString();
                if (info == Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetMonth())
                {
                    tuubyygtt.ToolTipText = QUABEREL.Properties.Resources.TipScheduleMonthUpdateMsg;
                    tuubyygtt.ToolTipTitle = QUABEREL.Properties.Resources.TipScheduleEveryMonthTitle;
                    ultraToolTipManager1.SetUltraToolTip(TextScheduleValueUpdate, tuubyygtt);
                }
            }




            //TAB MIBWALK
            TabControlApp.Tabs["TabMibwalk"].Text = QUABEREL.Properties.Resources.MenuMibwalk;
            // The Mibwalk captions cover the address, community, timeout and retries labels, plus
            // the version, user, algorithm, password and context labels. All of them are
            // relabelled whatever SNMP version is currently chosen.
            LabelHelpMibwalk.Text = QUABEREL.Properties.Resources.MibTitle;
            LabelMibIpAddress.Text = QUABEREL.Properties.Resources.MibIPAddress;
            LabelMibCommunity.Text = QUABEREL.Properties.Resources.MibCommunity;
            // The community box shows MibPublic as its empty-value prompt, from a different key
            // than the Settings tab's community prompt.
            TextMibCommunity.NullText = QUABEREL.Properties.Resources.MibPublic;
            LabelMibTimeout.Text = QUABEREL.Properties.Resources.MibTimeout;
            LabelMibRetries.Text = QUABEREL.Properties.Resources.MibRetries;
            LabelMibVersion.Text = QUABEREL.Properties.Resources.SnmpVersion;
            LabelMibUserName.Text = QUABEREL.Properties.Resources.SnmpUserName;
            LabelMibAuthenticationAlgorithm.Text = QUABEREL.Properties.Resources.SnmpAuthenticationAlgorithm;
            LabelMibAuthenticationPassword.Text = QUABEREL.Properties.Resources.SnmpAuthenticationPassword;
            LabelMibPrivacyAlgorithm.Text = QUABEREL.Properties.Resources.SnmpPrivacyAlgorithm;
            LabelMibPrivacyPassword.Text = QUABEREL.Properties.Resources.SnmpPrivacyPassword;
            LabelMibContextName.Text = QUABEREL.Properties.Resources.SnmpContextName;

            // Unlike the lists above, this list is emptied and refilled on every call, so the
            // previous selection does not survive. The three entries are fixed literals and are
            // not translated.
            ComboSnmpVersion.Items.Clear();
            ComboSnmpVersion.Items.Clear();
            // Entries sit at index 0, 1 and 2 in this order; SNMP 3, for example, is index 2.
            ComboSnmpVersion.Items.Add("SNMP 1");
            ComboSnmpVersion.Items.Add("SNMP 2");
            ComboSnmpVersion.Items.Add("SNMP 3");

            // Remplir les combobox pour la nouvelle interface
            ComboboxAuthentication.Items.Clear();
            // The authentication list holds five algorithm names with None first. They are plain
            // literals, not resources.
            ComboboxAuthentication.Items.Add("None");
            ComboboxAuthentication.Items.Add("MD5");
            ComboboxAuthentication.Items.Add("SHA1");
            ComboboxAuthentication.Items.Add("SHA256");
            ComboboxAuthentication.Items.Add("SHA512");
            // Index 0, None, is selected on every call, whatever was selected before.
            ComboboxAuthentication.SelectedIndex = 0;

            ComboboxPrivacy.Items.Clear();
            // The privacy list holds six names with None first, again as untranslated literals.
            ComboboxPrivacy.Items.Add("None");
            ComboboxPrivacy.Items.Add("AES128");
            ComboboxPrivacy.Items.Add("AES192");
            ComboboxPrivacy.Items.Add("AES256");
            ComboboxPrivacy.Items.Add("DES");
            ComboboxPrivacy.Items.Add("TripleDES");
            // Index 0, None, is selected on every call, whatever was selected before.
            ComboboxPrivacy.SelectedIndex = 0;

            // When no version is selected, as after the Clear above, the first entry, SNMP 1, is
            // chosen. The check runs after the refill, so index 0 exists.
            if (ComboSnmpVersion.SelectedIndex == -1) ComboSnmpVersion.SelectedIndex = 0;
            // The address tooltip goes on TextMibIpAddress2. The caption for that field was set on
            // LabelMibIpAddress above.
            UltraToolTipInfo tuubyktt2 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipMibIpMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipMibIpTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(TextMibIpAddress2, tuubyktt2);

            UltraToolTipInfo tuubykt9tt2 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipMibCommunityMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipMibCommunityTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(TextMibCommunity, tuubykt9tt2);

            // The timeout and retries tooltips reuse the same TipMib* pairs as the Settings tab's
            // SNMP boxes.
            UltraToolTipInfo tuubyk10tt2 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipMibTimeoutMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipMibTimeoutTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(TextMibTimeout, tuubyk10tt2);

            UltraToolTipInfo tuubyk11tt2 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipMibRetriesMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipMibRetriesTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(TextMibRetries, tuubyk11tt2);

            // The run and cancel buttons each get their own message and title pair.
            UltraToolTipInfo tuubyktt3 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipMibRunMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipMibRunTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ButtonRunMibwalk, tuubyktt3);
            UltraToolTipInfo tuubyktt4 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipMibCancelMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipMibCancelTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ButtonCancelMibwalk, tuubyktt4);



            //TAB SERVICE
            TabControlApp.Tabs["TabService"].Text = QUABEREL.Properties.Resources.MenuService;
            // CheckServiceStatus receives the name held in sBelveRixName together with the status
            // box and the three service buttons. The checks below read the install and start
            // buttons' Text afterwards, so whatever text this call leaves decides which tooltip
            // they get. Keep this call ahead of those checks.
            QUABEREL.Agent.Functions.FunctionService.CheckServiceStatus(sBelveRixName, TextServiceStatus, ButtonServiceInstall, ButtonServiceStart, ButtonServiceRefresh);
            // The status caption is set after the status check, and takes its text from the
            // ServiceStatus resource.
            LabelServiceStatus.Text = QUABEREL.Properties.Resources.ServiceStatus;

            // The install button's tooltip is chosen by comparing its caption with the
            // current-language ButtonInstall and ButtonUninstall strings. A caption equal to
            // ButtonUninstall, for example, selects the uninstall message. If the caption matches
            // neither, the info stays null and the button keeps its earlier tooltip.
            UltraToolTipInfo tuubyktt5 = null;
            if (ButtonServiceInstall.Text == QUABEREL.Properties.Resources.ButtonInstall)
            {
                tuubyktt5 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipServiceInstallMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipServiceTitle, DefaultableBoolean.Default);
            }
            // These are two separate ifs, not if/else. If both resources held the same text, the
            // second test would decide.
            if (ButtonServiceInstall.Text == QUABEREL.Properties.Resources.ButtonUninstall)
            {
                tuubyktt5 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipServiceUninstallMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipServiceTitle, DefaultableBoolean.Default);
            }
            // The null check skips SetUltraToolTip when neither caption matched.
            if (tuubyktt5 != null)
            {
                ultraToolTipManager1.SetUltraToolTip(ButtonServiceInstall, tuubyktt5);
            }

            // The start button follows the same rule with ButtonStart and ButtonStop, giving a
            // start or a stop message. If neither matches, its old tooltip stays.
            UltraToolTipInfo tuubyktt6 = null;
            if (ButtonServiceStart.Text == QUABEREL.Properties.Resources.ButtonStart)
            {
                tuubyktt6 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipServiceStartMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipServiceTitle, DefaultableBoolean.Default);
            }
            if (ButtonServiceStart.Text == QUABEREL.Properties.Resources.ButtonStop)
            {
                tuubyktt6 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipServiceStopMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipServiceTitle, DefaultableBoolean.Default);
            }
            if (tuubyktt6 != null)
            {
                ultraToolTipManager1.SetUltraToolTip(ButtonServiceStart, tuubyktt6);
            }

            // The refresh button's tooltip does not depend on service state, so it is set without
            // any check.
            UltraToolTipInfo tuubykt7tt7 = new UltraToolTipInfo(QUABEREL.Properties.Resources.TipServiceRefreshMsg, ToolTipImage.Default, QUABEREL.Properties.Resources.TipServiceTitle, DefaultableBoolean.Default);
            ultraToolTipManager1.SetUltraToolTip(ButtonServiceRefresh, tuubykt7tt7);


            //TAB ConfigFile
            TabControlApp.Tabs["TabConfigFile"].Text = QUABEREL.Properties.Resources.MenuConfigFile;

            
            // maskInformation gets the same MaskInformation resource it received in the Settings
            // block, so the field holds the current-language mask when the method returns.
            maskInformation = QUABEREL.Properties.Resources.MaskInformation;

            // The flag is cleared only here, at the normal end of the method. An exception thrown
            // by any step above would leave it set, and later calls would then return at the
            // guard.
            isStartTranslation = false;

        }
    }
}
