namespace QUABEREL.Agent.Wizard
{
    partial class WizardServerName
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardServerName));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            comboBoxLanguage = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            ButtonProxy = new Infragistics.Win.Misc.UltraButton();
            ButtonTest = new Infragistics.Win.Misc.UltraButton();
            ButtonCancel = new Infragistics.Win.Misc.UltraButton();
            ButtonOK = new Infragistics.Win.Misc.UltraButton();
            TextServerName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            LabelMessage = new Infragistics.Win.Misc.UltraLabel();
            LabelInformation = new Infragistics.Win.Misc.UltraLabel();
            ultraToolTipManager1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(components);
            ultraPictureBox1 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            ultraFormManager1 = new Infragistics.Win.UltraWinForm.UltraFormManager(components);
            WizardServerName_Fill_Panel = new Infragistics.Win.Misc.UltraPanel();
            ultraPanel1 = new Infragistics.Win.Misc.UltraPanel();
            ComboProtocol = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            _WizardServerName_UltraFormManager_Dock_Area_Left = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            _WizardServerName_UltraFormManager_Dock_Area_Right = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            _WizardServerName_UltraFormManager_Dock_Area_Top = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            _WizardServerName_UltraFormManager_Dock_Area_Bottom = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboBoxLanguage).BeginInit();
            ((System.ComponentModel.ISupportInitialize)TextServerName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ultraFormManager1).BeginInit();
            WizardServerName_Fill_Panel.ClientArea.SuspendLayout();
            WizardServerName_Fill_Panel.SuspendLayout();
            ultraPanel1.ClientArea.SuspendLayout();
            ultraPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ComboProtocol).BeginInit();
            SuspendLayout();
            // 
            // pictureBox1
            // 
            pictureBox1.BackColor = System.Drawing.Color.Transparent;
            pictureBox1.Image = Properties.Resources.quaberel_server;
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            // 
            // comboBoxLanguage
            // 
            resources.ApplyResources(comboBoxLanguage, "comboBoxLanguage");
            comboBoxLanguage.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            comboBoxLanguage.Name = "comboBoxLanguage";
            comboBoxLanguage.ValueChanged += comboBoxLanguage_ValueChanged;
            // 
            // ButtonProxy
            // 
            resources.ApplyResources(ButtonProxy, "ButtonProxy");
            appearance1.BackColor = System.Drawing.Color.White;
            appearance1.Image = Properties.Resources.buttonProxy;
            ButtonProxy.Appearance = appearance1;
            ButtonProxy.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
            ButtonProxy.ImageSize = new System.Drawing.Size(32, 32);
            ButtonProxy.Name = "ButtonProxy";
            ButtonProxy.ShowFocusRect = false;
            ButtonProxy.Click += ClickButton_Proxy;
            // 
            // ButtonTest
            // 
            resources.ApplyResources(ButtonTest, "ButtonTest");
            appearance2.BackColor = System.Drawing.Color.White;
            appearance2.Image = Properties.Resources.test_connection;
            ButtonTest.Appearance = appearance2;
            ButtonTest.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2013;
            ButtonTest.ImageSize = new System.Drawing.Size(32, 32);
            ButtonTest.Name = "ButtonTest";
            ButtonTest.ShowFocusRect = false;
            ButtonTest.ShowOutline = false;
            ButtonTest.Click += ClickButton_Test;
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(ButtonCancel, "ButtonCancel");
            appearance3.BackColor = System.Drawing.Color.White;
            appearance3.Image = Properties.Resources.cancel;
            ButtonCancel.Appearance = appearance3;
            ButtonCancel.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2013;
            ButtonCancel.ImageSize = new System.Drawing.Size(32, 32);
            ButtonCancel.Name = "ButtonCancel";
            ButtonCancel.ShowFocusRect = false;
            ButtonCancel.ShowOutline = false;
            ButtonCancel.Click += ClickButton_Cancel;
            // 
            // ButtonOK
            // 
            resources.ApplyResources(ButtonOK, "ButtonOK");
            appearance4.BackColor = System.Drawing.Color.White;
            appearance4.Image = Properties.Resources.ok;
            ButtonOK.Appearance = appearance4;
            ButtonOK.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2013;
            ButtonOK.ImageSize = new System.Drawing.Size(32, 32);
            ButtonOK.Name = "ButtonOK";
            ButtonOK.ShowFocusRect = false;
            ButtonOK.ShowOutline = false;
            ButtonOK.Click += ClickButton_OK;
            // 
            // TextServerName
            // 
            resources.ApplyResources(TextServerName, "TextServerName");
            TextServerName.Name = "TextServerName";
            appearance5.ForeColor = System.Drawing.Color.Silver;
            TextServerName.NullTextAppearance = appearance5;
            // 
            // LabelMessage
            // 
            appearance6.BackColor = System.Drawing.Color.Transparent;
            LabelMessage.Appearance = appearance6;
            resources.ApplyResources(LabelMessage, "LabelMessage");
            LabelMessage.Name = "LabelMessage";
            // 
            // LabelInformation
            // 
            appearance7.BackColor = System.Drawing.Color.Transparent;
            LabelInformation.Appearance = appearance7;
            resources.ApplyResources(LabelInformation, "LabelInformation");
            LabelInformation.Name = "LabelInformation";
            // 
            // ultraToolTipManager1
            // 
            ultraToolTipManager1.ContainingControl = this;
            // 
            // ultraPictureBox1
            // 
            appearance8.ImageBackground = Properties.Resources.logo_company;
            ultraPictureBox1.Appearance = appearance8;
            resources.ApplyResources(ultraPictureBox1, "ultraPictureBox1");
            ultraPictureBox1.BorderShadowColor = System.Drawing.Color.Empty;
            ultraPictureBox1.Name = "ultraPictureBox1";
            // 
            // ultraFormManager1
            // 
            ultraFormManager1.Form = this;
            // 
            // WizardServerName_Fill_Panel
            // 
            // 
            // WizardServerName_Fill_Panel.ClientArea
            // 
            WizardServerName_Fill_Panel.ClientArea.Controls.Add(ultraPanel1);
            WizardServerName_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(WizardServerName_Fill_Panel, "WizardServerName_Fill_Panel");
            WizardServerName_Fill_Panel.Name = "WizardServerName_Fill_Panel";
            // 
            // ultraPanel1
            // 
            // 
            // ultraPanel1.ClientArea
            // 
            ultraPanel1.ClientArea.Controls.Add(ComboProtocol);
            ultraPanel1.ClientArea.Controls.Add(comboBoxLanguage);
            ultraPanel1.ClientArea.Controls.Add(ultraPictureBox1);
            ultraPanel1.ClientArea.Controls.Add(pictureBox1);
            ultraPanel1.ClientArea.Controls.Add(ButtonProxy);
            ultraPanel1.ClientArea.Controls.Add(LabelInformation);
            ultraPanel1.ClientArea.Controls.Add(ButtonTest);
            ultraPanel1.ClientArea.Controls.Add(LabelMessage);
            ultraPanel1.ClientArea.Controls.Add(ButtonCancel);
            ultraPanel1.ClientArea.Controls.Add(TextServerName);
            ultraPanel1.ClientArea.Controls.Add(ButtonOK);
            resources.ApplyResources(ultraPanel1, "ultraPanel1");
            ultraPanel1.Name = "ultraPanel1";
            // 
            // ComboProtocol
            // 
            ComboProtocol.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(ComboProtocol, "ComboProtocol");
            ComboProtocol.Name = "ComboProtocol";
            // 
            // _WizardServerName_UltraFormManager_Dock_Area_Left
            // 
            _WizardServerName_UltraFormManager_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            _WizardServerName_UltraFormManager_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
            _WizardServerName_UltraFormManager_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Left;
            _WizardServerName_UltraFormManager_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            _WizardServerName_UltraFormManager_Dock_Area_Left.FormManager = ultraFormManager1;
            _WizardServerName_UltraFormManager_Dock_Area_Left.InitialResizeAreaExtent = 8;
            resources.ApplyResources(_WizardServerName_UltraFormManager_Dock_Area_Left, "_WizardServerName_UltraFormManager_Dock_Area_Left");
            _WizardServerName_UltraFormManager_Dock_Area_Left.Name = "_WizardServerName_UltraFormManager_Dock_Area_Left";
            // 
            // _WizardServerName_UltraFormManager_Dock_Area_Right
            // 
            _WizardServerName_UltraFormManager_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            _WizardServerName_UltraFormManager_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
            _WizardServerName_UltraFormManager_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Right;
            _WizardServerName_UltraFormManager_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            _WizardServerName_UltraFormManager_Dock_Area_Right.FormManager = ultraFormManager1;
            _WizardServerName_UltraFormManager_Dock_Area_Right.InitialResizeAreaExtent = 8;
            resources.ApplyResources(_WizardServerName_UltraFormManager_Dock_Area_Right, "_WizardServerName_UltraFormManager_Dock_Area_Right");
            _WizardServerName_UltraFormManager_Dock_Area_Right.Name = "_WizardServerName_UltraFormManager_Dock_Area_Right";
            // 
            // _WizardServerName_UltraFormManager_Dock_Area_Top
            // 
            _WizardServerName_UltraFormManager_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            _WizardServerName_UltraFormManager_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
            _WizardServerName_UltraFormManager_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Top;
            _WizardServerName_UltraFormManager_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            _WizardServerName_UltraFormManager_Dock_Area_Top.FormManager = ultraFormManager1;
            resources.ApplyResources(_WizardServerName_UltraFormManager_Dock_Area_Top, "_WizardServerName_UltraFormManager_Dock_Area_Top");
            _WizardServerName_UltraFormManager_Dock_Area_Top.Name = "_WizardServerName_UltraFormManager_Dock_Area_Top";
            // 
            // _WizardServerName_UltraFormManager_Dock_Area_Bottom
            // 
            _WizardServerName_UltraFormManager_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            _WizardServerName_UltraFormManager_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
            _WizardServerName_UltraFormManager_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Bottom;
            _WizardServerName_UltraFormManager_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            _WizardServerName_UltraFormManager_Dock_Area_Bottom.FormManager = ultraFormManager1;
            _WizardServerName_UltraFormManager_Dock_Area_Bottom.InitialResizeAreaExtent = 8;
            resources.ApplyResources(_WizardServerName_UltraFormManager_Dock_Area_Bottom, "_WizardServerName_UltraFormManager_Dock_Area_Bottom");
            _WizardServerName_UltraFormManager_Dock_Area_Bottom.Name = "_WizardServerName_UltraFormManager_Dock_Area_Bottom";
            // 
            // WizardServerName
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            resources.ApplyResources(this, "$this");
            ControlBox = false;
            Controls.Add(WizardServerName_Fill_Panel);
            Controls.Add(_WizardServerName_UltraFormManager_Dock_Area_Left);
            Controls.Add(_WizardServerName_UltraFormManager_Dock_Area_Right);
            Controls.Add(_WizardServerName_UltraFormManager_Dock_Area_Top);
            Controls.Add(_WizardServerName_UltraFormManager_Dock_Area_Bottom);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "WizardServerName";
            ShowIcon = false;
            Activated += WizardServerName_Activated;
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboBoxLanguage).EndInit();
            ((System.ComponentModel.ISupportInitialize)TextServerName).EndInit();
            ((System.ComponentModel.ISupportInitialize)ultraFormManager1).EndInit();
            WizardServerName_Fill_Panel.ClientArea.ResumeLayout(false);
            WizardServerName_Fill_Panel.ResumeLayout(false);
            ultraPanel1.ClientArea.ResumeLayout(false);
            ultraPanel1.ClientArea.PerformLayout();
            ultraPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)ComboProtocol).EndInit();
            ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox1;
        private Infragistics.Win.Misc.UltraButton ButtonCancel;
        private Infragistics.Win.Misc.UltraButton ButtonOK;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor TextServerName;
        private Infragistics.Win.Misc.UltraLabel LabelMessage;
        private Infragistics.Win.Misc.UltraLabel LabelInformation;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager1;
        private Infragistics.Win.Misc.UltraButton ButtonTest;
        private Infragistics.Win.Misc.UltraButton ButtonProxy;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor comboBoxLanguage;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox1;
        private Infragistics.Win.Misc.UltraPanel WizardServerName_Fill_Panel;
        private Infragistics.Win.UltraWinForm.UltraFormDockArea _WizardServerName_UltraFormManager_Dock_Area_Left;
        private Infragistics.Win.UltraWinForm.UltraFormManager ultraFormManager1;
        private Infragistics.Win.UltraWinForm.UltraFormDockArea _WizardServerName_UltraFormManager_Dock_Area_Right;
        private Infragistics.Win.UltraWinForm.UltraFormDockArea _WizardServerName_UltraFormManager_Dock_Area_Top;
        private Infragistics.Win.UltraWinForm.UltraFormDockArea _WizardServerName_UltraFormManager_Dock_Area_Bottom;
        private Infragistics.Win.Misc.UltraPanel ultraPanel1;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor ComboProtocol;
    }
}
