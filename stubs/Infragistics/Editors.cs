// Stand-in for Infragistics.Win.UltraWinEditors, UltraWinMaskedEdit and FormattedLinkLabel editors:
// thin subclasses of the WinForms text box, combo box, check box, picture box and radio buttons.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class EditorButton
    {
        public EditorButton() { }
        public EditorButton(string key) { Key = key; }

        public string Key { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance PressedAppearance { get; set; } = new Appearance();
    }

    public class EditorButtonEventArgs : EventArgs
    {
        public EditorButtonEventArgs(EditorButton button) { Button = button; }

        public EditorButton Button { get; }
    }

    /// <summary>Buttons shown at the right edge of a text editor.</summary>
    public class EditorButtonsCollection : List<EditorButton>
    {
        internal event EventHandler<EditorButton> Added;

        public new void Add(EditorButton button)
        {
            base.Add(button);
            Added?.Invoke(this, button);
        }
    }

    public class UltraTextEditor : TextBox, ISupportInitialize
    {
        private Appearance appearance;

        public UltraTextEditor()
        {
            ButtonsRight.Added += (s, b) =>
            {
                Button button = new Button { Dock = DockStyle.Right, Width = 22, Cursor = Cursors.Default, Image = b.Appearance.Image as Image };
                button.Click += (s2, e2) => EditorButtonClick?.Invoke(this, new EditorButtonEventArgs(b));
                Controls.Add(button);
            };
        }

        public Appearance Appearance
        {
            get => appearance ?? (appearance = new Appearance());
            set { appearance = value; value?.ApplyTo(this); }
        }

        public EditorButtonsCollection ButtonsRight { get; } = new EditorButtonsCollection();
        /// <summary>
        /// NullText and NullTextAppearance are only stored in this stub, and an empty editor shows
        /// nothing. In Infragistics the editor displays NullText while it holds no value.
        /// </summary>
        public string NullText { get; set; }
        public Appearance NullTextAppearance { get; set; }

        public event EventHandler<EditorButtonEventArgs> EditorButtonClick;
        public event EventHandler ValueChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            ValueChanged?.Invoke(this, e);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Whole-number editor; Value is the number (0 when the text is not one).</summary>
    public class UltraNumericEditor : TextBox, ISupportInitialize
    {
        public object Value
        {
            get => int.TryParse(Text, out int value) ? value : 0;
            set => Text = Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// MinValue and MaxValue are only stored in this stub, so a typed number outside them is
        /// neither limited nor rejected. The Infragistics numeric editor keeps its value within
        /// that range.
        /// </summary>
        public int MinValue { get; set; }
        public int MaxValue { get; set; } = int.MaxValue;

        public event EventHandler ValueChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            ValueChanged?.Invoke(this, e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar)) e.Handled = true;
            base.OnKeyPress(e);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class UltraCheckEditor : CheckBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Drop-down list over its value list items: DataValue is the value, DisplayText is shown.</summary>
    public class UltraComboEditor : ComboBox, ISupportInitialize
    {
        public UltraComboEditor()
        {
            base.DropDownStyle = ComboBoxStyle.DropDownList;
            Items.Changed += (s, e) =>
            {
                // The list is rebuilt to show the items' texts: the selection stays, no event is raised.
                object selected = base.SelectedItem;
                rebuilding = true;
                base.Items.Clear();
                foreach (ValueListItem item in Items) base.Items.Add(item);
                if (selected != null && base.Items.Contains(selected)) base.SelectedItem = selected;
                rebuilding = false;
            };
        }

        public new ValueListItemsCollection Items { get; } = new ValueListItemsCollection();

        public new DropDownStyle DropDownStyle
        {
            get => base.DropDownStyle == ComboBoxStyle.DropDown ? Infragistics.Win.DropDownStyle.DropDown : Infragistics.Win.DropDownStyle.DropDownList;
            set => base.DropDownStyle = value == Infragistics.Win.DropDownStyle.DropDown ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
        }

        /// <summary>An index outside the items selects nothing.</summary>
        public new int SelectedIndex
        {
            get => base.SelectedIndex;
            set => base.SelectedIndex = value >= 0 && value < base.Items.Count ? value : -1;
        }

        public new ValueListItem SelectedItem
        {
            get => base.SelectedItem as ValueListItem;
            set => base.SelectedItem = value;
        }

        /// <summary>DataValue of the selected item; setting it selects the item that holds it.</summary>
        public object Value
        {
            get => SelectedItem?.DataValue;
            set
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Equals(Items[i].DataValue, value) || Convert.ToString(Items[i].DataValue) == Convert.ToString(value))
                    {
                        SelectedIndex = i;
                        return;
                    }
                }
                SelectedIndex = -1;
            }
        }

        public event EventHandler ValueChanged;

        private bool rebuilding;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!rebuilding) ValueChanged?.Invoke(this, e);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Radio buttons, one per item.</summary>
    public class UltraOptionSet : FlowLayoutPanel, ISupportInitialize
    {
        private readonly List<RadioButton> buttons = new List<RadioButton>();

        public UltraOptionSet()
        {
            FlowDirection = FlowDirection.TopDown;
            Items.Changed += (s, e) =>
            {
                ValueListItem checkedItem = CheckedItem;
                rebuilding = true;
                Controls.Clear();
                buttons.Clear();
                foreach (ValueListItem item in Items)
                {
                    RadioButton button = new RadioButton { Text = item.DisplayText, AutoSize = true, Tag = item };
                    button.CheckedChanged += (s2, e2) => { if (((RadioButton)s2).Checked && !rebuilding) ValueChanged?.Invoke(this, EventArgs.Empty); };
                    buttons.Add(button);
                    Controls.Add(button);
                }
                if (checkedItem != null) CheckedItem = checkedItem;
                rebuilding = false;
            };
        }

        private bool rebuilding;

        public ValueListItemsCollection Items { get; } = new ValueListItemsCollection();

        public ValueListItem CheckedItem
        {
            get => buttons.Find(b => b.Checked)?.Tag as ValueListItem;
            set { foreach (RadioButton b in buttons) b.Checked = b.Tag == value; }
        }

        public event EventHandler ValueChanged;

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class UltraPictureBox : PictureBox, ISupportInitialize
    {
        private Appearance appearance;

        public UltraPictureBox() { SizeMode = PictureBoxSizeMode.Zoom; }

        public Appearance Appearance
        {
            get => appearance ?? (appearance = new Appearance());
            set { appearance = value; value?.ApplyTo(this); }
        }

        public Color BackColorInternal { get => BackColor; set => BackColor = value; }
        public Color BorderShadowColor { get; set; }

        public new UIElementBorderStyle BorderStyle
        {
            get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? UIElementBorderStyle.None : UIElementBorderStyle.Solid;
            set => base.BorderStyle = value == UIElementBorderStyle.None || value == UIElementBorderStyle.Default
                ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace Infragistics.Win.UltraWinMaskedEdit
{
    /// <summary>
    /// Masked editor. With an InputMask holding "hh" it edits a time of day and Value is a DateTime;
    /// otherwise it edits a whole number. An empty editor gives DBNull.
    /// </summary>
    public class UltraMaskedEdit : TextBox, ISupportInitialize
    {
        private DateTime date = DateTime.Today;

        /// <summary>
        /// In this stub InputMask only decides whether Value is read as a time or as a number, and
        /// typing is neither masked nor checked against it. In Infragistics the mask restricts what
        /// can be entered.
        /// </summary>
        public string InputMask { get; set; } = "";
        public int MinValue { get; set; }
        public int MaxValue { get; set; } = int.MaxValue;

        private bool IsTime => InputMask.IndexOf("hh", StringComparison.OrdinalIgnoreCase) >= 0;

        public object Value
        {
            get
            {
                if (Text.Trim().Length == 0) return DBNull.Value;
                if (IsTime)
                    return DateTime.TryParseExact(Text.Trim(), "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime time)
                        ? date.Date + time.TimeOfDay : (object)DBNull.Value;
                return int.TryParse(Text, out int number) ? number : (object)DBNull.Value;
            }
            set
            {
                if (value is DateTime dt)
                {
                    date = dt.Date;
                    Text = dt.ToString("HH:mm", CultureInfo.InvariantCulture);
                }
                else Text = value == null || value == DBNull.Value ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace Infragistics.Win.FormattedLinkLabel
{
    /// <summary>Formatted text viewer: shows the text with its markup tags taken out.</summary>
    public class UltraFormattedTextEditor : RichTextBox
    {
        public string Value
        {
            get => Text;
            set => Text = value == null ? "" : System.Text.RegularExpressions.Regex.Replace(value.Replace("<br/>", "\n").Replace("<br>", "\n"), "<[^>]+>", "");
        }
    }
}
