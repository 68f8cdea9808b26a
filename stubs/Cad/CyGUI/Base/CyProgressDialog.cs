// Stands in for the host's progress window: an overall bar and an optional sub bar, each with a caption.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cad.CyGUI.Base
{
    public class CyProgressDialog : Form
    {
        private readonly Label overallLabel = new Label { Location = new Point(12, 10), Size = new Size(360, 18) };
        private readonly ProgressBar overallBar = new ProgressBar { Location = new Point(12, 30), Size = new Size(360, 20) };
        private readonly Label subLabel = new Label { Location = new Point(12, 58), Size = new Size(360, 18) };
        private readonly ProgressBar subBar = new ProgressBar { Location = new Point(12, 78), Size = new Size(360, 20) };
        private int overallValue;
        private int subValue;

        public CyProgressDialog()
        {
            Controls.AddRange(new Control[] { overallLabel, overallBar, subLabel, subBar });
            ClientSize = new Size(384, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        public string OverallText { get { return overallLabel.Text; } set { overallLabel.Text = value; Refresh(); } }

        public string SubText { get { return subLabel.Text; } set { subLabel.Text = value; Refresh(); } }

        public bool ShowBothBars
        {
            get { return subBar.Visible; }
            set { subBar.Visible = subLabel.Visible = value; }
        }

        public int OverallMaximum { get { return overallBar.Maximum; } set { overallBar.Maximum = value; } }

        public int OverallValue
        {
            get { return overallValue; }
            set { overallValue = value; overallBar.Value = Math.Max(overallBar.Minimum, Math.Min(overallBar.Maximum, value)); Refresh(); }
        }

        public int SubMaximum { get { return subBar.Maximum; } set { subBar.Maximum = value; } }

        public int SubValue
        {
            get { return subValue; }
            set { subValue = value; subBar.Value = Math.Max(subBar.Minimum, Math.Min(subBar.Maximum, value)); Refresh(); }
        }

        // Called once per step by the callers; a window already shown stays as it is.
        public new void Show(IWin32Window owner)
        {
            if (!Visible)
                base.Show(owner);
            Refresh();
        }
    }
}
