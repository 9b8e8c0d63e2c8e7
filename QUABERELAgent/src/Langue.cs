using System.Collections.Generic;
using Infragistics.Win.Misc;

namespace QUABEREL
{
    /// <summary>
    /// Texts of the start-up dialogs (EULA, registration, proxy), by Words key. Only the English
    /// texts exist, so every LCID gets them.
    /// </summary>
    internal static class Langue
    {
        private static readonly Dictionary<Words, string> english = new Dictionary<Words, string>
        {
            { Words.StartMessage, "QUABEREL Agent" },
            { Words.CreateDatabaseFiles, "Creating the configuration files..." },
            { Words.InstallService, "Installing the service..." },
            { Words.UnInstallService, "Uninstalling the service..." },
            { Words.StartService, "Starting the service..." },
            { Words.StopService, "Stopping the service..." },
            { Words.WaitQuaberelManager, "Waiting for the QUABEREL Manager..." },
            { Words.CheckServerNameHttp, "Checking the server over HTTP..." },
            { Words.CheckServerNameHttps, "Checking the server over HTTPS..." },
            { Words.LabelQuaberelUrl, "QUABEREL server" },
            { Words.LabelPukCode, "PUK code" },
            { Words.LabelWarningHttps, "The server does not answer over HTTPS." },
            { Words.LabelWarningCommunication, "The server could not be reached." },
            { Words.ButtonActivate, "Activate" },
            { Words.ButtonCheck, "Check" },
            { Words.EULATitle, "License agreement" },
            { Words.ButtonAccept, "Accept" },
            { Words.ButtonCancel, "Cancel" },
            { Words.ErrorLoadingEula, "The license agreement could not be loaded." },
            { Words.LabelNoPukCode, "Enter the PUK code." },
            { Words.LabelError, "Error" },
            { Words.ButtonProxy, "Proxy" },
            { Words.FormProxyTitle, "Proxy settings" },
            { Words.ButtonSave, "Save" },
            { Words.CheckProxyHttp1, "Use HTTP 1.0" },
            { Words.CheckProxyUsed, "Use a proxy server" },
            { Words.LabelProxyServerName, "Proxy server" },
            { Words.LabelProxyServerPort, "Port" },
            { Words.CheckProxyUserAgent, "Send a user agent" },
            { Words.CheckProxyAuthentication, "Proxy with authentication" },
            { Words.GroupBoxProxyAuth, "Authentication" },
            { Words.LabelProxyDomain, "Domain" },
            { Words.LabelProxyLogin, "Login" },
            { Words.LabelProxyPassword, "Password" },
            { Words.LabelServiceStatus1, "The service is running." },
            { Words.LabelServiceStatus2, "The service is stopped." },
            { Words.LabelServiceStatus3, "The service is not installed." },
            { Words.LabelParameterUrl, "Server URL" },
            { Words.LabelParameterProtocol, "Protocol" },
            { Words.LabelParameterPuk, "PUK code" },
            { Words.LabelParameterDefault, "Default" },
            { Words.TextProxyServerName, "Name or address of the proxy server" },
            { Words.TextProxyServerPort, "Port of the proxy server" },
            { Words.TextProxyDomain, "Domain of the proxy account" },
            { Words.TextProxyLogin, "Login of the proxy account" },
            { Words.TextProxyPassword, "Password of the proxy account" },
            { Words.QuestionNotValidated, "The license agreement was not accepted. Quit?" },
            { Words.ActivationInProgress, "Activation in progress..." },
            { Words.ButtonClose, "Close" },
            { Words.LabelMessageSuccess, "The agent is registered." },
            { Words.LabelMessageRunAgent, "The agent can now be started." },
            { Words.LabelMessageActivate, "Enter the PUK code given for this site and click Activate." },
            { Words.LabelInvalidPukLength, "The PUK code is too short." },
            { Words.OK, "OK" },
            { Words.LabelAgentNotRegistered, "The agent is not registered." },
            { Words.LabelAgentConnectError, "The server could not be reached." },
            { Words.LabelInvalidPukCode, "The PUK code is not valid." },
            { Words.LabelAlreadyRegistered, "An agent is already registered with this PUK code." },
            { Words.LabelInvalidOther, "The registration failed." },
            { Words.Retour, "Back" },
            { Words.Quitter, "Quit" },
            { Words.LabelMessageOpenAgent, "Open the agent" },
            { Words.ButtonExit, "Exit" },
            { Words.StopSetup, "Stop the setup?" },
            { Words.MessageRetour, "Back" },
            { Words.NoProxyServerDetected, "No proxy server detected." },
            { Words.HelpUserAgent, "Some proxies only let requests with a user agent through." },
            { Words.Service, "Service" },
            { Words.RefreshService, "Refresh" },
            { Words.Communication, "Communication" },
            { Words.RefreshCommunication, "Refresh" },
            { Words.OpenProxySettings, "Proxy settings" },
            { Words.HelpPukCode, "The PUK code identifies the customer site this agent belongs to." },
            { Words.FIPSMessage, "FIPS mode is enabled on this computer: some SNMP v3 algorithms may not be available." },
            { Words.FIPSTitle, "FIPS" },
            { Words.ServiceHealthcheckFailedMessage, "The agent service does not answer." },
            { Words.PleaseLaunchAgainWithAdminRightsMessage, "Please start the agent again with administrator rights." },
        };

        public static string GetLocalizedString(Words word, int lcid)
        {
            return english.TryGetValue(word, out string text) ? text : word.ToString();
        }
    }

    /// <summary>
    /// Button looks shared by the dialogs.
    /// </summary>
    public static class ClassWindows
    {
        /// <summary>
        /// Secondary action: gray background, dark text.
        /// </summary>
        public static void DefineGrayButton(UltraButton button)
        {
            button.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            button.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        }

        /// <summary>
        /// Flat button with rounded corners.
        /// </summary>
        public static void DefineRoundedButton(UltraButton button)
        {
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            int radius = 8;
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            path.AddArc(0, 0, radius, radius, 180, 90);
            path.AddArc(button.Width - radius, 0, radius, radius, 270, 90);
            path.AddArc(button.Width - radius, button.Height - radius, radius, radius, 0, 90);
            path.AddArc(0, button.Height - radius, radius, radius, 90, 90);
            path.CloseFigure();
            button.Region = new Region(path);
        }
    }
}
