/*
 * Event handlers and helpers for the agent form. Password fields are shown, hidden or cleared
 * according to the privacy choice and the editor buttons, and type keys are mapped to resource
 * text. Two helpers start shell processes with the "runas" verb: one kills a process by name and
 * waits for it, and the other relaunches an executable and then ends the current process. Disposal
 * releases components and calls HookEvents with false.
 */
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using QUABEREL.Agent.Messages;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Resources;
using System.Runtime;
using System.ServiceProcess;
using System.Windows.Forms;

namespace QUABEREL.Agent
{
    /// <summary>
    /// Summary description for Form.
    /// </summary>
    public partial class FormAgent : Form
    {
        private void ComboboxPrivacy_ValueChanged(object sender, System.EventArgs e)
        { 
            // Choosing "None" clears and disables the privacy password so no stale value is kept;
            // any other choice re-enables the box but leaves it empty.
            if (ComboboxPrivacy.Text == "None")
            {
                TextPrivacyPassword.Text = String.Empty;
                TextPrivacyPassword.Enabled = false;
            }
            else
            {
                TextPrivacyPassword.Enabled = true;
            }
        }
        
        private void ComboProtocol_ValueChanged(object sender, System.EventArgs e)
        {
        }

        private String GetTypeText(String selectedType)
        {
            // Any key other than "range", "ip" or "host", including null, returns an empty string.
            if (selectedType == "range")
                return Properties.Resources.TypeValueRange;
            else if (selectedType == "ip")
                return Properties.Resources.TypeValueIP;
            else if (selectedType == "host")
                return Properties.Resources.TypeValueHost;
            return "";
        }

        private void KillProcessWithElevatedRightsRequest(String processName)
        {

            // The "runas" verb needs UseShellExecute set to true. Null becomes empty, double
            // quotes are stripped and ".exe" is appended, so "foo" gives /IM "foo.exe" /F.
            ProcessStartInfo proc = new ProcessStartInfo
            {
                WindowStyle = ProcessWindowStyle.Hidden,
                FileName = "taskkill.exe ",
                UseShellExecute = true,
                Verb = "runas",
                Arguments = "/IM \"" + (processName ?? String.Empty).Replace("\"", String.Empty) + ".exe\" /F",
            };

            // Exceptions from Process.Start, such as a refused elevation prompt, are not caught
            // here and reach the caller.
            Process p = Process.Start(proc);

            // Blocks the UI thread until taskkill finishes, so callers can rely on the process
            // being stopped afterwards.
            p.WaitForExit();
        }
        private void ultraExplorerBar1_ItemClick_1(object sender, ItemEventArgs e)
        {

        }

        private void DatagridCollection_InitializeLayout_1(object sender, InitializeLayoutEventArgs e)
        {
        }

        private void RestartWithElevatedPrivileges(CultureInfo ci)
        {
            // Starts the executable found under pathAbsolute with "runas", so it asks for
            // elevation.
            ProcessStartInfo proc = new ProcessStartInfo
            {
                FileName = QUABEREL.Agent.FormAgent.pathAbsolute
				+ "\\" + "LansaVo.exe",
                UseShellExecute = true,
                Verb = "runas"
            };


            try
            {
                Process.Start(proc);
            }
            catch (Exception)
            {
                // The message is localized with the LCID of the given culture.
                QUABEREL.Agent.Messages.MessageOK mErr = new QUABEREL.Agent.Messages.MessageOK(Properties.Resources.AppTitle,
                                Langue.GetLocalizedString(Words.PleaseLaunchAgainWithAdminRightsMessage, ci.LCID), 2, this.fileForLogo);

                mErr.StartPosition = FormStartPosition.CenterScreen;
                mErr.ShowDialog();
                mErr.Dispose();
				System.Windows.Forms.Application.Exit();
            }
            // Reached whether or not the start succeeded, so the current instance always ends with
            // exit code -1.
            Environment.Exit(-1);
        }

        private void TextAuthenticationPassword_EditorButtonClick(object sender, EditorButtonEventArgs e)
        {

            // Switches between '*' and (char)0, which shows plain text. Any other mask becomes
            // '*'.
            if (TextAuthenticationPassword.PasswordChar == '*')
            {
                TextAuthenticationPassword.PasswordChar = (char)0;
            }
            else
                TextAuthenticationPassword.PasswordChar = '*';

        }

        private void TextPrivacyPassword_EditorButtonClick(object sender, EditorButtonEventArgs e)
        {
            // Same toggle as the authentication password.
            if (TextPrivacyPassword.PasswordChar == '*')
            {
                TextPrivacyPassword.PasswordChar = (char)0;
            }
            else
                TextPrivacyPassword.PasswordChar = '*';
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Runs only for explicit disposal, after the components are released.
                HookEvents(false);
            }
            base.Dispose(disposing);
        }
    }
}
