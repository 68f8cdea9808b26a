// Stands in for the host's dialog pages: property pages of the properties dialog and wizard pages.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cad.CyGUI.Base
{
    public class CyUserDialogPage : UserControl, ISupportInitialize
    {
        protected bool updatingDialogData;
        protected bool preInitialized;
        protected Size preInitSize;
        protected string preInitText;

        public CyUserDialogPage() { SetStyle(ControlStyles.SupportsTransparentBackColor, true); }

        public CyDialogData Data { get; private set; }

        public Image TreeImage { get; set; }

        public Image ListImage { get; set; }

        public List<CyUserDialogPage> PageNodes { get; } = new List<CyUserDialogPage>();

        public void SetDataReference(CyDialogData data) { Data = data; }

        // true: the controls' values go into Data; false: the controls are filled from Data.
        protected virtual UpdateDialogDataResult UpdateDialogData(bool updateDialogData) { return UpdateDialogDataResult.None; }

        protected virtual void OnInitDialogPage(object sender, CyInitDialogEventArgs e) { UpdateDialogData(false); }

        protected virtual void OnFinishingDialogPage(object sender, CyFinishDialogEventArgs e)
        {
            if (UpdateDialogData(true) == UpdateDialogDataResult.Error)
                e.Cancel = true;
        }

        public virtual void OnPageActivated(CyDialogPageContainer sender, CyPageSelectionEventArgs psea) { }

        protected void OnVisualSubParamChanged(object sender, EventArgs e) { UpdateDialogData(true); }

        protected void OnNonVisualParamChanged(object sender, EventArgs e) { UpdateDialogData(true); }

        internal void InitDialogPage(object sender) { OnInitDialogPage(sender, new CyInitDialogEventArgs()); }

        internal void FinishDialogPage(object sender, CyFinishDialogEventArgs e) { OnFinishingDialogPage(sender, e); }

        internal UpdateDialogDataResult RetrieveDialogData() => UpdateDialogData(true);

        void ISupportInitialize.BeginInit() { }

        void ISupportInitialize.EndInit() { }
    }

    public class CyWizardPage : CyUserDialogPage
    {
        public virtual void OnPageActivating(CyWizard sender, CyWizardPageSelectionCancelEventArgs cea) { }

        public virtual void OnPageDeactivating(CyWizard sender, CyWizardPageSelectionCancelEventArgs cea) { }

        // Wired to the controls' change events: takes the changed values into Data.
        protected void OnWizardPageChanged(object sender, EventArgs e) { UpdateDialogData(true); }
    }
}
