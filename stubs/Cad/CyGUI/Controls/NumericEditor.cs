// Stands in for the host's numeric input box: a text box holding a double, kept within MinValue..MaxValue when typed.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace Cad.CyGUI.Controls
{
    public enum NumericValueType { Length, MetricLength }

    public class NumericEditor : UserControl, ISupportInitialize
    {
        private readonly TextBox textBox = new TextBox { Dock = DockStyle.Fill };
        private double value;
        private int decimalPlaces = 3;

        public NumericEditor()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Controls.Add(textBox);
            Height = textBox.PreferredHeight;
            textBox.Validating += (sender, e) => TakeText();
            textBox.KeyDown += (sender, e) => { if (e.KeyCode == Keys.Enter) TakeText(); };
            ShowValue();
        }

        public event EventHandler ValueChanged;

        public double MinValue { get; set; } = double.MinValue;

        public double MaxValue { get; set; } = double.MaxValue;

        public NumericValueType ValueType { get; set; }

        public int DecimalPlaces { get { return decimalPlaces; } set { decimalPlaces = value; ShowValue(); } }

        public bool Editable { get { return !textBox.ReadOnly; } set { textBox.ReadOnly = !value; } }

        public double Value
        {
            get { return value; }
            set
            {
                if (this.value == value)
                    return;
                this.value = value;
                ShowValue();
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void ShowValue() { textBox.Text = value.ToString("F" + decimalPlaces, CultureInfo.CurrentCulture); }

        private void TakeText()
        {
            double typed;
            if (double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out typed))
                Value = Math.Max(MinValue, Math.Min(MaxValue, typed));
            ShowValue();
        }

        void ISupportInitialize.BeginInit() { }

        void ISupportInitialize.EndInit() { }
    }
}
