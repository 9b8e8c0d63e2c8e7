/*
 * Drives the agent form's navigation: clicks on the left explorer bar's groups and items hide
 * every tab, then show the one that matches the key. InitializeUI sets the bar up and hooks its
 * events through HookEvents. Leaving the settings group with unsaved edits first asks to save or
 * reload them. Tool items show the combined configuration text, the EULA, an update check or a
 * download. The language combo stores the choice, switches the UI culture and reruns Translation,
 * while the MIB walk buttons copy options into form fields and start or cancel a background
 * worker.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using QUABEREL.Config;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinGrid;
using Quaberel.DataCollectionIntelligence.Functions;
using QUABEREL.Agent.Messages;
using QUABEREL.Agent;

using System.ServiceProcess;
using System.Globalization;
using System.Threading;
using Microsoft.Win32;
using Quaberel.DataCollectionIntelligence;
using QUABEREL.Properties;


namespace QUABEREL.Agent
{
  public partial class FormAgent : Form
  {
    /// <summary>
    /// Scans items in order and returns the index of the first whose DataValue text equals
    /// sSearchText exactly, or -1 when none matches or the combo has no items; with items "lngUS"
    /// and "lngFR", searching "lngFR" returns 1.
    /// </summary>
    private int SearchComboByDataValue(UltraComboEditor myControl, string sSearchText)
    {
      int nSearchedIndex = -1;
      for (int i = 0; i < myControl.Items.Count; i++)
      {
        if (myControl.Items[i].DataValue.ToString() == sSearchText)
        {
          nSearchedIndex = i;
          break;
        }
      }
      return nSearchedIndex;
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      // Set the maximum fly out size of the Navigation Pane to take up
      // half of the width of the form.
      Size newMaxFlyoutSize = ultraExplorerBar1.NavigationPaneFlyoutMaximumSize;
      // Only the width changes and the height keeps its current maximum, so a form 1000 pixels
      // wide allows a flyout up to 500 pixels wide.
      newMaxFlyoutSize.Width = Width / 2;
      ultraExplorerBar1.NavigationPaneFlyoutMaximumSize = newMaxFlyoutSize;
    }

    private void InitializeUI()
    {
      //Set the NavigationPaneExpansionThreshold of the UltraExplorerBar control located on the left side of the form, based on the large image size.

      ultraExplorerBar1.NavigationPaneExpansionThreshold = ultraExplorerBar1.ImageSizeLarge.Width;
      // Runs after the threshold is set, so the handlers are attached only once the bar is
      // configured.
      HookEvents(true);
    }

    private void HookEvents(bool hook)
    {
      try
      {
        if (hook)
        {
          ultraExplorerBar1.SelectedGroupChanged += new SelectedGroupChangedEventHandler(ultraExplorerBar1_SelectedGroupChanged);
          ultraExplorerBar1.ItemClick += new ItemClickEventHandler(ultraExplorerBar1_ItemClick);
          // GroupClick goes to the same handler as SelectedGroupChanged, so a click on a group
          // also runs the group switch logic.
          ultraExplorerBar1.GroupClick += new GroupClickEventHandler(ultraExplorerBar1_SelectedGroupChanged);
        }
        else
        {

          // Removing by method group detaches the same delegates that the hook branch added.
          ultraExplorerBar1.SelectedGroupChanged -= ultraExplorerBar1_SelectedGroupChanged;
          ultraExplorerBar1.ItemClick -= ultraExplorerBar1_ItemClick;
          ultraExplorerBar1.GroupClick -= ultraExplorerBar1_SelectedGroupChanged;
        }
      }
      catch
      {
      }
    }

    private void ultraExplorerBar1_SelectedGroupChanged(object sender, GroupEventArgs e)
    {
      if (e.Group != null)
      {

        // The tools group has no tab of its own, so the current tab stays shown and its items are
        // handled in ItemClick.
        if (e.Group.Key == "KeyTools") return;
        bool operationOk = false;
        // The prompt appears only when edits are pending and the target is another group, so going
        // to the settings group never asks.
        if (isSettingsModified && e.Group.Key != "KeySettings")
        {
          MessageYesNo msgBoxConfirmSettings = new MessageYesNo(Resources.MsgSaveSettingsTitle, Resources.MsgSaveSettingsQuestion, false, fileForLogo);

          DialogResult res = msgBoxConfirmSettings.ShowDialog();

          if (res == DialogResult.Yes)
          {
            // If saving fails, the handler calls itself with the settings group to show the
            // settings tab again. Since that target is KeySettings, the prompt is skipped and the
            // call cannot repeat. Only the tab changes here, because the call does not select the
            // group in the bar.
            operationOk = SaveSettings();
            if (!operationOk)
            {
              msgBoxConfirmSettings.Dispose();
              msgBoxConfirmSettings = null;
              //Back to Settings group
              GroupEventArgs group = new GroupEventArgs(ultraExplorerBar1.Groups["KeySettings"]);
              ultraExplorerBar1_SelectedGroupChanged(ultraExplorerBar1, group);
              return;
            }
          }
          else
          {
            // Any answer other than Yes reloads the stored settings, which drops the unsaved
            // edits.
            LoadSettings();
          }
          msgBoxConfirmSettings.Dispose();
          msgBoxConfirmSettings = null;
        }

        // A group key that no case matches leaves every tab hidden.
        HideAllPanels();

        switch (e.Group.Key)
        {
          case "KeyInformation":
            // Information is reloaded each time this group is entered, before its tab is shown.
            LoadMainInformation();
            TabControlApp.Tabs["TabInformation"].Visible = true;
            break;

          case "KeyCommunication":
            //Communication setup
            TabControlApp.Tabs["TabCommunication"].Visible = true;
            break;

          case "KeySettings":
            TabControlApp.Tabs["TabSettings"].Visible = true;
            break;

          case "KeySchedulers":
            TabControlApp.Tabs["TabSchedulers"].Visible = true;
            break;

          case "KeyService":
            TabControlApp.Tabs["TabService"].Visible = true;
            break;

          case "KeyMibwalk":
            TabControlApp.Tabs["TabMibwalk"].Visible = true;
            break;
        }
      }
    } // ultraExplorerBar1_SelectedGroupChanged

    private void ultraExplorerBar1_ItemClick(object sender, ItemEventArgs e)
    {
      if (e.Item != null)
      {
        Console.WriteLine(e.Item.Key);

        // These three items open a dialog or start an action without a tab, so the tab already
        // visible stays in place.
        if (e.Item.Key != "KeyEula" && e.Item.Key != "KeyUpdate" && e.Item.Key != "KeyQUABERELTools")
        {
          HideAllPanels();
        }

        switch (e.Item.Key)
        {
          case "KeyMibwalk":
            TabControlApp.Tabs["TabMibwalk"].Visible = true;
            TextMibIpAddress2.Focus();
            break;

          case "KeyConfigFile":
            // The box is cleared and the sections are then appended in a fixed order, one config
            // object each. Each object is built with the form's trace.
            txtConfigFile.Text = "";

            //Agent configuration
            QUABERELConfAgent myConfigAgent = new QUABERELConfAgent(appTrace);
            txtConfigFile.Text += myConfigAgent.GetServerConfigurationAsText();

            //Proxy configuration
            QUABERELConfProxy myConfigProxy = new QUABERELConfProxy(appTrace);
            txtConfigFile.Text += myConfigProxy.GetProxyConfigurationAsText();

            //Communication configuration
            QUABERELConfSettings myConfigSettings = new QUABERELConfSettings(appTrace);
            txtConfigFile.Text += myConfigSettings.GetCommunicationConfigurationAsText();

            //Schedulers configuration
            QUABERELConfSchedulers myConfigSchedulers = new QUABERELConfSchedulers(appTrace);
            txtConfigFile.Text += myConfigSchedulers.GetSchedulerConfigurationAsText();

            //Last Date configuration
            QUABERELConfLastDate myConfigLastDate = new QUABERELConfLastDate(appTrace);
            txtConfigFile.Text += myConfigLastDate.GetLastDateConfigurationAsText();

            //IP configuration
            QUABERELConfIPs myConfigIPs = new QUABERELConfIPs(appTrace);
            txtConfigFile.Text += myConfigIPs.GetConfigurationAsText();

            //QUABERELScan configuration
            QUABERELConfOperations myConfigOperations = new QUABERELConfOperations(appTrace);
            txtConfigFile.Text += myConfigOperations.GetOperationConfigurationAsText();

            TabControlApp.Tabs["TabConfigFile"].Visible = true;
            break;



          case "KeyUpdate":
            CheckForUpdate();
            break;

          case "KeyEula":
            // When the EULA file is missing, the item is hidden so it is not offered again.
            if (File.Exists(fileForEula))
            {
              MessageEula messageBox = new MessageEula(false, fileForLogo);
              messageBox.DisplayInformation(fileForEula);
              messageBox.ShowDialog();
              messageBox.Dispose();
              messageBox = null;
            }
            else
            {
              //Remove EULA menu
              ultraExplorerBar1.Groups["KeyTools"].Items["KeyEula"].Visible = false;
            }
            break;

          case "KeyQUABERELTools":
            DownloadQUABERELTools();
            break;

        }
      }
    } //ultraExplorerBar1_ItemClick

    /// <summary>
    /// Covers seven tabs, and every navigation path calls this before it shows a tab. A new tab
    /// must be added here, or it stays visible when the user switches.
    /// </summary>
    private void HideAllPanels()
    {
      TabControlApp.Tabs["TabInformation"].Visible = false;
      TabControlApp.Tabs["TabCommunication"].Visible = false;
      TabControlApp.Tabs["TabSettings"].Visible = false;
      TabControlApp.Tabs["TabSchedulers"].Visible = false;
      TabControlApp.Tabs["TabService"].Visible = false;
      TabControlApp.Tabs["TabMibwalk"].Visible = false;
      TabControlApp.Tabs["TabConfigFile"].Visible = false;
    }

    private void ValueChanged_ComboLanguage(object sender, EventArgs e)
    {
      // isLaunched makes the handler ignore value changes until it is set, and it is also cleared
      // around Translation so that changes made during retranslation don't re-enter here.
      if (!isLaunched) return;
      try
      {
        string sLanguage = ((UltraComboEditor)sender).SelectedItem.DataValue.ToString();
        QUABERELConfSettings myConfig = new QUABERELConfSettings(appTrace);
        // The chosen code is saved before the culture is applied.
        myConfig.SetLanguage(sLanguage);

        // Codes with no case fall back to the same culture as "lngUS".
        CultureInfo ci = new CultureInfo(0x409);

        switch (sLanguage)
        {
          case "lngUS":
            ci = new CultureInfo(0x409);
            break;

          case "lngFR":
            ci = new CultureInfo(0x40C);
            break;

          case "lngPT":
            ci = new CultureInfo(0x816);
            break;

          case "lngCH":
            ci = new CultureInfo(0x804);
            break;
          case "lngES":
            ci = new CultureInfo(0x40A);
            break;

          default:
            ci = new CultureInfo(0x409);
            break;
        }
        // Only the calling thread's UI culture is changed, and Translation then runs on this
        // thread.
        Thread.CurrentThread.CurrentUICulture = ci;

        Cursor = Cursors.WaitCursor;
        isLaunched = false;
        Translation();
        isLaunched = true;
        Cursor = Cursors.Default;
      }
      catch (Exception msgError)
      {
        string sMsgError = msgError.Message;
      }
    } //ValueChanged_ComboLanguage





    private void ClickButton_RunMibwalk(object sender, EventArgs e)
    {
      try
      {
        //Get options
        mibWalkIP = TextMibIpAddress2.stringIP;
        if (mibWalkIP == "0.0.0.0") return;

        tsDevices.Text = "";
        tsDevices.Visible = true;

        mibIsCancel = false;
        mibCommunityName = TextMibCommunity.Text;
        // An empty community string falls back to "public".
        if (mibCommunityName == string.Empty) mibCommunityName = "public";
        mibTimeOut = (int)TextMibTimeout.Value;
        mibRetries = (int)TextMibRetries.Value;

        // The run button is swapped for the cancel button while the walk is in progress.
        ButtonRunMibwalk.Visible = false;
        ButtonCancelMibwalk.Visible = true;

        // The options are stored in form fields first, so they are set before the worker starts.
        // If the worker is already busy, RunWorkerAsync throws and the catch below shows the
        // error.
        bwMibWalk.RunWorkerAsync();
        return;
      }
      catch (Exception msgError)
      {
        appTrace.Write(TypeTrace.traceWrite, "RunMibwalk failed : " + msgError.ToString());
        MessageOK msgBoxErr = new MessageOK(Resources.ErrorTitle, msgError.Message, 3, fileForLogo);
        msgBoxErr.ShowDialog();
        msgBoxErr.Dispose();
      }
      finally
      {

      }
    } //ClickButton_RunMibwalk


    private void ClickButton_CancelMibwalk(object sender, EventArgs e)
    {
      // The flag is raised before the busy check, so it is set even when the worker is not
      // running.
      mibIsCancel = true;
      //Cancel MibWalk
      try
      {
        if (bwMibWalk.IsBusy)
        {
          // CancelAsync only requests cancellation by setting CancellationPending, and it throws
          // if the worker does not support cancellation. That case reaches the catch below.
          bwMibWalk.CancelAsync();
        }
      }
      catch (Exception msgError)
      {
        appTrace.Write(TypeTrace.traceWrite, "Cancelmibwalk failed : " + msgError.ToString());
        MessageOK msgBoxErr = new MessageOK(Resources.ErrorTitle, msgError.Message, 3, fileForLogo);
        msgBoxErr.ShowDialog();
        msgBoxErr.Dispose();
      }
    } //ClickButton_CancelMibwalk
  }
}
