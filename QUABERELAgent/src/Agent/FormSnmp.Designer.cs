namespace QUABEREL.Agent
{
    partial class FormSnmp
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form
        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance111 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance110 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton();
            Infragistics.Win.Appearance appearance116 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance117 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton2 = new Infragistics.Win.UltraWinEditors.EditorButton();
            Infragistics.Win.Appearance appearance114 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance115 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance113 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance112 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSnmp));
            ultraFormManager1 = new Infragistics.Win.UltraWinForm.UltraFormManager(components);
            FormSnmp_Fill_Panel = new Infragistics.Win.Misc.UltraPanel();
            ButtonCancel = new Infragistics.Win.Misc.UltraButton();
            PanelSnmpV3 = new Infragistics.Win.Misc.UltraPanel();
            ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
            ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            TextContextName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            TextPrivacyPassword = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ComboboxPrivacy = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            TextAuthenticationPassword = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ComboboxAuthentication = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            TextUserName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            PanelSnmpV1 = new Infragistics.Win.Misc.UltraPanel();
            TextCommunity = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ultraLabel7 = new Infragistics.Win.Misc.UltraLabel();
            ButtonOK = new Infragistics.Win.Misc.UltraButton();
            ComboSnmpVersion = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            _FormSnmp_UltraFormManager_Dock_Area_Left = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            _FormSnmp_UltraFormManager_Dock_Area_Right = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            _FormSnmp_UltraFormManager_Dock_Area_Top = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            _FormSnmp_UltraFormManager_Dock_Area_Bottom = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            ((System.ComponentModel.ISupportInitialize)ultraFormManager1).BeginInit();
            FormSnmp_Fill_Panel.ClientArea.SuspendLayout();
            FormSnmp_Fill_Panel.SuspendLayout();
            PanelSnmpV3.ClientArea.SuspendLayout();
            PanelSnmpV3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)TextContextName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)TextPrivacyPassword).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ComboboxPrivacy).BeginInit();
            ((System.ComponentModel.ISupportInitialize)TextAuthenticationPassword).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ComboboxAuthentication).BeginInit();
            ((System.ComponentModel.ISupportInitialize)TextUserName).BeginInit();
            PanelSnmpV1.ClientArea.SuspendLayout();
            PanelSnmpV1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)TextCommunity).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ComboSnmpVersion).BeginInit();
            SuspendLayout();
            // 
            // ultraFormManager1
            // 
            ultraFormManager1.Form = this;
            // 
            // FormSnmp_Fill_Panel
            // 
            // 
            // FormSnmp_Fill_Panel.ClientArea
            // 
            FormSnmp_Fill_Panel.ClientArea.Controls.Add(ButtonCancel);
            FormSnmp_Fill_Panel.ClientArea.Controls.Add(PanelSnmpV3);
            FormSnmp_Fill_Panel.ClientArea.Controls.Add(PanelSnmpV1);
            FormSnmp_Fill_Panel.ClientArea.Controls.Add(ButtonOK);
            FormSnmp_Fill_Panel.ClientArea.Controls.Add(ComboSnmpVersion);
            resources.ApplyResources(FormSnmp_Fill_Panel, "FormSnmp_Fill_Panel");
            FormSnmp_Fill_Panel.Name = "FormSnmp_Fill_Panel";
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(ButtonCancel, "ButtonCancel");
            ButtonCancel.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
            ButtonCancel.Name = "ButtonCancel";
            ButtonCancel.ShowFocusRect = false;
            ButtonCancel.ShowOutline = false;
            ButtonCancel.Click += ButtonCancel_Click;
            // 
            // PanelSnmpV3
            // 
            // 
            // PanelSnmpV3.ClientArea
            // 
            PanelSnmpV3.ClientArea.Controls.Add(ultraLabel6);
            PanelSnmpV3.ClientArea.Controls.Add(ultraLabel5);
            PanelSnmpV3.ClientArea.Controls.Add(ultraLabel4);
            PanelSnmpV3.ClientArea.Controls.Add(ultraLabel3);
            PanelSnmpV3.ClientArea.Controls.Add(ultraLabel2);
            PanelSnmpV3.ClientArea.Controls.Add(TextContextName);
            PanelSnmpV3.ClientArea.Controls.Add(TextPrivacyPassword);
            PanelSnmpV3.ClientArea.Controls.Add(ComboboxPrivacy);
            PanelSnmpV3.ClientArea.Controls.Add(TextAuthenticationPassword);
            PanelSnmpV3.ClientArea.Controls.Add(ComboboxAuthentication);
            PanelSnmpV3.ClientArea.Controls.Add(TextUserName);
            PanelSnmpV3.ClientArea.Controls.Add(ultraLabel1);
            resources.ApplyResources(PanelSnmpV3, "PanelSnmpV3");
            PanelSnmpV3.Name = "PanelSnmpV3";
            PanelSnmpV3.VisibleChanged += PanelSnmpV3_VisibleChanged;
            // 
            // ultraLabel6
            // 
            resources.ApplyResources(appearance111, "appearance111");
            resources.ApplyResources(appearance111.FontData, "appearance111.FontData");
            appearance111.ForceApplyResources = "FontData|";
            ultraLabel6.Appearance = appearance111;
            resources.ApplyResources(ultraLabel6, "ultraLabel6");
            ultraLabel6.Name = "ultraLabel6";
            // 
            // ultraLabel5
            // 
            resources.ApplyResources(appearance110, "appearance110");
            resources.ApplyResources(appearance110.FontData, "appearance110.FontData");
            appearance110.ForceApplyResources = "FontData|";
            ultraLabel5.Appearance = appearance110;
            resources.ApplyResources(ultraLabel5, "ultraLabel5");
            ultraLabel5.Name = "ultraLabel5";
            // 
            // ultraLabel4
            // 
            resources.ApplyResources(appearance19, "appearance19");
            resources.ApplyResources(appearance19.FontData, "appearance19.FontData");
            appearance19.ForceApplyResources = "FontData|";
            ultraLabel4.Appearance = appearance19;
            resources.ApplyResources(ultraLabel4, "ultraLabel4");
            ultraLabel4.Name = "ultraLabel4";
            // 
            // ultraLabel3
            // 
            resources.ApplyResources(appearance18, "appearance18");
            resources.ApplyResources(appearance18.FontData, "appearance18.FontData");
            appearance18.ForceApplyResources = "FontData|";
            ultraLabel3.Appearance = appearance18;
            resources.ApplyResources(ultraLabel3, "ultraLabel3");
            ultraLabel3.Name = "ultraLabel3";
            // 
            // ultraLabel2
            // 
            resources.ApplyResources(appearance17, "appearance17");
            resources.ApplyResources(appearance17.FontData, "appearance17.FontData");
            appearance17.ForceApplyResources = "FontData|";
            ultraLabel2.Appearance = appearance17;
            resources.ApplyResources(ultraLabel2, "ultraLabel2");
            ultraLabel2.Name = "ultraLabel2";
            // 
            // TextContextName
            // 
            resources.ApplyResources(TextContextName, "TextContextName");
            TextContextName.Name = "TextContextName";
            // 
            // TextPrivacyPassword
            // 
            appearance116.Image = Properties.Resources.password_hidden;
            resources.ApplyResources(appearance116.FontData, "appearance116.FontData");
            resources.ApplyResources(appearance116, "appearance116");
            appearance116.ForceApplyResources = "FontData|";
            editorButton1.Appearance = appearance116;
            appearance117.Image = Properties.Resources.password_displayed;
            resources.ApplyResources(appearance117.FontData, "appearance117.FontData");
            resources.ApplyResources(appearance117, "appearance117");
            appearance117.ForceApplyResources = "FontData|";
            editorButton1.PressedAppearance = appearance117;
            TextPrivacyPassword.ButtonsRight.Add(editorButton1);
            resources.ApplyResources(TextPrivacyPassword, "TextPrivacyPassword");
            TextPrivacyPassword.Name = "TextPrivacyPassword";
            TextPrivacyPassword.PasswordChar = '*';
            TextPrivacyPassword.EditorButtonClick += TextPrivacyPassword_EditorButtonClick;
            // 
            // ComboboxPrivacy
            // 
            ComboboxPrivacy.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(ComboboxPrivacy, "ComboboxPrivacy");
            ComboboxPrivacy.Name = "ComboboxPrivacy";
            ComboboxPrivacy.ValueChanged += ComboboxPrivacy_ValueChanged;
            // 
            // TextAuthenticationPassword
            // 
            appearance114.Image = Properties.Resources.password_hidden;
            resources.ApplyResources(appearance114.FontData, "appearance114.FontData");
            resources.ApplyResources(appearance114, "appearance114");
            appearance114.ForceApplyResources = "FontData|";
            editorButton2.Appearance = appearance114;
            appearance115.Image = Properties.Resources.password_displayed;
            resources.ApplyResources(appearance115.FontData, "appearance115.FontData");
            resources.ApplyResources(appearance115, "appearance115");
            appearance115.ForceApplyResources = "FontData|";
            editorButton2.PressedAppearance = appearance115;
            TextAuthenticationPassword.ButtonsRight.Add(editorButton2);
            resources.ApplyResources(TextAuthenticationPassword, "TextAuthenticationPassword");
            TextAuthenticationPassword.Name = "TextAuthenticationPassword";
            TextAuthenticationPassword.PasswordChar = '*';
            TextAuthenticationPassword.EditorButtonClick += TextAuthenticationPassword_EditorButtonClick;
            // 
            // ComboboxAuthentication
            // 
            ComboboxAuthentication.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(ComboboxAuthentication, "ComboboxAuthentication");
            ComboboxAuthentication.Name = "ComboboxAuthentication";
            ComboboxAuthentication.ValueChanged += ComboboxAuthentication_ValueChanged;
            // 
            // TextUserName
            // 
            resources.ApplyResources(appearance16, "appearance16");
            resources.ApplyResources(appearance16.FontData, "appearance16.FontData");
            appearance16.ForceApplyResources = "FontData|";
            TextUserName.Appearance = appearance16;
            resources.ApplyResources(TextUserName, "TextUserName");
            TextUserName.Name = "TextUserName";
            // 
            // ultraLabel1
            // 
            resources.ApplyResources(appearance15, "appearance15");
            resources.ApplyResources(appearance15.FontData, "appearance15.FontData");
            appearance15.ForceApplyResources = "FontData|";
            ultraLabel1.Appearance = appearance15;
            resources.ApplyResources(ultraLabel1, "ultraLabel1");
            ultraLabel1.Name = "ultraLabel1";
            // 
            // PanelSnmpV1
            // 
            // 
            // PanelSnmpV1.ClientArea
            // 
            PanelSnmpV1.ClientArea.Controls.Add(TextCommunity);
            PanelSnmpV1.ClientArea.Controls.Add(ultraLabel7);
            resources.ApplyResources(PanelSnmpV1, "PanelSnmpV1");
            PanelSnmpV1.Name = "PanelSnmpV1";
            // 
            // TextCommunity
            // 
            resources.ApplyResources(appearance113, "appearance113");
            resources.ApplyResources(appearance113.FontData, "appearance113.FontData");
            appearance113.ForceApplyResources = "FontData|";
            TextCommunity.Appearance = appearance113;
            resources.ApplyResources(TextCommunity, "TextCommunity");
            TextCommunity.Name = "TextCommunity";
            // 
            // ultraLabel7
            // 
            resources.ApplyResources(appearance112, "appearance112");
            resources.ApplyResources(appearance112.FontData, "appearance112.FontData");
            appearance112.ForceApplyResources = "FontData|";
            ultraLabel7.Appearance = appearance112;
            resources.ApplyResources(ultraLabel7, "ultraLabel7");
            ultraLabel7.Name = "ultraLabel7";
            // 
            // ButtonOK
            // 
            resources.ApplyResources(ButtonOK, "ButtonOK");
            ButtonOK.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
            ButtonOK.ImageSize = new Size(32, 32);
            ButtonOK.Name = "ButtonOK";
            ButtonOK.ShowFocusRect = false;
            ButtonOK.ShowOutline = false;
            ButtonOK.Click += ButtonOK_Click;
            // 
            // ComboSnmpVersion
            // 
            ComboSnmpVersion.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(ComboSnmpVersion, "ComboSnmpVersion");
            ComboSnmpVersion.Name = "ComboSnmpVersion";
            ComboSnmpVersion.ValueChanged += ComboSnmpVersion_ValueChanged;
            // 
            // _FormSnmp_UltraFormManager_Dock_Area_Left
            // 
            _FormSnmp_UltraFormManager_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            _FormSnmp_UltraFormManager_Dock_Area_Left.BackColor = Color.FromArgb(191, 219, 255);
            _FormSnmp_UltraFormManager_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Left;
            _FormSnmp_UltraFormManager_Dock_Area_Left.ForeColor = SystemColors.ControlText;
            _FormSnmp_UltraFormManager_Dock_Area_Left.FormManager = ultraFormManager1;
            _FormSnmp_UltraFormManager_Dock_Area_Left.InitialResizeAreaExtent = 8;
            resources.ApplyResources(_FormSnmp_UltraFormManager_Dock_Area_Left, "_FormSnmp_UltraFormManager_Dock_Area_Left");
            _FormSnmp_UltraFormManager_Dock_Area_Left.Name = "_FormSnmp_UltraFormManager_Dock_Area_Left";
            // 
            // _FormSnmp_UltraFormManager_Dock_Area_Right
            // 
            _FormSnmp_UltraFormManager_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            _FormSnmp_UltraFormManager_Dock_Area_Right.BackColor = Color.FromArgb(191, 219, 255);
            _FormSnmp_UltraFormManager_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Right;
            _FormSnmp_UltraFormManager_Dock_Area_Right.ForeColor = SystemColors.ControlText;
            _FormSnmp_UltraFormManager_Dock_Area_Right.FormManager = ultraFormManager1;
            _FormSnmp_UltraFormManager_Dock_Area_Right.InitialResizeAreaExtent = 8;
            resources.ApplyResources(_FormSnmp_UltraFormManager_Dock_Area_Right, "_FormSnmp_UltraFormManager_Dock_Area_Right");
            _FormSnmp_UltraFormManager_Dock_Area_Right.Name = "_FormSnmp_UltraFormManager_Dock_Area_Right";
            // 
            // _FormSnmp_UltraFormManager_Dock_Area_Top
            // 
            _FormSnmp_UltraFormManager_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            _FormSnmp_UltraFormManager_Dock_Area_Top.BackColor = Color.FromArgb(191, 219, 255);
            _FormSnmp_UltraFormManager_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Top;
            _FormSnmp_UltraFormManager_Dock_Area_Top.ForeColor = SystemColors.ControlText;
            _FormSnmp_UltraFormManager_Dock_Area_Top.FormManager = ultraFormManager1;
            resources.ApplyResources(_FormSnmp_UltraFormManager_Dock_Area_Top, "_FormSnmp_UltraFormManager_Dock_Area_Top");
            _FormSnmp_UltraFormManager_Dock_Area_Top.Name = "_FormSnmp_UltraFormManager_Dock_Area_Top";
            // 
            // _FormSnmp_UltraFormManager_Dock_Area_Bottom
            // 
            _FormSnmp_UltraFormManager_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            _FormSnmp_UltraFormManager_Dock_Area_Bottom.BackColor = Color.FromArgb(191, 219, 255);
            _FormSnmp_UltraFormManager_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Bottom;
            _FormSnmp_UltraFormManager_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
            _FormSnmp_UltraFormManager_Dock_Area_Bottom.FormManager = ultraFormManager1;
            _FormSnmp_UltraFormManager_Dock_Area_Bottom.InitialResizeAreaExtent = 8;
            resources.ApplyResources(_FormSnmp_UltraFormManager_Dock_Area_Bottom, "_FormSnmp_UltraFormManager_Dock_Area_Bottom");
            _FormSnmp_UltraFormManager_Dock_Area_Bottom.Name = "_FormSnmp_UltraFormManager_Dock_Area_Bottom";
            // 
            // FormSnmp
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(FormSnmp_Fill_Panel);
            Controls.Add(_FormSnmp_UltraFormManager_Dock_Area_Left);
            Controls.Add(_FormSnmp_UltraFormManager_Dock_Area_Right);
            Controls.Add(_FormSnmp_UltraFormManager_Dock_Area_Top);
            Controls.Add(_FormSnmp_UltraFormManager_Dock_Area_Bottom);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormSnmp";
            ShowIcon = false;
            ShowInTaskbar = false;
            Load += FormSnmp_Load;
            ((System.ComponentModel.ISupportInitialize)ultraFormManager1).EndInit();
            FormSnmp_Fill_Panel.ClientArea.ResumeLayout(false);
            FormSnmp_Fill_Panel.ClientArea.PerformLayout();
            FormSnmp_Fill_Panel.ResumeLayout(false);
            PanelSnmpV3.ClientArea.ResumeLayout(false);
            PanelSnmpV3.ClientArea.PerformLayout();
            PanelSnmpV3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)TextContextName).EndInit();
            ((System.ComponentModel.ISupportInitialize)TextPrivacyPassword).EndInit();
            ((System.ComponentModel.ISupportInitialize)ComboboxPrivacy).EndInit();
            ((System.ComponentModel.ISupportInitialize)TextAuthenticationPassword).EndInit();
            ((System.ComponentModel.ISupportInitialize)ComboboxAuthentication).EndInit();
            ((System.ComponentModel.ISupportInitialize)TextUserName).EndInit();
            PanelSnmpV1.ClientArea.ResumeLayout(false);
            PanelSnmpV1.ClientArea.PerformLayout();
            PanelSnmpV1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)TextCommunity).EndInit();
            ((System.ComponentModel.ISupportInitialize)ComboSnmpVersion).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private Infragistics.Win.UltraWinForm.UltraFormManager ultraFormManager1;
        private Infragistics.Win.Misc.UltraPanel FormSnmp_Fill_Panel;
        private Infragistics.Win.UltraWinForm.UltraFormDockArea _FormSnmp_UltraFormManager_Dock_Area_Left;
        private Infragistics.Win.UltraWinForm.UltraFormDockArea _FormSnmp_UltraFormManager_Dock_Area_Right;
        private Infragistics.Win.UltraWinForm.UltraFormDockArea _FormSnmp_UltraFormManager_Dock_Area_Top;
        private Infragistics.Win.UltraWinForm.UltraFormDockArea _FormSnmp_UltraFormManager_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor ComboSnmpVersion;
        private Infragistics.Win.Misc.UltraPanel PanelSnmpV3;
        private Infragistics.Win.Misc.UltraButton ButtonOK;
        private Infragistics.Win.Misc.UltraButton ButtonCancel;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor TextContextName;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor TextPrivacyPassword;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor ComboboxPrivacy;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor TextAuthenticationPassword;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor ComboboxAuthentication;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor TextUserName;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel6;
        private Infragistics.Win.Misc.UltraLabel ultraLabel5;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.Misc.UltraPanel PanelSnmpV1;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor TextCommunity;
        private Infragistics.Win.Misc.UltraLabel ultraLabel7;
    }
}
