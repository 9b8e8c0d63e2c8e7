/*
 * Handles three panels of the agent's main form: schedule settings, the Windows service controls,
 * and the choice of network discovery method. Saving schedules copies six schedule sections from
 * their editor controls into the shared mySchedulers object, writes them to local configuration as
 * six typed entries plus a last-save timestamp, then sends the same values to the server through
 * ElmeFen and reports the outcome in a dialog. The service buttons use ServiceInstaller to
 * install, uninstall, start or stop the service named by sBelveRixName, then refresh the status
 * box and buttons through FunctionService. After that they rebuild both button tooltips from
 * whatever button text the status check left behind. Starting also waits for the service to write
 * a test result to the serviceResult file, and stopping also ends any QUABERELManager processes.
 */
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.ServiceProcess;
using System.Windows.Forms;
using QUABEREL.Agent.Classes;
using QUABEREL.Agent.Functions;
using QUABEREL.Agent.Messages;
using QUABEREL.Config;
using QUABEREL.Communication;

namespace QUABEREL.Agent
{
    using ElmeFen = QUABEREL.Communication.ElmeFen;
    using ServiceInstaller = QUABEREL.Update.ServiceInstaller;
    public partial class FormAgent : Form
    {
        /// <summary>
        /// Activation checkboxes, one for each schedule section except discovery.
        /// ClickButton_SaveSchedulers copies their Checked state into mySchedulers, while discovery
        /// is always saved as activated.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CheckScheduleAlert;

        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CheckScheduleParts;

        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CheckScheduleSupply;

        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CheckScheduleMeters;

        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CheckScheduleUpdate;

        /// <summary>
        /// Each schedule section has four editors, and the discovery controls begin here. The
        /// Interval and Weekly combos are read through the selected item's DataValue, the Time
        /// masked edit through its Value cast to DateTime, and the Value masked edit through its
        /// Text parsed as an integer.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraComboEditor ComboScheduleIntervalDiscovery;

        private Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit TextScheduleTimeDiscovery;

        private Infragistics.Win.UltraWinEditors.UltraComboEditor ComboScheduleWeeklyDiscovery;

        private Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit TextScheduleValueDiscovery;

        private Infragistics.Win.UltraWinEditors.UltraComboEditor ComboScheduleWeeklyUpdate;

        private Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit TextScheduleValueUpdate;

        private Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit TextScheduleTimeUpdate;

        private Infragistics.Win.UltraWinEditors.UltraComboEditor ComboScheduleIntervalUpdate;

        private Infragistics.Win.UltraWinEditors.UltraComboEditor ComboScheduleWeeklyAlert;

        private Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit TextScheduleValueAlert;

        private Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit TextScheduleTimeAlert;

        private Infragistics.Win.UltraWinEditors.UltraComboEditor ComboScheduleIntervalAlert;

        private Infragistics.Win.UltraWinEditors.UltraComboEditor ComboScheduleWeeklyParts;

        private Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit TextScheduleValueParts;

        private Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit TextScheduleTimeParts;

        private Infragistics.Win.UltraWinEditors.UltraComboEditor ComboScheduleIntervalParts;

        private Infragistics.Win.UltraWinEditors.UltraComboEditor ComboScheduleWeeklySupply;

        private Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit TextScheduleValueSupply;

        private Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit TextScheduleTimeSupply;

        private Infragistics.Win.UltraWinEditors.UltraComboEditor ComboScheduleIntervalSupply;

        private Infragistics.Win.UltraWinEditors.UltraComboEditor ComboScheduleWeeklyMeters;

        private Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit TextScheduleValueMeters;

        private Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit TextScheduleTimeMeters;

        private Infragistics.Win.UltraWinEditors.UltraComboEditor ComboScheduleIntervalMeters;

        /// <summary>
        /// Service panel controls. Every service handler passes all four of these to
        /// FunctionService.CheckServiceStatus, and then picks tooltips by comparing the two button
        /// texts with resource strings, so those texts act as the panel's state.
        /// </summary>
        private Infragistics.Win.Misc.UltraButton ButtonServiceRefresh;

        private Infragistics.Win.Misc.UltraButton ButtonServiceStart;

        private Infragistics.Win.Misc.UltraButton ButtonServiceInstall;

        private Infragistics.Win.UltraWinEditors.UltraTextEditor TextServiceStatus;

        /// <summary>
        /// Only one of these two group boxes is visible at a time; ultraOptionNetwork_ValueChanged
        /// swaps them when the discovery method changes.
        /// </summary>
        private Infragistics.Win.Misc.UltraGroupBox groupboxIPRange;

        private Infragistics.Win.Misc.UltraGroupBox groupboxBroadcast;

        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager1;

        /// <summary>
        /// Gets focus when the broadcast method is chosen, so the user can pick a network card
        /// next.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraComboEditor comboNetworkCard;

        /// <summary>
        /// Path of the file polled after the service is started. The start handler reads it for the
        /// test result and deletes it both before starting and after polling.
        /// </summary>
        public static string serviceResult;

        /// <summary>
        /// Static schedule model shared across the form. ClickButton_SaveSchedulers overwrites
        /// every field of all six sections on each save, then reads them back to build both the
        /// local configuration and the server message.
        /// </summary>
        public static QUABERELSchedulers mySchedulers;

        /// <summary>
        /// Saves schedules in three stages: controls into mySchedulers, mySchedulers into local
        /// configuration, then mySchedulers to the server. The local save happens outside the try
        /// block, so a failure while sending still leaves the configuration and the last-save date
        /// written.
        /// </summary>
        private void ClickButton_SaveSchedulers(object sender, EventArgs e)
        {
            DateTime ConvertedTime;

            // DetectSchedulerData returns true in every case, so this guard never ends the save
            // early.
            bool bResult = DetectSchedulerData();
            if (!bResult) { return; }

            //Discovery
            mySchedulers.scheduleDiscovery.bIsActivated = true;
            // With no combo selection, the interval is stored as an empty string rather than null.
            // The same rule applies to every Interval and Weekly combo below.
            mySchedulers.scheduleDiscovery.sInterval = ComboScheduleIntervalDiscovery.SelectedItem == null ? "" : ComboScheduleIntervalDiscovery.SelectedItem.DataValue.ToString();
            // Reset to 0 first, so an empty time editor saves 0 instead of keeping the value from
            // the previous save.
            mySchedulers.scheduleDiscovery.iStartTime = 0;
            if (TextScheduleTimeDiscovery.Value.ToString() != "")
            {
                ConvertedTime = (DateTime)TextScheduleTimeDiscovery.Value;
                // Stores the entered time as its DateTime tick count, in 100-nanosecond units. The
                // string round trip gives back the same long value that Ticks holds.
                mySchedulers.scheduleDiscovery.iStartTime = Convert.ToInt64(ConvertedTime.Ticks.ToString());
            }
            // An empty box saves 0. Non-numeric text makes int.Parse throw before the try block,
            // leaving mySchedulers partly updated and nothing written to configuration.
            mySchedulers.scheduleDiscovery.iValue = TextScheduleValueDiscovery.Text.Length == 0 ? 0 : int.Parse(TextScheduleValueDiscovery.Text);
            mySchedulers.scheduleDiscovery.sWeekly = ComboScheduleWeeklyDiscovery.SelectedItem == null ? "" : ComboScheduleWeeklyDiscovery.SelectedItem.DataValue.ToString();

            //Meters
            mySchedulers.scheduleMeters.bIsActivated = CheckScheduleMeters.Checked;
            mySchedulers.scheduleMeters.sInterval = ComboScheduleIntervalMeters.SelectedItem == null ? "" : ComboScheduleIntervalMeters.SelectedItem.DataValue.ToString();
            mySchedulers.scheduleMeters.iStartTime = 0;
            if (TextScheduleTimeMeters.Value.ToString() != "")
            {
                ConvertedTime = (DateTime)TextScheduleTimeMeters.Value;
                mySchedulers.scheduleMeters.iStartTime = Convert.ToInt64(ConvertedTime.Ticks.ToString());
            }
            mySchedulers.scheduleMeters.iValue = TextScheduleValueMeters.Text.Length == 0 ? 0 : int.Parse(TextScheduleValueMeters.Text);
            mySchedulers.scheduleMeters.sWeekly = ComboScheduleWeeklyMeters.SelectedItem == null ? "" : ComboScheduleWeeklyMeters.SelectedItem.DataValue.ToString();

            //Supply
            mySchedulers.scheduleSupply.bIsActivated = CheckScheduleSupply.Checked;
            mySchedulers.scheduleSupply.sInterval = ComboScheduleIntervalSupply.SelectedItem == null ? "" : ComboScheduleIntervalSupply.SelectedItem.DataValue.ToString();
            mySchedulers.scheduleSupply.iStartTime = 0;
            if (TextScheduleTimeSupply.Value.ToString() != "")
            {
                ConvertedTime = (DateTime)TextScheduleTimeSupply.Value;
                mySchedulers.scheduleSupply.iStartTime = Convert.ToInt64(ConvertedTime.Ticks.ToString());
            }
            mySchedulers.scheduleSupply.iValue = TextScheduleValueSupply.Text.Length == 0 ? 0 : int.Parse(TextScheduleValueSupply.Text);
            mySchedulers.scheduleSupply.sWeekly = ComboScheduleWeeklySupply.SelectedItem == null ? "" : ComboScheduleWeeklySupply.SelectedItem.DataValue.ToString();

            //Parts
            mySchedulers.scheduleParts.bIsActivated = CheckScheduleParts.Checked;
            mySchedulers.scheduleParts.sInterval = ComboScheduleIntervalParts.SelectedItem == null ? "" : ComboScheduleIntervalParts.SelectedItem.DataValue.ToString();
            mySchedulers.scheduleParts.iStartTime = 0;
            if (TextScheduleTimeParts.Value.ToString() != "")
            {
                ConvertedTime = (DateTime)TextScheduleTimeParts.Value;
                mySchedulers.scheduleParts.iStartTime = Convert.ToInt64(ConvertedTime.Ticks.ToString());
            }
            mySchedulers.scheduleParts.iValue = TextScheduleValueParts.Text.Length == 0 ? 0 : int.Parse(TextScheduleValueParts.Text);
            mySchedulers.scheduleParts.sWeekly = ComboScheduleWeeklyParts.SelectedItem == null ? "" : ComboScheduleWeeklyParts.SelectedItem.DataValue.ToString();

            //Alert
            mySchedulers.scheduleAlert.bIsActivated = CheckScheduleAlert.Checked;
            mySchedulers.scheduleAlert.sInterval = ComboScheduleIntervalAlert.SelectedItem == null ? "" : ComboScheduleIntervalAlert.SelectedItem.DataValue.ToString();
            mySchedulers.scheduleAlert.iStartTime = 0;
            if (TextScheduleTimeAlert.Value.ToString() != "")
            {
                ConvertedTime = (DateTime)TextScheduleTimeAlert.Value;
                mySchedulers.scheduleAlert.iStartTime = Convert.ToInt64(ConvertedTime.Ticks.ToString());
            }
            mySchedulers.scheduleAlert.iValue = TextScheduleValueAlert.Text.Length == 0 ? 0 : int.Parse(TextScheduleValueAlert.Text);
            mySchedulers.scheduleAlert.sWeekly = ComboScheduleWeeklyAlert.SelectedItem == null ? "" : ComboScheduleWeeklyAlert.SelectedItem.DataValue.ToString();

            //Update
            mySchedulers.scheduleUpdate.bIsActivated = CheckScheduleUpdate.Checked;
            mySchedulers.scheduleUpdate.sInterval = ComboScheduleIntervalUpdate.SelectedItem == null ? "" : ComboScheduleIntervalUpdate.SelectedItem.DataValue.ToString();
            mySchedulers.scheduleUpdate.iStartTime = 0;
            if (TextScheduleTimeUpdate.Value.ToString() != "")
            {
                ConvertedTime = (DateTime)TextScheduleTimeUpdate.Value;
                mySchedulers.scheduleUpdate.iStartTime = Convert.ToInt64(ConvertedTime.Ticks.ToString());
            }
            mySchedulers.scheduleUpdate.iValue = TextScheduleValueUpdate.Text.Length == 0 ? 0 : int.Parse(TextScheduleValueUpdate.Text);
            mySchedulers.scheduleUpdate.sWeekly = ComboScheduleWeeklyUpdate.SelectedItem == null ? "" : ComboScheduleWeeklyUpdate.SelectedItem.DataValue.ToString();

            //Save Settings
            QUABERELConfSchedulers quaberelConfSchedulers = new QUABERELConfSchedulers(appTrace);
            quaberelConfSchedulers.QuaberelSchedulers.Add(new QUABERELConfScheduler
            {
                SchedulerType = 1,
                SchedulerActivated = mySchedulers.scheduleDiscovery.bIsActivated,
                SchedulerInterval = mySchedulers.scheduleDiscovery.sInterval,
                SchedulerValue = mySchedulers.scheduleDiscovery.iValue,
                SchedulerStartTime = mySchedulers.scheduleDiscovery.iStartTime,
                SchedulerWeek = mySchedulers.scheduleDiscovery.sWeekly
            });
            quaberelConfSchedulers.QuaberelSchedulers.Add(new QUABERELConfScheduler
            {
                SchedulerType = 2,
                SchedulerActivated = mySchedulers.scheduleMeters.bIsActivated,
                SchedulerInterval = mySchedulers.scheduleMeters.sInterval,
                SchedulerValue = mySchedulers.scheduleMeters.iValue,
                SchedulerStartTime = mySchedulers.scheduleMeters.iStartTime,
                SchedulerWeek = mySchedulers.scheduleMeters.sWeekly
            });
            quaberelConfSchedulers.QuaberelSchedulers.Add(new QUABERELConfScheduler
            {
                SchedulerType = 3,
                SchedulerActivated = mySchedulers.scheduleSupply.bIsActivated,
                SchedulerInterval = mySchedulers.scheduleSupply.sInterval,
                SchedulerValue = mySchedulers.scheduleSupply.iValue,
                SchedulerStartTime = mySchedulers.scheduleSupply.iStartTime,
                SchedulerWeek = mySchedulers.scheduleSupply.sWeekly
            });
            quaberelConfSchedulers.QuaberelSchedulers.Add(new QUABERELConfScheduler
            {
                SchedulerType = 4,
                SchedulerActivated = mySchedulers.scheduleParts.bIsActivated,
                SchedulerInterval = mySchedulers.scheduleParts.sInterval,
                SchedulerValue = mySchedulers.scheduleParts.iValue,
                SchedulerStartTime = mySchedulers.scheduleParts.iStartTime,
                SchedulerWeek = mySchedulers.scheduleParts.sWeekly
            });
            quaberelConfSchedulers.QuaberelSchedulers.Add(new QUABERELConfScheduler
            {
                SchedulerType = 5,
                SchedulerActivated = mySchedulers.scheduleAlert.bIsActivated,
                SchedulerInterval = mySchedulers.scheduleAlert.sInterval,
                SchedulerValue = mySchedulers.scheduleAlert.iValue,
                SchedulerStartTime = mySchedulers.scheduleAlert.iStartTime,
                SchedulerWeek = mySchedulers.scheduleAlert.sWeekly
            });
            quaberelConfSchedulers.QuaberelSchedulers.Add(new QUABERELConfScheduler
            {
                SchedulerType = 6,
                SchedulerActivated = mySchedulers.scheduleUpdate.bIsActivated,
                SchedulerInterval = mySchedulers.scheduleUpdate.sInterval,
                SchedulerValue = mySchedulers.scheduleUpdate.iValue,
                SchedulerStartTime = mySchedulers.scheduleUpdate.iStartTime,
                SchedulerWeek = mySchedulers.scheduleUpdate.sWeekly
            });
            // Writes all six entries built above in a single call.
            quaberelConfSchedulers.SetSchedulers();

            DateTime dateNow = DateTime.Now;
            // Rebuilds the current time from its parts to drop the sub-second fraction. For
            // example, 14:03:27.845 becomes 14:03:27, and this trimmed value is the one sent to
            // the server.
            DateTime dateLastSave = new DateTime(dateNow.Year, dateNow.Month, dateNow.Day, dateNow.Hour, dateNow.Minute, dateNow.Second);
            // The same instant as text at whole-second precision, for example "2024-01-05
            // 14:03:27", stored locally under key 7.
            string textDate = dateNow.ToString("yyyy-MM-dd HH:mm:ss");

            QUABERELConfLastDate quaberelConfLastDate = new QUABERELConfLastDate(appTrace);
            quaberelConfLastDate.SetLastDate(7, textDate);

            try
            {
                //Send Settings
                ElmeFen elmeFen = new ElmeFen(appTrace);
                elmeFen.discoveryActivated = mySchedulers.scheduleDiscovery.bIsActivated;
                elmeFen.discoveryInterval = Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetInterval(mySchedulers.scheduleDiscovery.sInterval);
                elmeFen.discoveryValue = (mySchedulers.scheduleDiscovery.iValue);
                elmeFen.discoveryStartTime = (mySchedulers.scheduleDiscovery.iStartTime);
                elmeFen.discoveryWeek = Quaberel.DataCollectionIntelligence.Functions.AppDays.GetDay(mySchedulers.scheduleDiscovery.sWeekly);
                elmeFen.metersActivated = mySchedulers.scheduleMeters.bIsActivated;
                elmeFen.metersInterval = Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetInterval(mySchedulers.scheduleMeters.sInterval);
                elmeFen.metersValue = (mySchedulers.scheduleMeters.iValue);
                elmeFen.metersStartTime = (mySchedulers.scheduleMeters.iStartTime);
                elmeFen.metersWeek = Quaberel.DataCollectionIntelligence.Functions.AppDays.GetDay(mySchedulers.scheduleMeters.sWeekly);
                elmeFen.supplyActivated = mySchedulers.scheduleSupply.bIsActivated;
                elmeFen.supplyInterval = Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetInterval(mySchedulers.scheduleSupply.sInterval);
                elmeFen.supplyValue = (mySchedulers.scheduleSupply.iValue);
                elmeFen.supplyStartTime = (mySchedulers.scheduleSupply.iStartTime);
                elmeFen.supplyWeek = Quaberel.DataCollectionIntelligence.Functions.AppDays.GetDay(mySchedulers.scheduleSupply.sWeekly);
                elmeFen.partsActivated = mySchedulers.scheduleParts.bIsActivated;
                elmeFen.partsInterval = Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetInterval(mySchedulers.scheduleParts.sInterval);
                elmeFen.partsValue = (mySchedulers.scheduleParts.iValue);
                elmeFen.partsStartTime = (mySchedulers.scheduleParts.iStartTime);
                elmeFen.partsWeek = Quaberel.DataCollectionIntelligence.Functions.AppDays.GetDay(mySchedulers.scheduleParts.sWeekly);
                elmeFen.alertActivated = mySchedulers.scheduleAlert.bIsActivated;
                elmeFen.alertInterval = Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetInterval(mySchedulers.scheduleAlert.sInterval);
                elmeFen.alertValue = (mySchedulers.scheduleAlert.iValue);
                elmeFen.alertStartTime = (mySchedulers.scheduleAlert.iStartTime);
                elmeFen.alertWeek = Quaberel.DataCollectionIntelligence.Functions.AppDays.GetDay(mySchedulers.scheduleAlert.sWeekly);
                elmeFen.updateActivated = mySchedulers.scheduleUpdate.bIsActivated;
                elmeFen.updateInterval = Quaberel.DataCollectionIntelligence.Functions.AppInterval.GetInterval(mySchedulers.scheduleUpdate.sInterval);
                elmeFen.updateValue = (mySchedulers.scheduleUpdate.iValue);
                elmeFen.updateStartTime = (mySchedulers.scheduleUpdate.iStartTime);
                elmeFen.updateWeek = Quaberel.DataCollectionIntelligence.Functions.AppDays.GetDay(mySchedulers.scheduleUpdate.sWeekly);
                elmeFen.dateLastSave = dateLastSave;
                // Sends everything to the server using activeServer, sAgentId and sPukCode. An
                // exception from this call, or from any conversion above, goes to the catch block
                // and produces the error dialog instead of the success one.
                elmeFen.SetSchedulers(activeServer, sAgentId, sPukCode);

                // The third argument selects the dialog style: 1 for the success dialog here, 2
                // for the error dialog below.
                MessageOK messageOK = new MessageOK(Properties.Resources.MsgSave01, Properties.Resources.MsgSave04, 1, fileForLogo);
                messageOK.ShowDialog();
                messageOK.Dispose();
            }
            catch (Exception ex)
            {
                // Any exception is handled the same way: the user sees the generic save-schedulers
                // error and the message text does not appear in the dialog.
                string sMessage = ex.Message;
                MessageOK messageOK = new MessageOK(Properties.Resources.ErrorTitle, Properties.Resources.ErrorSaveSchedulers, 2, fileForLogo);
                messageOK.ShowDialog();
                messageOK.Dispose();
            }
        }

        /// <summary>
        /// Validation hook for the schedule editors. It returns true in every case.
        /// </summary>
        private bool DetectSchedulerData()
        {
            return true;
        }

        /// <summary>
        /// Chooses install or uninstall by comparing the button text with the ButtonInstall
        /// resource, so the text set by the last status check decides the action.
        /// </summary>
        private void ClickButton_ServiceInstall(object sender, EventArgs e)
        {
            if (ButtonServiceInstall.Text == Properties.Resources.ButtonInstall)
            {
                Cursor = Cursors.WaitCursor;
                ServiceInstaller.Install(sBelveRixExe, "BelveRix.install.log");
                // Refreshes the panel right after install, then waits for the service to report
                // Stopped, then refreshes again so the buttons match the settled state.
                FunctionService.CheckServiceStatus(sBelveRixName, TextServiceStatus, ButtonServiceInstall, ButtonServiceStart, ButtonServiceRefresh);
                FunctionService.WaitForServiceStatus(sBelveRixName, ServiceControllerStatus.Stopped);
                FunctionService.CheckServiceStatus(sBelveRixName, TextServiceStatus, ButtonServiceInstall, ButtonServiceStart, ButtonServiceRefresh);
                Cursor = Cursors.Default;
            }
            else
            {
                Cursor = Cursors.WaitCursor;
                // Uninstall does not wait for a target status; the panel is refreshed once.
                ServiceInstaller.Uninstall(sBelveRixExe, "BelveRix.install.log");
                FunctionService.CheckServiceStatus(sBelveRixName, TextServiceStatus, ButtonServiceInstall, ButtonServiceStart, ButtonServiceRefresh);
                Cursor = Cursors.Default;
            }

            // Tooltips are rebuilt after the status check because they depend on the new button
            // texts. If a text matches neither resource, the tooltip keeps an empty title and
            // message.
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ButtonToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, "", Infragistics.Win.DefaultableBoolean.Default);
            if (ButtonServiceInstall.Text == Properties.Resources.ButtonInstall)
            {
                ButtonToolTipInfo1.ToolTipText = Properties.Resources.TipServiceInstallMsg;
                ButtonToolTipInfo1.ToolTipTitle = Properties.Resources.TipServiceTitle;
            }
            if (ButtonServiceInstall.Text == Properties.Resources.ButtonUninstall)
            {
                ButtonToolTipInfo1.ToolTipText = Properties.Resources.TipServiceUninstallMsg;
                ButtonToolTipInfo1.ToolTipTitle = Properties.Resources.TipServiceTitle;
            }
            ultraToolTipManager1.SetUltraToolTip(ButtonServiceInstall, ButtonToolTipInfo1);

            // Same choice for the start button, based on whether its text is ButtonStart or
            // ButtonStop.
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ButtonToolTipInfo2 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, "", Infragistics.Win.DefaultableBoolean.Default);
            if (ButtonServiceStart.Text == Properties.Resources.ButtonStart)
            {
                ButtonToolTipInfo2.ToolTipText = Properties.Resources.TipServiceStartMsg;
                ButtonToolTipInfo2.ToolTipTitle = Properties.Resources.TipServiceTitle;
            }
            if (ButtonServiceStart.Text == Properties.Resources.ButtonStop)
            {
                ButtonToolTipInfo2.ToolTipText = Properties.Resources.TipServiceStopMsg;
                ButtonToolTipInfo2.ToolTipTitle = Properties.Resources.TipServiceTitle;
            }
            ultraToolTipManager1.SetUltraToolTip(ButtonServiceStart, ButtonToolTipInfo2);
        }

        /// <summary>
        /// Starts or stops the service depending on whether the button text equals ButtonStart.
        /// Both branches end by rebuilding the two tooltips from the refreshed button texts.
        /// </summary>
        private void ClickButton_ServiceStart(object sender, EventArgs e)
        {
            if (ButtonServiceStart.Text == Properties.Resources.ButtonStart)
            {
                // Removes any result left from an earlier start, so the polling loop below can
                // only see a file written after this start.
                if (File.Exists(serviceResult)) { File.Delete(serviceResult); }

                Cursor = Cursors.WaitCursor;
                ServiceInstaller.StartService(sBelveRixName);
                FunctionService.CheckServiceStatus(sBelveRixName, TextServiceStatus, ButtonServiceInstall, ButtonServiceStart, ButtonServiceRefresh);
                // Waits for the Running status and refreshes again, so the buttons show the
                // running state before the result polling begins.
                FunctionService.WaitForServiceStatus(sBelveRixName, ServiceControllerStatus.Running);
                FunctionService.CheckServiceStatus(sBelveRixName, TextServiceStatus, ButtonServiceInstall, ButtonServiceStart, ButtonServiceRefresh);

                string sMessage = string.Empty;
                int iCounterTime = 0;
                bool bServiceOK = false;
                // Polls at most 20 times with a one-second sleep, about 20 seconds in all. It runs
                // on the form's thread, which stays blocked for that time while the wait cursor
                // shows.
                while (iCounterTime < 20)
                {
                    if (File.Exists(serviceResult))
                    {
                        string sServiceResult = File.ReadAllText(serviceResult);
                        // Only these two exact texts set a message. A file with any other content
                        // still ends the loop, but sMessage stays empty and no dialog is shown.
                        if (sServiceResult == "QUABEREL Test OK")
                        {
                            sMessage = Properties.Resources.TestComm06;
                            bServiceOK = true;
                        }
                        if (sServiceResult == "QUABEREL Test KO")
                        {
                            sMessage = Properties.Resources.TestComm07;
                            bServiceOK = false;
                        }
                        break;
                    }
                    //Wait 1 second
                    System.Threading.Thread.Sleep(1000);
                    iCounterTime++;
                }
                // Deletes the result file after reading so the next start begins without one.
                if (File.Exists(serviceResult)) { File.Delete(serviceResult); }

                Cursor = Cursors.Default;

                // No dialog appears when the file never showed up within the 20 tries or held
                // unrecognised text. bServiceOK then chooses between the success dialog (style 1)
                // and the failure dialog (style 3).
                if (sMessage != string.Empty)
                {
                    if (bServiceOK)
                    {
                        MessageOK messageOK = new MessageOK(Properties.Resources.TestComm05, Properties.Resources.TestComm08, 1, fileForLogo);
                        messageOK.ShowDialog();
                        messageOK.Dispose();
                    }
                    else
                    {
                        MessageOK messageOK = new MessageOK(Properties.Resources.TestComm05, Properties.Resources.TestComm09, 3, fileForLogo);
                        messageOK.ShowDialog();
                        messageOK.Dispose();
                    }
                }
            }
            else
            {
                Cursor = Cursors.WaitCursor;
                // Stops the service, refreshes the panel, waits for the Stopped status and
                // refreshes again.
                ServiceInstaller.StopService(sBelveRixName);
                FunctionService.CheckServiceStatus(sBelveRixName, TextServiceStatus, ButtonServiceInstall, ButtonServiceStart, ButtonServiceRefresh);
                FunctionService.WaitForServiceStatus(sBelveRixName, ServiceControllerStatus.Stopped);
                FunctionService.CheckServiceStatus(sBelveRixName, TextServiceStatus, ButtonServiceInstall, ButtonServiceStart, ButtonServiceRefresh);

                // After the service stops, every running QUABERELManager process is ended.
                System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName("QUABERELManager");
                if (processes.Length != 0)
                {
                    foreach (System.Diagnostics.Process process in processes)
                    {
                        // With elevated rights the process is killed directly; otherwise
                        // KillProcessWithElevatedRightsRequest is called with the process name,
                        // once for each matching process found.
                        if (QUABEREL.Agent.Services.ElevatedRightsChecker.isElevated())
                        {
                            process.Kill();
                        }
                        else
                        {
                            KillProcessWithElevatedRightsRequest(process.ProcessName);
                        }
                    }
                }

                Cursor = Cursors.Default;
            }

            // Same tooltip rebuild as in the install handler, using the texts left by the last
            // status check.
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ButtonToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, "", Infragistics.Win.DefaultableBoolean.Default);
            if (ButtonServiceInstall.Text == Properties.Resources.ButtonInstall)
            {
                ButtonToolTipInfo1.ToolTipText = Properties.Resources.TipServiceInstallMsg;
                ButtonToolTipInfo1.ToolTipTitle = Properties.Resources.TipServiceTitle;
            }
            if (ButtonServiceInstall.Text == Properties.Resources.ButtonUninstall)
            {
                ButtonToolTipInfo1.ToolTipText = Properties.Resources.TipServiceUninstallMsg;
                ButtonToolTipInfo1.ToolTipTitle = Properties.Resources.TipServiceTitle;
            }
            ultraToolTipManager1.SetUltraToolTip(ButtonServiceInstall, ButtonToolTipInfo1);

            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ButtonToolTipInfo2 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, "", Infragistics.Win.DefaultableBoolean.Default);
            if (ButtonServiceStart.Text == Properties.Resources.ButtonStart)
            {
                ButtonToolTipInfo2.ToolTipText = Properties.Resources.TipServiceStartMsg;
                ButtonToolTipInfo2.ToolTipTitle = Properties.Resources.TipServiceTitle;
            }
            if (ButtonServiceStart.Text == Properties.Resources.ButtonStop)
            {
                ButtonToolTipInfo2.ToolTipText = Properties.Resources.TipServiceStopMsg;
                ButtonToolTipInfo2.ToolTipTitle = Properties.Resources.TipServiceTitle;
            }
            ultraToolTipManager1.SetUltraToolTip(ButtonServiceStart, ButtonToolTipInfo2);
        }

        /// <summary>
        /// Re-reads the service status into the panel and then rebuilds both tooltips from the
        /// resulting button texts.
        /// </summary>
        private void ClickButton_ServiceRefresh(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            FunctionService.CheckServiceStatus(sBelveRixName, TextServiceStatus, ButtonServiceInstall, ButtonServiceStart, ButtonServiceRefresh);
            Cursor = Cursors.Default;

            // The tooltips must follow the status check; built earlier they would describe the
            // button texts as they were before the refresh.
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ButtonToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, "", Infragistics.Win.DefaultableBoolean.Default);
            if (ButtonServiceInstall.Text == Properties.Resources.ButtonInstall)
            {
                ButtonToolTipInfo1.ToolTipText = Properties.Resources.TipServiceInstallMsg;
                ButtonToolTipInfo1.ToolTipTitle = Properties.Resources.TipServiceTitle;
            }
            if (ButtonServiceInstall.Text == Properties.Resources.ButtonUninstall)
            {
                ButtonToolTipInfo1.ToolTipText = Properties.Resources.TipServiceUninstallMsg;
                ButtonToolTipInfo1.ToolTipTitle = Properties.Resources.TipServiceTitle;
            }
            ultraToolTipManager1.SetUltraToolTip(ButtonServiceInstall, ButtonToolTipInfo1);

            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ButtonToolTipInfo2 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("", Infragistics.Win.ToolTipImage.Default, "", Infragistics.Win.DefaultableBoolean.Default);
            if (ButtonServiceStart.Text == Properties.Resources.ButtonStart)
            {
                ButtonToolTipInfo2.ToolTipText = Properties.Resources.TipServiceStartMsg;
                ButtonToolTipInfo2.ToolTipTitle = Properties.Resources.TipServiceTitle;
            }
            if (ButtonServiceStart.Text == Properties.Resources.ButtonStop)
            {
                ButtonToolTipInfo2.ToolTipText = Properties.Resources.TipServiceStopMsg;
                ButtonToolTipInfo2.ToolTipTitle = Properties.Resources.TipServiceTitle;
            }
            ultraToolTipManager1.SetUltraToolTip(ButtonServiceStart, ButtonToolTipInfo2);
        }

        /// <summary>
        /// Shows the IP range group when the checked option's DataValue equals
        /// AppMethod.GetRange(). Any other value shows the broadcast group.
        /// </summary>
        private void ultraOptionNetwork_ValueChanged(object sender, EventArgs e)
        {
            if (sender == null) { return; }

            // The sender is cast to UltraOptionSet, so this handler is meant to be wired only to
            // an option set.
            string sValue = ((Infragistics.Win.UltraWinEditors.UltraOptionSet)sender).CheckedItem.DataValue.ToString();
            if (sValue == Quaberel.DataCollectionIntelligence.Functions.AppMethod.GetRange())
            {
                groupboxBroadcast.Visible = false;
                groupboxIPRange.Visible = true;
            }
            else
            {
                groupboxIPRange.Visible = false;
                groupboxBroadcast.Visible = true;
                // Moves focus to the network card combo when switching to the broadcast layout.
                comboNetworkCard.Focus();
            }
        }

        /// <summary>
        /// Handler for the settings save button; the work is done by SaveSettings.
        /// </summary>
        private void ClickButton_SaveSettings(object sender, EventArgs e)
        {
            bool bResult = SaveSettings();
        }
    }
}
