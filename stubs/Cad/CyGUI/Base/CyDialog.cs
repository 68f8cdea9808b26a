// Stands in for the host's modal dialog: a form with OK/Cancel that runs init, update and finish through its data.
using System;
using System.Windows.Forms;

namespace Cad.CyGUI.Base
{
    public class CyDialog : Form
    {
        protected bool updatingDialogData;
        protected readonly FlowLayoutPanel buttonPanel;
        protected readonly Button okButton;
        protected readonly Button cancelButton;

        // Raised when any dialog has been shown, so a caller without a user can drive it (FinishDialog, Next ...).
        public static event EventHandler DialogShown;

        public CyDialog()
        {
            buttonPanel = new FlowLayoutPanel { Name = "buttonPanel", Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            cancelButton = new Button { Name = "cancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel };
            okButton = new Button { Name = "okButton", Text = "OK" };
            okButton.Click += (sender, e) => FinishDialog();
            buttonPanel.Controls.Add(cancelButton);
            buttonPanel.Controls.Add(okButton);
            Controls.Add(buttonPanel);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        public CyDialogData Data { get; private set; }

        public DialogResult ShowDialog(IWin32Window owner, CyDialogData data)
        {
            Data = data;
            return ShowDialog(owner);
        }

        // Runs the finishing handlers; closes the dialog with OK unless one of them cancelled.
        public bool FinishDialog()
        {
            var e = new CyFinishDialogEventArgs(DialogResult.OK);
            OnFinishingDialog(this, e);
            if (e.Cancel)
                return false;
            DialogResult = DialogResult.OK;
            if (!Modal)
                Close();
            return true;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            OnInitDialog(this, new CyInitDialogEventArgs());
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            DialogShown?.Invoke(this, EventArgs.Empty);
        }

        // true: the controls' values go into Data; false: the controls are filled from Data.
        protected virtual UpdateDialogDataResult UpdateDialogData(bool updateDialogData) { return UpdateDialogDataResult.None; }

        protected virtual void OnInitDialog(object sender, CyInitDialogEventArgs e) { UpdateDialogData(false); }

        // The dialog's data follows its controls through OnDialogChanged; finishing takes nothing more from them.
        protected virtual void OnFinishingDialog(object sender, CyFinishDialogEventArgs e) { }

        protected void OnDialogChanged(object sender, EventArgs e) { UpdateDialogData(true); }
    }
}
