namespace QUABEREL.Agent.Messages
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Infragistics.Win;
	using Infragistics.Win.Misc;
	using Infragistics.Win.UltraWinEditors;
	using Infragistics.Win.UltraWinForm;

	public class MessageOK : Form
	{
		public MessageOK(string sTitre, string sMessage, int iIcone, string fileForLogo)
		{
			InitializeComponent();
			pictureBox1.Image = Agent.Functions.FunctionLogo.byteArrayToImage(fileForLogo, Properties.Resources.logo_company);
			switch (iIcone)
			{
			    case 1:
				    pictureBox1.Image = Properties.Resources.point_exclamation_bleu_big;
				    break;
			    case 2:
				    pictureBox1.Image = Properties.Resources.point_exclamation_orange_big;
				    break;
			    case 3:
				    pictureBox1.Image = Properties.Resources.warning_rouge_big;
				    break;
			}
			Text = sTitre;
			LabelMessage.Text = sMessage;
		}

		private void ClickButton_OK(object sender, EventArgs e)
		{
			Close();
		}

		private void MessageOK_Load(object sender, EventArgs e)
		{
			int height = LabelMessage.Height + 145;
			if (height < MaximumSize.Height)
			{
				Height = height;
				return;
			}
			Height = MaximumSize.Height;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MessageOK));
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			this.ButtonOK = new UltraButton();
			this.LabelMessage = new UltraLabel();
			this.ultraFormManager1 = new UltraFormManager(this.components);
			this.MessageOK_Fill_Panel = new UltraPanel();
			this.pictureBox1 = new UltraPictureBox();
			this._MessageOK_UltraFormManager_Dock_Area_Left = new UltraFormDockArea();
			this._MessageOK_UltraFormManager_Dock_Area_Right = new UltraFormDockArea();
			this._MessageOK_UltraFormManager_Dock_Area_Top = new UltraFormDockArea();
			this._MessageOK_UltraFormManager_Dock_Area_Bottom = new UltraFormDockArea();
			((ISupportInitialize) this.ultraFormManager1).BeginInit();
			this.MessageOK_Fill_Panel.ClientArea.SuspendLayout();
			this.MessageOK_Fill_Panel.SuspendLayout();
			base.SuspendLayout();
			resources.ApplyResources(this.ButtonOK, "ButtonOK");
			this.ButtonOK.ButtonStyle = UIElementButtonStyle.WindowsVistaToolbarButton;
			this.ButtonOK.ImageSize = new System.Drawing.Size(34, 34);
			this.ButtonOK.Name = "ButtonOK";
			this.ButtonOK.ShowFocusRect = false;
			this.ButtonOK.ShowOutline = false;
			this.ButtonOK.Click += new System.EventHandler(this.ClickButton_OK);
			resources.ApplyResources(this.LabelMessage, "LabelMessage");
			this.LabelMessage.Name = "LabelMessage";
			this.ultraFormManager1.Form = this;
			this.MessageOK_Fill_Panel.ClientArea.Controls.Add(this.pictureBox1);
			this.MessageOK_Fill_Panel.ClientArea.Controls.Add(this.ButtonOK);
			this.MessageOK_Fill_Panel.ClientArea.Controls.Add(this.LabelMessage);
			resources.ApplyResources(this.MessageOK_Fill_Panel, "MessageOK_Fill_Panel");
			this.MessageOK_Fill_Panel.Name = "MessageOK_Fill_Panel";
			appearance3.Image = Properties.Resources.point_exclamation_bleu_big;
			resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
			resources.ApplyResources(appearance3, "appearance3");
			appearance3.ForceApplyResources = "FontData|";
			this.pictureBox1.Appearance = appearance3;
			this.pictureBox1.BorderShadowColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this._MessageOK_UltraFormManager_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._MessageOK_UltraFormManager_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
			this._MessageOK_UltraFormManager_Dock_Area_Left.DockedPosition = DockedPosition.Left;
			this._MessageOK_UltraFormManager_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._MessageOK_UltraFormManager_Dock_Area_Left.FormManager = this.ultraFormManager1;
			this._MessageOK_UltraFormManager_Dock_Area_Left.InitialResizeAreaExtent = 8;
			resources.ApplyResources(this._MessageOK_UltraFormManager_Dock_Area_Left, "_MessageOK_UltraFormManager_Dock_Area_Left");
			this._MessageOK_UltraFormManager_Dock_Area_Left.Name = "_MessageOK_UltraFormManager_Dock_Area_Left";
			this._MessageOK_UltraFormManager_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._MessageOK_UltraFormManager_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
			this._MessageOK_UltraFormManager_Dock_Area_Right.DockedPosition = DockedPosition.Right;
			this._MessageOK_UltraFormManager_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._MessageOK_UltraFormManager_Dock_Area_Right.FormManager = this.ultraFormManager1;
			this._MessageOK_UltraFormManager_Dock_Area_Right.InitialResizeAreaExtent = 8;
			resources.ApplyResources(this._MessageOK_UltraFormManager_Dock_Area_Right, "_MessageOK_UltraFormManager_Dock_Area_Right");
			this._MessageOK_UltraFormManager_Dock_Area_Right.Name = "_MessageOK_UltraFormManager_Dock_Area_Right";
			this._MessageOK_UltraFormManager_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._MessageOK_UltraFormManager_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
			this._MessageOK_UltraFormManager_Dock_Area_Top.DockedPosition = DockedPosition.Top;
			this._MessageOK_UltraFormManager_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._MessageOK_UltraFormManager_Dock_Area_Top.FormManager = this.ultraFormManager1;
			resources.ApplyResources(this._MessageOK_UltraFormManager_Dock_Area_Top, "_MessageOK_UltraFormManager_Dock_Area_Top");
			this._MessageOK_UltraFormManager_Dock_Area_Top.Name = "_MessageOK_UltraFormManager_Dock_Area_Top";
			this._MessageOK_UltraFormManager_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._MessageOK_UltraFormManager_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
			this._MessageOK_UltraFormManager_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
			this._MessageOK_UltraFormManager_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._MessageOK_UltraFormManager_Dock_Area_Bottom.FormManager = this.ultraFormManager1;
			this._MessageOK_UltraFormManager_Dock_Area_Bottom.InitialResizeAreaExtent = 8;
			resources.ApplyResources(this._MessageOK_UltraFormManager_Dock_Area_Bottom, "_MessageOK_UltraFormManager_Dock_Area_Bottom");
			this._MessageOK_UltraFormManager_Dock_Area_Bottom.Name = "_MessageOK_UltraFormManager_Dock_Area_Bottom";
			resources.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Dpi;
			base.ControlBox = false;
			base.Controls.Add(this.MessageOK_Fill_Panel);
			base.Controls.Add(this._MessageOK_UltraFormManager_Dock_Area_Left);
			base.Controls.Add(this._MessageOK_UltraFormManager_Dock_Area_Right);
			base.Controls.Add(this._MessageOK_UltraFormManager_Dock_Area_Top);
			base.Controls.Add(this._MessageOK_UltraFormManager_Dock_Area_Bottom);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "MessageOK";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.Load += new System.EventHandler(this.MessageOK_Load);
			((ISupportInitialize) this.ultraFormManager1).EndInit();
			this.MessageOK_Fill_Panel.ClientArea.ResumeLayout(false);
			this.MessageOK_Fill_Panel.ClientArea.PerformLayout();
			this.MessageOK_Fill_Panel.ResumeLayout(false);
			base.ResumeLayout(false);
		}

		private UltraLabel LabelMessage;

		private UltraButton ButtonOK;

		private UltraFormManager ultraFormManager1;

		private UltraPanel MessageOK_Fill_Panel;

		private UltraFormDockArea _MessageOK_UltraFormManager_Dock_Area_Left;

		private UltraFormDockArea _MessageOK_UltraFormManager_Dock_Area_Right;

		private UltraFormDockArea _MessageOK_UltraFormManager_Dock_Area_Top;

		private UltraFormDockArea _MessageOK_UltraFormManager_Dock_Area_Bottom;

		private UltraPictureBox pictureBox1;

		private IContainer components = null;
	}
}
