/*
 * Drives a Windows service panel: CheckServiceStatus reads whether the named service is installed
 * and its current state, then sets a status text and the captions and enabled state of three
 * buttons. WaitForServiceStatus polls the service until it reaches a given state or about thirty
 * seconds pass. It returns nothing, so the controls reflect the real state only after
 * CheckServiceStatus runs again.
 */
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using QUABEREL.Functions;
using QUABEREL.Properties;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;

namespace QUABEREL.Agent.Functions
{
  public class FunctionService
  {
    //------------------------------------------------------------------------------
    public static void CheckServiceStatus(string sServiceName,
      UltraTextEditor      ctrlText, 
      UltraButton          button1, 
      UltraButton          button2,
      UltraButton          button3)
    {
      bool bFound = BelveRixs.ServiceIsInstalled(sServiceName);

      // button3 is the refresh button in every outcome; its Tag holds the resource key name rather
      // than the translated caption, so the Tag stays the same whatever language the caption is
      // in.
      button3.Enabled = true;
      button3.Text    = Resources.ButtonRefresh;
      button3.Tag     = "ButtonRefresh";

      // Not installed: button1 offers Install, while button2 shows Start but stays disabled until
      // the service exists.
      if (!bFound)
      {
        ctrlText.Text  = Resources.ServiceNotInstalled;
        button1.Text   = Resources.ButtonInstall;
        button2.Text   = Resources.ButtonStart;
        button1.Enabled = true;
        button2.Enabled = false;
      }
      else
      {
        ServiceStatus eStatus = BelveRixs.CheckServiceStatus(sServiceName);
        switch (eStatus)
        {
          // Running: only Stop is enabled; uninstall stays disabled, so the service has to be
          // stopped before it can be removed.
          case ServiceStatus.Running:
            ctrlText.Text   = Resources.ServiceRunning;
            button1.Text    = Resources.ButtonUninstall;
            button2.Text    = Resources.ButtonStop;
            button1.Enabled = false;
            button2.Enabled = true;
            break;
          // Pending, paused and unrecognised states disable both buttons and leave only refresh;
          // button2 shows Stop for StartPending but Start for every other such state.
          case ServiceStatus.StartPending:
            ctrlText.Text   = Resources.ServiceStartPending;
            button1.Text    = Resources.ButtonUninstall;
            button2.Text    = Resources.ButtonStop;
            button1.Enabled = false;
            button2.Enabled = false;
            break;
          // Stopped is the only state in which both Uninstall and Start are enabled.
          case ServiceStatus.Stopped:
            ctrlText.Text   = Resources.ServiceStopped;
            button1.Text    = Resources.ButtonUninstall;
            button2.Text    = Resources.ButtonStart;
            button1.Enabled = true;
            button2.Enabled = true;
            break;
          case ServiceStatus.StopPending:
            ctrlText.Text   = Resources.ServiceStopPending;
            button1.Text    = Resources.ButtonUninstall;
            button2.Text    = Resources.ButtonStart;
            button1.Enabled = false;
            button2.Enabled = false;
            break;
          case ServiceStatus.Paused:
            ctrlText.Text   = Resources.ServicePaused;
            button1.Text    = Resources.ButtonUninstall;
            button2.Text    = Resources.ButtonStart;
            button1.Enabled = false;
            button2.Enabled = false;
            break;
          case ServiceStatus.PausePending:
            ctrlText.Text   = Resources.ServicePausePending;
            button1.Text    = Resources.ButtonUninstall;
            button2.Text    = Resources.ButtonStart;
            button1.Enabled = false;
            button2.Enabled = false;
            break;
          case ServiceStatus.ContinuePending:
            ctrlText.Text   = Resources.ServiceContinuePending;
            button1.Text    = Resources.ButtonUninstall;
            button2.Text    = Resources.ButtonStart;
            button1.Enabled = false;
            button2.Enabled = false;
            break;
          default:
            ctrlText.Text   = Resources.ServiceUnknown;
            button1.Text    = Resources.ButtonUninstall;
            button2.Text    = Resources.ButtonStart;
            button1.Enabled = false;
            button2.Enabled = false;
            break;
        }
      } 
    }
  
    //------------------------------------------------------------------------------
    public static void WaitForServiceStatus(string sServiceName, ServiceControllerStatus iStatus)
    {
      // The status is checked before sleeping, so a state already reached returns at once;
      // otherwise there are up to 30 checks one second apart, after which the method returns
      // silently even if the state never matched.
      for (short retry = 0; retry < 30; retry++)
      {
        ServiceControllerStatus iStatusInstall = BelveRixs.GetServiceStatus(sServiceName);
        if (iStatusInstall == iStatus) break;

        Thread.Sleep(1000);
        // DoEvents keeps the window painting and responsive during the wait, but it also lets
        // other UI event handlers run inside this loop.
        Application.DoEvents();
      } 
    }
  }
}
