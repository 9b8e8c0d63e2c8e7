/*
 * Fills the agent's configuration form from stored settings, one area at a time. Each Load method
 * builds its own config reader with appTrace, calls that reader's Get... method, then copies the
 * values into its own fields and into the Infragistics and WinForms controls. LoadSchedulers
 * covers six jobs, each with an interval, value, start time and weekday. LoadMainInformation
 * covers language, identity, versions, last run dates and the old URL restore button. LoadSettings
 * chooses between broadcast mode and the collections grid, and in the second case calls
 * LoadCollections, which rebuilds the grid and adds to the NumberIp and NumberHost counters. Two
 * helpers read the FIPS registry policy and delete .bak files, ignoring errors.
 */
using System;
using System.Data;
using System.IO;
using System.Net.NetworkInformation;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinMaskedEdit;
using Quaberel.DataCollectionIntelligence.Functions;
using QUABEREL.Agent.Classes;
using QUABEREL.Agent.Functions;
using QUABEREL.Config;
using Microsoft.Win32;

namespace QUABEREL.Agent
{
	/// <summary>
	///		Formulaire principal de configuration de l'agent de collecte
	/// </summary>
	public partial class FormAgent : System.Windows.Forms.Form
	{
        #region "Gestion de la liste des programmations"
        /// <summary>
        /// Copies the stored schedules into mySchedulers and then into each job's check box,
        /// interval combo, weekday combo, time editor and value box. The six blocks repeat the same
        /// steps for discovery, meters, supply, parts, alerts and update.
        /// </summary>
        private void LoadSchedulers()
        {
            // GetSchedulers fills the QuaberelScheduler... objects read below, so it must be
            // called before any of them is accessed.
            QUABERELConfSchedulers configSchedulers = new QUABERELConfSchedulers(appTrace);
            configSchedulers.GetSchedulers();

            // Detection
            mySchedulers.scheduleDiscovery.bIsActivated = true;
            // Discovery is the one job whose activation is not read from configuration: it is
            // forced to true on the line above, and it has no check box in this method.
            mySchedulers.scheduleDiscovery.sInterval = configSchedulers.QuaberelSchedulerDiscovery.SchedulerInterval;
            mySchedulers.scheduleDiscovery.iValue = configSchedulers.QuaberelSchedulerDiscovery.SchedulerValue;
            mySchedulers.scheduleDiscovery.iStartTime = configSchedulers.QuaberelSchedulerDiscovery.SchedulerStartTime;
            mySchedulers.scheduleDiscovery.sWeekly = configSchedulers.QuaberelSchedulerDiscovery.SchedulerWeek;
            
            // SearchComboByDataValue turns the stored data value into a list index, so each combo
            // shows the saved interval or weekday rather than whatever position it had before.
            ComboScheduleIntervalDiscovery.SelectedIndex = SearchComboByDataValue(this.ComboScheduleIntervalDiscovery, mySchedulers.scheduleDiscovery.sInterval);
            ComboScheduleWeeklyDiscovery.SelectedIndex = SearchComboByDataValue(this.ComboScheduleWeeklyDiscovery, mySchedulers.scheduleDiscovery.sWeekly);
            // A positive iStartTime is read as DateTime ticks; 0 or a negative value means no
            // start time was saved, and the editor falls back to the current time.
            if (mySchedulers.scheduleDiscovery.iStartTime > 0)
                TextScheduleTimeDiscovery.Value = new DateTime(Convert.ToInt64(mySchedulers.scheduleDiscovery.iStartTime.ToString()));
            else
                TextScheduleTimeDiscovery.Value = DateTime.Now;

            // A value of 0 is shown as an empty box rather than "0", so an unset value looks
            // blank.
            TextScheduleValueDiscovery.Text = mySchedulers.scheduleDiscovery.iValue == 0 ? "" : mySchedulers.scheduleDiscovery.iValue.ToString();

            // Compteurs
            mySchedulers.scheduleMeters.bIsActivated = configSchedulers.QuaberelSchedulerMeter.SchedulerActivated;
            mySchedulers.scheduleMeters.sInterval = configSchedulers.QuaberelSchedulerMeter.SchedulerInterval;
            mySchedulers.scheduleMeters.iValue = configSchedulers.QuaberelSchedulerMeter.SchedulerValue;
            mySchedulers.scheduleMeters.iStartTime = configSchedulers.QuaberelSchedulerMeter.SchedulerStartTime;
            mySchedulers.scheduleMeters.sWeekly = configSchedulers.QuaberelSchedulerMeter.SchedulerWeek;

            // Unlike discovery, meters activation comes from the stored SchedulerActivated flag
            // and is reflected in its check box.
            CheckScheduleMeters.Checked = mySchedulers.scheduleMeters.bIsActivated;
            ComboScheduleIntervalMeters.SelectedIndex = SearchComboByDataValue(this.ComboScheduleIntervalMeters, mySchedulers.scheduleMeters.sInterval);
            ComboScheduleWeeklyMeters.SelectedIndex = SearchComboByDataValue(this.ComboScheduleWeeklyMeters, mySchedulers.scheduleMeters.sWeekly);
            if (mySchedulers.scheduleMeters.iStartTime > 0)
                TextScheduleTimeMeters.Value = new DateTime(Convert.ToInt64(mySchedulers.scheduleMeters.iStartTime.ToString()));
            else
                TextScheduleTimeMeters.Value = DateTime.Now.AddMinutes(10);

            TextScheduleValueMeters.Text = mySchedulers.scheduleMeters.iValue == 0 ? "" : mySchedulers.scheduleMeters.iValue.ToString();

            // Consommables
            mySchedulers.scheduleSupply.bIsActivated = configSchedulers.QuaberelSchedulerSupply.SchedulerActivated;
            mySchedulers.scheduleSupply.sInterval = configSchedulers.QuaberelSchedulerSupply.SchedulerInterval;
            mySchedulers.scheduleSupply.iValue = configSchedulers.QuaberelSchedulerSupply.SchedulerValue;
            mySchedulers.scheduleSupply.iStartTime = configSchedulers.QuaberelSchedulerSupply.SchedulerStartTime;
            mySchedulers.scheduleSupply.sWeekly = configSchedulers.QuaberelSchedulerSupply.SchedulerWeek;

            // Supply follows the same pattern as meters, with a default start 20 minutes ahead.
            CheckScheduleSupply.Checked = mySchedulers.scheduleSupply.bIsActivated;
            ComboScheduleIntervalSupply.SelectedIndex = SearchComboByDataValue(this.ComboScheduleIntervalSupply, mySchedulers.scheduleSupply.sInterval);
            ComboScheduleWeeklySupply.SelectedIndex = SearchComboByDataValue(this.ComboScheduleWeeklySupply, mySchedulers.scheduleSupply.sWeekly);
            if (mySchedulers.scheduleSupply.iStartTime > 0)
                TextScheduleTimeSupply.Value = new DateTime(Convert.ToInt64(mySchedulers.scheduleSupply.iStartTime.ToString()));
            else
                TextScheduleTimeSupply.Value = DateTime.Now.AddMinutes(20);

            TextScheduleValueSupply.Text = mySchedulers.scheduleSupply.iValue == 0 ? "" : mySchedulers.scheduleSupply.iValue.ToString();

            // Pièces de rechange
            mySchedulers.scheduleParts.bIsActivated = configSchedulers.QuaberelSchedulerPart.SchedulerActivated;
            mySchedulers.scheduleParts.sInterval = configSchedulers.QuaberelSchedulerPart.SchedulerInterval;
            mySchedulers.scheduleParts.iValue = configSchedulers.QuaberelSchedulerPart.SchedulerValue;
            mySchedulers.scheduleParts.iStartTime = configSchedulers.QuaberelSchedulerPart.SchedulerStartTime;
            mySchedulers.scheduleParts.sWeekly = configSchedulers.QuaberelSchedulerPart.SchedulerWeek;

            // Parts follow the same pattern, with a default start 30 minutes ahead.
            CheckScheduleParts.Checked = mySchedulers.scheduleParts.bIsActivated;
            ComboScheduleIntervalParts.SelectedIndex = SearchComboByDataValue(this.ComboScheduleIntervalParts, mySchedulers.scheduleParts.sInterval);
            ComboScheduleWeeklyParts.SelectedIndex = SearchComboByDataValue(this.ComboScheduleWeeklyParts, mySchedulers.scheduleParts.sWeekly);
            if (mySchedulers.scheduleParts.iStartTime > 0)
                TextScheduleTimeParts.Value = new DateTime(Convert.ToInt64(mySchedulers.scheduleParts.iStartTime.ToString()));
            else
                TextScheduleTimeParts.Value = DateTime.Now.AddMinutes(30);

            TextScheduleValueParts.Text = mySchedulers.scheduleParts.iValue == 0 ? "" : mySchedulers.scheduleParts.iValue.ToString();

            // Alertes
            mySchedulers.scheduleAlert.bIsActivated = configSchedulers.QuaberelSchedulerAlert.SchedulerActivated;
            mySchedulers.scheduleAlert.sInterval = configSchedulers.QuaberelSchedulerAlert.SchedulerInterval;
            mySchedulers.scheduleAlert.iValue = configSchedulers.QuaberelSchedulerAlert.SchedulerValue;
            mySchedulers.scheduleAlert.iStartTime = configSchedulers.QuaberelSchedulerAlert.SchedulerStartTime;
            mySchedulers.scheduleAlert.sWeekly = configSchedulers.QuaberelSchedulerAlert.SchedulerWeek;

            // Alerts follow the same pattern, with a default start 40 minutes ahead.
            CheckScheduleAlert.Checked = mySchedulers.scheduleAlert.bIsActivated;
            ComboScheduleIntervalAlert.SelectedIndex = SearchComboByDataValue(this.ComboScheduleIntervalAlert, mySchedulers.scheduleAlert.sInterval);
            ComboScheduleWeeklyAlert.SelectedIndex = SearchComboByDataValue(this.ComboScheduleWeeklyAlert, mySchedulers.scheduleAlert.sWeekly);
            if (mySchedulers.scheduleAlert.iStartTime > 0)
                TextScheduleTimeAlert.Value = new DateTime(Convert.ToInt64(mySchedulers.scheduleAlert.iStartTime.ToString()));
            else
                TextScheduleTimeAlert.Value = DateTime.Now.AddMinutes(40);

            TextScheduleValueAlert.Text = mySchedulers.scheduleAlert.iValue == 0 ? "" : mySchedulers.scheduleAlert.iValue.ToString();

            // Update Config
            mySchedulers.scheduleUpdate.bIsActivated = configSchedulers.QuaberelSchedulerUpdate.SchedulerActivated;
            mySchedulers.scheduleUpdate.sInterval = configSchedulers.QuaberelSchedulerUpdate.SchedulerInterval;
            mySchedulers.scheduleUpdate.iValue = configSchedulers.QuaberelSchedulerUpdate.SchedulerValue;
            mySchedulers.scheduleUpdate.iStartTime = configSchedulers.QuaberelSchedulerUpdate.SchedulerStartTime;
            mySchedulers.scheduleUpdate.sWeekly = configSchedulers.QuaberelSchedulerUpdate.SchedulerWeek;

            // The update schedule follows the same pattern, with a default start 50 minutes ahead.
            CheckScheduleUpdate.Checked = mySchedulers.scheduleUpdate.bIsActivated;
            ComboScheduleIntervalUpdate.SelectedIndex = SearchComboByDataValue(this.ComboScheduleIntervalUpdate, mySchedulers.scheduleUpdate.sInterval);
            ComboScheduleWeeklyUpdate.SelectedIndex = SearchComboByDataValue(this.ComboScheduleWeeklyUpdate, mySchedulers.scheduleUpdate.sWeekly);
            if (mySchedulers.scheduleUpdate.iStartTime > 0)
                TextScheduleTimeUpdate.Value = new DateTime(Convert.ToInt64(mySchedulers.scheduleUpdate.iStartTime.ToString()));
            else
                TextScheduleTimeUpdate.Value = DateTime.Now.AddMinutes(50);

            TextScheduleValueUpdate.Text = mySchedulers.scheduleUpdate.iValue == 0 ? "" : mySchedulers.scheduleUpdate.iValue.ToString();
        }
        #endregion

        #region "Gestion du service Local"
        /// <summary>
        /// Shows the local service state by passing sBelveRixName, the status text box and the
        /// install, start and refresh buttons to FunctionService.CheckServiceStatus. Any change to
        /// those controls happens inside that helper.
        /// </summary>
        private void LoadService()
        {
            FunctionService.CheckServiceStatus(sBelveRixName, this.TextServiceStatus, this.ButtonServiceInstall, this.ButtonServiceStart, this.ButtonServiceRefresh);
        }
        #endregion

        #region "Gestion des paramètres réseau et des collections à scanner"
        /// <summary>
        /// Loads the network method, the global SNMP parameters and, outside broadcast mode, the
        /// list of addresses to scan. The grid is cleared first, so in broadcast mode it stays
        /// empty.
        /// </summary>
        private void LoadSettings()
        {
            // Liste des sites à collecter
            DatasourceCollection.Rows.Clear();

            QUABERELConfSettings configSettings = new QUABERELConfSettings(appTrace);
            // GetParameter must run before QuaberelParameter is read, since it fills that object.
            configSettings.GetParameter();
            string sCollectionMethod = configSettings.QuaberelParameter.Method;

            // Only an exact match with AppMethod.GetBroadcast() selects the second option
            // (Items[1]). Any other value, including an empty one, selects the first.
            if (sCollectionMethod == AppMethod.GetBroadcast())
            {
                ultraOptionNetwork.CheckedItem = ultraOptionNetwork.Items[1];
            }
            else
            {
                ultraOptionNetwork.CheckedItem = ultraOptionNetwork.Items[0];
            }

            // Community, timeout, retries and connection range are the global defaults shown
            // whatever the method; each collection row carries its own SNMP values as well.
            this.TextSnmpCommunity.Text = configSettings.QuaberelParameter.Community;
            this.TextSnmpTimeout.Value = configSettings.QuaberelParameter.SnmpTimeout;
            this.TextSnmpRetries.Value = configSettings.QuaberelParameter.SnmpRetries;
            this.TextRangeConnection.Value = configSettings.QuaberelParameter.RangeConnection;

            // The method is checked a second time. Broadcast keeps only the chosen network card
            // name in sSelectedNetworkCardName, while the other mode fills the grid through
            // LoadCollections, which clears it again.
            if (sCollectionMethod == AppMethod.GetBroadcast())
            {
                sSelectedNetworkCardName = configSettings.QuaberelParameter.CardName;
            }
            else
            {
                LoadCollections();
            }
        }


        #endregion

        #region "Gestion des caractéristiques générales"
        /// <summary>
        /// Fills the general tab with language, identity fields, component versions, last run
        /// dates, MIB defaults and the visibility of the old URL restore button.
        /// </summary>
        private void LoadMainInformation()
        {
            QUABERELConfSettings configSettings = new QUABERELConfSettings(appTrace);
            sLanguage = configSettings.GetLanguage();
            int IndexLanguage = 0;
            // Maps the stored language code to the combo position: lngUS 0, lngFR 1, lngPT 2,
            // lngCH 3, lngES 4. Any other code, including an empty one, falls back to 0.
            switch (sLanguage)
            {
                case "lngUS":
                    IndexLanguage = 0;
                    break;
                case "lngFR":
                    IndexLanguage = 1;
                    break;
                case "lngPT":
                    IndexLanguage = 2;
                    break;
                case "lngCH":
                    IndexLanguage = 3;
                    break;
                case "lngES":
                    IndexLanguage = 4;
                    break;
                default:
                    IndexLanguage = 0;
                    break;
            }
            // Setting SelectedIndex beyond the combo's item count throws
            // ArgumentOutOfRangeException, so a combo with fewer entries than expected falls back
            // to the first entry.
            try
            {
                this.comboBoxLanguage.SelectedIndex = IndexLanguage;
            }
            catch
            {
                this.comboBoxLanguage.SelectedIndex = 0;
            }


            // These four values come from form fields that must already be set before this method
            // runs; nothing here reads them from configuration.
            this.TextCustomerName.Text = sCustomerName;
            this.TextServerName.Text = sServerName;
            this.TextAgentId.Text = sAgentId;
            this.TextPukCode.Text = sPukCode;

            // Version
            QUABERELVersions configVersions = new QUABERELVersions(appTrace);
            // GetVersions must run first to fill InterfaceVersion and ScanVersion.
            configVersions.GetVersions();
            this.TextVersionUI.Text = configVersions.InterfaceVersion;
            this.TextVersionScan.Text = configVersions.ScanVersion;

            // Last dates
            QUABERELConfLastDate configLastDates = new QUABERELConfLastDate(appTrace);
            // GetLastDates fills the LastDate... properties read below; each one is a date string.
            configLastDates.GetLastDates();
            string sLastDate = "";

            this.TextLastCommunication.Text = "";
            sLastDate = configLastDates.LastDateCommunication;
            // An empty string or "1900-01-01 00:00:00" means the step has never run, and the box
            // stays blank. A string that Convert.ToDateTime cannot parse is swallowed by the empty
            // catch, which also leaves the box blank. A valid date is shown in the current
            // culture's format.
            if (sLastDate != "" && sLastDate != "1900-01-01 00:00:00")
            {
                try
                {
                    this.TextLastCommunication.Text = Convert.ToDateTime(sLastDate).ToString();
                }
                catch
                {
                }
            }

            // The same rule, blank for empty, for the 1900 value or for bad input, applies to
            // discovery and to each date below.
            this.TextLastDiscovery.Text = "";
            sLastDate = configLastDates.LastDateDiscovery;
            if (sLastDate != "" && sLastDate != "1900-01-01 00:00:00")
            {
                try
                {
                    this.TextLastDiscovery.Text = Convert.ToDateTime(sLastDate).ToString();
                }
                catch
                {
                }
            }
            this.TextLastMeters.Text = "";
            sLastDate = configLastDates.LastDateMeter;
            if (sLastDate != "" && sLastDate != "1900-01-01 00:00:00")
            {
                try
                {
                    this.TextLastMeters.Text = Convert.ToDateTime(sLastDate).ToString();
                }
                catch
                {
                }
            }
            this.TextLastSupply.Text = "";
            sLastDate = configLastDates.LastDateSupply;
            if (sLastDate != "" && sLastDate != "1900-01-01 00:00:00")
            {
                try
                {
                    this.TextLastSupply.Text = Convert.ToDateTime(sLastDate).ToString();
                }
                catch
                {
                }
            }
            this.TextLastParts.Text = "";
            sLastDate = configLastDates.LastDatePart;
            if (sLastDate != "" && sLastDate != "1900-01-01 00:00:00")
            {
                try
                {
                    this.TextLastParts.Text = Convert.ToDateTime(sLastDate).ToString();
                }
                catch
                {
                }
            }
            this.TextLastAlert.Text = "";
            sLastDate = configLastDates.LastDateAlert;
            if (sLastDate != "" && sLastDate != "1900-01-01 00:00:00")
            {
                try
                {
                    this.TextLastAlert.Text = Convert.ToDateTime(sLastDate).ToString();
                }
                catch
                {
                }
            }
            this.TextLastUpdate.Text = "";
            sLastDate = configLastDates.LastDateUpdate;
            if (sLastDate != "" && sLastDate != "1900-01-01 00:00:00")
            {
                try
                {
                    this.TextLastUpdate.Text = Convert.ToDateTime(sLastDate).ToString();
                }
                catch
                {
                }
            }

            //MIB
            this.TextMibCommunity.Text = "public";
            // The MIB query fields always start with these fixed values, "public", 5000 and 2;
            // they are not read from configuration.
            this.TextMibTimeout.Text = "5000";
            this.TextMibRetries.Text = "2";

            // Ancienne URL sauvegardée lors de la mise à jour
            QUABERELConfAgent config = new QUABERELConfAgent(appTrace);
            // The date when an earlier server URL was saved decides whether that URL can still be
            // restored.
            DateTime oldUrlDate = config.GetOldUrlDate();
            // The button is hidden once the save is more than one month old. For example, a save
            // on March 10 checked on April 11 gives April 11 minus one month = March 11, which is
            // later than March 10, so the button is hidden.
            if (DateTime.Now.AddMonths(-1) > oldUrlDate)
            {
                // Le bouton n'est pas accessible après un mois
                this.ButtonRestoreOldUrl.Visible = false;
                // Passing null clears the tooltip as well as hiding the button.
                this.ultraToolTipManager1.SetUltraToolTip(this.ButtonRestoreOldUrl, null);
            }
            else
            {
                string OldUrlName = config.GetOldUrlName();
                // Even within the month, the button is shown only if a saved URL name exists.
                if (string.IsNullOrEmpty(OldUrlName))
                {
                    this.ButtonRestoreOldUrl.Visible = false;
                }
                else
                {
                    this.ButtonRestoreOldUrl.Visible = true;
                    // The old URL name is put into the localized tooltip message, so the user sees
                    // which address a restore would bring back.
                    string toolTipText = string.Format(QUABEREL.Properties.Resources.TipRestoreUrlMsg, OldUrlName);
                    var toolTipInfo = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo(toolTipText, Infragistics.Win.ToolTipImage.Default, QUABEREL.Properties.Resources.TipRestoreUrlTitle, Infragistics.Win.DefaultableBoolean.Default);
                    this.ultraToolTipManager1.SetUltraToolTip(this.ButtonRestoreOldUrl, toolTipInfo);
                }
            }



        }
        #endregion

        // Méthodes privées

        #region "Gestion des collections réseaux"
        private void LoadCollections()
        {
            // Liste des sites à collecter
            DatasourceCollection.Rows.Clear();

            // Clears and rebuilds the collections grid, one row per stored collection, then marks
            // the settings as unmodified.
            QUABERELConfSettings config = new QUABERELConfSettings(appTrace);

            // GetCollections fills config.QUABERELCollection, which the loop reads.
            config.GetCollections();


            // ObjectType gives the row kind: 0 is an address range, 1 a single address, 2 a host
            // name. Any other value leaves KeyType unset and adds nothing to the counters.
            foreach (IPCollection myCollection in config.QUABERELCollection)
            {
                Infragistics.Win.UltraWinDataSource.UltraDataRow myNewRow = this.DatasourceCollection.Rows.Add();
                if (myCollection.ObjectType == 0)
                {
                    myNewRow["KeyType"] = "range";
                    // A range adds the number of addresses between StartIp and EndIp, as computed
                    // by CalculateNumberRange, to NumberIp. A single address adds 1, and a host
                    // adds 1 to NumberHost. The counters are added to, not reset, here.
                    NumberIp += CalculateNumberRange(myCollection.StartIp, myCollection.EndIp);
                }
                if (myCollection.ObjectType == 1)
                {
                    myNewRow["KeyType"] = "ip";
                    NumberIp++;
                }
                if (myCollection.ObjectType == 2)
                {
                    myNewRow["KeyType"] = "host";
                    NumberHost++;
                }
                myNewRow["KeyFrom"] = myCollection.StartIp;
                // Only ranges have an end address; single addresses and hosts get an empty KeyTo
                // so the column never holds a stale value.
                if (myCollection.ObjectType == 0)
                {
                    myNewRow["KeyTo"] = myCollection.EndIp;
                }
                else
                {
                    myNewRow["KeyTo"] = "";
                }
                myNewRow["KeySnmpTimeout"] = myCollection.SnmpTimeout;
                myNewRow["KeySnmpRetries"] = myCollection.SnmpRetries;
                myNewRow["KeySnmpVersion"] = myCollection.SnmpVersion;

                // SNMP v3 rows store their credentials in a serialized SnmpSecurity value that
                // SeltaVo.DeserializeSnmpSecurity decodes. Their community column is blank because
                // v3 does not use one.
                if (myCollection.SnmpVersion == 3)
                {
                    QUABERELSnmpSecurity mySnmpSecurity = new QUABERELSnmpSecurity();
                    mySnmpSecurity = SeltaVo.DeserializeSnmpSecurity(myCollection.SnmpSecurity);
                    myNewRow["KeyCommunity"] = "";
                    myNewRow["KeyUserName"] = mySnmpSecurity.username;
                    myNewRow["KeyContext"] = mySnmpSecurity.contextname;
                    myNewRow["KeyAuthenticationAlgorithm"] = mySnmpSecurity.authentication;
                    myNewRow["KeyAuthenticationPassword"] = mySnmpSecurity.password1;
                    myNewRow["KeyEncryptionAlgorithm"] = mySnmpSecurity.protocol;
                    myNewRow["KeyEncryptionPassword"] = mySnmpSecurity.password2;

                    // Builds the summary column from the non-empty parts, skipping algorithms set
                    // to "None". For example, user "adm", no context, authentication "SHA" and
                    // protocol "None" give "SNMP v3, adm, SHA".
                    string sInfo = "SNMP v3";
                    if (!string.IsNullOrEmpty(mySnmpSecurity.username)) sInfo += ", " + mySnmpSecurity.username;
                    if (!string.IsNullOrEmpty(mySnmpSecurity.contextname)) sInfo += ", " + mySnmpSecurity.contextname;
                    if (!string.IsNullOrEmpty(mySnmpSecurity.authentication) && mySnmpSecurity.authentication != "None") sInfo += ", " + mySnmpSecurity.authentication;
                    if (!string.IsNullOrEmpty(mySnmpSecurity.protocol) && mySnmpSecurity.protocol != "None") sInfo += ", " + mySnmpSecurity.protocol;
                    myNewRow["KeyInfo"] = sInfo;
                }
                else
                {
                    // For v1 and v2 the community is used and all v3 credential columns are
                    // blanked.
                    myNewRow["KeyCommunity"] = myCollection.SnmpCommunity;
                    myNewRow["KeyUserName"] = "";
                    myNewRow["KeyContext"] = "";
                    myNewRow["KeyAuthenticationAlgorithm"] = "";
                    myNewRow["KeyAuthenticationPassword"] = "";
                    myNewRow["KeyEncryptionAlgorithm"] = "";
                    myNewRow["KeyEncryptionPassword"] = "";

                    // Only versions 1 and 2 get a summary here, so a version other than 1, 2 or 3
                    // leaves KeyInfo unset.
                    if (myCollection.SnmpVersion == 1) myNewRow["KeyInfo"] = "SNMP v1, " + myCollection.SnmpCommunity;
                    if (myCollection.SnmpVersion == 2) myNewRow["KeyInfo"] = "SNMP v2, " + myCollection.SnmpCommunity;
                }
                // The action and error columns start empty on every loaded row.
                myNewRow["KeyDelete"] = "";
                myNewRow["KeySettings"] = "";
                myNewRow["KeyWithError"] = string.Empty;
            }

            // The grid now matches the stored configuration, so the add-in-progress and modified
            // flags are cleared.
            this.isAddingCollection = false;
            this.isSettingsModified = false;
        }
        #endregion


        /// <summary>
        /// Detect if the FIPS is activated
        /// </summary>
        private bool DetectFIPS()
        {
            // Returns true unless the FIPS policy value reads "1", so true means FIPS is not
            // enforced. The result defaults to true when the key is missing or reading it fails.
            bool retVal = true;
            try
            {
                // The key is opened read-only (false), which is all that is needed to check the
                // policy.
                RegistryKey KeyFips = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\Control\Lsa\FIPSAlgorithmPolicy", false);
                if (KeyFips != null)
                {
                    // If the key exists but has no "Enabled" value, GetValue returns null and
                    // ToString throws; the catch below then keeps the result true.
                    string sFips = KeyFips.GetValue("Enabled").ToString();
                    if (sFips == "1")
                    {
                        retVal = false;
                    }
                }
            }
            catch
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Delete all .bak files in the given folder
        /// </summary>
        /// <param name="folder">Folder path</param>
        private void DeleteBakFiles(string folder)
        {
            try
            {
                // Returns early when the folder does not exist; an exception here is ignored and
                // the method goes on to the listing step.
                if (!Directory.Exists(folder)) return;
            }
            catch
            {
                // Nothing to do
            }
            try
            {
                // Directory.GetFiles with this pattern lists only the folder's top level;
                // subfolders are not searched.
                string[] fileBakEntries = Directory.GetFiles(folder, "*.bak");
                foreach (string fileName in fileBakEntries)
                {
                    // Each deletion has its own try, so a file that cannot be deleted does not
                    // stop the others.
                    try
                    {
                        FileHelper.DeleteFile(fileName);
                    }
                    catch
                    {
                        // Nothing to do
                    }
                }
            }
            catch
            {
                // Nothing to do
            }
        }
    }
}
