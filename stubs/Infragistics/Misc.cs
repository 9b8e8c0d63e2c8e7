// Stand-in for Infragistics.Win.Misc (button, label, panel, group box) and the form chrome of Infragistics.Win.UltraWinForm:
// thin subclasses of the WinForms controls; the custom title bar (form manager, dock areas) does nothing.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraButton : Button
    {
        private Appearance appearance;

        public Appearance Appearance
        {
            get => appearance ?? (appearance = new Appearance());
            set { appearance = value; value?.ApplyTo(this); }
        }

        public UIElementButtonStyle ButtonStyle { get; set; }
        public Size ImageSize { get; set; }
        public bool ShowFocusRect { get; set; }
        public bool ShowOutline { get; set; }

        public UltraButton()
        {
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }
    }

    public class UltraLabel : Label
    {
        private Appearance appearance;

        public Appearance Appearance
        {
            get => appearance ?? (appearance = new Appearance());
            set { appearance = value; value?.ApplyTo(this); }
        }

        /// <summary>Space around the text, given as a width and height.</summary>
        public new Size Padding
        {
            get => new Size(base.Padding.Left, base.Padding.Top);
            set => base.Padding = new Padding(value.Width, value.Height, value.Width, value.Height);
        }
    }

    public class UltraPanel : Panel
    {
        /// <summary>The panel holds its controls itself.</summary>
        public UltraPanel ClientArea => this;

        public new UIElementBorderStyle BorderStyle
        {
            get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? UIElementBorderStyle.None : UIElementBorderStyle.Solid;
            set => base.BorderStyle = value == UIElementBorderStyle.None || value == UIElementBorderStyle.Default
                ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
        }
    }

    public class UltraGroupBox : GroupBox
    {
    }
}

namespace Infragistics.Win.UltraWinForm
{
    public enum DockedPosition { Left, Right, Top, Bottom }

    /// <summary>Custom title bar and border manager: WinForms draws its own, so it only remembers the form.</summary>
    public class UltraFormManager : Component, ISupportInitialize
    {
        public UltraFormManager() { }
        public UltraFormManager(IContainer container) { container?.Add(this); }

        public Form Form { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Edge of the custom title bar: an empty, hidden control.</summary>
    public class UltraFormDockArea : Control
    {
        public UltraFormDockArea() { Visible = false; }

        public DockedPosition DockedPosition { get; set; }
        public UltraFormManager FormManager { get; set; }
        public int InitialResizeAreaExtent { get; set; }

        protected override void SetVisibleCore(bool value) => base.SetVisibleCore(false);
    }
}
