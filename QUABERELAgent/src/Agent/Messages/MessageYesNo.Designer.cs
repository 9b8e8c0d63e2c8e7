namespace QUABEREL.Agent.Messages
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Infragistics.Win;
	using Infragistics.Win.Misc;
	using Infragistics.Win.UltraWinEditors;
	using Infragistics.Win.UltraWinForm;

	public partial class MessageYesNo : Form
	{
		public MessageYesNo(string sTitre, string sMessage, bool bCancel, string fileForLogo)
		{
			InitializeComponent();
			try
			{
				Text = sTitre;
				LabelMessage.Text = sMessage;
				if (bCancel)
				{
					btCancel.Visible = true;
				}
				else
				{
					btCancel.Visible = false;
					btYes.Location = new Point(btNo.Location.X, btYes.Location.Y);
					btNo.Location = new Point(btCancel.Location.X, btNo.Location.Y);
				}
				ultraPictureBox2.Image = Properties.Resources.MsgWarning;
			}
			catch (Exception ex)
			{
				string message = ex.Message;
			}
		}

		private void MessageYesNo_Load(object sender, EventArgs e)
		{
			int num = LabelMessage.Height + 190;
			float num2 = (float) num / 96f;
			int height = (int) Math.Round(DeviceDpi * num2);
			Height = height;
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
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MessageYesNo));
			Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
			this.btYes = new UltraButton();
			this.btNo = new UltraButton();
			this.btCancel = new UltraButton();
			this.ultraFormManager1 = new UltraFormManager(this.components);
			this.MessageYesNo_Fill_Panel = new UltraPanel();
			this.ultraPictureBox2 = new UltraPictureBox();
			this.LabelMessage = new UltraLabel();
			this._MessageYesNo_UltraFormManager_Dock_Area_Left = new UltraFormDockArea();
			this._MessageYesNo_UltraFormManager_Dock_Area_Right = new UltraFormDockArea();
			this._MessageYesNo_UltraFormManager_Dock_Area_Top = new UltraFormDockArea();
			this._MessageYesNo_UltraFormManager_Dock_Area_Bottom = new UltraFormDockArea();
			((ISupportInitialize) this.ultraFormManager1).BeginInit();
			this.MessageYesNo_Fill_Panel.ClientArea.SuspendLayout();
			this.MessageYesNo_Fill_Panel.SuspendLayout();
			base.SuspendLayout();
			resources.ApplyResources(this.btYes, "btYes");
			this.btYes.DialogResult = DialogResult.Yes;
			this.btYes.Name = "btYes";
			resources.ApplyResources(this.btNo, "btNo");
			this.btNo.DialogResult = DialogResult.No;
			this.btNo.Name = "btNo";
			resources.ApplyResources(this.btCancel, "btCancel");
			this.btCancel.DialogResult = DialogResult.Cancel;
			this.btCancel.Name = "btCancel";
			this.ultraFormManager1.Form = this;
			this.MessageYesNo_Fill_Panel.ClientArea.Controls.Add(this.ultraPictureBox2);
			this.MessageYesNo_Fill_Panel.ClientArea.Controls.Add(this.LabelMessage);
			this.MessageYesNo_Fill_Panel.ClientArea.Controls.Add(this.btCancel);
			this.MessageYesNo_Fill_Panel.ClientArea.Controls.Add(this.btYes);
			this.MessageYesNo_Fill_Panel.ClientArea.Controls.Add(this.btNo);
			resources.ApplyResources(this.MessageYesNo_Fill_Panel, "MessageYesNo_Fill_Panel");
			this.MessageYesNo_Fill_Panel.Name = "MessageYesNo_Fill_Panel";
			appearance.BackColor = Color.Transparent;
			this.ultraPictureBox2.Appearance = appearance;
			this.ultraPictureBox2.BackColor = Color.Transparent;
			this.ultraPictureBox2.BackColorInternal = Color.Transparent;
			this.ultraPictureBox2.BorderShadowColor = Color.Empty;
			resources.ApplyResources(this.ultraPictureBox2, "ultraPictureBox2");
			this.ultraPictureBox2.Name = "ultraPictureBox2";
			resources.ApplyResources(this.LabelMessage, "LabelMessage");
			this.LabelMessage.Name = "LabelMessage";
			this._MessageYesNo_UltraFormManager_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._MessageYesNo_UltraFormManager_Dock_Area_Left.BackColor = Color.FromArgb(191, 219, 255);
			this._MessageYesNo_UltraFormManager_Dock_Area_Left.DockedPosition = DockedPosition.Left;
			this._MessageYesNo_UltraFormManager_Dock_Area_Left.ForeColor = SystemColors.ControlText;
			this._MessageYesNo_UltraFormManager_Dock_Area_Left.FormManager = this.ultraFormManager1;
			this._MessageYesNo_UltraFormManager_Dock_Area_Left.InitialResizeAreaExtent = 8;
			resources.ApplyResources(this._MessageYesNo_UltraFormManager_Dock_Area_Left, "_MessageYesNo_UltraFormManager_Dock_Area_Left");
			this._MessageYesNo_UltraFormManager_Dock_Area_Left.Name = "_MessageYesNo_UltraFormManager_Dock_Area_Left";
			this._MessageYesNo_UltraFormManager_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._MessageYesNo_UltraFormManager_Dock_Area_Right.BackColor = Color.FromArgb(191, 219, 255);
			this._MessageYesNo_UltraFormManager_Dock_Area_Right.DockedPosition = DockedPosition.Right;
			this._MessageYesNo_UltraFormManager_Dock_Area_Right.ForeColor = SystemColors.ControlText;
			this._MessageYesNo_UltraFormManager_Dock_Area_Right.FormManager = this.ultraFormManager1;
			this._MessageYesNo_UltraFormManager_Dock_Area_Right.InitialResizeAreaExtent = 8;
			resources.ApplyResources(this._MessageYesNo_UltraFormManager_Dock_Area_Right, "_MessageYesNo_UltraFormManager_Dock_Area_Right");
			this._MessageYesNo_UltraFormManager_Dock_Area_Right.Name = "_MessageYesNo_UltraFormManager_Dock_Area_Right";
			this._MessageYesNo_UltraFormManager_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._MessageYesNo_UltraFormManager_Dock_Area_Top.BackColor = Color.FromArgb(191, 219, 255);
			this._MessageYesNo_UltraFormManager_Dock_Area_Top.DockedPosition = DockedPosition.Top;
			this._MessageYesNo_UltraFormManager_Dock_Area_Top.ForeColor = SystemColors.ControlText;
			this._MessageYesNo_UltraFormManager_Dock_Area_Top.FormManager = this.ultraFormManager1;
			resources.ApplyResources(this._MessageYesNo_UltraFormManager_Dock_Area_Top, "_MessageYesNo_UltraFormManager_Dock_Area_Top");
			this._MessageYesNo_UltraFormManager_Dock_Area_Top.Name = "_MessageYesNo_UltraFormManager_Dock_Area_Top";
			this._MessageYesNo_UltraFormManager_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._MessageYesNo_UltraFormManager_Dock_Area_Bottom.BackColor = Color.FromArgb(191, 219, 255);
			this._MessageYesNo_UltraFormManager_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
			this._MessageYesNo_UltraFormManager_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
			this._MessageYesNo_UltraFormManager_Dock_Area_Bottom.FormManager = this.ultraFormManager1;
			this._MessageYesNo_UltraFormManager_Dock_Area_Bottom.InitialResizeAreaExtent = 8;
			resources.ApplyResources(this._MessageYesNo_UltraFormManager_Dock_Area_Bottom, "_MessageYesNo_UltraFormManager_Dock_Area_Bottom");
			this._MessageYesNo_UltraFormManager_Dock_Area_Bottom.Name = "_MessageYesNo_UltraFormManager_Dock_Area_Bottom";
			base.AcceptButton = this.btYes;
			resources.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Dpi;
			base.CancelButton = this.btCancel;
			base.ControlBox = false;
			base.Controls.Add(this.MessageYesNo_Fill_Panel);
			base.Controls.Add(this._MessageYesNo_UltraFormManager_Dock_Area_Left);
			base.Controls.Add(this._MessageYesNo_UltraFormManager_Dock_Area_Right);
			base.Controls.Add(this._MessageYesNo_UltraFormManager_Dock_Area_Top);
			base.Controls.Add(this._MessageYesNo_UltraFormManager_Dock_Area_Bottom);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "MessageYesNo";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.SizeGripStyle = SizeGripStyle.Hide;
			base.Load += new System.EventHandler(this.MessageYesNo_Load);
			((ISupportInitialize) this.ultraFormManager1).EndInit();
			this.MessageYesNo_Fill_Panel.ClientArea.ResumeLayout(false);
			this.MessageYesNo_Fill_Panel.ClientArea.PerformLayout();
			this.MessageYesNo_Fill_Panel.ResumeLayout(false);
			base.ResumeLayout(false);
		}

		private UltraButton btYes;

		private UltraButton btNo;

		private UltraButton btCancel;

		private UltraFormManager ultraFormManager1;

		private UltraPanel MessageYesNo_Fill_Panel;

		private UltraFormDockArea _MessageYesNo_UltraFormManager_Dock_Area_Left;

		private UltraFormDockArea _MessageYesNo_UltraFormManager_Dock_Area_Right;

		private UltraFormDockArea _MessageYesNo_UltraFormManager_Dock_Area_Top;

		private UltraFormDockArea _MessageYesNo_UltraFormManager_Dock_Area_Bottom;

		private UltraLabel LabelMessage;

		private UltraPictureBox ultraPictureBox2;

		private IContainer components = null;
	}
}
