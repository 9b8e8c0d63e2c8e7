namespace QUABEREL.Forms
{
	partial class FormMessage : System.Windows.Forms.Form
	{

		//Form overrides dispose to clean up the component list.
		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.UltraWinForm.UltraFormManager ultraFormManager1;

			
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            this.ultraFormManager1 = new Infragistics.Win.UltraWinForm.UltraFormManager(this.components);
            this.FormMessage_Fill_Panel = new Infragistics.Win.Misc.UltraPanel();
            this.LabelMessage = new Infragistics.Win.Misc.UltraLabel();
            this.Button3 = new Infragistics.Win.Misc.UltraButton();
            this.Button2 = new Infragistics.Win.Misc.UltraButton();
            this.Button1 = new Infragistics.Win.Misc.UltraButton();
            this.PictureBoxMessage = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this._FormMessage_UltraFormManager_Dock_Area_Left = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            this._FormMessage_UltraFormManager_Dock_Area_Right = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            this._FormMessage_UltraFormManager_Dock_Area_Top = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            this._FormMessage_UltraFormManager_Dock_Area_Bottom = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.ultraFormManager1)).BeginInit();
            this.FormMessage_Fill_Panel.ClientArea.SuspendLayout();
            this.FormMessage_Fill_Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraFormManager1
            // 
            this.ultraFormManager1.Form = this;
            // 
            // FormMessage_Fill_Panel
            // 
            // 
            // FormMessage_Fill_Panel.ClientArea
            // 
            this.FormMessage_Fill_Panel.ClientArea.Controls.Add(this.LabelMessage);
            this.FormMessage_Fill_Panel.ClientArea.Controls.Add(this.Button3);
            this.FormMessage_Fill_Panel.ClientArea.Controls.Add(this.Button2);
            this.FormMessage_Fill_Panel.ClientArea.Controls.Add(this.Button1);
            this.FormMessage_Fill_Panel.ClientArea.Controls.Add(this.PictureBoxMessage);
            this.FormMessage_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FormMessage_Fill_Panel.Location = new System.Drawing.Point(8, 31);
            this.FormMessage_Fill_Panel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.FormMessage_Fill_Panel.Name = "FormMessage_Fill_Panel";
            this.FormMessage_Fill_Panel.Size = new System.Drawing.Size(462, 165);
            this.FormMessage_Fill_Panel.TabIndex = 0;
            // 
            // LabelMessage
            // 
            this.LabelMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance5.FontData.BoldAsString = "False";
            appearance5.TextHAlignAsString = "Left";
            appearance5.TextVAlignAsString = "Top";
            this.LabelMessage.Appearance = appearance5;
            this.LabelMessage.Location = new System.Drawing.Point(49, 7);
            this.LabelMessage.Name = "LabelMessage";
            this.LabelMessage.Size = new System.Drawing.Size(397, 120);
            this.LabelMessage.TabIndex = 4;
            this.LabelMessage.Text = "ultraLabel1";
            // 
            // Button3
            // 
            this.Button3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Button3.Location = new System.Drawing.Point(149, 133);
            this.Button3.Name = "Button3";
            this.Button3.ShowFocusRect = false;
            this.Button3.ShowOutline = false;
            this.Button3.Size = new System.Drawing.Size(95, 25);
            this.Button3.TabIndex = 3;
            this.Button3.Text = "ultraButton3";
            this.Button3.Click += new System.EventHandler(this.Button3_Click);
            // 
            // Button2
            // 
            this.Button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Button2.Location = new System.Drawing.Point(250, 133);
            this.Button2.Name = "Button2";
            this.Button2.ShowFocusRect = false;
            this.Button2.ShowOutline = false;
            this.Button2.Size = new System.Drawing.Size(95, 25);
            this.Button2.TabIndex = 2;
            this.Button2.Text = "ultraButton2";
            this.Button2.Click += new System.EventHandler(this.Button2_Click);
            // 
            // Button1
            // 
            this.Button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Button1.Location = new System.Drawing.Point(351, 133);
            this.Button1.Name = "Button1";
            this.Button1.ShowFocusRect = false;
            this.Button1.ShowOutline = false;
            this.Button1.Size = new System.Drawing.Size(95, 25);
            this.Button1.TabIndex = 1;
            this.Button1.Text = "ultraButton1";
            this.Button1.Click += new System.EventHandler(this.Button1_Click);
            // 
            // PictureBoxMessage
            // 
            this.PictureBoxMessage.BorderShadowColor = System.Drawing.Color.Empty;
            this.PictureBoxMessage.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.PictureBoxMessage.Location = new System.Drawing.Point(11, 12);
            this.PictureBoxMessage.Name = "PictureBoxMessage";
            this.PictureBoxMessage.Size = new System.Drawing.Size(32, 32);
            this.PictureBoxMessage.TabIndex = 0;
            // 
            // _FormMessage_UltraFormManager_Dock_Area_Left
            // 
            this._FormMessage_UltraFormManager_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this._FormMessage_UltraFormManager_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._FormMessage_UltraFormManager_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Left;
            this._FormMessage_UltraFormManager_Dock_Area_Left.ForeColor = System.Drawing.Color.Black;
            this._FormMessage_UltraFormManager_Dock_Area_Left.FormManager = this.ultraFormManager1;
            this._FormMessage_UltraFormManager_Dock_Area_Left.InitialResizeAreaExtent = 8;
            this._FormMessage_UltraFormManager_Dock_Area_Left.Location = new System.Drawing.Point(0, 31);
            this._FormMessage_UltraFormManager_Dock_Area_Left.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._FormMessage_UltraFormManager_Dock_Area_Left.Name = "_FormMessage_UltraFormManager_Dock_Area_Left";
            this._FormMessage_UltraFormManager_Dock_Area_Left.Size = new System.Drawing.Size(8, 165);
            // 
            // _FormMessage_UltraFormManager_Dock_Area_Right
            // 
            this._FormMessage_UltraFormManager_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this._FormMessage_UltraFormManager_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._FormMessage_UltraFormManager_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Right;
            this._FormMessage_UltraFormManager_Dock_Area_Right.ForeColor = System.Drawing.Color.Black;
            this._FormMessage_UltraFormManager_Dock_Area_Right.FormManager = this.ultraFormManager1;
            this._FormMessage_UltraFormManager_Dock_Area_Right.InitialResizeAreaExtent = 8;
            this._FormMessage_UltraFormManager_Dock_Area_Right.Location = new System.Drawing.Point(470, 31);
            this._FormMessage_UltraFormManager_Dock_Area_Right.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._FormMessage_UltraFormManager_Dock_Area_Right.Name = "_FormMessage_UltraFormManager_Dock_Area_Right";
            this._FormMessage_UltraFormManager_Dock_Area_Right.Size = new System.Drawing.Size(8, 165);
            // 
            // _FormMessage_UltraFormManager_Dock_Area_Top
            // 
            this._FormMessage_UltraFormManager_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this._FormMessage_UltraFormManager_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._FormMessage_UltraFormManager_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Top;
            this._FormMessage_UltraFormManager_Dock_Area_Top.ForeColor = System.Drawing.Color.Black;
            this._FormMessage_UltraFormManager_Dock_Area_Top.FormManager = this.ultraFormManager1;
            this._FormMessage_UltraFormManager_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._FormMessage_UltraFormManager_Dock_Area_Top.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._FormMessage_UltraFormManager_Dock_Area_Top.Name = "_FormMessage_UltraFormManager_Dock_Area_Top";
            this._FormMessage_UltraFormManager_Dock_Area_Top.Size = new System.Drawing.Size(478, 31);
            // 
            // _FormMessage_UltraFormManager_Dock_Area_Bottom
            // 
            this._FormMessage_UltraFormManager_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grip;
            this._FormMessage_UltraFormManager_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._FormMessage_UltraFormManager_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Bottom;
            this._FormMessage_UltraFormManager_Dock_Area_Bottom.ForeColor = System.Drawing.Color.Black;
            this._FormMessage_UltraFormManager_Dock_Area_Bottom.FormManager = this.ultraFormManager1;
            this._FormMessage_UltraFormManager_Dock_Area_Bottom.InitialResizeAreaExtent = 8;
            this._FormMessage_UltraFormManager_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 196);
            this._FormMessage_UltraFormManager_Dock_Area_Bottom.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._FormMessage_UltraFormManager_Dock_Area_Bottom.Name = "_FormMessage_UltraFormManager_Dock_Area_Bottom";
            this._FormMessage_UltraFormManager_Dock_Area_Bottom.Size = new System.Drawing.Size(478, 8);
            // 
            // FormMessage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(478, 204);
            this.ControlBox = false;
            this.Controls.Add(this.FormMessage_Fill_Panel);
            this.Controls.Add(this._FormMessage_UltraFormManager_Dock_Area_Left);
            this.Controls.Add(this._FormMessage_UltraFormManager_Dock_Area_Right);
            this.Controls.Add(this._FormMessage_UltraFormManager_Dock_Area_Top);
            this.Controls.Add(this._FormMessage_UltraFormManager_Dock_Area_Bottom);
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMessage";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "QUABEREL Agent";
            this.Load += new System.EventHandler(this.FormMessage_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraFormManager1)).EndInit();
            this.FormMessage_Fill_Panel.ClientArea.ResumeLayout(false);
            this.FormMessage_Fill_Panel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		private Infragistics.Win.Misc.UltraPanel FormMessage_Fill_Panel;
		private Infragistics.Win.UltraWinForm.UltraFormDockArea _FormMessage_UltraFormManager_Dock_Area_Left;
		private Infragistics.Win.UltraWinForm.UltraFormDockArea _FormMessage_UltraFormManager_Dock_Area_Right;
		private Infragistics.Win.UltraWinForm.UltraFormDockArea _FormMessage_UltraFormManager_Dock_Area_Top;
		private Infragistics.Win.UltraWinForm.UltraFormDockArea _FormMessage_UltraFormManager_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox PictureBoxMessage;
        private Infragistics.Win.Misc.UltraButton Button1;
        private Infragistics.Win.Misc.UltraLabel LabelMessage;
        private Infragistics.Win.Misc.UltraButton Button3;
        private Infragistics.Win.Misc.UltraButton Button2;
    }
}
