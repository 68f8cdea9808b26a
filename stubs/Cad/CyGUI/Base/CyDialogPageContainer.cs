// Stands in for the host's properties dialog: a tree of the pages its data objects add, one page shown, OK/Cancel.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cad.CyCore;
using Application = Cad.CyCore.Application;

namespace Cad.CyGUI.Base
{
    public class CyDialogPageContainer : CyDialog
    {
        private readonly TreeView pageTree;
        private readonly Panel pagePanel;
        private readonly List<CyUserDialogPage> pages = new List<CyUserDialogPage>();
        private readonly Button defaultsButton;
        private CyDialogDataList dataList = new CyDialogDataList();

        public CyDialogPageContainer()
        {
            pageTree = new TreeView { Name = "pageTree", Dock = DockStyle.Left, Width = 180, HideSelection = false };
            pagePanel = new Panel { Name = "pagePanel", Dock = DockStyle.Fill };
            Controls.Add(pageTree);
            Controls.Add(pagePanel);
            pagePanel.BringToFront();
            pageTree.AfterSelect += (sender, e) => ShowPage((CyUserDialogPage)e.Node.Tag);
            Text = "Properties";
            defaultsButton = new Button { Name = "defaultsButton", Text = "Save as default", AutoSize = true, Visible = false };
            defaultsButton.Click += (sender, e) => SaveAsDefaults();
            buttonPanel.Controls.Add(defaultsButton);
        }

        // Top-level pages; each page holds its own child pages in its PageNodes.
        public List<CyUserDialogPage> PageNodes { get; } = new List<CyUserDialogPage>();

        // All pages in tree order, once the dialog is initialised.
        public IReadOnlyList<CyUserDialogPage> Pages => pages;

        public DialogResult ShowDialog(IWin32Window owner, CyDialogDataList dataList)
        {
            this.dataList = dataList;
            defaultsButton.Visible = dataList.Any(d => d is ICyDialogDefaultsProvider);
            foreach (CyDialogData data in dataList)
            {
                data.DialogDataList = dataList;
                ((ICyDialogPageProvider)data).AddDialogPages(new CyDialogPageArgs(this, null));
            }
            return ShowDialog(owner);
        }

        protected override void OnInitDialog(object sender, CyInitDialogEventArgs e)
        {
            AddNodes(pageTree.Nodes, PageNodes);
            pageTree.ExpandAll();
            if (pages.Count > 0)
                ClientSize = new Size(pageTree.Width + pages.Max(p => p.Width), pages.Max(p => p.Height) + buttonPanel.Height);
            foreach (CyUserDialogPage page in pages)
                page.InitDialogPage(this);
            if (pageTree.Nodes.Count > 0)
                pageTree.SelectedNode = pageTree.Nodes[0];
        }

        // Every page takes its values into its data; any page can cancel.
        protected override void OnFinishingDialog(object sender, CyFinishDialogEventArgs e)
        {
            foreach (CyUserDialogPage page in pages)
            {
                if (e.Cancel)
                    return;
                page.FinishDialogPage(this, e);
            }
        }

        // Takes the pages' values into their data (not finishing them) and writes the data that keep defaults as the defaults; the registered
        // properties of that type read them, so properties made from them later start with these values.
        public void SaveAsDefaults()
        {
            if (pages.Any(p => p.RetrieveDialogData() == UpdateDialogDataResult.Error))
                return;
            foreach (CyDialogData data in dataList.Where(d => d is ICyDialogDefaultsProvider))
            {
                ((ICyDialogDefaultsProvider)data).WriteDefaults(new CyDialogDefaultsEventArgs(data, false));
                foreach (BaseProperties registered in Application.BaseProps.Where(p => p.GetType() == data.GetType()))
                    ((ICyDialogDefaultsProvider)registered).ReadDefaults(new CyDialogDefaultsEventArgs(registered, false));
            }
        }

        private void AddNodes(TreeNodeCollection nodes, List<CyUserDialogPage> nodePages)
        {
            foreach (CyUserDialogPage page in nodePages)
            {
                pages.Add(page);
                TreeNode node = nodes.Add(string.IsNullOrEmpty(page.Text) ? page.Name : page.Text);
                node.Tag = page;
                AddNodes(node.Nodes, page.PageNodes);
            }
        }

        private void ShowPage(CyUserDialogPage page)
        {
            pagePanel.Controls.Clear();
            page.Dock = DockStyle.Fill;
            pagePanel.Controls.Add(page);
            page.OnPageActivated(this, new CyPageSelectionEventArgs());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                foreach (CyUserDialogPage page in pages)
                    page.Dispose();
            base.Dispose(disposing);
        }
    }
}
