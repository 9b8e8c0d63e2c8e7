// Stand-in for Infragistics.Win (appearance, value lists, enums) as the Agent window uses it; no Infragistics code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
    public enum DropDownStyle { Default, DropDown, DropDownList }
    public enum HAlign { Default, Left, Center, Right }
    public enum VAlign { Default, Top, Middle, Bottom }
    public enum ToolTipImage { Default, None, Info, Warning, Error }
    public enum UIElementBorderStyle { Default, None, Solid, Dashed }
    public enum UIElementButtonStyle { Default, FlatBorderless, Office2013, WindowsVista, WindowsVistaToolbarButton }

    /// <summary>Font settings of an appearance.</summary>
    public class FontData
    {
        public DefaultableBoolean Bold { get; set; }
        /// <summary>
        /// Any text other than "True" gives Default in this stub, so "False" gives Default, unlike
        /// Infragistics, where it gives False.
        /// </summary>
        public string BoldAsString { get => Bold.ToString(); set => Bold = value == "True" ? DefaultableBoolean.True : DefaultableBoolean.Default; }
        public string Name { get; set; }
        public float SizeInPoints { get; set; }

        /// <summary>The font these settings give on top of a base font.</summary>
        public Font Apply(Font font)
        {
            if (Name == null && SizeInPoints <= 0 && Bold != DefaultableBoolean.True) return font;
            return new Font(Name ?? font.FontFamily.Name, SizeInPoints > 0 ? SizeInPoints : font.SizeInPoints,
                Bold == DefaultableBoolean.True ? FontStyle.Bold : font.Style);
        }
    }

    /// <summary>Colours, font, image and alignment given to a control, cell or button.</summary>
    public class Appearance
    {
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public FontData FontData { get; } = new FontData();
        /// <summary>
        /// ForceApplyResources, ImageBackground, the image alignments and the text alignment
        /// strings are only stored; ApplyTo in this stub uses none of them, unlike Infragistics,
        /// which draws with them.
        /// </summary>
        public string ForceApplyResources { get; set; }
        public object Image { get; set; }
        public object ImageBackground { get; set; }
        public HAlign ImageHAlign { get; set; }
        public VAlign ImageVAlign { get; set; }
        public string TextHAlignAsString { get; set; }
        public string TextVAlignAsString { get; set; }

        /// <summary>Gives the colours, font and image to a WinForms control.</summary>
        public void ApplyTo(System.Windows.Forms.Control control)
        {
            if (!BackColor.IsEmpty) control.BackColor = BackColor;
            if (!ForeColor.IsEmpty) control.ForeColor = ForeColor;
            control.Font = FontData.Apply(control.Font);
            if (Image is Image image)
            {
                if (control is System.Windows.Forms.ButtonBase b) b.Image = image;
                else if (control is System.Windows.Forms.Label l) l.Image = image;
                else if (control is System.Windows.Forms.PictureBox p) p.Image = image;
            }
        }
    }

    /// <summary>Element under the mouse; its context is the object (cell, row) it shows.</summary>
    public class UIElement
    {
        private readonly Func<Type, object> context;
        private readonly Func<UIElement> lastEntered;

        public UIElement(Func<Type, object> context, Func<UIElement> lastEntered = null)
        {
            this.context = context;
            this.lastEntered = lastEntered;
        }

        public UIElement LastElementEntered => lastEntered?.Invoke();

        public object GetContext(Type type) => context(type);
    }

    public class ValueListItem
    {
        public ValueListItem(object dataValue, string displayText)
        {
            DataValue = dataValue;
            DisplayText = displayText;
        }

        private string displayText;
        internal Action Changed;

        public object DataValue { get; set; }

        public string DisplayText
        {
            get => displayText;
            set { displayText = value; Changed?.Invoke(); }
        }

        public override string ToString() => DisplayText ?? Convert.ToString(DataValue);
    }

    /// <summary>Items of a value list, combo or option set; owners follow its changes.</summary>
    public class ValueListItemsCollection : IEnumerable<ValueListItem>
    {
        private readonly List<ValueListItem> items = new List<ValueListItem>();

        public event EventHandler Changed;

        public ValueListItem this[int index] => items[index];
        public int Count => items.Count;

        public ValueListItem Add(object dataValue) => Add(dataValue, Convert.ToString(dataValue));

        public ValueListItem Add(object dataValue, string displayText)
        {
            ValueListItem item = new ValueListItem(dataValue, displayText);
            item.Changed = () => Changed?.Invoke(this, EventArgs.Empty);
            items.Add(item);
            Changed?.Invoke(this, EventArgs.Empty);
            return item;
        }

        public void Clear()
        {
            items.Clear();
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public int IndexOf(ValueListItem item) => items.IndexOf(item);

        public IEnumerator<ValueListItem> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public class ValueList
    {
        public ValueList(string key) { Key = key; }

        public string Key { get; }
        public ValueListItemsCollection ValueListItems { get; } = new ValueListItemsCollection();
        /// <summary>Index of the item last picked from this list's drop-down, -1 when none.</summary>
        public int SelectedItemIndex { get; set; } = -1;
    }

    public class ValueListsCollection
    {
        private readonly Dictionary<string, ValueList> lists = new Dictionary<string, ValueList>();

        public ValueList this[string key] => lists[key];

        public ValueList Add(string key)
        {
            ValueList list = new ValueList(key);
            lists[key] = list;
            return list;
        }

        public void Clear() => lists.Clear();
        public bool Exists(string key) => lists.ContainsKey(key);
    }
}

namespace Infragistics.Win.AppStyling
{
    /// <summary>Application skins (.isl files): the stand-in draws plain WinForms, so loading does nothing.</summary>
    public static class StyleManager
    {
        /// <summary>
        /// Always gives false in this stub, and the file is never read.
        /// </summary>
        public static bool Load(string fileName) => false;
    }
}
