// Stands in for the option set of the third-party WinForms control suite: one radio button per item, stacked.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraOptionSet : Control, ISupportInitialize
    {
        private int checkedIndex = -1;

        public UltraOptionSet()
        {
            Items = new ValueListItemsCollection(this);
        }

        public event EventHandler ValueChanged;

        public ValueListItemsCollection Items { get; }

        public UIElementBorderStyle BorderStyle { get; set; }

        public int ItemSpacingVertical { get; set; }

        public int CheckedIndex
        {
            get { return checkedIndex; }
            set
            {
                if (checkedIndex == value)
                    return;
                checkedIndex = value;
                for (int i = 0; i < Controls.Count; i++)
                    ((RadioButton)Controls[i]).Checked = i == value;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal void BuildButtons()
        {
            Controls.Clear();
            int top = 0;
            for (int i = 0; i < Items.Count; i++)
            {
                int index = i;
                var button = new RadioButton { Text = Items[i].ToString(), Location = new Point(0, top), AutoSize = true, Checked = i == checkedIndex };
                button.CheckedChanged += (sender, e) => { if (button.Checked) CheckedIndex = index; };
                Controls.Add(button);
                top += button.PreferredSize.Height + ItemSpacingVertical;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Only Solid draws a border here; the suite also draws its other border styles.
            if (BorderStyle == UIElementBorderStyle.Solid)
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }

        void ISupportInitialize.BeginInit() { }

        void ISupportInitialize.EndInit() { }
    }

    /// <summary>
    /// Removing an item leaves its button in place here; the suite's control drops it.
    /// </summary>
    public class ValueListItemsCollection : Collection<ValueListItem>
    {
        private readonly UltraOptionSet owner;

        internal ValueListItemsCollection(UltraOptionSet owner) { this.owner = owner; }

        public void AddRange(ValueListItem[] items)
        {
            foreach (ValueListItem item in items)
                Items.Add(item);
            owner.BuildButtons();
        }

        protected override void InsertItem(int index, ValueListItem item)
        {
            base.InsertItem(index, item);
            owner.BuildButtons();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            owner.BuildButtons();
        }
    }
}
