namespace QUABEREL.Agent.Messages
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Infragistics.Win;
	using Infragistics.Win.Misc;

	public class MessageWait : Form
	{
		public MessageWait(string sCaption, FormStartPosition formPosition)
		{
			base.StartPosition = formPosition;
			InitializeComponent();
			lbMessage.Text = sCaption;
			Refresh();
		}

		private void MessageWait_Load(object sender, EventArgs e)
		{
			Refresh();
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
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MessageWait));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			this.lbMessage = new UltraLabel();
			this.panel1 = new UltraPanel();
			this.panel1.ClientArea.SuspendLayout();
			this.panel1.SuspendLayout();
			base.SuspendLayout();
			resources.ApplyResources(this.lbMessage, "lbMessage");
			resources.ApplyResources(appearance1, "appearance1");
			appearance1.ForceApplyResources = "";
			this.lbMessage.Appearance = appearance1;
			this.lbMessage.Name = "lbMessage";
			this.panel1.BorderStyle = UIElementBorderStyle.Dashed;
			this.panel1.ClientArea.Controls.Add(this.lbMessage);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			base.AutoScaleMode = AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			base.Controls.Add(this.panel1);
			base.FormBorderStyle = FormBorderStyle.None;
			base.Name = "MessageWait";
			base.Load += new System.EventHandler(this.MessageWait_Load);
			this.panel1.ClientArea.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			base.ResumeLayout(false);
		}

		private UltraLabel lbMessage;

		private UltraPanel panel1;

		private IContainer components = null;
	}
}
