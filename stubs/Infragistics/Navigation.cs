// Stand-in for Infragistics.Win.UltraWinExplorerBar, UltraWinTabControl and UltraWinToolTip:
// a panel of group/item buttons raising the explorer bar events, a panel whose pages are shown by tab,
// and the WinForms ToolTip.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinExplorerBar
{
    public delegate void GroupClickEventHandler(object sender, GroupEventArgs e);
    public delegate void SelectedGroupChangedEventHandler(object sender, GroupEventArgs e);
    public delegate void ItemClickEventHandler(object sender, ItemEventArgs e);

    public class GroupEventArgs : EventArgs
    {
        public GroupEventArgs(UltraExplorerBarGroup group) { Group = group; }
        public UltraExplorerBarGroup Group { get; }
    }

    public class ItemEventArgs : EventArgs
    {
        public ItemEventArgs(UltraExplorerBarItem item) { Item = item; }
        public UltraExplorerBarItem Item { get; }
    }

    public class UltraExplorerBarItem
    {
        internal readonly Button Button = new Button { Dock = DockStyle.Top, Height = 26, FlatStyle = FlatStyle.Flat, TextAlign = ContentAlignment.MiddleLeft, Padding = new Padding(16, 0, 0, 0) };

        public UltraExplorerBarItem(string key) { Key = key; }

        public string Key { get; }
        public string Text { get => Button.Text; set => Button.Text = value; }
        public string ToolTipText { get; set; }
        public bool Visible { get => Button.Visible; set => Button.Visible = value; }
    }

    public class UltraExplorerBarItemsCollection : List<UltraExplorerBarItem>
    {
        public UltraExplorerBarItem this[string key] => Find(i => i.Key == key);
    }

    public class UltraExplorerBarGroup
    {
        internal readonly Button Button = new Button { Dock = DockStyle.Top, Height = 32, FlatStyle = FlatStyle.Flat, TextAlign = ContentAlignment.MiddleLeft, Font = new Font(Control.DefaultFont, FontStyle.Bold) };

        public UltraExplorerBarGroup(string key) { Key = key; }

        public string Key { get; }
        public string Text { get => Button.Text; set => Button.Text = value; }
        public string ToolTipText { get; set; }
        public UltraExplorerBarItemsCollection Items { get; } = new UltraExplorerBarItemsCollection();
    }

    public class UltraExplorerBarGroupsCollection : List<UltraExplorerBarGroup>
    {
        public UltraExplorerBarGroup this[string key] => Find(g => g.Key == key);
    }

    /// <summary>Navigation bar: a button per group, under it a button per item of the group.</summary>
    public class UltraExplorerBar : Panel, ISupportInitialize
    {
        private UltraExplorerBarGroup selected;

        public UltraExplorerBar() { AutoScroll = true; }

        public UltraExplorerBarGroupsCollection Groups { get; } = new UltraExplorerBarGroupsCollection();
        public Size ImageSizeLarge { get; set; } = new Size(32, 32);
        public int NavigationPaneExpansionThreshold { get; set; }
        public Size NavigationPaneFlyoutMaximumSize { get; set; }

        public event GroupClickEventHandler GroupClick;
        public event SelectedGroupChangedEventHandler SelectedGroupChanged;
        public event ItemClickEventHandler ItemClick;

        public UltraExplorerBarGroup SelectedGroup => selected;

        public void BeginInit() { }

        /// <summary>Lays out the groups and their items, top to bottom.</summary>
        public void EndInit()
        {
            // Groups and items added after EndInit get no button in this stub until EndInit runs
            // again, unlike the Infragistics control, which shows them as they are added.
            Controls.Clear();
            foreach (UltraExplorerBarGroup group in Groups)
            {
                UltraExplorerBarGroup g = group;
                g.Button.Click -= OnGroupButton;
                g.Button.Click += OnGroupButton;
                g.Button.Tag = g;
                foreach (UltraExplorerBarItem item in g.Items)
                {
                    item.Button.Tag = item;
                    item.Button.Click -= OnItemButton;
                    item.Button.Click += OnItemButton;
                }
            }
            // Dock=Top stacks the last added at the top, so add from the bottom up.
            for (int i = Groups.Count - 1; i >= 0; i--)
            {
                for (int j = Groups[i].Items.Count - 1; j >= 0; j--) Controls.Add(Groups[i].Items[j].Button);
                Controls.Add(Groups[i].Button);
            }
            if (selected == null && Groups.Count > 0) selected = Groups[0];
        }

        private void OnGroupButton(object sender, EventArgs e)
        {
            UltraExplorerBarGroup group = (UltraExplorerBarGroup)((Control)sender).Tag;
            if (group != selected)
            {
                selected = group;
                SelectedGroupChanged?.Invoke(this, new GroupEventArgs(group));
            }
            else GroupClick?.Invoke(this, new GroupEventArgs(group));
        }

        private void OnItemButton(object sender, EventArgs e) =>
            ItemClick?.Invoke(this, new ItemEventArgs((UltraExplorerBarItem)((Control)sender).Tag));
    }
}

namespace Infragistics.Win.UltraWinTabControl
{
    /// <summary>Page of a tab control: a panel filling the control.</summary>
    public class UltraTabPageControl : Panel
    {
        public UltraTabPageControl() { Dock = DockStyle.Fill; AutoScroll = true; Visible = false; }
    }

    public class UltraTab
    {
        public UltraTab(string key, string text)
        {
            Key = key;
            Text = text;
        }

        public string Key { get; }
        public string Text { get; set; }
        public UltraTabPageControl TabPage { get; } = new UltraTabPageControl();

        /// <summary>The tab headers are hidden: a visible tab is the page shown.</summary>
        public bool Visible
        {
            get => TabPage.Visible;
            set { TabPage.Visible = value; if (value) TabPage.BringToFront(); }
        }
    }

    public class UltraTabsCollection : List<UltraTab>
    {
        private readonly UltraTabControl owner;

        internal UltraTabsCollection(UltraTabControl owner) { this.owner = owner; }

        public UltraTab this[string key] => Find(t => t.Key == key);

        public UltraTab Add(string key, string text)
        {
            UltraTab tab = new UltraTab(key, text);
            Add(tab);
            owner.Controls.Add(tab.TabPage);
            return tab;
        }
    }

    /// <summary>Page switcher without headers: each tab's page fills the control, the visible one shows.</summary>
    public class UltraTabControl : Panel, ISupportInitialize
    {
        public UltraTabControl() { Tabs = new UltraTabsCollection(this); }

        public UltraTabsCollection Tabs { get; }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace Infragistics.Win.UltraWinToolTip
{
    public class UltraToolTipInfo
    {
        /// <summary>
        /// The enabled argument is ignored in this stub, unlike Infragistics, where it sets the
        /// tip's Enabled state.
        /// </summary>
        public UltraToolTipInfo(string toolTipText, ToolTipImage toolTipImage, string toolTipTitle, DefaultableBoolean enabled)
        {
            ToolTipText = toolTipText;
            ToolTipImage = toolTipImage;
            ToolTipTitle = toolTipTitle;
        }

        public string ToolTipText { get; set; }
        public string ToolTipTitle { get; set; }
        public ToolTipImage ToolTipImage { get; set; }
    }

    /// <summary>Tooltips with a title, over the WinForms ToolTip.</summary>
    public class UltraToolTipManager : Component
    {
        private readonly ToolTip toolTip = new ToolTip();

        public UltraToolTipManager() { }
        public UltraToolTipManager(IContainer container) { container?.Add(this); }

        /// <summary>
        /// ContainingControl is only stored; this stub never reads it.
        /// </summary>
        public Control ContainingControl { get; set; }

        /// <summary>
        /// The tip's image is never shown here, and the title is not drawn apart in bold as
        /// Infragistics draws it: it is joined to the text by a newline into one plain WinForms
        /// tip.
        /// </summary>
        public void SetUltraToolTip(Control control, UltraToolTipInfo info)
        {
            if (info == null || string.IsNullOrEmpty(info.ToolTipText) && string.IsNullOrEmpty(info.ToolTipTitle))
                toolTip.SetToolTip(control, null);
            else
                toolTip.SetToolTip(control, string.IsNullOrEmpty(info.ToolTipTitle) ? info.ToolTipText : info.ToolTipTitle + "\n" + info.ToolTipText);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
