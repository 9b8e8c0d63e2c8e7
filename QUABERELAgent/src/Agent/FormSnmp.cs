/*
 * Edits SNMP connection settings in a modal dialog: the version (1, 2 or 3), a community string
 * for versions 1 and 2, and for version 3 a user name, authentication and privacy algorithms with
 * their passwords, and a context name. The constructor takes the current settings and fills the
 * combo lists. On Load, SetSnmpParameters pushes those settings into the controls, and picking a
 * version resizes the form and swaps which panel is shown. Each time the version 3 panel appears,
 * the algorithm choices are reloaded and any stored password is masked with a placeholder. OK
 * writes the controls back into the fields and closes with Yes, Cancel closes with No, and callers
 * read the outcome through the three getters.
 */
using Quaberel.DataCollectionIntelligence.Functions;
using QUABEREL.Agent.Messages;

namespace QUABEREL.Agent
{
    public partial class FormSnmp : Form
    {
        /// <summary>
        /// Placeholder shown instead of a stored password. OK compares the box against it, so an
        /// untouched box keeps the stored password rather than replacing it with asterisks; a typed
        /// password equal to this text is treated the same way.
        /// </summary>
        private readonly string defaultPassword = "**********";
        /// <summary>
        /// Holds the version 3 settings. OK writes the dialog's choices into it, and
        /// GetSnmpParameters returns it.
        /// </summary>
        private QUABERELSnmpSecurity quaberelSnmpSecurity = new QUABERELSnmpSecurity();
        /// <summary>
        /// Holds 1, 2 or 3. SetSnmpParameters maps these to combo indexes 0 to 2; any other value
        /// selects nothing there.
        /// </summary>
        private int SnmpVersion = 1;
        private string SnmpCommunity = "public";
        private string fileForLogo = string.Empty;
        /// <summary>
        /// Flags that are each 0 or 1 for each password box. Move is 1 while the box is editable
        /// for a new password; Click is 1 while it shows the placeholder for a stored one.
        /// </summary>
        private int ActionAuthenticationClick = 0;
        private int ActionAuthenticationMove = 0;
        private int ActionPrivacyClick = 0;
        private int ActionPrivacyMove = 0;

        public FormSnmp(QUABERELSnmpSecurity _quaberelSnmpSecurity, int _snmpVersion, string _snmpCommunity, string _fileForLogo)
        {
            quaberelSnmpSecurity = _quaberelSnmpSecurity;
            SnmpVersion = _snmpVersion;
            SnmpCommunity = _snmpCommunity;
            fileForLogo = _fileForLogo;

            // The fields are stored before the controls exist because the Load event, which fires
            // later, reads them through SetSnmpParameters.
            InitializeComponent();

            ComboSnmpVersion.Items.Clear();
            ComboSnmpVersion.Items.Add("SNMP 1");
            ComboSnmpVersion.Items.Add("SNMP 2");
            ComboSnmpVersion.Items.Add("SNMP 3");

            ComboboxAuthentication.Items.Clear();
            ComboboxAuthentication.Items.Add("None");
            ComboboxAuthentication.Items.Add("MD5");
            ComboboxAuthentication.Items.Add("SHA1");
            ComboboxAuthentication.Items.Add("SHA256");
            ComboboxAuthentication.Items.Add("SHA512");
            // Starts on "None"; when its value-changed handler runs, it clears and disables the
            // password box and the privacy controls.
            ComboboxAuthentication.SelectedIndex = 0;

            ComboboxPrivacy.Items.Clear();
            ComboboxPrivacy.Items.Add("None");
            ComboboxPrivacy.Items.Add("AES128");
            ComboboxPrivacy.Items.Add("AES192");
            ComboboxPrivacy.Items.Add("AES256");
            ComboboxPrivacy.Items.Add("DES");            
            ComboboxPrivacy.Items.Add("TripleDES");
            ComboboxPrivacy.SelectedIndex = 0;

            ultraLabel5.Text = Properties.Resources.EncryptionPassword;
        }

        private void ComboSnmpVersion_ValueChanged(object sender, EventArgs e)
        {
            // The form size scales with screen DPI: the width is 6 × DPI and the height is 2 × or
            // 4 × DPI. At 96 DPI that gives 576×192 for versions 1 and 2, and 576×384 for version
            // 3.
            int width = DeviceDpi;
            float m = 6;
            int _width = (int)Math.Round(width * m);
            switch (ComboSnmpVersion.SelectedIndex)
            {
                // Index 0, index 1 and no selection (-1) all get the community layout. An empty
                // community box is refilled with "public".
                case 0:
                case 1:
                default:
                    float height = 2;
                    Size = new Size(_width, (int)Math.Round(width * height));
                    if (string.IsNullOrEmpty(TextCommunity.Text)) TextCommunity.Text = "public";
                    PanelSnmpV3.Visible = false;
                    PanelSnmpV1.Visible = true;
                    break;

                case 2:
                    float height2 = 4;
                    Size = new Size(_width, (int)Math.Round(width * height2));
                    PanelSnmpV1.Visible = false;
                    // Showing the panel fires PanelSnmpV3_VisibleChanged, which reloads the
                    // algorithms and passwords from the stored settings, so unsaved version 3
                    // edits are replaced whenever the version is switched back to 3.
                    PanelSnmpV3.Visible = true;
                    break;
            }
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // No field is touched, so the getters still return the values given to the
            // constructor.
            DialogResult = DialogResult.No;
            Close();
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            switch (ComboSnmpVersion.SelectedIndex)
            {
                // Version 3 empties the community. A password is copied only when its algorithm is
                // not "None" and the box no longer shows the placeholder; otherwise the previous
                // password stays in the settings object.
                case 2:
                    SnmpVersion = 3;
                    SnmpCommunity = string.Empty;
                    quaberelSnmpSecurity.username = TextUserName.Text;
                    // The combo items are plain strings, so the cast yields the chosen algorithm
                    // name.
                    quaberelSnmpSecurity.authentication = (string)ComboboxAuthentication.Value;
                    if (quaberelSnmpSecurity.authentication != "None")
                    {
                        if (TextAuthenticationPassword.Text != defaultPassword)
                        {
                            quaberelSnmpSecurity.password1 = TextAuthenticationPassword.Text;
                        }
                    }
                    quaberelSnmpSecurity.protocol = (string)ComboboxPrivacy.Value;
                    if (quaberelSnmpSecurity.protocol != "None")
                    {
                        if (TextPrivacyPassword.Text != defaultPassword)
                        {
                            quaberelSnmpSecurity.password2 = TextPrivacyPassword.Text;
                        }
                    }
                    quaberelSnmpSecurity.contextname = TextContextName.Text;
                    break;

                default:
                    // Index 0 becomes version 1; index 1, and also -1 when nothing is selected,
                    // become version 2. All version 3 fields are then emptied.
                    SnmpVersion = ComboSnmpVersion.SelectedIndex == 0 ? 1 : 2;
                    SnmpCommunity = TextCommunity.Text;
                    quaberelSnmpSecurity.username = string.Empty;
                    quaberelSnmpSecurity.authentication = string.Empty;
                    quaberelSnmpSecurity.password1 = string.Empty;
                    quaberelSnmpSecurity.protocol = string.Empty;
                    quaberelSnmpSecurity.password2 = string.Empty;
                    quaberelSnmpSecurity.contextname = string.Empty;
                    break;
            }

            DialogResult = DialogResult.Yes;
            Close();
        }

        private void ComboboxAuthentication_ValueChanged(object sender, EventArgs e)
        {
            // Choosing no authentication also forces privacy back to index 0 and disables it, so
            // privacy is only selectable while an authentication algorithm is chosen.
            if (ComboboxAuthentication.Text == "None")
            {
                TextAuthenticationPassword.Text = string.Empty;
                TextAuthenticationPassword.Enabled = false;
                ComboboxPrivacy.SelectedIndex = 0;
                ComboboxPrivacy.Enabled = false;
                TextPrivacyPassword.Enabled = false;
            }
            else
            {
                TextAuthenticationPassword.Enabled = true;
                // Only an empty box is unlocked for a new password. A box showing the placeholder
                // for a stored password stays read-only.
                if (string.IsNullOrEmpty(TextAuthenticationPassword.Text))
                {
                    TextAuthenticationPassword.ReadOnly = false;
                    ManagementAuthenticationPassword(true);
                }
                ComboboxPrivacy.Enabled = true;
            }
        }

        private void ComboboxPrivacy_ValueChanged(object sender, EventArgs e)
        {
            if (ComboboxPrivacy.Text == "None")
            {
                TextPrivacyPassword.Text = string.Empty;
                TextPrivacyPassword.Enabled = false;
            }
            else
            {
                TextPrivacyPassword.Enabled = true;
                if (string.IsNullOrEmpty(TextPrivacyPassword.Text))
                {
                    TextPrivacyPassword.ReadOnly = false;
                    ManagementPrivacyPassword(true);
                }
            }
        }

        /// <summary>
        /// Maps the stored version to a combo index; the index change then runs
        /// ComboSnmpVersion_ValueChanged to lay out the form.
        /// </summary>
        private void SetSnmpParameters()
        {
            switch (SnmpVersion)
            {
                case 1:
                    ComboSnmpVersion.SelectedIndex = 0;
                    TextCommunity.Text = SnmpCommunity;
                    break;

                case 2:
                    ComboSnmpVersion.SelectedIndex = 1;
                    TextCommunity.Text = SnmpCommunity;
                    break;

                case 3:
                    ComboSnmpVersion.SelectedIndex = 2;
                    TextUserName.Text = quaberelSnmpSecurity.username;
                    TextContextName.Text = quaberelSnmpSecurity.contextname;

                    // These calls also cover the case where the panel was already visible, when no
                    // VisibleChanged event would fire.
                    AnalyseAuthentication();
                    AnalysePrivacy();
                    break;
            }
        }

        /// <summary>
        /// The three getters reflect the dialog's edits only after it closed with DialogResult.Yes.
        /// </summary>
        public QUABERELSnmpSecurity GetSnmpParameters()
        {
            return quaberelSnmpSecurity;
        }

        public int GetSnmpVersion()
        {
            return SnmpVersion;
        }

        public string GetSnmpCommunity()
        {
            return SnmpCommunity;
        }

        private void FormSnmp_Load(object sender, EventArgs e)
        {
            SetSnmpParameters();
        }

        /// <summary>
        /// Asks for confirmation. On Yes, it discards the placeholder and unlocks the
        /// authentication box so that a new password can be typed.
        /// </summary>
        private void ButtonPassword1See_Click(object sender, EventArgs e)
        {
            MessageYesNo messageYesNo = new MessageYesNo(Properties.Resources.AuthenticationPassword, Properties.Resources.AuthenticationPasswordClean, false, fileForLogo);
            DialogResult returnCode = messageYesNo.ShowDialog();
            if (returnCode == DialogResult.Yes)
            {
                TextAuthenticationPassword.Text = string.Empty;
                TextAuthenticationPassword.ReadOnly = false;
                ManagementAuthenticationPassword(true);
            }
        }

        private void ButtonPassword2See_Click(object sender, EventArgs e)
        {
            MessageYesNo messageYesNo = new MessageYesNo(Properties.Resources.EncryptionPassword, Properties.Resources.EncryptionPasswordClean, false, fileForLogo);
            DialogResult returnCode = messageYesNo.ShowDialog();
            if (returnCode == DialogResult.Yes)
            {
                TextPrivacyPassword.Text = string.Empty;
                TextPrivacyPassword.ReadOnly = false;
                ManagementPrivacyPassword(true);
            }
        }

        /// <summary>
        /// true sets Move to 1 and Click to 0; false does the reverse. Each test changes a flag
        /// only when it is not already at its target, so the end state is the same as a plain
        /// assignment.
        /// </summary>
        private void ManagementAuthenticationPassword(bool isCreating)
        {
            if (isCreating)
            {
                if (ActionAuthenticationMove == 0)
                {
                    ActionAuthenticationMove = 1;
                }

                if (ActionAuthenticationClick == 1)
                {
                    ActionAuthenticationClick = 0;
                }
            }
            else
            {
                if (ActionAuthenticationMove == 1)
                {
                    ActionAuthenticationMove = 0;
                }

                if (ActionAuthenticationClick == 0)
                {
                    ActionAuthenticationClick = 1;
                }
            }
        }

        private void ManagementPrivacyPassword(bool isCreating)
        {
            if (isCreating)
            {
                if (ActionPrivacyMove == 0)
                {
                    ActionPrivacyMove = 1;
                }

                if (ActionPrivacyClick == 1)
                {
                    ActionPrivacyClick = 0;
                }
            }
            else
            {
                if (ActionPrivacyMove == 1)
                {
                    ActionPrivacyMove = 0;
                }

                if (ActionPrivacyClick == 0)
                {
                    ActionPrivacyClick = 1;
                }
            }
        }

        /// <summary>
        /// On show, it reloads both algorithm rows from the settings. On hide, it clears both
        /// authentication flags and the privacy Move flag, but leaves the privacy Click flag as it
        /// was.
        /// </summary>
        private void PanelSnmpV3_VisibleChanged(object sender, EventArgs e)
        {
            if (PanelSnmpV3.Visible)
            {
                AnalyseAuthentication();
                AnalysePrivacy();
            }
            else
            {
                if (ActionAuthenticationMove == 1)
                {
                    ActionAuthenticationMove = 0;
                }

                if (ActionAuthenticationClick == 1)
                {
                    ActionAuthenticationClick = 0;
                }

                if (ActionPrivacyMove == 1)
                {
                    ActionPrivacyMove = 0;
                }
            }
        }

        /// <summary>
        /// Sets the combo to the stored algorithm name, then decides the box state. Example:
        /// authentication "SHA1" with password1 "secret" shows the placeholder read-only, so OK
        /// keeps "secret". An empty authentication string, as left after saving version 1 or 2, is
        /// not "None", so it takes the first branch with an empty, editable box.
        /// </summary>
        private void AnalyseAuthentication()
        {
            ComboboxAuthentication.Value = quaberelSnmpSecurity.authentication;
            if (quaberelSnmpSecurity.authentication != "None")
            {
                if (string.IsNullOrEmpty(quaberelSnmpSecurity.password1))
                {
                    TextAuthenticationPassword.Text = quaberelSnmpSecurity.password1;
                    TextAuthenticationPassword.ReadOnly = false;
                    ManagementAuthenticationPassword(true);
                }
                else
                {
                    TextAuthenticationPassword.Text = defaultPassword;
                    TextAuthenticationPassword.ReadOnly = true;
                    ManagementAuthenticationPassword(false);
                }
            }
            else
            {
                TextAuthenticationPassword.Text = quaberelSnmpSecurity.password1;
                TextAuthenticationPassword.ReadOnly = false;
                ManagementAuthenticationPassword(true);
            }
        }

        /// <summary>
        /// Mirrors AnalyseAuthentication for the privacy algorithm and password2.
        /// </summary>
        private void AnalysePrivacy()
        {
            ComboboxPrivacy.Value = quaberelSnmpSecurity.protocol;
            if (quaberelSnmpSecurity.protocol != "None")
            {
                if (string.IsNullOrEmpty(quaberelSnmpSecurity.password2))
                {
                    TextPrivacyPassword.Text = quaberelSnmpSecurity.password2;
                    TextPrivacyPassword.ReadOnly = false;
                    ManagementPrivacyPassword(true);
                }
                else
                {
                    TextPrivacyPassword.Text = defaultPassword;
                    TextPrivacyPassword.ReadOnly = true;
                    ManagementPrivacyPassword(false);
                }
            }
            else
            {
                TextPrivacyPassword.Text = quaberelSnmpSecurity.password2;
                TextPrivacyPassword.ReadOnly = false;
                ManagementPrivacyPassword(true);
            }
        }

        /// <summary>
        /// Each click flips the mask: '\x0' shows the text in clear, '*' hides it again.
        /// </summary>
        private void TextAuthenticationPassword_EditorButtonClick(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            if (TextAuthenticationPassword.PasswordChar == '*')
                TextAuthenticationPassword.PasswordChar = '\x0';
            else
                TextAuthenticationPassword.PasswordChar = '*';
        }

        private void TextPrivacyPassword_EditorButtonClick(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            if (TextPrivacyPassword.PasswordChar == '*')
                TextPrivacyPassword.PasswordChar = '\x0';
            else
                TextPrivacyPassword.PasswordChar = '*';
        }
    }
}
