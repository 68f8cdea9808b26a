// Stands in for the host's dialog and wizard event arguments.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cad.CyUtil.Configuration;

namespace Cad.CyGUI.Base
{
    public class CyInitDialogEventArgs : EventArgs { }

    public class CyFinishDialogEventArgs : CancelEventArgs
    {
        public CyFinishDialogEventArgs(DialogResult result) { Result = result; }

        public DialogResult Result { get; }
    }

    public class CyPageSelectionEventArgs : EventArgs { }

    public class CyWizardPageSelectionCancelEventArgs : CancelEventArgs { }

    public class CyDialogPageArgs
    {
        public CyDialogPageArgs(CyDialogPageContainer pageContainer, CyUserDialogPage parentPageNode)
        {
            PageContainer = pageContainer;
            ParentPageNode = parentPageNode;
        }

        public CyDialogPageContainer PageContainer { get; }

        public CyUserDialogPage ParentPageNode { get; }
    }

    public class AddDialogPagesEventArgs : EventArgs
    {
        public AddDialogPagesEventArgs(CyDialogPageArgs args)
        {
            PageContainer = args.PageContainer;
            ParentPageNode = args.ParentPageNode;
        }

        public CyDialogPageContainer PageContainer { get; }

        public CyUserDialogPage ParentPageNode { get; }
    }

    public class CyWizardPageArgs
    {
        public CyWizardPageArgs(CyWizard wizardDialog) { WizardDialog = wizardDialog; }

        public CyWizard WizardDialog { get; }
    }

    public class CyDialogDefaultsEventArgs : EventArgs
    {
        // factoryDefaults: an empty category, so every value falls back to the reader's default.
        public CyDialogDefaultsEventArgs(CyDialogData data, bool factoryDefaults)
        {
            Data = data;
            ConfigCategory = factoryDefaults ? new CyConfigCategory() : CyConfigCategory.Get(data.GetType().FullName);
        }

        public CyDialogData Data { get; }

        public CyConfigCategory ConfigCategory { get; }
    }
}
