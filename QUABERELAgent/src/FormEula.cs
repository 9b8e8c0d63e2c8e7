/*
 * Shows a license text read from a file in a read-only editor and reports the user's choice as a
 * dialog result. A caller builds the form with a language id, calls DisplayInformation with a file
 * path, then shows it modally. Load uses the same language id to replace the designer captions.
 * Accepting returns OK; exiting returns Cancel only after a second dialog confirms it.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUABEREL.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;
using Infragistics.Win.FormattedLinkLabel;


namespace QUABEREL
{
    public class FormEula : System.Windows.Forms.Form
    {
        #region Variables
        private Infragistics.Win.UltraWinForm.UltraFormManager ultraFormManager1;
        private Infragistics.Win.Misc.UltraPanel FormEula_Fill_Panel;
        private Infragistics.Win.UltraWinForm.UltraFormDockArea _FormEula_UltraFormManager_Dock_Area_Left;
        private Infragistics.Win.UltraWinForm.UltraFormDockArea _FormEula_UltraFormManager_Dock_Area_Right;
        private Infragistics.Win.UltraWinForm.UltraFormDockArea _FormEula_UltraFormManager_Dock_Area_Top;
        private Infragistics.Win.UltraWinForm.UltraFormDockArea _FormEula_UltraFormManager_Dock_Area_Bottom;
        private Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor TextLicense;
        private Infragistics.Win.Misc.UltraButton ButtonAccept;
        private Infragistics.Win.Misc.UltraButton ButtonExit;
        /// <summary>
        /// Language id passed to every Langue.GetLocalizedString call; the constructor always
        /// replaces this initial value.
        /// </summary>
        private int Lcid = 1033;
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region "Constructeur - Destructeur"
        public FormEula(int lcid)
        {
            Lcid = lcid;
            InitializeComponent();
            // Styling must follow InitializeComponent, because that is where the button fields are
            // created; earlier they are null.
            ClassWindows.DefineGrayButton(ButtonExit);
            ClassWindows.DefineRoundedButton(ButtonAccept);
            ClassWindows.DefineRoundedButton(ButtonExit);
        }
        #endregion

        #region "Evenements Form"

        private void FormEula_Load(object sender, System.EventArgs e)
        {
            // Replaces the designer's fixed captions, such as "Accepter" and "Quitter", with
            // strings for Lcid.
            this.Text = Langue.GetLocalizedString(Words.EULATitle, Lcid);
            ButtonAccept.Text = Langue.GetLocalizedString(Words.ButtonAccept, Lcid);
            ButtonExit.Text = Langue.GetLocalizedString(Words.ButtonExit, Lcid);
        }
        #endregion

        #region "Users function"

        public void DisplayInformation(string fileToBeLoaded)
        {
            try
            {
                // Reads the whole file as raw bytes and decodes them with Encoding.Default, so the
                // file's encoding is not detected.
                TextLicense.Text = System.Text.Encoding.Default.GetString(File.ReadAllBytes(fileToBeLoaded));
            }
            catch (Exception err)
            {
                // Any read failure, such as a missing file or denied access, becomes visible text
                // instead of an exception, so the dialog still opens.
                TextLicense.Text = Langue.GetLocalizedString(Words.ErrorLoadingEula, Lcid) + Environment.NewLine + err.Message;
            }
        }
        #endregion    

        #region "Evenements buttons"

        private void ButtonAccept_Click(object sender, EventArgs e)
        {
            // OK is what the caller of ShowDialog sees when the license is accepted.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

          private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // ButtonExit is wired to this handler. It asks for confirmation: Retour maps to No,
            // Quitter maps to Yes.
            FormMessage f = new FormMessage();
            f.SetImage(2);
            f.SetTitle(Langue.GetLocalizedString(Words.EULATitle, Lcid));
            f.SetMessage(Langue.GetLocalizedString(Words.QuestionNotValidated, Lcid));
            f.SetButton1(true, Langue.GetLocalizedString(Words.Retour, Lcid), System.Windows.Forms.DialogResult.No, true);
            f.SetButton2(true, Langue.GetLocalizedString(Words.Quitter, Lcid), System.Windows.Forms.DialogResult.Yes, false);
            f.SetButton3(false);
            DialogResult DialogResult = f.ShowDialog();
            // Only Yes closes the EULA with Cancel; any other result, including closing the
            // message box, leaves the EULA open.
            if (DialogResult == System.Windows.Forms.DialogResult.Yes)
            {
                f.Dispose();
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                Close();
            }
            f.Dispose();


        }
        #endregion

        #region "windows code" 
        #region " Code généré par le Concepteur Windows Form "


        /// <summary>
        /// The components container owns ultraFormManager1, so disposing it also releases the form
        /// manager.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);

        }
        //REMARQUE : la procédure suivante est requise par le Concepteur Windows Form
        //Elle peut être modifiée en utilisant le Concepteur Windows Form.  
        //Ne la modifiez pas en utilisant l'éditeur de code.
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ultraFormManager1 = new Infragistics.Win.UltraWinForm.UltraFormManager(this.components);
            this.FormEula_Fill_Panel = new Infragistics.Win.Misc.UltraPanel();
            this.ButtonAccept = new Infragistics.Win.Misc.UltraButton();
            this.ButtonExit = new Infragistics.Win.Misc.UltraButton();
            this.TextLicense = new Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor();
            this._FormEula_UltraFormManager_Dock_Area_Left = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            this._FormEula_UltraFormManager_Dock_Area_Right = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            this._FormEula_UltraFormManager_Dock_Area_Top = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            this._FormEula_UltraFormManager_Dock_Area_Bottom = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.ultraFormManager1)).BeginInit();
            this.FormEula_Fill_Panel.ClientArea.SuspendLayout();
            this.FormEula_Fill_Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraFormManager1
            // 
            this.ultraFormManager1.Form = this;
            // 
            // FormEula_Fill_Panel
            // 
            // 
            // FormEula_Fill_Panel.ClientArea
            // 
            this.FormEula_Fill_Panel.ClientArea.Controls.Add(this.ButtonAccept);
            this.FormEula_Fill_Panel.ClientArea.Controls.Add(this.ButtonExit);
            this.FormEula_Fill_Panel.ClientArea.Controls.Add(this.TextLicense);
            this.FormEula_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormEula_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FormEula_Fill_Panel.Location = new System.Drawing.Point(4, 27);
            this.FormEula_Fill_Panel.Name = "FormEula_Fill_Panel";
            this.FormEula_Fill_Panel.Size = new System.Drawing.Size(760, 484);
            this.FormEula_Fill_Panel.TabIndex = 0;
            // 
            // ButtonAccept
            // 
            this.ButtonAccept.Location = new System.Drawing.Point(644, 432);
            this.ButtonAccept.Name = "ButtonAccept";
            this.ButtonAccept.ShowFocusRect = false;
            this.ButtonAccept.ShowOutline = false;
            this.ButtonAccept.Size = new System.Drawing.Size(90, 30);
            this.ButtonAccept.TabIndex = 64;
            this.ButtonAccept.Text = "Accepter";
            this.ButtonAccept.Click += new System.EventHandler(ButtonAccept_Click);
            // 
            // ButtonExit
            // 
            this.ButtonExit.Location = new System.Drawing.Point(30, 432);
            this.ButtonExit.Name = "ButtonExit";
            this.ButtonExit.ShowFocusRect = false;
            this.ButtonExit.ShowOutline = false;
            this.ButtonExit.Size = new System.Drawing.Size(90, 30);
            this.ButtonExit.TabIndex = 63;
            this.ButtonExit.Text = "Quitter";
            this.ButtonExit.Click += new System.EventHandler(ButtonCancel_Click);
            // 
            // TextLicense
            // 
            this.TextLicense.Location = new System.Drawing.Point(30, 30);
            this.TextLicense.Name = "TextLicense";
            this.TextLicense.ReadOnly = true;
            this.TextLicense.Size = new System.Drawing.Size(704, 385);
            this.TextLicense.TabIndex = 62;
            this.TextLicense.Value = "ultraFormattedTextEditor1";
            // 
            // _FormEula_UltraFormManager_Dock_Area_Left
            // 
            this._FormEula_UltraFormManager_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormEula_UltraFormManager_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._FormEula_UltraFormManager_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Left;
            this._FormEula_UltraFormManager_Dock_Area_Left.ForeColor = System.Drawing.Color.Black;
            this._FormEula_UltraFormManager_Dock_Area_Left.FormManager = this.ultraFormManager1;
            this._FormEula_UltraFormManager_Dock_Area_Left.InitialResizeAreaExtent = 4;
            this._FormEula_UltraFormManager_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
            this._FormEula_UltraFormManager_Dock_Area_Left.Name = "_FormEula_UltraFormManager_Dock_Area_Left";
            this._FormEula_UltraFormManager_Dock_Area_Left.Size = new System.Drawing.Size(4, 484);
            // 
            // _FormEula_UltraFormManager_Dock_Area_Right
            // 
            this._FormEula_UltraFormManager_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormEula_UltraFormManager_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._FormEula_UltraFormManager_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Right;
            this._FormEula_UltraFormManager_Dock_Area_Right.ForeColor = System.Drawing.Color.Black;
            this._FormEula_UltraFormManager_Dock_Area_Right.FormManager = this.ultraFormManager1;
            this._FormEula_UltraFormManager_Dock_Area_Right.InitialResizeAreaExtent = 4;
            this._FormEula_UltraFormManager_Dock_Area_Right.Location = new System.Drawing.Point(764, 27);
            this._FormEula_UltraFormManager_Dock_Area_Right.Name = "_FormEula_UltraFormManager_Dock_Area_Right";
            this._FormEula_UltraFormManager_Dock_Area_Right.Size = new System.Drawing.Size(4, 484);
            // 
            // _FormEula_UltraFormManager_Dock_Area_Top
            // 
            this._FormEula_UltraFormManager_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormEula_UltraFormManager_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._FormEula_UltraFormManager_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Top;
            this._FormEula_UltraFormManager_Dock_Area_Top.ForeColor = System.Drawing.Color.Black;
            this._FormEula_UltraFormManager_Dock_Area_Top.FormManager = this.ultraFormManager1;
            this._FormEula_UltraFormManager_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._FormEula_UltraFormManager_Dock_Area_Top.Name = "_FormEula_UltraFormManager_Dock_Area_Top";
            this._FormEula_UltraFormManager_Dock_Area_Top.Size = new System.Drawing.Size(768, 27);
            // 
            // _FormEula_UltraFormManager_Dock_Area_Bottom
            // 
            this._FormEula_UltraFormManager_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormEula_UltraFormManager_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._FormEula_UltraFormManager_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Bottom;
            this._FormEula_UltraFormManager_Dock_Area_Bottom.ForeColor = System.Drawing.Color.Black;
            this._FormEula_UltraFormManager_Dock_Area_Bottom.FormManager = this.ultraFormManager1;
            this._FormEula_UltraFormManager_Dock_Area_Bottom.InitialResizeAreaExtent = 4;
            this._FormEula_UltraFormManager_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 511);
            this._FormEula_UltraFormManager_Dock_Area_Bottom.Name = "_FormEula_UltraFormManager_Dock_Area_Bottom";
            this._FormEula_UltraFormManager_Dock_Area_Bottom.Size = new System.Drawing.Size(768, 4);
            // 
            // FormEula
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7, 17);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(768, 515);
            this.ControlBox = false;
            this.Controls.Add(this.FormEula_Fill_Panel);
            this.Controls.Add(this._FormEula_UltraFormManager_Dock_Area_Left);
            this.Controls.Add(this._FormEula_UltraFormManager_Dock_Area_Right);
            this.Controls.Add(this._FormEula_UltraFormManager_Dock_Area_Top);
            this.Controls.Add(this._FormEula_UltraFormManager_Dock_Area_Bottom);
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEula";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "QUABEREL Agent - EULA";
            this.Load += new System.EventHandler(FormEula_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraFormManager1)).EndInit();
            this.FormEula_Fill_Panel.ClientArea.ResumeLayout(false);
            this.FormEula_Fill_Panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }


}
