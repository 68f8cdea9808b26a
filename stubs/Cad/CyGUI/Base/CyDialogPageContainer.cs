// Stands in for the host's properties dialog: a tree of the pages its data objects add, one page shown, OK/Cancel.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Cad.CyGUI.Base
{
    public class CyDialogPageContainer : CyDialog
    {
        private readonly TreeView pageTree;
        private readonly Panel pagePanel;
        private readonly List<CyUserDialogPage> pages = new List<CyUserDialogPage>();

        public CyDialogPageContainer()
        {
            pageTree = new TreeView { Name = "pageTree", Dock = DockStyle.Left, Width = 180, HideSelection = false };
            pagePanel = new Panel { Name = "pagePanel", Dock = DockStyle.Fill };
            Controls.Add(pageTree);
            Controls.Add(pagePanel);
            pagePanel.BringToFront();
            pageTree.AfterSelect += (sender, e) => ShowPage((CyUserDialogPage)e.Node.Tag);
            Text = "Properties";
        }

        // Top-level pages; each page holds its own child pages in its PageNodes.
        public List<CyUserDialogPage> PageNodes { get; } = new List<CyUserDialogPage>();

        // All pages in tree order, once the dialog is initialised.
        public IReadOnlyList<CyUserDialogPage> Pages => pages;

        public DialogResult ShowDialog(IWin32Window owner, CyDialogDataList dataList)
        {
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
