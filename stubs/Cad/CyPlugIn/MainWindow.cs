// Stands in for the host's main window: the registered ribbon groups, category tools and menu entries as buttons and menu items, and a tab per view of the document.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cad.CyCore;
using Cad.CyCore.Tools;
using Application = Cad.CyCore.Application;

namespace Cad.CyPlugIn
{
    public class MainWindow : Form
    {
        private readonly CyPlugInHost host;
        private readonly Document document;
        private readonly TabControl viewTabs = new TabControl { Dock = DockStyle.Fill };
        private readonly ToolStripStatusLabel status = new ToolStripStatusLabel();

        // Shows the document in a top view; views created later (sections) get their own tabs.
        public MainWindow(CyPlugInHost host, Document document)
        {
            this.host = host;
            this.document = document;
            Text = "Host";
            Size = new Size(1100, 750);
            Application.MDIWindow = this;
            if (!Application.DocManager.Documents.Contains(document))
                Application.DocManager.AddDocument(document);
            Application.DocManager.ViewCreated += OnViewCreated;
            document.ToolStack.Changed += OnToolStackChanged;

            Controls.Add(viewTabs);
            Controls.Add(CreateCategoryBar());
            Controls.Add(CreateRibbonBar());
            MainMenuStrip = CreateMenu();
            Controls.Add(MainMenuStrip);
            StatusStrip statusStrip = new StatusStrip();
            statusStrip.Items.Add(status);
            Controls.Add(statusStrip);
            viewTabs.SelectedIndexChanged += (sender, e) => Application.DocManager.ActiveView = viewTabs.SelectedTab?.Tag as IView;
            Activated += (sender, e) =>
            {
                Application.DocManager.ActiveDocument = document;
                Application.DocManager.ActiveView = viewTabs.SelectedTab?.Tag as IView;
            };

            TopView = ViewForm.Create(document, document.Environment.CurrentBuilding?.CurrentStory?.Foil, new ViewManTopView(document));
            OnToolStackChanged(this, EventArgs.Empty);
        }

        public ViewForm TopView { get; }

        public Document Document => document;

        // Raised after a tool or menu entry handler ran, after a tool of the document ended and after a click a running tool took.
        public event EventHandler CommandExecuted;

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            TopView.ViewMap.ShowAll();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            Application.DocManager.ViewCreated -= OnViewCreated;
            document.ToolStack.Changed -= OnToolStackChanged;
            base.OnFormClosed(e);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape && document.ToolStack.ActiveTool != null)
            {
                document.ToolStack.ActiveTool.Finish(true);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        // Runs a tool's click handler with the current view, as a click on its button does.
        public void RunTool(ToolsData tool)
        {
            tool.ToolClickHandler?.Invoke(Application.DocManager.ActiveView, tool.ToolGuid);
            CommandExecuted?.Invoke(this, EventArgs.Empty);
        }

        public void RunMenuEntry(PlugInMenuEntry entry)
        {
            entry.Handler?.Invoke(Application.DocManager.ActiveView, entry.Text);
            CommandExecuted?.Invoke(this, EventArgs.Empty);
        }

        private void OnViewCreated(ViewEventArgs e)
        {
            if (!(e.View is Control control) || e.View.Document != document)
                return;
            TabPage page = new TabPage(e.View.ViewMap?.ViewMan.Name ?? "View") { Tag = e.View };
            control.Dock = DockStyle.Fill;
            control.MouseDown += (sender, ev) =>
            {
                if (ev.Button == MouseButtons.Left && document.ToolStack.ActiveTool != null)
                    CommandExecuted?.Invoke(this, EventArgs.Empty);
            };
            page.Controls.Add(control);
            viewTabs.TabPages.Add(page);
            viewTabs.SelectedTab = page;
            Application.DocManager.ActiveView = e.View;
            if (IsHandleCreated)
                BeginInvoke(new Action(() => e.View.ViewMap?.ShowAll()));
        }

        private int toolCount;

        private void OnToolStackChanged(object sender, EventArgs e)
        {
            Tool tool = document.ToolStack.ActiveTool;
            status.Text = tool == null ? "No tool active" : tool.GetType().Name + ": click in a view, Esc or right click ends";
            if (document.ToolStack.Count < toolCount)
                CommandExecuted?.Invoke(this, EventArgs.Empty);
            toolCount = document.ToolStack.Count;
        }

        private MenuStrip CreateMenu()
        {
            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem edit = new ToolStripMenuItem("Edit");
            edit.DropDownItems.Add("Properties...", null, (sender, e) =>
                document.ToolStack.Push(new PropertiesTool(document, Application.DocManager.ActiveView?.ActiveFoil, ""), true));
            edit.DropDownItems.Add("Change wall...", null, (sender, e) =>
                document.ToolStack.Push(new ChangeWallTool(document, Application.DocManager.ActiveView?.ActiveFoil, ""), true));
            edit.DropDownItems.Add("Delete", null, (sender, e) =>
                document.ToolStack.Push(new DeleteTool(document, Application.DocManager.ActiveView?.ActiveFoil, ""), true));
            edit.DropDownItems.Add("End tool", null, (sender, e) => document.ToolStack.ActiveTool?.Finish(true));
            menu.Items.Add(edit);
            ToolStripMenuItem view = new ToolStripMenuItem("View");
            view.DropDownItems.Add("Show all", null, (sender, e) => Application.DocManager.ActiveView?.ViewMap?.ShowAll());
            menu.Items.Add(view);
            ToolStripMenuItem file = new ToolStripMenuItem("File");
            file.DropDownItems.Add("Save...", null, (sender, e) => SaveDocument());
            file.DropDownItems.Add("Open...", null, (sender, e) => OpenDocument());
            menu.Items.Add(file);
            foreach (IGrouping<MenuCategories, PlugInMenuEntry> category in host.MenuEntries.GroupBy(m => m.Category))
            {
                ToolStripMenuItem item = new ToolStripMenuItem(category.Key.ToString());
                foreach (PlugInMenuEntry entry in category)
                    item.DropDownItems.Add(entry.Text, entry.Image, (sender, e) => RunMenuEntry(entry));
                menu.Items.Add(item);
            }
            return menu;
        }

        private const string DocumentFilter = "Documents (*.bin)|*.bin|All files (*.*)|*.*";

        private void SaveDocument()
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = DocumentFilter })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    document.Save(dialog.FileName);
        }

        // The opened document gets a main window of its own, whose commands tell the same listeners.
        private void OpenDocument()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = DocumentFilter })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                MainWindow window = new MainWindow(host, Document.Open(dialog.FileName));
                window.CommandExecuted += CommandExecuted;
                window.Show();
                CommandExecuted?.Invoke(window, EventArgs.Empty);
            }
        }

        private ToolStrip CreateRibbonBar()
        {
            ToolStrip bar = new ToolStrip();
            foreach (RibbonGroupData group in host.RibbonGroups)
            {
                host.RibbonImageLists.TryGetValue(group, out ImageList images);
                bar.Items.Add(new ToolStripLabel(group.GroupText ?? group.Name) { Font = new Font(bar.Font, FontStyle.Bold) });
                foreach (ToolsData tool in group.Tools)
                    bar.Items.Add(CreateItem(tool, images, tool.RibbonToolType));
                bar.Items.Add(new ToolStripSeparator());
            }
            return bar;
        }

        private ToolStrip CreateCategoryBar()
        {
            ToolStrip bar = new ToolStrip();
            foreach (CategoryToolsData category in host.Categories)
            {
                bar.Items.Add(new ToolStripLabel(category.CategoryName) { ToolTipText = category.CategoryToolTipText });
                foreach (ToolsData tool in category.CategoryTools)
                    bar.Items.Add(CreateItem(tool, category.CategoryAndToolsImageList, tool.ToolType));
                bar.Items.Add(new ToolStripSeparator());
            }
            return bar;
        }

        // A command becomes a button; a selection list a drop-down of its sub tools.
        private ToolStripItem CreateItem(ToolsData tool, ImageList images, ToolsData.TypeOfTool type)
        {
            Image image = images != null && tool.ToolImageIndex >= 0 && tool.ToolImageIndex < images.Images.Count ? images.Images[tool.ToolImageIndex] : null;
            string text = string.IsNullOrEmpty(tool.ToolName) ? tool.ToolTipText : tool.ToolName;
            if (type == ToolsData.TypeOfTool.SelectionList && tool.SubOrHowTools != null)
            {
                ToolStripDropDownButton dropDown = new ToolStripDropDownButton(text, image) { ToolTipText = tool.ToolTipText };
                foreach (ToolsData sub in tool.SubOrHowTools)
                    dropDown.DropDownItems.Add(CreateMenuItem(sub, images));
                return dropDown;
            }
            ToolStripButton button = new ToolStripButton(text, image, (sender, e) => RunTool(tool)) { ToolTipText = tool.ToolTipText };
            button.DisplayStyle = tool.DisplayStyle == ToolsData.ToolStyle.Image && image != null ? ToolStripItemDisplayStyle.Image
                : tool.DisplayStyle == ToolsData.ToolStyle.Text || image == null ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText;
            return button;
        }

        private ToolStripMenuItem CreateMenuItem(ToolsData tool, ImageList images)
        {
            Image image = images != null && tool.ToolImageIndex >= 0 && tool.ToolImageIndex < images.Images.Count ? images.Images[tool.ToolImageIndex] : null;
            ToolStripMenuItem item = new ToolStripMenuItem(tool.ToolName, image) { ToolTipText = tool.ToolTipText };
            if (tool.SubOrHowTools != null && tool.SubOrHowTools.Count > 0)
                foreach (ToolsData sub in tool.SubOrHowTools)
                    item.DropDownItems.Add(CreateMenuItem(sub, images));
            else
                item.Click += (sender, e) => RunTool(tool);
            return item;
        }
    }
}
