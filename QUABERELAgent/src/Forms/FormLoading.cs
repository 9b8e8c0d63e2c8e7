/*
 * Shows a small fixed dialog with one status label. Before building its controls it tries to load
 * a style library from a Skins folder beside the running assembly. Callers push text through
 * SetMessage, which paints at once so the text appears even while the caller keeps working on the
 * UI thread.
 */
#nullable disable
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace QUABEREL.Forms;

public class FormLoading : Form
{
    private Infragistics.Win.UltraWinForm.UltraFormManager ultraFormManager1;
    private Infragistics.Win.Misc.UltraPanel FormLoading_Fill_Panel;
    private Infragistics.Win.UltraWinForm.UltraFormDockArea _FormLoading_UltraFormManager_Dock_Area_Left;
    private Infragistics.Win.UltraWinForm.UltraFormDockArea _FormLoading_UltraFormManager_Dock_Area_Right;
    private Infragistics.Win.UltraWinForm.UltraFormDockArea _FormLoading_UltraFormManager_Dock_Area_Top;
    private Infragistics.Win.UltraWinForm.UltraFormDockArea _FormLoading_UltraFormManager_Dock_Area_Bottom;
    private Infragistics.Win.Misc.UltraLabel LabelMessage;

    /// <summary>
    /// The trailing separator is trimmed so that appending the backslash path below does not double
    /// it.
    /// </summary>
    private string defaultAppPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd(Path.DirectorySeparatorChar);

    private System.ComponentModel.IContainer components = null;

    public FormLoading()
    {
        string skinPath = defaultAppPath + @"\Skins\LansaVoPreloadedUI.isl";
        if (File.Exists(skinPath))
        {
            FileInfo finfo = new FileInfo(skinPath);
            // An empty file is skipped, and load errors are swallowed, so a bad skin leaves
            // default styling instead of failing construction.
            if (finfo.Length > 0)
            {
                try
                {
                    Infragistics.Win.AppStyling.StyleManager.Load(skinPath);
                }
                catch { }
            }
        }
        InitializeComponent();
    }

    public void SetMessage(string message)
    {
        LabelMessage.Text = message;
        // Update and Refresh repaint now, and DoEvents drains pending messages, since long work on
        // the UI thread would otherwise leave the label stale.
        LabelMessage.Update();
        Refresh();
        Application.DoEvents();
    }

    private void FormLoading_Load(object sender, EventArgs e)
    {
        BringToFront();
        CenterToParent();
        Focus();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
        this.ultraFormManager1 = new Infragistics.Win.UltraWinForm.UltraFormManager(this.components);
        this.FormLoading_Fill_Panel = new Infragistics.Win.Misc.UltraPanel();
        this.LabelMessage = new Infragistics.Win.Misc.UltraLabel();
        this._FormLoading_UltraFormManager_Dock_Area_Left = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
        this._FormLoading_UltraFormManager_Dock_Area_Right = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
        this._FormLoading_UltraFormManager_Dock_Area_Top = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
        this._FormLoading_UltraFormManager_Dock_Area_Bottom = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
        ((System.ComponentModel.ISupportInitialize)(this.ultraFormManager1)).BeginInit();
        this.FormLoading_Fill_Panel.ClientArea.SuspendLayout();
        this.FormLoading_Fill_Panel.SuspendLayout();
        this.SuspendLayout();
        // 
        // ultraFormManager1
        // 
        this.ultraFormManager1.Form = this;
        // 
        // FormLoading_Fill_Panel
        // 
        // 
        // FormLoading_Fill_Panel.ClientArea
        // 
        this.FormLoading_Fill_Panel.ClientArea.Controls.Add(this.LabelMessage);
        this.FormLoading_Fill_Panel.Cursor = Cursors.Default;
        this.FormLoading_Fill_Panel.Dock = DockStyle.Fill;
        this.FormLoading_Fill_Panel.Location = new System.Drawing.Point(4, 27);
        this.FormLoading_Fill_Panel.Name = "FormLoading_Fill_Panel";
        this.FormLoading_Fill_Panel.Size = new System.Drawing.Size(472, 60);
        this.FormLoading_Fill_Panel.TabIndex = 0;
        // 
        // LabelMessage
        // 
        this.LabelMessage.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        appearance1.FontData.BoldAsString = "False";
        appearance1.TextHAlignAsString = "Left";
        appearance1.TextVAlignAsString = "Middle";
        this.LabelMessage.Appearance = appearance1;
        this.LabelMessage.Location = new System.Drawing.Point(6, 6);
        this.LabelMessage.Name = "LabelMessage";
        this.LabelMessage.Padding = new System.Drawing.Size(5, 0);
        this.LabelMessage.Size = new System.Drawing.Size(460, 48);
        this.LabelMessage.TabIndex = 0;
        this.LabelMessage.Text = "ultraLabel1";
        // 
        // _FormLoading_UltraFormManager_Dock_Area_Left
        // 
        this._FormLoading_UltraFormManager_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
        this._FormLoading_UltraFormManager_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
        this._FormLoading_UltraFormManager_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Left;
        this._FormLoading_UltraFormManager_Dock_Area_Left.ForeColor = System.Drawing.Color.Black;
        this._FormLoading_UltraFormManager_Dock_Area_Left.FormManager = this.ultraFormManager1;
        this._FormLoading_UltraFormManager_Dock_Area_Left.InitialResizeAreaExtent = 4;
        this._FormLoading_UltraFormManager_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
        this._FormLoading_UltraFormManager_Dock_Area_Left.Name = "_FormLoading_UltraFormManager_Dock_Area_Left";
        this._FormLoading_UltraFormManager_Dock_Area_Left.Size = new System.Drawing.Size(4, 60);
        // 
        // _FormLoading_UltraFormManager_Dock_Area_Right
        // 
        this._FormLoading_UltraFormManager_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
        this._FormLoading_UltraFormManager_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
        this._FormLoading_UltraFormManager_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Right;
        this._FormLoading_UltraFormManager_Dock_Area_Right.ForeColor = System.Drawing.Color.Black;
        this._FormLoading_UltraFormManager_Dock_Area_Right.FormManager = this.ultraFormManager1;
        this._FormLoading_UltraFormManager_Dock_Area_Right.InitialResizeAreaExtent = 4;
        this._FormLoading_UltraFormManager_Dock_Area_Right.Location = new System.Drawing.Point(476, 27);
        this._FormLoading_UltraFormManager_Dock_Area_Right.Name = "_FormLoading_UltraFormManager_Dock_Area_Right";
        this._FormLoading_UltraFormManager_Dock_Area_Right.Size = new System.Drawing.Size(4, 60);
        // 
        // _FormLoading_UltraFormManager_Dock_Area_Top
        // 
        this._FormLoading_UltraFormManager_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
        this._FormLoading_UltraFormManager_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
        this._FormLoading_UltraFormManager_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Top;
        this._FormLoading_UltraFormManager_Dock_Area_Top.ForeColor = System.Drawing.Color.Black;
        this._FormLoading_UltraFormManager_Dock_Area_Top.FormManager = this.ultraFormManager1;
        this._FormLoading_UltraFormManager_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
        this._FormLoading_UltraFormManager_Dock_Area_Top.Name = "_FormLoading_UltraFormManager_Dock_Area_Top";
        this._FormLoading_UltraFormManager_Dock_Area_Top.Size = new System.Drawing.Size(480, 27);
        // 
        // _FormLoading_UltraFormManager_Dock_Area_Bottom
        // 
        this._FormLoading_UltraFormManager_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
        this._FormLoading_UltraFormManager_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
        this._FormLoading_UltraFormManager_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Bottom;
        this._FormLoading_UltraFormManager_Dock_Area_Bottom.ForeColor = System.Drawing.Color.Black;
        this._FormLoading_UltraFormManager_Dock_Area_Bottom.FormManager = this.ultraFormManager1;
        this._FormLoading_UltraFormManager_Dock_Area_Bottom.InitialResizeAreaExtent = 4;
        this._FormLoading_UltraFormManager_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 87);
        this._FormLoading_UltraFormManager_Dock_Area_Bottom.Name = "_FormLoading_UltraFormManager_Dock_Area_Bottom";
        this._FormLoading_UltraFormManager_Dock_Area_Bottom.Size = new System.Drawing.Size(480, 4);
        // 
        // FormLoading
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.White;
        this.ClientSize = new System.Drawing.Size(480, 91);
        this.ControlBox = false;
        this.Controls.Add(this.FormLoading_Fill_Panel);
        this.Controls.Add(this._FormLoading_UltraFormManager_Dock_Area_Left);
        this.Controls.Add(this._FormLoading_UltraFormManager_Dock_Area_Right);
        this.Controls.Add(this._FormLoading_UltraFormManager_Dock_Area_Top);
        this.Controls.Add(this._FormLoading_UltraFormManager_Dock_Area_Bottom);
        this.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.ForeColor = System.Drawing.Color.Black;
        this.FormBorderStyle = FormBorderStyle.Fixed3D;
        this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FormLoading";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = "QUABEREL Agent";
        this.Load += new System.EventHandler(this.FormLoading_Load);
        ((System.ComponentModel.ISupportInitialize)(this.ultraFormManager1)).EndInit();
        this.FormLoading_Fill_Panel.ClientArea.ResumeLayout(false);
        this.FormLoading_Fill_Panel.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
