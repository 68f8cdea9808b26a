// Stands in for the host's wizard: shows the pages its data objects add, one at a time, with Back/Next/Finish/Cancel.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Cad.CyGUI.Base
{
    public class CyWizard : CyDialog
    {
        private readonly List<CyWizardPage> pages = new List<CyWizardPage>();
        private readonly Panel pagePanel;
        private readonly Button backButton;
        private readonly Button nextButton;
        private int current = -1;

        public CyWizard()
        {
            pagePanel = new Panel { Name = "pagePanel", Dock = DockStyle.Fill };
            Controls.Add(pagePanel);
            pagePanel.BringToFront();
            backButton = new Button { Name = "backButton", Text = "< Back" };
            nextButton = new Button { Name = "nextButton", Text = "Next >" };
            backButton.Click += (sender, e) => Back();
            nextButton.Click += (sender, e) => Next();
            okButton.Text = "Finish";
            buttonPanel.Controls.Add(nextButton);
            buttonPanel.Controls.Add(backButton);
        }

        public CyWizardPage CurrentPage => current < 0 ? null : pages[current];

        public void AddWizardPage(CyWizardPage page) { pages.Add(page); }

        // Every data object that provides wizard pages adds them; the pages run in the order added.
        public DialogResult ShowDialog(IWin32Window owner, CyDialogDataList dataList)
        {
            foreach (CyDialogData data in dataList)
            {
                data.DialogDataList = dataList;
                (data as ICyWizardPageProvider)?.AddWizardPages(new CyWizardPageArgs(this));
            }
            return ShowDialog(owner);
        }

        public bool Next() { return SelectPage(current + 1); }

        public bool Back() { return SelectPage(current - 1); }

        protected override void OnInitDialog(object sender, CyInitDialogEventArgs e)
        {
            if (pages.Count > 0)
                ClientSize = new Size(pages.Max(p => p.Width), pages.Max(p => p.Height) + buttonPanel.Height);
            foreach (CyWizardPage page in pages)
                page.InitDialogPage(this);
            SelectPage(0);
        }

        // The current page is left first, then every page finishes in order; any of them can cancel.
        protected override void OnFinishingDialog(object sender, CyFinishDialogEventArgs e)
        {
            var cea = new CyWizardPageSelectionCancelEventArgs();
            CurrentPage?.OnPageDeactivating(this, cea);
            e.Cancel = cea.Cancel;
            foreach (CyWizardPage page in pages)
            {
                if (e.Cancel)
                    return;
                page.FinishDialogPage(this, e);
            }
        }

        private bool SelectPage(int index)
        {
            if (index < 0 || index >= pages.Count)
                return false;
            var cea = new CyWizardPageSelectionCancelEventArgs();
            CurrentPage?.OnPageDeactivating(this, cea);
            if (!cea.Cancel)
                pages[index].OnPageActivating(this, cea);
            if (cea.Cancel)
                return false;
            current = index;
            pagePanel.Controls.Clear();
            pages[index].Dock = DockStyle.Fill;
            pagePanel.Controls.Add(pages[index]);
            Text = pages[index].Text;
            backButton.Enabled = index > 0;
            nextButton.Enabled = index < pages.Count - 1;
            okButton.Enabled = index == pages.Count - 1;
            AcceptButton = okButton.Enabled ? okButton : nextButton;
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                foreach (CyWizardPage page in pages)
                    page.Dispose();
            base.Dispose(disposing);
        }
    }
}
