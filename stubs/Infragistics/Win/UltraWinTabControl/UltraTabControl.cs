// Stands in for the tab control of the third-party WinForms control suite: a row of tab buttons over the selected tab's page.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabControl
{
    public enum ViewStyle { Office2007 }

    public class UltraTabPageControl : Panel { }

    public class UltraTabSharedControlsPage : Panel { }

    public class SelectedTabChangedEventArgs : EventArgs
    {
        public SelectedTabChangedEventArgs(UltraTab previousSelectedTab, UltraTab tab)
        {
            PreviousSelectedTab = previousSelectedTab;
            Tab = tab;
        }

        public UltraTab PreviousSelectedTab { get; }

        public UltraTab Tab { get; }
    }

    public delegate void SelectedTabChangedEventHandler(object sender, SelectedTabChangedEventArgs e);

    public class UltraTab
    {
        private string text;
        private bool enabled = true;
        internal UltraTabControl Owner;
        internal RadioButton Header;

        public UltraTabPageControl TabPage { get; set; }

        // Designer marker only.
        public string ForceApplyResources { get; set; }

        public int Index => Owner?.Tabs.IndexOf(this) ?? -1;

        public string Text
        {
            get { return text; }
            set { text = value; if (Header != null) Header.Text = value; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; if (Header != null) Header.Enabled = value; }
        }
    }

    public class UltraTabsCollection : Collection<UltraTab>
    {
        private readonly UltraTabControl owner;

        internal UltraTabsCollection(UltraTabControl owner) { this.owner = owner; }

        public void AddRange(UltraTab[] tabs)
        {
            foreach (UltraTab tab in tabs)
                Add(tab);
        }

        protected override void InsertItem(int index, UltraTab tab)
        {
            base.InsertItem(index, tab);
            owner.AddHeader(tab, index);
        }
    }

    public class UltraTabControl : Control, ISupportInitialize
    {
        private readonly FlowLayoutPanel headers = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
        private UltraTab selectedTab;

        public UltraTabControl()
        {
            Tabs = new UltraTabsCollection(this);
            Controls.Add(headers);
        }

        public event SelectedTabChangedEventHandler SelectedTabChanged;

        public UltraTabsCollection Tabs { get; }

        public UltraTabSharedControlsPage SharedControlsPage { get; set; }

        public ViewStyle ViewStyle { get; set; }

        public UltraTab SelectedTab
        {
            get { return selectedTab; }
            set
            {
                if (value == selectedTab)
                    return;
                UltraTab previous = selectedTab;
                selectedTab = value;
                foreach (UltraTab tab in Tabs)
                    tab.Header.Checked = tab == value;
                ShowSelectedPage();
                SelectedTabChanged?.Invoke(this, new SelectedTabChangedEventArgs(previous, value));
            }
        }

        internal void AddHeader(UltraTab tab, int index)
        {
            tab.Owner = this;
            tab.Header = new RadioButton { Appearance = Appearance.Button, AutoSize = true, Text = tab.Text, Enabled = tab.Enabled };
            tab.Header.CheckedChanged += (sender, e) => { if (tab.Header.Checked) SelectedTab = tab; };
            headers.Controls.Add(tab.Header);
            headers.Controls.SetChildIndex(tab.Header, index);
            if (selectedTab == null)
                SelectedTab = tab;
            else
                ShowSelectedPage();
        }

        // Pages fill the space under the tab buttons; only the selected tab's page is visible.
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control == headers)
                return;
            e.Control.Dock = DockStyle.Fill;
            headers.SendToBack();
            ShowSelectedPage();
        }

        private void ShowSelectedPage()
        {
            // Any child other than the tab buttons counts as a page, so an added shared-controls
            // page is hidden like the others; the suite's control instead shows shared controls on
            // every tab.
            foreach (Control control in Controls)
                if (control != headers)
                    control.Visible = control == selectedTab?.TabPage;
        }

        void ISupportInitialize.BeginInit() { }

        void ISupportInitialize.EndInit() { }
    }
}
